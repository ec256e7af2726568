namespace AppFrameWork
{
    /// <summary>
    /// Enum for Auth_Status
    /// </summary>
    public enum Auth_Status
    {
        /// <summary>
        /// Starts at 1, so the default value 0 matches no named status.
        /// </summary>
        Valid = 1,
        Not_Valid,
        ChainLinkingError,
        Null
    }
}
