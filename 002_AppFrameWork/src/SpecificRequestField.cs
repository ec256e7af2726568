/*
 * Maps specific request byte codes to names whose suffix is the same hex value; codes 0x00 to 0x05
 * and 0xEF to 0xFF are named.
 */
namespace AppFrameWork
{
    public enum SpecificRequestField
    {
        End_Negotiation_00 = 0x00,
        Guaranteed_Power_01 = 0x01,
        Received_Power_Packet_Type_02 = 0x02,
        FSK_parameters_03 = 0x03,
        Maximum_Power_04 = 0x04,
        Reserved_05 = 0x05,
        /// <summary>
        /// Bytes 0x06 to 0xEE have no member, so casting one gives an unnamed value.
        /// </summary>
        Reserved_EF = 0xEF,
        Proprietary_F0 = 0xF0,
        Proprietary_F1 = 0xF1,
        Proprietary_F2 = 0xF2,
        Proprietary_F3 = 0xF3,
        Proprietary_F4 = 0xF4,
        Proprietary_F5 = 0xF5,
        Proprietary_F6 = 0xF6,
        Proprietary_F7 = 0xF7,
        Proprietary_F8 = 0xF8,
        Proprietary_F9 = 0xF9,
        Proprietary_FA = 0xFA,
        Proprietary_FB = 0xFB,
        Proprietary_FC = 0xFC,
        Proprietary_FD = 0xFD,
        Proprietary_FE = 0xFE,
        Proprietary_FF = 0xFF,
    }
}
