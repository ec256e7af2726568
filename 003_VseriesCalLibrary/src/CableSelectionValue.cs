/*
 * Names two cable selections, _3A and _5A, as values 0x01 and 0x02.
 */
namespace VseriesCalLibrary
{
public enum CableSelectionValue
{
_3A = 0x01,
_5A = 0x02,
}
}
