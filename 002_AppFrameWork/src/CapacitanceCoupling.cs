/*
 * Capacitance coupling settings with display text; the numeric values 0, 1 and 3 skip 2.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Capacitance coupling settings
    /// </summary>
    public enum CapacitanceCoupling
    {
        [Description("128")]
        _128 = 0,
        [Description("360 High")]
        _360_High = 1,
        [Description("360 Low")]
        _360_Low = 3
    }
}
