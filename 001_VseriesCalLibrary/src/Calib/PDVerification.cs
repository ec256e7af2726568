using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary;
using static VseriesControllerLibrary.PDO_Decoder;

namespace VseriesCalLibrary.Calib
{
    public class PDVerification
    {
        string _pdStatusUpdate;
        string statusWriteFile = "";
        public string PDStatusUpdate
        {
            get
            {
                return _pdStatusUpdate;
            }
            private set
            {
                _pdStatusUpdate = value;
                // Every assignment is appended to the text report, even a repeat of the same text.
                // Each run clears statusWriteFile before its first status line, so the report
                // holds only that run.
                statusWriteFile = statusWriteFile + "\n" + _pdStatusUpdate;
                StatusEventHandler.OnDataChanged(this);
            }
        }

        bool stopVerification = false;
        bool stopVerificationConfirm = false;
        bool stopMaxLoad = false;
        bool stopPrimaryTest = false;
        bool stopPrimaryTestConfirm = false;
        /// <summary>
        /// One CSV row built up across the verify calls and reset for each PDO or VCONN step.
        /// </summary>
        string outputValue = "";
        /// <summary>
        /// Settle time in milliseconds after APDO requests and load changes.
        /// </summary>
        const int delayAPDO = 2000;
        /// <summary>
        /// Settle time in milliseconds used between most other steps.
        /// </summary>
        const int delayTemp = 1000;
        List<StoreCSVFormate> storeCSVFormate;
        bool stopMaxLoadConfirm = false;

        readonly LoopBackTesting loopBackTesting;

        public PDVerification()
        {
            loopBackTesting = new LoopBackTesting();
        }

        /// <summary>
        /// Results of the last voltage and current checks, read by AddPassOrFail.
        /// </summary>
        bool verifyVoltage = false, verifyCurrent = false;

        /// <summary>
        /// Start PD contract and voltage/current verification
        /// </summary>
        /// <param name="portID"></param>
        /// <param name="vbusVconnSelection"></param>
        /// <param name="cableType"></param>
        /// <returns></returns>
        public bool Start(List<PortID> portID, VbusVconnSelection vbusVconnSelection, CableType cableType)
        {
            bool returnValue = false;
            try
            {
                statusWriteFile = "";
                PDStatusUpdate = "Tester details " + BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber();
                storeCSVFormate = new List<StoreCSVFormate>();
                foreach (var item in portID)
                {
                    // The PD contract is checked before the stop flag, so ports without a contract
                    // are skipped even after a stop is asked for.
                    if (!HelperModule.CheckPDCStatus(item))
                    {
                        PDStatusUpdate = $"No PD Contract on {item}";
                        continue;
                    }
                    if (stopVerification)
                    {
                        BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedUSBSerialNumber);
                        PDStatusUpdate = "----------------------------------------------------------------";
                        stopVerificationConfirm = true;
                        // The cursor is reset through the dispatcher so this path can run from a
                        // worker thread.
                        Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                        return false;
                    }
                    PDStatusUpdate = "Tester Card Details " + BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                    if (vbusVconnSelection == VbusVconnSelection.Both)
                        returnValue = VbusPDVerification(item, delayTemp);
                    else if (vbusVconnSelection == VbusVconnSelection.AllVconn)
                        returnValue = VconnPDVerification(item, cableType, delayTemp);

                    // The first port that fails ends the loop. Later ports are not tested but
                    // still appear in the report.
                    if (!returnValue)
                        break;
                }
                // No port list is passed, so only the text report is written and no CSV.
                WriteToFile("", "");
            }
            catch (Exception ex)
            {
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
            bool returnValue=false;
            string statusMain;
            try
            {
                
                statusWriteFile = "";
                statusMain = BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber();
                PDStatusUpdate = "Tester details - \n" + statusMain;
                storeCSVFormate = new List<StoreCSVFormate>();
                // Tester-wide rows are stored under PortA so the CSV writer puts them in the first
                // port block.
                Add(PortID.PortA, statusMain);
                if (isVBSUEn)
                {

                    // Passes run in this order: VBUS on every port, then VCONN on every port, then
                    // loopback. Each pass stops early on its first failing port.
                    foreach (var item in portID)
                    {
                        Add(item, "\n");
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedUSBSerialNumber);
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
                        statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item, SystemDetails.SelectedUSBSerialNumber);
                        PDStatusUpdate = "Tester Card Details" + statusMain;
                        Add(item, statusMain);
                        returnValue = VbusPDVerification(item,delay);

                        if (!returnValue)
                            break;
                    }
                }
                if (isVCONNEn)
                {

                    foreach (var item in portID)
                    {
                        Add(item, "\n");
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedUSBSerialNumber);
                            PDStatusUpdate = "----------------------------------------------------------------";
                            stopVerificationConfirm = true;
                            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                            return false;
                        }

                        // Waits before reading the contract status of each port in the VCONN pass.
                        HelperModule.Sleep(delayTemp);
                        if (!HelperModule.CheckPDCStatus(item))
                        {
                            PDStatusUpdate = $"No PD Contract on {item}";
                            continue;
                        }
                        
                        // The tester card serial is added only once per port, here only when the
                        // VBUS pass did not already add it.
                        if (!isVBSUEn)
                        {
                            statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                            PDStatusUpdate = "Tester Card Details" + statusMain;
                            Add(item, statusMain);
                        }

                        returnValue = VconnPDVerification(item, cableType,delay,minValue,maxValue);
                        
                        if (!returnValue)
                            break;
                    }
                }
                if (isLoopBackEn &&!stopVerification)
                {
                    PDStatusUpdate = "\n";
                    PDStatusUpdate = "Detected Loopback Device list :";
                    int i = 0;
                    // Lists every device whose friendly name contains "LoopBack", numbered from 1,
                    // before the operator confirms.
                    foreach (KeyValuePair<string, BRIVATRADeviceList> item in BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList)
                    {
                        BRIVATRADeviceList deviceVidPid = item.Value;
                        if (deviceVidPid.FriendlyName.Contains("LoopBack"))
                        {
                            i++;
                            PDStatusUpdate = $"{i}. {deviceVidPid.SerialNumber}";
                        }                          
                    }
                    MessageBoxResult boxResult=MessageBox.Show("Please check the connected loopback devices \nClick ok continue", "INFORMATION", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                    if(boxResult==MessageBoxResult.Cancel)
                    {
                        returnValue= false;
                    }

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

                        // Here the serial is added only when neither earlier pass ran.
                        if (!isVBSUEn && !isVCONNEn)
                        {
                            statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                            PDStatusUpdate = "Tester Card Details" + statusMain;
                            Add(item, statusMain);
                        }
                        returnValue = CheckLoopBack(item,0,cableName);
                    }                    
                }
                // Set on the normal path too, so a Stop that arrives near the end is still
                // released.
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
        /// Stop the verification
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // The confirm flag is cleared before the stop flag is set, so a confirm left over from
            // an earlier run cannot release the wait below at once.
            stopVerificationConfirm = false;
            stopVerification = true;
            // Spins until the running sequence sees stopVerification and sets
            // stopVerificationConfirm. That only happens on another thread, so Start and Stop must
            // run on different threads.
            while (true)
            {
                if (stopVerificationConfirm)
                {
                    stopVerificationConfirm = false;
                    stopVerification = false;
                    break;
                }
            }
            return true;
        }

        public bool MaxLoad(List<PortID> portID, int minutes, string unitSerialNumber)
        {
            try
            {
                // Durations under one minute are refused before anything is sent to the hardware.
                if (minutes < 1)
                {
                    PDStatusUpdate = "Assign time more than a minutes";
                    return false;
                }
                statusWriteFile = "";
                string statusMain = "";
                // A stop that is already pending skips the load phase and goes straight to
                // resetting the ports.
                if (!stopMaxLoad)
                {
                    storeCSVFormate = new List<StoreCSVFormate>();
                    PDStatusUpdate = "----------------------------------------------------------------\n";
                    statusMain = BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber();
                    PDStatusUpdate = "Tester details - \n" + statusMain + "\n";
                    Add(PortID.PortA, statusMain);
                    Add(PortID.PortA, "\n");

                    foreach (var item in portID)
                    {
                        statusMain = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item);
                        Add(item, statusMain);
                    }

                    double voltage = 0;
                    double current = 0;

                    if (!InitializeMaxLoad(portID, ref voltage, ref current))
                        return false;

                    DateTime a = DateTime.Now;
                    DateTime readTime = DateTime.Now;
                    while (true)
                    {
                        TimeSpan time = DateTime.Now - a;
                        // TimeSpan.Seconds is the whole-second part, so a sample is taken once it
                        // reads 11, about every 11 seconds. readTime is reset after each sample,
                        // so the 60-second wrap of Seconds is never reached.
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
                                    // Status values are in mV and mA. Without a status for the
                                    // port, 0 V and 0 A are logged.
                                    measuredVoltage = systemStatus.VBUS_Voltage / 1000.0;
                                    measuredCurrent = systemStatus.VBUS_Current / 1000.0;
                                }
                                int maxTemp = readLedStatus.TemperatureValues.MaxTemperature;
                                // The "#.####" format drops the leading zero, so 0.5 minutes
                                // prints as ".5".
                                string remainingTime = (minutes - (time.TotalMinutes)).ToString("#.####");
                                string status = "Remaining Time " + remainingTime + " min" + $"\nTemperature {maxTemp}" + $"\nVBUS Voltage {measuredVoltage}" + $"\nVBUS Current {measuredCurrent}";
                                PDStatusUpdate = status + "\n";
                                string pass = "FALSE";
                                // A sample passes only when voltage is strictly within ±5% and
                                // current is within ±5% of the values set by InitializeMaxLoad. A
                                // FALSE row does not stop the test.
                                if (VoltageVerify(voltage, measuredVoltage) && CurrentVerify(current, measuredCurrent))
                                    pass = "PASS";

                                statusMain = $"{DateTime.Now},{maxTemp},{measuredVoltage},{measuredCurrent},{pass}";
                                Add(item1, statusMain);
                            }
                            readTime = DateTime.Now;
                        }
                        if (time.TotalMinutes > minutes || stopMaxLoad)
                            break;
                    }
                }

                // Runs even when a stop came in before the load phase started, so every port is
                // returned to its default request with the load off.
                foreach (var item in portID)
                {
                    BrivatraVPdApiLib.Instance.SetDefaultRequest(item, SystemDetails.SelectedUSBSerialNumber);
                    BrivatraVPdApiLib.Instance.EloadOff(item, SystemDetails.SelectedUSBSerialNumber);
                }
                // The confirm flag is set before the report is written, so StopMaxLoad returns
                // while WriteToFile is still running.
                stopMaxLoadConfirm = true;
                WriteToFile(unitSerialNumber, "LoadTest", portID);

            }
            catch (Exception ex)
            {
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
                statusWriteFile = "";
                storeCSVFormate = new List<StoreCSVFormate>();
                PDStatusUpdate = "Primary testing running";
                PDStatusUpdate = "Initial Checking in progress";
                BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(out int ledSerialNumber, out int testerRevision, out int basePlaneRevision, SystemDetails.SelectedUSBSerialNumber);
                Initialize(unitSerialNumber, softwareVersion, ledSerialNumber.ToString(), basePlaneRevision.ToString());
                foreach (var item in portList)
                {
                    Add(item, "\n");
                    // The stop flag is checked between steps. Breaking out still writes the report
                    // for the ports done so far.
                    if (stopPrimaryTest)
                    {
                        PDStatusUpdate = "Stopping the sequence";
                        break;
                    }
                    BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(item, out int fmc, out int boardRevision);

                    // Rows are added in a fixed order for each port: port name, card number, LED,
                    // firmware, PD contract.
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
                // Set before the report is written, so StopPrimaryTesting can return before the
                // file exists.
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

        public bool StopMaxLoad()
        {
            // As in Stop, the confirm flag is cleared before the stop flag is set, and the wait
            // ends only when MaxLoad sets it.
            stopMaxLoadConfirm = false;
            stopMaxLoad = true;

            while (true)
            {
                if (stopMaxLoadConfirm)
                {
                    stopMaxLoadConfirm = false;
                    stopMaxLoad = false;
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Stop Primary Testing
        /// </summary>
        /// <returns></returns>
        public bool StopPrimaryTesting()
        {
            // As in Stop, this blocks until PrimaryTesting sets the confirm flag from its own
            // thread.
            stopPrimaryTest = true;
            stopPrimaryTestConfirm = false;
            while (true)
            {
                if (stopPrimaryTestConfirm)
                {
                    stopPrimaryTestConfirm = false;
                    stopPrimaryTest = false;
                    break;
                }
            }
            return true;
        }

        private bool VbusPDVerification(PortID port, int delay=1000)
        {
            PDStatusUpdate = "----------------------------------------------------------------\n";
            PDStatusUpdate = "PDO Test running in " + port.ToString();
            SourceCapabilities sourceCapabilities = BrivatraVPdApiLib.Instance.SourceCapabilities(port, out string dutMsg, SystemDetails.SelectedUSBSerialNumber);
            PDStatusUpdate = "DUT Capabilities -\n" + dutMsg;
            if (sourceCapabilities == null)
            {
                PDStatusUpdate = "Couldn't get the source capabilities";
                return false;
            }

            if (sourceCapabilities.PDOlist.Count == 0)
            {
                PDStatusUpdate = "Please connect the DUT";
                ViewModelHelper.Notifier.ShowError("PD Verification canceled");
                Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                return false;
            }
                
            string header = $"PDO Index, Set Voltage,Measured Voltage,Measured Current,Pass/Fail,Measured Voltage,Measured Current,Pass/Fail";
            Add(port, $"\n {port} \n{dutMsg}");
            Add(port, header);

            // PDO types other than fixed and APDO add no row. They still get the load reset at the
            // end of the iteration.
            foreach (var x in sourceCapabilities.PDOlist)
            {
                outputValue = "";
                if (stopVerification)
                {
                    BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedUSBSerialNumber);
                    HelperModule.Sleep(delayTemp);
                    // On a stop the port is put back on the first advertised PDO, the same state
                    // it is left in after a full pass.
                    BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)sourceCapabilities.PDOlist[0].PDO_Index, sourceCapabilities.PDOlist[0].Current, sourceCapabilities.PDOlist[0].Current, SystemDetails.SelectedUSBSerialNumber);
                    PDStatusUpdate = "----------------------------------------------------------------";
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                    return false;
                }
                HelperModule.Sleep(delayTemp);
                if (x.PdoType == PDOSupplyType.FixedSupply)
                {
                    PDStatusUpdate = "\nTest PDO -" + ((PDOIndex)x.PDO_Index).ToString() + " Min Current - 0 A , Max Current - " + x.Current + " A, Volatge - " + x.Voltage + " V\n";
                    // The PDO current is given as both the operating and the maximum current.
                    BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)x.PDO_Index, x.Current, x.Current, SystemDetails.SelectedUSBSerialNumber);
                    outputValue = $"{x.PDO_Index},{x.Voltage},";
                    HelperModule.Sleep(delayTemp);
                    PDStatusUpdate = "Set Current  - 0 A";
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);
                    HelperModule.Sleep(delayTemp);
                    Verify_Voltage_Current(port, x.Voltage, 0, VbusVconnSelection.Both);
                    AddPassOrFail();
                    // Each fixed PDO is measured with no load and then at its full advertised
                    // current. Both results go into one CSV row.
                    PDStatusUpdate = "\nSet Current  - " + x.Current + " A";
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(x.Current, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, x.Voltage, x.Current, VbusVconnSelection.Both);
                    AddPassOrFail();
                    Add(port, outputValue);
                }
                else if (x.PdoType == PDOSupplyType.IntelligentAbleSupplyAPDO)
                {
                    HelperModule.Sleep(delayAPDO);
                    // Each APDO gives two rows, one at its maximum voltage and one at its minimum
                    // voltage. Each row has a no-load reading and a reading at the advertised
                    // current minus 0.5 A. For example, a 5 A APDO is loaded to 4.5 A.
                    PDStatusUpdate = "\nTest APDO -" + ((PDOIndex)x.PDO_Index).ToString() + " Min Current - 0 A, Max Current - " + x.Current + " A , Max Voltage - " + x.Voltage + " V\n";
                    BrivatraVPdApiLib.Instance.RequestAPDO(port, (PDOIndex)x.PDO_Index, x.Current, x.Voltage, SystemDetails.SelectedUSBSerialNumber);
                    outputValue = $"{x.PDO_Index},{x.Voltage},";
                    HelperModule.Sleep(delayAPDO);
                    PDStatusUpdate = "\nSet Current  - 0 A";
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, x.Voltage, 0, VbusVconnSelection.Both);
                    AddPassOrFail();
                    PDStatusUpdate = "\nSet Current  - " + (x.Current - 0.5) + " A";
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(x.Current - 0.5, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, x.Voltage, x.Current - 0.5, VbusVconnSelection.Both);
                    AddPassOrFail();
                    Add(port, outputValue);

                    // The load is cleared before the APDO is requested again at its minimum
                    // voltage.
                    PDStatusUpdate = "\nSet Current  - 0 A";
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);
                    HelperModule.Sleep(delayAPDO);
                    PDStatusUpdate = "\nTest APDO -" + ((PDOIndex)x.PDO_Index).ToString() + " Min Current - 0A, Max Current - " + x.Current + " A, Min Voltage - " + x.MinVoltage + " V\n";
                    BrivatraVPdApiLib.Instance.RequestAPDO(port, (PDOIndex)x.PDO_Index, x.Current, x.MinVoltage, SystemDetails.SelectedUSBSerialNumber);
                    outputValue = $"{x.PDO_Index},{x.MinVoltage},";
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, x.MinVoltage, 0, VbusVconnSelection.Both);
                    AddPassOrFail();

                    HelperModule.Sleep(delayAPDO);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(x.Current - 0.5, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);
                    PDStatusUpdate = "\nSet Current  - " + (x.Current - 0.5) + " A";
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, x.MinVoltage, x.Current - 0.5, VbusVconnSelection.Both);
                    AddPassOrFail();
                    Add(port, outputValue);
                }

                HelperModule.Sleep(delayTemp);
                BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber);

            }
            BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedUSBSerialNumber);
            HelperModule.Sleep(delayAPDO);
            // After all PDOs, the load is switched off and the port goes back to the first PDO in
            // the list.
            BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)sourceCapabilities.PDOlist[0].PDO_Index, sourceCapabilities.PDOlist[0].Current, sourceCapabilities.PDOlist[0].Current, SystemDetails.SelectedUSBSerialNumber);
            PDStatusUpdate = "----------------------------------------------------------------";
            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
            return true;
        }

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
                // line, reattach, then sweep the VCONN load. CCline.None is skipped.
                if (cableType == CableType.Passive)
                {
                    
                    foreach (var x in Enum.GetValues(typeof(CCline)))
                    {
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedUSBSerialNumber);
                            HelperModule.Sleep(delayTemp);
                            PDStatusUpdate = "----------------------------------------------------------------";
                            stopVerificationConfirm = true;
                            Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                            return false;
                        }
                        if ((CCline)x == CCline.None)
                            continue;
                        HelperModule.Sleep(delayAPDO);
                        BrivatraVPdApiLib.Instance.Detach(port, SystemDetails.SelectedUSBSerialNumber);
                        HelperModule.Sleep(delayAPDO);
                        PDStatusUpdate = "Detach";

                        if ((CCline)x == CCline.CC1)
                        {
                            BrivatraVPdApiLib.Instance.RaSelection(port, Ra_Selection.Cc1, SystemDetails.SelectedUSBSerialNumber);
                            PDStatusUpdate = "Assert Ra on cc1 ";
                        }
                        else if ((CCline)x == CCline.CC2)
                        {
                            BrivatraVPdApiLib.Instance.RaSelection(port, Ra_Selection.Cc2, SystemDetails.SelectedUSBSerialNumber);
                            PDStatusUpdate = "Assert Ra on cc2 ";
                        }
                        HelperModule.Sleep(delayTemp);
                        BrivatraVPdApiLib.Instance.Attach(port, SystemDetails.SelectedUSBSerialNumber);
                        PDStatusUpdate = "Attach";
                        HelperModule.Sleep(delayAPDO);
                        VConn(port, (CCline)x, VbusVconnSelection.AllVconn, delay,cableType,minValue,maxValue);
                    }
                }
                else if (cableType == CableType.Active)
                {
                    // For an active cable, only the CC line reported in the negotiated contract is
                    // tested.
                    BrivatraVPdApiLib.Instance.Attach(port, SystemDetails.SelectedUSBSerialNumber);
                    PDC_Status pDC_Status = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(port, SystemDetails.SelectedUSBSerialNumber);
                    VConn(port, pDC_Status.ActiveCcLine, VbusVconnSelection.AllVconn, delay, cableType, minValue, maxValue);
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
        /// minValue and maxValue are in mA and are turned into amps here.
        /// </summary>
        private void VConn(PortID port, CCline cCline, VbusVconnSelection vbusVconnSelection, int delay, CableType cableType, int minValue=250, int maxValue=500)
        {
            double minCurrent = minValue / 1000.0;
            double maxCurrent = maxValue / 1000.0;

            // Load1 goes with CC1 and Load2 with CC2. Any other line leaves the switch as it was.
            if (cCline == CCline.CC1)
                BrivatraVPdApiLib.Instance.VCONNLoadSwitch(port, VCONN_Load_Switch.Load1, SystemDetails.SelectedUSBSerialNumber);
            else if (cCline == CCline.CC2)
                BrivatraVPdApiLib.Instance.VCONNLoadSwitch(port, VCONN_Load_Switch.Load2, SystemDetails.SelectedUSBSerialNumber);
            PDStatusUpdate=("---------------------------------------------");
            // Steps run from minCurrent to maxCurrent in steps of minCurrent, so the defaults of
            // 250 and 500 give loads of 0.25 A and 0.5 A. The sum is kept in a double, so a last
            // step equal to maxCurrent can be skipped: with 100 and 300, three additions give just
            // over 0.3 and the 0.3 A step never runs.
            for (double i = minCurrent; i <= maxCurrent; i += minCurrent)
            {
                if (stopVerification)
                {
                    BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedUSBSerialNumber);
                    PDStatusUpdate = "----------------------------------------------------------------";
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                    return;
                }
                double vconn = BrivatraVPdApiLib.Instance.GetVconnVoltage(port, SystemDetails.SelectedUSBSerialNumber) / 1000.0;
                PDStatusUpdate = ("VCONN Voltage - " + vconn + " V ");
                outputValue = $"{cableType},{cCline},{vconn},";
                // At or below 3.0 V the sweep stops, and the row started for this step is not
                // added to the CSV.
                if (vconn > 3.0)
                {
                    BrivatraVPdApiLib.Instance.SetVCONNCurrent_Internal(i, SystemDetails.SelectedUSBSerialNumber, port, VconnEload.Enabled, cCline, VCONNModeConfig.Internal, EloadChannels.ALL);
                    HelperModule.Sleep(delay);
                    CurrentVerify(port, i, 0, vbusVconnSelection);
                    AddPassOrFail(true);
                }
                else
                {
                    PDStatusUpdate = ("DUT is not providing VCONN voltage");
                    break;
                }
                Add(port, outputValue);
            }
            BrivatraVPdApiLib.Instance.EloadOff(port, SystemDetails.SelectedUSBSerialNumber);
            HelperModule.Sleep(delay);
            PDStatusUpdate = ("---------------------------------------------");
            // The port is reattached after the load is removed, so the next CC line or port starts
            // from an attached state.
            BrivatraVPdApiLib.Instance.Attach(port, SystemDetails.SelectedUSBSerialNumber);
        }

        private void VoltageVerify(double appliedVoltage, int readVoltage_mA)
        {
            double readVoltage = readVoltage_mA / 1000.0;
            // The pass band is ±5% with strict bounds: 20 V passes only between 19 V and 21 V, and
            // exactly 19 V fails. The result goes into verifyVoltage for AddPassOrFail.
            double maxVolt = appliedVoltage + (appliedVoltage * .05);
            double minVolt = appliedVoltage - (appliedVoltage * .05);
            string voltage = ("Measurered Voltage - " + readVoltage + " V ");
            if (readVoltage > minVolt && readVoltage < maxVolt)
            {
                PDStatusUpdate = (voltage + " - Pass" );
                verifyVoltage = true;
            }
            else
            {
                PDStatusUpdate = (voltage + " - Fail");
                verifyVoltage = false;
            }
        }
        private bool VoltageVerify(double appliedVoltage, double readVoltage)
        {
            double maxVolt = appliedVoltage + (appliedVoltage * .05);
            double minVolt = appliedVoltage - (appliedVoltage * .05);
            string voltage = ("Measurered Voltage - " + readVoltage + " V ");
            if (readVoltage > minVolt && readVoltage < maxVolt)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void CurrentVerify(PortID port, double appliedCurrent, int readCurrent_mA, VbusVconnSelection vbusVconnSelection)
        {
            double readCurrent = readCurrent_mA / 1000.0;
            // For VCONN the readCurrent_mA argument is replaced by a fresh VCONN reading, which is
            // also appended to the row. For VBUS, Verify_Voltage_Current has already written the
            // current.
            if (vbusVconnSelection == VbusVconnSelection.AllVconn)
            {
                readCurrent = BrivatraVPdApiLib.Instance.GetVconnCurrent(port, SystemDetails.SelectedUSBSerialNumber) / 1000.0;
                outputValue += $"{readCurrent},";
            }

            double maxcurrent = appliedCurrent + (appliedCurrent * .05);
            double mincurrent = appliedCurrent - (appliedCurrent * .05);
            string current = ("Measured Current - " + readCurrent + " A ");
            // An applied current of 0 always passes, because a band of ±0 cannot be met strictly.
            // For example, 3 A passes between 2.85 A and 3.15 A.
            if ((readCurrent > mincurrent && readCurrent < maxcurrent)||appliedCurrent==0)
            {
                PDStatusUpdate = (current + " - Pass");
                verifyCurrent = true;
            }
            else
            {
                PDStatusUpdate = (current + " - Fail");
                verifyCurrent = false;
            }
        }

        private bool CurrentVerify(double appliedCurrent, double readCurrent)
        {
            double maxcurrent = appliedCurrent + (appliedCurrent * .05);
            double mincurrent = appliedCurrent - (appliedCurrent * .05);
            string current = ("Measured Current - " + readCurrent + " A ");
            if ((readCurrent > mincurrent && readCurrent < maxcurrent) || appliedCurrent == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void Verify_Voltage_Current(PortID port, double appliedVoltage, double appliedCurrent, VbusVconnSelection vbusVconnSelection)
        {
            BrivatraVPdApiLib.Instance.Get_VBUS_Voltage_Current(port, out int readVolatge, out int readCurrent, SystemDetails.SelectedUSBSerialNumber);
            // Readings arrive in mV and mA and are written in V and A. With the index and set
            // voltage added earlier, two calls plus AddPassOrFail fill one row of the header set
            // in VbusPDVerification.
            outputValue += $"{readVolatge / 1000.0}, {readCurrent / 1000.0},";
            VoltageVerify(appliedVoltage, readVolatge);
            CurrentVerify(port, appliedCurrent, readCurrent, vbusVconnSelection);
        }

        /// <summary>
        /// Returns false on an empty or null list, or on the first port whose request, load setting
        /// or capability read fails.
        /// </summary>
        private bool InitializeMaxLoad(List<PortID> portID, ref double voltage, ref double current)
        {
            if (portID == null || portID.Count == 0)
                return false;
            //PD Contract
            current = 0;
            voltage = 0;
            // voltage and current are overwritten for each port, so afterwards they hold the last
            // port's PDO. MaxLoad checks every port against those values.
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
                    if (BrivatraVPdApiLib.Instance.RequestPDO(item, (PDOIndex)maxPower.PDO_Index, maxPower.Current, maxPower.Current, SystemDetails.SelectedUSBSerialNumber) == 0)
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
                    if (BrivatraVPdApiLib.Instance.SetVbusCurrent(maxPower.Current, item, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber) == 0)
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
                status = "Time,Max Temperature,VBUS Voltage, VBUS Current,PASS/FAIL";
                Add(item, status);
            }
            return true;
        }

        private PDO_Decoder.PDO GetMaxPowerPDO(PortID portID)
        {
            // Source capabilities are read only after a successful attach, which the library
            // reports by returning 0.
            if (BrivatraVPdApiLib.Instance.Attach(portID, SystemDetails.SelectedUSBSerialNumber) == 0)
            {
                SourceCapabilities sourceCapabilities = BrivatraVPdApiLib.Instance.SourceCapabilities(portID, SystemDetails.SelectedUSBSerialNumber);
                if (sourceCapabilities != null)
                {
                    Dictionary<PDO_Decoder.PDO, double> getMaxPower = new Dictionary<PDO_Decoder.PDO, double>();
                    foreach (var item in sourceCapabilities.PDOlist)
                        getMaxPower.Add(item, (item.Voltage) * ((item.Current)));
                    // Picks the PDO with the largest voltage times current, for example 20 V x 3 A
                    // = 60 W over 15 V x 3 A = 45 W. When several PDOs tie, the first one in the
                    // dictionary's order wins.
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
            return new PDO();
        }

        private bool CheckLoopBack(PortID port, int count, string cableName)
        {
            bool returnValue = false;
            bool isValueFound = false;
            string statusMain = "Port,CableName,TransfersBytes,ReceivedBytes,TransferSpeed,Speed, Pass/Fail";
            Add(port, statusMain);
            foreach (KeyValuePair<string, BRIVATRADeviceList> item in BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList)
            {
                BRIVATRADeviceList deviceVidPid = item.Value;
                if (deviceVidPid.FriendlyName.Contains("LoopBack"))
                {
                    // A loopback device matches a port when its ControllerIndex equals the port's
                    // enum value. Only the first match is tested.
                    if (deviceVidPid.ControllerIndex == (int)port)
                    {
                        isValueFound = true;
                        BrivatraVPdApiLib.Instance.SelectLoopBackController(deviceVidPid.USBSerialNumber);                     
                        // The controller is selected before the transfer so the test runs on this
                        // device.
                        LoopBackReturnStatus progress = loopBackTesting.Start(deviceVidPid, cableName);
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
        /// Add key value to list
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void Add(PortID key, string value)
        {
            // Rows added before the first run creates the list are dropped.
            if (storeCSVFormate != null)
            {
                storeCSVFormate.Add(new StoreCSVFormate { Key = key, Value = value });
            }
        }

        /// <summary>
        /// Add pass or fail
        /// </summary>
        /// <param name="isVCOON"></param>
        private void AddPassOrFail(bool isVCOON=false)
        {
            if(!isVCOON)
            {
                // Reads the flags left by the most recent verify call, so this must follow
                // Verify_Voltage_Current or CurrentVerify for the same step.
                if (verifyVoltage && verifyCurrent)
                    outputValue += $"pass,";
                else
                    outputValue += $"fail,";
            }
            else
            {
                // VCONN rows are judged on current only. The voltage was compared only against the
                // 3.0 V threshold in VConn.
                if (verifyCurrent)
                    outputValue += $"pass,";
                else
                    outputValue += $"fail,";
            }
        }

        /// <summary>
        /// Write all the initial details
        /// </summary>
        /// <param name="unitSerialNumber"></param>
        /// <param name="softwareVersion"></param>
        /// <param name="ccSerialNUmber"></param>
        /// <param name="bpSerialNUmber"></param>
        private void Initialize(string unitSerialNumber, string softwareVersion, string ccSerialNUmber, string bpSerialNUmber)
        {
            try
            {
                Add(PortID.PortA, "V-UP Serial No. ," + unitSerialNumber);
                Add(PortID.PortA, "Control Card SL No. :, " + ccSerialNUmber);
                Add(PortID.PortA, "Back Plane SL No. : ," + bpSerialNUmber);
                Add(PortID.PortA, "BRIVATRA-V-UP Production software version: : ," + softwareVersion);
                Add(PortID.PortA, "BRIVATRA-V-UP API Test Software Version: ," + softwareVersion);
            }
            catch (Exception ex)
            {
                HelperModule.Debug(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        ///  Led Check
        /// </summary>
        /// <param name="ledSystemStatusList"></param>
        /// <param name="port"></param>
        private void CheckPowerLed(LEDSystemStatus ledSystemStatusList, PortID port)
        {
            string statusMain = $"Tester Cards Booting Verification,";

            ledSystemStatusList.SystemStatusList.TryGetValue(port, out SystemStatus systemStatus);

            string status;
            // Only a green power LED counts as booted.
            if (systemStatus.Power == LED_Color.Green)
            {
                statusMain += "True,";
                status = "True";
            }
            else
            {
                statusMain += "False,";
                status = "False";
            }
            PDStatusUpdate = $"{systemStatus.Port} - LED Status check -{status}";
            Add(port, statusMain);
        }

        /// <summary>
        /// Firmware check
        /// </summary>
        /// <param name="port"></param>
        private void FirmwareCheck(PortID port)
        {
            string statusMain = "FW version check,";
            string controlCard = BrivatraVPdApiLib.Instance.Get_ControlCard_Firmware_Version();
            string testerCard = BrivatraVPdApiLib.Instance.Get_TesterCard_Firmware_Version(port);
            string pd_Controller = BrivatraVPdApiLib.Instance.Get_PD_Controller_Firmware_Version(port);
            string eLoad = BrivatraVPdApiLib.Instance.Get_Eload_Firmware_Version(port);
            statusMain += "CC-" + controlCard;
            // Versions must match the expected strings exactly. All four results go into one CSV
            // cell, separated by "/".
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


            string status = "\nControlcard - " + controlCard + " \nTester card - " + testerCard + " \nPD controller - " + pd_Controller +
                "\nEload - " + eLoad;
            PDStatusUpdate = $"\n{port} {status}";
            Add(port, statusMain);
        }

        /// <summary>
        /// PD contract test
        /// </summary>
        /// <param name="portID"></param>
        private void CheckPDC(PortID portID)
        {
            string statusMain = $"PD Contract Verification Test,";
            // The port is detached and reattached so the contract is negotiated afresh, with waits
            // for it to settle.
            if (BrivatraVPdApiLib.Instance.Detach(portID, SystemDetails.SelectedUSBSerialNumber) == 0)
            {
                HelperModule.Sleep(delayTemp);
                PDStatusUpdate = "\n" + portID.ToString();
                PDStatusUpdate = "Detach success";
                HelperModule.Sleep(delayTemp);
                if (BrivatraVPdApiLib.Instance.Attach(portID, SystemDetails.SelectedUSBSerialNumber) == 0)
                {
                    PDStatusUpdate = "Attach success";
                    HelperModule.Sleep(delayAPDO);
                    PDC_Status pDC_Status = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(portID, SystemDetails.SelectedUSBSerialNumber);
                    if (pDC_Status.Pdcstatus == PDContractNegotation.PDConstractSuccess)
                    {                        
                        PDStatusUpdate = $"{portID} -  PD contract success";
                        // PDO 1 is requested with the current from the negotiated contract.
                        if (BrivatraVPdApiLib.Instance.RequestPDO(portID, PDOIndex.Pdo1,
                            pDC_Status.RequestedCurrentOrPower, pDC_Status.RequestedCurrentOrPower, SystemDetails.SelectedUSBSerialNumber) == 0)
                        {
                            PDStatusUpdate = $"{portID} -  Request PDO success";
                            // The test loads 1 A. GetVbusCurrent is in mA, so a reading passes
                            // only strictly between 950 and 1050.
                            if (BrivatraVPdApiLib.Instance.SetVbusCurrent(1, portID, VbusEload.Enabled, VBUSModeConfig.Internal, SystemDetails.SelectedUSBSerialNumber) == 0)
                            {
                                HelperModule.Sleep(delayTemp);
                                int current = BrivatraVPdApiLib.Instance.GetVbusCurrent(portID, SystemDetails.SelectedUSBSerialNumber);
                                int expectedCurrent = 1000;
                                if (current < (expectedCurrent + (expectedCurrent * 0.05)) && current > (expectedCurrent - (expectedCurrent * 0.05)))
                                {
                                    // The contract status is written only when the current check
                                    // passes. Otherwise the CSV cell after the label stays empty.
                                    statusMain += pDC_Status.Pdcstatus.ToString()+",";
                                    PDStatusUpdate = $"{portID} - {pDC_Status} \nCurrent {current / 1000.0} A";
                                }
                                else
                                {
                                    PDStatusUpdate = portID.ToString() + " Current Value invalid - " + current + "A";
                                }
                                // The load is switched off only on the branch where it was
                                // switched on.
                                BrivatraVPdApiLib.Instance.EloadOff(portID, SystemDetails.SelectedUSBSerialNumber);
                            }
                        }
                    }
                    else
                    {
                        statusMain += pDC_Status.ToString() + ",";
                        PDStatusUpdate = pDC_Status.ToString();
                    }
                }
                else
                {
                    PDStatusUpdate = "Attach failed";
                }
            }
            else
            {
                PDStatusUpdate = "Detach failed";
            }
            Add(portID, statusMain);
        }

        /// <summary>
        /// Write all verification into file
        /// </summary>
        /// <param name="unitSerialNumber"></param>
        /// <param name="testCaseName"></param>
        /// <param name="portID"></param>
        private void WriteToFile(string unitSerialNumber, string testCaseName, List<PortID> portID = null)
        {
            try
            {
                BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(out int ledId, out int testerRev, out int basePlaneRev, SystemDetails.SelectedUSBSerialNumber);
                // Date separators, colons and spaces are replaced so the culture-formatted time
                // can be used in a folder and file name.
                string dateStr = DateTime.Now.ToString().Replace("/", "_").Replace(":", "_").Replace(" ", "_");
                string file_name = $"{testCaseName}_{unitSerialNumber}_Report_SlNo_{ledId}_RevNo_{testerRev}_BpNo_{basePlaneRev}_{dateStr}";

                // Each run gets its own folder named after the report. The text and CSV files are
                // written inside it.
                string directory = @"C:\BRIVATRA\BRIVATRA-VSeries\Reports\" + file_name;
                if (!System.IO.Directory.Exists(directory))
                    System.IO.Directory.CreateDirectory(directory);
                file_name += ".txt";
                File.WriteAllText(Path.Combine(directory, file_name), statusWriteFile);
                WriteToCsv(directory, file_name, portID);
                // Opens the reports root folder in the shell once the files are written.
                System.Diagnostics.Process.Start(@"C:\BRIVATRA\BRIVATRA-VSeries\Reports\");
            }
            catch (Exception ex)
            {
                HelperModule.Debug(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// writr all verification details to csv file
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="fileName"></param>
        /// <param name="portID"></param>
        private void WriteToCsv(string directory, string fileName, List<PortID> portID = null)
        {
            if (portID != null)
            {
                string filepath = Path.Combine(directory, fileName.Replace(".txt", ".csv"));

                // The writer is closed at the end of the using block, before the file is encrypted
                // in place.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filepath))
                {
                    if (storeCSVFormate != null || storeCSVFormate.Count > 0)
                    {
                        // Rows are grouped by PortID in enum order. Within each port they keep the
                        // order in which they were added.
                        foreach (var item in Enum.GetValues(typeof(PortID)))
                        {
                            foreach (StoreCSVFormate outputt in storeCSVFormate)
                            {
                                if (outputt.Key == (PortID)item)
                                    sw.WriteLine(outputt.Value);
                            }
                        }
                        sw.WriteLine("\n");
                    }
                }
                VseriesCalLibrary.LibraryModules.ResultFile resultFile = new VseriesCalLibrary.LibraryModules.ResultFile();
                // Encrypts the finished CSV file in place.
                resultFile.Encrypt(filepath, "RESULT_FILE_KEY_PLACEHOLDER");
            }
        }
    }
}
