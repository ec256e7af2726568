/*
 * License and profile combinations, each carrying a Description attribute from
 * System.ComponentModel as display text. The values from 0x01 to 0x80 are each a single bit.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Enum for different license and profile combinations
    /// </summary>
    ///
    public enum C3_hardwareLicense
    {
        [Description("Qi-V1.2.4_BPP")]
        QI_V1_2_4_BPP = 0x01,
        [Description("Qi-V1.2.4_EPP")]
        QI_V1_2_4_EPP = 0x02,
        [Description("Qi-V1.3_BPP")]
        QI_V1_3_BPP = 0x04,
        [Description("Qi-V1.3_EPP5")]
        QI_V1_3_EPP5 = 0x08,
        [Description("Qi-V1.3_EPP")]
        QI_V1_3_EPP = 0x10,
        [Description("SAMSUNG-V1.1_PPDE")]
        Samsung_V1_1_PPDE = 0x20,
        [Description("SAMSUNG-FWC2.0_PPDE")]
        Samsung_PPDE_V2_0 = 0x40,
        [Description("MPP PTx Compliance")]
        MPP_PTx_Compliance = 0x80,
        /// <summary>
        /// Unlike the values above, 0x81 and 0x82 are not single bits; 0x81 shares bits with both
        /// 0x80 and 0x01.
        /// </summary>
        [Description("MPP PRx Compliance")]
        MPP_PRx_Compliance = 0x81,
        NONE = 0x82

    }
}
