/*
 * Shares the names for 0x00 to 0x06 with SpecificRequestField_1_3 but gives 0xF0 to 0xF8 names of
 * their own; 0x07 and 0xF9 to 0xFF have no member.
 */
namespace AppFrameWork
{
    public enum SpecificRequestField_MPP
    {
        End_Negotiation = 0x00,
        Guaranteed_Load_Power = 0x01,
        Received_Power_reporting = 0x02,
        FSK_configuration = 0x03,
        Reference_Power = 0x04,
        Re_ping_delay = 0x05,
        Recalibration_support = 0x06,
        /// <summary>
        /// Here 0xF0 is Frequency_Selection_0xF0, where SpecificRequestField_1_3 calls it
        /// Proprietary_0xF0.
        /// </summary>
        Frequency_Selection_0xF0 = 0xF0,
        Reserved_F1 = 0xF1,
        Chime_Decision_0xF2 = 0xF2,
        Power_Level_Low_0xF3 = 0xF3,
        Power_Level_High_0xF4 = 0xF4,
        Cloak_Ping_Delay_Low_0xF5 = 0xF5,
        Power_Control_Profile_0xF6 = 0xF6,
        Cloak_Ping_Delay_High_0xF7 = 0xF7,
        Cloak_Detect_Ping_Delay_0xF8 = 0xF8
    }
}
