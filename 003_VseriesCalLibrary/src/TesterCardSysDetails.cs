/*
 * Holds tester-card identity and calibration record fields as static strings shared across the
 * process. They match ControlcardSysDetails minus its system, CC and PPS entries, and the two
 * classes keep separate values. Everything starts null except FRAM_REV, which starts as "1".
 * Nothing here checks or stores them.
 */
namespace VseriesCalLibrary
{
    public static class TesterCardSysDetails
    {
        public static string TCSerialNum { get; set; }
        public static string TCBoardRevNum { get; set; }

        public static string IDN { get; set; }
        public static string EngineerName { get; set; }
        public static string License { get; set; }
        public static string Usage { get; set; }
        public static string ManMonth { get; set; }
        public static string ManYear { get; set; }
        public static string ManLoc { get; set; }
        public static string CalibDate { get; set; }
        public static string CalibMonth { get; set; }
        public static string CalibYear { get; set; }
        public static string NextCalibDate { get; set; }
        public static string NextCalibYear { get; set; }
        public static string NextCalibMonth { get; set; }


        public static string FRAM_REV { get; set; } = "1";

    }
}
