namespace VseriesCalLibrary
{
/// <summary>
/// enum VoltageRange
/// </summary>
public enum VoltageRange
{
    _100mV = 100,//"100mV",                    
    _1V= 1000,//"1V",
    _10V= 10000,//"10V",
    _100V= 100000,//"100V", 
    _1000V= 1000000,//"1000 V",
}
}
