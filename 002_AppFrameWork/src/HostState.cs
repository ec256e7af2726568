namespace AppFrameWork
{
    /// <summary>
    /// Indicates the Host state Ready, Busy or Error.
    /// </summary>
    public enum HostState
    {
        /// <summary>
        /// READY is 0, so an unset host state reads as READY.
        /// </summary>
        READY,
        BUSY,
        ERROR
    }
}
