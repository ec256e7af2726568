namespace AppFrameWork
{
    /// <summary>
    /// C3 Connection status
    /// </summary>
    public enum C3HWConnStatus
    {
        /// <summary>
        /// Connected is 0, so an unset status reads as Connected.
        /// </summary>
        Connected,
        Not_Connected

    }
}
