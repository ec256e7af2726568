namespace VseriesCalLibrary
{
/// <summary>
/// Each value is the range in microamps, e.g. _1mA is 1000 and _3A is 3000000.
/// </summary>
public enum CurrentRange
{
_10uA =10, //"10µA",
_100uA =100 , //"100µA",
_1mA =1000, //"1mA",
_10mA =10000, // "10mA",
_100mA =100000, // "100mA",
_1A =1000000,// "1A",
_3A=3000000, //"3A",
_10A=10000000,
}
}
