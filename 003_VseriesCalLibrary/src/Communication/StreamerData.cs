/*
 * Collects channel samples that the ArdunioDue board prints as decimal numbers, one per line, each
 * packing a 4-bit channel number above 12 bits of data. There are two modes: a background thread
 * that reads continuously but keeps samples only while StopRead is true, and a synchronous
 * calibration read of 500 lines. GetEoadData arms the thread's capture and spins until the thread
 * disarms it; GetAverageEloadData then averages one channel from the returned list. StopEload asks
 * the thread to exit after its current read. The flags and count are shared between the caller's
 * thread and the reader thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO.Ports;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Communication
{
    /// <summary>
    /// One decoded sample. ChannelData holds the low 12 bits, so it ranges from 0 to 4095.
    /// </summary>
    public class EloadStreamData
    {
        public int ChannelNumber { get; private set; }
        public int ChannelData { get; private set; }

        public EloadStreamData(int chNumber, int chData)
        {
            this.ChannelNumber = chNumber;
            this.ChannelData = chData;
        }
    }

    public class StreamerData
    {
        public bool StopRead { get { return stopRead; } set { stopRead = value; } }
        public List<EloadStreamData> EloadData { get; private set; }

        bool isStopEload = false;
        /// <summary>
        /// Set true inside the reader loop and false when the loop exits; GetEoadData keeps waiting
        /// only while it is true.
        /// </summary>
        volatile bool isEloadStremerRun = false;
        volatile bool stopRead = false;

        /// <summary>
        /// Loop counter shared with GetEoadData, which resets it to start a capture window.
        /// </summary>
        int count = 0;


        public StreamerData() { }

        /// <summary>
        /// With cal false, a reader thread is started unless one is already marked running. With
        /// cal true, the 500-line read runs on the calling thread. Either way the call pauses
        /// before returning.
        /// </summary>
        public void StartEloadStreamer(bool cal = false)
        {
            try
            {
                if (cal == false)
                {
                    if (isEloadStremerRun == false)
                    {
                        Thread eloadStreamerThread = new Thread(new ThreadStart(EloadStreamerThread));
                        eloadStreamerThread.Start();
                    }
                }
                else
                {
                    EloadStreamer();
                }
                HelperModule.Sleep(1000);
            }
            catch (Exception e1)
            {
                HelperModule.Debug("ReadEload : ", e1);
            }
        }

        public int GetAverageEloadData(List<EloadStreamData> eloadData, EloadChannels eloadChannels)
        {
            int avgCount = 0;

            // Integer average of the matching channel's data, truncated: samples 10, 11 and 12
            // give 33 / 3 = 11, while 10 and 11 give 21 / 2 = 10. An empty list, or a list with no
            // samples for the channel, gives 0.
            if (eloadData.Count > 0)
            {
                int sum = 0;
                int count = 0;

                int channelNo = GetChannelNumber(eloadChannels);

                foreach (EloadStreamData item in eloadData)
                {
                    if (item.ChannelNumber == channelNo)
                    {
                        sum += item.ChannelData;
                        count++;
                    }
                }

                if (count != 0)
                    avgCount = (sum / count);
            }

            return avgCount;
        }

        public List<EloadStreamData> GetEoadData()
        {
            // A new list replaces the previous one, so a list returned earlier is no longer
            // filled.
            EloadData = new List<EloadStreamData>();
            StopRead = true;
            count = 0;
            // Spins until the reader thread clears StopRead. It does so once count reaches 100, or
            // when a line is empty or non-numeric, such as after a ReadLine timeout. If no reader
            // is running, the loop ends at once and the list may be empty.
            do
            {
            } while (StopRead == true && isEloadStremerRun);

            return EloadData;
        }

        /// <summary>
        /// Sets the exit flag between two pauses. The reader thread sees it after its current
        /// ReadLine and can finish before the caller continues.
        /// </summary>
        public void StopEload(int waitTime = 5000)
        {
            HelperModule.Sleep(1000);
            isStopEload = true;
            HelperModule.Sleep(waitTime);
        }

        /// <summary>
        /// Channel numbers as the board encodes them. An enum value not listed here maps to 0, the
        /// same as VBUS.
        /// </summary>
        private int GetChannelNumber(EloadChannels eloadChannels)
        {
            int channelNo = 0;
            if (eloadChannels == EloadChannels.VBUS)
                channelNo = 0;
            if (eloadChannels == EloadChannels.DPLUS)
                channelNo = 2;
            if (eloadChannels == EloadChannels.CC1)
                channelNo = 1;
            if (eloadChannels == EloadChannels.DMINUS)
                channelNo = 4;
            if (eloadChannels == EloadChannels.CC2)
                channelNo = 5;
            if (eloadChannels == EloadChannels.Vref)
                channelNo = 3;

            return channelNo;
        }

        private void EloadStreamerThread()
        {
            HelperModule.AddStatusUpdate("Streamer Started", "", false);

            isStopEload = false;

            List<EloadStreamData> tmpEloadData = new List<EloadStreamData>();
            EloadData = new List<EloadStreamData>();

            while (true)
            {
                isEloadStremerRun = true;

                // The thread ends when ArdunioDue is closed or was never opened.
                if (ArdunioDue.IsArdunioOpen)
                {
                    string temp = "";
                    try
                    {
                        temp = ArdunioDue.ReadLine().Trim();
                        // IsDigit accepts an empty string, hence the extra check. An empty or
                        // non-numeric line ends any capture in progress.
                        if (IsDigit(temp) && temp != "")
                        {
                            int value = Convert.ToInt32(temp);
                            // Worked case: the line "8195" is 0x2003, which gives channel 2 and
                            // data 3.
                            int chNumber = (value & 0xF000) >> 12;
                            int chData = value & 0xFFF;

                            if (StopRead == true)
                            {
                                EloadData.Add(new EloadStreamData(chNumber, chData));

                                // GetEoadData reset count to 0, so a capture lasts about 100 loop
                                // passes.
                                if (count >= 100)
                                    StopRead = false;
                            }
                        }
                        else
                        {
                            StopRead = false;
                        }
                    }
                    catch (Exception e1)
                    {
                        // A number too large for int makes Convert.ToInt32 throw; the error is
                        // reported and the loop carries on with the next line.
                        HelperModule.Debug("EloadStreamerThread :", e1);
                        HelperModule.AddStatusUpdate("Data missing...\n" + temp, "", false);
                    }
                }
                else
                {
                    HelperModule.AddStatusUpdate("Ardunio connection failed", "", false);
                    break;
                }

                if (isStopEload)
                {
                    break;
                }

                // Outside a capture count keeps growing, and it is wrapped back to 0 once it
                // passes 1024.
                if(count >1024)
                {
                    HelperModule.AddStatusUpdate("", "", false);
                    count = 0;
                    tmpEloadData.Clear();
                }

                count++;
            }
            isEloadStremerRun = false;
            isStopEload = false;
            HelperModule.AddStatusUpdate("Streamer Stoped", "", false);
        }

        private void EloadStreamer()
        {
            HelperModule.AddStatusUpdate("Streamer Started", "", false);

            isStopEload = false;
            EloadData = new List<EloadStreamData>();

            HelperModule.AddStatusUpdate("", "", false);

            isEloadStremerRun = true;

            if (ArdunioDue.IsArdunioOpen)
            {
                string temp = "";
                try
                {
                    // Reads exactly 500 lines with a short pause between them. Each timed-out read
                    // adds an empty line, which the parse below skips.
                    for(int i=0; i < 500; i++)
                    {
                        temp += ArdunioDue.ReadLine() + "\n";
                        HelperModule.Sleep(2);
                    }
                    string[] streamerDatas = temp.Split('\n');

                    foreach (string temp1 in streamerDatas)
                    {
                        string check = temp1.Trim();
                        if (IsDigit(check) && check != "")
                        {
                            int value = Convert.ToInt32(check);
                            int chNumber = (value & 0xF000) >> 12;
                            int chData = value & 0xFFF;

                            EloadData.Add(new EloadStreamData(chNumber, chData));
                            HelperModule.AddStatusUpdate("Ch No -, " + chNumber.ToString() + ", Data - ," + chData.ToString(), "", false);
                        }
                    }
                }
                catch (Exception e1)
                {
                    // A failure, such as a value too large for int, stops the parse. Samples added
                    // before it stay in EloadData.
                    HelperModule.AddStatusUpdate("Data missing...\n" + temp, "", false);
                    HelperModule.Debug("StreamerData => EloadStreamerThread() ", e1);
                }
            }
            isEloadStremerRun = false;
            isStopEload = false;
            HelperModule.AddStatusUpdate("Streamer Stoped", "", false);
        }

        /// <summary>
        /// Returns true for an empty string, since the loop never runs; callers therefore also test
        /// for "".
        /// </summary>
        public static bool IsDigit(string value)
        {
            string str = value;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (!Char.IsDigit(c))
                    return false;
            }
            return true;
        }
    }
}
