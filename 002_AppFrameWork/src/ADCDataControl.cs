namespace AppFrameWork
{
    /// <summary>
    /// Compives all ADC Data COntrol Constant
    /// </summary>
    /// 

    public enum ADCDataControl
    {
        /// <summary>
        /// Codes are explicit; End is 0, so an unset value reads as End.
        /// </summary>
        Reserved =0x01,
        End = 0x00,
        Auth = 0x02,
        Rst = 0x05,
        Prop = 0x10,
        None = 0xFF
    }
}
