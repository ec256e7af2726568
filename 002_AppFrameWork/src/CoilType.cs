/*
 * Coil types, most carrying string attributes for coil voltage, modulation, load, phase load and
 * RP offset next to a Description. Values count up by one from TPR_1A = 1, so TPR_3 is 8 and
 * Unknown is 27, and inserting a member shifts every later value. Attribute arguments are text,
 * not numbers: modulation is written with a unit such as 22nF or 33ohms. RP offset is written in
 * one of three ways: a single number, two numbers split by a colon, or a number followed by a
 * colon and a comma list.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Enum for coil types.
    /// </summary>
    ///
    public enum CoilType
    {
        [Description("TPR_1A"), CoilVoltage("4.2"), CoilModulation("22nF"), CoilLoad("32"), PTPhaseLoad("3.5"), RPOffset("175")] TPR_1A = 1,
        [Description("TPR_1B"), CoilVoltage("7"), CoilModulation("33ohms"), CoilLoad("32"), PTPhaseLoad("8.7"), RPOffset("175")] TPR_1B,
        [Description("TPR_1C"), CoilVoltage("4.2"), CoilModulation("10nF"), CoilLoad("127"), PTPhaseLoad("10"), RPOffset("175")] TPR_1C,
        [Description("TPR_1D"), CoilVoltage("7.5"), CoilModulation("10nF"), CoilLoad("255"), PTPhaseLoad("255"), RPOffset("175")] TPR_1D,
        [Description("TPR_1E"), CoilVoltage("5"), CoilModulation("22nF"), CoilLoad("32"), PTPhaseLoad("5"), RPOffset("175")] TPR_1E,
        /// <summary>
        /// Same attributes as TPR_1B except RPOffset, which here is two numbers split by a colon.
        /// </summary>
        [Description("TPR_1F"), CoilVoltage("7"), CoilModulation("33ohms"), CoilLoad("32"), PTPhaseLoad("8.7"), RPOffset("150:175")] TPR_1F,
        /// <summary>
        /// TPR_2 has no attributes at all; its value is 7.
        /// </summary>
        TPR_2,
        [Description("TPR_3"), CoilVoltage("8.5"), CoilModulation("82ohms"), CoilLoad("28.7"), PTPhaseLoad("28.7"), RPOffset("175")] TPR_3,
        [Description("TPR_4"), CoilVoltage(""), CoilModulation("22nF"), CoilLoad("255"), PTPhaseLoad("255"), RPOffset("175")] TPR_4,
        [Description("TPR_5"), CoilVoltage("5"), CoilModulation("33ohms"), CoilLoad("84.8"), PTPhaseLoad("5"), RPOffset("35")] TPR_5,
        /// <summary>
        /// RPOffset text may be negative, as in -115 here and on TPR_MP3.
        /// </summary>
        [Description("TPR_6"), CoilVoltage("5"), CoilModulation("33ohms"), CoilLoad("84.8"), PTPhaseLoad("5"), RPOffset("-115")] TPR_6,
        [Description("TPR_7"), CoilVoltage("5"), CoilModulation("33ohms"), CoilLoad("100"), PTPhaseLoad("5"), RPOffset("15:335")] TPR_7,
        /// <summary>
        /// Most entries from here write RPOffset as number:list, with 175,250,375 as the comma list
        /// after the colon.
        /// </summary>
        [Description("TPR_MP1A"), CoilVoltage("5.8"), CoilModulation("22nF"), CoilLoad("42"), PTPhaseLoad("4.2"), RPOffset("160:175,250,375")] TPR_MP1A,
        [Description("TPR_MP1B"), CoilVoltage("12"), CoilModulation("60ohms"), CoilLoad("96"), PTPhaseLoad("9.6"), RPOffset("300:175,250,375")] TPR_MP1B,
        [Description("TPR_MP1C"), CoilVoltage("12"), CoilModulation("22nF"), CoilLoad("120"), PTPhaseLoad("12"), RPOffset("240:175,250,375")] TPR_MP1C,
        /// <summary>
        /// TPR_MP2, value 16, has no attributes, like TPR_2, TPT1 and Unknown.
        /// </summary>
        TPR_MP2,
        [Description("TPR_MP3"), CoilVoltage("12"), CoilModulation("60ohms"), CoilLoad("100"), PTPhaseLoad("9.6"), RPOffset("-115:175,250,375")] TPR_MP3,
        /// <summary>
        /// Same attribute values as TPR_1A apart from the Description.
        /// </summary>
        [Description("TPR_THERMAL_5W"), CoilVoltage("4.2"), CoilModulation("22nF"), CoilLoad("32"), PTPhaseLoad("3.5"), RPOffset("175")] TPR_THERMAL_5W,
        [Description("TPR_THERMAL_15W"), CoilVoltage("12"), CoilModulation("60ohms"), CoilLoad("96"), PTPhaseLoad("9.6"), RPOffset("350:175,250,375")] TPR_THERMAL_15W,
        [Description("TPR_MP4"), CoilVoltage("9"), CoilModulation("22nF"), CoilLoad("100"), PTPhaseLoad("5"), RPOffset("375:175,250,375")] TPR_MP4,
        [Description("TPR_PP1A"), CoilVoltage("10"), CoilModulation("22nF"), CoilLoad("10"), PTPhaseLoad("4.2"), RPOffset("160:175,250,375")] TPR_PP1A,
        [Description("TPR_THERMAL_PP"), CoilVoltage("10"), CoilModulation("22nF"), CoilLoad("10"), PTPhaseLoad("3.5"), RPOffset("175")] TPR_THERMAL_PP,
        [Description("TPR_THERMAL_PP_15W"), CoilVoltage("11"), CoilModulation("60ohms"), CoilLoad("96"), PTPhaseLoad("9.6"), RPOffset("350:175,250,375")] TPR_THERMAL_PP_15W,
        /// <summary>
        /// MPP_TPR1 and TPT_MPP1 carry identical attributes apart from the Description.
        /// </summary>
        [Description("MPP_TPR1"), CoilVoltage("12"), CoilModulation("22nF"), CoilLoad("96"), PTPhaseLoad("9.6"), RPOffset("300:175,250,375")] MPP_TPR1,
        [Description("TPT_MPP1"), CoilVoltage("12"), CoilModulation("22nF"), CoilLoad("96"), PTPhaseLoad("9.6"), RPOffset("300:175,250,375")] TPT_MPP1,
        /// <summary>
        /// TPT1 (26) and Unknown (27) carry no attributes.
        /// </summary>
        TPT1,
        Unknown
    }
}
