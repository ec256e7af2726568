namespace AppFrameWork
{
    // firmware update status
    public enum Fw_Status
    {
        /// <summary>
        /// NONE is -1 and 0 has no member, so the default value is unnamed.
        /// </summary>
        NONE = -1,
        Success = 0x0001,
        Fail = 0x0002
    }
}
