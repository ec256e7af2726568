namespace AppFrameWork
{
    /// <summary>
    /// Enum for all error types...
    /// </summary>
    public enum Error
    {
        Connection_Success = 0X00,

        Controller_Connection_Error = 0X01,

        Error_in_Reading_Calibration_Data = 0X02,

        Error_In_QC3_Mode = 0X03,

        Over_Current_Error = 0X04,

        Unknown_Error = 0x64,

        /// <summary>
        /// NONE is implicitly 0x65, one past Unknown_Error.
        /// </summary>
        NONE
    }
}
