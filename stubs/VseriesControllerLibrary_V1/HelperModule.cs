// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// its helper module (status lines, debug trace, sleep, application kind, PD contract check).
using System;
using System.Diagnostics;
using System.Threading;

namespace VseriesControllerLibrary_V1
{
    public static class HelperModule
    {
        /// <summary>Kind of application; starts as a non-production application.</summary>
        public static ApplicationType AppType { get; set; }

        /// <summary>Raised with (message, ipAddress) for every status line; a UI shows them.</summary>
        public static event Action<string, string> StatusUpdated;

        /// <summary>
        /// Hands a status line to the listeners and writes it to the console. isError and
        /// delayTemp (how long a UI keeps the line up, in ms) are left to the listeners' display.
        /// </summary>
        public static void AddStatusUpdate(string message, string ipAddress = "", bool isError = false, int delayTemp = 1000)
        {
            Console.WriteLine(string.IsNullOrEmpty(ipAddress) ? message : ipAddress + " : " + message);
            StatusUpdated?.Invoke(message, ipAddress);
        }

        /// <summary>Writes the text, and the exception when there is one, to the debug trace.</summary>
        public static void Debug(string message, Exception exception = null)
        {
            Trace.WriteLine(exception == null ? message : message + " " + exception);
        }

        public static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>True when the port's PD contract negotiation passed.</summary>
        public static bool CheckPDCStatus(PortID port, string ipAddress = "")
        {
            return BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(port, ipAddress).Pdcstatus == PDContractNegotation.PASS;
        }
    }
}
