namespace AppFrameWork
{
    /// <summary>
    /// Enable/disable whether enable or disable
    /// </summary>
    public enum EnableDisable
    {
        /// <summary>
        /// Values match a 1/0 bit, so default(EnableDisable) is Disable.
        /// </summary>
        Enable = 1,
        Disable = 0
    }
}
