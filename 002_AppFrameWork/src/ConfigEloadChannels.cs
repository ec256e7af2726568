namespace AppFrameWork
{
    /// <summary>
    /// Config Eload Channels
    /// </summary>
    public enum ConfigEloadChannels
    {
        /// <summary>
        /// None is implicitly 0 and the default; the others are fixed codes.
        /// </summary>
        None,
        Voltage = 0xCA,
        Current = 0xCB
    }
}
