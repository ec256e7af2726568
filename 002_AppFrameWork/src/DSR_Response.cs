namespace AppFrameWork
{
    /// <summary>
    /// Defines the response code of Digital ping used during analog ping
    /// </summary>
    public enum DSR_Response
    {
        NAK = 0X00,
        POLL = 0x33,
        ND = 0x55,
        ACK = 0xFF,
        /// <summary>
        /// Reserved is 0x100, above any byte, so no byte code equals it.
        /// </summary>
        Reserved = 0x100
    }
}
