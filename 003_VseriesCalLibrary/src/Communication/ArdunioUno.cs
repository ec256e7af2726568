/*
 * Drives a second board over serial at 9600 baud to switch calibration signal paths by sending
 * text commands, and reads back its firmware version. Open autodetects the port from WMI
 * Description text and sets IsArdunioOpen. WriteLine sends a command and then pauses; EnablePath
 * maps a CalibPath value to a command word; GetVersion parses the board's reply into Version.
 * Version starts at 0 and changes only after a successful GetVersion, and it changes what
 * EnablePath sends for VBUS_SENSE. GetVersion therefore needs to run after Open and before any
 * path switching.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Management;
using VseriesControllerLibrary_V1;


namespace VseriesCalLibrary.Communication
{
    public static class ArdunioUno
    {
        private static SerialPort myPort;
        /// <summary>
        /// The setter is public, so callers can replace the dictionary, but DetectSerialPort
        /// overwrites it on every GetPortNames call.
        /// </summary>
        public static Dictionary<string, string> SerialComports { get; set; }
        public static bool IsArdunioOpen { get; set; }

        /// <summary>
        /// Stays 0 until GetVersion parses a reply; a failed parse leaves the previous value in
        /// place.
        /// </summary>
        public static double Version { get; private set; }

        public static string Open()
        {
            string result = "";
            try
            {
                if (myPort != null)
                    myPort.Close();

                // The port is configured before detection. If detection fails, the new unopened
                // object has still replaced the old one.
                myPort = new SerialPort
                {
                    BaudRate = 9600,
                    ReadTimeout = 1000, //ms
                    WriteTimeout = 1000
                };

                string portname = AutodetectArduinoPort();
                // Only null counts as not found here, unlike the empty-string check in
                // ArdunioDue.Open. AutodetectArduinoPort returns null both when nothing matches
                // and when WMI fails.
                if (portname == null)
                {
                    IsArdunioOpen = false;
                    return result;
                }

                myPort.PortName = portname;
                myPort.Open();

                IsArdunioOpen = true;
            }
            catch (Exception e1)
            {
                IsArdunioOpen = false;
                HelperModule.Debug("Ardunio Uno Open :", e1);
            }
            return result;
        }

        public static string ReadLine()
        {
            string returnData = "";

            try
            {
                // Blocks until a newline or the 1000 ms timeout. A timeout, a closed port or a
                // null myPort all land in the catch and give an empty string.
                returnData = myPort.ReadLine().Trim();
            }
            catch (Exception e1)
            {
                HelperModule.Debug("Ardunio : ReadLine() - ", e1);
            }
            return returnData;
        }

        public static void WriteLine(string data)
        {
            try
            {
                // Sends the text as is, with no line terminator added. The pause after it gives
                // the board time to act before the next command, so each EnablePath or GetVersion
                // call takes at least that long.
                myPort.Write(data);
                HelperModule.Sleep(2000);
            }
            catch (Exception e1)
            {
                HelperModule.Debug("Ardunio : ReadLine() - ", e1);
            }
        }

        public static string ReadExisting()
        {
            string returnData = "";

            try
            {
                returnData = myPort.ReadExisting().Trim();
            }
            catch (Exception e1)
            {
                HelperModule.Debug("Ardunio : ReadLine() - ", e1);
            }
            return returnData;
        }

        public static Dictionary<string, string> GetPortNames()
        {
            DetectSerialPort();
            return SerialComports;
        }

        public static void EnablePath(CalibPath calibPath)
        {
            // Each path sends one upper-case word. Any value not listed falls to default and sends
            // OFF, the same as CalibPath.OFF.
            switch (calibPath)
            {
                case CalibPath.VBUS:
                    WriteLine("VBUS");
                    break;

                case CalibPath.CC1:
                    WriteLine("CC1");
                    break;

                case CalibPath.CC2:
                    WriteLine("CC2");
                    break;

                case CalibPath.DPLUS:
                    WriteLine("DPLUS");
                    break;

                case CalibPath.PowerSupply:
                    WriteLine("POWERSUPPLY");
                    break;

                case CalibPath.ELoad:
                    WriteLine("ELOAD");
                    break;

                case CalibPath.VBUS_SENSE:
                    // Boards reporting a version below 3.0 get DPLUS for this path, and so does
                    // any board before GetVersion has run, since Version is still 0. Version 3.0
                    // and above gets VBUSSENSE.
                    if (Version < 3.0)
                        WriteLine("DPLUS");
                    else
                        WriteLine("VBUSSENSE");
                    break;

                case CalibPath.OFF:
                    WriteLine("OFF");
                    break;

                default:
                    WriteLine("OFF");
                    break;
            }
        }

        public static string GetVersion()
        {
            string returnData = "";

            try
            {
                // The reply arrives during WriteLine's pause and waits in the port buffer until
                // ReadLine. No reply gives an empty string, which fails the parse and leaves
                // Version unchanged.
                WriteLine("VERSION");
                returnData = ReadLine();
                // Uses the invariant culture so that "3.1" parses as 3.1 even on systems whose
                // decimal separator is a comma.
                if (double.TryParse(returnData, NumberStyles.Float, CultureInfo.InvariantCulture, out double version))
                {
                    Version = version;
                }
            }
            catch (Exception e1)
            {
                HelperModule.Debug("Ardunio : ReadLine() - ", e1);
            }
            return returnData;
        }

        private static string AutodetectArduinoPort()
        {
            ManagementScope connectionScope = new ManagementScope();
            SelectQuery serialQuery = new SelectQuery("SELECT * FROM Win32_SerialPort");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(connectionScope, serialQuery))
            {
                try
                {
                    foreach (ManagementObject item in searcher.Get())
                    {
                        string desc = item["Description"].ToString();
                        string deviceId = item["DeviceID"].ToString();

                        // The first port whose Description contains the matched board text is
                        // used.
                        if (desc.Contains("Arduino Uno"))
                            return deviceId;
                    }
                }
                catch (ManagementException e1)
                {
                    HelperModule.Debug("AutodetectArduinoPort :", e1);
                }
            }

            return null;
        }

        private static bool DetectSerialPort()
        {
            SerialComports = new Dictionary<string, string>();

            ManagementScope connectionScope = new ManagementScope();
            SelectQuery serialQuery = new SelectQuery("SELECT * FROM Win32_SerialPort");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(connectionScope, serialQuery))
            {
                try
                {
                    foreach (ManagementObject item in searcher.Get())
                    {
                        string desc = item["Description"].ToString();
                        string deviceId = item["DeviceID"].ToString();

                        // Unlike ArdunioDue, Bluetooth ports are kept here. A duplicate
                        // description keeps only the first DeviceID seen.
                        if (!SerialComports.ContainsKey(desc))
                            SerialComports.Add(desc, deviceId);
                    }

                    if (SerialComports.Count > 1)
                        return true;

                }
                catch (ManagementException e1)
                {
                    HelperModule.Debug("AutodetectArduinoPort :", e1);
                }
            }
            return false;
        }
    }
}
