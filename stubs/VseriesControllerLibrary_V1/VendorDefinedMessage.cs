// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// the builder of a USB Power Delivery Vendor_Defined message (message header and data objects)
// that a tester sends as a VDM response. Each field is masked to its width and shifted to its
// bit position as the USB PD specification lays out the header or data object.
using System.Collections.Generic;

namespace VseriesControllerLibrary_V1
{
    public class VendorDefinedMessage
    {
        private uint? header;
        private readonly List<uint> dataObjects = new List<uint>();

        /// <summary>
        /// Message header: type [4:0], specification revision [7:6] (0 = 1.0, 1 = 2.0, 2 = 3.0),
        /// port power role or, in SOP'/SOP'' messages, cable plug [8], message ID [11:9], number of
        /// data objects [14:12]. Port data role [5] is left 0, as SOP'/SOP'' messages reserve it.
        /// </summary>
        public void AddMessageHeader(uint messageType, uint specificationRevision, uint cablePlug, uint messageId, uint numberOfDataObjects)
        {
            header = Field(messageType, 5, 0) | Field(specificationRevision, 2, 6) | Field(cablePlug, 1, 8)
                | Field(messageId, 3, 9) | Field(numberOfDataObjects, 3, 12);
        }

        /// <summary>
        /// Structured VDM header: SVID [31:16], VDM type [15] (1 = structured), structured VDM
        /// version [14:13], object position [10:8], command type [7:6] (1 = ACK), command [4:0]
        /// (1 = Discover Identity).
        /// </summary>
        public void AddStructuredVDMHeader(uint vdmType, uint command, uint objectPosition, uint vdmVersion, uint svid, uint commandType)
        {
            dataObjects.Add(Field(svid, 16, 16) | Field(vdmType, 1, 15) | Field(vdmVersion, 2, 13)
                | Field(objectPosition, 3, 8) | Field(commandType, 2, 6) | Field(command, 5, 0));
        }

        /// <summary>
        /// ID Header VDO: USB host [31], USB device [30], product type UFP or cable plug [29:27]
        /// (3 = passive cable), modal operation [26], product type DFP [25:23], USB vendor ID [15:0].
        /// </summary>
        public void AddID_HeaderVDO(uint usbVendorId, uint productTypeDfp, uint productTypeUfpOrCable, bool modalOperation, bool usbDevice, bool usbHost)
        {
            dataObjects.Add(Flag(usbHost, 31) | Flag(usbDevice, 30) | Field(productTypeUfpOrCable, 3, 27) | Flag(modalOperation, 26)
                | Field(productTypeDfp, 3, 23) | Field(usbVendorId, 16, 0));
        }

        /// <summary>Cert Stat VDO: the XID [31:0].</summary>
        public void AddCertStatVDO(uint xid)
        {
            dataObjects.Add(xid);
        }

        /// <summary>Product VDO: USB product ID [31:16], bcdDevice [15:0].</summary>
        public void AddProductVDO(uint bcdDevice, uint usbProductId)
        {
            dataObjects.Add(Field(usbProductId, 16, 16) | Field(bcdDevice, 16, 0));
        }

        /// <summary>
        /// Passive Cable VDO, fields from the lowest bits up: USB highest speed [2:0], VBUS current
        /// handling [6:5] (1 = 3 A, 2 = 5 A), maximum VBUS voltage [10:9], cable termination
        /// [12:11], cable latency [16:13], plug type [19:18] (2 = Type-C), VDO version [23:21],
        /// firmware version [27:24], hardware version [31:28].
        /// </summary>
        public void Passive_Cable_VDO(uint usbHighestSpeed, uint vbusCurrentHandling, uint maxVbusVoltage, uint cableTermination,
            uint cableLatency, uint plugType, uint vdoVersion, uint firmwareVersion, uint hardwareVersion)
        {
            dataObjects.Add(Field(usbHighestSpeed, 3, 0) | Field(vbusCurrentHandling, 2, 5) | Field(maxVbusVoltage, 2, 9)
                | Field(cableTermination, 2, 11) | Field(cableLatency, 4, 13) | Field(plugType, 2, 18) | Field(vdoVersion, 3, 21)
                | Field(firmwareVersion, 4, 24) | Field(hardwareVersion, 4, 28));
        }

        /// <summary>The message as 32-bit words: the message header first, then the data objects in order.</summary>
        public List<uint> GetByteData()
        {
            var words = new List<uint>();
            if (header.HasValue)
                words.Add(header.Value);
            words.AddRange(dataObjects);
            return words;
        }

        private static uint Field(uint value, int width, int position) => (value & (uint)((1UL << width) - 1)) << position;

        private static uint Flag(bool value, int position) => value ? 1u << position : 0u;
    }
}
