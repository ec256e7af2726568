/*
 * Values 0 to 13 follow declaration order, and GIGA is the default zero.
 */
namespace AppFrameWork
{
    public enum Units
    {
        GIGA = 0,
        MEGA,
        KILO,
        BASE_UNIT,
        SECONDS,
        VOLTS,
        MILLI,
        MICRO,
        NANO,
        PICO,
        FEMTO,
        THROUGPUT,
        AMPERE,
        WATT
    }
}
