namespace AppFrameWork
{
    /// <summary>
    /// Assertion level in QCS
    /// </summary>
    public enum Enum_RMS_Config
    {
        /// <summary>
        /// Values step by 2; codes 0x01 and 0x03 have no member.
        /// </summary>
        RMS_Disable = 0x00,
        RMS_Loop = 0x02,
        RMS_Assertion = 0x04,
    }
}
