namespace AppFrameWork
{
    /// <summary>
    /// To represent debug mode and status mode.
    /// </summary>
    public enum DebugModeType
    {
        /// <summary>
        /// DEBUG is 0, so an unset mode reads as DEBUG.
        /// </summary>
        DEBUG,
        STATUS,
        ERROR,
        AndroidStdio
    }
}
