/*
 * Central application host. It picks the product variant, version strings and data folder from a
 * "family:variant" mode string, then builds the folder layout, the property and configuration
 * bags, a results keeper and a watcher on the configuration file. Debug logging runs as
 * producer/consumer: any thread puts strings on a concurrent queue, and a 100 ms timer drains the
 * queue into DebugLogger.log under a lock. When the log is reset, the old file is first copied to
 * CopyOfDebugLogger.log. Helpers turn byte lists into comma-separated hex, splitting large buffers
 * across four tasks, and format the current time or a tick count as text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Reflection;

namespace AppFrameWork
{
    /// <summary>
    /// Pairs a status message with a wait time; the constructor names the wait parameter in seconds
    /// and defaults it to 0.
    /// </summary>
    public class StatusObject
    {
        public string StatusMsg = "";
        public int WaitTime = 0;
        public StatusObject(string statusMsg, int waitTimeSeconds = 0)
        {
            this.StatusMsg = statusMsg;
            this.WaitTime = waitTimeSeconds;
        }
    }

    /// <summary>
    /// Shared host object. Most settings are public fields or pass-through properties with no
    /// checks. Nearly all path fields get their values from AppDataFolder at the end of the
    /// constructor, so changing AppDataFolder afterwards does not update them.
    /// </summary>
    public class Host
    {
        public DelegateForceStopEvents DelegateForceStopEvent;
        private string m_StatusMessage = "";
        private StreamWriter m_DebugLogWriter;
        private string m_DebugFileName;
        private string m_TempFilePath;
        private int m_ProgressValue;
        private HostState m_HostState;
        private bool m_Host_APIState;
        private DebugModeType m_DebugMode;
        private AppModule m_AppModule = AppModule.C3_TPR;
        private PropertyBag m_PropertyBag;
        private ConfigurationBag m_cfgBag;
        private ResultsKeeper m_ResultsKeeper;

        private EthernetConnectionState ethConnectionStatus = EthernetConnectionState.DISCONNECTED;

        // Buffer to hold barebone logs
        private ConcurrentQueue<string> m_DebugLogs;
        /// <summary>
        /// Flag set around the three-argument WriteToDebugLogger so that overlapping callers wait
        /// for each other. It is a plain bool, not a lock.
        /// </summary>
        private bool m_LogWritingInProgress = false;
        /// <summary>
        /// Drives WriteLogToFile every 100 ms on a thread-pool thread. DebugFileLock keeps ticks
        /// that overlap from opening the log file at the same time.
        /// </summary>
        private System.Timers.Timer m_DebugLogTimer;
        private Object DebugFileLock = new Object();
        public string AppDataFolder = "";
        public string AppDisplayName = "";
        public bool isPicoScopeFile = false;
        public bool isTekScopeFile = false;
        public bool isADCTextFile = false;
        public bool IsApplicationActive = true;
        public string ActiveBroswer ="";
        public DateTime ToastNotificatioActivetime = DateTime.Now;
        /// <summary>
        /// Default value for the C3 TPR variant. The constructor overwrites it whenever the mode
        /// string has at least two parts.
        /// </summary>
        public string ApplicationLoc = "BRIVATRA-WP-TPR-C3";
        public EthernetConnectionState EthernetConnectionStatus
        {
            get { return ethConnectionStatus; }
            set { ethConnectionStatus = value; }
        }

        public DebugModeType DebugMode
        {
            get { return m_DebugMode; }
            set { m_DebugMode = value; }
        }

        public AppModule AppMode
        {
            get { return m_AppModule; }
            set { m_AppModule = value; }
        }

        public HostState HostState
        {
            get { return m_HostState; }
            set { m_HostState = value; }
        }

        public bool Host_APIState
        {
            get { return m_Host_APIState; }
            set { m_Host_APIState = value; }
        }

        public string StatusMessage
        {
            get { return m_StatusMessage; }
            set { m_StatusMessage = value; }
        }

        public int ProgressValue
        {
            get { return m_ProgressValue; }
            set { m_ProgressValue = value; }
        }

        public PropertyBag PropertyBag
        {
            get { return m_PropertyBag; }
            set { m_PropertyBag = value; }
        }

        public ConfigurationBag ConfigurationFile
        {
            get { return m_cfgBag; }
            set { m_cfgBag = value; }
        }

        public ResultsKeeper ResultsKeeper
        {
            get { return m_ResultsKeeper; }
            set { m_ResultsKeeper = value; }
        }

        public string TempFilePath
        {
            get { return m_TempFilePath; }
            set { m_TempFilePath = value; }
        }
        public string FWversion = "1.0.1.113";
        public string UIVersion = "";
        public double ELoadandPPSVersion = 2.6;
        public string SWVersion = "";

        public bool EnableDebugBuild = false;
        public string DebugVersion = "B";
        public string FW_Location = "";
        public string DirSignalPath = "";
        public string DirDebugFilePath = "";
        public string DebugFileName { get => m_DebugFileName; set => m_DebugFileName = value; }
        public string DirTempreport = "";
        public string DirOfflinereport = "";
        public string CurrentReportFolder = "";
        public string ParentReprtFolder = "";
        public string DirTempreport_folder = "";
        public string Foldername = "";
        public string SavedTracePath = "";
        public string PacketLogFilePath = "";
        public string EyeDiagramFileLoc = "";
        public bool isSimpleMode = false;
        public bool testCaseReqDma1decoding = false;
        public bool testCaseReqDma2decoding = false;
        public AppRunningMode TestcaseOrExerciser = AppRunningMode.None;
        public bool isTestStartApiSent = false;
        public FileSystemWatcher File_watcher = null;

        // Enable this to import and use data extracted from test
        // case documents as test parameter values.
        public bool EnableUnitTestCaseData = false;

        /// <summary>
        /// The mode string is split on ':' and its first two parts are matched, so "MP:TPR" and
        /// "MP:TPR:extra" select the same variant. An unknown pair with two or more parts falls to
        /// the C3 TPR branch. An empty string, or one with no ':', leaves AppDataFolder as "", so
        /// LogFiles\ and AppData\ are created relative to the current directory.
        /// </summary>
        public Host(string strAppmode = "")
        {
            try
            {
                m_DebugLogs = new ConcurrentQueue<string>();
                m_StatusMessage = "";
                m_ProgressValue = 0;
                m_HostState = HostState.READY;
                m_Host_APIState = false;
                m_DebugMode = DebugModeType.STATUS;

                // HOMEDRIVE must look like "D:" (exactly two characters); anything else, or a
                // missing variable, falls back to "C:", giving a root such as "C:\BRIVATRA\".
                string strHomeDrive = System.Environment.GetEnvironmentVariable("HOMEDRIVE");
                if (strHomeDrive == null || strHomeDrive.Length != 2)
                    strHomeDrive = "C:";
                m_TempFilePath = strHomeDrive + "\\BRIVATRA\\";

                // The BRIVATRA root and its Temp subfolder are created only when a mode string is
                // given.
                if (strAppmode != "")
                {
                    string[] arrTestMode = strAppmode.Split(new char[] { ':' });
                    if (!Directory.Exists(m_TempFilePath))
                        Directory.CreateDirectory(m_TempFilePath);

                    if(!Directory.Exists(m_TempFilePath+"Temp\\"))
                        Directory.CreateDirectory(m_TempFilePath + "Temp\\");

                    // Each branch sets the mode enum, display name, location name, data folder and
                    // four version values together. The Calibration and VSeries branches reuse the
                    // MPP mode enums but have their own data folders.
                    if (arrTestMode.Length > 1)
                    {
                        if (arrTestMode[0] == "MP" && arrTestMode[1] == "TPT")
                        {
                            AppMode = AppModule.MPP_TPT;
                            AppDisplayName = "BRIVATRA-C3-MP-TPT Test Solution";
                            ApplicationLoc = "BRIVATRA-C3-MP-TPT";
                            AppDataFolder = m_TempFilePath + "BRIVATRA-C3-MP-TPT\\";
                            FWversion = "5.0.0.15";
                            UIVersion = "30030";
                            ELoadandPPSVersion = 0.4;
                            SWVersion = "3.0.0.30";
                        }
                        else if (arrTestMode[0] == "MP" && arrTestMode[1] == "TPR")
                        {
                            AppMode = AppModule.MPP_TPR;
                            AppDisplayName = "BRIVATRA-C3-MP-TPR Test Solution";
                            ApplicationLoc = "BRIVATRA-C3-MP-TPR";
                            AppDataFolder = m_TempFilePath + "BRIVATRA-C3-MP-TPR\\";
                            FWversion = "4.0.1.22";
                            UIVersion = "20048";
                            ELoadandPPSVersion = 1.7;
                            SWVersion = "2.0.0.48";
                        }
                        else if (arrTestMode[0] == "C3" && arrTestMode[1] == "TPT")
                        {
                            AppMode = AppModule.C3_TPT;
                            AppDisplayName = "BRIVATRA-WP-TPT-C3 Test Solution";
                            ApplicationLoc = "BRIVATRA-WP-TPT-C3";
                            AppDataFolder = m_TempFilePath + "BRIVATRA-WP-TPT-C3\\";
                            FWversion = "1.0.0.0";
                            UIVersion = "1001";
                            ELoadandPPSVersion = 2.6;
                            SWVersion = "1.0.0.1";
                        }

                        //G5 Calibration Test Solution
                        else if (arrTestMode[0] == "Calibration" && arrTestMode[1] == "TPR")
                        {
                            AppMode = AppModule.MPP_TPR;
                            AppDisplayName = "BRIVATRA-C3-MP-TPR Calibration Solution";
                            ApplicationLoc = "BRIVATRA-C3-MP-TPR";
                            AppDataFolder = m_TempFilePath + "BRIVATRA_Mpp_Calibration\\BRIVATRA-C3-MP-TPR\\";
                            FWversion = "4.0.0.32";
                            UIVersion = "20037";
                            ELoadandPPSVersion = 0.8;
                            SWVersion = "2.0.0.37";
                        }

                        else if (arrTestMode[0] == "Calibration" && arrTestMode[1] == "TPT")
                        {
                            AppMode = AppModule.MPP_TPT;
                            AppDisplayName = "BRIVATRA-C3-MP-TPT Calibration Solution";
                            ApplicationLoc = "BRIVATRA-C3-MP-TPT";
                            AppDataFolder = m_TempFilePath + "BRIVATRA_Mpp_Calibration\\BRIVATRA-C3-MP-TPT\\";
                            FWversion = "4.0.0.32";
                            UIVersion = "20037";
                            ELoadandPPSVersion = 0.8;
                            SWVersion = "2.0.0.37";
                        }
                        else if (arrTestMode[0] == "VSeries" && arrTestMode[1] == "VUP")
                        {
                            AppMode = AppModule.MPP_TPT;
                            AppDisplayName = "BRIVATRA-V-UP";
                            ApplicationLoc = "BRIVATRA-V-UP";
                            AppDataFolder = m_TempFilePath + "BRIVATRA-VSeries\\";
                            FWversion = "4.0.0.32";
                            UIVersion = "20037";
                            ELoadandPPSVersion = 0.8;
                            SWVersion = "2.0.0.37";
                        }
                        else if (arrTestMode[0] == "VSeries" && arrTestMode[1] == "VDPWR")
                        {
                            AppMode = AppModule.MPP_TPT;
                            AppDisplayName = "BRIVATRA-V-DPWR";
                            ApplicationLoc = "BRIVATRA-V-DPWR";
                            AppDataFolder = m_TempFilePath + "BRIVATRA-VDPWR\\";
                            FWversion = "4.0.0.32";
                            UIVersion = "20037";
                            ELoadandPPSVersion = 0.8;
                            SWVersion = "2.0.0.37";
                        }

                        else
                        {
                            AppMode = AppModule.C3_TPR;
                            AppDisplayName = "BRIVATRA-WP-TPR-C3 Compliance Test Solution";
                            ApplicationLoc = "BRIVATRA-WP-TPR-C3";
                            AppDataFolder = m_TempFilePath + "BRIVATRA-WP-TPR-C3\\";
                            FWversion = "1.0.1.130";
                            UIVersion = "12162";
                            ELoadandPPSVersion = 2.6;
                            SWVersion = "1.2.1.62";
                        }
                        
                    }
                }

                // These folders must exist before the log file name and the bags are built from
                // them. Directory.CreateDirectory also creates any missing parent folders, such as
                // AppDataFolder itself.
                if (!Directory.Exists(AppDataFolder + "LogFiles\\"))
                    Directory.CreateDirectory(AppDataFolder + "LogFiles\\");

                 m_DebugFileName = AppDataFolder + "LogFiles\\DebugLogger.log";

                if (!Directory.Exists(AppDataFolder + "AppData\\"))
                    Directory.CreateDirectory(AppDataFolder + "AppData\\");

                // Both bags are built before the watcher is enabled, because the watcher's handler
                // reads the configuration bag.
                m_PropertyBag = new PropertyBag(AppDataFolder + "AppData\\");
                m_cfgBag = new ConfigurationBag(AppDataFolder + "AppData\\");
                // Reacts only to last-write changes of AppConfigurationFile.json in the AppData
                // folder. Events come on a thread-pool thread, and one save can raise more than
                // one Changed event.
                File_watcher = new FileSystemWatcher();
                File_watcher.Path = AppDataFolder + "AppData\\";
                File_watcher.Filter = "AppConfigurationFile.json";
                File_watcher.NotifyFilter = NotifyFilters.LastWrite;
                File_watcher.EnableRaisingEvents = true;
                File_watcher.Changed += File_watcher_Changed;
                // The results keeper gets this host before the constructor has set the log timer
                // and the path fields.
                m_ResultsKeeper = new ResultsKeeper(this);

                //Clear the previous log file content.
                ClearDebugLogFile();

                m_DebugLogTimer = new System.Timers.Timer(100);
                m_DebugLogTimer.Elapsed += WriteLogToFile;
                m_DebugLogTimer.Enabled = true;
                // AutoReset true keeps the timer firing every 100 ms; there is no place here where
                // it is stopped.
                m_DebugLogTimer.AutoReset = true;

                // Create the application data directory if it does not exist
                if (AppDataFolder != "" && !Directory.Exists(AppDataFolder))
                    Directory.CreateDirectory(AppDataFolder);

                FW_Location = AppDataFolder + "Firmware_Files\\";
                DirSignalPath = AppDataFolder + "SignalFiles\\";
                DirDebugFilePath = AppDataFolder + "LogFiles\\DebugLogger.log";
                DirTempreport = AppDataFolder + "Report\\TempReport";
                DirOfflinereport = AppDataFolder + "Report\\OfflineReport";
                CurrentReportFolder = AppDataFolder+"Report\\CurrentReport";
                ParentReprtFolder = "";
                DirTempreport_folder = "";
                Foldername = "";
                SavedTracePath = AppDataFolder + "SavedTraces";
                PacketLogFilePath = AppDataFolder + "\\LogFiles\\packetData.log";
                EyeDiagramFileLoc = AppDataFolder + "\\AppData\\EyeDiagram_BIST_AllBits.jpg";
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reloads the RF value through the global FWAppObj.FWHost instance rather than through
        /// this object. The second argument is passed as true.
        /// </summary>
        private void File_watcher_Changed(object sender, FileSystemEventArgs e)
        {
            FWAppObj.FWHost.ConfigurationFile.LoadCfgProperty(ConfigurationItem.RF_Value, true);
        }
        /// <summary>
        /// Backs up the existing log, then overwrites it with one header line. Any failure, such as
        /// a missing LogFiles folder, is swallowed and the log file is left as it was.
        /// </summary>
        public void ClearDebugLogFile()
        {
            try
            {
                // The backup must happen before the StreamWriter is opened, because opening it
                // without append truncates the file.
                BackupDebugLogFile();
                m_DebugLogWriter = new StreamWriter(m_DebugFileName);
                m_DebugLogWriter.WriteLine("Run action initiated at " + DateTime.Now.ToString());
                m_DebugLogWriter.Close();
            }
            catch (Exception )
            {
            }
        }
        // Backs up current debug file to CopyOfDebugLogger.log
        private void BackupDebugLogFile()
        {
            try
            {
                string strDebugFile = Path.GetFileName(m_DebugFileName);
                string strCurrPath = Path.GetDirectoryName(m_DebugFileName);
                strDebugFile = strCurrPath + "\\CopyOf" + strDebugFile;

                // File.Copy without the overwrite flag fails if the target exists, so any old copy
                // is deleted first. If that delete fails, the method returns and no backup is
                // made.
                if (File.Exists(strDebugFile))
                {
                    try
                    {
                        File.Delete(strDebugFile);
                    }
                    catch (System.Exception ) { return; }
                }
                // On first run there is no log file yet, so Copy throws and the outer catch
                // ignores it.
                File.Copy(m_DebugFileName, strDebugFile);
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Only queues the text; the timer writes it to disk later. objMode is not checked here, so
        /// every message is queued whatever the debug mode is.
        /// </summary>
        public void WriteToDebugLogger(DebugModeType objMode, string str)
        {
            try
            {
                m_DebugLogs.Enqueue(str);
            }
            catch (Exception )
            {
                
            }
        }

        /// <summary>
        /// Filters by mode before queuing. A message passes if the host is in DEBUG mode or the
        /// message is a STATUS message. For example, with DebugMode STATUS, an ERROR message is
        /// dropped.
        /// </summary>
        public void WriteToDebugLogger(DebugModeType objMode, string str, Exception exp)
        {
            // Polls every 2 ms while another call holds the flag. After about 100 polls, roughly
            // 200 ms, the message is dropped instead of blocking the caller.
            if (m_LogWritingInProgress)
            {
                int wait = 0;
                do
                {
                    Thread.Sleep(2);
                    wait++;

                    if (wait > 100)
                        return; // drop debug info, hoping method executes normally.
                } while (m_LogWritingInProgress);
            }

            m_LogWritingInProgress = true;
            try
            {
                bool bCheck = false;
                if (DebugMode == DebugModeType.DEBUG)
                    bCheck = true;
                else if (objMode == DebugModeType.STATUS)
                    bCheck = true;

                if (bCheck == true)
                {
                    // With an exception, the message, stack trace, source, target site and full
                    // ToString text are joined with newlines into one queued entry. The
                    // two-argument overload is called, so the entry is not filtered a second time.
                    if (exp != null)
                        WriteToDebugLogger(DebugModeType.STATUS, str + "\n" + exp.Message + " \n" + exp.StackTrace + " \n" + exp.Source + " \n" + exp.TargetSite.ToString() + "\n" + exp.ToString());
                    else
                        WriteToDebugLogger(DebugModeType.STATUS, str);
                }
            }
            catch (Exception )
            {
                // Clears the flag when formatting throws, for example if TargetSite is null; the
                // message is then lost.
                m_LogWritingInProgress = false;
            }

            m_LogWritingInProgress = false;
        }

        /// <summary>
        /// Each tick opens the log in append mode, writes every queued entry and closes the file.
        /// When the queue is empty, it only opens and closes the file.
        /// </summary>
        private void WriteLogToFile(Object source, ElapsedEventArgs e)
        {
            lock (DebugFileLock)
            {
                try
                {
                    string strData = "";
                    m_DebugLogWriter = new StreamWriter(m_DebugFileName, true);
                    while (m_DebugLogs.TryDequeue(out strData))
                    {
                        // Calling ToString with a culture on a string returns the same string, so
                        // entries are written as queued.
                        m_DebugLogWriter.WriteLine(strData.ToString(new CultureInfo("en-US")));
                    }
                }
                catch (Exception ) { }
                // Close is outside the try, so it runs even after a failed write. If opening the
                // writer throws, the writer from the previous tick is closed again.
                m_DebugLogWriter.Close();
            }
        }

        /// <summary>
        /// Returns the first printLength bytes as text of the form "0A,FF,". A printLength of zero
        /// or less means the whole buffer, and a larger value is capped at the buffer size. A null
        /// buffer throws inside the try, is logged, and gives "".
        /// </summary>
        public async Task<string> ConvertBytesToString(List<byte> bufData, int printLength=-1)
        {

            string strFinalData = string.Empty;
            try
            {
                if (printLength <= 0)
                    printLength = bufData.Count;
                if (printLength > bufData.Count)
                    printLength = bufData.Count;

                // GetRange and AddRange copy the bytes, so the RemoveRange calls below change only
                // this copy and never the caller's list.
                List<byte> tempBuf = new List<byte>();
                if (printLength < bufData.Count)
                    tempBuf = new List<byte>(bufData.GetRange(0, printLength));
                else
                    tempBuf.AddRange(bufData);


                // Buffers over 10000 bytes are split into four parts converted on thread-pool
                // tasks. The first three get Count/4 bytes each and the last gets the rest; for
                // 10003 bytes that is 2500, 2500, 2500 and 2503.
                if(tempBuf.Count>10000)
                {
                    int singleBufCnt = tempBuf.Count / 4;
                    List<byte> bufOne = tempBuf.GetRange(0, singleBufCnt);
                    tempBuf.RemoveRange(0, singleBufCnt);
                    Task<string> taskThreadOne = Task.Run(async () =>
                    {
                        return await ByteToStringInHexFormat(bufOne);
                    });

                    List<byte> bufTwo = tempBuf.GetRange(0, singleBufCnt);
                    tempBuf.RemoveRange(0, singleBufCnt);
                    Task<string> taskThreadTwo = Task.Run(async () =>
                    {
                        return await ByteToStringInHexFormat(bufTwo);
                    });

                    List<byte> bufThree = tempBuf.GetRange(0, singleBufCnt);
                    tempBuf.RemoveRange(0, singleBufCnt);
                    Task<string> taskThreadThree = Task.Run(async () =>
                    {
                        return await ByteToStringInHexFormat(bufThree);
                    });

                    // The fourth part takes whatever is left, so bytes dropped by the integer
                    // division are not lost.
                    List<byte> bufFour = tempBuf.GetRange(0, tempBuf.Count);
                    tempBuf.Clear();

                    Task<string> taskThreadFour = Task.Run(async () =>
                    {
                        return await ByteToStringInHexFormat(bufFour);
                    });

                    // The tasks are awaited and joined in the order they were created, so the
                    // output keeps the byte order even though they run in parallel.
                    var strDataOne = await taskThreadOne;
                    var strDataTwo = await taskThreadTwo;
                    var strDataThree = await taskThreadThree;
                    var strDataFour = await taskThreadFour;
                   
                    strFinalData = strDataOne + strDataTwo + strDataThree + strDataFour;
                }
                else
                {
                    strFinalData = await ByteToStringInHexFormat(tempBuf);
                }
                
                
            }
            catch (System.Exception ex)
            {
                WriteToDebugLogger(DebugModeType.STATUS, MethodBase.GetCurrentMethod().Name + ex?.ToString());
            }

            return strFinalData;

        }
        /// <summary>
        /// Builds the text byte by byte: "X" gives uppercase hex and PadLeft adds a leading zero,
        /// so 0x0A becomes "0A,". Every byte, the last one included, is followed by a comma. The
        /// method never awaits anything, so it runs synchronously when called.
        /// </summary>
        private async Task<string> ByteToStringInHexFormat(List<byte> data)
        {
            string strData = string.Empty;
            try
            {
                for (int j = 0; j < data.Count; ++j)
                {
                    strData += data[j].ToString("X").ToUpper().PadLeft(2, '0') + ",";
                }
            }
            catch (System.Exception ex)
            {
                WriteToDebugLogger(DebugModeType.STATUS, MethodBase.GetCurrentMethod().Name + ex?.ToString());
            }

            return strData;
        }

        /// <summary>
        /// The format has a space after the month and uses a 12-hour clock with milliseconds and an
        /// AM/PM marker. In .NET, "/" in a custom format is replaced by the current culture's date
        /// separator.
        /// </summary>
        public string GetCurrentDateAndTime()
        {
            string strResult = string.Empty;
            try
            {
                strResult = System.DateTime.Now.ToString("MM /dd/yyyy hh:mm:ss.fff tt");
            }
            catch (System.Exception ex)
            {
                // Goes through the two-argument logger, which queues the message whatever the
                // ERROR mode is.
                WriteToDebugLogger(DebugModeType.ERROR, MethodBase.GetCurrentMethod().Name + ex?.ToString());
            }

            return strResult;

        }

        /// <summary>
        /// Treats ticks as 100-nanosecond units from zero and prints only the 24-hour time of day
        /// to microseconds. For example, 36,000,000,000 ticks is one hour and gives
        /// "01:00:00.000000"; whole days are dropped.
        /// </summary>
        public  string ConvertTicksToTimeFormat(long ticks)
        {
            string strResult = string.Empty;
            try
            {
                // Negative values or values above DateTime.MaxValue.Ticks make the DateTime
                // constructor throw. The catch logs this through the global host and "" is
                // returned.
                strResult = new DateTime(ticks).ToString("HH:mm:ss.ffffff");
            }
            catch (System.Exception Ex)
            {
                FWAppObj.FWHost.WriteToDebugLogger(DebugModeType.ERROR, MethodBase.GetCurrentMethod().Name + Ex?.ToString());
            }
            return strResult;
        }

    }
}
