/*
 * MPP coil modulation choices, each a single bit with display text, so several can share one mask.
 * The nF entries sit in bits 0x0001 to 0x0020, the ohm entries in 0x0100 to 0x0800, and the last
 * three in 0x10000 to 0x40000.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// List of MPP Coil Modulation
    /// </summary>
    public enum MPP_Coil_Modulation
    {
        [Description("4.7nF")]
        _4_7NF = 0x0001,
        [Description("33nF")]
        _33nF = 0x0002,
        [Description("2.2nF")]
        _2_2NF = 0x0004,
        [Description("3.3nF")]
        _3_3nF = 0x0008,
        [Description("18nF")]
        _18nF = 0x0010,
        [Description("8.2nF")]
        _8_2nF = 0x0020,
        [Description("220ohms")]
        _220R = 0x0100,
        [Description("470ohms")]
        _470R = 0x0200,
        [Description("991ohms")]
        _991R = 0x0400,
        [Description("270ohms")]
        _270R = 0x0800,
        [Description("ASK_DC_Mod")]
        ASK_DC_Mod = 0x10000,
        [Description("Mod_24_9nF")]
        Mod_24_9nF = 0x20000,
        [Description("Mod_150_Ohm")]
        Mod_150_Ohm = 0x40000
    }
}
