/*
 * Keeps one shared serial connection to a board found through WMI, with static methods to open,
 * read and close it and to list the machine's serial ports. Open first closes any earlier port,
 * then uses the given port name or, when none is given, the first Win32_SerialPort whose
 * Description contains the matched board text. IsArdunioOpen records the outcome, and StreamerData
 * checks it before every read. GetPortNames rebuilds its dictionary on every call. The read
 * methods catch their own exceptions and return an empty string instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO.Ports;
using System.Management;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Communication
{
    public static class ArdunioDue
    {
        /// <summary>
        /// One port object shared by every caller; each Open replaces it, so only one connection
        /// exists at a time.
        /// </summary>
        private static SerialPort myPort;
        private static Dictionary<string, string> serialComports;
        /// <summary>
        /// Only Open sets this flag; Close leaves it unchanged.
        /// </summary>
        public static bool IsArdunioOpen { get; set; }

        public static string Open(int baudRate = 115200, string port = "")
        {
            string result = "";
            try
            {
                // Closing first releases the earlier handle before a new SerialPort object
                // replaces the reference.
                if (myPort != null)
                    myPort.Close();

                string portname = port;

                // An empty port argument means autodetect. If detection finds nothing or fails,
                // the flag stays false and no port is opened.
                if (portname == "")
                    portname = AutodetectArduinoPort();

                if (portname == null || portname == "")
                {
                    IsArdunioOpen = false;
                    return result;
                }

                // Timeouts are SerialPort milliseconds. If no newline arrives within one second,
                // ReadLine throws TimeoutException, and ReadLine below turns that into an empty
                // string.
                myPort = new SerialPort
                {
                    BaudRate = baudRate,
                    PortName = portname,
                    ReadTimeout = 1000, //ms
                    WriteTimeout = 1000
                };

                myPort.Open();

                IsArdunioOpen = true;
            }
            catch (Exception e1)
            {
                IsArdunioOpen = false;
                HelperModule.Debug("Ardunio : Open() - \n" + "Comport ID -" + result.ToString(), e1);
            }
            return result;
        }

        public static void Close()
        {
            if (myPort != null && myPort.IsOpen)
                myPort.Close();
        }

        public static string ReadLine()
        {
            string returnData = "";

            try
            {
                // Blocks until a newline or the timeout. A timeout, a closed port or a null myPort
                // (Open never reached the constructor) all end in the catch and return an empty
                // string.
                returnData = myPort.ReadLine().Trim();
            }
            catch (Exception e1)
            {
                HelperModule.Debug("Ardunio : ReadLine() - ", e1);
            }
            return returnData;
        }

        public static string ReadExisting()
        {
            string returnData = "";

            try
            {
                // Returns whatever is buffered at this moment, which may be several lines joined
                // together; only the ends are trimmed.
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
            // Each call builds a new dictionary, so a reference returned earlier keeps its old
            // content.
            DetectSerialPort();
            return serialComports;
        }

        private static string AutodetectArduinoPort()
        {
            // The default ManagementScope targets the local machine's root\cimv2 namespace.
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

                        // The first match wins: with two matching boards, the one WMI lists first
                        // is used.
                        if (desc.Contains("Arduino Due"))
                            return deviceId;
                    }
                }
                catch (ManagementException e1)
                {
                    HelperModule.Debug("Ardino : AutodetectArduinoPort() ", e1);
                }
            }

            return null;
        }

        private static bool DetectSerialPort()
        {
            serialComports = new Dictionary<string, string>();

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

                        // Entries are keyed by Description. Ports mentioning Bluetooth are
                        // dropped, and a later port with the same description is skipped, so Add
                        // never meets a duplicate key.
                        if(!desc.Contains("Bluetooth") && !serialComports.ContainsKey(desc))
                            serialComports.Add(desc, deviceId);
                    }

                    if (serialComports.Count > 1)
                        return true;
                }
                catch (ManagementException e1)
                {
                    // On a WMI failure the dictionary keeps the ports gathered before the error.
                    HelperModule.Debug("Ardunio : DetectSerialPort() - ", e1);
                }
            }

            return false;
        }

    }
}
