/*
 * Sets up an emulated cable's reply on one port of a device reached by IP address. The port is
 * first switched to the special cable type, with a detach/attach cycle when that call returns 0. A
 * vendor-defined message is then built for the requested response type, formatted as hex text and
 * passed to Configure_VDM_Response. Only if that succeeds is the port cycled again and the
 * formatted text posted as a status update.
 */
using System;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    public class CableEmulation
    {
        public CableEmulation()
        {
        }

        /// <summary>
        /// Returns the result of Configure_VDM_Response; an exception anywhere is logged and leaves
        /// the result false.
        /// </summary>
        public bool EmulateCable(PortID portID, RESPONSE_TYPE rESPONSE_TYPE, CableSelectionValue cableSelection, string ipAddress)
        {
            bool status = false;

            try
            {
                // A nonzero result skips this detach/attach cycle, but the message is still built
                // and sent.
                if(BrivatraVPdApiLib.Instance.CableSelection(portID,CableType.SPECIAL_CABLE, ipAddress) == 0)
                {
                    BrivatraVPdApiLib.Instance.Detach(portID, ipAddress);
                    HelperModule.AddStatusUpdate("Detach command sent", "", false, 1000);
                    HelperModule.Sleep(1000);
                    BrivatraVPdApiLib.Instance.Attach(portID, ipAddress);
                    HelperModule.AddStatusUpdate("Attach command sent", "", false, 1000);
                    HelperModule.AddStatusUpdate("Special cable selected", "", false, 1000);
                }

                VendorDefinedMessage vendorDefinedMessage = new VendorDefinedMessage();
                if (rESPONSE_TYPE == RESPONSE_TYPE.RESPONSE_DISCOVER_IDENTITY)
                {
                    // The last argument, 5, equals the number of objects added after this header
                    // in this branch; the software-version branch passes 1 for its single
                    // structured header.
                    vendorDefinedMessage.AddMessageHeader(15, 1, 1, 0, 5);

                    vendorDefinedMessage.AddStructuredVDMHeader(1, 1, 0, 0, 0xFF00, 1);

                    //Identity Header VDO
                    vendorDefinedMessage.AddID_HeaderVDO(8831, 0, 3, false, false, false);

                    //Cert Stat VDO
                    vendorDefinedMessage.AddCertStatVDO(333);

                    // product VDO
                    vendorDefinedMessage.AddProductVDO(0, 6);

                    // The caller's cable selection enters as the second argument through its enum
                    // value.
                    vendorDefinedMessage.Passive_Cable_VDO(2, (uint)cableSelection, 2, 0, 1, 2, 0, 0, 0);
                }

                if(rESPONSE_TYPE == RESPONSE_TYPE.RESPONSE_DISCOVER_SOFTWARE_VERSION)
                {
                    vendorDefinedMessage.AddMessageHeader(15, 1, 1, 0, 1);

                    vendorDefinedMessage.AddStructuredVDMHeader(1, 2, 0, 0, 0xFF00, 1);
                }

                //message to print

                string bah = "----------------------------------------------";
                bah += "\n";
                int rCount = vendorDefinedMessage.GetByteData().Count;
                // With fewer than two elements only the separator line is kept; otherwise element
                // 0 is shown as the header and each later one is padded to eight hex digits, so
                // 0x1F appears as 0000001F.
                if (rCount > 1)
                {
                    bah += string.Format("Message Header = {0:X}h", vendorDefinedMessage.GetByteData()[0]);
                    bah += "\n";

                    for (int i = 1; i < vendorDefinedMessage.GetByteData().Count; i++)
                    {
                        bah += string.Format("Data Object [{0}] = {1}h", i, vendorDefinedMessage.GetByteData()[i].ToString("X").PadLeft(8, '0'));
                        bah += "\n";
                    }
                }

                status = BrivatraVPdApiLib.Instance.Configure_VDM_Response(portID, vendorDefinedMessage, rESPONSE_TYPE, ipAddress);
                if (status)
                {
                    BrivatraVPdApiLib.Instance.Detach(portID, ipAddress);
                    HelperModule.AddStatusUpdate("Detach command sent", "", false, 1000);
                    HelperModule.Sleep(500);
                    BrivatraVPdApiLib.Instance.Attach(portID, ipAddress);
                    HelperModule.AddStatusUpdate("Attach command sent", "", false, 1000);

                    HelperModule.AddStatusUpdate(bah, "", false, 1000);
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }

            return status;
        }
    }
}
