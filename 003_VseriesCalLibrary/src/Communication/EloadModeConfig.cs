/*
 * Chooses between constant-current and constant-power Eload modes, numbered zero and one.
 */
namespace VseriesCalLibrary.Communication
{
public enum EloadModeConfig
{
ConstantCurrent = 0,
ConstantPower = 1
}
}
