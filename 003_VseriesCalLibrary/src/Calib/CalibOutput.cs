/*
 * Writes calibration results into CSV files built from a template sheet, inside a hidden
 * production folder. Each Generate method loads the template into the shared output array, one
 * line per '|'-separated piece. It then sets finalPath to a timestamped folder and file, and
 * patches template rows from the input blocks: BLOCK_ID blocks through UpdateBlock_0_1_2 and
 * CHANNEL_NO blocks through UpdateBlock_3. WriteToFile writes output to finalPath and, when status
 * lines are given, writes them to a matching .txt log and encrypts it. The outcome is shown in a
 * message box and the output folder is opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using VseriesCalLibrary.LibraryModules;
using VseriesControllerLibrary_V1;
using VseriesControllerLibrary_V1.SysData.SysRead;

namespace VseriesCalLibrary.Calib
{
    public class CalibOutput
    {
        private const string PROD_OUTPUT_PATH = @"C:\BRIVATRA\BRIVATRA-VDPWR\Calibration\";
        private readonly CalibrationSheet calibrationSheet;
        private string timeStamp = "";
        private string finalPath = "";
        /// <summary>
        /// Template lines shared by the Generate methods, both update methods and WriteToFile; it
        /// must be loaded before any update runs, and updates rewrite its entries in place.
        /// </summary>
        private string[] output = null;
        public CalibOutput()
        {
            calibrationSheet = new CalibrationSheet();
            if (!Directory.Exists(PROD_OUTPUT_PATH))
            {
                DirectoryInfo directoryInfo = Directory.CreateDirectory(PROD_OUTPUT_PATH);
                directoryInfo.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
            }
        }

        public void GenerateTestercardCSV(PortID port, string unitSerialNumber, List<string> textboxStatus, Dictionary<Blocks, List<string>> input, string tcSerialNumber, string tcRevNumber)
        {
            // The culture-dependent DateTime text has slashes, colons and spaces turned into
            // underscores so it can be used in folder and file names.
            timeStamp = (DateTime.Now.ToString().Replace("/", "_").Replace(":", "_").Replace(" ", "_"));

            // The CSV sits in a folder of the same name, so each run with a new timestamp gets its
            // own folder.
            string calibFileName = String.Format("{0}_TC_{1}_{2}_{3}_{4}", unitSerialNumber, tcSerialNumber, tcRevNumber, port,timeStamp);
            string dir = PROD_OUTPUT_PATH + "\\" + calibFileName + "\\";

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            finalPath = dir + calibFileName + ".csv";

            output = calibrationSheet.TCRev1Sheet.Split('|');
            // Blocks other than the four listed are ignored, and dictionary order decides which
            // block patches output first.
            foreach (KeyValuePair<Blocks, List<string>> k in input)
            {
                switch (k.Key)
                {
                    case Blocks.CHARGERA_A:
                    case Blocks.CHARGERA_B:
                    case Blocks.VOLT_REG:
                        UpdateBlock_0_1_2(k.Value);
                        break;

                    case Blocks.CABLE:
                        UpdateBlock_3(k.Value);
                        break;
                }
            }
            bool isWritten = WriteToFile(textboxStatus);

            //Show user File Path
            if (isWritten)
                MessageBox.Show("File located at : \n" + finalPath);
            else
                MessageBox.Show("Couldn't write file : \n" + finalPath);
            Process.Start(PROD_OUTPUT_PATH);
        }
        //-----------------------------------------------------------------------------------------------------

        public void GenerateControlCardCSV(string unitSerialNumber, string ccSerialNumber, string ccRevNumber, Dictionary<Blocks, List<string>> input, List<string> statusWriteFile)
        {
            output = calibrationSheet.VTE_ControlRev1().Split('|');

            //Prepare path for Control card
            timeStamp = (DateTime.Now.ToString().Replace("/", "_").Replace(":", "_").Replace(" ", "_"));
            string calibFileName = unitSerialNumber + "_CC_" + ccSerialNumber + "_" + ccRevNumber+"_"+ timeStamp;
            string dir = PROD_OUTPUT_PATH + "\\" + calibFileName + "\\";
            finalPath = dir + calibFileName + ".csv";

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            foreach (KeyValuePair<Blocks, List<string>> k in input)
            {
                switch (k.Key)
                {
                    case Blocks.CHARGERA_A:
                    case Blocks.CHARGERA_B:
                    case Blocks.VOLT_REG:
                        UpdateBlock_0_1_2(k.Value);
                        break;

                    case Blocks.CABLE:
                        UpdateBlock_3(k.Value);
                        break;
                }
            }
            bool isWritten = WriteToFile(statusWriteFile);

            //Show user File Path
            if (isWritten)
                MessageBox.Show("File located at : \n" + finalPath);
            else
                MessageBox.Show("Couldn't write file : \n" + finalPath);
            Process.Start(PROD_OUTPUT_PATH);

        }

        /// <summary>
        /// Returns false only when an exception is thrown; a null status list is logged and still
        /// returns true. AppendText adds to an existing file rather than replacing it.
        /// </summary>
        private bool WriteToFile(List<string> textboxStatus=null)
        {
            bool result = true;
            //Write to the file
            try
            {
                using (StreamWriter sw = File.AppendText(finalPath))
                {
                    foreach (string line in output)
                    {
                        sw.WriteLine(line);
                    }
                    sw.Close();
                }

                //Write Debug Messages to file
                if (textboxStatus != null)
                {
                    // The status log takes the CSV path with .txt in place of .csv, so Encrypt acts
                    // on the status log, not the CSV; finalPath stays the CSV shown to the user.
                    string logPath = finalPath.Replace(".csv", ".txt");
                    using (StreamWriter sw = File.AppendText(logPath))
                    {
                        foreach (string line in textboxStatus)
                            sw.WriteLine(line);
                        sw.Close();
                    }

                    ResultFile resultFile = new ResultFile();
                    resultFile.Encrypt(logPath, "<ENCRYPTION_PASSWORD>");
                }
                else
                {
                    HelperModule.Debug("Textbox is empty!!!!!!!!!!!!!!!!!!!!!!!!!");
                }
            }
            catch (Exception ex)
            {
                result = false;
                HelperModule.Debug(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            return result;
        }

        /// <summary>
        /// Reads input as a key followed by values. For each key matching field 3 of a CHANNEL_NO
        /// row, the values go into field 3 of rows starting two rows further down, until a row
        /// containing ';' comes next or input runs out.
        /// </summary>
        private void UpdateBlock_3(List<string> input)
        {
            for (int i = 0; i < input.Count; i++)
            {
                for (int j = 0; j < output.Length; j++)
                {
                    // Only rows with exactly six comma-separated fields are considered; rewritten
                    // rows gain a trailing comma, split into seven fields, and are skipped by
                    // later scans.
                    string[] result = output[j].Split(',');

                    if (result.Length != 6)
                        continue;

                    if (result[0] == "CHANNEL_NO" && result[3] == input[i])
                    {
                        // With input ["2","a","b"] and a matching row at j=10, i becomes 1 and j
                        // becomes 12, so "a" goes into row 12; if row 13 holds no ';', "b" goes
                        // into row 13, then i reaches 3 and copying stops.
                        i++;
                        j += 2;
                        try
                        {
                            while (true)
                            {
                                result = output[j].Split(',');
                                result[3] = input[i];
                                output[j] = "";
                                foreach (string s in result)
                                {
                                    output[j] += (s + ",");
                                }

                                if (output[j + 1].Contains(";"))
                                    break;

                                j++;
                                i++;

                                if (!(i < input.Count))
                                    break;

                            }
                        }
                        catch (Exception ex)
                        {
                            HelperModule.Debug("CalibOutput.Write() :", ex);
                        }
                        // Steps past the last written row and the last used value, so the next key
                        // is sought from the following row onward. If that key is not found before
                        // the end of output, the outer loop advances i again and the scan restarts
                        // at row 0.
                        j++;
                        i++;
                    }

                    if (!(i < input.Count))
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same key-then-values scheme as UpdateBlock_3, but keys match BLOCK_ID rows and
        /// values start on the very next row. Copying stops when the following row has DILIMTER in
        /// field 0 and ';' in field 3.
        /// </summary>
        private void UpdateBlock_0_1_2(List<string> input)
        {
            for (int i = 0; i < input.Count; i++)
            {
                for (int j = 0; j < output.Length; j++)
                {
                    string[] result = output[j].Split(',');

                    if (result.Length != 6)
                        continue;

                    if (result[0] == "BLOCK_ID" && result[3] == input[i])
                    {
                        i++;
                        j++;
                        try
                        {
                            while (true)
                            {
                                result = output[j].Split(',');
                                result[3] = input[i];
                                output[j] = "";
                                foreach (string s in result)
                                {
                                    output[j] += (s + ",");
                                }

                                // The end test needs the next row to split into at least four
                                // fields; a shorter row throws and is handled by the catch below.
                                result = output[j + 1].Split(',');
                                if (result[0] == "DILIMTER" && result[3] == ";")
                                    break;

                                j++;
                                i++;

                                if (!(i < input.Count))
                                    break;

                            }
                        }
                        catch (Exception ex)
                        {
                            HelperModule.Debug("CalibOutput.Write() :", ex);
                        }
                        j++;
                        i++;
                    }

                    if (!(i < input.Count))
                        break;
                }
            }
        }
    }
}
