// Stand-in for the maker's controller library VseriesControllerLibrary_V1, which cannot be had:
// its calibration sheet templates (the FRAM layout of a tester card and of a control card).
// A sheet is rows joined by '|', each row six fields "NAME,,,VALUE,,". A header block is a
// BLOCK_ID row, one row per value and a DILIMTER row with ';'. Block 3 holds one section per
// channel: a CHANNEL_NO row, a CHANNEL_NAME row, a value row and a count row for each point,
// and a DILIMTER row. The ids are what the calibration classes put first in each list.
using System.Collections.Generic;

namespace VseriesControllerLibrary_V1.SysData.SysRead
{
    public class CalibrationSheet
    {
        /// <summary>Points every calibration sweep records per channel.</summary>
        private const int Points = 10;

        private static readonly string[] Manufacturing = { "MANUFACTURING_MONTH", "MANUFACTURING_YEAR", "MANUFACTURING_LOCATION" };
        private static readonly string[] Calibration =
        {
            "CALIBRATION_DATE", "CALIBRATION_MONTH", "CALIBRATION_YEAR",
            "NEXT_CALIBRATION_DATE", "NEXT_CALIBRATION_MONTH", "NEXT_CALIBRATION_YEAR", "ENGINEER_NAME",
        };

        /// <summary>Tester card sheet, filled by the eload calibration (blocks keyed by name).</summary>
        public string TCRev1Sheet
        {
            get
            {
                var rows = new List<string>();
                AddBlock(rows, Blocks.Block_0.ToString(), "FRAM_REV", "TC_SERIAL_NUMBER", "TC_BOARD_REVISION", "IDN", "LICENSE", "USAGE");
                AddBlock(rows, Blocks.Block_1.ToString(), Manufacturing);
                AddBlock(rows, Blocks.Block_2.ToString(), Calibration);
                rows.Add(Row("BLOCK_ID", Blocks.Block_3.ToString()));
                foreach (EloadChannels channel in new[] { EloadChannels.CV0, EloadChannels.CV1, EloadChannels.VBUS_Sense,
                    EloadChannels.VCONN_Sense, EloadChannels.VCONN1_Sense, EloadChannels.VCONN })
                    AddChannel(rows, (int)channel, channel.ToString());
                return string.Join("|", rows);
            }
        }

        /// <summary>Control card sheet, filled by the PPS calibration (blocks keyed by number).</summary>
        public string VTE_ControlRev1()
        {
            var rows = new List<string>();
            AddBlock(rows, ((int)Blocks.Block0).ToString(), "FRAM_REV", "SYSTEM_SERIAL_NUMBER", "CC_SERIAL_NUMBER", "CC_BOARD_REVISION",
                "PPS_SERIAL_NUMBER", "PPS_BOARD_REVISION", "TC_SERIAL_NUMBER", "TC_BOARD_REVISION", "IDN", "LICENSE", "USAGE");
            AddBlock(rows, ((int)Blocks.Block1).ToString(), Manufacturing);
            AddBlock(rows, ((int)Blocks.Block2).ToString(), Calibration);
            rows.Add(Row("BLOCK_ID", ((int)Blocks.Block3_1).ToString()));
            foreach (Block3DataMembers channel in new[] { Block3DataMembers.Voltage_Channel, Block3DataMembers.Current_Channel, Block3DataMembers.Voltage_Channel_Dac })
                AddChannel(rows, (int)channel, channel.ToString());
            return string.Join("|", rows);
        }

        private static void AddBlock(List<string> rows, string id, params string[] names)
        {
            rows.Add(Row("BLOCK_ID", id));
            foreach (string name in names)
                rows.Add(Row(name));
            rows.Add(Row("DILIMTER", ";"));
        }

        private static void AddChannel(List<string> rows, int id, string name)
        {
            rows.Add(Row("CHANNEL_NO", id.ToString()));
            rows.Add(Row("CHANNEL_NAME", name));
            for (int point = 1; point <= Points; point++)
            {
                rows.Add(Row("VALUE_" + point));
                rows.Add(Row("COUNT_" + point));
            }
            rows.Add(Row("DILIMTER", ";"));
        }

        private static string Row(string name, string value = "") => name + ",,," + value + ",,";
    }
}
