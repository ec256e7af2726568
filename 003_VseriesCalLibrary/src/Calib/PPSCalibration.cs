/*
 * Calibrates a PPS board's VBUS voltage ADC, voltage DAC and current ADC channels on port 1
 * against a digital multimeter, then writes a control-card CSV. Start asks the operator to confirm
 * and calls Initiate. For each requested channel, Initiate asks for the DMM wiring and runs Loop,
 * which sweeps setpoints and stores each DMM reading in milli-units beside the averaged channel
 * count, both in a slope list and in Block 3 column lists. SlopCalculation then checks each pair
 * of adjacent points against a fixed slope window and logs pass or fail. StopAction is polled
 * between steps: once Stop sets IsStopped, or when Initiate forces it at the end, it powers down
 * VBUS, the relay and the load and writes the CSV.
 */
using System;
using System.Collections.Generic;
using VseriesCalLibrary.Communication;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    public partial class PPSCalibration
    {
        /// <summary>
        /// Created anew by each Start and handed to GenerateControlCardCSV along with the block
        /// rows.
        /// </summary>
        private List<string> statusWriteFile;
        /// <summary>
        /// CSV rows keyed by block. Blocks 0 to 2 are added at the start of Initiate, but Block3_1
        /// only after all channels finish, so a stop mid-sweep writes a CSV without Block 3.
        /// </summary>
        private Dictionary<Blocks, List<string>> dictoutputCalibData;
        /// <summary>
        /// Each Block 3 list begins with a Block3DataMembers tag, then gets measured-value and
        /// count pairs, and each channel ends its group with ";". Initiate concatenates them into
        /// outputCalibData_Block3.
        /// </summary>
        private List<string> outputCalibData_Block3_Current;
        private List<string> outputCalibData_Block3_Voltage;
        private List<string> outputCalibData_Block3_VoltageDac;
        private List<string> outputCalibData_Block3;

        /// <summary>
        /// Entries alternate between the measured value × 1000, truncated to int, and the averaged
        /// count: [mV0, count0, mV1, count1, ...]. The DAC list holds DAC counts for the same
        /// points. Both lists are cleared before each channel.
        /// </summary>
        private readonly List<int> calculateSlopList;
        private readonly List<int> calculateSlopListDAC;

        private readonly CalibOutput calibOutput;

        /// <summary>
        /// Set by Stop and read by StopAction. It is cleared by Initiate and by StopAction once
        /// StopAction has powered down.
        /// </summary>
        public bool IsStopped { get; private set; } = false;
        private string ipAddress;
        private string unitSerialNmmber;
        public PPSCalibration()
        {
            calibOutput = new CalibOutput();
            calculateSlopList = new List<int>();
            calculateSlopListDAC = new List<int>();
        }
        /// <summary>
        /// The serial number is fetched before the dialog appears. No and Cancel both return false
        /// without calibrating, and Cancel also posts "Calibration ended". Yes runs Initiate on
        /// Port1 and returns its result; an exception is logged and yields false.
        /// </summary>
        public bool Start(List<PPSChannels> eloadChannels, string ipAddress)
        {
            bool returnvalue = false;
            this.ipAddress = ipAddress;
            unitSerialNmmber = BrivatraVPdApiLib.Instance.GetSerialNumber(this.ipAddress);
            statusWriteFile = new List<string>();
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait);
                System.Windows.MessageBoxResult diaresult = System.Windows.MessageBox.Show("Calibration to Port - " + (int)PortID.Port1 + "\nClick Yes to Continue \nClick No to Skip \nClick Cancel to Exit Update", "INFORMATION", System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Information);

                if (diaresult == System.Windows.MessageBoxResult.No)
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }
                if (diaresult == System.Windows.MessageBoxResult.Cancel)
                {
                    HelperModule.AddStatusUpdate("Calibration ended", "", false, 1000);
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }

                returnvalue = Initiate(eloadChannels, PortID.Port1);

                System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow);
            }
            catch (Exception ex)
            {
                HelperModule.Debug("EloadVseriesCalLibrary - Start ", ex);
            }

            return returnvalue;
        }
        public void Stop()
        {
            IsStopped = true;
        }
        private bool Initiate(List<PPSChannels> eloadChannels, PortID portID)
        {
            bool returnvalue = false;
            IsStopped = false;
            AddStatus("PPS calibration started", this.ipAddress);

            try
            {
                dictoutputCalibData = new Dictionary<Blocks, List<string>>();
                AddBlock_0_1_2_Values();

                outputCalibData_Block3_Current = new List<string>();
                outputCalibData_Block3_Voltage = new List<string>();
                outputCalibData_Block3_VoltageDac = new List<string>();
                outputCalibData_Block3 = new List<string>();

                foreach (PPSChannels channel in eloadChannels)
                {
                    calculateSlopList.Clear();
                    calculateSlopListDAC.Clear();

                    // Any channel other than VBUS_CURRENT gets both a voltage tag and a DAC tag.
                    // As a result, VBUS_VOLTAGE and VBUS_VOLTAGE_DAC each open a group in both
                    // lists.
                    if (channel == PPSChannels.VBUS_CURRENT)
                    {
                        outputCalibData_Block3_Current.Add(((int)Block3DataMembers.Current_Channel).ToString());
                    }
                    else
                    {
                        outputCalibData_Block3_Voltage.Add(((int)Block3DataMembers.Voltage_Channel).ToString());
                        outputCalibData_Block3_VoltageDac.Add(((int)Block3DataMembers.Voltage_Channel_Dac).ToString());
                    }

                    if (channel == PPSChannels.VBUS_VOLTAGE || channel == PPSChannels.VBUS_VOLTAGE_DAC)
                    {
                        System.Windows.MessageBox.Show("Please connect DMM in parallel connection", "Information", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    } else if (channel == PPSChannels.VBUS_CURRENT)
                    {
                        System.Windows.MessageBox.Show("Please connect DMM in series connection", "Information", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }

                    // A false result means StopAction has already powered down and written the
                    // CSV, so Initiate leaves without further steps.
                    if (!Loop(channel, portID))
                        return false;

                    // The voltage sweep fills both slope lists, so either voltage channel checks
                    // both the ADC slope and the DAC slope.
                    if (channel == PPSChannels.VBUS_VOLTAGE || channel == PPSChannels.VBUS_VOLTAGE_DAC)
                    {
                        SlopCalculation(calculateSlopList, PPSChannels.VBUS_VOLTAGE);
                        SlopCalculation(calculateSlopListDAC, PPSChannels.VBUS_VOLTAGE_DAC);
                    }
                    else if (channel == PPSChannels.VBUS_CURRENT)
                    {
                        SlopCalculation(calculateSlopList, PPSChannels.VBUS_CURRENT);
                    }

                    if (channel == PPSChannels.VBUS_CURRENT)
                    {
                        outputCalibData_Block3_Current.Add(";");
                    }
                    else
                    {
                        outputCalibData_Block3_Voltage.Add(";");
                        outputCalibData_Block3_VoltageDac.Add(";");
                    }
                }

                // Block 3 is always laid out as voltage, then current, then DAC, whatever order
                // the channels were requested in.
                outputCalibData_Block3.AddRange(outputCalibData_Block3_Voltage);
                outputCalibData_Block3.AddRange(outputCalibData_Block3_Current);
                outputCalibData_Block3.AddRange(outputCalibData_Block3_VoltageDac);

                dictoutputCalibData.Add(Blocks.Block3_1, outputCalibData_Block3);

                // Forcing StopAction powers everything down and writes the CSV. Its true return
                // becomes the overall success.
                returnvalue = StopAction(portID, true);
            }
            catch (Exception ex)
            {
                HelperModule.Debug("PPSCalibration -> Initiate: ", ex);
                // VBUS is zeroed, the relay released and the external load switched off here too,
                // so an exception does not leave the port powered in its ELOAD/VBUS state.
                BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(0, PPSChannels.VBUS_VOLTAGE, ipAddress);
                ArdunioUno.WriteLine("OFF");
                ExternalEload.TurnOnOff(false);
            }
            return returnvalue;
        }
        /// <summary>
        /// Each block row starts with its block number and ends with ";". The fields in between
        /// come from ControlcardSysDetails.
        /// </summary>
        private void AddBlock_0_1_2_Values()
        {
            dictoutputCalibData.Add(Blocks.Block0, new List<string>
            {
                ((int)Blocks.Block0).ToString(), ControlcardSysDetails.FRAM_REV, ControlcardSysDetails.SystemSerialNum,ControlcardSysDetails.CCSerialNum,ControlcardSysDetails.CCBoardRevNum,ControlcardSysDetails.PPSSerialNum,ControlcardSysDetails.PPSBoardRevNum,ControlcardSysDetails.TCSerialNum,ControlcardSysDetails.TCBoardRevNum,ControlcardSysDetails.IDN,ControlcardSysDetails.License,ControlcardSysDetails.Usage,";"
            });
            dictoutputCalibData.Add(Blocks.Block1, new List<string>
            {
                1.ToString(), ControlcardSysDetails.ManMonth, ControlcardSysDetails.ManYear, ControlcardSysDetails.ManLoc,";"
            });
            dictoutputCalibData.Add(Blocks.Block2, new List<string>
            {
                2.ToString(), ControlcardSysDetails.CalibDate, ControlcardSysDetails.CalibMonth, ControlcardSysDetails.CalibYear, ControlcardSysDetails.NextCalibDate,ControlcardSysDetails.NextCalibMonth,ControlcardSysDetails.NextCalibYear, ControlcardSysDetails.EngineerName,";"
            });
        }
        /// <summary>
        /// When IsStopped or forceStop is set, this method zeroes VBUS, sends "OFF", switches the
        /// external load off, writes the CSV, clears IsStopped and returns true. Otherwise it only
        /// toggles the cursor and returns false. Loop treats true as "stop now", and an exception
        /// here returns false.
        /// </summary>
        private bool StopAction(PortID portID, bool forceStop = false)
        {
            bool returnvalue = false;
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait);
                if (IsStopped | forceStop)
                {

                    BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(0, PPSChannels.VBUS_VOLTAGE, ipAddress);
                    ArdunioUno.WriteLine("OFF");
                    ExternalEload.TurnOnOff(false);
                    calibOutput.GenerateControlCardCSV(unitSerialNmmber, ControlcardSysDetails.CCSerialNum, ControlcardSysDetails.CCBoardRevNum, dictoutputCalibData, statusWriteFile);
                    AddStatus("Calibration Finished", this.ipAddress);
                    IsStopped = false;
                    returnvalue = true;
                }
                System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow);
            }
            catch (Exception ex)
            {
                HelperModule.Debug("GetCurrentCount :", ex);
            }

            return returnvalue;
        }
        /// <summary>
        /// Walks pairs of adjacent points, computing slope = (count[i+3] − count[i+1]) /
        /// (value[i+2] − value[i]) in counts per milli-unit, rounded to five places. For example,
        /// 4000 → 500 and 6000 → 765 give 265 / 2000 = 0.1325, a voltage pass. Ten points (20
        /// entries) give i = 0 to 16, which is nine slopes. Fewer than two points give none.
        /// Results are reported only as status lines.
        /// </summary>
        private bool SlopCalculation(List<int> valueList, PPSChannels channel)
        {
            bool returnvalue = false;
            try
            {
                AddStatus("-----------------------------------------", "");
                AddStatus($"Slop calculation for : {channel}", this.ipAddress);
                AddStatus("", "");

                double result = 0;

                for (int i = 0; i < (valueList.Count - 3); i += 2)
                {
                    result = (valueList[i + 3] - valueList[i + 1]) / (double)(valueList[i + 2] - valueList[i]);
                    result = Math.Round(result, 5);
                    // Both measured values are shown in whole units (÷1000, absolute value), and
                    // each number is zero-padded on the left to seven characters. For example,
                    // 4000 becomes "0000004".
                    string msg = "Slop " + (Math.Abs(valueList[i + 2]) / 1000.0).ToString("#.####").PadLeft(7, '0') + " and " + (Math.Abs(valueList[i]) / 1000.0).ToString("#.####").PadLeft(7, '0') + " is " + result.ToString("#.#####").PadLeft(7, '0');

                    if (CheckSlope(channel, result) == true)
                        AddStatus(msg + " - Pass ", this.ipAddress);
                    else
                        AddStatus(msg + " - Fail", this.ipAddress);
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }

            return returnvalue;
        }
        /// <summary>
        /// Each window is open at both ends. The DAC window is negative, meaning the DAC count
        /// falls as the measured voltage rises. Any other channel returns false.
        /// </summary>
        private bool CheckSlope(PPSChannels channel, double slopValue)
        {
            if (channel == PPSChannels.VBUS_VOLTAGE && slopValue > 0.12 && slopValue < 0.145)
                return true;
            else if (channel == PPSChannels.VBUS_CURRENT && slopValue > 0.51 && slopValue < 0.56)
                return true;
            else if (channel == PPSChannels.VBUS_VOLTAGE_DAC && slopValue > -0.145 && slopValue < -0.12)
                return true;
            return false;
        }
        private bool Loop(PPSChannels channel, PortID portID)
        {
            // Sends "ELOAD" and "VBUS" to the serial device before switching the controller to
            // source mode. A failed mode change is only logged, and the sweep still runs.
            ArdunioUno.WriteLine("ELOAD");
            ArdunioUno.WriteLine("VBUS");

            if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Source, this.ipAddress) == true)
            {
                AddStatus("Controller mode set to source", this.ipAddress);
            }
            else
            {
                AddStatus("Controller mode set failed", this.ipAddress);
            }

            if (channel == PPSChannels.VBUS_VOLTAGE || channel == PPSChannels.VBUS_VOLTAGE_DAC)
            {
                // Sweeps 4, 6, ... 22, which is ten setpoints. Rounding keeps i on exact values so
                // the 22.0 bound is met.
                for (double i = 4.0; i <= 22.0; i = Math.Round(i += 2.0, 2))
                {
                    BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(i, channel, this.ipAddress);
                    // Checks for a stop after each setpoint is applied and before the 2 s settling
                    // delay.
                    if (StopAction(portID))
                        return false;

                    HelperModule.Sleep(2000);
                    AddStatus("Reading ADC... ", this.ipAddress);
                    double measureVol = DigitalMultimeter.MeasureVoltage();
                    PPS_ADC_Channel_Read adcAvg = BrivatraVPdApiLib.Instance.Get_PPS_ADC_Data(this.ipAddress, 20, 500);
                    AddStatus("Measured volt : " + measureVol.ToString(), this.ipAddress);
                    AddStatus("------ ADC Data ------", this.ipAddress);
                    AddStatus(adcAvg.ADC.ToString(), this.ipAddress);
                    AddStatus("------ DAC Data ------", this.ipAddress);
                    AddStatus(adcAvg.DAC.ToString(), this.ipAddress);

                    // The slope list truncates while the CSV text rounds. For example, 4.0006 V is
                    // stored as 4000 but written as "4001". A reading under 0.5 mV formats as an
                    // empty string, and PadLeft(1, '0') turns it into "0".
                    calculateSlopList.Add((int)(measureVol * 1000));
                    calculateSlopList.Add(adcAvg.ADC.GetAvgCount());

                    calculateSlopListDAC.Add((int)(measureVol * 1000));
                    calculateSlopListDAC.Add(adcAvg.DAC.GetAvgCount());

                    outputCalibData_Block3_Voltage.Add((Math.Abs(measureVol) * 1000).ToString("####").PadLeft(1, '0'));
                    outputCalibData_Block3_Voltage.Add(((int)Math.Abs(adcAvg.ADC.GetAvgCount())).ToString().PadLeft(1, '0'));

                    outputCalibData_Block3_VoltageDac.Add((Math.Abs(measureVol) * 1000).ToString("####").PadLeft(1, '0'));
                    outputCalibData_Block3_VoltageDac.Add(((int)Math.Abs(adcAvg.DAC.GetAvgCount())).ToString().PadLeft(1, '0'));
                }

                // Returns VBUS to 0 and sends "OFF" once the voltage sweep is done.
                BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(0, channel, this.ipAddress);
                ArdunioUno.WriteLine("OFF");
            }
            else if (channel == PPSChannels.VBUS_CURRENT)
            {
                // Holds VBUS at 7 with the external load on, and steps the load current from 0 to
                // 5.0 in 0.5 steps.
                BrivatraVPdApiLib.Instance.PPS_Calibration_Set_VBUS_Voltage(7, channel, this.ipAddress);
                ExternalEload.TurnOnOff(true);
                for (double current = 0; current <= 5.0; )
                {
                    if (StopAction(portID))
                        return false;

                    // 4.5 only advances the counter without setting the load or measuring, so ten
                    // points are recorded: 0, 0.5 ... 4.0, then 5.0. Rounding keeps the exact
                    // equality test reliable.
                    if (current == 4.5)
                        current = Math.Round(current += 0.5, 2);
                    else
                    {
                        ExternalEload.SetCurrent(current, 0);
                        HelperModule.Sleep(2000);
                        AddStatus("Reading ADC... ", this.ipAddress);
                        double measureCurrent = DigitalMultimeter.MeasureCurrent(CurrentRange._10A);
                        AddStatus($"Measured current : {measureCurrent}", this.ipAddress);
                        PPS_ADC_Channel_Read adcAvg = BrivatraVPdApiLib.Instance.Get_PPS_ADC_Data(this.ipAddress, 20, 1000);
                        AddStatus("------ ADC Data ------", this.ipAddress);
                        AddStatus(adcAvg.Current.ToString(), this.ipAddress);

                        calculateSlopList.Add((int)(measureCurrent * 1000));
                        calculateSlopList.Add(adcAvg.Current.GetAvgCount());

                        outputCalibData_Block3_Current.Add((Math.Abs(measureCurrent) * 1000).ToString("####").PadLeft(1, '0'));
                        outputCalibData_Block3_Current.Add(((int)Math.Abs(adcAvg.Current.GetAvgCount())).ToString().PadLeft(1, '0'));

                        current = Math.Round(current += 0.5, 2);
                    }
                }
                ExternalEload.TurnOnOff(false);
            }
            // A final stop check runs after either sweep, before the status line and the "OFF"
            // command.
            if (StopAction(portID))
                return false;
            AddStatus("Calibrating for " + channel.ToString(), this.ipAddress);
            ArdunioUno.WriteLine("OFF");

            return true;
        }
        /// <summary>
        /// Every status line also goes to EloadCalStatus, which keeps it in statusWriteFile (written
        /// out with the CSV) and raises StatusEventHandler.DataChanged.
        /// </summary>
        private void AddStatus(string message, string ipAddress)
        {
            HelperModule.AddStatusUpdate(message, ipAddress, false, 1000);
            EloadCalStatus = message;
        }
    }
}
