namespace AppFrameWork
{
    /// <summary>
    /// Type of exits during cloak.
    /// </summary>
    public enum CloakExitType
    {
        /// <summary>
        /// Starts at 1, so the default value 0 is no named exit.
        /// </summary>
        Naturalexit = 1,
        IllegalPacketExit,
        PingTimeoutExit,
        DetectTimeoutExit,
        Terminate
    }
}
