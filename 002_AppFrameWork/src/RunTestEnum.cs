/*
 * Holds section identifiers for grouping tests, plus a sequence run state; the section enums start
 * at 1, so their default zero is unnamed.
 */
namespace AppFrameWork
{
    public enum SectionID
    {
        Mechanical=1,
        Thermal,
        UserInterface,
        Disconnected_Load,
        Connected_Load,
        Load_Modulation,
        Ping_Phase,
        Configuration_Phase,
        Negotiation_Phase,
        Power_Transfer_Phase,
        Authentication,
        Pre_Power_Transfer,
        In_Power_Transfer,
        NFC,
        FastFSK,
        /// <summary>
        /// Reserved is 16, counting up from Mechanical = 1.
        /// </summary>
        Reserved
    }

    public enum SectionID_PPDE_1_0
    {
        samsungPpdeV110FrequencyModulation=1,
        samsungPpdeV110SystemControlRequirement,
        samsungPpdeV110FodDetection,
        samsungPpdeV110OverVoltageProtection,
        samsungPpdeV110ThermalPerformance,

    }

    public enum SectionID_PPDE_2_0
    {
        samsungPpdeV20_ProtocolTests=1
    }

    public enum SequenceState 
    {
        /// <summary>
        /// SequenceState starts at zero, so an unset value means SINGLE.
        /// </summary>
        SINGLE=0,
        CONTINUOUS=1,
        STOP=2
    }
}
