/*
 * Builds a numbered final check list from a template string in which '|' separates rows and ','
 * separates cells, then lets callers append results to those rows. The constructor runs
 * Initialize, which keys each row by its leading number and keeps that row's non-empty cells
 * joined with trailing commas. Get appends caller text to rows by key and returns the same
 * dictionary instance, so results pile up across repeated calls on one object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary
{
    public  class FinalCheckList
    {
        /// <summary>
        /// Maps each row number to its row text. The stored text still begins with the number
        /// itself, for example "1, BRIVATRA V-UP Final Check List,".
        /// </summary>
        Dictionary<int, String> internalSheet = null;

        /// <summary>
        /// Rows whose first cell is empty, such as the three ",,,,,,,,,,," rows after row 66, are
        /// dropped. Row 70 holds an extra '|', so the text after it forms a separate row that
        /// starts empty and is dropped as well. Commas inside a label, as in row 57, split it into
        /// cells that are joined again with commas.
        /// </summary>
        string sheet =  "1, BRIVATRA V-UP Final Check List,,,,,,,,,,"+
                        "| 2, V-UP Serial No. :BRIVATRA-PWR-,BRIVATRA-PWR-YYYYXXX,,,,,,,,,"+
                        "|3,Control Card SL No. :,,,,,,,,,,"+
                        "|4, Back Plane SL No. :,,,,,,,,,,"+
                        "|5, V-UP TC100 Card No. :,,,,,,,,,,"+
                        "|6, BRIVATRA-V-UP Production software version:,,,,,,,,,,"+
                        "|7, BRIVATRA-V-UP API Test Software Version:,,,,,,,,,,"+
                        "|8, Unit Testing, Slot-1, Slot-2, Slot-3, Slot-4, Slot-5, Slot-6, Slot-7, Slot-8, Slot-9, Slot-10"+
                        "|9, Firmware Update,,,,,,,,,,"+
                        "|10, Backplane FW update through USBasp ,,,,,,,,,,"+
                        "|11, Control card FW(version-1.0.18) update through V-up API software(Beta version-1.0.2.8),,,,,,,,,,"+
                        "|12,Control Card FRAM Sheet Creation and Verification,,,,,,,,,,"+
                        "|13,Control card FRAM sheet write through V-up Production software(version-1.0.17.31),,,,,,,,,,"+
                        "|14,Control card FRAM sheet Read through V-up Production software(version-1.0.17.31),,,,,,,,,,"+
                        "|15,Control card FW(version-1.1.5) update through V-up API software(version-1.0.3.5),,,,,,,,,,"+
                        "|16,E-load FW update of TC100 cards(v1.6),,,,,,,,,,"+
                        "|17,,,,,,,,,,,"+
                        "|18,Primary Testing,,,,,,,,,,"+
                        "|19, Tester Cards Booting Verification ,,,,,,,,,,"+
                        "|20,FW version check,,,,,,,,,,"+
                        "|21,PD Contract Verification Test:,,,,,,,,,,"+
                        "|22, Stress Test for 12 hours,,,,,,,,,,"+
                        "|23,,,,,,,,,,,"+
                        "|24,,,,,,,,,,,"+
                        "|25,Final Unit Check,,,,,,,,,,"+
                        "|26,All Boards Booting Verification,,,,,,,,,,"+
                        "|27, Max Power Load Test,,,,,,,,,,"+
                        "|28,Swapping of Testcards in 10 Slots ,,,,,,,,,,"+
                        "|29,PD Contract Verification Test:,,,,,,,,,,"+
                        "|30, VBUS Loading of All PDO's Using V-UP API Software - Type C cable ,,,,,,,,,,"+
                        "|31, VBUS Loading of All PDO's Using V-UP API Software GRLspecial cable,,,,,,,,,,"+
                        "|32, VCONN Loading Using V-UP API Software BRIVATRA special cable,,,,,,,,,,"+
                        "| 33, USB 2.0 Data Loop Back test-Normal C to C cable 2.0,,,,,,,,,,"+
                        "|34,USB 2.0 Data Loop Back test-Normal A to C cable 2.0,,,,,,,,,,"+
                        "|35,USB 3.0 Data Loop Back test(LED Status)-Normal C to C cable 3.0-Super speed,,,,,,,,,,"+
                        "|36, USB 3.0 Data Loop Back test(LED Status)-Normal A to C cable 3.0,,,,,,,,,,"+
                        "|37,USB 3.0 Data Loop Back test(LED Status)-BRIVATRA special cable,,,,,,,,,,"+
                        "|38,Fan's On/Off Verification Using V-UP API Software,,,,,,,,,,"+
                        "|39,,,,,,,,,,,"+
                        "|40,,,,,,,,,,,"+
                        "|41,Sl.No. & FW Version Check,,,,,,,,,,"+
                        "|42,V-UP Unit Serial No.:, BRIVATRA-PWR-YYYYXXX,,,,,,,,,"+
                        "|43, Control Card Sl.No:, C-,,,,,,,,,"+
                        "|44, Control Card FW Version, V.,,,,,,,,,"+
                        "|45, Back Plane Sl.No.:, B-,,,,,,,,,"+
                        "|46, Tester Card Sl.No.:,,,,,,,,,,"+
                        "|47, Tester Card FW Version, V.,,,,,,,,,"+
                        "|48, CCG3PA FW Version, V.,,,,,,,,,"+
                        "|49, E-Load FW Version, V.,,,,,,,,,"+
                        "|50,,,,,,,,,,,"+
                        "|51,,,,,,,,,,,"+
                        "|52,,,,,,,,,,,"+
                        "|53, Mechanical Checks,,,,,,,,,,"+
                        "|54, Visual Inspection of all Screws,,,,,,,,,,"+
                        "|55, Fevicol on all Screws,,,,,,,,,,"+
                        "|56, Cable ties Verification,,,,,,,,,,"+
                        "|57,Visual Inspection of Heatsinks, PCBs,fixings etc,,,,,,,,,,"+
                        "|58, Heat Sink Metal Cover Assembly,,,,,,,,,,"+
                        "|59, Top Cover Fixing,,,,,,,,,,"+
                        "|60, Check for Scratches on Enclosure,,,,,,,,,,"+
                        "|61, testing with NUC8,,,,,,,,,,"+
                        "|62,,,,,,,,,,,"+
                        "|63,,,,,,,,,,,"+
                        "|64, Packing & Shipping,,,,,,,,,,"+
                        "|65, Accessories Packing,,,,,,,,,,"+
                        "|66, V-UP Unit Packing,,,,,,,,,,"+
                        "|,,,,,,,,,,,"+
                        "|,,,,,,,,,,,"+
                        "|,,,,,,,,,,,"+
                        "|67, Shipping,,,,,,,,,,"+
                        "|68, Shipping Date:,,,,,,,,,,"+
                        "|69, Shipping Address:,,,,,,,,,,"+
                        "|70,Tracking No.: |,,,,,,,,,,;";

        public  FinalCheckList()
        {
            this.Initialize();

        }

        /// <summary>
        /// Returns the line items that have to be logged for Final Check List.
        /// </summary>
        /// <param name="outputValues">Dictionary of line item and its corresponding pass fail results</param>
        /// <returns>Dictionary of line items with the results appended, or null on error</returns>
        public Dictionary<int, String> Get(Dictionary<int, String> outputValues)
        {
            // A key missing from the sheet gets a null prefix, and null plus a string yields just
            // the string, so the key is added as a new row. For example, {8: "Pass,Pass"} turns
            // row 8 into "8, Unit Testing, Slot-1, ..., Slot-10,Pass,Pass". A null argument throws
            // inside the loop, which is caught, and null is returned.
            string _retValue;
            string value;
            try
            {
                foreach (var item in outputValues)
                {
                    internalSheet.TryGetValue(item.Key,out _retValue);
                    value = _retValue + item.Value;
                    internalSheet[item.Key] = value;
                }
                // Returns the internal dictionary itself rather than a copy, so changes a caller
                // makes to it show up in later Get calls.
                return this.internalSheet;
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
                return null;
            }
        }

        /// <summary>
        /// Creating dictionary for final check list values
        /// </summary>
        private void Initialize()
        {
            try
            {
                // If Add below throws, for example on a repeated key or on two rows that both fail
                // to parse and therefore both use key 0, the exception is logged. The dictionary
                // then keeps only the rows added before that point.
                internalSheet = new Dictionary<int, string>();
                string[] tmp1 = sheet.Split('|');
                foreach (String item in tmp1)
                {
                    string[] tmp2 = item.Split(',');
                    // Pieces with no comma are skipped because they cannot hold a number cell and
                    // a content cell.
                    if (tmp2.Length > 1)
                    {
                        if (tmp2[0] != "")
                        {
                            int _key;
                            // int.TryParse with its default style accepts surrounding spaces, so "
                            // 2" and " 33" parse as 2 and 33.
                            int.TryParse(tmp2[0], out _key);
                            String _value = "";

                            // Empty cells are dropped and the rest each get a trailing comma. For
                            // example, "17,,,,,,,,,,," becomes "17,", and "8, Unit Testing,
                            // Slot-1" keeps its leading spaces as "8, Unit Testing, Slot-1,".
                            for (int i = 0; i < tmp2.Length; i++)
                                if (tmp2[i] != "")
                                    _value = _value + tmp2[i] + ",";

                            internalSheet.Add(_key, _value);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                HelperModule.Debug("FinalCheckList - " + MethodBase.GetCurrentMethod()?.ToString(), ex);
            }
        }
    }
}
