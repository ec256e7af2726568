/*
 * Exercises the AppFrameWork host, its configuration bag and the JSON/binary serializer against
 * the real file system. Each test builds a Host from a "group:kind" mode string and installs it as
 * FWAppObj.FWHost before using it. Debug lines are written by the host's timer rather than at the
 * call, so log checks poll the file through a shared-read stream instead of reading it once.
 * Configuration tests delete the settings file first, so each starts with no file on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using AppFrameWork;
using Xunit;

namespace VseriesCal.Tests
{
    public class HostTests
    {
        /// <summary>
        /// Reads WorkFolder.Path and discards it, so its getter has run before every test in the
        /// class.
        /// </summary>
        public HostTests() { _ = WorkFolder.Path; }

        static Host NewHost(string mode)
        {
            var host = new Host(mode);
            // Replaces whatever host an earlier test left in the shared FWAppObj.FWHost.
            FWAppObj.FWHost = host;
            return host;
        }

        static string ReadLog(Host host)
        {
            // FileShare.ReadWrite lets this read open the log even while another handle, such as
            // the host's timer, has it open for writing.
            using (var stream = new FileStream(host.DebugFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        static string WaitForLog(Host host, string text)
        {
            string log = "";
            // Polls up to 50 times, 50 ms apart (about 2.5 s), and stops early once the text
            // appears; on timeout it hands back the last log read, so the caller's assertion fails
            // showing it.
            for (int i = 0; i < 50 && !log.Contains(text); i++)
            {
                Thread.Sleep(50);
                // An IOException while the timer is writing is skipped; log keeps its earlier
                // value and the next turn tries again.
                try { log = ReadLog(host); } catch (IOException) { }
            }
            return log;
        }

        [Fact]
        public void HostStartUpForVUPSetsModeFoldersAndVersions()
        {
            // The part after the colon picks the mode: VUP gives MPP_TPT, the VSeries data folder
            // and firmware 4.0.0.32.
            var host = NewHost("VSeries:VUP");
            Assert.Equal(AppModule.MPP_TPT, host.AppMode);
            Assert.Equal("BRIVATRA-V-UP", host.AppDisplayName);
            Assert.Equal("C:\\BRIVATRA\\BRIVATRA-VSeries\\", host.AppDataFolder);
            Assert.Equal("4.0.0.32", host.FWversion);
            Assert.True(Directory.Exists(host.AppDataFolder + "AppData\\"));
            Assert.True(Directory.Exists("C:\\BRIVATRA\\Temp\\"));
            Assert.Equal(host.DebugFileName, host.DirDebugFilePath);
            // A new host has already written a "Run action initiated at" line, so the log is not
            // empty before any WriteToDebugLogger call.
            Assert.StartsWith("Run action initiated at", ReadLog(host));
            Assert.NotNull(host.PropertyBag);
            Assert.NotNull(host.ResultsKeeper);
            Assert.EndsWith("AppConfigurationFile.json", host.ConfigurationFile.ConfigFileLoc);
        }

        [Fact]
        public void ModeWithoutColonKeepsDefaultsAndUnknownModeFallsToC3TPR()
        {
            // With no colon the defaults stay: C3_TPR, an empty data folder and software version,
            // and firmware 1.0.1.113.
            var plain = NewHost("VSeries");
            Assert.Equal(AppModule.C3_TPR, plain.AppMode);
            Assert.Equal("", plain.AppDataFolder);
            Assert.Equal("1.0.1.113", plain.FWversion);
            Assert.Equal("", plain.SWVersion);

            // An unknown pair still falls back to C3_TPR but, unlike the no-colon case, gets a
            // data folder and firmware 1.0.1.130.
            var unknown = NewHost("Other:Thing");
            Assert.Equal(AppModule.C3_TPR, unknown.AppMode);
            Assert.Equal("C:\\BRIVATRA\\BRIVATRA-WP-TPR-C3\\", unknown.AppDataFolder);
            Assert.Equal("1.0.1.130", unknown.FWversion);
        }

        [Fact]
        public void DebugLogIsWrittenByTheTimerAndClearKeepsABackup()
        {
            var host = NewHost("VSeries:VDPWR");
            host.WriteToDebugLogger(DebugModeType.ERROR, "queued line one");
            // The line is only queued by the call; WaitForLog gives the timer time to write it.
            Assert.Contains("queued line one", WaitForLog(host, "queued line one"));

            host.ClearDebugLogFile();
            // The backup sits beside the log, named "CopyOf" plus the log's own file name; it must
            // hold the line while the log no longer does.
            string backup = Path.GetDirectoryName(host.DebugFileName) + "\\CopyOf" + Path.GetFileName(host.DebugFileName);
            Assert.Contains("queued line one", File.ReadAllText(backup));
            Assert.DoesNotContain("queued line one", ReadLog(host));
        }

        [Fact]
        public void DebugLevelFilterPassesAllInDebugModeElseOnlyStatus()
        {
            var host = NewHost("MP:TPT");
            // With the filter at STATUS, a DEBUG line is dropped and a STATUS line is kept.
            host.DebugMode = DebugModeType.STATUS;
            host.WriteToDebugLogger(DebugModeType.DEBUG, "hidden debug line", null);
            Exception thrown = null;
            // Throwing and catching gives the exception a stack trace, as one caught in real code
            // would have.
            try { throw new InvalidOperationException("boom"); } catch (Exception ex) { thrown = ex; }
            host.WriteToDebugLogger(DebugModeType.STATUS, "shown status line", thrown);
            string log = WaitForLog(host, "shown status line");
            // An exception passed with a line is written along with it, so its message shows in
            // the log.
            Assert.Contains("boom", log);
            // The hidden line was queued before the shown one, so once the shown line is in the
            // log, its absence means the filter dropped it, provided lines are written in order.
            Assert.DoesNotContain("hidden debug line", log);

            // With the filter at DEBUG, DEBUG lines pass as well.
            host.DebugMode = DebugModeType.DEBUG;
            host.WriteToDebugLogger(DebugModeType.DEBUG, "debug line passes", null);
            Assert.Contains("debug line passes", WaitForLog(host, "debug line passes"));
        }

        [Fact]
        public async System.Threading.Tasks.Task BytesAndTimeAreTurnedIntoText()
        {
            var host = NewHost("MP:TPR");
            var bytes = new List<byte> { 0x0A, 0xFF, 0x00 };
            // Each byte becomes two upper-case hex digits followed by a comma, the last one
            // included.
            Assert.Equal("0A,FF,00,", await host.ConvertBytesToString(bytes));
            // Ticks are 100 ns: 123456789 ticks is 12.3456789 s, shown as 00:00:12.345678 with the
            // seventh fraction digit cut off.
            Assert.Equal("00:00:12.345678", host.ConvertTicksToTimeFormat(123456789));
            // Only the format is checked: month, a space, /day/four-digit year, a 12-hour time
            // with milliseconds and AM or PM.
            Assert.True(DateTime.TryParseExact(host.GetCurrentDateAndTime(), "MM /dd/yyyy hh:mm:ss.fff tt", null, System.Globalization.DateTimeStyles.None, out _));
        }

        [Fact]
        public async System.Threading.Tasks.Task ConvertBytesToStringClampsPrintLengthAndKeepsOrderOverTenThousand()
        {
            var host = NewHost("C3:TPT");
            var bytes = new List<byte> { 1, 2, 3 };
            // A print length of 1 prints one byte, while 0 and a length past the end (99) print
            // all three.
            Assert.Equal("01,", await host.ConvertBytesToString(bytes, 1));
            Assert.Equal("01,02,03,", await host.ConvertBytesToString(bytes, 0));
            Assert.Equal("01,02,03,", await host.ConvertBytesToString(bytes, 99));
            // The conversion leaves the caller's list at its full length.
            Assert.Equal(3, bytes.Count);

            // 10003 bytes, past ten thousand, with values cycling 0 to 250, so any reordering or
            // lost byte changes the expected text.
            var large = Enumerable.Range(0, 10003).Select(i => (byte)(i % 251)).ToList();
            string expected = string.Concat(large.Select(b => b.ToString("X2") + ","));
            Assert.Equal(expected, await host.ConvertBytesToString(large));
            Assert.Equal(10003, large.Count);
        }
    }

    public class ConfigurationBagTests
    {
        public ConfigurationBagTests() { _ = WorkFolder.Path; }

        static ConfigurationBag FreshBag(string mode)
        {
            var host = new Host(mode);
            FWAppObj.FWHost = host;
            // Deleting the settings file makes each test start with no file, which CreateCFGFile
            // or the test itself then writes.
            File.Delete(host.ConfigurationFile.ConfigFileLoc);
            return host.ConfigurationFile;
        }

        [Fact]
        public void SettingsFileIsCreatedAndRead()
        {
            var bag = FreshBag("VSeries:VUP");
            // Before the file exists, a lookup gives null rather than throwing.
            Assert.Null(bag.LoadCfgProperty(ConfigurationItem.RF_Value, true));
            bag.CreateCFGFile();
            // Numbers come back boxed as long, so they are compared with 90L; an int 90 would not
            // be equal.
            Assert.Equal(90L, bag.LoadCfgProperty(ConfigurationItem.RF_Value, true));
            Assert.Equal(false, bag.LoadCfgProperty(ConfigurationItem.Enable_Qf_Valfrom_UI, false));
            // A VUP (MPP_TPT) file has no AttachVolt_in_mV entry.
            Assert.Null(bag.LoadCfgProperty(ConfigurationItem.AttachVolt_in_mV, false));
        }

        [Fact]
        public void AttachAndDetachVoltsAreWrittenOnlyInTPRModes()
        {
            // An unknown mode falls to C3_TPR, whose file holds attach 4000 mV and detach 200 mV.
            var c3 = FreshBag("Other:Mode");
            c3.CreateCFGFile();
            Assert.Equal(4000L, c3.LoadCfgProperty(ConfigurationItem.AttachVolt_in_mV, true));
            Assert.Equal(200L, c3.LoadCfgProperty(ConfigurationItem.DetachVolt_in_mV, false));

            // A TPR kind under another group writes attach 7000 mV, while a TPT kind writes no
            // attach entry.
            var mpp = FreshBag("Calibration:TPR");
            mpp.CreateCFGFile();
            Assert.Equal(7000L, mpp.LoadCfgProperty(ConfigurationItem.AttachVolt_in_mV, true));

            var tpt = FreshBag("Calibration:TPT");
            tpt.CreateCFGFile();
            Assert.Null(tpt.LoadCfgProperty(ConfigurationItem.AttachVolt_in_mV, true));
        }

        [Fact]
        public void ExistingFileIsNeverRewritten()
        {
            var bag = FreshBag("C3:TPT");
            // A file that already exists, here holding RF_Value 12, must stay byte for byte and be
            // what the lookup returns.
            string own = "[{\"Configuration_Parameter\":\"RF_Value\",\"Value\":12,\"Comments\":\"\"}]";
            File.WriteAllText(bag.ConfigFileLoc, own);
            bag.CreateCFGFile();
            Assert.Equal(own, File.ReadAllText(bag.ConfigFileLoc));
            Assert.Equal(12L, bag.LoadCfgProperty(ConfigurationItem.RF_Value, true));
        }

        [Fact]
        public void CachedLookupMatchesExactlyAndMissFallsBackToReload()
        {
            var bag = FreshBag("MP:TPR");
            // Three names that each contain QF_Value or RF_Value, in this order, tell the two
            // lookup paths apart.
            File.WriteAllText(bag.ConfigFileLoc, "[{\"Configuration_Parameter\":\"QF_Value_Old\",\"Value\":1,\"Comments\":\"\"},"
                + "{\"Configuration_Parameter\":\"QF_Value\",\"Value\":2,\"Comments\":\"\"},"
                + "{\"Configuration_Parameter\":\"Old_RF_Value\",\"Value\":3,\"Comments\":\"\"}]");
            // A reload takes the first name that contains the key, the cache only the exact name.
            Assert.Equal(1L, bag.LoadCfgProperty(ConfigurationItem.QF_Value, true));
            // With false the value comes from the cache that the reload above filled, giving 2.
            Assert.Equal(2L, bag.LoadCfgProperty(ConfigurationItem.QF_Value, false));
            // A cache miss reads the file again.
            Assert.Equal(3L, bag.LoadCfgProperty(ConfigurationItem.RF_Value, false));
            // DetachVolt_in_mV is neither cached nor in the file, so even the reload gives null.
            Assert.Null(bag.LoadCfgProperty(ConfigurationItem.DetachVolt_in_mV, false));
        }

        [Fact]
        public void WatcherReloadsTheCacheWhenTheFileChanges()
        {
            var bag = FreshBag("VSeries:VDPWR");
            bag.CreateCFGFile();
            Assert.Equal(90L, bag.LoadCfgProperty(ConfigurationItem.RF_Value, true));
            // Waits 1.1 s after the file was created before rewriting it.
            Thread.Sleep(1100);
            File.WriteAllText(bag.ConfigFileLoc, "[{\"Configuration_Parameter\":\"RF_Value\",\"Value\":55,\"Comments\":\"\"}]");
            object value = null;
            // Polls the cached lookup up to 100 times, 100 ms apart (about 10 s); RF_Value is
            // cached under its exact name, so only a reload by the watcher can turn 90 into 55.
            for (int i = 0; i < 100 && !Equals(value, 55L); i++)
            {
                Thread.Sleep(100);
                value = bag.LoadCfgProperty(ConfigurationItem.RF_Value, false);
            }
            Assert.Equal(55L, value);
        }
    }

    [DataContract]
    public class SavedSample
    {
        /// <summary>
        /// DataContract with DataMember fields puts both fields into the JSON.
        /// </summary>
        [DataMember] public string Name = "";
        [DataMember] public int Count;
    }

    /// <summary>
    /// Serializable lets BinaryFormatter write this type; SavedSample lacks it, which is how the
    /// failing save below is caused.
    /// </summary>
    [Serializable]
    public class BinarySample
    {
        public string Name = "bin";
    }

    public class JSONSerializerTests
    {
        public JSONSerializerTests() { _ = WorkFolder.Path; }

        [Fact]
        public void JsonRoundTripAndBinarySave()
        {
            FWAppObj.FWHost = new Host("VSeries:VUP");
            string json = JSONSerializer.Serialize(new SavedSample { Name = "cal", Count = 3 });
            var back = (SavedSample)JSONSerializer.Deserialize(typeof(SavedSample), json);
            Assert.Equal("cal", back.Name);
            Assert.Equal(3, back.Count);

            string file = Path.Combine(WorkFolder.Path, "sample.bin");
            JSONSerializer.SerializeInBin(new BinarySample(), file);
            // Reads the file back with BinaryFormatter directly, so the check does not rest on
            // JSONSerializer reading its own output.
            using (var stream = File.OpenRead(file))
                Assert.Equal("bin", ((BinarySample)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream)).Name);
            // A type BinaryFormatter cannot write reaches the caller as an error; the old file is gone.
            long saved = new FileInfo(file).Length;
            Assert.Throws<SerializationException>(() => JSONSerializer.SerializeInBin(new SavedSample(), file));
            // The file is shorter than before, so the failed save had already started the file
            // over when the error was raised.
            Assert.True(new FileInfo(file).Length < saved);
        }
    }
}
