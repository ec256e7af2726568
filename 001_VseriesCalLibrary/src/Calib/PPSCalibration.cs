using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Communication;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    /// <summary>
    /// Calibrates one port at a time. For each channel it records pairs of (meter reading in milli
    /// units, controller average count), reports slopes between neighbouring points, and writes one
    /// CSV record per port through CalibOutput.
    /// </summary>
    public partial class PPSCalibration
    {
        private string _EloadCalStatus;

        public string EloadCalStatus
        {
            get { return _EloadCalStatus; }
            private set
            {
                // Repeating the same text is ignored. Each new status is appended to
                // statusWriteFile, which goes into the CSV. statusWriteFile is only created in
                // Start, so any status set before Start throws.
                if (_EloadCalStatus == value) return;
                _EloadCalStatus = value;
                statusWriteFile.Add("\n" + _EloadCalStatus);
                StatusEventHandler.OnDataChanged(this);
            }
        }

        /// <summary>
        /// The meter and the load are opened once for all ports. NO_PORT and CUSTOM0 are skipped
        /// without a prompt. No skips only that port, while Cancel ends the whole run. Exceptions
        /// are logged, not rethrown. Returns true only when at least one port was calibrated and
        /// every calibrated port finished.
        /// </summary>
        public bool Start(List<PPSChannels> eloadChannels, List<PortID> portList, string unitSerialNumber)
        {
            bool returnValue = false;
            bool allCalibrated = true;
            unitSerialNmmber = unitSerialNumber;
            ipAddress = SystemDetails.SelectedControlerSlNum;
            statusWriteFile = new List<string>();
            try
            {
                DigitalMultimeter.Open("USB0::0x05E6::0x6500::04510935::0::INSTR", DMMInstrument.Keithley_6500);
                ExternalEload.Open("USB0::0x0A69::0x084A::6312A0003259::0::INSTR");
                foreach (PortID port in portList)
                {
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
                    if (port == PortID.NO_PORT || port == PortID.CUSTOM0)
                        continue;
                    MessageBoxResult result = MessageBox.Show("Calibration to Port - " + (int)port + "\nClick Yes to Continue \nClick No to Skip \nClick Cancel to Exit Update", "INFORMATION", MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                    if (result == MessageBoxResult.No)
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        continue;
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        HelperModule.AddStatusUpdate("Calibration ended", "", false, 1000);
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return false;
                    }
                    // Each port's CSV gets only its own status lines.
                    statusWriteFile = new List<string>();
                    allCalibrated &= Initiate(eloadChannels, port);
                    returnValue = allCalibrated;
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                }
            }
            catch (Exception e)
            {
                HelperModule.Debug("EloadVseriesCalLibrary - Start ", e);
            }
            return returnValue;
        }
    }
}
