/*
 * Runs USB Power Delivery production tests on a tester controller that is reached by IP address.
 * The tests are PDO and APDO sweeps on VBUS in sink or source mode, VCONN current sweeps,
 * loop-back transfers, a timed maximum-load soak, and a primary check of LEDs, firmware, contracts
 * and ping. Each public entry point stores the port and address in fields, creates fresh CSV-row
 * and status-log lists, and drives the hardware through the API singleton. It then ends in
 * WriteToFile, which writes the rows grouped by port to a CSV file and the status log to a text
 * file. Measurement helpers share outputValue, verifyVoltage and verifyCurrent, so a row is built
 * by a verify call, then AddPassOrFail, then Add. Stopping is cooperative: a Stop method raises a
 * volatile flag and spins until the running test sets the matching confirm flag.
 */
using System;
using System.Linq;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.LibraryModules;
using VseriesControllerLibrary_V1;
using Application = System.Windows.Application;
using System.Collections.Generic;

namespace VseriesCalLibrary.Calib
{
    public partial class PDVerification
    {
        #region Variables

        /// <summary>
        /// Raised by Stop and polled between steps of Start, FinalTesting and the VBUS and VCONN
        /// sweeps. It is volatile so that a write made by the thread calling Stop is seen by the
        /// polling on the test thread.
        /// </summary>
        private volatile bool stopVerification = false;
        /// <summary>
        /// Polled once per pass of the RunMaxLoad soak loop and raised by StopMaxLoad.
        /// </summary>
        private volatile bool stopMaxLoad = false;
        /// <summary>
        /// Checked between the steps of PrimaryTesting and raised by StopPrimaryTesting.
        /// </summary>
        private volatile bool stopPrimaryTest = false;
        /// <summary>
        /// Confirm flags are set by the running test when it stops, ends or fails. Each Stop method
        /// waits for its confirm flag to turn true and then clears both its flags, so the next run
        /// starts unstopped.
        /// </summary>
        private volatile bool stopVerificationConfirm = false;
        private volatile bool stopPrimaryTestConfirm = false;
        private volatile bool stopMaxLoadConfirm = false;
        /// <summary>
        /// The CSV row being built. The sweeps reset it at the start of each row,
        /// Verify_Voltage_Current, CurrentVerify and AddPassOrFail append comma-terminated cells,
        /// and Add then stores the finished string.
        /// </summary>
        private string outputValue = "";

        /// <summary>
        /// Results of the latest logging VoltageVerify and CurrentVerify calls. AddPassOrFail reads
        /// them to write the pass or fail cell, so it must run right after the verify it reports
        /// on.
        /// </summary>
        private bool verifyVoltage = false;
        private bool verifyCurrent = false;

        /// <summary>
        /// Longer wait passed to HelperModule.Sleep around APDO requests and load changes, and
        /// after an attach before the contract status is read.
        /// </summary>
        private const int delayAPDO = 2000;
        /// <summary>
        /// Shorter wait used between most steps. It is also forwarded as the delay argument of
        /// HelperModule.AddStatusUpdate.
        /// </summary>
        private const int delayTemp = 1000;
        /// <summary>
        /// Created once in the constructor and reused by every CheckLoopBack call.
        /// </summary>
        private readonly LoopBackTesting loopBackTesting;
        /// <summary>
        /// Address and port of the tester under test. Every public entry point overwrites them, and
        /// most helpers read these fields instead of taking parameters, so only one test may run on
        /// an instance at a time.
        /// </summary>
        string ipAddress = "";
        PortID portID = 0;
        /// <summary>
        /// Status messages mirrored by AddStatusUpdate for the text report. AddStatusUpdate appends
        /// without a null check, so each entry point creates this list before it logs anything.
        /// </summary>
        List<string> statusWriteFile;
        /// <summary>
        /// CSV rows tagged with a PortID, which WriteToCsv later groups by port. Add silently drops
        /// rows while this is null.
        /// </summary>
        List<StoreCSVFormate> storeCSVFormate;
        #endregion

        #region Class
        public PDVerification()
        {
            loopBackTesting = new LoopBackTesting();
        }        
        /// <summary>
        /// Runs a single VBUS sink PDO sweep or a single VCONN sweep on the given port, after
        /// checking that a PD contract exists. It returns that sweep's result. A selection other
        /// than VBUS or VCONN leaves the result false, and an exception makes it false and is
        /// passed to HelperModule.Debug.
        /// </summary>
        public bool Start(ControllerDetails portID, VbusVconnSelection vbusVconnSelection, CableType cableType)
        {
            bool ret = false;
            try
            {
                ipAddress = portID.IpAddress;
                this.portID = portID.PortID;
                // Both lists are recreated per run, so rows and status lines from an earlier run
                // on this instance are discarded.
                statusWriteFile = new List<string>();
                storeCSVFormate = new List<StoreCSVFormate>();
                AddStatusUpdate("Tester details  " + BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(ipAddress), ipAddress);
                // Without a contract nothing can be requested, so the run ends here. The confirm
                // flag is still set, so a waiting Stop call can return.
                if (!CheckPDCStatus(this.portID,ipAddress))
                {
                    AddStatusUpdate(" No PD Contract", ipAddress);
                    stopVerificationConfirm = true;
                    return false;
                }
                
                // A stop requested before the sweep switches the e-load off, logs a separator,
                // confirms, and restores the arrow cursor through the UI dispatcher, because the
                // cursor belongs to the UI thread.
                if (stopVerification)
                {
                    BrivatraVPdApiLib.Instance.EloadOff(this.portID , ipAddress);
                    AddStatusUpdate("---------------------------------------------------------------", "");
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                    return false;
                }

                AddStatusUpdate("Tester Card Details " + BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, ipAddress), ipAddress);

                if (vbusVconnSelection == VbusVconnSelection.VBUS) ret = VbusPDVerification(this.portID);
                else if (vbusVconnSelection == VbusVconnSelection.VCONN) ret = VconnPDVerification(this.portID, cableType, ipAddress);
                // The confirm flag is set whatever the result. The report is then written with an
                // empty serial number and test name, so its file name begins with "__Report".
                stopVerificationConfirm = true;
                WriteToFile("", "", new List<PortID> { this.portID });
               
            } 
            catch (Exception e)
            {
                ret = false;
                HelperModule.Debug("PDVerification Start", e);
            }

            return ret;
        }
        /// <summary>
        /// Runs the enabled sections in order: sink PDO, source PDO, VCONN and loop-back. The
        /// return value is true only when every section that ran passed. delay, minValue and maxValue
        /// are used only by the PDO waits and the VCONN sweep, with minValue and maxValue given in
        /// mA.
        /// </summary>
        public bool FinalTesting(ControllerDetails portID, string softwareVersion, CableType cableType, bool isVBSUEn, bool isVBUS_SRC_en, bool isVCONNEn, bool isLoopBackEn, string cableName,int delay = 1000,int minValue = 250,int maxValue =500,string secondIpAddress = "")
        {
            bool ret = false;
            
            try
            {
                ipAddress = portID.IpAddress;
                this.portID = portID.PortID;
                var serialNumber = BrivatraVPdApiLib.Instance.GetSerialNumber(ipAddress);
                statusWriteFile = new List<string>();
                // The control card is read twice. The display string is logged and stored as a
                // header row. The numeric overload supplies the serial and PPS numbers that
                // Initialize writes into the report header.
                string controlCardSerialNUmber = BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(ipAddress);
                BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(out int ccSerialNUmber, out int proto, out int ppas, out int verSionNo, ipAddress);
                AddStatusUpdate("Tester details - \n" + controlCardSerialNUmber, ipAddress);
                storeCSVFormate = new List<StoreCSVFormate>();
                Initialize(serialNumber, softwareVersion, ccSerialNUmber.ToString(), ppas.ToString());
                Add(0, controlCardSerialNUmber);

                #region source pdo sink test

                // Sink section: the tester is switched to sink mode, the port's contract is
                // confirmed, and the device under test's PDOs are swept. A failed mode switch is
                // only logged, and a missing contract is what ends the run.
                if (isVBSUEn)
                {
                    if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink, ipAddress)) AddStatusUpdate("Sink mode set", ipAddress);
                    else AddStatusUpdate("Sink mode failed", ipAddress);

                    // Stored under this port, this row puts a blank line in that port's CSV group
                    // before the section's rows.
                    Add(this.portID, "\n");

                    if (stopVerification)
                    {
                        BrivatraVPdApiLib.Instance.EloadOff(this.portID, ipAddress);
                        AddStatusUpdate("---------------------------------------------------------------", "");
                        Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                        stopVerificationConfirm = true;
                        return false;
                    }

                    if (!CheckPDCStatus(this.portID, ipAddress))
                    {
                        AddStatusUpdate($"No PD Contract on {this.portID}",ipAddress);
                        stopVerificationConfirm = true;
                        return false;
                    }
                    controlCardSerialNUmber = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, ipAddress);
                    AddStatusUpdate("Tester Card Details" + controlCardSerialNUmber, ipAddress);
                    Add(this.portID, controlCardSerialNUmber);
                    // The first enabled section assigns ret directly, and each later section
                    // combines its own result with it.
                    ret = VbusPDVerification(this.portID, delay);
                }
                #endregion

                #region source pdo source test

                // Source section: this tester becomes the source, and the controller at
                // secondIpAddress is initialized and set to sink so that it can load this port.
                // Contracts must then be present on both addresses.
                if (isVBUS_SRC_en)
                {
                    if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Source, ipAddress))
                    {
                        AddStatusUpdate("Source mode set", ipAddress);
                    }
                    else AddStatusUpdate("Source mode failed", ipAddress);

                    // If the second controller fails to initialize, its sink mode is never set,
                    // yet the section still goes on to the contract checks, which will then
                    // decide.
                    if (BrivatraVPdApiLib.Instance.InitilizeController( secondIpAddress))
                    {
                        AddStatusUpdate("Initialize done", secondIpAddress);
                        if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink, secondIpAddress))
                        {
                            AddStatusUpdate("Sink mode set", secondIpAddress);
                        }
                        else AddStatusUpdate("Sink mode failed", secondIpAddress);
                    }

                    Add(this.portID, "\n");

                    if (stopVerification)
                    {
                        BrivatraVPdApiLib.Instance.EloadOff(this.portID, ipAddress);
                        AddStatusUpdate("---------------------------------------------------------------", "");
                        Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                        stopVerificationConfirm = true;
                        return false;
                    }

                    if (!CheckPDCStatus(this.portID, ipAddress))
                    {
                        AddStatusUpdate($"No PD Contract on {this.portID}", ipAddress);
                        stopVerificationConfirm = true;
                        return false;
                    }

                    if (isVBUS_SRC_en)
                    {
                        // The same port number is checked on the second controller, so both sides
                        // must report a PASS contract before the source sweep runs.
                        if (!CheckPDCStatus(this.portID, secondIpAddress))
                        {
                            AddStatusUpdate($"No PD Contract on {this.portID}", secondIpAddress);
                            stopVerificationConfirm = true;
                            return false;
                        }
                    }

                    controlCardSerialNUmber  = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, ipAddress);
                    AddStatusUpdate("Tester Card Details" + controlCardSerialNUmber, ipAddress);
                    Add(this.portID, controlCardSerialNUmber);
                    // A section passes the run only if it passes and every earlier enabled section
                    // passed. Example: the sink section is enabled and failed, so true && (false
                    // || !true) gives false. If the sink section is disabled, ret is still false
                    // but !isVBSUEn is true, so the source result alone decides.
                    ret = VbusPDVerificationSource(this.portID, secondIpAddress, delay) && (ret || !isVBSUEn);
                }
                #endregion

                #region VCONN test
                // The VCONN section runs in sink mode after one delayTemp wait. The tester-card
                // row is added here only when the sink section has not already added it.
                if (isVCONNEn)
                {
                    if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink, ipAddress)) 
                    {
                        AddStatusUpdate("Sink mode set", ipAddress);
                    }
                    else AddStatusUpdate("Sink mode failed",ipAddress);

                    Add(this.portID, "\n");
                    
                    if (stopVerification)
                    {
                        BrivatraVPdApiLib.Instance.EloadOff(this.portID, ipAddress);
                        AddStatusUpdate("----------------------------------------------------------------", "");
                        stopVerificationConfirm = true;
                        Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                        return false;
                    }

                    HelperModule.Sleep(delayTemp);

                    if (!CheckPDCStatus(this.portID, ipAddress)) {
                        AddStatusUpdate("No PD Contract", ipAddress);
                        stopVerificationConfirm = true;
                        return false;
                    }

                    if(!isVBSUEn)
                    {
                        controlCardSerialNUmber = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, ipAddress);
                        AddStatusUpdate("Tester Card Details" + controlCardSerialNUmber, ipAddress);
                        Add(this.portID, controlCardSerialNUmber);
                    }

                    // Same combination rule: an earlier false fails the run only if the sink or
                    // source section was enabled. minValue and maxValue reach VConn in mA, and
                    // delay is the wait after each current step.
                    ret = VconnPDVerification(this.portID, cableType,ipAddress , delay, minValue, maxValue) && (ret || !(isVBSUEn || isVBUS_SRC_en));
                }
                #endregion

                #region Loop -back test

                // The loop-back section runs only if no stop is pending. Every device whose
                // friendly name contains "LoopBack" is numbered in the status log before the
                // operator is asked to confirm.
                if (isLoopBackEn && !stopVerification)
                {
                    if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink, ipAddress)) 
                    {
                        AddStatusUpdate("Sink mode set",ipAddress);
                    }
                    else AddStatusUpdate("Sink mode failed",ipAddress);

                    AddStatusUpdate("\nDetected Loop - back Device list: ", ipAddress);
                    int i =0;
                    foreach (KeyValuePair<string, BRIVATRADeviceList> deviceList in BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList)
                    {
                        BRIVATRADeviceList brivatraDeviceList = deviceList.Value;
                        if (brivatraDeviceList.FriendlyName.Contains("LoopBack"))
                        {
                            i++;
                            AddStatusUpdate($" {i}. {brivatraDeviceList.SerialNumber}", ipAddress);
                        }
                    }

                    // MessageBox.Show blocks this thread until the operator answers. Cancel forces
                    // ret to false and skips CheckLoopBack further down, so the run reports
                    // failure.
                    var message = MessageBox.Show("Please check the connected loop-back devices \nClick OK continue","INFORMATION",MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                    if(message == MessageBoxResult.Cancel)
                    {
                        ret = false;
                    }

                    Add(this.portID, "\n");

                    if (stopVerification)
                    {
                        AddStatusUpdate("---------------------------------------------------------------", "");
                        stopVerificationConfirm = true;
                        Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                        return false;
                    }

                    // The tester-card row is added only when neither the sink flag nor the VCONN
                    // flag is set. The source flag is not part of this condition.
                    if (!isVBSUEn && !isVCONNEn)
                    {
                        controlCardSerialNUmber = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, ipAddress);
                        AddStatusUpdate("Tester Card Details" + controlCardSerialNUmber, ipAddress);
                        Add(this.portID, controlCardSerialNUmber);
                    }
                    
                    // Same rule as the earlier sections. Here every one of the three earlier flags
                    // counts, so any failed enabled section keeps the run false even if the
                    // loop-back passes.
                    if (message != MessageBoxResult.Cancel) ret = CheckLoopBack(this.portID,cableName) && (ret || !(isVBSUEn || isVBUS_SRC_en || isVCONNEn));
                }
                #endregion

                // The report is written under PortID.PD. WriteToCsv only checks that this list is
                // non-null, so every port's rows are written whatever the list holds.
                stopVerificationConfirm = true;
                WriteToFile(serialNumber, "FinalTesting", new List<PortID> { PortID.PD });
            }
            catch (Exception e)
            {
                ret = false;
                HelperModule.Debug("PDVerification Start", e);
            }
           
            return ret;
        }
        /// <summary>
        /// Asks Start or FinalTesting to stop and blocks the caller until that test sets
        /// stopVerificationConfirm. It polls with HelperModule.Sleep(10) and returns true once the
        /// stop is confirmed.
        /// </summary>
        public bool Stop()
        {
            // The confirm flag is cleared before the stop flag is raised, so only a confirmation
            // made after this request ends the wait.
            stopVerificationConfirm = false;
            stopVerification = true;

            while (true)
            {
                if (stopVerificationConfirm)
                {
                    stopVerificationConfirm = false;
                    stopVerification = false;
                    break;
                }
                HelperModule.Sleep(10);
            }
            return true;
        }
        /// <summary>
        /// Chooses the sink or the source soak. The sink soak uses only this tester, so any second
        /// address is dropped and an empty one is passed on.
        /// </summary>
        public bool MaxLoad(ControllerDetails portID, int minutes, bool runSink , string secondIpAddress = "")
        {
            if (runSink)
            {
                return RunMaxLoad(portID, minutes,true ,"");
            }
            else {
                return RunMaxLoad(portID, minutes, false, secondIpAddress);
            }            

        }
        /// <summary>
        /// Same handshake as Stop, but for RunMaxLoad. The soak loop sees the flag within one
        /// 10-unit sleep, then runs its cleanup and report before it confirms.
        /// </summary>
        public bool StopMaxLoad()
        {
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
                HelperModule.Sleep(10);
            }
            return true;
        }
        /// <summary>
        /// The order is header, LED, firmware, PD contract in sink then source mode, then ping. The
        /// stop flag is checked between steps, and the confirm flag is set on success, stop and
        /// exception.
        /// </summary>
        public bool PrimaryTesting(ControllerDetails portID, string softwareVersion)
        {
            try
            {
                // Unlike FinalTesting, this run stores no control-card display row. The header
                // comes only from Initialize and the card rows below.
                this.portID = portID.PortID;
                ipAddress = portID.IpAddress;
                statusWriteFile = new List<string>();
                storeCSVFormate = new List<StoreCSVFormate>();
                var serialNumber = BrivatraVPdApiLib.Instance.GetSerialNumber(ipAddress);
                AddStatusUpdate("Primary testing running", ipAddress);
                AddStatusUpdate("Initial Checking in progress", ipAddress);
                
                // The numeric control-card values supply the serial and PPS numbers for the report
                // header.
                BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(out var ccSerialNUmber, out var proto, out var ppas, out var verSionNo, ipAddress);
                Initialize(serialNumber, softwareVersion, ccSerialNUmber.ToString(), ppas.ToString());
                Add(this.portID, "\n");
                if (stopPrimaryTest)
                {
                    AddStatusUpdate("Stopping the sequence", ipAddress);
                    stopPrimaryTestConfirm = true;
                    return false;
                }

                // The version number read here fills the "F-" cell of the card row; the serial
                // output is not stored.
                BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, out var versionNumber, out var serialNO, ipAddress);
                Add(this.portID, this.portID.ToString());
                Add(this.portID, $"V-DPWR TC100 Card No. : ,F-{versionNumber}");

                // The LED status is read once for the whole tester, and CheckPowerLed picks this
                // port's entry from it.
                CheckPowerLed(BrivatraVPdApiLib.Instance.TesterCard_System_Status(ipAddress), this.portID);
                if (stopPrimaryTest)
                {
                    AddStatusUpdate("Stopping the sequence", ipAddress);
                    stopPrimaryTestConfirm = true;
                    return false;
                }

                AddStatusUpdate("LED Check done", ipAddress);

                FirmwareCheck();
                if (stopPrimaryTest)
                {
                    AddStatusUpdate("Stopping the sequence", ipAddress);
                    stopPrimaryTestConfirm = true;
                    return false;
                }

                AddStatusUpdate("Firmware Check done", ipAddress);

                if (stopPrimaryTest)
                {
                    AddStatusUpdate("Stopping the sequence", ipAddress);
                    stopPrimaryTestConfirm = true;
                    return false;
                }

                // CheckPDC switches the tester to sink and then to source mode, reattaching the
                // port each time. When both switches succeed, the tester is left in source mode.
                CheckPDC(this.portID);
                AddStatusUpdate("PDC check done", ipAddress);

                if (stopPrimaryTest)
                {
                    AddStatusUpdate("Stopping the sequence", ipAddress);
                    stopPrimaryTestConfirm = true;
                    return false;
                }

                AddStatusUpdate("Ping test started", ipAddress);
                // Sends 100 echo requests to the tester's address. The result is ignored, and the
                // rows added under PortID.PD are the only outcome.
                PingHost(100);
                AddStatusUpdate("Ping test done", ipAddress);

                // The confirm flag is set before the report is written, so a waiting
                // StopPrimaryTesting can return while the file is still being produced.
                stopPrimaryTestConfirm = true;

                WriteToFile(serialNumber, "PrimaryTest" , new List<PortID> { this.portID });

            }
            catch (Exception e)
            {
                // An exception also confirms, so a waiting StopPrimaryTesting returns. No report
                // is written on this path.
                stopPrimaryTestConfirm = true;
                AddStatusUpdate("error occurred", ipAddress);
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e);
                return false;
            }

            return true;
        }        
        /// <summary>
        /// Blocks until PrimaryTesting confirms, from its stop branches or when it ends.
        /// </summary>
        public bool StopPrimaryTesting()
        {
            stopPrimaryTest = true;
            stopPrimaryTestConfirm = false;

            // Polls every 10 sleep units. When the confirm flag appears, both flags are cleared so
            // the next PrimaryTesting starts unstopped.
            while (true)
            {
                if (stopPrimaryTestConfirm)
                {
                    stopPrimaryTestConfirm = false;
                    stopPrimaryTest = false;
                    break;
                }
                HelperModule.Sleep(10);
            }
            return true;

        }
        #endregion

        #region  PD Contract Negotiation

        /// <summary>
        /// Sweeps every PDO that the device under test advertises to this sink port. A fixed PDO is
        /// requested at full current and checked with no load and with full load. An augmented PDO
        /// is checked at both its maximum and minimum voltage, with no load and at 0.5 A below its
        /// maximum current. Other PDO types are skipped, apart from setting the load back to 0.
        /// Returns false on a missing or empty capability list or on a stop, and otherwise true
        /// whatever the measurements showed.
        /// </summary>
        private bool VbusPDVerification(PortID port, int delay = 1000)
        {
            AddStatusUpdate("---------------------------------------------------------------\n", "");
            AddStatusUpdate("PDO Test running in " + port.ToString(), ipAddress);

            // The raw capability string is logged before the null check, so it appears even when
            // decoding fails.
            PDO_Decoder.SourceCapabilities sourceCapabilities = BrivatraVPdApiLib.Instance.SourceCapabilities(port, out string capabilities,ipAddress);
            AddStatusUpdate("DUT Capabilities -\n" + capabilities, ipAddress);

            if (sourceCapabilities == null)
            {
                AddStatusUpdate("Couldn't get the source capabilities", ipAddress);
                return false;
            }
            // An empty list is reported as no device being connected. The wait cursor is restored
            // here because the sweep's own cleanup will not run.
            if (sourceCapabilities.PDOlist.Count == 0)
            {
                AddStatusUpdate("Please connect the DUT", ipAddress);
                HelperModule.AddStatusUpdate("PD Verification canceled", "", delayTemp: delayTemp);
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                return false;
            }

            // The header has two measured-and-verdict groups because each row holds a no-load
            // check followed by a loaded check.
            string pdoList = "PDO Index, Set Voltage,Measured Voltage,Measured Current,Pass/Fail,Measured Voltage,Measured Current,Pass/Fail";
            Add(port, $"\n {port} \n{capabilities}");
            Add(port, pdoList);
            foreach (PDO pdo in sourceCapabilities.PDOlist)
            {
                outputValue = "";
                // On stop, the e-load is switched off and the first advertised PDO is requested
                // again before confirming, so the device is left on PDOlist[0].
                if (stopVerification)
                {
                    BrivatraVPdApiLib.Instance.EloadOff(port , ipAddress);
                    HelperModule.Sleep(delayTemp);
                    BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)sourceCapabilities.PDOlist[0].PDO_Index,
                        sourceCapabilities.PDOlist[0].Current, sourceCapabilities.PDOlist[0].Current, ipAddress);
                    AddStatusUpdate("---------------------------------------------------------------", "");
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);                   
                    return false;
                }

                HelperModule.Sleep(delayTemp);

                if(pdo.PdoType == PDOSupplyType.FIXED_SUPPLY)
                {
                    AddStatusUpdate($"\nTest PDO - {(PDOIndex)pdo.PDO_Index} Min Current - 0 A, Max Current - {pdo.Current} A, Voltage - {pdo.Voltage} V\n", ipAddress);
                    
                    // The fixed PDO is requested with both current arguments set to its maximum.
                    // The row starts with the PDO index and nominal voltage.
                    BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)pdo.PDO_Index, pdo.Current, pdo.Current , ipAddress);
                    outputValue += $"{pdo.PDO_Index},{pdo.Voltage},";
                    HelperModule.Sleep(delayTemp);

                    AddStatusUpdate("Set Current - 0 A", ipAddress);
                    // The no-load check comes first. With an applied current of 0, CurrentVerify
                    // always passes, so this cell depends only on the voltage.
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC, ipAddress);

                    HelperModule.Sleep(delayTemp);
                    Verify_Voltage_Current(port, pdo.Voltage, 0, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    AddStatusUpdate($"\nSet Current - {pdo.Current} A", ipAddress);
                    // Full-load step: the e-load draws the PDO's maximum current in
                    // constant-current mode, and after delayAPDO both readings must lie within 5%.
                    // Example: a 9 V, 3 A PDO passes only for readings strictly between 8.55 and
                    // 9.45 V and between 2.85 and 3.15 A.
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(pdo.Current, port, VbusEload.Load1, VBUSModeConfig.CC, ipAddress);
                    HelperModule.Sleep(delayAPDO);

                    Verify_Voltage_Current(port, pdo.Voltage, pdo.Current, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    Add(port, outputValue);
                }
                else if(pdo.PdoType == PDOSupplyType.AUGMENTED)
                {
                  
                    HelperModule.Sleep(delayAPDO);
                    AddStatusUpdate($"\nTest APDO - {(PDOIndex)pdo.PDO_Index} Min Current - 0 A, Max Current - {pdo.Current} A, Max Voltage - {pdo.Voltage} V\n", ipAddress);
                    // The APDO is requested at its maximum voltage with its maximum current.
                    // outputValue was cleared at the top of the loop, so this += starts the first
                    // of two rows for the APDO.
                    BrivatraVPdApiLib.Instance.RequestAPDO(port, (PDOIndex)pdo.PDO_Index, pdo.Current, pdo.Voltage, ipAddress);
                    outputValue += $"{pdo.PDO_Index},{pdo.Voltage},";
                    HelperModule.Sleep(delayAPDO);

                    AddStatusUpdate("\nSet Current - 0 A", ipAddress);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC , ipAddress);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.Voltage, 0, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    AddStatusUpdate($"\nSet Current - {pdo.Current- 0.5 } A" , ipAddress);
                    // The loaded step uses 0.5 A below the APDO maximum. Example: a 3 A APDO is
                    // loaded at 2.5 A and must read strictly between 2.375 and 2.625 A.
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(pdo.Current-0.5, port, VbusEload.Load1, VBUSModeConfig.CC , ipAddress);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.Voltage, pdo.Current -0.5 , VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    Add(port, outputValue);


                    // The load returns to 0 before the minimum voltage is requested. The second
                    // row is then started with = so that the maximum-voltage cells already stored
                    // are not repeated.
                    AddStatusUpdate("\nSet Current - 0 A" , ipAddress);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC , ipAddress);
                    HelperModule.Sleep(delayAPDO);
                    AddStatusUpdate($"\nTest APDO - {(PDOIndex)pdo.PDO_Index} Min Current - 0A, Max Current - {pdo.Current} A, Min Voltage - {pdo.MinVoltage} V\n", ipAddress);
                    BrivatraVPdApiLib.Instance.RequestAPDO(port, (PDOIndex)pdo.PDO_Index, pdo.Current, pdo.MinVoltage, ipAddress);
                    outputValue = $"{pdo.PDO_Index},{pdo.MinVoltage},";
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.MinVoltage, 0, VbusVconnSelection.VBUS);
                    AddPassOrFail();
                    HelperModule.Sleep(delayAPDO);
                    // The load is set before its status line here, the reverse of the
                    // maximum-voltage half. The measurement still follows the delayAPDO wait.
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(pdo.Current - 0.5, port, VbusEload.Load1, VBUSModeConfig.CC , ipAddress);
                    AddStatusUpdate($"\nSet Current - {pdo.Current-0.5} A" , ipAddress);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.MinVoltage, pdo.Current - 0.5, VbusVconnSelection.VBUS);
                    AddPassOrFail();
                    Add(port, outputValue);
                }                
                // After each PDO, whatever its type, the load goes back to 0 so that the next
                // request starts unloaded.
                HelperModule.Sleep(delayTemp);
                BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC , ipAddress);
            }

            BrivatraVPdApiLib.Instance.EloadOff(port , ipAddress);

            HelperModule.Sleep(delayAPDO);
            // After the sweep, the first advertised PDO is requested again. In USB PD the first
            // source PDO is the 5 V fixed supply.
            BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)sourceCapabilities.PDOlist[0].PDO_Index, sourceCapabilities.PDOlist[0].Current, sourceCapabilities.PDOlist[0].Current , ipAddress);
            AddStatusUpdate("---------------------------------------------------------------", "");
            Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);

            return true;
        }

        /// <summary>
        /// Runs the same sweep with the roles swapped: this tester sources and the controller at
        /// secondIpAddress sinks. Capabilities are read from this tester. PDO requests, load
        /// settings and e-load off go to the second controller, while Verify_Voltage_Current
        /// measures VBUS on this tester through the ipAddress field. Return values follow the sink
        /// sweep.
        /// </summary>
        private bool VbusPDVerificationSource(PortID port,string secondIpAddress , int delay = 1000)
        {
            AddStatusUpdate("---------------------------------------------------------------\n", "");
            AddStatusUpdate("Source PDO Test running" , ipAddress);
       
            PDO_Decoder.SourceCapabilities sourceCapabilities = BrivatraVPdApiLib.Instance.SourceCapabilities(port, out string capabilities, ipAddress);
            AddStatusUpdate("Tester Capabilities - \n " + capabilities, ipAddress);

            if (sourceCapabilities == null)
            {
                AddStatusUpdate("Couldn't get the source capabilities", ipAddress);
                return false;
            }
            if (sourceCapabilities.PDOlist.Count == 0)
            {
                AddStatusUpdate("Please connect the DUT", ipAddress);
                HelperModule.AddStatusUpdate("PD Verification canceled", "", delayTemp: delayTemp);
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                return false;
            }

            string pdoList = "PDO Index, Set Voltage,Measured Voltage,Measured Current,Pass/Fail,Measured Voltage,Measured Current,Pass/Fail";
            Add(port, $"\n {port} \n{capabilities}");
            Add(port, pdoList);
            foreach (PDO pdo in sourceCapabilities.PDOlist)
            {
                outputValue = "";
                if (stopVerification)
                {
                    // On stop, the second controller's e-load is switched off and that controller
                    // requests PDOlist[0] before confirming.
                    BrivatraVPdApiLib.Instance.EloadOff(port, secondIpAddress);
                    HelperModule.Sleep(delayTemp);
                    BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)sourceCapabilities.PDOlist[0].PDO_Index,
                        sourceCapabilities.PDOlist[0].Current, sourceCapabilities.PDOlist[0].Current , secondIpAddress);
                    AddStatusUpdate("---------------------------------------------------------------", "");
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                    return false;
                }

                HelperModule.Sleep(delayTemp);

                if (pdo.PdoType == PDOSupplyType.FIXED_SUPPLY)
                {
                    AddStatusUpdate($"\nTest PDO - {(PDOIndex)pdo.PDO_Index} Min Current - 0 A, Max Current - {pdo.Current} A, Voltage - {pdo.Voltage} V\n", ipAddress);

                    // The request is sent by the second controller, which is the sink side in this
                    // sweep.
                    BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)pdo.PDO_Index, pdo.Current, pdo.Current , secondIpAddress);
                    outputValue += $"{pdo.PDO_Index},{pdo.Voltage},";
                    HelperModule.Sleep(delayTemp);

                    AddStatusUpdate("Set Current - 0 A", ipAddress);
                    // The load is drawn by the second controller's e-load, while the reading in
                    // Verify_Voltage_Current comes from this tester.
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC, secondIpAddress);

                    HelperModule.Sleep(delayTemp);
                    Verify_Voltage_Current(port, pdo.Voltage, 0, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    AddStatusUpdate($"\nSet Current - {pdo.Current} A", ipAddress);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(pdo.Current, port, VbusEload.Load1, VBUSModeConfig.CC, secondIpAddress);
                    HelperModule.Sleep(delayAPDO);

                    Verify_Voltage_Current(port, pdo.Voltage, pdo.Current, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    Add(port, outputValue);
                }
                else if (pdo.PdoType == PDOSupplyType.AUGMENTED)
                {
                    HelperModule.Sleep(delayAPDO);
                    AddStatusUpdate($"\nTest APDO - {(PDOIndex)pdo.PDO_Index} Min Current - 0 A, Max Current - {pdo.Current} A, Max Voltage - {pdo.Voltage} V\n", secondIpAddress);
                    BrivatraVPdApiLib.Instance.RequestAPDO(port, (PDOIndex)pdo.PDO_Index, pdo.Current, pdo.Voltage, secondIpAddress);
                    outputValue += $"{pdo.PDO_Index},{pdo.Voltage},";
                    HelperModule.Sleep(delayAPDO);

                    AddStatusUpdate("\nSet Current - 0 A", ipAddress);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC , secondIpAddress);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.Voltage, 0, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    AddStatusUpdate($"\nSet Current - {pdo.Current - 0.5} A", ipAddress);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(pdo.Current - 0.5, port, VbusEload.Load1, VBUSModeConfig.CC , secondIpAddress);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.Voltage, pdo.Current - 0.5, VbusVconnSelection.VBUS);
                    AddPassOrFail();

                    Add(port, outputValue);


                    AddStatusUpdate("\nSet Current - 0 A", ipAddress);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC , secondIpAddress);
                    HelperModule.Sleep(delayAPDO);
                    AddStatusUpdate($"\nTest APDO - {(PDOIndex)pdo.PDO_Index} Min Current - 0A, Max Current - {pdo.Current} A, Min Voltage - {pdo.MinVoltage} V\n", ipAddress);
                    BrivatraVPdApiLib.Instance.RequestAPDO(port, (PDOIndex)pdo.PDO_Index, pdo.Current, pdo.MinVoltage , secondIpAddress);
                    // = starts a fresh row for the minimum-voltage half, as in the sink sweep.
                    outputValue = $"{pdo.PDO_Index},{pdo.MinVoltage},";
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.MinVoltage, 0, VbusVconnSelection.VBUS);
                    AddPassOrFail();
                    HelperModule.Sleep(delayAPDO);
                    BrivatraVPdApiLib.Instance.SetVbusCurrent(pdo.Current - 0.5, port, VbusEload.Load1, VBUSModeConfig.CC , secondIpAddress);
                    AddStatusUpdate($"\nSet Current - {pdo.Current - 0.5} A", ipAddress);
                    HelperModule.Sleep(delayAPDO);
                    Verify_Voltage_Current(port, pdo.MinVoltage, pdo.Current - 0.5, VbusVconnSelection.VBUS);
                    AddPassOrFail();
                    Add(port, outputValue);
                }
                HelperModule.Sleep(delayTemp);
                BrivatraVPdApiLib.Instance.SetVbusCurrent(0, port, VbusEload.Load1, VBUSModeConfig.CC , secondIpAddress);
            }

            BrivatraVPdApiLib.Instance.EloadOff(port , secondIpAddress);

            HelperModule.Sleep(delayAPDO);
            // After the sweep, the second controller requests PDOlist[0] again.
            BrivatraVPdApiLib.Instance.RequestPDO(port, (PDOIndex)sourceCapabilities.PDOlist[0].PDO_Index, sourceCapabilities.PDOlist[0].Current, sourceCapabilities.PDOlist[0].Current , secondIpAddress);
            AddStatusUpdate("---------------------------------------------------------------", "");
            Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);

            return true;
        }
        #endregion

        #region VCONN Verification
        /// <summary>
        /// Runs the VCONN current sweep for the cable type. An e-marked cable is swept once per CC
        /// line, and a non-e-marked cable once on the CC line that the current contract reports as
        /// active. Every call here uses the ipAddress field, not the parameter of that name.
        /// Returns false on a stop inside the CC loop or on an exception, and otherwise true
        /// whatever the pass or fail cells say.
        /// </summary>
        private bool VconnPDVerification(PortID port, CableType cableType, string ipAddress, int delay = 1000, int minValue = 250, int maxValue = 500)
        {
            try
            {
                AddStatusUpdate("---------------------------------------------------------------\n", "");
                AddStatusUpdate("Test running in " + port.ToString(), this.ipAddress);

                string valueList = "Cable Type,VCONN,Measured Voltage,Measured Current, Pass/Fail";
                Add(port, $"\n {port}");
                Add(port, valueList);
                if (cableType == CableType.Emarked)
                {
                    // CC lines are visited in enum declaration order. Cc_Open is skipped. For each
                    // other line, the port is detached, Ra is asserted on that line and the port
                    // is reattached, so the device under test sees the cable in that orientation
                    // before the sweep.
                    foreach (CCline cCline in Enum.GetValues(typeof(CCline)))
                    {
                        if (stopVerification)
                        {
                            BrivatraVPdApiLib.Instance.EloadOff(port , this.ipAddress);
                            HelperModule.Sleep(delayTemp);
                            AddStatusUpdate("---------------------------------------------------------------", "");
                            stopVerificationConfirm = true;
                            Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                            return false;
                        }

                        if (cCline == CCline.Cc_Open)
                        { }
                        else
                        {
                            HelperModule.Sleep(delayAPDO);
                            BrivatraVPdApiLib.Instance.Detach(port, this.ipAddress);
                            HelperModule.Sleep(delayAPDO);
                            AddStatusUpdate("Detach", this.ipAddress);
                            if (cCline == CCline.Cc1)
                            {
                                BrivatraVPdApiLib.Instance.RaSelection(port, Ra_Selection.Cc1Ra, this.ipAddress);
                                AddStatusUpdate("Assert Ra on cc1 ", this.ipAddress);
                            }
                            else if (cCline == CCline.Cc2)
                            {
                                BrivatraVPdApiLib.Instance.RaSelection(port, Ra_Selection.Cc2Ra, this.ipAddress);
                                AddStatusUpdate("Assert Ra on cc2 ", this.ipAddress);
                            }

                            HelperModule.Sleep(delayTemp);
                            BrivatraVPdApiLib.Instance.Attach(port, this.ipAddress);
                            AddStatusUpdate("Attach", this.ipAddress);
                            HelperModule.Sleep(delayAPDO);
                            // A stop seen inside VConn returns from it without leaving this loop;
                            // the next pass finds stopVerification still set and returns false.
                            VConn(port, cCline, VbusVconnSelection.VCONN, delay, cableType,minValue , maxValue , this.ipAddress);
                        }
                    }
                }
                else if (cableType == CableType.NonEmarked)
                {
                    // The port is attached using the portID field. The ActiveCcLine read next
                    // selects the load switch in VConn, and if it is neither Cc1 nor Cc2, no
                    // switch is selected.
                    BrivatraVPdApiLib.Instance.Attach(portID, this.ipAddress);
                    var contractNegotationStatus = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(port, this.ipAddress);
                    VConn(port, contractNegotationStatus.ActiveCcLine, VbusVconnSelection.VCONN, delay, cableType, minValue, maxValue , this.ipAddress);
                }
                AddStatusUpdate("---------------------------------------------------------------\n", "");
                return true;
            }
            catch (Exception e)
            {
                HelperModule.Debug("VconnPDVerification :", e);
                return false;
            }
        }      
        /// <summary>
        /// Steps the VCONN e-load current from minValue up to maxValue in steps of minValue. Both
        /// are in mA and converted to A. Example with the defaults 250 and 500: the steps are 0.25
        /// A and 0.5 A, giving two rows. Before each step, VCONN must read above 3 V; otherwise the
        /// sweep ends with a message and no row for that step.
        /// </summary>
        private void VConn(PortID port, CCline cCline, VbusVconnSelection vbusVconnSelection, int delay, CableType cableType, int minValue = 250, int maxValue = 500,string ipAddress = "")
        {
            double minvalue = minValue / 1000.0;
            double maxvalue = maxValue / 1000.0;

            // The load switch is set only for Cc1 or Cc2. Any other line leaves it as it was.
            if (cCline == CCline.Cc1) BrivatraVPdApiLib.Instance.VCONNLoadSwitch(port,VCONN_Load_Switch.Cc1,this.ipAddress);
            else if (cCline == CCline.Cc2) BrivatraVPdApiLib.Instance.VCONNLoadSwitch(port, VCONN_Load_Switch.Cc2,this.ipAddress);

            AddStatusUpdate("--------------------------------------------", "");
            for (double i = minvalue; i <= maxvalue; i += minvalue)
            {
                if (stopVerification)
                {
                    BrivatraVPdApiLib.Instance.EloadOff(port , this.ipAddress);
                    AddStatusUpdate("---------------------------------------------------------------", "");
                    stopVerificationConfirm = true;
                    Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                    return;
                }

                // The voltage arrives in mV and is divided by 1000. Each row restarts with the
                // cable type, CC line and this voltage.
                double vconn = BrivatraVPdApiLib.Instance.GetVconnVoltage(port, this.ipAddress) / 1000.0;
                AddStatusUpdate("VCONN Voltage - " + $"{vconn}" + " V ", this.ipAddress);
                outputValue = $"{cableType},{cCline},{vconn},";
                if (vconn > 3)
                {
                    // This is the only call in the method that uses the ipAddress parameter; i is
                    // the applied current in A.
                    BrivatraVPdApiLib.Instance.SetVCONNCurrent_Internal(ipAddress, i, port, VconnEload.Eload1, cCline, VCONNModeConfig.CC , EloadChannels.One);
                    HelperModule.Sleep(delay);
                    // With the VCONN selection, CurrentVerify ignores the 0 passed here, reads the
                    // VCONN current itself and appends it. AddPassOrFail(true) then judges the row
                    // on current alone.
                    CurrentVerify(port, i, 0, vbusVconnSelection , this.ipAddress);
                    AddPassOrFail(true);
                }
                else
                {
                    AddStatusUpdate("DUT is not providing VCONN voltage", this.ipAddress);
                    break;
                }

                Add(port, outputValue);
            }
            // After the sweep or an early break, the load goes off, the method waits delay, and
            // the port is reattached using the portID field.
            BrivatraVPdApiLib.Instance.EloadOff(port , this.ipAddress);
            HelperModule.Sleep(delay);
            AddStatusUpdate("--------------------------------------------", "");
            BrivatraVPdApiLib.Instance.Attach(portID , this.ipAddress);
        }
        #endregion

        #region Verification

        /// <summary>
        /// Converts the reading by dividing by 1000 and passes it only if it lies strictly inside
        /// ±5% of the applied voltage. The verdict goes to verifyVoltage and the status log.
        /// Example: applied 5 V, reading 5020 gives 5.02, inside (4.75, 5.25), so pass. A reading
        /// of 5250 fails because the bounds are exclusive. With 0 applied, both bounds are 0 and no
        /// reading passes.
        /// </summary>
        private void VoltageVerify(double appliedVoltage, int readVoltage_mA)
        {
            double readVoltage = readVoltage_mA / 1000.0;
            double plus = (appliedVoltage + appliedVoltage * 0.05);
            double min = (appliedVoltage - appliedVoltage * 0.05);
            string message = "Measured Voltage - " + $"{readVoltage}" + " V ";
            if (readVoltage > min && readVoltage < plus)
            {
                AddStatusUpdate(message + " - Pass", ipAddress);
                verifyVoltage = true;
            }
            else
            {
                AddStatusUpdate(message + " - Fail",ipAddress);
                verifyVoltage = false;
            }
        }
        /// <summary>
        /// Same exclusive ±5% band for readings already in volts, without logging. The soak loop
        /// uses it.
        /// </summary>
        private bool VoltageVerify(double appliedVoltage, double readVoltage)
        {
            double plus = (appliedVoltage + appliedVoltage * 0.05);
            double min = (appliedVoltage - appliedVoltage * 0.05);
            if (readVoltage > min && readVoltage < plus)
            {
                return true;
            }
            else { return false; }
        }
        /// <summary>
        /// For VCONN, the current is read from the API in mA, divided by 1000 and appended to the
        /// row. For VBUS, the given reading is used, since Verify_Voltage_Current has already
        /// appended it. An applied current of 0 always passes. Example: 2.5 A passes only for
        /// readings strictly between 2.375 and 2.625 A.
        /// </summary>
        private void CurrentVerify(PortID port, double appliedCurrent, int readCurrent_mA, VbusVconnSelection vbusVconnSelection,string ipAddress)
        {
            double readCurrent = readCurrent_mA / 1000.0;

            if (vbusVconnSelection == VbusVconnSelection.VCONN)
            {
                readCurrent = BrivatraVPdApiLib.Instance.GetVconnCurrent(port, this.ipAddress) / 1000.0;
                outputValue += $"{readCurrent},";
            }
            double plus = (appliedCurrent + appliedCurrent * 0.05);
            double min = (appliedCurrent - appliedCurrent * 0.05);
            string message = "Measured Current - " + $"{readCurrent}" + " A ";
            if ((readCurrent > min && readCurrent < plus) || appliedCurrent == 0)
            {   
                AddStatusUpdate(message + " - Pass", this.ipAddress);
                verifyCurrent = true;
            }
            else
            {
                AddStatusUpdate(message + " - Fail", this.ipAddress);
                verifyCurrent = false;
            }
        }
        /// <summary>
        /// Same pass rule as the logging overload, including the automatic pass at 0 A, but it only
        /// returns the verdict. The soak loop uses it.
        /// </summary>
        private bool CurrentVerify(double appliedCurrent, double readCurrent)
        {
            double plus = (appliedCurrent + appliedCurrent * 0.05);
            double min = (appliedCurrent - appliedCurrent * 0.05);
            string message = "Measured Current - " + $"{readCurrent}" + " A ";
            if ((readCurrent > min && readCurrent < plus) || appliedCurrent == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Passes only for values strictly between 10 and 90, so 90 fails. The out-of-range message
        /// goes through HelperModule directly, so it does not reach the text report.
        /// </summary>
        private bool TemperatureVerify(int tempValue)
        {
            if (tempValue > 10 && tempValue < 90)
            {
                return true;
            }
            else
            {
                HelperModule.AddStatusUpdate("Temperature is out of range", "", delayTemp: delayTemp);
                return false;
            }
        }
        /// <summary>
        /// Reads VBUS voltage in mV and current in mA from the ipAddress field's controller and
        /// appends both to the row in V and A. It then sets both verdict flags. The caller follows
        /// with AddPassOrFail.
        /// </summary>
        private void Verify_Voltage_Current(PortID port, double appliedVoltage, double appliedCurrent, VbusVconnSelection vbusVconnSelection)
        {
            BrivatraVPdApiLib.Instance.Get_VBUS_Voltage_Current(port, out int voltageInMilliVolt, out int currentInMilliAmp, ipAddress);
            outputValue += $"{voltageInMilliVolt / 1000.0}, {currentInMilliAmp / 1000.0},";
            VoltageVerify(appliedVoltage, voltageInMilliVolt);
            CurrentVerify(port, appliedCurrent, currentInMilliAmp, vbusVconnSelection, ipAddress);
        }
        /// <summary>
        /// Returns what the sink or source setup returned.
        /// </summary>
        private bool InitializeMaxLoad(ControllerDetails portID, ref double voltage, ref double current, bool isSink ,string secondIpaddress)
        {
            if (isSink)
            {
                return InitializeMaxLoadSink(portID, ref voltage, ref current);
            }
            else
            {
                return InitializeMaxLoadSource(portID, secondIpaddress, ref voltage, ref current);
            }
        }
        /// <summary>
        /// Soak test. InitializeMaxLoad sets the load, then the loop samples about every 11 seconds
        /// until the given minutes pass or a stop is raised. Each sample logs and stores time,
        /// maximum temperature, VBUS voltage, VBUS current and a verdict. Cleanup returns the port
        /// to its default request, switches the e-loads off, confirms and writes the report.
        /// Returns false only for minutes below 1 or a failed setup; a finished run or a caught
        /// exception returns true.
        /// </summary>
        private bool RunMaxLoad(ControllerDetails portID, int minutes , bool isSink , string secondIpaddress = "")
        {
            try
            {
                ipAddress = portID.IpAddress;
                this.portID = portID.PortID;
                var serialNumber = BrivatraVPdApiLib.Instance.GetSerialNumber(ipAddress);
                statusWriteFile = new List<string>();
                // A duration below one minute is rejected before anything is sent to the hardware.
                if (minutes < 1)
                {
                    AddStatusUpdate("Assign time more than a minutes" , ipAddress);
                    return false;                    
                }

                string TempValue = "";
                // If stopMaxLoad is already raised on entry, setup and sampling are skipped, but
                // the cleanup, confirm and report below still run.
                if (!stopMaxLoad)
                {
                    
                    storeCSVFormate = new List<StoreCSVFormate>();
                    AddStatusUpdate("---------------------------------------------------------------\n", "" );
                    string controlCardSerialNUmber = BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(ipAddress);
                    AddStatusUpdate("Tester details - \n" + controlCardSerialNUmber + "\n", ipAddress);
                    Add(0, controlCardSerialNUmber);
                    Add(0, "\n");
                    controlCardSerialNUmber = BrivatraVPdApiLib.Instance.Get_TesterCard_SerialNumber(this.portID, ipAddress);
                    Add(this.portID, controlCardSerialNUmber);

                    double voltage = 0;
                    double current = 0;

                    // The expected voltage and current come back by ref from the setup and become
                    // the targets for the sink verdicts.
                    if (!InitializeMaxLoad(portID, ref voltage, ref current, isSink, secondIpaddress))
                    {
                        stopMaxLoadConfirm = true;
                        return false;
                    }

                    DateTime startTime = DateTime.Now;
                    TimeSpan ts;
                    DateTime lastExecutionTime = DateTime.Now;

                    while (true)
                    {
                        ts = DateTime.Now - startTime;
                        // TimeSpan.Seconds is only the seconds component, but lastExecutionTime is
                        // reset after each sample. As long as each pass is short, a sample is
                        // taken once 11 whole seconds have passed.
                        if ((DateTime.Now - lastExecutionTime).Seconds > 10)
                        {
                            var ledSystemStatusList = BrivatraVPdApiLib.Instance.TesterCard_System_Status(ipAddress);
                            // If this port has no status entry, voltage and current stay 0, which
                            // fails the sink checks and the source 3 V check.
                            ledSystemStatusList.SystemStatusList.TryGetValue(this.portID, out var remoteSystemStatus);
                            var voltageInV = 0.0;
                            var currentInA = 0.0;
                            if (remoteSystemStatus != null)
                            {
                                voltageInV = remoteSystemStatus.VBUS_Voltage / 1000.0;
                                currentInA = remoteSystemStatus.VBUS_Current / 1000.0;
                            }

                            var temperature = ledSystemStatusList.TemperatureValues.MaxTemperature;
                            // The remaining time uses up to four decimals and no forced leading
                            // digit. Example: 0.5 minutes remaining prints ".5".
                            var tims = (minutes - ts.TotalMinutes).ToString("#.####");

                            string message = "Remaining Time " + $"{tims}" + $" min" + $"\nTemperature {temperature}" + $"\nVBUS Voltage {voltageInV}" + $"\nVBUS Current {currentInA}" ;
                            AddStatusUpdate($"{message}", ipAddress);
                            var status = "FAIL";
                            // The sink verdict needs voltage and current within 5% of the setup
                            // values and the temperature in range. The source verdict needs VBUS
                            // above 3 V and the temperature in range. && short-circuits, so the
                            // temperature message only appears when the earlier checks pass.
                            if (isSink)
                            {
                                if (VoltageVerify(voltage, voltageInV) && CurrentVerify(current, currentInA) && TemperatureVerify(temperature)) status = "PASS";
                            }
                            else
                            {
                                if (voltageInV > 3 && TemperatureVerify(temperature)) status = "PASS";
                            }
                            TempValue = $"{DateTime.Now},{temperature}, {voltageInV} , {currentInA},{status}";
                            
                            Add(this.portID, TempValue);
                            lastExecutionTime = DateTime.Now;
                        }
                        
                        // The end and stop checks run after sampling, so a stop raised during a
                        // pass still lets that pass's sample be stored.
                        if (ts.TotalMinutes > minutes || stopMaxLoad) break;
                        HelperModule.Sleep(10);
                    }
                }
                // Cleanup: default request and e-load off on this tester. In the source soak, the
                // second controller's e-load is switched off as well. The confirm is set before
                // the report is written.
                BrivatraVPdApiLib.Instance.SetDefaultRequest(this.portID, ipAddress);
                BrivatraVPdApiLib.Instance.EloadOff(this.portID, ipAddress);
                if (!isSink) BrivatraVPdApiLib.Instance.EloadOff(this.portID, secondIpaddress);
                stopMaxLoadConfirm = true;
                var isSinkTest = "Sink_LoadTest";
                if (!isSink) isSinkTest= "Source_LoadTest";

                WriteToFile(serialNumber, isSinkTest, new List<PortID> { this.portID });
                
            }
            catch (Exception e)
            {
                // An exception confirms so that StopMaxLoad can return. The report is not written
                // on this path.
                stopMaxLoadConfirm = true;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e);
            }
            return true;
        }
        /// <summary>
        /// Puts the tester in sink mode, finds the device under test's highest-power PDO, requests
        /// it at full current and loads VBUS with that current in constant-current mode. RequestPDO
        /// and SetVbusCurrent report success by returning 0. voltage is set only after the request
        /// succeeds and current only after the load succeeds, so a failure returns false with them
        /// at 0 or partly set. Success ends by storing the soak's column header.
        /// </summary>
        private bool InitializeMaxLoadSink(ControllerDetails portID , ref double voltage , ref double current)
        {
            this.portID = portID.PortID;
            ipAddress = portID.IpAddress;
            current = 0;
            voltage = 0;

            string message = $"Max Load Sink Test running in " + this.portID.ToString();            
            AddStatusUpdate(message, ipAddress);
            if (!BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink, ipAddress ))
            {
                return false;
            }
            AddStatusUpdate("Sink mode set", ipAddress);
            Add(this.portID, message);
            var SourceCaps = GetMaxPowerPDO(ipAddress);
            if (SourceCaps != null)
            {
                if (BrivatraVPdApiLib.Instance.RequestPDO(this.portID, (PDOIndex)SourceCaps.PDO_Index, SourceCaps.Current,
                        SourceCaps.Current , ipAddress) == 0)
                {
                    message = $"Requested \nPDO index - {(PDOIndex)SourceCaps.PDO_Index} \nCurrent - {SourceCaps.Current}";
                    voltage = SourceCaps.Voltage;
                    AddStatusUpdate(message, ipAddress);
                    Add(this.portID, message);
                }
                else
                {
                    AddStatusUpdate($"Request failed\nPDO index - {(PDOIndex)SourceCaps.PDO_Index} \nCurrent - {SourceCaps.Current}", ipAddress);
                    return false;
                }

                if (BrivatraVPdApiLib.Instance.SetVbusCurrent(SourceCaps.Current, this.portID, VbusEload.Load1, VBUSModeConfig.CC , ipAddress) == 0)
                {
                    message = $"VBUS Current - {SourceCaps.Current}";
                    current = SourceCaps.Current;
                    AddStatusUpdate(message, ipAddress);
                    Add(this.portID, message);
                }
                else
                {
                    AddStatusUpdate("VBUS Current Set failed" , ipAddress);
                    return false;
                }
            }
            else
            {
                AddStatusUpdate("Get source caps fail" , ipAddress);
                return false;
            }
            message = "Time,Max Temperature,VBUS Voltage, VBUS Current,PASS/FAIL";
            Add(this.portID, message);
            return true;
        }
        /// <summary>
        /// Source counterpart: this tester goes to source mode, and the second controller is
        /// initialized and set to sink without checking either result. The PDO lookup, request and
        /// load then go through the second controller. The same zero-success codes, ref rules and
        /// header row apply.
        /// </summary>
        private bool InitializeMaxLoadSource(ControllerDetails portID, string secondIpaddress, ref double voltage, ref double current)
        {
            this.portID = portID.PortID;
            ipAddress = portID.IpAddress;
            current = 0;
            voltage = 0;

            string message = "Max Load Source Test running in " + this.portID.ToString();
            AddStatusUpdate(message, ipAddress);
            if (!BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Source, ipAddress))
            {
                return false;
            }
            AddStatusUpdate("Source mode set", ipAddress);            
            BrivatraVPdApiLib.Instance.InitilizeController(secondIpaddress);
            BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink, secondIpaddress);
            Add(this.portID, message);
            var SourceCaps = GetMaxPowerPDO(secondIpaddress);
            if (SourceCaps != null)
            {
                if (BrivatraVPdApiLib.Instance.RequestPDO(this.portID, (PDOIndex)SourceCaps.PDO_Index, SourceCaps.Current,
                        SourceCaps.Current, secondIpaddress) == 0)
                {
                    message = $"Requested \nPDO index - {(PDOIndex)SourceCaps.PDO_Index} \nCurrent - {SourceCaps.Current}";
                    voltage = SourceCaps.Voltage;
                    AddStatusUpdate(message, ipAddress);
                    Add(this.portID, message);
                }
                else
                {
                    AddStatusUpdate($"Request failed\nPDO index - {(PDOIndex)SourceCaps.PDO_Index} \nCurrent - {SourceCaps.Current}", secondIpaddress);
                    return false;
                }

                if (BrivatraVPdApiLib.Instance.SetVbusCurrent(SourceCaps.Current, this.portID, VbusEload.Load1, VBUSModeConfig.CC, secondIpaddress) == 0)
                {
                    message = $"VBUS Current - {SourceCaps.Current}";
                    current = SourceCaps.Current;
                    AddStatusUpdate(message, secondIpaddress);
                    Add(this.portID, message);
                }
                else
                {
                    AddStatusUpdate("VBUS Current Set failed", secondIpaddress);
                    return false;
                }
            }
            else
            {
                AddStatusUpdate("Get source caps fail", secondIpaddress);
                return false;
            }
            message = "Time,Max Temperature,VBUS Voltage, VBUS Current,PASS/FAIL";
            Add(this.portID, message);
            return true;
        }
        /// <summary>
        /// Attaches the port in the portID field on the given controller and returns the PDO with
        /// the largest voltage × current, the first in list order on a tie. Example: 5 V × 3 A =
        /// 15, 9 V × 3 A = 27 and 20 V × 2.25 A = 45 select the 20 V PDO. Returns null when attach
        /// fails, when capabilities are null, or when the list is empty, because FirstOrDefault
        /// then gives a default pair whose Key is null.
        /// </summary>
        private PDO GetMaxPowerPDO(string ipAddress)
        {
            if (BrivatraVPdApiLib.Instance.Attach(portID, ipAddress) == 0)
            {
                var sourceCapabilitie = BrivatraVPdApiLib.Instance.SourceCapabilities(portID , ipAddress);
                if (sourceCapabilitie != null)
                {
                    var getMaxPower = new Dictionary<PDO, double>();
                    foreach (var pdo in sourceCapabilitie.PDOlist)
                        getMaxPower.Add(pdo, pdo.Voltage * pdo.Current);
                    var maxPowerPDO = getMaxPower.FirstOrDefault(x => x.Value == getMaxPower.Values.Max());
                    return maxPowerPDO.Key;
                }
                AddStatusUpdate("DUT Source caps failed ", ipAddress);
            }
            else
            {
                AddStatusUpdate("Attach failed", ipAddress);
            }
            // Callers test the result for null.
            return null;
        }
        #endregion

        #region Loop - Back 

        /// <summary>
        /// Looks for a device whose friendly name contains "LoopBack" and whose ControllerIndex
        /// equals the port's integer value. It selects that device by USB serial and runs a
        /// loop-back transfer on it. Only the first match is used. The column header is stored even
        /// when no device is found, in which case the result is false.
        /// </summary>
        private bool CheckLoopBack(PortID port , string cableName)
        {
            var ret = false;
            bool found = false;
          
            string valueList = "Port,CableName,TransfersBytes,ReceivedBytes,TransferSpeed,Speed, Pass/Fail";
            Add(port, valueList);
            foreach (KeyValuePair<string, BRIVATRADeviceList> deviceList in BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList)
            {
                BRIVATRADeviceList brivatraDeviceList = deviceList.Value;
                if (brivatraDeviceList.FriendlyName.Contains("LoopBack"))
                {
                    if (brivatraDeviceList.ControllerIndex == (int)port)
                    {
                        found = true;
                        BrivatraVPdApiLib.Instance.SelectLoopBackController(brivatraDeviceList.USBSerialNumber);

                        // The verdict is the transfer's ReturnValue. A result row is stored only
                        // on success; otherwise only the status log records the outcome.
                        var loopBackResults = loopBackTesting.Start(brivatraDeviceList, cableName, brivatraDeviceList.USBSerialNumber);
                        ret = loopBackResults.ReturnValue;
                        if (loopBackResults.ReturnValue)
                        {
                            AddStatusUpdate($"{portID}" + $"\nTransfered bytes - {loopBackResults.TransfersBytes} " +
                                            $"\nReceived bytes - {loopBackResults.ReceivedBytes} " +
                                            $"\nSpeed - {loopBackResults.TransferSpeed}" +
                                            $"\nCable Speed - {loopBackResults.Speed} " +
                                            $"\nCable Name - {loopBackResults.CableName}", ipAddress);
                            valueList = $"{port},{loopBackResults.CableName},{loopBackResults.TransfersBytes},{loopBackResults.ReceivedBytes} " + 
                                         "," + loopBackResults.TransferSpeed
                                         + "," + loopBackResults.Speed + "," + loopBackResults.Result;
                            Add(port, valueList);
                        }
                        else
                        {
                            AddStatusUpdate($"Progress return - {loopBackResults.ReturnValue}", ipAddress);
                        }
                    }
                }

                if(found)
                {
                    break;
                }
            }

            if(!found)
            {
                AddStatusUpdate(" Loop - back device not found", ipAddress);
                ret = false;
            }
           
            return ret;
        }
        #endregion

        #region CSV

        /// <summary>
        /// Rows keep insertion order within each port, which is the order WriteToCsv writes them
        /// in.
        /// </summary>
        private void Add(PortID key , string value)
        {
            if (storeCSVFormate != null)
            {
                storeCSVFormate.Add(new StoreCSVFormate { Key = key, Value = value });
            }
        }
        /// <summary>
        /// Appends one verdict cell. VBUS rows need both flags true. VCONN rows, with true passed
        /// in, use only the current flag, since no voltage check runs there.
        /// </summary>
        private void AddPassOrFail(bool isVCOON = false)
        {
            if (!isVCOON)
            {
                if (verifyVoltage && verifyCurrent) outputValue += "pass,";
                else outputValue += "fail,";
            }
            else {
                if (verifyCurrent) outputValue += "pass,";
                else outputValue += "fail,";
            }
        }

        #endregion

        #region Common methods

        /// <summary>
        /// True only when the decoded contract status is PASS. Any other status, including a failed
        /// decode reported as a status, gives false.
        /// </summary>
        public bool CheckPDCStatus(PortID port , string ipAddress)
        {
            PDO_Decoder.PDC_Status pdcStatus = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(port , ipAddress);
            return pdcStatus.Pdcstatus == PDContractNegotation.PASS;
        }        
        /// <summary>
        /// Stores the report header under PortID value 0, so it is written in that port's group.
        /// The temperature is read live from the heat sink. An exception is logged and the
        /// remaining header rows are skipped.
        /// </summary>
        private void Initialize(string unitSerialNumber , string softwareVersion , string ccSerialNUmber , string ppsSerialNumber)
        {
            try
            {
                 Add(0, $"V-DPWR Serial No. ," + unitSerialNumber);
                 Add(0, $"Control Card SL No. :, " + ccSerialNUmber);
                 Add(0, $"PPS Card SL No. :, " + ppsSerialNumber);
                 Add(0, "BRIVATRA-V-DPWR Production software version: : ," + softwareVersion);
                 Add(0, "BRIVATRA-V-DPWR API Test Software Version: ," + softwareVersion);
                 Add(0, $"Temperature : ,{BrivatraVPdApiLib.Instance.Get_HeatSink_TemperatureValue(ipAddress).MaxTemperature} deg C");
                 Add(0, "WARNING :  ,Observe E-load fans ON/OFF during primary validation");
                 Add(0, "WARNING :  ,Check LCD Display ON status manually during primary validation");

            }
            catch (Exception e)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e);
            }
        }

        /// <summary>
        /// Passes when this port's power LED reports green. The row reads "Tester Cards Booting
        /// Verification,True," or the same with False.
        /// </summary>
        private void CheckPowerLed(LEDSystemStatus ledSystemStatusList , PortID port)
        {
            string ledStatus = "Tester Cards Booting Verification,";
            SystemStatus systemStatus;
            ledSystemStatusList.SystemStatusList.TryGetValue(port, out systemStatus);
            string truthCond;
            if (systemStatus.Power == LED_Color.Green)
            {
                ledStatus += $"True,";
                truthCond = "True";
            }
            else
            {
                ledStatus += $"False,";
                truthCond = "False";
            }
            AddStatusUpdate($" {systemStatus.Port} - LED Status check - {truthCond}", ipAddress);
            Add(port, ledStatus);
            
        }

        /// <summary>
        /// Reads six firmware versions and compares each with its FirmwareVersion constant by exact
        /// string equality. They are built into one CSV cell such as "CC-x(PASS)/TC-y(Fail)/…",
        /// ending with a comma. The full version list also goes to the status log.
        /// </summary>
        private void FirmwareCheck()
        {
            string firmware = "FW version check,";
            string controlCard = BrivatraVPdApiLib.Instance.Get_ControlCard_Firmware_Version(ipAddress);
            string testerCard = BrivatraVPdApiLib.Instance.Get_TesterCard_Firmware_Version(this.portID , ipAddress);
            string pdController = BrivatraVPdApiLib.Instance.Get_PD_Controller_Firmware_Version(this.portID , ipAddress);
            string eload = BrivatraVPdApiLib.Instance.Get_Eload_Firmware_Version(this.portID , ipAddress);
            string pps = BrivatraVPdApiLib.Instance.Get_PPS_Firmware_Version(ipAddress);
            string connectivityManager = BrivatraVPdApiLib.Instance.Get_Connectivity_Manager_Firmware_Version(ipAddress);

            firmware += $"CC-" + controlCard;
            if (controlCard == FirmwareVersion.ControlCard) firmware += $"(PASS)/";
            else firmware += $"(Fail)/";
            firmware += $"TC-" + testerCard;
            if (testerCard == FirmwareVersion.TesterCard) firmware += $"(PASS)/";
            else firmware += $"(Fail)/";
            firmware += $"PD-" + pdController;
            if (pdController == FirmwareVersion.PD_Controller) firmware += $"(PASS)/";
            else firmware += $"(Fail)/";
            firmware += $"E-" + eload;
            if (eload == FirmwareVersion.ELoad) firmware += $"(PASS)/";
            else firmware += $"(Fail)/";
            firmware += $"PPS-" + pps;
            if (pps == FirmwareVersion.PPS) firmware += $"(PASS)/";
            else firmware += $"(Fail)/";
            firmware += $"CM core-" + connectivityManager;
            if (connectivityManager == FirmwareVersion.Connectivity_Manager) firmware += $"(PASS)/";
            else firmware += $"(Fail)/";
            firmware += ",";

            string fWV = $"\nControlcard - " + controlCard + $" \nTester card - " + testerCard + $" \nPD controller - " + pdController + $"\nEload - " + eload +
                $"\nPPS - " + pps + $"\nConnectivity manager- " + connectivityManager;

            AddStatusUpdate($"\n{portID} {fWV}", ipAddress);
            Add(portID, firmware);
        }
        /// <summary>
        /// Builds two rows, sink then source. Each helper appends its cells through ref, so a
        /// helper that bails out early leaves its row with only the label.
        /// </summary>
        private void CheckPDC(PortID portID)
        {
            string pdcVerification = "Sink Mode ,PD Contract Verification Test,";
            
            SinkCheckPDC(ref pdcVerification);
            Add(portID, pdcVerification);

            pdcVerification = "Source Mode ,PD Contract Verification Test,";
            SourceCheckPDC(ref pdcVerification);
            Add(portID, pdcVerification);            
        }

        /// <summary>
        /// Sends loop echo requests to the tester's address with a 32-byte ASCII payload, a 180 ms
        /// timeout and don't-fragment set. Each reply becomes a row under PortID.PD. Any exception
        /// ends the loop and adds a failure row. The method returns true in every case.
        /// </summary>
        private bool PingHost(int loop)
        {
            try
            {
                Add(PortID.PD, "Ping test " + loop );
                Ping pingSender = new Ping();
                PingOptions options = new PingOptions();

                options.DontFragment = true;
                string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
                int timeout = 180;
                for (int i = 0; i < loop; i++)
                {
                    PingReply reply = pingSender.Send(ipAddress, timeout, buffer, options);
                    var val = $"Reply from {reply.Address},bytes={reply.Buffer.Length},time={reply.RoundtripTime}ms, TTL={reply.Options.Ttl}, status={reply.Status}";
                    Add(PortID.PD, val);
                }

            }
            catch (Exception e)
            {
                HelperModule.Debug(" Ping failed ", e);
                Add(PortID.PD, "Ping test failed");
            }
            return true;
        }

        /// <summary>
        /// Sink mode, then detach, attach and a contract read. On PASS, PDO1 is requested at the
        /// contract's requested current, and a 1.0 A load runs for 3000 sleep units. The cell is
        /// written only if the current lies strictly between 950 and 1050 mA. An out-of-window
        /// current is logged but adds no cell, and the e-load is switched off either way. A failed
        /// mode switch returns without adding any cell.
        /// </summary>
        private void SinkCheckPDC(ref string message)
        {
            if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Sink , ipAddress))
            {
                AddStatusUpdate("Sink mode enabled" ,ipAddress);
                AddStatusUpdate(BrivatraVPdApiLib.Instance.Get_Controller_Mode(portID , ipAddress).ToString() , ipAddress);
                
            }
            else {
                AddStatusUpdate("Sink mode not enabled" , ipAddress);
                return;
            }

            if (BrivatraVPdApiLib.Instance.Detach(portID, ipAddress) == 0)
            {
                HelperModule.Sleep(delayTemp);
                AddStatusUpdate($" \n{portID}", ipAddress);
                AddStatusUpdate($" Detach success", ipAddress);

                HelperModule.Sleep(delayTemp);
                if (BrivatraVPdApiLib.Instance.Attach(portID, ipAddress) == 0)
                {
                    AddStatusUpdate($" Attach success", ipAddress);

                    HelperModule.Sleep(delayAPDO);
                    PDO_Decoder.PDC_Status pdcStatus = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(portID, ipAddress);
                    if (pdcStatus.Pdcstatus == PDContractNegotation.PASS)
                    {
                        AddStatusUpdate($" {portID} - PD contract success", ipAddress);
                        if (BrivatraVPdApiLib.Instance.RequestPDO(portID, PDOIndex.PDO1, pdcStatus.RequestedCurrentOrPower, pdcStatus.RequestedCurrentOrPower , ipAddress) == 0)
                        {
                            AddStatusUpdate($" {portID} - Request PDO success", ipAddress);
                            if (BrivatraVPdApiLib.Instance.SetVbusCurrent(1.0, portID, VbusEload.Load1, VBUSModeConfig.CC , ipAddress) == 0)
                            {
                                HelperModule.Sleep(3000);
                                int currentInmA = BrivatraVPdApiLib.Instance.GetVbusCurrent(portID,ipAddress);
                                // The 1000 ± 5% bounds are in mA, matching GetVbusCurrent.
                                // Example: 1020 mA passes and 1050 mA fails.
                                if ((currentInmA < (1000 + 1000 * 0.05)) && (currentInmA > (1000 - 1000 * 0.05)))
                                {
                                    message += pdcStatus.Pdcstatus.ToString() + "," + BrivatraVPdApiLib.Instance.GetVBUSData(portID , ipAddress) + ",";
                                    AddStatusUpdate($" {portID}- {pdcStatus} \nCurrent {(currentInmA / 1000.0)} A" , ipAddress);
                                }
                                else {
                                    AddStatusUpdate($" {portID} Current Value invalid -  {currentInmA} A" , ipAddress);
                                }
                                BrivatraVPdApiLib.Instance.EloadOff(portID , ipAddress);
                            }
                        }
                    }
                    else
                    {
                        // A non-PASS contract adds its status as the cell without trying any load.
                        message += pdcStatus + ",";
                        AddStatusUpdate( $"{pdcStatus}" , ipAddress);
                    }
                }
                else
                {
                    AddStatusUpdate($" Attach failed" , ipAddress);
                }
            }
            else
            {
                AddStatusUpdate($" Detach failed" , ipAddress);
            }
        }
        /// <summary>
        /// Source mode, then detach, attach and a contract read, with no load applied. Both a PASS
        /// and a non-PASS contract add the status plus the VBUS data. A failed mode switch adds
        /// "Failed,", and a failed detach or attach adds nothing.
        /// </summary>
        private void SourceCheckPDC(ref string message)
        {
            if (BrivatraVPdApiLib.Instance.Set_Controller_Mode(ControllerMode.Source , ipAddress))
            {
                AddStatusUpdate("Source  mode enabled", ipAddress);
                AddStatusUpdate(BrivatraVPdApiLib.Instance.Get_Controller_Mode(portID , ipAddress).ToString() , ipAddress);
            }
            else
            {
                AddStatusUpdate("Source mode not enabled", ipAddress);
                message += "Failed,";
                return;
            }
            if (BrivatraVPdApiLib.Instance.Detach(portID, ipAddress) == 0)
            {
                HelperModule.Sleep(delayTemp);
                AddStatusUpdate($" \n{portID}" , ipAddress);
                AddStatusUpdate($" Detach success" , ipAddress);

                HelperModule.Sleep(delayTemp);
                if (BrivatraVPdApiLib.Instance.Attach(portID, ipAddress) == 0)
                {
                    AddStatusUpdate($" Attach success" , ipAddress);
                    HelperModule.Sleep(delayAPDO);
                    PDO_Decoder.PDC_Status pdcStatus = BrivatraVPdApiLib.Instance.DecoderPDContractNegotationStatus(portID , ipAddress);
                    if (pdcStatus.Pdcstatus == PDContractNegotation.PASS)
                    {
                        HelperModule.Sleep(delayAPDO);
                        AddStatusUpdate($" {portID} - PD contract success" , ipAddress);
                        message += pdcStatus.Pdcstatus.ToString() + ","+ BrivatraVPdApiLib.Instance.GetVBUSData(portID , ipAddress) + ",";
                    }
                    else
                    {
                        message += pdcStatus + ","+ BrivatraVPdApiLib.Instance.GetVBUSData(portID ,ipAddress) + ",";
                        AddStatusUpdate($" {pdcStatus}" , ipAddress);
                    }
                }
                else
                {
                    AddStatusUpdate($" Attach failed" , ipAddress);
                }
                
            }
            else
            {
                AddStatusUpdate($" Detach failed" , ipAddress);
            }
           
        }

        /// <summary>
        /// Builds the report name from the unit serial, test name, control-card serial and protocol
        /// number, plus the local time with '/', ':' and spaces replaced by '_'; '-' is then
        /// replaced too. It creates one folder per report, writes the CSV and text files into it,
        /// and opens the folder through Process.Start. Errors are logged, not thrown.
        /// </summary>
        private void WriteToFile(string unitSerialNumber , string testCaseName , List<PortID> portID = null)
        {
            try
            {
                
                string directory = @"C:\BRIVATRA\BRIVATRA-VDPWR\Reports\Production\";
                BrivatraVPdApiLib.Instance.Get_ControlCard_SerialNumber(out int controlCardSerialNumber, out int protocolNumber, out int ppsNumber, out int versionNumber , ipAddress);
                // DateTime.ToString uses the current culture, so the characters removed here
                // depend on that culture's date and time format.
                var currentTime = DateTime.Now.ToString().Replace("/", "_").Replace(":", "_").Replace(" ", "_");
                var fileName = $"{unitSerialNumber}_{testCaseName}_Report_SlNo_{controlCardSerialNumber}_RevNo_{protocolNumber}_{currentTime}";
                fileName = fileName.Replace("-", "_");
                var folderLocation = directory + fileName + @"\";
                HelperModule.AddStatusUpdate("FileName - "+fileName,"",delayTemp:delayTemp);
                HelperModule.AddStatusUpdate("Dic - "  +folderLocation, "", delayTemp: delayTemp);
                if (!Directory.Exists(folderLocation)) Directory.CreateDirectory(folderLocation);
                fileName += ".csv";
                WriteToCsv(folderLocation, fileName , portID);
                System.Diagnostics.Process.Start(folderLocation);

            }
            catch (Exception e)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name,e);
            }
        }
        /// <summary>
        /// Writes rows grouped by PortID in enum declaration order, each group in insertion order,
        /// followed by a final blank line. The portID list is only null-checked, and nothing is
        /// written when it is null. The status log then goes to a file with the same name and a
        /// .txt extension, which is passed to ResultFile.Encrypt.
        /// </summary>
        private void WriteToCsv(string directory , string fileName , List<PortID> portID = null)
        {
            if (portID != null)
            {
                var path = Path.Combine(directory, fileName);
                using (StreamWriter outputFile = new StreamWriter(path))
                {
                    if (storeCSVFormate != null && storeCSVFormate.Count > 0)
                    {
                        foreach (PortID port in Enum.GetValues(typeof(PortID)))
                        {
                            foreach (StoreCSVFormate csv in storeCSVFormate)
                            {
                                if (csv.Key == port) outputFile.WriteLine(csv.Value);
                             }
                        }
                        outputFile.WriteLine("\n");
                    }
                    outputFile.Close();
                }

                if (statusWriteFile != null)
                {
                    path = path.Replace(".csv", ".txt");
                    // AppendText adds to an existing file of that name instead of replacing it.
                    using (StreamWriter outputFile = File.AppendText(path))
                    {
                        foreach (string line in statusWriteFile) outputFile.WriteLine(line);
                        outputFile.Close();
                    }
                    ResultFile resultFile = new ResultFile();
                    resultFile.Encrypt(path , "ENCRYPTION_PASSWORD_PLACEHOLDER");
                }


                else
                {
                    HelperModule.Debug("Textbox is empty!!!!!!!!!!!!!!!!!!!!!!!!!");
                }
            }
        }

        /// <summary>
        /// Shows the message through HelperModule, tagged with the address, and keeps the message
        /// alone for the text report.
        /// </summary>
        private void AddStatusUpdate(string message, string ipAddress = "")
        {
            HelperModule.AddStatusUpdate(message, ipAddress, delayTemp: delayTemp);
            statusWriteFile.Add(message);
        }
        #endregion

    }
}
