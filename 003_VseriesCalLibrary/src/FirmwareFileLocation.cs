/*
 * Gathers fixed Windows paths to firmware images and report folders for two product trees. Each
 * path is built by concatenating a base folder with a relative file path. The path properties are
 * computed once, when the class is first used, from FolderLocation and FolderLocation_PWDR. Those
 * two fields are public and writable, but changing them later does not alter paths that have
 * already been built.
 */
namespace VseriesCalLibrary
{
    public static class FirmwareFileLocation
    {
        /// <summary>
        /// Must stay above the properties that use it, because static initializers run in textual
        /// order. Declared below them, it would still be null during their initialization, and the
        /// paths would hold only the relative part.
        /// </summary>
        public static string FolderLocation = "C:\\BRIVATRA\\BRIVATRA-VSeries\\Firmware\\";
        public static string FolderLocation_PWDR = "C:\\BRIVATRA\\BRIVATRA-VDPWR\\Firmware\\";

        public static string ControlCardBootloader { get; private set; } = FolderLocation + "Control card\\Control card SSBL\\USB_Bootloader_App.img";
        public static string ControllerCard_FW { get; private set; } = FolderLocation + "Control card\\Control card\\BRIVATRA_PD_Controller_FW.img";

        public static string TesterCardBootloader { get; private set; } = FolderLocation + "Test card\\SSBL\\BRIVATRA_Bootloader_App.img";
        public static string BRIVATRA_PD_Manufacturer_FW { get; private set; } = FolderLocation + "Test card\\FX3\\BRIVATRA_PD_Manufacturer_FW.img";
        public static string PD_Controller_FW { get; private set; } = FolderLocation + "Test card\\CCG3PA\\CYPD3171-24LQXQ_pb.cyacd";

        public static string ELoadFirmware { get; private set; } = FolderLocation + "Eload_FW.cpp.bin";

        /// <summary>
        /// A separate literal rather than being derived from FolderLocation, so changing the
        /// firmware base folder does not move the reports.
        /// </summary>
        public static string ReportDirectory { get; private set; } = "C:\\BRIVATRA\\BRIVATRA-VSeries\\Reports\\";

        //VDPWR
        public static string ControllerCard_FW_VDPWR { get; private set; } = FolderLocation_PWDR + "1. ControlCard\\App FW\\APP_CPU1_BM.txt";
        public static string PPS_FW_VDPWR { get; private set; } = FolderLocation_PWDR + "2. PPS\\App FW\\APP_CPU2_BM.txt";
        public static string TesterCardBootloader_VDPWR { get; private set; } = FolderLocation_PWDR + "4. TesterCard\\SSBL\\BRIVATRA_Bootloader_App.img";
        public static string ConnectivityManager_VDPWR { get; private set; } = FolderLocation_PWDR + "3. ConnectivityManager\\App FW\\BRIVATRA_PD_Comm_App_CM.txt";
        public static string TesterCardFirmware_VDPWR { get; private set; } = FolderLocation_PWDR + "4. TesterCard\\BRIVATRA_PD_Manufacturer_FW.img";
        public static string PD_Controller_FW_VDPWR { get; private set; } = FolderLocation_PWDR + "5. PDSS\\CYPD3171-24LQXQ_pb.cyacd";

        public static string ELoadFirmware_VDPWR { get; private set; } = FolderLocation_PWDR + "Eload_FW.cpp.bin";

        public static string ReportDirectory_VDPWR { get; private set; } = "C:\\BRIVATRA\\BRIVATRA-VDPWR\\Reports\\";
    }
}
