namespace AppFrameWork
{
    /// 
    /// List of Reason Stoored in End power Transfer Pakcket
    /// 
    public enum EPT_Field
    {
        EPT_NULL,
        EPT_CC,
        EPT_IF,
        EPT_OT,
        EPT_OV,
        EPT_OC,
        EPT_BF,
        /// <summary>
        /// Values 7 and 9 have no member; after EPT_AN the values run 0x0B to 0x0E.
        /// </summary>
        EPT_NR = 0x08,
        EPT_AN = 0x0A,
        EPT_RST,
        EPT_REP,
        EPT_NFC,
        EPT_PTX_NFC,
        EPT_RANDOM = 0x0F
    }
}
