/*
 * Keeps application settings in a JSON file named AppConfigurationFile.json under an application
 * root and returns single values from it. ConfigurationBag uses CreateCFGFile to write a default
 * set of entries when no file exists. LoadCfgProperty then answers lookups from a static list
 * shared by every instance, rereading the file when asked to or when the list lacks the item. Each
 * entry is an AppConfigurationItem holding the enum name as text, an untyped value and a free-text
 * note. One static lock serializes lookups, but file creation does not take it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace AppFrameWork
{
    /// <summary>
    /// Locates the settings file under a given root, seeds it with defaults, and looks up values by
    /// ConfigurationItem name.
    /// </summary>
    public class ConfigurationBag
    {
        /// <summary>
        /// Static cache of the last file read. Only the reload path of LoadCfgProperty fills it, so
        /// it stays empty until the first lookup that reaches the file.
        /// </summary>
        public static List<AppConfigurationItem> LossconfigurationFile;
        string m_ConfigFileLoc = "";
        public string ConfigFileLoc { get { return m_ConfigFileLoc; } }
        /// <summary>
        /// Static, so lookups through different instances also wait on each other while they touch
        /// the shared cache.
        /// </summary>
        static object m_writelock = new object();
        public ConfigurationBag(string AppRoot)
        {
            // The cache is reset by every construction. All instances share one cache and one
            // lock, and a new instance drops values loaded through earlier ones.
            LossconfigurationFile = new List<AppConfigurationItem>();
            // For example, an AppRoot of C:\App gives C:\App\AppConfigurationFile.json.
            m_ConfigFileLoc = Path.Combine(AppRoot, "AppConfigurationFile.json");
        }

        /// <summary>
        /// Writes only when the file is absent. An existing file is never rewritten or merged, so
        /// any item it lacks makes LoadCfgProperty return null.
        /// </summary>
        public void CreateCFGFile()
        {
            if (!File.Exists(m_ConfigFileLoc))
            {

                List<AppConfigurationItem> Json_file = new List<AppConfigurationItem>();
                // The stored key is the enum member's text, which lookups compare against. The 0d
                // default is written as a floating-point number and reads back as double, while
                // the whole-number defaults read back as long once the file is deserialized into
                // object.
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.RPOffsetValue.ToString(), 0d, "MPP-TPR: Loss Table RPP offset adding [INPUT: double]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Maximum_Power_Value.ToString(), 5, "C3-TPR: SRQ/MP packet changes [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Guaranteed_Power_Value.ToString(), 5, "C3-TPR : SRQ/GP packet changes [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Enable_Qf_Valfrom_UI.ToString(), false, "C3-TPR : QF value from UI [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.QF_Value.ToString(), 20, "C3-TPR :User default QF value [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.RF_Value.ToString(), 90, "C3-TPR :User default RF value [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.PlotEyeDiagram.ToString(), false, "MPP-TPR: To plot eye-diagram ; currently not using [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.MPP_PRECT_Offset.ToString(), 500, "MPP-TPR: Adds offset to PRECT in PLA packet for NAK issue [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.CoilModulation_128KHz.ToString(), 2, "MPP-TPR: Sets coil modulation at 128Khz [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.CoilModulation_360KHz.ToString(), 4096, "MPP-TPR: Sets coil modulation at 360KHZ [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Enable_DMA1.ToString(), false, "All:To enable DMA1 decoding/displaying [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Enable_DebugSubsample.ToString(), false, "All: To enable/disable item below DMA_Subsample [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.DMA_Subsample.ToString(), 223, "All:Sets subsample for DMA2 based on that calculates for other DMA1 [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Enable_PacketLog.ToString(), false, "All:To enable/disable Packet log [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.MPP_C3Based_board_Offset.ToString(), false, "MPP : adding offset to voltage by 0.6/0.8/0.9 as per the Tests in V2/V3 [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.PLAP_Enable.ToString(), true, "MPP-TPR : To enable/disable PLAP parameter reflections [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.PLAP_AlphaFM.ToString(), 270, "MPP-TPR : Sets PLAP_AlphaFM value [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.PLAP_AlphaFMDC.ToString(), 388, "MPP-TPR : Sets PLAP_AlphaFMDC value [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.PLAP_Gcoil.ToString(), 10000, "MPP-TPR : Sets PLAP_Gcoil value [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.TestCaseRetryCount.ToString(), 3, "MPP-TPR : Sets the Test retry Count of Testcase [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.TestExecutionTimeout.ToString(), 20000, "MPP-TPR : Sets the value to FW for sending TestStop in case of no ping [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.DisplayAssertionRawdata.ToString(), false, "All:To display raw data of assertion packets [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.CoilOffsetFromJsonFile.ToString(), false, "All: enable/disable to consider coiloffsets from jsons [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.enableEyeDebugCSV.ToString(), true, "MPP-TPR : Generates CSV files for Eye diagram testcases [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.enableCoilpktopkValue.ToString(), false, "All : To enable/disable the value of coil voltage pkpk value at the packet [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.enableInternalMeasurements.ToString(), true, "All : To enable/disable validation for scope test cases [INPUT: boolean]"));

                // The attach and detach thresholds depend on the current application mode. In any
                // mode other than C3_TPR or MPP_TPR, neither entry is written.
                if (FWAppObj.FWHost.AppMode == AppModule.C3_TPR)
                {
                    Json_file.Add(new AppConfigurationItem(ConfigurationItem.AttachVolt_in_mV.ToString(), 4000, "C3-TPR: Threshold for Ping Detection Raising edge [INPUT: int]"));
                    Json_file.Add(new AppConfigurationItem(ConfigurationItem.DetachVolt_in_mV.ToString(), 200, "C3-TPR: Threshold for Shutdown Detection Falling edge [INPUT: int]"));
                }
                else if (FWAppObj.FWHost.AppMode == AppModule.MPP_TPR)
                {
                    Json_file.Add(new AppConfigurationItem(ConfigurationItem.AttachVolt_in_mV.ToString(), 7000, "MPP-TPR: Threshold for Ping Detection Raising edge [INPUT: int]"));
                    Json_file.Add(new AppConfigurationItem(ConfigurationItem.DetachVolt_in_mV.ToString(), 200, "MPP-TPR: Threshold for Shutdown Detection Falling edge [INPUT: int]"));
                }
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.SeqInitiateThresholdVolt_in_mV.ToString(), 4000, "C3-TPR : Threshold volt to initaite Packets [INPUT: int]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Enable_MPPTPR_FE_REV1_ModulationConfig.ToString(), false, "MPP-TPR : To enable/disable the REV1 modulation configration for MPP-TPR Frontendboard [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.DebugFSKCyles.ToString(), false, "All :Genrates edge.csv file if wfm file is loaded [INPUT: boolean]"));
                Json_file.Add(new AppConfigurationItem(ConfigurationItem.Enable_Debug_DMA.ToString(), false, "All : Enabled DMA3 data to capture [INPUT: boolean]"));

                // Newtonsoft writes a JSON array of objects whose keys are the three public fields
                // of AppConfigurationItem. Passing false to StreamWriter creates or truncates the
                // file.
                string returnresult = JsonConvert.SerializeObject(Json_file);
                using (var sw = new StreamWriter(m_ConfigFileLoc, false))
                {
                    sw.Write(returnresult);
                }
            }
        }
        /// <summary>
        /// Returns the stored value for cfgitem, or null when it is not found. When reloadFile is
        /// true, the file is reread and the shared cache replaced. When it is false, only the cache
        /// is searched, with a single reload as fallback when the item is missing there.
        /// </summary>
        public object LoadCfgProperty(ConfigurationItem cfgitem, bool reloadFile)
        {
            object returnvalue = null;
            try
            {
                lock (m_writelock)
                {

                    try
                    {
                        if (reloadFile)
                        {
                            // If the file is missing, the cache is left untouched and null is
                            // returned.
                            if (File.Exists(m_ConfigFileLoc))
                            {
                                using (StreamReader reader = new StreamReader(m_ConfigFileLoc))
                                {
                                    string json = reader.ReadToEnd();
                                    // Replaces the cache seen by every instance, so later cached
                                    // lookups reflect this read.
                                    LossconfigurationFile = JsonConvert.DeserializeObject<List<AppConfigurationItem>>(json);
                                    foreach (AppConfigurationItem list in LossconfigurationFile)
                                    {
                                        // This path matches by substring, and the first entry in
                                        // file order whose name contains the requested name
                                        // supplies the value.
                                        if (list.Configuration_Parameter.Contains(cfgitem.ToString()))
                                        {
                                            returnvalue = list.Value;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The cached path requires exact name equality. An empty cache leaves
                            // the result null, which triggers the reload further down.
                            if (LossconfigurationFile.Count > 0)
                            {
                                foreach (AppConfigurationItem list in LossconfigurationFile)
                                {
                                    if (list.Configuration_Parameter == cfgitem.ToString())
                                    {
                                        returnvalue = list.Value;
                                        break;

                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any failure while reading, parsing or searching, the error is logged
                        // and a default is returned instead: 0 in general, false for
                        // Enable_Qf_Valfrom_UI. Because this value is non-null, no reload fallback
                        // follows.
                        FWAppObj.FWHost.WriteToDebugLogger(DebugModeType.AndroidStdio, "Propertyag: LoadCfgProperty()->" + ex);
                        returnvalue = 0;
                        if (cfgitem == ConfigurationItem.Enable_Qf_Valfrom_UI)
                            returnvalue = false;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Only a cached miss falls back to the file. The nested call passes true, so recursion
            // stops after one level, and it runs after the lock has been released.
            if (returnvalue == null && !reloadFile)
                returnvalue = LoadCfgProperty(cfgitem, true);

            return returnvalue;

        }
    }
    /// <summary>
    /// One setting as stored in the JSON file. Its field names become the JSON keys.
    /// </summary>
    public class AppConfigurationItem
    {
        public string Configuration_Parameter = "";
        /// <summary>
        /// Typed as object, so after a load it holds whatever primitive the JSON reader produced,
        /// not the type used in the defaults.
        /// </summary>
        public object Value = null;
        public string Comments = "";
        public AppConfigurationItem(String cfgitem, Object dval, string comments)
        {
            Configuration_Parameter = cfgitem;
            Value = dval;
            Comments = comments;
        }
    }
}
