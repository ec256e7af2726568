/*
 * Drives the calibration library against the tester reached through BrivatraVPdApiLib.Instance and
 * the bench instrument classes: loop-back runs, cable emulation, the final check list, result-file
 * encryption, instruments, the eload streamer, ports and status polling. Loop-back tests take the
 * first device the library lists as the plug. SystemDetails, Port, HelperModule.StatusUpdated and
 * StatusEventHandler are static and shared between tests, so each test removes its listeners and
 * resets the connected flag in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VseriesCalLibrary;
using VseriesCalLibrary.Calib;
using VseriesCalLibrary.Communication;
using VseriesCalLibrary.LibraryModules;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary_V1;
using Xunit;

namespace VseriesCal.Tests
{
    public class LoopBackTests
    {
        /// <summary>
        /// First throws when the library lists no device.
        /// </summary>
        static BRIVATRADeviceList Plug() => BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList.Values.First();

        /// <summary>
        /// Copies the plug field by field with only Speed changed, so the listed device object
        /// itself is left as it was.
        /// </summary>
        static BRIVATRADeviceList WithSpeed(BRIVATRADeviceList plug, int speed) => new BRIVATRADeviceList
        {
            FriendlyName = plug.FriendlyName, SerialNumber = plug.SerialNumber, USBSerialNumber = plug.USBSerialNumber,
            ControllerIndex = plug.ControllerIndex, Speed = speed,
        };

        [Fact]
        public void LoopBackTestCountsEchoedBytesAndJudgesBySpeed()
        {
            BRIVATRADeviceList plug = Plug();
            LoopBackResults results = new LoopBackTesting().Start(plug, "C to C", plug.USBSerialNumber);
            Assert.True(results.ReturnValue);
            Assert.Equal("PASS", results.Result);
            // A SuperSpeed plug whose transfers all come back passes.
            Assert.Equal(LinkSpeed.SuperSpeed.ToString(), results.Speed);
            Assert.Equal("C to C", results.CableName);
            // The expected count is 500 × 65536 bytes shown in bits, 262144000 b; the received
            // count must match it and FailedBytes must be 0b.
            Assert.Equal((500 * 65536 * 8) + " b", results.TransfersBytes);
            Assert.Equal(results.TransfersBytes, results.ReceivedBytes);
            Assert.Equal("0b", results.FailedBytes);
            Assert.EndsWith(" Mbps", results.TransferSpeed);
        }

        [Fact]
        public void LoopBackVerdictFailsForAnUnknownLinkSpeedAndAFailedTransfer()
        {
            BRIVATRADeviceList plug = Plug();
            // Speed 9 is no LinkSpeed member: the transfers still work (ReturnValue true), but the
            // verdict is Fail.
            LoopBackResults unknown = new LoopBackTesting().Start(WithSpeed(plug, 9), "A to C", plug.USBSerialNumber);
            Assert.True(unknown.ReturnValue);
            Assert.Equal("Fail", unknown.Result);

            // A serial number no device has makes the transfer fail: ReturnValue is false, the
            // verdict Fail and TransferSpeed "Failed".
            LoopBackResults noPlug = new LoopBackTesting().Start(plug, "A to C", "NO-SUCH-PLUG");
            Assert.False(noPlug.ReturnValue);
            Assert.Equal("Fail", noPlug.Result);
            Assert.Equal("Failed", noPlug.TransferSpeed);
        }

        [Fact]
        public async System.Threading.Tasks.Task StopEndsARunningLoopBackTestBeforeItsVerdict()
        {
            BRIVATRADeviceList plug = Plug();
            // The two-argument Start finds its plug through SelectedUSBSerialNumber_LoopBack, so
            // the field is set before either run starts.
            SystemDetails.SelectedUSBSerialNumber_LoopBack = plug.USBSerialNumber;
            var loopBackTesting = new LoopBackTesting();
            var run = System.Threading.Tasks.Task.Run(() => loopBackTesting.Start(plug, "C to C", plug.USBSerialNumber));
            // The two-argument overload starts only after the first run ends, so Stop is tried on
            // each of them in turn.
            var olderRun = run.ContinueWith(_ => loopBackTesting.Start(plug, "C to C"));
            // Calls Stop every 100 ms until both runs have finished, so whichever run is active
            // gets stopped.
            while (!olderRun.IsCompleted)
            {
                loopBackTesting.Stop();
                await System.Threading.Tasks.Task.Delay(100);
            }
            // A stopped run must not report PASS; any other verdict is accepted.
            Assert.NotEqual("PASS", (await run).Result);
            Assert.NotEqual("PASS", (await olderRun).Result);
        }

        [Fact]
        public void OlderLoopBackStartJudgesTheUnitsValidationRuns()
        {
            BRIVATRADeviceList plug = Plug();
            var loopBackTesting = new LoopBackTesting();
            // With no device matching the selected serial, the two-argument Start fails.
            SystemDetails.SelectedUSBSerialNumber_LoopBack = "NO-SUCH-PLUG";
            Assert.False(loopBackTesting.Start(plug, "C to C").ReturnValue);

            SystemDetails.SelectedUSBSerialNumber_LoopBack = plug.USBSerialNumber;
            LoopBackReturnStatus status = loopBackTesting.Start(plug, "C to C");
            Assert.True(status.ReturnValue);
            Assert.Equal("PASS", status.Result);
            Assert.Equal("C to C", status.CableName);
            Assert.Equal(status.TransfersBytes, status.ReceivedBytes);
        }
    }

    public class CableEmulationTests
    {
        /// <summary>
        /// Listens to HelperModule.StatusUpdated only while EmulateCable runs and detaches in
        /// finally, so the static event holds no handler into this list afterwards.
        /// </summary>
        static List<string> Emulate(RESPONSE_TYPE responseType, out bool accepted)
        {
            var lines = new List<string>();
            Action<string, string> listen = (message, ip) => lines.Add(message);
            HelperModule.StatusUpdated += listen;
            try
            {
                // CableSelectionValue._5A is the cable current handed in; it shows up in the
                // Passive Cable VDO checked below.
                accepted = new CableEmulation().EmulateCable(PortID.Port1, responseType, CableSelectionValue._5A, "");
            }
            finally
            {
                HelperModule.StatusUpdated -= listen;
            }
            return lines;
        }

        [Fact]
        public void IdentityResponseIsBuiltHandedOnAndReattached()
        {
            List<string> lines = Emulate(RESPONSE_TYPE.RESPONSE_DISCOVER_IDENTITY, out bool accepted);
            Assert.True(accepted);
            // Two "Attach command sent" lines, one of them the reattach after the accepted
            // response; the refused case below has only one.
            Assert.Equal(2, lines.Count(l => l == "Attach command sent"));
            // The message printout is the last status line raised.
            string printout = lines.Last();
            // Laid out as in VendorDefinedMessage, header bits [14:12] of 514Fh are 5, matching
            // Data Objects [1] to [5].
            Assert.Contains("Message Header = 514Fh", printout);
            // FF008041h has bit 15 set (structured), command type 1 in bits [7:6] (ACK) and
            // command 1 (Discover Identity).
            Assert.Contains("Data Object [1] = FF008041h", printout);
            // Bits [29:27] of 1800227Fh are 3, a passive cable in the ID Header VDO.
            Assert.Contains("Data Object [2] = 1800227Fh", printout);
            Assert.Contains("Data Object [3] = 0000014Dh", printout);
            Assert.Contains("Data Object [4] = 00060000h", printout);
            // In 00082442h, bits [6:5] are 2 (5 A, from _5A) and bits [19:18] are 2 (Type-C).
            Assert.Contains("Data Object [5] = 00082442h", printout);
        }

        [Fact]
        public void EmptyResponseIsRefusedAndNotReattached()
        {
            // 0 names no RESPONSE_TYPE member; the emulation refuses it, sends no reattach and
            // prints no message.
            List<string> lines = Emulate((RESPONSE_TYPE)0, out bool accepted);
            Assert.False(accepted);
            Assert.Equal(1, lines.Count(l => l == "Attach command sent"));
            Assert.DoesNotContain(lines, l => l.Contains("Message Header"));
        }
    }

    public class FinalCheckListTests
    {
        [Fact]
        public void ResultsAreAppendedToTheirRows()
        {
            // A result is appended after its row's text, giving "number,text,result"; row 2 has
            // none, so it keeps its text as stored, leading space and trailing comma included.
            var sheet = new FinalCheckList().Get(new Dictionary<int, string> { { 3, "C-1001" }, { 20, "PASS" } });
            Assert.Equal("3,Control Card SL No. :,C-1001", sheet[3]);
            Assert.Equal("20,FW version check,PASS", sheet[20]);
            Assert.Equal(" 2, V-UP Serial No. :BRIVATRA-PWR-,BRIVATRA-PWR-YYYYXXX,", sheet[2]);
        }

        [Fact]
        public void RowsParseTheSheetAndUnknownKeysAddRows()
        {
            var list = new FinalCheckList();
            var sheet = list.Get(new Dictionary<int, string>());
            // The sheet parses into 70 rows keyed by number; row 57 keeps the commas inside its
            // text, and the empty row 17 is just its number and a comma.
            Assert.Equal(70, sheet.Count);
            Assert.Equal("57,Visual Inspection of Heatsinks, PCBs,fixings etc,", sheet[57]);
            Assert.Equal("17,", sheet[17]);
            Assert.Equal("70,Tracking No.: ,", sheet[70]);

            // Results build up over calls on one list: row 17 gains "a," and then "b,", and the
            // unknown key 99 adds a row holding only the result.
            sheet = list.Get(new Dictionary<int, string> { { 99, "extra" }, { 17, "a," } });
            sheet = list.Get(new Dictionary<int, string> { { 17, "b," } });
            Assert.Equal("extra", sheet[99]);
            Assert.Equal("17,a,b,", sheet[17]);
            // A null result map gives null rather than the sheet.
            Assert.Null(list.Get(null));
        }
    }

    public class ResultFileTests
    {
        [Fact]
        public void EncryptThenDecryptRestoresTheText()
        {
            string plain = Path.Combine(WorkFolder.Path, "report.txt");
            File.WriteAllText(plain, "Port1,5V,PASS\n");
            var file = new ResultFile();
            // Encrypting report.txt writes report.g beside it; Decrypt with ".txt" writes
            // report_Decoded.txt, both calls using the same password.
            Assert.True(file.Encrypt(plain, "PASSWORD"));
            string crypt = Path.Combine(WorkFolder.Path, "report.g");
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(crypt));
            Assert.True(file.Decrypt(crypt, ".txt", "PASSWORD"));
            Assert.Equal("Port1,5V,PASS\n", File.ReadAllText(Path.Combine(WorkFolder.Path, "report_Decoded.txt")));
            // A missing input gives false rather than throwing.
            Assert.False(file.Encrypt(Path.Combine(WorkFolder.Path, "missing.txt"), "PASSWORD"));

            string csv = Path.Combine(WorkFolder.Path, "calib.csv");
            File.WriteAllText(csv, "Port2,9V,PASS\n");
            Assert.True(file.Encrypt(csv, "PASSWORD"));
            // Encrypting leaves the source file's text as it was.
            Assert.Equal("Port2,9V,PASS\n", File.ReadAllText(csv));
        }
    }

    public class BenchInstrumentTests
    {
        const string Supply = "USB0::0x2A8D::0x1202::MY0001::INSTR";
        const string Load = "USB0::0x05E6::0x2380::LD0001::INSTR";

        [Fact]
        public void SupplyVoltageIsSetAndVerifiedWithinTenPercent()
        {
            // Open returns 0 on success, as SetCurrentLimit and Close do below.
            Assert.Equal(0, PowerSupply.Open(Supply));
            Assert.True(PowerSupply.IsOpen);
            Assert.Contains(Supply, PowerSupply.IDN());
            Assert.True(PowerSupply.SetVerifyVoltage(5));
            Assert.Equal(5, PowerSupply.MeasureVoltage());
            // The band is 10% of the target: 5.5 ± 0.55 holds the 5 V reading, while 5.6 ± 0.56
            // and 4.5 ± 0.45 do not.
            Assert.True(PowerSupply.VerifyVoltage(5.5));
            Assert.False(PowerSupply.VerifyVoltage(5.6));
            Assert.False(PowerSupply.VerifyVoltage(4.5));
            Assert.Equal(0, PowerSupply.SetCurrentLimit("1.25"));
            Assert.Equal(1.25, PowerSupply.MeasureCurrent());
            Assert.Equal(0, PowerSupply.Close());
        }

        [Fact]
        public void SupplyThatIsNotOpenFailsVerification()
        {
            // A malformed resource gives a non-zero code and leaves the supply closed, so
            // verification fails; switching the output still returns 0.
            Assert.NotEqual(0, PowerSupply.Open("not a resource"));
            Assert.False(PowerSupply.IsOpen);
            Assert.False(PowerSupply.VerifyVoltage(0));
            Assert.Equal(0, PowerSupply.PowerSupplyONOFF(true));
        }

        [Fact]
        public void SupplySendsAndReadsDotDecimalsUnderDecimalCommaCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // Under de-DE the decimal separator is a comma, so 5.5 and 1.25 read back equal
                // only if they are written and parsed independent of culture.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal(0, PowerSupply.Open(Supply));
                Assert.True(PowerSupply.SetVerifyVoltage(5.5));
                Assert.Equal(5.5, PowerSupply.MeasureVoltage());
                Assert.Equal(0, PowerSupply.SetCurrentLimit("1.25"));
                Assert.Equal(1.25, PowerSupply.MeasureCurrent());
            }
            finally
            {
                // Restores the thread's culture so later tests on this thread are unaffected.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExternalLoadIsSetAndReadBack()
        {
            Assert.Equal(0, ExternalEload.Open(Load));
            Assert.True(ExternalEload.ConfigEload(5, 1, 0));
            Assert.True(ExternalEload.SetCurrent(1.5, 0));
            Assert.Equal(1.5, ExternalEload.GetCurrent());
            Assert.True(ExternalEload.SetSlewRate(0.1));
            Assert.Equal(0.1, ExternalEload.GetSlewRate());
            Assert.True(ExternalEload.TurnOnOff(true));

            // Reopening with another EloadInstrument member switches the load model; the current
            // limit then reads back as set.
            Assert.Equal(0, ExternalEload.Open(Load, EloadInstrument.Chroma_63123A));
            Assert.True(ExternalEload.SetCurrentLimit(2));
            Assert.True(ExternalEload.GetCurrentLimit(out double limit));
            Assert.Equal(2, limit);
        }

        [Fact]
        public void InstrumentsListsOpenedResourcesAndNamesThem()
        {
            Assert.Equal(0, PowerSupply.Open(Supply));
            var instruments = new Instruments();
            // An opened supply appears in the equipment list under its address, and its VISA name
            // contains that address; an unknown resource gets an empty name.
            Assert.Contains(instruments.GetEquipmentInfos(), info => info.IOAddress == Supply);
            Assert.Contains(Supply, instruments.GetVisaName(Supply));
            Assert.Equal("", instruments.GetVisaName("bad"));
        }
    }

    public class StreamerDataTests
    {
        [Fact]
        public void AverageTakesTheChannelsSamplesAndDigitsAreChecked()
        {
            // In these samples the first field is the channel's offset from VBUS (VBUS 6 → 0,
            // DPLUS 8 → 2, CC2 11 → 5), so VBUS averages (100 + 201) / 2 = 150.5, cut to 150.
            var data = new List<EloadStreamData>
            {
                new EloadStreamData(0, 100), new EloadStreamData(0, 201), new EloadStreamData(5, 999), new EloadStreamData(2, 7),
            };
            var streamer = new StreamerData();
            Assert.Equal(150, streamer.GetAverageEloadData(data, EloadChannels.VBUS));
            Assert.Equal(999, streamer.GetAverageEloadData(data, EloadChannels.CC2));
            Assert.Equal(7, streamer.GetAverageEloadData(data, EloadChannels.DPLUS));
            // Vref (offset 3) has no samples and the empty list has none at all; both give 0.
            Assert.Equal(0, streamer.GetAverageEloadData(data, EloadChannels.Vref));
            Assert.Equal(0, streamer.GetAverageEloadData(new List<EloadStreamData>(), EloadChannels.VBUS));

            // Only digit characters pass, so a letter or a minus sign fails.
            Assert.True(StreamerData.IsDigit("40960"));
            Assert.False(StreamerData.IsDigit("12a"));
            Assert.False(StreamerData.IsDigit("-1"));
        }

        [Fact]
        public void ReadingAfterTheStreamerThreadEndedReturns()
        {
            var streamer = new StreamerData();
            streamer.StartEloadStreamer(false);
            List<EloadStreamData> data = null;
            // Reads on a background thread, so a read that never returns fails the 5 s Join
            // instead of blocking the test run.
            var reader = new Thread(() => data = streamer.GetEoadData()) { IsBackground = true };
            reader.Start();
            Assert.True(reader.Join(5000));
            Assert.Empty(data);
        }
    }

    public class PortAndStatusTests
    {
        [Fact]
        public void PortsAreAddedSelectedAndRemoved()
        {
            // ControllerID declares no members, so units are made by casting numbers; 42 is never
            // added.
            var controller = (ControllerID)41;
            var details = new ControllerDetails { PortID = PortID.Port1, IpAddress = "sim-unit", IsConnected = true };
            Port.Add(controller, details);
            // Add without details selects the details already stored for the controller.
            Port.Add(controller);
            Assert.True(Port.GetPortDetails(controller, out ControllerDetails found));
            Assert.Same(details, found);
            Assert.Same(details, Port.SelectedPorts[controller]);

            var replaced = new ControllerDetails { PortID = PortID.Port1, IpAddress = "sim-unit-2" };
            // Adding again replaces the stored details, and the next Add without details selects
            // the new ones.
            Port.Add(controller, replaced);
            Port.Add(controller);
            Assert.Same(replaced, Port.SelectedPorts[controller]);

            // Remove also drops the controller from the selected ports.
            Port.Remove(controller);
            Assert.False(Port.SelectedPorts.ContainsKey(controller));
            Assert.False(Port.GetPortDetails((ControllerID)42, out _));
        }

        [Fact]
        public void StatusPollingPublishesAndStops()
        {
            // Marks a device connected for the polling; finally stops it, clears the flag and
            // waits, so later tests start without polling.
            SystemDetails.IsDeviceConnected = true;
            try
            {
                // The default request leaves VBUS at 5000 mV.
                Assert.Equal(0, BrivatraVPdApiLib.Instance.SetDefaultRequest(PortID.Port1, ""));
                LEDSystemStatus status = SystemDetails.GetData();
                Assert.True(status.ReturnValue);
                SystemDetails.GetIndividualPort(PortID.Port1, out SystemStatus port);
                Assert.Equal(5000, port.VBUS_Voltage);

                SystemDetails.Stop();
                Thread.Sleep(300);
                // With polling stopped, this PDO2 request changes the port, but the stored status
                // still reads 5000 mV because nothing refreshes it.
                Assert.Equal(0, BrivatraVPdApiLib.Instance.RequestPDO(PortID.Port1, PDOIndex.PDO2, 3, 3, ""));
                Thread.Sleep(300);
                SystemDetails.GetIndividualPort(PortID.Port1, out port);
                Assert.Equal(5000, port.VBUS_Voltage);

                // A direct GetData refreshes the stored status, which now shows the 9000 mV of the
                // PDO2 request.
                SystemDetails.GetData();
                SystemDetails.GetIndividualPort(PortID.Port1, out port);
                Assert.Equal(9000, port.VBUS_Voltage);
            }
            finally
            {
                SystemDetails.Stop();
                SystemDetails.IsDeviceConnected = false;
                Thread.Sleep(300);
            }
        }

        [Fact]
        public void StatusEventsReachTheirOwnListeners()
        {
            var raised = new List<string>();
            // Each handler tags the sender with its event, so both routing and order are checked.
            EventHandler progress = (sender, e) => raised.Add("progress:" + sender);
            EventHandler speed = (sender, e) => raised.Add("speed:" + sender);
            StatusEventHandler.ProgressDataChanged += progress;
            StatusEventHandler.TransferdSpeedEventHandler += speed;
            try
            {
                StatusEventHandler.OnProgressValueChanged("a");
                StatusEventHandler.OnTransferdSpeedEventHandler("b");
                // OnDataChanged raises an event neither handler is on, so only the first two
                // entries appear.
                StatusEventHandler.OnDataChanged("c");
            }
            finally
            {
                StatusEventHandler.ProgressDataChanged -= progress;
                StatusEventHandler.TransferdSpeedEventHandler -= speed;
            }
            Assert.Equal(new[] { "progress:a", "speed:b" }, raised);
        }
    }
}
