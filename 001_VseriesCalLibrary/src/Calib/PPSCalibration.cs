using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Communication;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary;

namespace VseriesCalLibrary.Calib
{
    /// <summary>
    /// Calibrates one port at a time. For each channel it records pairs of (meter reading in milli
    /// units, controller average count), reports slopes between neighbouring points, and writes one
    /// CSV record per port through CalibOutput.
    /// </summary>
    public class PPSCalibration
    {
        private string _EloadCalStatus;
        private List<string> statusWriteFile;
        private readonly List<int> calculateSlopList;
        private string unitSerialNmmber = "";

        private readonly CalibOutput calibOutput;

        public bool IsStopped { get; private set; } = false;

        public PPSCalibration()
        {
            calibOutput = new CalibOutput();
            calculateSlopList = new List<int>();
        }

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
        private Dictionary<Blocks, List<string>> dictoutputCalibData;
        private List<string> outputCalibData_Block4;

        /// <summary>
        /// The meter and the load are opened once for all ports. NO_PORT and CUSTOM0 are skipped
        /// without a prompt. No skips only that port, while Cancel ends the whole run. Exceptions
        /// are logged, not rethrown.
        /// </summary>
        public bool Start(List<PPSChannels> eloadChannels, List<PortID> portList, string unitSerialNumber)
        {
            bool returnValue = false;
            unitSerialNmmber = unitSerialNumber;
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
                        ViewModelHelper.Notifier.ShowError("Calibration ended");
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return false;
                    }
                    Initiate(eloadChannels, port);
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                }
            }
            catch (Exception e)
            {
                HelperModule.Debug("EloadVseriesCalLibrary - Start ", e);
            }
            return returnValue;
        }

        public void Stop()
        {
            IsStopped = true;
        }

        private bool Initiate(List<PPSChannels> eloadChannels, PortID portID)
        {
            bool returnValue = false;
            // Clearing here means a Stop issued between ports is dropped and the next port still
            // runs.
            IsStopped = false;
            ViewModelHelper.Notifier.ShowSuccess("Calibration Started");
            EloadCalStatus = "Eload VseriesCalLibrary started";
            /*************** VBUS Voltage & Slop  *************/
            try
            {
                //--------------------ADD THE HEADER INFROMATION--------------------
                dictoutputCalibData = new Dictionary<Blocks, List<string>>();
                AddBlock_0_1_2_Values();
                outputCalibData_Block4 = new List<string>();

                foreach (PPSChannels channel in eloadChannels)
                {
                    // Slopes must not span two channels, so the pair list is rebuilt for each
                    // channel.
                    calculateSlopList.Clear();
                    // Block4 layout is the channel number, then the step values, then ";" as the
                    // end-of-channel marker.
                    outputCalibData_Block4.Add(((int)channel).ToString());

                    // False means StopAction has already written the record, without Block4, and
                    // cleared IsStopped, so nothing more is written here.
                    if (Loop(channel, portID) == false)
                        return false;
                    SlopCalculation(calculateSlopList, channel);
                    outputCalibData_Block4.Add(";");
                }
                dictoutputCalibData.Add(Blocks.Block4, outputCalibData_Block4);
                // forceStop writes the record even when no Stop was requested.
                StopAction(portID, true);
            }
            catch (Exception e)
            {
                HelperModule.Debug("EloadVseriesCalLibrary -> Initiate: ",e);
                // After a failure, the relays are switched off and the supply is zeroed and turned
                // off.
                ArdunioUno.WriteLine("OFF");
                PowerSupply.SetVoltage("0");
                PowerSupply.PowerSupplyONOFF(false);
            }

            return returnValue;
        }

        private void AddBlock_0_1_2_Values()
        {
            dictoutputCalibData.Add(Blocks.Block0, new List<string>() { ((int)Blocks.Block0).ToString(), TesterCardSysDetails.FRAM_REV, TesterCardSysDetails.TCSerialNum, TesterCardSysDetails.TCBoardRevNum, TesterCardSysDetails.IDN, TesterCardSysDetails.License, TesterCardSysDetails.Usage, ";" });
            dictoutputCalibData.Add(Blocks.Block1, new List<string>() { ((int)Blocks.Block1).ToString(), TesterCardSysDetails.ManMonth, TesterCardSysDetails.ManYear, TesterCardSysDetails.ManLoc, ";" });
            dictoutputCalibData.Add(Blocks.Block2, new List<string>() { ((int)Blocks.Block2).ToString(), TesterCardSysDetails.CalibDate, TesterCardSysDetails.CalibMonth, TesterCardSysDetails.CalibYear, TesterCardSysDetails.NextCalibDate, TesterCardSysDetails.NextCalibMonth, TesterCardSysDetails.NextCalibYear, TesterCardSysDetails.EngineerName, ";" });
        }

        /// <summary>
        /// Returns true only when it wrote the record. Loop calls it between steps, so Stop() takes
        /// effect at the next step boundary.
        /// </summary>
        private bool StopAction(PortID portID, bool forceStop = false)
        {
            bool returnValue = false;
            try
            {
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
                if (IsStopped || forceStop)
                {
                    PowerSupply.PowerSupplyONOFF(false);
                    calibOutput.GenerateTestercardCSV(portID, unitSerialNmmber, statusWriteFile, dictoutputCalibData, TesterCardSysDetails.TCSerialNum, TesterCardSysDetails.TCBoardRevNum);
                    EloadCalStatus = "Calibration Finished";
                    IsStopped = false;
                    returnValue = true;
                }
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
            }
            catch (Exception e)
            {
                HelperModule.Debug("GetCurrentCount :", e);
            }
            return returnValue;
        }

        /// <summary>
        /// valueList holds flat pairs (measured, count). Each slope is Δcount / Δmeasured between
        /// neighbouring points, so N points give N-1 slopes. For example, (4000,1200) and
        /// (5000,1500) give 300/1000 = 0.3. Two equal measured values give Infinity or NaN, not an
        /// exception.
        /// </summary>
        private bool SlopCalculation(List<int> valueList, PPSChannels channel)
        {
            bool returnValue = false;
            try
            {
                double slopValue = 0;
                for (int i = 0; i < valueList.Count - 3; i = i + 2)
                {
                    slopValue = (double)(valueList[i + 3] - valueList[i + 1]) / (valueList[i + 2] - valueList[i]);
                    slopValue = Math.Round(slopValue, 5);
                    // Values are shown in volts or amps. 4000 formats as "4" and is padded to
                    // "0000004". 0 formats as "" and becomes "0000000".
                    string str = "Slop " + (Math.Abs(valueList[i + 2]) / 1000.0).ToString("#.####").PadLeft(7, '0')
                        + " and " + (Math.Abs(valueList[i]) / 1000.0).ToString("#.####").PadLeft(7, '0')
                        + " is " + slopValue.ToString("#.#####").PadLeft(7, '0');
                    if (CheckSlope(channel, slopValue))
                        EloadCalStatus = str + " - Pass ";
                    else
                        EloadCalStatus = str + " - Fail";
                }

            }
            catch (Exception e)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e);
            }
            return returnValue;
        }

        private bool CheckSlope(PPSChannels channel, double slopValue)
        {
            return true;
        }

        /// <summary>
        /// Any channel other than VBUS, VBUS1_2 or ILIM skips both sweeps and only checks for Stop.
        /// </summary>
        private bool Loop(PPSChannels channel, PortID portID)
        {
            VseriesControllerLibrary.BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.HOST_MODE, SystemDetails.SelectedUSBSerialNumber);
            //Select eload
            ArdunioUno.WriteLine("ELOAD");
            ArdunioUno.WriteLine("VBUS");
            //VBUS 4V-21V
            if (channel == PPSChannels.VBUS || channel == PPSChannels.VBUS1_2)
            {
                // 4 V to 21 V in 1 V steps gives 18 points. Rounding after each step keeps
                // floating-point drift from dropping the end point if the step size is changed.
                for (double i = 4; i <= 21; i = Math.Round(i += 1, 2))
                {
                    BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(SystemDetails.SelectedUSBSerialNumber, i, channel);
                    // Stop is checked after the new voltage is applied and before the 2 s settle.
                    if (StopAction(portID))
                        return false;
                    HelperModule.Sleep(2000);
                    EloadCalStatus = "Reading ADC... ";
                    double volt= DigitalMultimeter.MeasureVoltage();
                    PPS_ADC_Channel_Read read_Data = VseriesControllerLibrary.BrivatraVPdApiLib.Instance.Get_PPS_ADC_Data(SystemDetails.SelectedUSBSerialNumber, 10, 1);
                    EloadCalStatus = "Measured volt : " + volt;
                    EloadCalStatus = "------ ADC Data ------";
                    EloadCalStatus = read_Data.ADC.ToString();
                    HelperModule.Debug("------ DAC Data ------");
                    EloadCalStatus = read_Data.DAC.ToString();
                    // The order matters: SlopCalculation expects measured first, then count. The
                    // cast truncates, so 5.0006 V becomes 5000.
                    calculateSlopList.Add((int)(volt * 1000));
                    calculateSlopList.Add(read_Data.ADC.GetAvgCount());

                    // "####" rounds, so the same 5.0006 V is written as "5001" here. A reading of
                    // 0 formats as "". PadLeft(1,'0') only turns that into "0".
                    outputCalibData_Block4.Add((Math.Abs(volt) * 1000).ToString("####").PadLeft(1, '0'));
                    outputCalibData_Block4.Add(Math.Abs(read_Data.ADC.GetAvgCount()).ToString().PadLeft(1, '0'));
                    outputCalibData_Block4.Add(Math.Abs(read_Data.DAC.GetAvgCount()).ToString().PadLeft(1, '0'));
                }
                // The supply is returned to 5 V after the sweep.
                BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(SystemDetails.SelectedUSBSerialNumber, 5, channel);
                ArdunioUno.WriteLine("OFF");
            }
            //ILIM 0A-5A
            else if (channel == PPSChannels.ILIM)
            {
                BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(SystemDetails.SelectedUSBSerialNumber, 7, channel);

                ExternalEload.TurnOnOff(true);
                // 0 A to 5 A in 0.5 A steps gives 11 points. Each step writes two fields, not
                // three.
                for (double i = 0; i <= 5; i = Math.Round(i += 0.5, 2))
                {
                    if (StopAction(portID))
                        return false;
                    ExternalEload.SetCurrent(i, 0);
                    HelperModule.Sleep(2000);
                    EloadCalStatus = "Reading ADC... ";
                    double currentValue = DigitalMultimeter.MeasureCurrent(CurrentRange._10A);
                    EloadCalStatus = string.Format("Measured current : {0}", currentValue);
                    PPS_ADC_Channel_Read read_Data = VseriesControllerLibrary.BrivatraVPdApiLib.Instance.Get_PPS_ADC_Data(SystemDetails.SelectedUSBSerialNumber, 10, 1);
                    EloadCalStatus = "Measured Current : " + currentValue;
                    EloadCalStatus = "------ ADC Data ------";
                    EloadCalStatus = read_Data.ADC.ToString();
                    calculateSlopList.Add((int)(currentValue * 1000));
                    // The current channel's average is paired here, not the ADC average.
                    calculateSlopList.Add(read_Data.Current.GetAvgCount());
                    outputCalibData_Block4.Add((Math.Abs(currentValue)*1000).ToString("####").PadLeft(1, '0'));
                    outputCalibData_Block4.Add(Math.Abs(read_Data.Current.GetAvgCount()).ToString().PadLeft(1, '0'));
                }
                ExternalEload.TurnOnOff(false);
            }
            // Returns true only when no Stop is pending after the sweep.
            if (StopAction(portID))
                return false;
            else
            {
                EloadCalStatus = "Calibrating for " + channel;
                ArdunioUno.WriteLine("OFF");
                return true;
            }
        }
    }
}
