/*
 * Names two DMM instrument models as the values zero and one.
 */
namespace VseriesCalLibrary
{
public enum DMMInstrument
{
Keithley_6500=0, Keysight_Truevolt_34460_90901=1
}
}
