/*
 * Plain data classes that pair display text with an index, with subclasses adding PDO source
 * capabilities or USB device details.
 */
using System;
using System.Net.NetworkInformation;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Utils
{
    public class ItemsSource
    {
        public string ResourceName { get; set; }
        public string IOAddress { get; set; }
    }

    public class ItemsList
    {
        public string Items { get; set; }
        public int Index { get; set; }
    }

    public class PDO_ItemsList : ItemsList
    {
        public PDO_Decoder.SourceCapabilities SourceCaps { get; set; }
    }

    public class DevicesList : ItemsList
    {
        public object Devices { get; set; }
        public string VendorID { get; set; }
        public string ProductID { get; set; }
        public byte USBAddress { get; set; }
        public string USBSerialNumber { get; set; }
        public byte Speed { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }

        /// <summary>
        /// Sets strings to empty and numbers to zero, so a new DevicesList never exposes null text.
        /// Items and Index keep their type defaults.
        /// </summary>
        public DevicesList()
        {
            Devices = null;
            VendorID = "";
            ProductID = "";
            USBAddress = 0;
            USBSerialNumber = "";
            Speed = 0;
            Year = 0;
            Month = 0;
        }
    }
}
