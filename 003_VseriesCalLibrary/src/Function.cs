/*
 * Selects whether a quantity is Current or Voltage, implicitly zero or one.
 */
namespace VseriesCalLibrary
{
public enum Function
{
    Current,
    Voltage    
}
}
