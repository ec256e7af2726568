/*
 * Modes 0 to 4 take values 0 to 4 from their order, and NONE is set to 5, with no Description.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    public enum RP_Mode
    {
        [Description("Mode 0")]
        Mode_0,
        [Description("Mode 1")]
        Mode_1,
        [Description("Mode 2")]
        Mode_2,
        [Description("Mode 3")]
        Mode_3,
        [Description("Mode 4")]
        Mode_4,
        NONE= 5
    }
}
