// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// the data its API returns (PDOs and PD status, system status, PPS ADC samples, USB devices,
// loop-back results).
using System.Collections.Generic;
using System.Linq;

namespace VseriesControllerLibrary_V1
{
    /// <summary>One power data object as advertised; voltages in V, current in A.</summary>
    public class PDO
    {
        public int PDO_Index { get; set; }
        public PDOSupplyType PdoType { get; set; }
        public double Voltage { get; set; }
        public double MinVoltage { get; set; }
        public double Current { get; set; }
    }

    public static class PDO_Decoder
    {
        public class SourceCapabilities
        {
            public List<PDO> PDOlist { get; } = new List<PDO>();
        }

        public class PDC_Status
        {
            public PDContractNegotation Pdcstatus { get; set; }
            public CCline ActiveCcLine { get; set; }
            /// <summary>Current of the request in force, in A.</summary>
            public double RequestedCurrentOrPower { get; set; }

            public override string ToString()
            {
                return "PD contract " + Pdcstatus + " on " + ActiveCcLine;
            }
        }
    }

    public class HeatSinkTemperature
    {
        /// <summary>Hottest heat sink, in degrees C.</summary>
        public int MaxTemperature { get; set; }
    }

    public class SystemStatus
    {
        public PortID Port { get; set; }
        public LED_Color Power { get; set; }
        /// <summary>In mV.</summary>
        public int VBUS_Voltage { get; set; }
        /// <summary>In mA.</summary>
        public int VBUS_Current { get; set; }
    }

    public class LEDSystemStatus
    {
        public Dictionary<PortID, SystemStatus> SystemStatusList { get; } = new Dictionary<PortID, SystemStatus>();
        public HeatSinkTemperature TemperatureValues { get; set; } = new HeatSinkTemperature();
        public bool ReturnValue { get; set; }
    }

    /// <summary>ADC samples of one PPS channel.</summary>
    public class PPS_ADC_Samples
    {
        public List<int> Counts { get; } = new List<int>();

        public int GetAvgCount()
        {
            return Counts.Count == 0 ? 0 : (int)Counts.Average();
        }

        public override string ToString()
        {
            return string.Join(", ", Counts);
        }
    }

    public class PPS_ADC_Channel_Read
    {
        public PPS_ADC_Samples ADC { get; } = new PPS_ADC_Samples();
        public PPS_ADC_Samples DAC { get; } = new PPS_ADC_Samples();
        public PPS_ADC_Samples Current { get; } = new PPS_ADC_Samples();
    }

    /// <summary>A USB device of the tester, such as a loop-back plug.</summary>
    public class BRIVATRADeviceList
    {
        public string FriendlyName { get; set; } = "";
        public string SerialNumber { get; set; } = "";
        public string USBSerialNumber { get; set; } = "";
        /// <summary>The PortID value of the port the device hangs on.</summary>
        public int ControllerIndex { get; set; }
        /// <summary>A LinkSpeed value.</summary>
        public int Speed { get; set; }
    }

    /// <summary>Result of a run of loop-back transfers; byte counts are shown in bits.</summary>
    public class LoopBackReturnStatus
    {
        public string TransfersBytes { get; set; } = "";
        public string ReceivedBytes { get; set; } = "";
        public string TransferSpeed { get; set; } = "";
        /// <summary>Transfer speed in Mbps.</summary>
        public double SpeedValue { get; set; }
        /// <summary>Link speed name.</summary>
        public string Speed { get; set; } = "";
        public string CableName { get; set; } = "";
        public string Result { get; set; } = "";
        public bool ReturnValue { get; set; }
    }
}
