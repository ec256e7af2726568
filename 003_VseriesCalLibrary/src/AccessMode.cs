/*
 * Defines one access-mode value, NO_LOCK, with underlying integer zero.
 */
namespace VseriesCalLibrary
{
public enum AccessMode
{
NO_LOCK = 0,
}
}
