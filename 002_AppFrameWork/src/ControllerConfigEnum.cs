namespace AppFrameWork
{
    /// <summary>
    /// Controller Configuration Enum
    /// </summary>
   public enum ControllerConfigEnum
   {
        /// <summary>
        /// Implicit values 0 to 2; Access_SD_Card is the default.
        /// </summary>
        Access_SD_Card,
        Disable_SD_Card,
        FW_FPGA_FullReset

   }
}
