/*
 * Holds shared UI and device-session state as static properties, gates user commands behind a
 * wait-cursor check, and polls tester-card status on a background thread. InitialCommandCheck
 * requires the current and previous device values to match and at least one selected port. It also
 * requires that no wait cursor is already showing, and it then sets one. EndIndication must reset
 * the cursor afterwards, or every later check fails. GetData starts the poller when none is
 * running and returns the latest snapshot, which the thread replaces while the device stays
 * connected and each reply succeeds.
 */
using System;
using System.Threading;
using VseriesCalLibrary;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary
{
    public static class SystemDetails
    {
        //Serial Number of connected controller
        public static string SelectedControlerSlNum { get; set; }
        public static string SelectedUSBSerialNumber_LoopBack { get; set; }

        public static bool IsDeviceConnected { get; set; } = false;
        public static bool IsDeviceSelected { get; set; } = false;
        public static string CurrentSelectedDevice { get; set; } = "";
        public static string PreviousSelectedDevice { get; set; } = "";
        public static int TemperatureLimit { get; set; } = 90;
        public static bool IsTemperatureCheck { get; set; } = false;
        public static bool IsCommandExecuting { get; set; } = false;
        /// <summary>
        /// Set only by the polling thread. It is separate from the public IsPollingRunning
        /// property, which that thread does not touch.
        /// </summary>
        private static bool isPollingRunning = false;
        public static bool IsPollingRunning { get; set; } = false;
        /// <summary>
        /// Replaced as a whole by the poller and read by GetData and GetIndividualPort. It is null
        /// until the first GetData call.
        /// </summary>
        private static LEDSystemStatus _ledSystemStatusList;
        /// <summary>
        /// Set by Stop and reset to false each time a polling thread starts, so a Stop issued
        /// before the thread begins has no effect.
        /// </summary>
        private static bool stopPolling=false;

        public static DateTime CheckUnitManufDate { get; set; } = new DateTime(2020, 11, 1);
        public static DateTime UnitManufDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Both values start as "", so this returns true until one of them is changed.
        /// </summary>
        public static bool IsSelectedDeviceExistes()
        {
            if (PreviousSelectedDevice == CurrentSelectedDevice)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The checks run in a fixed order, and the cursor is set only once both device and port
        /// checks pass. Port.Warning may show a dialog before the method returns false.
        /// </summary>
        public static bool InitialCommandCheck()
        {
            try
            {
                if (!IsSelectedDeviceExistes())
                    return false;

                if (!Port.Warning())
                    return false;

                if (!StartIndication())
                    return false;
                else
                    return true;
            }
            catch(Exception ex)
            {
                HelperModule.Debug("InitialCommandCheck ", ex);
                return false;
            }
        }

        //example: MASS SCREEN INDICATION
        public static bool InitialCommandCheckNoPort()
        {
            if (!IsSelectedDeviceExistes())
                return false;

            if (!StartIndication())
                return false;
            else
                return true;
        }

        /// <summary>
        /// Revert cursor back to normal
        /// </summary>
        public static void EndIndication()
        {
            try
            {
                // Dispatcher.Invoke runs the cursor change on the UI thread, so this can be called
                // from worker threads.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow));
            }
            catch(Exception ex)
            {
                HelperModule.Debug("StartIndication ", ex);
            }
        }
        /// <summary>
        /// Make Cursor to wait
        /// </summary>
        public static bool StartIndication()
        {
            try
            {
                bool retValue = true;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (System.Windows.Input.Mouse.OverrideCursor == System.Windows.Input.Cursors.Wait)
                        retValue = false;
                }));

                if (!retValue)
                    return false;

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait));
            }
            catch(Exception ex)
            {
                HelperModule.Debug("StartIndication ", ex);
                return true;
            }
            return true;
        }

        /// <summary>
        /// On the first call this creates an empty snapshot and starts the low-priority poller,
        /// then sleeps a second so the thread can fill in data. Later calls return the current
        /// snapshot without waiting.
        /// </summary>
        public static LEDSystemStatus GetData()
        {
            if (!isPollingRunning)
            {
                _ledSystemStatusList = new LEDSystemStatus();
                Thread thread = new Thread(UpdateDataThread) { Priority = ThreadPriority.Lowest };
                thread.Start();
                Thread.Sleep(1000);
            }
            return _ledSystemStatusList;
        }
        public static void Stop()
        {
            // The poller exits only after its current status call returns, so data may change once
            // more after Stop.
            stopPolling = true;
        }
        /// <summary>
        /// With no snapshot, the caller gets a new SystemStatus. A port missing from the snapshot
        /// yields the type's default value from TryGetValue.
        /// </summary>
        public static void GetIndividualPort(PortID portID, out SystemStatus systemStatus)
        {
            if (_ledSystemStatusList != null)
                _ledSystemStatusList.SystemStatusList.TryGetValue(portID, out systemStatus);
            else
                systemStatus = new SystemStatus();
        }
        private static void UpdateDataThread()
        {
            string _response = "";

            isPollingRunning = true;
            stopPolling = false;

            while (true)
            {
                LEDSystemStatus _systemStatus = BrivatraVPdApiLib.Instance.TesterCard_System_Status(_response);
                // The loop continues only while the device is connected, Stop has not been called
                // and the reply succeeded. A failed reply is not stored, so the last good snapshot
                // stays readable.
                if (IsDeviceConnected && !stopPolling && _systemStatus.ReturnValue)
                {
                    _ledSystemStatusList = _systemStatus;
                    continue;
                }
                break;
            }
            // Clearing this lets the next GetData call start a new poller.
            isPollingRunning = false;
        }
    }
}
