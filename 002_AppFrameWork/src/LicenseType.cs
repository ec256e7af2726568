/*
 * License types, each with Description display text; values count from 0 in declared order, so
 * DEMO is 0 and UNLICENSED is 6.
 */
using System.ComponentModel;
namespace AppFrameWork
{
    /// <summary>
    /// License type
    /// </summary>
    public enum LicenseType
    {
        [Description("Demo")]
        DEMO,
        [Description("Evaluation")]
        EVAL,
        [Description("Permanent")]
        PERM,
        [Description("Expired")]
        EXPIRED,
        [Description("Developer Demo")]
        DEMO_DEVELOPER,
        [Description("Developer Permanent")]
        PERM_DEVELOPER,
        [Description("Unlicensed")]
        UNLICENSED,
    }
}
