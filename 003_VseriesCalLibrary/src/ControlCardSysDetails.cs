/*
 * Holds identity and calibration record fields for the system and for its CC, PPS and TC boards as
 * process-wide static strings that any caller can read or overwrite. Every value starts null
 * except FRAM_REV. Nothing here validates, formats or persists the values, so callers decide when
 * they are filled and in what form.
 */
namespace  VseriesCalLibrary
{
    public  static class ControlcardSysDetails
    {
        public static string SystemSerialNum { get; set; }

        public static string CCSerialNum { get; set; }
        public static string CCBoardRevNum { get; set; }

        public static string PPSSerialNum { get; set; }
        public static string PPSBoardRevNum { get; set; }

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


        /// <summary>
        /// The only property with an initial value, so it reads "1" until a caller assigns another
        /// revision string.
        /// </summary>
        public static string FRAM_REV { get; set; } = "1";

    }
}
