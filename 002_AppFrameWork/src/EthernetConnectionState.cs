namespace AppFrameWork
{
    /// <summary>
    /// Ethernet connection state
    /// </summary>
    public enum EthernetConnectionState
    {
        /// <summary>
        /// CONNECTED is 0, so an unset state reads as connected.
        /// </summary>
        CONNECTED,
        DISCONNECTED
    }
}
