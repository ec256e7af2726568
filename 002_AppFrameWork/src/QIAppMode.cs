/*
 * Lists the application test modes as explicitly numbered values 0 through 25. Every member except
 * NONE carries a Description text for display. Enum.ToString returns the member name, not this
 * text, so showing the Description means reading the attribute by reflection.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    public enum QIAppMode
    {
        /// <summary>
        /// This empty Description leaves the protocol decode mode without display text, unlike
        /// every other described mode.
        /// </summary>
        [Description("")]
        PROTOCOL_DECODE=0,
        [Description("V_1.2.4")]
        V_1_2_4=1,
        [Description("V_1.3")]
        V_1_3=2,
        [Description("BPP Only V1.2.4")]
        BPP_V1_2_4=3,
        [Description("EPP Only V1.2.4")]
        EPP_V1_2_4=4,
        [Description("BPP and EPP V1.2.4")]
        BPP_and_EPP_V1_2_4=5,
        [Description("BPP Only V1.3")]
        BPP_V1_3=6,
        [Description("EPP Only V1.3")]
        EPP_V1_3=7,
        [Description("BPP and EPP V1.3")]
        BPP_and_EPP_V1_3=8,
        [Description("BPP and EPP-5 V1.3")]
        BPP_and_EPP5_V1_3=9,
        [Description("EPP and EPP-5 V1.3")]
        EPP_and_EPP5_V1_3=10,
        [Description("EPP-5 Only V1.3")]
        EPP5_V1_3=11,
        [Description("BPP EPP and EPP-5 V1.3")]
        BPP_EPP_EPP5_V1_3=12,
        [Description("V_1.3.3")]
        V_1_3_3=13,
        [Description("Samsung PPDE V1.1")]
        Samsung_PPDE=14,
        [Description("Samsung PPDE V2.0")]
        Samsung_PPDE_2_0=15,
        [Description("BPP Only V1.3.3")]
        BPP_V1_3_3=16,
        [Description("EPP Only V1.3.3")]
        EPP_V1_3_3=17,
        [Description("BPP and EPP V1.3.3")]
        BPP_and_EPP_V1_3_3=18,
        [Description("BPP and EPP-5 V1.3.3")]
        BPP_and_EPP5_V1_3_3=19,
        [Description("EPP and EPP-5 V1.3.3")]
        EPP_and_EPP5_V1_3_3=20,
        [Description("EPP-5 Only V1.3.3")]
        EPP5_V1_3_3=21,
        [Description("BPP EPP and EPP-5 V1.3.3")]
        BPP_EPP_EPP5_V1_3_3=22,
        [Description("MPP")]
        MPP=23,
        [Description("Technology Development")]
        Technology_Development=24,
        /// <summary>
        /// NONE has no Description attribute. Because every value is explicit, (QIAppMode)13 is
        /// always V_1_3_3, wherever members are moved in the list.
        /// </summary>
        NONE = 25
    }
}
