/*
 * Runs a console check sequence. It builds the framework host and sets FWAppObj.FWHost right after
 * creating it, ahead of the library calls. It then writes the settings file and reads one item
 * back, and sets and checks the bench power supply on a single VISA resource. Next it tries a
 * cable emulation, runs a loop-back test on the first listed USB plug, and fills rows of the final
 * check list from those results. The exit code is 0 only when the supply check, the emulation and
 * the loop-back all succeed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AppFrameWork;
using VseriesCalLibrary;
using VseriesCalLibrary.Calib;
using VseriesControllerLibrary_V1;

namespace VseriesCalExample
{
    /// <summary>
    /// Does the calling program's part: starts the framework host, then runs the library jobs
    /// that need no WPF against the simulated unit and instruments of the stand-in.
    /// Arguments: supply voltage (default 5) and unit serial number (default BRIVATRA-PWR-0001).
    /// </summary>
    static class Program
    {
        const string SupplyResource = "USB0::0x2A8D::0x1202::MY0001::INSTR";

        static int Main(string[] args)
        {
            // A first argument that is not a number throws FormatException before any work is
            // done. InvariantCulture makes '.' the decimal separator on every locale, so "3.3"
            // parses as 3.3.
            double voltage = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 5;
            string unitSerial = args.Length > 1 ? args[1] : "BRIVATRA-PWR-0001";

            Host host = new Host("VSeries:VUP");
            FWAppObj.FWHost = host;
            Console.WriteLine("Host: " + host.AppDisplayName + ", data folder " + host.AppDataFolder);

            host.ConfigurationFile.CreateCFGFile();
            Console.WriteLine("Settings file RF_Value: " + host.ConfigurationFile.LoadCfgProperty(ConfigurationItem.RF_Value, false));

            // The supply is opened, set, measured and closed in this order. The measured reading
            // is printed beside the verified flag, so a mismatch shows in the output.
            PowerSupply.Open(SupplyResource);
            bool supplyOk = PowerSupply.SetVerifyVoltage(voltage);
            Console.WriteLine("Power supply " + PowerSupply.IDN() + ": set " + voltage + " V, measured " + PowerSupply.MeasureVoltage() + " V, verified " + supplyOk);
            PowerSupply.Close();

            bool emulated = new CableEmulation().EmulateCable(PortID.Port1, RESPONSE_TYPE.RESPONSE_DISCOVER_IDENTITY, CableSelectionValue._5A, "");
            Console.WriteLine("Cable emulation accepted: " + emulated);

            // First() throws InvalidOperationException when the device list is empty. The same
            // plug's USB serial number is passed on, so the test addresses the plug it was given.
            BRIVATRADeviceList plug = BrivatraVPdApiLib.Instance.GetBRIVATRADeviceList.Values.First();
            LoopBackResults loopBack = new LoopBackTesting().Start(plug, "C to C", plug.USBSerialNumber);
            Console.WriteLine("Loop-back " + loopBack.Speed + ": sent " + loopBack.TransfersBytes + ", received " + loopBack.ReceivedBytes
                + ", " + loopBack.TransferSpeed + ", " + loopBack.Result);

            // Keys 42, 30 and 33 are the check-list rows being filled. The loop below prints only
            // those rows, so a returned dictionary that lacks one of them throws
            // KeyNotFoundException.
            Dictionary<int, string> checkList = new FinalCheckList().Get(new Dictionary<int, string>
            {
                { 42, unitSerial },
                { 30, supplyOk ? "PASS" : "FAIL" },
                { 33, loopBack.Result },
            });
            foreach (int row in new[] { 42, 30, 33 })
                Console.WriteLine("Final check list row " + checkList[row]);

            // && binds tighter than ?:, so all three flags together choose the exit code. For
            // example, supply true, emulation true and loop-back false gives 1.
            return supplyOk && emulated && loopBack.ReturnValue ? 0 : 1;
        }
    }
}
