using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Communication;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    /// <summary>
    /// eload calibration library
    /// </summary>
    public class EloadVseriesCalLibrary
    {
        /// <summary>
        /// streamer to get adc count for voltage and current
        /// </summary>
        private readonly StreamerData mStreamerData;

        /// <summary>
        /// applied current
        /// </summary>
        private double appliedCurrent;

        /// <summary>
        /// applied voltage
        /// </summary>
        private double appliedVoltage;

        /// <summary>
        /// measured current
        /// </summary>
        private double measuredCurrent;

        /// <summary>
        /// measured voltage
        /// </summary>
        private double measuredVoltage;
        
        /// <summary>
        /// output into csv files
        /// </summary>
        private readonly CalibOutput calibOutput;

        /// <summary>
        /// List to calculate Slop
        /// </summary>
        private readonly List<int> calculateSlopList;

        /// <summary>
        /// dictionary for output in csv
        /// </summary>
        private Dictionary<Blocks, List<string>> dictoutputCalibData;

        /// <summary>
        /// list for writing data for csv
        /// </summary>
        private List<string> outputCalibData_Block3;

        /// <summary>
        /// Status value to be written into log file
        /// </summary>
        private List<string> statusWriteFile;

        /// <summary>
        /// Eload id
        /// </summary>
        private string unitSerialNmmber;

        /// <summary>
        /// IP Address
        /// </summary>
        private string ipAddress;

        /// <summary>
        /// if forcefully stopped
        /// </summary>
        public bool IsStopped { get; private set; } = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public EloadVseriesCalLibrary()
        {
            // One streamer, one CSV writer and one slope list serve every run; the slope list is
            // cleared per channel in Initiate.
            mStreamerData = new StreamerData();
            calibOutput = new CalibOutput();
            calculateSlopList = new List<int>();
        }

        /// <summary>
        /// start method for ELoad calibration
        /// method should be called from UI
        /// </summary>
        /// <param name="eloadChannels">Eload channels of all the Eload Channels</param>
        /// <param name="ipAddress">Pic IP Address</param>
        public bool Start(List<EloadChannels> eloadChannels,string ipAddress)
        {
            // result is the calibration outcome from SubStart; No, Cancel and exceptions return
            // false.
            var result = false;
            //added pic ip address to string
            this.ipAddress = ipAddress;

            //get eload unit serial number
            unitSerialNmmber = BrivatraVPdApiLib.Instance.GetSerialNumber(ipAddress);

            // A new status list is made per run; it is the log that StopAction writes into the
            // calibration CSV.
            statusWriteFile = new List<string>();

            // The cursor is set through the dispatcher here, but the No and Cancel branches set it
            // directly, so those paths assume the UI thread.
            try
            {
                //mouse event to pick at busy time
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Wait));

                //Yes or No dialoig to decide to procced with a specific EloadType
                var resultMessage = MessageBox.Show("Calibration to Port - " + PortID.PortOne.ToString() + "\nClick Yes to Continue \nClick No to Skip \nClick Cancel to Exit Update", "INFORMATION", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
                //No was pressed
                if (resultMessage == MessageBoxResult.No)
                {
                    // No skips this port without logging anything; Cancel also logs that
                    // calibration ended. Both return false.
                    Mouse.OverrideCursor = Cursors.Arrow;
                    return false;
                }
                else if (resultMessage == MessageBoxResult.Cancel)
                {
                    HelperModule.AddStatusUpdate("Calibration ended");
                    Mouse.OverrideCursor = Cursors.Arrow;
                    return false;
                }
                //start the calibration
                result = SubStart(eloadChannels, PortID.PortOne);
                // The cursor is reset only after SubStart returns, because every stage inside runs
                // synchronously on this call.
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, and the supply is not switched off on this
                // path.
                HelperModule.Debug("EloadVseriesCalLibrary - Start ", ex);
            }
            return result;
        }

        /// <summary>
        /// To Toggle "IsStopped" for Forcefully stopping the calibration 
        /// </summary>
        public void Stop()
        {
            IsStopped = true;
        }

        /// <summary>
        /// sub start method to loop over different eload type
        /// </summary>
        /// <param name="eloadChannels">Eload channels</param>
        /// <param name="port">Port of which test card is inserted</param>
        private bool SubStart(List<EloadChannels> eloadChannels,PortID port)
        {
            var result = false;
            //change to eload mode
            if (HelperModule.AppType == ApplicationType.Production)
            {
                // In production builds the card is put into eload command mode first; the 3 s
                // sleep gives it time before the serial port is opened.
                BrivatraVPdApiLib.Instance.EloadPorgramingMode(port, Command.ENTER, ipAddress);
                BrivatraVPdApiLib.Instance.EloadPorgramingMode(port, EloadProgramingPort.ELOAD_CONFIG, EloadProgramingMode.COMMAND_MODE, ipAddress);
                HelperModule.Sleep(3000);
            }
            //list ports with name
            var availPorts = ArdunioDue.GetPortNames();
            // The counter is incremented but nothing reads it; the first port whose name contains
            // "Arduino Due" wins.
            var count = 0;
            var portFound = false;
            foreach (var item in availPorts)
            {
                count++;
                if (item.Key.Contains("Arduino Due"))
                {
                    portFound = true;
                    // 115200 baud is the calibration link rate; the firmware path opens the same
                    // board at 1200 instead.
                    ArdunioDue.Open(115200, item.Value);
                    result = Initiate(eloadChannels, port);
                    return result;
                }
            }
            if (!portFound)
            {
                // OK retries the whole method recursively, including the production mode commands;
                // Cancel returns false.
                var resultMessage = MessageBox.Show("Couldn't connect to eload please check the connection at " + port.ToString(), "WARNING", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                if (resultMessage == MessageBoxResult.OK)
                    result = SubStart(eloadChannels, port);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Intitiate calibration method
        /// </summary>
        /// <param name="eloadChannels">Eload channels</param>
        /// <param name="portID">Port of which test card is inserted</param>
        private bool Initiate(List<EloadChannels> eloadChannels, PortID portID)
        {
            // This is true only when every channel ran and the final StopAction was reached; the
            // slope results are reported through the status log.
            var result = false;
            //clear STOP flag
            this.IsStopped = false;

            // statusWriteFile must already exist here, because AddStatusUpdate appends to it;
            // Start creates it.
            AddStatusUpdate("Eload calibration started", ipAddress);

            try
            {
                //enable streamer
                mStreamerData.StartEloadStreamer(false);

                //initialize dict for csv outputs
                dictoutputCalibData = new Dictionary<Blocks, List<string>>();

                //add Block_0, Block_1, and Block_2 Values
                AddBlock_0_1_2_Values();

                // Block 3 holds, per channel, the channel number, then value/count pairs in mV or
                // mA, then a ";" terminator.
                outputCalibData_Block3 = new List<string>();

                foreach (var item in eloadChannels)
                {
                    // Each channel's slopes are computed only from its own pairs, so the list is
                    // cleared before the channel is run.
                    calculateSlopList.Clear();
                    outputCalibData_Block3.Add(((int)item).ToString());

                    // A false from Loop means a stop or a failed step; StopAction has then already
                    // written the CSV, so no further block is added.
                    if (!Loop(item, portID, ipAddress))
                        return false;
                    // The pass/fail result is written to the log only; a failing slope does not
                    // stop the run.
                    SlopCalculation(calculateSlopList, item);

                    outputCalibData_Block3.Add(";");
                }

                // Block 3 is added only after all channels finish, so the final forced StopAction
                // writes all four blocks.
                dictoutputCalibData.Add(Blocks.Block_3, outputCalibData_Block3);

                //stop actions
                StopAction(portID,true);

                if (HelperModule.AppType == ApplicationType.Production)
                {
                    // Programming mode is left only on the success path; on exception the supply
                    // is switched off but the card mode is not restored.
                    BrivatraVPdApiLib.Instance.EloadPorgramingMode(portID, Command.EXIT, ipAddress);
                }
                result = true;
            }
            catch (Exception ex)
            {
                HelperModule.Debug("EloadVseriesCalLibrary -> Initiate: ", ex);
                // On any exception the relay selector, the supply and the eload are driven off and
                // the streamer is stopped, so the card is not left powered.
                ArdunioUno.WriteLine("OFF");
                //switch off
                PowerSupply.SetVoltage("0");
                // switch off the powersupply
                PowerSupply.PowerSupplyONOFF(false);
                //eload off
                BrivatraVPdApiLib.Instance.EloadOff(portID, ipAddress);
                mStreamerData.StopEload(5000);
            }
            return result;
        }

        /// <summary>
        /// Loop voltage and current values for a channel
        /// </summary>
        private bool Loop(EloadChannels channel, PortID portID, string ipAddress)
        {
            // A nonzero return from setting 0 V is treated as a supply failure, and the channel is
            // abandoned before power is applied.
            if (PowerSupply.SetVoltage("0") != 0)
                return false;
            // switch on the powersupply
            PowerSupply.PowerSupplyONOFF(true);

            // A pending Stop request is honoured before any switching, and it is turned into a CSV
            // write by StopAction.
            if (StopAction(portID))
                return false;

            AddStatusUpdate("Calibrating for " + channel.ToString(), this.ipAddress);

            // The two switches are disjoint: voltage-sense channels use the first one, current
            // channels use the second, and any other channel value runs neither.
            switch (channel)
            {
                case EloadChannels.CV0:
                case EloadChannels.VBUS_Sense:
                case EloadChannels.VCONN1_Sense:
                case EloadChannels.VCONN_Sense:
                    {
                        //switch off voltage
                        PowerSupply.SetVoltage("0");

                        // switch on the powersupply
                        PowerSupply.PowerSupplyONOFF(true);

                        //switch on the selector
                        EnableSwitch(channel);

                        //increase current limit
                        PowerSupply.SetCurrentLimit("0.1");
                        // VBUS_Sense sweeps to 22.5 V through a heavier path than the 0.1 A limit
                        // allows, so its limit is raised to 1 A.
                        if (channel == EloadChannels.VBUS_Sense)
                            PowerSupply.SetCurrentLimit("1");
                        //measure voltage values
                        if (!RunVoltage(portID, channel))
                            return false;

                        //reset the powersupply
                        //switch off voltage
                        PowerSupply.SetVoltage("0");

                        // switch off the powersupply
                        PowerSupply.PowerSupplyONOFF(false);

                        break;
                    }
            }

            // For the current channels the supply is held at 5 V while the eload sinks current;
            // the supply's own current reading is the reference.
            switch (channel)
            {
                case EloadChannels.CV1:
                case EloadChannels.VCONN:
                    {
                        //switch off voltage
                        PowerSupply.SetVoltage("0");
                        // switch on the powersupply
                        PowerSupply.PowerSupplyONOFF(true);
                        //switch on the selector
                        EnableSwitch(channel);

                        //set powersupply voltage
                        //if safe voltage value
                        if (PowerSupply.SetVerifyVoltage(5))
                        {
                            //internal current loop
                            if (channel == EloadChannels.CV1)
                            {
                                // Steps of 0.5 are exact in binary, so the loop yields 0, 0.5 …
                                // 5.0, which is 11 values, and the equality skip of 4.5 leaves 10
                                // points.
                                for (appliedCurrent = 0; appliedCurrent <= 5; appliedCurrent += 0.5)
                                {
                                    //stop action
                                    if (StopAction(portID))
                                        return false;

                                    // Only exact equality is tested here; this relies on the 0.5
                                    // steps having no rounding error.
                                    if (appliedCurrent == 4.5)
                                    {
                                        //not needed
                                        continue;
                                    }
                                    // The supply limit sits 0.4 A above the target so the eload
                                    // can reach it; for example, 2.0 A gives a 2.4 A limit.
                                    PowerSupply.SetCurrentLimit((appliedCurrent + 0.4).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    BrivatraVPdApiLib.Instance.SetVbusCurrent_Internal(ipAddress, appliedCurrent, portID, VbusEload.Eload_1, VBUSModeConfig.Configure, channel);
                                    AddStatusUpdate("Drawing eLoad Currnet", this.ipAddress);
                                    // The 3 s wait lets the load current settle before the supply
                                    // reading is taken as the reference.
                                    HelperModule.Sleep(3000);
                                    AddStatusUpdate("Loading...", this.ipAddress);
                                    measuredCurrent = PowerSupply.MeasureCurrent();
                                    // The current is first trimmed into its tolerance window; only
                                    // then are the ADC counts recorded against it.
                                    if (!MeasureAccurateCurrent(portID, channel, ipAddress))
                                        return false;
                                    GetCurrentCount(channel);
                                }
                            }
                            else if (channel == EloadChannels.VCONN)
                            {
                                // Ra is disconnected and the VCONN load switch is set to the
                                // eload, so the supply current flows only through the load under
                                // test.
                                BrivatraVPdApiLib.Instance.RaSelection(portID, Ra_Selection.NOT_CONNECTED, ipAddress);

                                BrivatraVPdApiLib.Instance.VCONNLoadSwitch(portID, VCONN_Load_Switch.ELOAD, ipAddress);
                                // Steps of 0.1 accumulate rounding error, so points are compared
                                // by range rather than by equality.
                                for (appliedCurrent = 0; appliedCurrent <= 1; appliedCurrent += 0.1)
                                {
                                    //stop action
                                    if (StopAction(portID))
                                        return false;
                                    // This window picks out the step near 0.9 A, whose accumulated
                                    // value is not exactly 0.9.
                                    if (appliedCurrent > 0.88 && appliedCurrent < 0.92)
                                    {
                                        //not needed
                                        continue;
                                    }

                                    // For VCONN the margin is 0.2 A; for example, 0.5 A gives a
                                    // 0.7 A limit.
                                    PowerSupply.SetCurrentLimit((appliedCurrent + 0.2).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    BrivatraVPdApiLib.Instance.SetVCONNCurrent_Internal(ipAddress, appliedCurrent, portID, VconnEload.Eload_1, CCline.VCONN, VCONNModeConfig.Configure, channel);
                                    AddStatusUpdate("Drawing eLoad Currnet", this.ipAddress);
                                    HelperModule.Sleep(3000);
                                    AddStatusUpdate("Loading...", this.ipAddress);
                                    measuredCurrent = PowerSupply.MeasureCurrent();
                                    if (!MeasureAccurateCurrent(portID, channel, ipAddress))
                                        return false;
                                    GetCurrentCount(channel);
                                }
                            }
                        }
                        else
                        {
                            // A failed 5 V set skips the sweep, yet the channel still returns
                            // true, so SlopCalculation then runs on an empty list.
                            AddStatusUpdate("Error setting voltage", this.ipAddress);
                        }
                        // switch off the powersupply
                        PowerSupply.PowerSupplyONOFF(false);
                        //switch off voltage
                        PowerSupply.SetVoltage("0");

                        //off selector
                        ArdunioUno.WriteLine("OFF");
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Measure the current accurately based on the difference between a tolerance
        /// </summary>
        /// <param name="portID">PortID</param>
        /// <param name="eloadChannel">Eload Channel</param>
        /// <param name="ipAddress">IP Address</param>
        private bool MeasureAccurateCurrent(PortID portID, EloadChannels eloadChannel, string ipAddress)
        {
            try
            {
                // At 0 A the one-sided window cannot be met by stepping, so the reading is
                // accepted as it is.
                if (appliedCurrent == 0)
                    return true;

                // The window is one-sided, from applied−4 mA up to applied. For example, 2.0 A
                // accepts 1.996–2.000 A. For VCONN it is 2 mA.
                var actualCurrent = Convert.ToDouble(measuredCurrent);
                var tolUpper = appliedCurrent + 0.0;
                var tolLess = appliedCurrent - 0.004;

                if (eloadChannel == EloadChannels.VCONN)
                {
                    tolUpper = appliedCurrent + 0.0;
                    tolLess = appliedCurrent - 0.002;
                }

                //check if the current is in range
                if (actualCurrent > tolUpper || actualCurrent < tolLess)
                {
                    // The supply is read once more before stepping begins, so a reading that has
                    // just settled is not trimmed needlessly.
                    actualCurrent = Convert.ToDouble(PowerSupply.MeasureCurrent());
                    measuredCurrent = actualCurrent;
                    // The loop ends only when the reading is in the window, a stop is requested,
                    // or a CV1 step call returns 0. VCONN steps have no such exit.
                    do
                    {
                        if (StopAction(portID))
                            return false;

                        if (eloadChannel == EloadChannels.CV1)
                        {
                            if (actualCurrent > appliedCurrent)
                            {
                                //reduce byt one
                                if (BrivatraVPdApiLib.Instance.VbusCurrentStepIncDec(ipAddress, StepIncDec.Dec, portID, VbusEload.Eload_1, VBUSModeConfig.Configure, eloadChannel) == 0)
                                {
                                    break;
                                }
                            }
                            else if (actualCurrent < appliedCurrent)
                            {
                                if (BrivatraVPdApiLib.Instance.VbusCurrentStepIncDec(ipAddress, StepIncDec.Inc, portID, VbusEload.Eload_1, VBUSModeConfig.Configure, eloadChannel) == 0)
                                {
                                    break;
                                }
                            }
                        }
                        else if (eloadChannel == EloadChannels.VCONN)
                        {
                            if (actualCurrent > appliedCurrent)
                                BrivatraVPdApiLib.Instance.VconnCurrentStepIncDec(ipAddress, StepIncDec.Dec, portID, VconnEload.Eload_1, CCline.Cc1, VCONNModeConfig.Configure, eloadChannel);
                            else if (actualCurrent < appliedCurrent)
                                BrivatraVPdApiLib.Instance.VconnCurrentStepIncDec(ipAddress, StepIncDec.Inc, portID, VconnEload.Eload_1, CCline.Cc1, VCONNModeConfig.Configure, eloadChannel);
                        }
                        // The 1 s pause after each step lets the load settle before the next
                        // reading.
                        HelperModule.Sleep(1000);
                        actualCurrent = Convert.ToDouble(PowerSupply.MeasureCurrent());
                        measuredCurrent = actualCurrent;
                    }
                    while (actualCurrent > tolUpper || actualCurrent < tolLess);

                }
                measuredCurrent = actualCurrent;
            }
            catch (Exception ex)
            {
                HelperModule.Debug("MeasureAccurateCurrent : ", ex);
                // A failed trim is handled as a stop, so the supply, eload and streamer are
                // switched off and the CSV is written before the sweep is abandoned.
                StopAction(portID, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get voltage Count and measured voltages
        /// </summary>
        private void GetVoltageCount(EloadChannels eloadChannel)
        {
            try
            {
                AddStatusUpdate("Configured Eload", ipAddress);
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Wait));

                //wait for 1s to eload values
                HelperModule.Sleep(1000);

                //get streamer results count
                AddStatusUpdate("Reading eload", ipAddress);

                // The count is an average over the streamer buffer, taken after the 1 s settle, so
                // it reflects the voltage just set.
                var eloadData = mStreamerData.GetEoadData();
                int res = mStreamerData.GetAverageEloadData(eloadData, eloadChannel);
                AddStatusUpdate("-----------------", ipAddress);
                AddStatusUpdate("Applied voltage : " + Math.Abs(appliedVoltage).ToString("0.#### V").PadLeft(1, '0'), ipAddress);
                AddStatusUpdate("Measeure Voltage : " + Math.Abs(measuredVoltage).ToString("0.#### V"), ipAddress);
                AddStatusUpdate("Measured ADC Count : " + Math.Abs(res).ToString(), ipAddress);
                AddStatusUpdate("-----------------", ipAddress);

                //to calculate slop
                calculateSlopList.Add((int)(Math.Abs(measuredVoltage) * 1000));
                calculateSlopList.Add(res);

                //add to block 3 for csv output
                outputCalibData_Block3.Add((Math.Abs(measuredVoltage) * 1000).ToString("####").PadLeft(1, '0'));
                outputCalibData_Block3.Add(Math.Abs(res).ToString().PadLeft(1, '0'));

                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
            }
            catch (Exception ex)
            {
                HelperModule.Debug(" GetVoltageCount : ", ex);
            }
        }

        /// <summary>
        /// Get current Count and measured currents
        /// </summary>
        private void GetCurrentCount(EloadChannels eloadChannel)
        {
            try
            {
                AddStatusUpdate("Configured Eload", ipAddress);
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Wait));

                //wait for 2s to eload values
                HelperModule.Sleep(2000);

                //get streamer results count
                AddStatusUpdate("Reading eload", ipAddress);

                // The current path waits 2 s rather than 1 s before reading, giving the load more
                // time after the trim.
                var eloadData = mStreamerData.GetEoadData();
                int res = mStreamerData.GetAverageEloadData(eloadData, eloadChannel);

                AddStatusUpdate("-----------------", ipAddress);
                AddStatusUpdate("Applied Current : " + appliedCurrent.ToString("0.#### A").PadLeft(1, '0'), ipAddress);
                AddStatusUpdate("Measeure Current : " + Math.Abs(measuredCurrent).ToString("0.#### A"), ipAddress);
                AddStatusUpdate("Measured ADC Count : " + Math.Abs(res).ToString(), ipAddress);
                AddStatusUpdate("-----------------", ipAddress);

                //to calculate slop
                calculateSlopList.Add((int)(measuredCurrent * 1000));
                calculateSlopList.Add(res);

                //add to block 3 for csv output
                outputCalibData_Block3.Add((Math.Abs(measuredCurrent) * 1000).ToString("####").PadLeft(1, '0'));
                outputCalibData_Block3.Add(Math.Abs(res).ToString().PadLeft(1, '0'));

                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
            }
            catch (Exception ex)
            {
                HelperModule.Debug("GetCurrentCount :", ex);
            }
        }

        /// <summary>
        /// stop actions
        /// </summary>
        /// <param name="portID"></param>
        /// <returns></returns>
        private bool StopAction(PortID portID, bool forceStop = false)
        {
            // The return value means "stop happened". Callers abort their sweep when it is true.
            var result = false;
            try
            {
                // This call runs on every sweep step, so the cursor is set on each iteration.
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Wait));

                //if stop triggerd
                if (this.IsStopped || forceStop)
                {
                    //switch off voltage
                    PowerSupply.SetVoltage("0");

                    // switch off the powersupply
                    PowerSupply.PowerSupplyONOFF(false);

                    //eload off
                    BrivatraVPdApiLib.Instance.EloadOff(portID, ipAddress);
                    // The eload is switched off and its streamer stopped before the CSV is
                    // written, so the file is written with the hardware already idle.
                    mStreamerData.StopEload(5000);

                    // The CSV is written every time a stop happens, whether forced at the end, forced
                    // by a failed sweep or requested by the user, so an aborted run still leaves a
                    // partial file.
                    calibOutput.GenerateTestercardCSV(portID,unitSerialNmmber,statusWriteFile, dictoutputCalibData, TesterCardSysDetails.TCSerialNum, TesterCardSysDetails.TCBoardRevNum);

                    AddStatusUpdate("Calibration Finished", ipAddress);

                    //clear stop flag
                    this.IsStopped = false;
                    result = true;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
            }
            catch (Exception ex)
            {
                HelperModule.Debug("GetCurrentCount :", ex);
                // Any failure during the check is treated as a stop, so the sweep aborts rather
                // than continuing on hardware in an unknown state.
                return true;
            }
            return result;
        }

        /// <summary>
        /// run voltage and measure ADC values
        /// </summary>
        private bool RunVoltage(PortID portID, EloadChannels channel)
        {
            try
            {
                double 
                    initialValue = 0, 
                    endValue = 0, 
                    incrementVal = 0;

                // CV0 and VBUS_Sense sweep from 0 to 22.5 V in 2.5 V steps, giving 10 points and 9
                // slopes.
                if(channel == EloadChannels.CV0 || channel == EloadChannels.VBUS_Sense)
                {
                    initialValue = 0;
                    endValue = 22.5;
                    incrementVal = 2.5;
                }
                else if (channel == EloadChannels.VCONN1_Sense || channel == EloadChannels.VCONN_Sense)
                {
                    // The VCONN sense channels sweep from 0 to 5 V in 0.5 V steps. Skipping 3.5 V
                    // leaves 10 points. Ra is connected only for VCONN1_Sense.
                    initialValue = 0;
                    endValue = 5;
                    incrementVal = 0.5;
                    if (channel == EloadChannels.VCONN1_Sense)
                        BrivatraVPdApiLib.Instance.RaSelection(portID, Ra_Selection.ALWAYS_CONNECTED, ipAddress);
                    else if (channel == EloadChannels.VCONN_Sense)
                        BrivatraVPdApiLib.Instance.RaSelection(portID, Ra_Selection.NOT_CONNECTED, ipAddress);
                    // For voltage calibration the VCONN line is fed from the supply, not the
                    // eload.
                    BrivatraVPdApiLib.Instance.VCONNLoadSwitch(portID, VCONN_Load_Switch.POWER_SUPPLY, ipAddress);
                }

                // The exception handler below stops the run and returns false, so a failure in
                // the sweep ends the calibration.
                for (appliedVoltage = initialValue; appliedVoltage <= endValue; appliedVoltage += incrementVal)
                {
                    //stop action
                    if (StopAction(portID))
                        return false;

                    // The 0.5 V steps are exact, so the equality test reliably skips 3.5 V.
                    if (appliedVoltage == 3.5 && (channel == EloadChannels.VCONN1_Sense || channel == EloadChannels.VCONN_Sense))
                    {
                        //not needed
                        continue;
                    }

                    //set voltage
                    if (PowerSupply.SetVerifyVoltage(appliedVoltage))
                    {
                        //measure voltage
                        measuredVoltage = PowerSupply.MeasureVoltage();

                        //wait for 1s
                        HelperModule.Sleep(1000);

                        //configure eload ADC voltage
                        BrivatraVPdApiLib.Instance.ConfigADCVoltage(portID, ipAddress,channel, VbusEload.Eload_0, TypeCVbusEload.Eload_0, VconnEload.Eload_0, CCline.Cc1, VBUSModeConfig.Configure, VCONNModeConfig.Configure);

                        //get the voltage count
                        GetVoltageCount(channel);

                    }
                    else
                    {
                        // A point that fails to set is skipped without recording a pair, so the
                        // pairing of the remaining values stays intact.
                        AddStatusUpdate("Error setting voltage", ipAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug("RunVoltage :", ex);
                StopAction(portID, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// enable switch
        /// </summary>
        /// <param name="eloadChannels">Eload channels</param>
        private void EnableSwitch(EloadChannels eloadChannels)
        {
            try
            {
                // The selector is first switched OFF, so two paths are never enabled at once while
                // switching.
                ArdunioUno.EnablePath(CalibPath.OFF);
                // POWERSUPPLY is written before each path is chosen, to route the source through
                // the selector.
                ArdunioUno.WriteLine("POWERSUPPLY");
                switch (eloadChannels)
                {
                    case EloadChannels.CV0:
                        ArdunioUno.EnablePath(CalibPath.VBUS);
                        break;
                    case EloadChannels.CV1:
                        ArdunioUno.EnablePath(CalibPath.VBUS);
                        break;
                    case EloadChannels.VBUS_Sense:
                        ArdunioUno.EnablePath(CalibPath.VBUS_SENSE);
                        break;
                    case EloadChannels.VCONN_Sense:
                        ArdunioUno.EnablePath(CalibPath.CC2);
                        break;
                    case EloadChannels.VCONN1_Sense:
                        ArdunioUno.EnablePath(CalibPath.CC1);
                        break;
                    case EloadChannels.VCONN:
                        ArdunioUno.EnablePath(CalibPath.CC2);
                        break;
                    default:
                        // Any unlisted channel leaves every path off.
                        HelperModule.Debug("No channel selected:", default);
                        break;
                }

            }
            catch (Exception ex)
            {
                HelperModule.Debug("EnableSwitch :", ex);
            }
        }

        /// <summary>
        /// Calculate slop for given slop values
        /// </summary>
        /// <param name="valueList">values to calculate slop</param>
        /// <param name="channel">Eload Channel</param>
        /// <returns>return true if pass to calculate trim value</returns>
        private bool SlopCalculation(List<int> valueList, EloadChannels channel)
        {
            var result = false;
            try
            {
                double sl = 0.0;
                // The list holds consecutive pairs (x, count). Each slope joins point i/2 to the
                // next point. For example, (2500, 330) and (5000, 650) give 320/2500 = 0.128,
                // which passes for CV0.
                for (int i = 0; i < valueList.Count - 3; i += 2)
                {
                    // If two successive x values are equal, the double division gives infinity or
                    // NaN rather than throwing, so that slope is logged as a fail.
                    sl = (valueList[i + 3] - valueList[i + 1]) / ((double)(valueList[i + 2] - valueList[i]));

                    // The slope is rounded to 5 places before the limit check, so a value at the
                    // edge is compared after rounding.
                    sl = Math.Round(sl, 5);
                    var log = "Slop " + (Math.Abs(valueList[i + 2]) / 1000d).ToString("#.####").PadLeft(7, '0') + " and " + (Math.Abs(valueList[i]) / 1000d).ToString("#.####").PadLeft(7, '0') + " is " + sl.ToString("#.#####").PadLeft(7, '0');
                    if (CheckSlope(channel, sl))
                        AddStatusUpdate(log + " - Pass ", ipAddress);
                    else
                        AddStatusUpdate(log + " - Fail", ipAddress);
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            // The return value stays false, so only the log carries the result.
            return result;
        }

        /// <summary>
        /// Check Slope to Fail or Pass
        /// </summary>
        /// <param name="channel">Channel to pass values</param>
        /// <param name="slopValue">Calculated Slope</param>
        /// <returns></returns>
        private bool CheckSlope(EloadChannels channel, double slopValue)
        {
            // The limits are open intervals, so a slope exactly equal to a limit fails. The units
            // are counts per mV or per mA.
            if (channel == EloadChannels.CV0 && slopValue > 0.12 && slopValue < 0.145)
                return true;
            else if (channel == EloadChannels.CV1 && slopValue > 0.54 && slopValue < 0.59)
                return true;
            else if (channel == EloadChannels.VBUS_Sense && slopValue > 0.12 && slopValue < 0.145)
                return true;
            else if (channel == EloadChannels.VCONN_Sense && slopValue > 0.537 && slopValue < 0.595)
                return true;
            else if (channel == EloadChannels.VCONN1_Sense && slopValue > 0.537 && slopValue < 0.595)
                return true;
            else if (channel == EloadChannels.VCONN && slopValue > 2.35 && slopValue < 2.6)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Add Block_0, Block_1 and Block_2 Values
        /// </summary>
        private void AddBlock_0_1_2_Values()
        {
            //add Block_0
            dictoutputCalibData.Add(Blocks.Block_0, new List<string>() {
            Blocks.Block_0.ToString(),
            TesterCardSysDetails.FRAM_REV,
            TesterCardSysDetails.TCSerialNum,
            TesterCardSysDetails.TCBoardRevNum,
            TesterCardSysDetails.IDN,
            TesterCardSysDetails.License,
            TesterCardSysDetails.Usage,
            ";"
            });

            //add Block_1
            dictoutputCalibData.Add(Blocks.Block_1, new List<string>() {
            Blocks.Block_1.ToString(),
            TesterCardSysDetails.ManMonth,
            TesterCardSysDetails.ManYear,
            TesterCardSysDetails.ManLoc,
            ";"
            });

            //add Block_2
            dictoutputCalibData.Add(Blocks.Block_2, new List<string>() {
            Blocks.Block_2.ToString(),
            TesterCardSysDetails.CalibDate,
            TesterCardSysDetails.CalibMonth,
            TesterCardSysDetails.CalibYear,
            TesterCardSysDetails.NextCalibDate,
            TesterCardSysDetails.NextCalibMonth,
            TesterCardSysDetails.NextCalibYear,
            TesterCardSysDetails.EngineerName,
            ";"
        });
        }

        /// <summary>
        /// Add Message to GlobalEvent with Timestamp 
        /// </summary>
        /// <param name="message">Event Trigger Message</param>
        private void AddStatusUpdate(string message, string ipAddress)
        {
            // Each message goes to the UI with a 1000 argument and is also kept for the CSV log.
            HelperModule.AddStatusUpdate(message, ipAddress, false, 1000);
            statusWriteFile.Add(message);
        }
    }
}
