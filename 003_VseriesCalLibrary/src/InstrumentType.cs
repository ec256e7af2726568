/*
 * Classifies instruments as UNKNOWN, VISA or CUSTOM, implicitly numbered zero to two.
 */
namespace VseriesCalLibrary
{
public enum InstrumentType
{
UNKNOWN ,
VISA ,
CUSTOM

}
}
