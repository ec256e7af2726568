/*
 * Pairs a PortID key with a string value, both settable, in one object.
 */
using VseriesControllerLibrary_V1;
namespace VseriesCalLibrary.Calib
{
    public class StoreCSVFormate
    {
        public PortID Key { get; set; }
        public string Value { get; set; }
    }
}
