/*
 * Two controller actions with display text, plus None with no Description; values are 0, 1 and 2.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Contains different controller settings
    /// </summary>
    public enum ControllerSettings
    {
        [Description("Power Cycle Controller")]
        PowerCycleC3,
        [Description("Reset Controller")]
        ResetFirmware,
        None
    }
}
