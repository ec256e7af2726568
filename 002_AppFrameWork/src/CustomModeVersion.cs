/*
 * Custom mode versions with display text; the Description uses dots where member names use
 * underscores, as in V_1.2.4.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Velue to v1.2.4 versions
    /// </summary>
    public enum CustomModeVersion
    {
        [Description("V_1.2.4")]
        V_1_2_4,
        [Description("V_1.3")]
        V_1_3,
        [Description("V_1.3.3")]
        V_1_3_3,
        [Description("Technology Development")]
        Technology_Development,
        [Description("MPP")]
        MPP
    }
}
