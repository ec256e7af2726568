// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// the API to V-series units (V-UP / V-DPWR), which drives the hardware over Ethernet/USB. Here
// one simulated unit answers every address: commands succeed (0 for int results, true for bool
// ones), read-backs return what was last set through the API, identity and capabilities are
// fixed, and its USB loop-back plug echoes what is written to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace VseriesControllerLibrary_V1
{
    public sealed class BrivatraVPdApiLib
    {
        public static BrivatraVPdApiLib Instance { get; } = new BrivatraVPdApiLib();

        private const int Success = 0, Failure = -1;
        private const string UnitSerialNumber = "VDPWR-SIM-0001";
        private const int ControlCardSerial = 1001, ControlCardRevision = 1, ControlCardVersion = 1;
        private const int PpsCardSerial = 2001, BackPlaneSerial = 4001, TesterCardNumber = 3001, TesterCardRevision = 1;
        private const int HeatSinkDegrees = 35, VconnMilliVolts = 5000;
        /// <summary>One step of the calibration load, in A.</summary>
        private const double StepAmps = 0.001;

        /// <summary>What was last set on a port: contract voltage (V) and current, loads (A).</summary>
        private sealed class PortState
        {
            public double Voltage = 5, RequestedCurrent = 3, VbusCurrent, VconnCurrent;
        }

        private sealed class LoopBackPlug
        {
            public BRIVATRADeviceList Device;
            public readonly List<byte> Pending = new List<byte>();
        }

        private readonly Dictionary<PortID, PortState> ports = new Dictionary<PortID, PortState>();
        private readonly ConcurrentDictionary<string, ControllerMode> modes = new ConcurrentDictionary<string, ControllerMode>();
        private readonly Dictionary<string, LoopBackPlug> plugs = new Dictionary<string, LoopBackPlug>();
        private double ppsVoltage;

        private BrivatraVPdApiLib()
        {
            // The unit has one super-speed loop-back plug, on Port1.
            var plug = new BRIVATRADeviceList
            {
                FriendlyName = "BRIVATRA USB LoopBack", SerialNumber = "LB-0001", USBSerialNumber = "LB-0001",
                ControllerIndex = (int)PortID.Port1, Speed = (int)LinkSpeed.SuperSpeed,
            };
            plugs[plug.USBSerialNumber] = new LoopBackPlug { Device = plug };
        }

        #region Identity, firmware, status

        public string GetSerialNumber(string ipAddress) => UnitSerialNumber;

        public string Get_ControlCard_SerialNumber(string ipAddress = "") => "C-" + ControlCardSerial + " Rev " + ControlCardRevision;

        public bool Get_ControlCard_SerialNumber(out int serialNumber, out int revision, out int ppsSerialNumber, out int version, string ipAddress)
        {
            serialNumber = ControlCardSerial; revision = ControlCardRevision; ppsSerialNumber = PpsCardSerial; version = ControlCardVersion;
            return true;
        }

        public bool Get_ControlCard_SerialNumber(out int serialNumber, out int revision, out int backPlaneSerialNumber, string ipAddress)
        {
            serialNumber = ControlCardSerial; revision = ControlCardRevision; backPlaneSerialNumber = BackPlaneSerial;
            return true;
        }

        public string Get_TesterCard_SerialNumber(PortID port, string ipAddress = "") => "F-" + TesterCardNumber + " Rev " + TesterCardRevision;

        public bool Get_TesterCard_SerialNumber(PortID port, out int cardNumber, out int revision, string ipAddress = "")
        {
            cardNumber = TesterCardNumber; revision = TesterCardRevision;
            return true;
        }

        public string Get_ControlCard_Firmware_Version(string ipAddress = "") => "6.1.2";
        public string Get_TesterCard_Firmware_Version(PortID port, string ipAddress = "") => "6.2.10";
        public string Get_PD_Controller_Firmware_Version(PortID port, string ipAddress = "") => "6.1.8";
        public string Get_Eload_Firmware_Version(PortID port, string ipAddress = "") => "1.7";
        public string Get_PPS_Firmware_Version(string ipAddress) => "4.10";
        public string Get_Connectivity_Manager_Firmware_Version(string ipAddress) => "7.6";

        public HeatSinkTemperature Get_HeatSink_TemperatureValue(string ipAddress) => new HeatSinkTemperature { MaxTemperature = HeatSinkDegrees };

        /// <summary>Every port with a green power LED and its VBUS as last set.</summary>
        public LEDSystemStatus TesterCard_System_Status(string ipAddress)
        {
            var status = new LEDSystemStatus { ReturnValue = true, TemperatureValues = Get_HeatSink_TemperatureValue(ipAddress) };
            foreach (PortID port in Enum.GetValues(typeof(PortID)))
            {
                PortState state = Port(port);
                status.SystemStatusList[port] = new SystemStatus
                {
                    Port = port, Power = LED_Color.Green, VBUS_Voltage = Milli(state.Voltage), VBUS_Current = Milli(state.VbusCurrent),
                };
            }
            return status;
        }

        #endregion

        #region Controller and PD

        public bool InitilizeController(string ipAddress) => true;

        public bool Set_Controller_Mode(ControllerMode mode, string ipAddress)
        {
            modes[ipAddress ?? ""] = mode;
            return true;
        }

        public ControllerMode Get_Controller_Mode(PortID port, string ipAddress) =>
            modes.TryGetValue(ipAddress ?? "", out ControllerMode mode) ? mode : ControllerMode.Sink;

        public int Attach(PortID port, string ipAddress) => Success;
        public int Detach(PortID port, string ipAddress) => Success;
        public int CableSelection(PortID port, CableType cableType, string ipAddress) => Success;
        public int RaSelection(PortID port, Ra_Selection raSelection, string ipAddress) => Success;
        public int VCONNLoadSwitch(PortID port, VCONN_Load_Switch loadSwitch, string ipAddress) => Success;

        /// <summary>
        /// Takes a response whose message header counts the data objects that follow it; an empty
        /// message, or one with no VDM header, is refused.
        /// </summary>
        public bool Configure_VDM_Response(PortID port, VendorDefinedMessage message, RESPONSE_TYPE responseType, string ipAddress)
        {
            List<uint> words = message?.GetByteData();
            return words != null && words.Count > 1 && ((words[0] >> 12) & 7) == words.Count - 1;
        }

        public PDO_Decoder.SourceCapabilities SourceCapabilities(PortID port, string ipAddress) => SourceCapabilities(port, out _, ipAddress);

        /// <summary>The unit's capabilities; capabilities gets one line per PDO.</summary>
        public PDO_Decoder.SourceCapabilities SourceCapabilities(PortID port, out string capabilities, string ipAddress)
        {
            var caps = new PDO_Decoder.SourceCapabilities();
            caps.PDOlist.AddRange(Advertised());
            capabilities = string.Join("\n", caps.PDOlist.Select(p => string.Format(CultureInfo.InvariantCulture,
                p.PdoType == PDOSupplyType.AUGMENTED ? "PDO{0} APDO {1}-{2} V {3} A" : "PDO{0} Fixed {2} V {3} A",
                p.PDO_Index, p.MinVoltage, p.Voltage, p.Current)));
            return caps;
        }

        /// <summary>Fixed 5, 9, 15 and 20 V at 3 A, and a 3.3-11 V 3 A APDO.</summary>
        private static IEnumerable<PDO> Advertised()
        {
            double[] fixedVolts = { 5, 9, 15, 20 };
            for (int i = 0; i < fixedVolts.Length; i++)
                yield return new PDO { PDO_Index = i + 1, PdoType = PDOSupplyType.FIXED_SUPPLY, MinVoltage = fixedVolts[i], Voltage = fixedVolts[i], Current = 3 };
            yield return new PDO { PDO_Index = 5, PdoType = PDOSupplyType.AUGMENTED, MinVoltage = 3.3, Voltage = 11, Current = 3 };
        }

        public PDO_Decoder.PDC_Status DecoderPDContractNegotationStatus(PortID port, string ipAddress) => new PDO_Decoder.PDC_Status
        {
            Pdcstatus = PDContractNegotation.PASS, ActiveCcLine = CCline.Cc1, RequestedCurrentOrPower = Port(port).RequestedCurrent,
        };

        /// <summary>Fails for an index the unit does not advertise; otherwise VBUS takes the PDO's voltage.</summary>
        public int RequestPDO(PortID port, PDOIndex pdoIndex, double operatingCurrent, double maxCurrent, string ipAddress)
        {
            PDO pdo = Advertised().FirstOrDefault(p => p.PDO_Index == (int)pdoIndex);
            if (pdo == null)
                return Failure;
            PortState state = Port(port);
            state.Voltage = pdo.Voltage;
            state.RequestedCurrent = operatingCurrent;
            return Success;
        }

        /// <summary>Fails unless the index is an APDO and the voltage lies in its range.</summary>
        public int RequestAPDO(PortID port, PDOIndex pdoIndex, double current, double voltage, string ipAddress)
        {
            PDO pdo = Advertised().FirstOrDefault(p => p.PDO_Index == (int)pdoIndex && p.PdoType == PDOSupplyType.AUGMENTED);
            if (pdo == null || voltage < pdo.MinVoltage || voltage > pdo.Voltage)
                return Failure;
            PortState state = Port(port);
            state.Voltage = voltage;
            state.RequestedCurrent = current;
            return Success;
        }

        /// <summary>Requests the first PDO at its full current.</summary>
        public int SetDefaultRequest(PortID port, string ipAddress = "")
        {
            PDO first = Advertised().First();
            return RequestPDO(port, (PDOIndex)first.PDO_Index, first.Current, first.Current, ipAddress);
        }

        #endregion

        #region Eloads and readings

        public int SetVbusCurrent(double current, PortID port, VbusEload vbusEload, VBUSModeConfig mode, string ipAddress)
        {
            Port(port).VbusCurrent = current;
            return Success;
        }

        public int SetVbusCurrent_Internal(string ipAddress, double current, PortID port, VbusEload vbusEload, VBUSModeConfig mode, EloadChannels channel) =>
            SetVbusCurrent(current, port, vbusEload, mode, ipAddress);

        public int VbusCurrentStepIncDec(string ipAddress, StepIncDec step, PortID port, VbusEload vbusEload, VBUSModeConfig mode, EloadChannels channel)
        {
            PortState state = Port(port);
            state.VbusCurrent = Step(state.VbusCurrent, step);
            return Success;
        }

        public int SetVCONNCurrent_Internal(string ipAddress, double current, PortID port, VconnEload vconnEload, CCline ccLine, VCONNModeConfig mode, EloadChannels channel)
        {
            Port(port).VconnCurrent = current;
            return Success;
        }

        public int SetVCONNCurrent_Internal(double current, string ipAddress, PortID port, VconnEload vconnEload, CCline ccLine, VCONNModeConfig mode, EloadChannels channel) =>
            SetVCONNCurrent_Internal(ipAddress, current, port, vconnEload, ccLine, mode, channel);

        public int VconnCurrentStepIncDec(string ipAddress, StepIncDec step, PortID port, VconnEload vconnEload, CCline ccLine, VCONNModeConfig mode, EloadChannels channel)
        {
            PortState state = Port(port);
            state.VconnCurrent = Step(state.VconnCurrent, step);
            return Success;
        }

        public int ConfigADCVoltage(PortID port, string ipAddress, EloadChannels channel, VbusEload vbusEload, TypeCVbusEload typeCVbusEload,
            VconnEload vconnEload, CCline ccLine, VBUSModeConfig vbusMode, VCONNModeConfig vconnMode) => Success;

        public int EloadOff(PortID port, string ipAddress)
        {
            PortState state = Port(port);
            state.VbusCurrent = 0;
            state.VconnCurrent = 0;
            return Success;
        }

        public int EloadPorgramingMode(PortID port, Command command, string ipAddress) => Success;
        public int EloadPorgramingMode(PortID port, EloadProgramingPort programingPort, EloadProgramingMode mode, string ipAddress) => Success;
        public bool Update_Eload_Firmware(string comPort, string firmwareFilePath) => true;

        public bool Get_VBUS_Voltage_Current(PortID port, out int voltageInMilliVolt, out int currentInMilliAmp, string ipAddress)
        {
            PortState state = Port(port);
            voltageInMilliVolt = Milli(state.Voltage);
            currentInMilliAmp = Milli(state.VbusCurrent);
            return true;
        }

        public int GetVbusCurrent(PortID port, string ipAddress) => Milli(Port(port).VbusCurrent);

        public string GetVBUSData(PortID port, string ipAddress)
        {
            Get_VBUS_Voltage_Current(port, out int milliVolts, out int milliAmps, ipAddress);
            return "VBUS " + milliVolts + " mV " + milliAmps + " mA";
        }

        /// <summary>VCONN as the DUT supplies it, in mV; nothing sets it.</summary>
        public int GetVconnVoltage(PortID port, string ipAddress) => VconnMilliVolts;

        public int GetVconnCurrent(PortID port, string ipAddress) => Milli(Port(port).VconnCurrent);

        #endregion

        #region PPS

        public int PPS_Calibration_Set_VBUS_Voltage(double voltage, PPSChannels channel, string ipAddress)
        {
            ppsVoltage = voltage;
            return Success;
        }

        /// <summary>
        /// sampleCount samples per channel; ADC and DAC count the set PPS voltage in mV, Current
        /// counts 0 as nothing sets a PPS current through the unit. The simulated ADC needs no delay.
        /// </summary>
        public PPS_ADC_Channel_Read Get_PPS_ADC_Data(string ipAddress, int sampleCount, int delay)
        {
            var read = new PPS_ADC_Channel_Read();
            for (int i = 0; i < Math.Max(1, sampleCount); i++)
            {
                read.ADC.Counts.Add(Milli(ppsVoltage));
                read.DAC.Counts.Add(Milli(ppsVoltage));
                read.Current.Counts.Add(0);
            }
            return read;
        }

        #endregion

        #region USB loop-back

        /// <summary>The unit's USB devices, keyed by USB serial number.</summary>
        public Dictionary<string, BRIVATRADeviceList> GetBRIVATRADeviceList => plugs.ToDictionary(p => p.Key, p => p.Value.Device);

        public bool SelectLoopBackController(string usbSerialNumber) => Plug(usbSerialNumber) != null;

        public bool ClearLoopBackData(string usbSerialNumber)
        {
            LoopBackPlug plug = Plug(usbSerialNumber);
            if (plug == null)
                return false;
            lock (plug.Pending)
                plug.Pending.Clear();
            return true;
        }

        /// <summary>Sends length bytes of buffer to the plug; length becomes the count sent.</summary>
        public bool Write(ref byte[] buffer, ref int length, int timeout, string usbSerialNumber)
        {
            LoopBackPlug plug = Plug(usbSerialNumber);
            int count = buffer == null ? 0 : Math.Max(0, Math.Min(length, buffer.Length));
            length = plug == null ? 0 : count;
            if (length == 0)
                return false;
            lock (plug.Pending)
                plug.Pending.AddRange(new ArraySegment<byte>(buffer, 0, count));
            Pace(plug, count);
            return true;
        }

        /// <summary>
        /// Receives up to length bytes the plug echoed; length becomes the count received. With
        /// nothing pending it fails at once, as nothing can arrive within the timeout.
        /// </summary>
        public bool Read(ref byte[] buffer, ref int length, int timeout, string usbSerialNumber)
        {
            LoopBackPlug plug = Plug(usbSerialNumber);
            int count = 0;
            if (plug != null && buffer != null)
            {
                lock (plug.Pending)
                {
                    count = Math.Max(0, Math.Min(Math.Min(length, buffer.Length), plug.Pending.Count));
                    plug.Pending.CopyTo(0, buffer, 0, count);
                    plug.Pending.RemoveRange(0, count);
                }
            }
            length = count;
            if (count == 0)
                return false;
            Pace(plug, count);
            return true;
        }

        /// <summary>
        /// Runs iterations round trips of a 64 KiB pattern through the plug and reports the bits
        /// sent, the bits that came back equal, and the speed counting both directions.
        /// </summary>
        public LoopBackReturnStatus IterateLoopbackDataValidation(string usbSerialNumber, int iterations)
        {
            var status = new LoopBackReturnStatus();
            LoopBackPlug plug = Plug(usbSerialNumber);
            if (plug == null)
                return status;
            status.Speed = ((LinkSpeed)plug.Device.Speed).ToString();
            const int size = 65536;
            byte[] sent = new byte[size], received = new byte[size];
            for (int i = 0; i < size; i++)
                sent[i] = (byte)i;
            long sentBytes = 0, equalBytes = 0;
            var watch = new Stopwatch();
            for (int n = 0; n < iterations; n++)
            {
                int sentLength = size, receivedLength = size;
                watch.Start();
                bool ok = Write(ref sent, ref sentLength, 2000, usbSerialNumber) && Read(ref received, ref receivedLength, 2000, usbSerialNumber);
                watch.Stop();
                if (!ok)
                    return status;
                sentBytes += sentLength;
                for (int i = 0; i < receivedLength; i++)
                    if (received[i] == sent[i])
                        equalBytes++;
            }
            double seconds = watch.Elapsed.TotalSeconds;
            status.SpeedValue = seconds > 0 ? sentBytes * 8 * 2 / 1e6 / seconds : 0;
            status.TransfersBytes = sentBytes * 8 + " b";
            status.ReceivedBytes = equalBytes * 8 + " b";
            status.TransferSpeed = status.SpeedValue.ToString("#.####") + " Mbps";
            status.ReturnValue = true;
            return status;
        }

        private LoopBackPlug Plug(string usbSerialNumber) =>
            usbSerialNumber != null && plugs.TryGetValue(usbSerialNumber, out LoopBackPlug plug) ? plug : null;

        /// <summary>
        /// A transfer lasts as long as its bits take at the plug's signalling rate (480 Mbit/s high
        /// speed, 5 Gbit/s super speed), so a speed measured over it reflects the link.
        /// </summary>
        private static void Pace(LoopBackPlug plug, int bytes)
        {
            double bitsPerSecond = plug.Device.Speed == (int)LinkSpeed.SuperSpeed ? 5e9 : 480e6;
            long ticks = (long)(bytes * 8 / bitsPerSecond * Stopwatch.Frequency);
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedTicks < ticks)
                Thread.SpinWait(50);
        }

        #endregion

        private PortState Port(PortID port)
        {
            lock (ports)
            {
                if (!ports.TryGetValue(port, out PortState state))
                    ports[port] = state = new PortState();
                return state;
            }
        }

        private static double Step(double amps, StepIncDec step) => Math.Max(0, amps + (step == StepIncDec.Inc ? StepAmps : -StepAmps));

        private static int Milli(double value) => (int)Math.Round(value * 1000);
    }
}
