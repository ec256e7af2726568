/*
 * The first four spec versions take 0 to 3 from their order, then Authentication is 6 and MPP is
 * 8, leaving 4, 5 and 7 unnamed.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    public enum QISpecVersion
    {
        [Description("1.0")]
        V_1_0,

        [Description("1.1")]
        V_1_1,

        [Description("1.2.4")]
        V_1_2_4,

        [Description("V_1.3")]
        V_1_3,

        [Description("Authentication")]
        Authentication=6,

        [Description("MPP")]
        MPP=8,
    }
}
