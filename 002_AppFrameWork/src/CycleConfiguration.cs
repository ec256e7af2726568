/*
 * Cycle counts with display text, valued 0 to 3 as the count halves, so _512Cycles is 0.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Enum for number of cycles.
    /// </summary>
    public enum CycleConfiguration
    {
        [Description("512 Cycles")]
        _512Cycles,
        [Description("256 Cycles")]
        _256Cycles,
        [Description("128 Cycles")]
        _128Cycles,
        [Description("64 Cycles")]
        _64Cycles
    }
}
