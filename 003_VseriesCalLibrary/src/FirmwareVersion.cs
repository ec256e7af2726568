/*
 * Holds the expected firmware version string for each board type as static properties that only
 * this class can set, so callers read them as fixed values.
 */
namespace VseriesCalLibrary
{
    public static class FirmwareVersion
    {
        public static string TesterCard { get; private set; } = "6.2.10";
        public static string ControlCard { get; private set; } = "6.1.2";
        public static string PD_Controller { get; private set; } = "6.1.8";
        public static string ELoad { get; private set; } = "1.7";
        public static string PPS { get; private set; } = "4.10";
        public static string Connectivity_Manager { get; private set; } = "7.6";
    }
}
