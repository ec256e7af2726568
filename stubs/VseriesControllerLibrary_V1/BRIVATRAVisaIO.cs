// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// its VISA session to bench instruments (power supply, electronic load, multimeter). Here a
// session talks to a simulated instrument that remembers its settings: a query answers the
// value last set by the matching command (MEAS:VOLT? answers VOLT, ...) and *IDN? names the
// resource. Instruments are kept per resource string, so two sessions share one instrument.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VseriesControllerLibrary_V1
{
    /// <summary>A VISA instrument, by the address it is opened with.</summary>
    public class TestEquipmentInfo
    {
        public TestEquipmentInfo(string ioAddress)
        {
            IOAddress = ioAddress;
        }

        public string IOAddress { get; }
    }

    public class BRIVATRAVisaIO
    {
        private const int Success = 0;
        /// <summary>VISA status VI_ERROR_INV_RSRC_NAME.</summary>
        private const int InvalidResourceName = unchecked((int)0xBFFF0012);
        /// <summary>VISA status VI_ERROR_INV_OBJECT: the session is not open.</summary>
        private const int SessionNotOpen = unchecked((int)0xBFFF000E);

        /// <summary>Interface and board, "::"-separated fields, then the resource class.</summary>
        private static readonly Regex ResourceForm =
            new Regex(@"^(USB|GPIB|TCPIP|ASRL|VXI|PXI)\d*(::[^:\s]+)*::(INSTR|SOCKET|RAW)$", RegexOptions.IgnoreCase);
        private static readonly string[] MeasurePrefixes = { "MEAS", "FETC", "READ" };

        /// <summary>Settings of each instrument opened so far, by resource, in opening order.</summary>
        private static readonly List<KeyValuePair<string, Dictionary<string, string>>> Instruments =
            new List<KeyValuePair<string, Dictionary<string, string>>>();

        private string resource;
        private Dictionary<string, string> settings;
        private string reply = "";

        /// <summary>
        /// Returns 0 for a resource string of the VISA form (such as USB0::0x05E6::0x6500::1::INSTR)
        /// and a VISA error status otherwise. accessMode takes the caller's lock mode enum; the
        /// simulated instrument is never locked, and it answers within any timeout.
        /// </summary>
        public int Open(string resourceName, Enum accessMode, int openTimeout)
        {
            string name = resourceName?.Trim() ?? "";
            if (!ResourceForm.IsMatch(name))
                return InvalidResourceName;
            lock (Instruments)
            {
                int index = Instruments.FindIndex(i => string.Equals(i.Key, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    Instruments.Add(new KeyValuePair<string, Dictionary<string, string>>(name, new Dictionary<string, string>()));
                KeyValuePair<string, Dictionary<string, string>> instrument = Instruments[index < 0 ? Instruments.Count - 1 : index];
                resource = instrument.Key;
                settings = instrument.Value;
            }
            reply = "";
            return Success;
        }

        public int Close()
        {
            if (resource == null)
                return SessionNotOpen;
            resource = null;
            settings = null;
            return Success;
        }

        /// <summary>Replies are immediate, so the read timeout has no effect.</summary>
        public void SetTimeOut(int milliseconds) { }

        /// <summary>A set command ("VOLT 5") is stored; a query ("MEAS:VOLT?") prepares its answer for ReadString.</summary>
        public int WriteString(string command)
        {
            if (resource == null)
                return SessionNotOpen;
            // "CURRent: STATic:RISE 0.1" and "CURRent:STATic:RISE 0.1" are the same command.
            string text = Regex.Replace(command ?? "", @"\s*:\s*", ":").Trim();
            int question = text.IndexOf('?');
            lock (settings)
            {
                if (question >= 0)
                {
                    reply = Answer(text.Substring(0, question).Trim());
                }
                else
                {
                    int space = text.IndexOfAny(new[] { ' ', '\t' });
                    string header = space < 0 ? text : text.Substring(0, space);
                    settings[Key(header)] = space < 0 ? "" : text.Substring(space + 1).Trim();
                }
            }
            return Success;
        }

        /// <summary>The answer to the last query, once; "" when nothing was asked.</summary>
        public string ReadString()
        {
            string answer = reply;
            reply = "";
            return answer;
        }

        /// <summary>Lists the instruments opened so far.</summary>
        public void GetAllVISAInstruments(ref List<TestEquipmentInfo> equipments)
        {
            lock (Instruments)
                equipments = Instruments.Select(i => new TestEquipmentInfo(i.Key)).ToList();
        }

        private string Answer(string header)
        {
            if (header.Equals("*IDN", StringComparison.OrdinalIgnoreCase))
                return "SIMULATED,VISA INSTRUMENT," + resource + ",1.0";
            List<string> nodes = Key(header).Split(':').ToList();
            // A measure query reads the quantity set without the prefix, e.g. MEAS:CURR:DC? reads CURR.
            if (nodes.Count > 1 && MeasurePrefixes.Contains(nodes[0]))
            {
                nodes.RemoveAt(0);
                if (nodes.Count > 1 && (nodes[nodes.Count - 1] == "DC" || nodes[nodes.Count - 1] == "AC"))
                    nodes.RemoveAt(nodes.Count - 1);
            }
            return settings.TryGetValue(string.Join(":", nodes), out string value) ? value : "0";
        }

        /// <summary>A command header in SCPI short form, upper case: "MEASure:VOLTage" gives "MEAS:VOLT".</summary>
        private static string Key(string header)
        {
            return string.Join(":", header.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries).Select(node =>
            {
                string upper = node.Trim().ToUpperInvariant();
                if (upper.StartsWith("*") || upper.Length <= 4)
                    return upper;
                // The short form is four letters, or three when the fourth is a vowel (POWer: POW).
                return "AEIOU".IndexOf(upper[3]) >= 0 ? upper.Substring(0, 3) : upper.Substring(0, 4);
            }));
        }
    }
}
