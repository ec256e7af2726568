/*
 * Runs hardware test sequences through the BrivatraVPdApiLib singleton: PD contract checks with
 * VBUS or VCONN load verification, a loopback data test, a timed maximum-load soak, and a primary
 * check of LEDs, firmware versions and PD contract. Before testing, the entry points record the
 * selected controller in ipAddress and start new statusWriteFile and storeCSVFormate lists. They
 * then walk the given ports in order, reporting progress through PDStatusUpdate and storing result
 * rows per port through Add, and a run that finishes calls WriteToFile with the port list. Long
 * runs poll stopVerification, stopMaxLoad or stopPrimaryTest only at fixed checkpoints and answer
 * by setting the matching Confirm flag, so a stop request takes effect at the next checkpoint, not
 * at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary_V1;
using static VseriesControllerLibrary_V1.PDO_Decoder;

namespace VseriesCalLibrary.Calib
{
    public partial class PDVerification
    {
        /// <summary>
        /// Holds only the most recent message; the full history of messages for the run is kept in
        /// statusWriteFile.
        /// </summary>
        string _pdStatusUpdate;
        public string PDStatusUpdate
        {
            get
            {
                return _pdStatusUpdate;
            }
            // Every assignment, even a repeated text or a bare separator, is appended to
            // statusWriteFile when that list exists and raises StatusEventHandler.OnDataChanged,
            // so two assignments in a row give two log lines and two events. An assignment made
            // while statusWriteFile is null still raises the event but is not logged.
            private set
            {
                _pdStatusUpdate = value;
                statusWriteFile?.Add(_pdStatusUpdate);
                StatusEventHandler.OnDataChanged(this);
            }
        }

        /// <summary>
        /// Start PD contract and voltage/current verification
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="vbusVconnSelection"></param>
        /// <param name="cableType"></param>
        /// <returns></returns>
        public bool Start(List<PortID> portID, VbusVconnSelection vbusVconnSelection, CableType cableType)
        {
            // Stays false unless some port is verified, so an empty port list or one where no port
            // has a PD contract returns false.
            bool returnValue = false;
            try
            {
                this.ipAddress = SystemDetails.SelectedControlerSlNum;
                statusWriteFile = new List<string>();
                PDStatusUpdate = "Tester details " + BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber();
                storeCSVFormate = new List<StoreCSVFormate>();
                // Ports run in list order; a port without a PD contract is only reported and
                // skipped, while the first failed verification ends the loop for the remaining
                // ports.
                foreach (var item in portID)
                {
                    if (!HelperModule.CheckPDCStatus(item))
                    {
                        PDStatusUpdate = $"No PD Contract on {item}";
                        continue;
                    }
                    // Checked once per port, after the PD contract test: on stop, EloadOff is sent
                    // for this port, the confirm flag is raised and the method returns false
                    // without writing the file.
                    if (stopVerification)
                    {
                        BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedControlerSlNum);
                        PDStatusUpdate = "----------------------------------------------------------------";
                        stopVerificationConfirm = true;
                        // Dispatcher.Invoke runs the cursor reset on the UI thread whichever
                        // thread is running the verification.
                        Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                        return false;
                    }
                    PDStatusUpdate = "Tester Card Details " + BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                    // Both paths use the delayTemp delay; a selection that is neither VBUS nor
                    // VCONN leaves returnValue false, which ends the loop at that port.
                    if (vbusVconnSelection == VbusVconnSelection.VBUS)
                        returnValue = VbusPDVerification(item, delayTemp);
                    else if (vbusVconnSelection == VbusVconnSelection.VCONN)
                        returnValue = VconnPDVerification(item, cableType, delayTemp);

                    if (!returnValue)
                        break;
                }
                // Raised on normal completion as well as on stop, so a caller waiting for the
                // confirm flag is released either way; the file is written with empty serial and
                // test names.
                stopVerificationConfirm = true;
                WriteToFile("", "", portID);
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run as a failure; neither the confirm flag nor the
                // file write happens on this path.
                returnValue = false;
                HelperModule.Debug("PDVerification Start", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Start PD contract and voltage/current verification
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="unitSerialNumber"></param>
        /// <param name="cableType"></param>
        /// <param name="isVBSUEn"></param>
        /// <param name="isVCONNEn"></param>
        /// <returns></returns>
        public bool Start(List<PortID> portID, string unitSerialNumber, CableType cableType, bool isVBSUEn, bool isVCONNEn, 
                          bool isLoopBackEn, string cableName,int delay=1000,int minValue=250,int maxValue=500)
        {
            // Starts false, so a call with VBUS, VCONN and loopback all disabled returns false.
            bool returnValue=false;
            string statusMain;
            try
            {
                this.ipAddress = SystemDetails.SelectedControlerSlNum;
                statusWriteFile = new List<string>();
                statusMain = BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber();
                PDStatusUpdate = "Tester details - \n" + statusMain;
                storeCSVFormate = new List<StoreCSVFormate>();
                // The control card serial is stored under PortA's record only.
                Add(PortID.PortA, statusMain);
                if (isVBSUEn)
                {

                    // VBUS phase: same contract skipping and first-failure break as the other
                    // overload, but here the stop flag is tested before the contract check and the
                    // caller's delay is passed on.
                    foreach (var item in portID)
                    {
                        Add(item, "\n");
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedControlerSlNum);
                            PDStatusUpdate = "----------------------------------------------------------------";
                            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));

                            stopVerificationConfirm = true;
                            return false;
                        }
                        if (!HelperModule.CheckPDCStatus(item))
                        {
                            PDStatusUpdate = $"No PD Contract on {item}";
                            continue;
                        }
                        // The tester card serial is recorded here when VBUS runs; the VCONN and
                        // loopback phases record it only when every earlier phase is disabled, so
                        // each port gets it at most once.
                        statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item, SystemDetails.SelectedControlerSlNum);
                        PDStatusUpdate = "Tester Card Details" + statusMain;
                        Add(item, statusMain);
                        returnValue = VbusPDVerification(item,delay);

                        if (!returnValue)
                            break;
                    }
                }
                // Captures the VBUS outcome before returnValue is reused by later phases; a
                // disabled VBUS phase counts as passed.
                bool allPassesPassed = !isVBSUEn || returnValue;
                if (isVCONNEn)
                {

                    foreach (var item in portID)
                    {
                        Add(item, "\n");
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedControlerSlNum);
                            PDStatusUpdate = "----------------------------------------------------------------";
                            stopVerificationConfirm = true;
                            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                            return false;
                        }

                        // In the VCONN phase each port first waits delayTemp before its PD
                        // contract is checked.
                        HelperModule.Sleep(delayTemp);
                        if (!HelperModule.CheckPDCStatus(item))
                        {
                            PDStatusUpdate = $"No PD Contract on {item}";
                            continue;
                        }
                        
                        if (!isVBSUEn)
                        {
                            statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                            PDStatusUpdate = "Tester Card Details" + statusMain;
                            Add(item, statusMain);
                        }

                        // minValue and maxValue are load currents in milliamps that VConn converts
                        // to amps for its sweep.
                        returnValue = VconnPDVerification(item, cableType,delay,minValue,maxValue);
                        
                        if (!returnValue)
                            break;
                    }
                    // returnValue here is the last port the VCONN phase reached, which is false
                    // whenever a port failed because a failure breaks the loop.
                    allPassesPassed = allPassesPassed && returnValue;
                }
                // Loopback phase runs only when no stop has been requested; it first lists every
                // device whose FriendlyName contains LoopBack so the operator can compare them
                // with what is connected.
                if (isLoopBackEn &&!stopVerification)
                {
                    PDStatusUpdate = "\n";
                    // Two assignments in a row put a blank line and then the heading into the log,
                    // each raising its own event.
                    PDStatusUpdate = "Detected Loopback Device list :";
                    int i = 0;
                    foreach (KeyValuePair<string, BRIVATRADeviceList> item in BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList)
                    {
                        BRIVATRADeviceList deviceVidPid = item.Value;
                        if (deviceVidPid.FriendlyName.Contains("LoopBack"))
                        {
                            i++;
                            PDStatusUpdate = $"{i}. {deviceVidPid.SerialNumber}";
                        }                          
                    }
                    // The modal box blocks until the operator answers; Cancel fails the phase, and
                    // each port then gets only its separator and serial rows with no transfer
                    // test.
                    MessageBoxResult boxResult=MessageBox.Show("Please check the connected loopback devices \nClick ok continue", "INFORMATION", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                    if(boxResult==MessageBoxResult.Cancel)
                    {
                        returnValue= false;
                    }

                    // Unlike the VBUS and VCONN phases, a failing port does not stop this loop;
                    // every port is tried and any failure clears allPassesPassed.
                    foreach (var item in portID)
                    {
                        Add(item, "\n");
                        if (stopVerification)
                        {
                            PDStatusUpdate = "----------------------------------------------------------------";
                            stopVerificationConfirm = true;
                            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                            return false;
                        }

                        if (!isVBSUEn && !isVCONNEn)
                        {
                            statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                            PDStatusUpdate = "Tester Card Details" + statusMain;
                            Add(item, statusMain);
                        }
                        if (boxResult != MessageBoxResult.Cancel)
                            returnValue = CheckLoopBack(item,0,cableName);
                        allPassesPassed = allPassesPassed && returnValue;
                    }                    
                }
                // Needs both the last value and every earlier phase. Example: VBUS passes, VCONN
                // fails on the second port, loopback passes on all ports: allPassesPassed turns
                // false after VCONN, so the method returns false even though returnValue ends
                // true.
                returnValue = returnValue && allPassesPassed;
                stopVerificationConfirm = true;
                WriteToFile(unitSerialNumber, "FinalTesting", portID);
            }
            catch (Exception ex)
            {
                returnValue = false;
                HelperModule.Debug("PDVerification Start", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns false only for a duration under one minute or a failed setup; a completed run, a
        /// stopped run and an exception all return true.
        /// </summary>
        public bool MaxLoad(List<PortID> portID, int minutes, string unitSerialNumber)
        {
            try
            {
                this.ipAddress = SystemDetails.SelectedControlerSlNum;
                // minutes is the soak length; 0 or a negative value is rejected before the status
                // lists are reset.
                if (minutes < 1)
                {
                    PDStatusUpdate = "Assign time more than a minutes";
                    return false;
                }
                statusWriteFile = new List<string>();
                string statusMain = "";
                // If a stop was already requested on entry, the soak is skipped and only the
                // cleanup below runs, still writing the file.
                if (!stopMaxLoad)
                {
                    storeCSVFormate = new List<StoreCSVFormate>();
                    PDStatusUpdate = "----------------------------------------------------------------\n";
                    statusMain = BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber();
                    PDStatusUpdate = "Tester details - \n" + statusMain + "\n";
                    Add(PortID.PortA, statusMain);
                    Add(PortID.PortA, "\n");

                    // Tester card serials are recorded for every port before setup, whether or not
                    // setup later succeeds.
                    foreach (var item in portID)
                    {
                        statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                        Add(item, statusMain);
                    }

                    // Filled by InitializeMaxLoad; each port overwrites them, so they hold the
                    // last port's requested voltage and current, and every port's readings are
                    // checked against those values.
                    double voltage = 0;
                    double current = 0;

                    if (!InitializeMaxLoad(portID, ref voltage, ref current))
                    {
                        // A setup failure raises the confirm flag and returns false at once.
                        stopMaxLoadConfirm = true;
                        return false;
                    }

                    // a marks the start of the soak for the duration check; readTime marks when
                    // the last sample was logged.
                    DateTime a = DateTime.Now;
                    DateTime readTime = DateTime.Now;
                    while (true)
                    {
                        TimeSpan time = DateTime.Now - a;
                        // Seconds must exceed 10, so a sample is taken about every 11 seconds
                        // while the loop spins with 10 ms sleeps in between.
                        if ((DateTime.Now - readTime).Seconds > 10)
                        {
                            foreach (var item1 in portID)
                            {
                                LEDSystemStatus readLedStatus = SystemDetails.GetData();
                                SystemDetails.GetIndividualPort(item1, out SystemStatus systemStatus);
                                double measuredVoltage = 0;
                                double measuredCurrent = 0;
                                if (systemStatus != null)
                                {
                                    // Readings are divided by 1000 before comparison, so a raw
                                    // 20000 becomes 20; when the port status is null both stay 0.
                                    measuredVoltage = systemStatus.VBUS_Voltage / 1000.0;
                                    measuredCurrent = systemStatus.VBUS_Current / 1000.0;
                                }
                                int maxTemp = readLedStatus.TemperatureValues.MaxTemperature;
                                // Example: minutes 5 with 2.5 minutes elapsed gives "2.5"; the
                                // #.#### format drops trailing zeros and prints nothing for a
                                // value of exactly 0.
                                string remainingTime = (minutes - (time.TotalMinutes)).ToString("#.####");
                                string status = "Remaining Time " + remainingTime + " min" + $"\nTemperature {maxTemp}" + $"\nVBUS Voltage {measuredVoltage}" + $"\nVBUS Current {measuredCurrent}";
                                PDStatusUpdate = status + "\n";
                                // Each CSV row is time, maximum temperature, voltage, current and
                                // the literal PASS or FALSE.
                                string pass = "FALSE";
                                if (VoltageVerify(voltage, measuredVoltage) && CurrentVerify(current, measuredCurrent))
                                    pass = "PASS";

                                statusMain = $"{DateTime.Now},{maxTemp},{measuredVoltage},{measuredCurrent},{pass}";
                                Add(item1, statusMain);
                            }
                            readTime = DateTime.Now;
                        }
                        // The duration check comes after sampling, and a stop request is seen
                        // within one 10 ms pass of the loop.
                        if (time.TotalMinutes > minutes || stopMaxLoad)
                            break;
                        HelperModule.Sleep(10);
                    }
                }

                // Runs for every port whether the soak finished, was stopped or was skipped:
                // SetDefaultRequest and EloadOff are sent to each.
                foreach (var item in portID)
                {
                    BrivatraVPdApiLib.Instance.SetDefaultRequest(item, SystemDetails.SelectedControlerSlNum);
                    BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedControlerSlNum);
                }
                stopMaxLoadConfirm = true;
                WriteToFile(unitSerialNumber, "LoadTest", portID);

            }
            catch (Exception ex)
            {
                // The confirm flag is still raised so a waiting caller is released, but the file
                // is not written.
                stopMaxLoadConfirm = true;
                HelperModule.Debug(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            return true;
        }

        /// <summary>
        /// Primary testing conform all led and fw version
        /// </summary>
        /// <param name="lEDSystemStatus"></param>
        /// <param name="portList"></param>
        /// <param name="unitSerialNumber"></param>
        /// <param name="softwareVersion"></param>
        public void PrimaryTesting(LEDSystemStatus lEDSystemStatus, List<PortID> portList, string unitSerialNumber, string softwareVersion)
        {
            try
            {
                this.ipAddress = SystemDetails.SelectedControlerSlNum;
                statusWriteFile = new List<string>();
                storeCSVFormate = new List<StoreCSVFormate>();
                PDStatusUpdate = "Primary testing running";
                PDStatusUpdate = "Initial Checking in progress";
                // ledSerialNumber and basePlaneRevision are passed to Initialize as strings
                // together with the unit serial and software version.
                BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(out int ledSerialNumber, out int testerRevision, out int basePlaneRevision, SystemDetails.SelectedControlerSlNum);
                Initialize(unitSerialNumber, softwareVersion, ledSerialNumber.ToString(), basePlaneRevision.ToString());
                // Per port the order is LED check, firmware check, then PD contract check, with
                // the stop flag tested between steps; a stop breaks out, but the confirm flag and
                // file write below still run.
                foreach (var item in portList)
                {
                    portID = item;
                    Add(item, "\n");
                    if (stopPrimaryTest)
                    {
                        PDStatusUpdate = "Stopping the sequence";
                        break;
                    }
                    // Only fmc is recorded, as the F-number in the tester card row.
                    BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item, out int fmc, out int boardRevision);

                    Add(item, item.ToString());
                    Add(item, $"V-UP TC100 Card No. : ,F-{fmc}");
                    CheckPowerLed(lEDSystemStatus, item);
                    if (stopPrimaryTest)
                    {
                        PDStatusUpdate = "Stopping the sequence";
                        break;
                    }
                    PDStatusUpdate = "LED Check done";
                    FirmwareCheck(item);
                    if (stopPrimaryTest)
                    {
                        PDStatusUpdate = "Stopping the sequence";
                        break;
                    }
                    PDStatusUpdate = "Firmware Check done";
                    if (stopPrimaryTest)
                    {
                        PDStatusUpdate = "Stopping the sequence";
                        break;
                    }
                    CheckPDC(item);
                    PDStatusUpdate = "PDC check done";
                }
                // Raised after a normal end or a stop, before the file is written.
                stopPrimaryTestConfirm = true;
                WriteToFile(unitSerialNumber, "PrimaryTest", portList);
            }
            catch (Exception ex)
            {
                stopPrimaryTestConfirm = true;
                PDStatusUpdate = $"error occurred";
                HelperModule.Debug(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Returns false only when stopped or when an exception is caught; for a cable type that is
        /// neither Passive nor Active only the header rows are added and true is returned. Each
        /// load step's outcome goes to the CSV rows, not to the return value.
        /// </summary>
        private bool VconnPDVerification(PortID port, CableType cableType,int delay=1000,int minValue=250,int maxValue=500)
        {
            try
            {
                PDStatusUpdate = "----------------------------------------------------------------\n";
                PDStatusUpdate = "Test running in " + port.ToString();

                string header = $"Cable Type,VCONN,Measured Voltage,Measured Current, Pass/Fail";
                Add(port,$"\n {port}" );
                Add(port, header);

                // For a passive cable, each CC line is tested in turn: detach, assert Ra on that
                // line, reattach, then sweep the VCONN load. CCline.Cc_Open is skipped.
                if (cableType == CableType.Passive)
                {
                    
                    // The stop check comes before the Cc_Open skip, so a stop is seen on every
                    // enum value.
                    foreach (var x in Enum.GetValues(typeof(CCline)))
                    {
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedControlerSlNum);
                            HelperModule.Sleep(delayTemp);
                            PDStatusUpdate = "----------------------------------------------------------------";
                            stopVerificationConfirm = true;
                            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                            return false;
                        }
                        if ((CCline)x == CCline.Cc_Open)
                            continue;
                        // delayAPDO is waited before and after the detach and after the attach,
                        // and delayTemp after the Ra change, before VConn measures.
                        HelperModule.Sleep(delayAPDO);
                        BrivatraVPdApiLib.Instance.Detach(port, SystemDetails.SelectedControlerSlNum);
                        HelperModule.Sleep(delayAPDO);
                        PDStatusUpdate = "Detach";

                        if ((CCline)x == CCline.Cc1)
                        {
                            BrivatraVPdApiLib.Instance.RaSelection(port, Ra_Selection.Cc1, SystemDetails.SelectedControlerSlNum);
                            PDStatusUpdate = "Assert Ra on cc1 ";
                        }
                        else if ((CCline)x == CCline.Cc2)
                        {
                            BrivatraVPdApiLib.Instance.RaSelection(port, Ra_Selection.Cc2, SystemDetails.SelectedControlerSlNum);
                            PDStatusUpdate = "Assert Ra on cc2 ";
                        }
                        HelperModule.Sleep(delayTemp);
                        BrivatraVPdApiLib.Instance.Attach(port, SystemDetails.SelectedControlerSlNum);
                        PDStatusUpdate = "Attach";
                        HelperModule.Sleep(delayAPDO);
                        VConn(port, (CCline)x, VbusVconnSelection.VCONN, delay,cableType,minValue,maxValue);
                    }
                }
                else if (cableType == CableType.Active)
                {
                    // For an active cable the CC line is taken from the decoded contract status
                    // instead of being swept, so only that one line is loaded.
                    BrivatraVPdApiLib.Instance.Attach(port, SystemDetails.SelectedControlerSlNum);
                    PDC_Status pDC_Status = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(port, SystemDetails.SelectedControlerSlNum);
                    VConn(port, pDC_Status.ActiveCcLine, VbusVconnSelection.VCONN, delay, cableType, minValue, maxValue);
                }
                PDStatusUpdate = "----------------------------------------------------------------\n";
                return true;
            }
            catch (Exception ex)
            {
                HelperModule.Debug("VconnPDVerification :", ex);
                return false;

            }
        }

        /// <summary>
        /// Steps the VCONN load from minValue up to maxValue in increments of minValue, both given
        /// in milliamps. Example: 250 and 500 give loads of 0.25 A then 0.5 A; 200 and 500 give 0.2
        /// A and 0.4 A, since the next step, 0.6 A, exceeds the maximum.
        /// </summary>
        private void VConn(PortID port, CCline cCline, VbusVconnSelection vbusVconnSelection, int delay, CableType cableType, int minValue=250, int maxValue=500)
        {
            double minCurrent = minValue / 1000.0;
            double maxCurrent = maxValue / 1000.0;

            // Cc1 uses Load1 and Cc2 uses Load2; any other line leaves the load switch unchanged.
            if (cCline == CCline.Cc1)
                BrivatraVPdApiLib.Instance.VCONNLoadSwitch(port, VCONN_Load_Switch.Load1, SystemDetails.SelectedControlerSlNum);
            else if (cCline == CCline.Cc2)
                BrivatraVPdApiLib.Instance.VCONNLoadSwitch(port, VCONN_Load_Switch.Load2, SystemDetails.SelectedControlerSlNum);
            PDStatusUpdate=("---------------------------------------------");
            for (double i = minCurrent; i <= maxCurrent; i += minCurrent)
            {
                if (stopVerification)
                {
                    BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedControlerSlNum);
                    PDStatusUpdate = "----------------------------------------------------------------";
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                    return;
                }
                // Voltage is read before each step; at 3.0 V or below the sweep stops, and that
                // step's row is not added.
                double vconn = BrivatraVPdApiLib.Instance.GetVconnVoltage(port, SystemDetails.SelectedControlerSlNum) / 1000.0;
                PDStatusUpdate = ("VCONN Voltage - " + vconn + " V ");
                // outputValue is a field begun here with cable type, CC line and voltage, and
                // stored for the port by Add at the end of the step.
                outputValue = $"{cableType},{cCline},{vconn},";
                if (vconn > 3.0)
                {
                    BrivatraVPdApiLib.Instance.SetVCONNCurrent_Internal(i, SystemDetails.SelectedControlerSlNum, port, VconnEload.Enabled, cCline, VCONNModeConfig.Internal, EloadChannels.ALL);
                    // The caller's delay separates setting the load current from the CurrentVerify
                    // call for that same value.
                    HelperModule.Sleep(delay);
                    CurrentVerify(port, i, 0, vbusVconnSelection, ipAddress);
                    AddPassOrFail(true);
                }
                else
                {
                    PDStatusUpdate = ("DUT is not providing VCONN voltage");
                    break;
                }
                Add(port, outputValue);
            }
            // After the sweep or a low-voltage break, the load is switched off and the port
            // re-attached; a stop returns early and skips both.
            BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedControlerSlNum);
            HelperModule.Sleep(delay);
            PDStatusUpdate = ("---------------------------------------------");
            BrivatraVPdApiLib.Instance.Attach(port, SystemDetails.SelectedControlerSlNum);
        }

        /// <summary>
        /// Requests each port's highest-power PDO and sets the VBUS load to that PDO's current,
        /// logging each step. Returns false at the first port that fails; earlier ports keep the
        /// request and load already set.
        /// </summary>
        private bool InitializeMaxLoad(List<PortID> portID, ref double voltage, ref double current)
        {
            if (portID == null || portID.Count == 0)
                return false;
            //PD Contract
            current = 0;
            voltage = 0;
            foreach (var item in portID)
            {
                Add(item, "\n");
                PDStatusUpdate = "\n";
                string status = "Max Load Test running in " + item.ToString();
                PDStatusUpdate = (status);
                Add(item, status);
                var maxPower = GetMaxPowerPDO(item);
                if (maxPower != null)
                {
                    // RequestPDO and SetVbusCurrent report success as 0; the PDO's own current is
                    // passed to both current arguments of RequestPDO.
                    if (BrivatraVPdApiLib.Instance.RequestPDO(item, (PDOIndex)maxPower.PDO_Index, maxPower.Current, maxPower.Current, SystemDetails.SelectedControlerSlNum) == 0)
                    {
                        status = $"Requested \nPDO index - {(PDOIndex)maxPower.PDO_Index} \nCurrent - {maxPower.Current}";
                        voltage = maxPower.Voltage;
                        PDStatusUpdate = (status);
                        Add(item, status);
                    }
                    else
                    {
                        PDStatusUpdate=($"Request failed\nPDO index - {(PDOIndex)maxPower.PDO_Index} \nCurrent - {maxPower.Current}");
                        return false;
                    }
                    if (BrivatraVPdApiLib.Instance.SetVbusCurrent(maxPower.Current, item, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedControlerSlNum) == 0)
                    {
                        status = $"VBUS Current - {maxPower.Current}";
                        current = maxPower.Current;
                        PDStatusUpdate = (status);
                        Add(item, status);
                    }
                    else
                    {
                        PDStatusUpdate=("VBUS Current Set failed");
                        return false;
                    }
                }
                else
                {
                    PDStatusUpdate="Get sourc caps failes";
                    return false;
                }
                // Each port's section ends with the CSV header for the rows that MaxLoad samples.
                status = "Time,Max Temperature,VBUS Voltage, VBUS Current,PASS/FAIL";
                Add(item, status);
            }
            return true;
        }

        /// <summary>
        /// Attaches the port, reads its source capabilities and returns the PDO with the highest
        /// voltage times current, or null if the attach or the capability read fails or the list is
        /// empty.
        /// </summary>
        private PDO GetMaxPowerPDO(PortID portID)
        {
            if (BrivatraVPdApiLib.Instance.Attach(portID, SystemDetails.SelectedControlerSlNum) == 0)
            {
                SourceCapabilities sourceCapabilities = BrivatraVPdApiLib.Instance.SourceCapabilities(portID, SystemDetails.SelectedControlerSlNum);
                if (sourceCapabilities != null)
                {
                    // Example: 5 V at 3 A gives 15, 9 V at 3 A gives 27 and 20 V at 2.25 A gives
                    // 45, so the 20 V PDO is returned.
                    Dictionary<PDO, double> getMaxPower = new Dictionary<PDO, double>();
                    foreach (var item in sourceCapabilities.PDOlist)
                        getMaxPower.Add(item, (item.Voltage) * ((item.Current)));
                    // On an empty list FirstOrDefault never evaluates Max and yields a default
                    // pair whose Key is null.
                    var maxPowerPDO = getMaxPower.FirstOrDefault(x => x.Value == getMaxPower.Values.Max());
                    return maxPowerPDO.Key;
                }
                else
                {
                    PDStatusUpdate = $"DUT Source caps failed - {portID}";
                }
            }
            else
            {
                PDStatusUpdate = $"Attach failed - {portID}";
            }
            return null;
        }

        /// <summary>
        /// Finds the first loopback device whose ControllerIndex equals the port's enum value,
        /// makes it the active loopback controller, and runs loopBackTesting on it with cableName;
        /// returns that run's ReturnValue, or false if no device matches.
        /// </summary>
        private bool CheckLoopBack(PortID port, int count, string cableName)
        {
            bool returnValue = false;
            bool isValueFound = false;
            // The header row is added before the search, so it appears even when no device is
            // found.
            string statusMain = "Port,CableName,TransfersBytes,ReceivedBytes,TransferSpeed,Speed, Pass/Fail";
            Add(port, statusMain);
            foreach (KeyValuePair<string, BRIVATRADeviceList> item in BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList)
            {
                BRIVATRADeviceList deviceVidPid = item.Value;
                if (deviceVidPid.FriendlyName.Contains("LoopBack"))
                {
                    if (deviceVidPid.ControllerIndex == (int)port)
                    {
                        isValueFound = true;
                        BrivatraVPdApiLib.Instance.SelectLoopBackController(deviceVidPid.USBSerialNumber);                     
                        SystemDetails.SelectedUSBSerialNumber_LoopBack = deviceVidPid.USBSerialNumber;
                        LoopBackReturnStatus progress = loopBackTesting.Start(deviceVidPid, cableName);
                        returnValue = progress.ReturnValue;
                        // Only a successful run adds a result row; a failed run reports just its
                        // return value.
                        if (progress.ReturnValue)
                        {
                            PDStatusUpdate = $"{port} " + "\nTransfered bytes - " + progress.TransfersBytes + " \nReceived bytes - " + progress.ReceivedBytes +
                                " \nSpeed - " + progress.TransferSpeed + "\nCable Speed - " + progress.Speed + " \nCable Name - " + progress.CableName;
                            statusMain = $"{port},{progress.CableName},{progress.TransfersBytes},{progress.ReceivedBytes} " +
                                "," + progress.TransferSpeed + "," + progress.Speed + "," + progress.Result;

                            Add(port, statusMain);
                        }
                        else
                        {
                            PDStatusUpdate = $"Progress return - {progress.ReturnValue}";
                        }
                    }
                }
                // Stops at the first matching device, so any further loopback device with the same
                // index is ignored.
                if (isValueFound)
                    break;
            }
            if (!isValueFound)
            {
                PDStatusUpdate = "Loopback device not found";
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Firmware check
        /// </summary>
        /// <param name="port"></param>
        private void FirmwareCheck(PortID port)
        {
            // Builds one CSV row: the label cell, then one cell listing the four firmware
            // versions, each followed by (PASS) or (Fail) and a slash, e.g.
            // CC-x(PASS)/TC-y(Fail)/PD-z(PASS)/E-w(PASS)/ when only the tester card differs.
            string statusMain = "FW version check,";
            string controlCard = BrivatraVPdApiLib.Instance.Get_ControlCard_Firmware_Version();
            string testerCard = BrivatraVPdApiLib.Instance.Get_TesterCard_Firmware_Version(port);
            string pd_Controller = BrivatraVPdApiLib.Instance.Get_PD_Controller_Firmware_Version(port);
            string eLoad = BrivatraVPdApiLib.Instance.Get_Eload_Firmware_Version(port);
            statusMain += "CC-" + controlCard;
            // Versions are compared with the FirmwareVersion values by exact, case-sensitive
            // string equality, so extra spaces or a different case count as Fail.
            if (controlCard == FirmwareVersion.ControlCard)
                statusMain += "(PASS)/";
            else
                statusMain += "(Fail)/";
            statusMain += "TC-" + testerCard;
            if (testerCard == FirmwareVersion.TesterCard)
                statusMain += "(PASS)/";
            else
                statusMain += "(Fail)/";
            statusMain += "PD-" + pd_Controller;
            if (pd_Controller == FirmwareVersion.PD_Controller)
                statusMain += "(PASS)/";
            else
                statusMain += "(Fail)/";
            statusMain += "E-" + eLoad;
            if (eLoad == FirmwareVersion.ELoad)
                statusMain += "(PASS)/";
            else
                statusMain += "(Fail)/";
            statusMain += ",";


            // The status panel gets a multi-line view of the same four versions without the pass
            // marks, while the CSV gets the marked row.
            string status = "\nControlcard - " + controlCard + " \nTester card - " + testerCard + " \nPD controller - " + pd_Controller +
                "\nEload - " + eLoad;
            PDStatusUpdate = $"\n{port} {status}";
            Add(port, statusMain);
        }
    }
}
