// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// the enumerations its API takes and returns. Only members that 001 or 003 name are declared.
// Two names share one value only where they are the same thing spelt the way the older (001)
// and newer (003) tools spell it, or where the callers need them equal (Blocks). Enum.GetValues
// returns every name, aliases included, and ToString of an aliased value may give either name.

namespace VseriesControllerLibrary_V1
{
    /// <summary>
    /// Ports of a tester. The values are the controller indexes loop-back devices report.
    /// NO_PORT (0) keys the unit-wide report rows. Port1, PortOne and PortA each name the first
    /// port in a different tool; they get separate values because PDVerification.WriteToCsv writes
    /// a port's rows once for every member Enum.GetValues returns.
    /// </summary>
    public enum PortID { NO_PORT = 0, Port1 = 1, PortOne = 2, PortA = 3, PD = 4, CUSTOM0 = 5 }

    /// <summary>Controllers (units) on the network. The callers name no member.</summary>
    public enum ControllerID { }

    /// <summary>
    /// Eload channels: the six calibration channels first (their numbers are the CHANNEL_NO
    /// ids of the tester card sheet), then the streamed signals, then the load selections.
    /// </summary>
    public enum EloadChannels
    {
        CV0 = 0, CV1 = 1, VBUS_Sense = 2, VCONN_Sense = 3, VCONN1_Sense = 4, VCONN = 5,
        VBUS = 6, CC1 = 7, DPLUS = 8, Vref = 9, DMINUS = 10, CC2 = 11,
        One = 12, ALL = 13,
    }

    public enum PPSChannels { VBUS_VOLTAGE = 0, VBUS_CURRENT = 1, VBUS_VOLTAGE_DAC = 2 }

    /// <summary>Channel sections of block 3 of the control card sheet (CHANNEL_NO ids).</summary>
    public enum Block3DataMembers { Voltage_Channel = 0, Current_Channel = 1, Voltage_Channel_Dac = 2 }

    /// <summary>
    /// Calibration sheet blocks. CalibOutput routes a list by kind: CHARGERA_A, CHARGERA_B and
    /// VOLT_REG are header blocks (BLOCK_ID rows), CABLE is channel data (CHANNEL_NO rows). The
    /// calibration classes key the same lists Block_0..Block_3 (eload calibration) and
    /// Block0..Block2, Block3_1 (PPS calibration); the values make each meet its kind.
    /// </summary>
    public enum Blocks
    {
        Block_0 = 0, Block_1 = 1, Block_2 = 2, Block_3 = 3,
        Block0 = 0, Block1 = 1, Block2 = 2, Block3_1 = 3,
        CHARGERA_A = 0, CHARGERA_B = 1, VOLT_REG = 2, CABLE = 3,
    }

    /// <summary>CC lines; 0 is an open line. VCONN names the VCONN supply line.</summary>
    public enum CCline { Cc_Open = 0, Cc1 = 1, Cc2 = 2, VCONN = 3 }

    /// <summary>VBUS eload of a port; 001's Enabled and 003's Load1 pick eload 1.</summary>
    public enum VbusEload { Eload_0 = 0, Eload_1 = 1, Load1 = Eload_1, Enabled = Eload_1 }

    /// <summary>VCONN eload of a port; 001's Enabled and 003's Eload1 pick eload 1.</summary>
    public enum VconnEload { Eload_0 = 0, Eload_1 = 1, Eload1 = Eload_1, Enabled = Eload_1 }

    public enum TypeCVbusEload { Eload_0 = 0 }

    public enum VBUSModeConfig { Configure = 0, CC = 1, Internal = 2 }

    public enum VCONNModeConfig { Configure = 0, CC = 1, Internal = 2 }

    /// <summary>Ra termination; 001 spells Cc1Ra and Cc2Ra as Cc1 and Cc2.</summary>
    public enum Ra_Selection { NOT_CONNECTED = 0, Cc1Ra = 1, Cc2Ra = 2, ALWAYS_CONNECTED = 3, Cc1 = Cc1Ra, Cc2 = Cc2Ra }

    /// <summary>Where the VCONN line goes; 001's Load1 and Load2 are the loads on CC1 and CC2.</summary>
    public enum VCONN_Load_Switch { POWER_SUPPLY = 0, ELOAD = 1, Cc1 = 2, Cc2 = 3, Load1 = Cc1, Load2 = Cc2 }

    public enum StepIncDec { Inc = 0, Dec = 1 }

    public enum Command { ENTER = 0, EXIT = 1 }

    public enum EloadProgramingPort { ELOAD_CONFIG = 0 }

    public enum EloadProgramingMode { COMMAND_MODE = 0 }

    /// <summary>Kind of application using the library; 0 (HelperModule.AppType's start) is not Production.</summary>
    public enum ApplicationType { Production = 1 }

    public enum ControllerMode { Sink = 0, Source = 1 }

    public enum CableType { Passive = 0, Active = 1, Emarked = 2, NonEmarked = 3, SPECIAL_CABLE = 4 }

    public enum VbusVconnSelection { VBUS = 0, VCONN = 1 }

    /// <summary>VDM responses; the values are the structured VDM command numbers.</summary>
    public enum RESPONSE_TYPE { RESPONSE_DISCOVER_IDENTITY = 1, RESPONSE_DISCOVER_SOFTWARE_VERSION = 2 }

    /// <summary>USB device speed codes.</summary>
    public enum LinkSpeed { HighSpeed = 2, SuperSpeed = 3 }

    /// <summary>LED colours; 0 is an unlit LED.</summary>
    public enum LED_Color { Green = 1 }

    /// <summary>Object positions of PDOs, 1 to 7 (callers cast PDO_Index to it and print it).</summary>
    public enum PDOIndex { PDO1 = 1, PDO2 = 2, PDO3 = 3, PDO4 = 4, PDO5 = 5, PDO6 = 6, PDO7 = 7 }

    /// <summary>PDO supply types as bits 31..30 of a PDO.</summary>
    public enum PDOSupplyType { FIXED_SUPPLY = 0, AUGMENTED = 3 }

    /// <summary>Result of a PD contract negotiation; 0 is no contract.</summary>
    public enum PDContractNegotation { PASS = 1 }
}
