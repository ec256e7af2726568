/*
 * Uploads a firmware file to an eload board reached over a serial port. Update calls SubStart,
 * which picks the first port whose name contains "Arduino Due"; if none matches, the user can
 * retry with OK or give up with Cancel. Start then opens and closes that port at 1200 before
 * passing the port and file path to the API library, and each stage reports its result as a status
 * message.
 */
using System;
using System.Windows;
using VseriesCalLibrary.Communication;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    /// <summary>
    /// Eload firmware upgrade
    /// </summary>
    public class EloadFirmware
    {
        /// <summary>
        /// update the given port
        /// </summary>
        /// <param name="fwFilePath">fw file path</param>
        /// <returns></returns>
        public bool Update(string fwFilePath)
        {
            var x = SubStart(fwFilePath);

            // The same boolean is both logged and returned, so callers and the status log agree.
            if (x)
                HelperModule.AddStatusUpdate("FW Updated");
            else
                HelperModule.AddStatusUpdate("FW not Updated");
            return x;
        }

        /// <summary>
        /// start fw update
        /// </summary>
        /// <param name="fwFilePath"></param>
        /// <returns></returns>
        private bool SubStart(string fwFilePath)
        {
            var result = false;
            var availPorts = ArdunioDue.GetPortNames();
            var i = 0;
            var portFound = false;
            foreach (var item in availPorts)
            {
                i++;
                if (item.Key.Contains("Arduino Due"))
                {
                    HelperModule.AddStatusUpdate("Eload Port " + PortID.PortOne.ToString() + " Detected");
                    portFound = true;
                    // Only the first matching port is used; any later match is ignored.
                    return Start(item.Value, fwFilePath);
                }
            }
            if (!portFound)
            {
                var resultMessage = MessageBox.Show("Couldn't connect to eload please check the connection ", "WARNING", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                // Each OK press retries by calling SubStart again, so repeated failures nest
                // further calls until a port appears or Cancel returns false.
                if (resultMessage == MessageBoxResult.OK)
                    result = SubStart(fwFilePath);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Start fw update method
        /// </summary>
        /// <param name="comport"></param>
        /// <param name="fwFilePath"></param>
        /// <returns></returns>
        private bool Start(string comport, string fwFilePath)
        {
            // This open/close step always runs before the upload call.
            ClearArdunio(comport);
            HelperModule.AddStatusUpdate("Uploading Firmware....");

            var status = BrivatraVPdApiLib.Instance.Update_Eload_Firmware(comport, fwFilePath);
            if (status)
            {
                HelperModule.AddStatusUpdate("Update Done");
            }
            else
            {
                HelperModule.AddStatusUpdate("Updated Not Done");
            }
            return status;
        }

        //clear the ardunio
        private void ClearArdunio(string comport)
        {
            ArdunioDue.Open(1200, comport);
            // The port stays open at 1200 for one second before it is closed.
            HelperModule.Sleep(1000);
            ArdunioDue.Close();
        }
    }
}
