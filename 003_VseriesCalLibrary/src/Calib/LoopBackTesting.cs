/*
 * Runs a USB loopback test on one device chosen by serial number. A 64 KiB patterned buffer is
 * written and read back 500 times per pass, every byte is compared, and the average round-trip
 * time gives a throughput figure. The bool Start overload repeats passes until Stop is called or a
 * transfer fails, and publishes its figures through properties whose setters raise
 * StatusEventHandler notifications. The other overload fills and returns a LoopBackResults object,
 * and it ends on its own once six timed passes give an average speed to judge against a per-link
 * minimum. Both overloads poll the _stop flag set by Stop, but each guards re-entry with its own
 * busy flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    public partial class LoopBackTesting
    {
        /// <summary>
        /// Stop sets this flag from another caller. It is polled only after a full 500-transfer
        /// pass, so a stop request takes effect at the end of the current pass. Each Start also
        /// clears it when it begins.
        /// </summary>
        private bool _stop;
        /// <summary>
        /// Busy flag for the bool Start overload, and the only one IsStarted reports.
        /// _isTestingStart guards the LoopBackResults overload, so the two overloads do not block
        /// each other.
        /// </summary>
        private bool _isStart;
        private bool _isTestingStart;

        private string _transfersBytes;
        private string _receivedBytes;
        private string _transferSpeed;

        private string _failedBytes;

        /// <summary>
        /// The four string properties are written only by the bool Start overload. Each setter
        /// stores the text first and then raises a StatusEventHandler notification, passing this
        /// instance, so handlers read the new value.
        /// </summary>
        public string TransfersBytes
        {
            get { return _transfersBytes; }
            private set
            {
                _transfersBytes = value;
                StatusEventHandler.OnTransfersBytesEventHandler(this);
            }
        }

        public string ReceivedBytes
        {
            get { return _receivedBytes; }
            private set
            {
                _receivedBytes = value;
                StatusEventHandler.OnReceivedBytesEventHandler(this);
            }
        }


        public string FailedBytes
        {
            get { return _failedBytes; }
            private set
            {
                _failedBytes = value;
                StatusEventHandler.OnReceivedBytesEventHandler(this);
            }
        }

        public string TransferSpeed
        {
            get { return _transferSpeed; }
            private set
            {
                _transferSpeed = value;
                StatusEventHandler.OnTransferdSpeedEventHandler(this);
            }
        }

        /// <summary>
        /// Minimum averaged speeds in Mbps. SuperSpeed links must exceed 800 and HighSpeed links
        /// must exceed 190; a value exactly equal fails.
        /// </summary>
        readonly int SS_MIN_VALUE = 800;
        readonly int HS_MIN_VALUE = 190;
        public LoopBackTesting()
        {

        }
        /// <summary>
        /// Returns false at once if already running, otherwise blocks the caller until Stop or a
        /// failed transfer, then returns true. A failed transfer therefore also returns true, and
        /// only the properties show "Failed". False comes back only when an exception escapes.
        /// </summary>
        public bool Start(string serialNumber)
        {
            if (_isStart)
            {
                return false;
            }

            _isStart = true;
            _stop = false;
            List<double> speedList = new List<double>();

            try
            {
                // Bytes per transfer. This value is also the basis of the speed formula, and it is
                // passed by ref to Read, which is why each pass resets it at the top.
                int bytesCount = 65536;
                TransfersBytes = "";
                ReceivedBytes = "";
                TransferSpeed = "Loading...";

                int receivedBytesCount = 0;
                int failedBytesCnt = 0;

                byte[] sBuffer = new byte[bytesCount];
                byte[] rBuffer = new byte[bytesCount];

                //Fill the underlying buffer with a sequence of decimal values 0-255.
                for (int i = 0; i < sBuffer.Length; i++)
                    sBuffer[i] = (byte)i;

                // The cursor is changed through the application dispatcher so this method can run
                // off the UI thread. It goes back to an arrow before the measurement loop starts.
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
                bool result = true;

                try
                {
                    // Keeps reading with a 10 ms timeout until a read returns false, so data
                    // already pending from the device is consumed before the pattern is sent. An
                    // exception here is only logged, and the test goes on.
                    while (result)
                        result = BrivatraVPdApiLib.Instance.Read(ref rBuffer, ref bytesCount, 10, serialNumber);
                }
                catch (Exception ex)
                {
                    HelperModule.Debug("LoopBackTesting : ", ex);
                }

                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);

                while (true)
                {
                    bytesCount = 65536;

                    bool writeStatus = true;
                    int sLength = sBuffer.Length;
                    int rLength = rBuffer.Length;
                    // temp starts as the same array as sBuffer, so the bytes recorded as
                    // transferred are exactly the pattern handed to Write. Index 256 of that
                    // pattern wraps back to 0.
                    byte[] temp = sBuffer;

                    List<byte> transferedBytes = new List<byte>();
                    List<byte> receivedBytes = new List<byte>();

                    long latencyTicks = 0;
                    List<long> latencyList = new List<long>();

                    // Runs 500 write-then-read round trips. A failed write or read ends the pass
                    // early, and that round trip's bytes are not recorded, so the comparison below
                    // covers only completed round trips.
                    for (int i = 0; i < 500; i++)
                    {
                        DateTime startTime = DateTime.Now;
                        writeStatus = BrivatraVPdApiLib.Instance.Write(ref temp, ref sLength, 2000, serialNumber);

                        if (writeStatus)
                            writeStatus = BrivatraVPdApiLib.Instance.Read(ref rBuffer, ref rLength, 2000, serialNumber);

                        DateTime stopTime = DateTime.Now;

                        if (!writeStatus)
                        {
                            break;
                        }

                        foreach (byte temp1 in temp) transferedBytes.Add(temp1);
                        foreach (byte temp2 in rBuffer) receivedBytes.Add(temp2);
                        // DateTime ticks are 100 ns units. Each sample spans both the write and
                        // the read.
                        long actualTime = Math.Abs(startTime.Ticks - stopTime.Ticks);
                        latencyTicks += actualTime;
                        latencyList.Add(actualTime);
                    }

                    // receivedBytesCount restarts every pass but failedBytesCnt does not.
                    // FailedBytes is therefore a running total across passes, while ReceivedBytes
                    // covers only the latest pass.
                    receivedBytesCount = 0;
                    for (int i = 0; i < transferedBytes.Count; i++)
                    {
                        if (transferedBytes[i] != receivedBytes[i]) failedBytesCnt++;
                        else receivedBytesCount++;
                    }


                    // Average round-trip time in ticks, or 0 when no round trip completed. A zero
                    // leads to "Loading..." instead of a speed.
                    long latencyTimeInTicks = latencyList.Count > 0 ? (long)latencyList.Average() : 0;

                    // Counts are multiplied by 8 to report bits. A full pass is 500 × 65536 =
                    // 32,768,000 bytes, shown as "262144000 b".
                    TransfersBytes = (transferedBytes.Count * 8).ToString() + " b";
                    ReceivedBytes = (receivedBytesCount * 8).ToString() + " b";
                    FailedBytes = (failedBytesCnt * 8).ToString() + "b";

                    long durationInTicks = latencyTimeInTicks;
                    TimeSpan elapsedSpan = new TimeSpan(durationInTicks);

                    double speed = 0;
                    if (durationInTicks != 0)
                    {
                        // Each round trip moves 65536 × 8 × 2 = 1,048,576 bits (write plus read).
                        // That is divided by one million and by the average round-trip seconds. An
                        // average of 50,000 ticks (5 ms) gives 1.048576 / 0.005 = 209.7152 Mbps.
                        speed = ((bytesCount * 8 * 2) / 1000000.0) / elapsedSpan.TotalSeconds;
                        TransferSpeed = speed.ToString("#.####") + " Mbps";
                    }
                    else TransferSpeed = "Loading...";

                    // The test exits only at a pass boundary. On a failed transfer the byte and
                    // speed fields are overwritten with "Failed" after the partial-pass figures
                    // have already been published.
                    if (_stop || !writeStatus)
                    {
                        if (!writeStatus)
                        {
                            TransfersBytes = "Failed";
                            ReceivedBytes = "Failed";
                            TransferSpeed = "Failed";
                        }

                        _stop = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the test with "Error" in the fields, clears both flags and
                // returns false.
                TransfersBytes = "Error";
                ReceivedBytes = "Error";
                TransferSpeed = "Error";
                _stop = false;
                _isStart = false;
                HelperModule.Debug("LoopBackTesting Start()", ex);
                return false;
            }
            _isStart = false;
            return true;
        }
        /// <summary>
        /// Runs the same measurement without raising events or changing the cursor; all figures go
        /// into the returned object. If this overload is already running, it returns an untouched
        /// object with Result "Fail" and ReturnValue false.
        /// </summary>
        public LoopBackResults Start(BRIVATRADeviceList devicesList, string cableName, string serialNumber)
        {
            LoopBackResults loopBackResults = new LoopBackResults();

            if (_isTestingStart)
            {
                return loopBackResults;
            }

            // Speed holds the name of the LinkSpeed member matching devicesList.Speed. The same
            // cast chooses the threshold further down.
            loopBackResults.Speed = ((LinkSpeed)devicesList.Speed).ToString();

            loopBackResults.CableName = cableName;
            List<double> speedList = new List<double>();
            _isTestingStart = true;
            _stop = false;
            int PassCnt = 0;

            try
            {
                int bytesCount = 65536;
                loopBackResults.TransfersBytes = "";
                loopBackResults.ReceivedBytes = "";
                loopBackResults.TransferSpeed = "Loading...";

                int receivedBytesCount = 0;
                int failedBytesCnt = 0;

                byte[] sBuffer = new byte[bytesCount];
                byte[] rBuffer = new byte[bytesCount];

                //Fill the underlying buffer with a sequence of decimal values 0-255.
                for (int i = 0; i < sBuffer.Length; i++)
                    sBuffer[i] = (byte)i;

                bool result = true;

                try
                {
                    // Drains pending data with 10 ms reads, just as in the bool overload.
                    while (result)
                        result = BrivatraVPdApiLib.Instance.Read(ref rBuffer, ref bytesCount, 10, serialNumber);
                }
                catch (Exception ex)
                {
                    HelperModule.Debug("LoopBackTesting : ", ex);
                }

                while (true)
                {
                    bytesCount = 65536;

                    bool writeStatus = true;
                    int sLength = sBuffer.Length;
                    int rLength = rBuffer.Length;
                    byte[] temp = sBuffer;

                    List<byte> transferedBytes = new List<byte>();
                    List<byte> receivedBytes = new List<byte>();

                    long latencyTicks = 0;

                    List<long> latencyList = new List<long>();

                    for (int i = 0; i < 500; i++)
                    {
                        DateTime startTime = DateTime.Now;
                        writeStatus = BrivatraVPdApiLib.Instance.Write(ref temp, ref sLength, 2000, serialNumber);

                        if (writeStatus)
                            writeStatus = BrivatraVPdApiLib.Instance.Read(ref rBuffer, ref rLength, 2000, serialNumber);

                        DateTime stopTime = DateTime.Now;

                        if (!writeStatus)
                        {
                            break;
                        }

                        foreach (byte temp1 in temp) transferedBytes.Add(temp1);
                        foreach (byte temp2 in rBuffer) receivedBytes.Add(temp2);

                        long actualTime = Math.Abs(startTime.Ticks - stopTime.Ticks);
                        latencyTicks += actualTime;

                        latencyList.Add(actualTime);
                    }

                    receivedBytesCount = 0;
                    for (int i = 0; i < transferedBytes.Count; i++)
                    {
                        if (transferedBytes[i] != receivedBytes[i]) failedBytesCnt++;
                        else receivedBytesCount++;
                    }

                    long latencyTimeInTicks = latencyList.Count > 0 ? (long)latencyList.Average() : 0;

                    loopBackResults.TransfersBytes = (transferedBytes.Count * 8).ToString() + " b";
                    loopBackResults.ReceivedBytes = (receivedBytesCount * 8).ToString() + " b";
                    loopBackResults.FailedBytes = (failedBytesCnt * 8).ToString() + "b";

                    long durationInTicks = latencyTimeInTicks;
                    TimeSpan elapsedSpan = new TimeSpan(durationInTicks);

                    double speed = 0;
                    // Only passes with a measurable time add a speed. PassCnt > 5 means the sixth
                    // such pass triggers the verdict, averaging all six speeds. For example, an
                    // average of 207 on a HighSpeed link exceeds 190, giving PASS. Any link that
                    // is neither HighSpeed nor SuperSpeed gets Fail.
                    if (durationInTicks != 0)
                    {
                        speed = ((bytesCount * 8 * 2) / 1000000.0) / elapsedSpan.TotalSeconds;
                        speedList.Add(speed);
                        PassCnt++;
                        if (PassCnt > 5 && writeStatus)
                        {
                            double avgSpeed = speedList.Average();
                            loopBackResults.TransferSpeed = avgSpeed.ToString("#.####") + " Mbps";

                            if (LinkSpeed.HighSpeed == (LinkSpeed)devicesList.Speed)
                            {
                                if (avgSpeed > HS_MIN_VALUE)//in Mbps
                                {
                                    loopBackResults.Result = "PASS";
                                }
                                else
                                {
                                    loopBackResults.Result = "Fail";
                                }
                            }
                            else if (LinkSpeed.SuperSpeed == (LinkSpeed)devicesList.Speed)//in Mbps
                            {
                                if (avgSpeed > SS_MIN_VALUE)
                                {
                                    loopBackResults.Result = "PASS";
                                }
                                else
                                {
                                    loopBackResults.Result = "Fail";
                                }
                            }
                            else
                            {
                                loopBackResults.Result = "Fail";
                            }
                            // Leaving after the verdict skips the stop check and reaches the
                            // normal exit, which sets ReturnValue true.
                            break;
                        }

                    }
                    else
                        loopBackResults.TransferSpeed = "0 Mbps";

                    // A stop before six timed passes leaves Result at its default "Fail" but still
                    // returns ReturnValue true. A failed transfer returns at once with ReturnValue
                    // still false.
                    if (_stop || !writeStatus)
                    {
                        if (!writeStatus)
                        {
                            loopBackResults.TransfersBytes = "Failed";
                            loopBackResults.ReceivedBytes = "Failed";
                            loopBackResults.TransferSpeed = "Failed";
                            _isTestingStart = false;
                            return loopBackResults;
                        }

                        _stop = false;
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception returns the object with "Error" fields and ReturnValue false, after
                // clearing this overload's busy flag and _stop.
                loopBackResults.TransfersBytes = "Error";
                loopBackResults.ReceivedBytes = "Error";
                loopBackResults.TransferSpeed = "Error";
                loopBackResults.ReturnValue = false;

                _stop = false;
                _isTestingStart = false;
                HelperModule.Debug("LoopBackTesting Start()", ex);
                return loopBackResults;

            }
            _isTestingStart = false;
            loopBackResults.ReturnValue = true;
            return loopBackResults;
        }
        /// <summary>
        /// Only sets the flag; it does not wait for the running test to end.
        /// </summary>
        public void Stop()
        {
            _stop = true;
        }
        /// <summary>
        /// Reports only the bool overload's busy flag, not _isTestingStart.
        /// </summary>
        public bool IsStarted()
        {
            return _isStart;
        }
    }

    /// <summary>
    /// Result holder for the LoopBackResults overload. The byte fields are bit counts with a "b"
    /// suffix, or "Failed" or "Error". Result is "PASS" or "Fail", and ReturnValue is true when the
    /// loop ended without a failed transfer or exception.
    /// </summary>
    public class LoopBackResults
    {
        public string TransfersBytes { get; set; }
        public string ReceivedBytes { get; set; }
        public string FailedBytes { get; set; }

        public string TransferSpeed { get; set; }

        public string Speed { get; set; }
        public string Result { get; set; } = "Fail";
        public bool ReturnValue { get; set; } = false;
        public string CableName { get; set; } = "";
    }
}
