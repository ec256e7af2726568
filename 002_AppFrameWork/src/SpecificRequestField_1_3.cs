/*
 * Names specific request bytes 0x00 to 0x07 and 0xF0 to 0xFF. The same byte can carry a different
 * name than in SpecificRequestField, so casting one byte to each enum can give different names.
 */
namespace AppFrameWork
{
    public enum SpecificRequestField_1_3
    {
        End_Negotiation = 0x00,
        Guaranteed_Load_Power = 0x01,
        Received_Power_reporting = 0x02,
        FSK_configuration = 0x03,
        /// <summary>
        /// For example, 0x04 is Reference_Power here but Maximum_Power_04 in SpecificRequestField.
        /// </summary>
        Reference_Power = 0x04,
        Re_ping_delay = 0x05,
        Recalibration_support = 0x06,
        FFSK_configuration = 0x07,
        Proprietary_0xF0 = 0xF0,
        Proprietary_0xF1 = 0xF1,
        Proprietary_0xF2 = 0xF2,
        Proprietary_0xF3 = 0xF3,
        Proprietary_0xF4 = 0xF4,
        Proprietary_0xF5 = 0xF5,
        Proprietary_0xF6 = 0xF6,
        Proprietary_0xF7 = 0xF7,
        Proprietary_0xF8 = 0xF8,
        Proprietary_0xF9 = 0xF9,
        Proprietary_0xFA = 0xFA,
        Proprietary_0xFB = 0xFB,
        Proprietary_0xFC = 0xFC,
        Proprietary_0xFD = 0xFD,
        Proprietary_0xFE = 0xFE,
        Proprietary_0xFF = 0xFF,
    }
}
