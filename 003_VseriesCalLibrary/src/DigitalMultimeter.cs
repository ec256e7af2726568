/*
 * Drives a bench multimeter through one VISA-style session held in static state. Open creates the
 * IO object and connects, then reads the *IDN? reply to choose which instrument family later
 * commands are shaped for. The other methods send SCPI text on that same shared object, so Open
 * has to run first. Measurements write a query, wait a fixed delay and read a string, which is
 * parsed with the invariant culture. Failures are logged through HelperModule.Debug rather than
 * thrown, and readings fall back to 0.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary
{
    public class DigitalMultimeter
    {
        /// <summary>
        /// Status code of the last open attempt: 0 means connected, any other value is the failure
        /// code from the IO layer, and the exception path stores -1.
        /// </summary>
        private static int m_Session;
        public static string IOAddress { get; set; } = "";
        public static bool IsOpen { get; private set; } = false;
        
        /// <summary>
        /// Wait passed to HelperModule.Sleep between a command and its reply, or between setup
        /// commands, so the meter has settled before the next step.
        /// </summary>
        static int delay = 1000;
        static BRIVATRAVisaIO mBRIVATRAVisaIODM;
        /// <summary>
        /// Counts "Yes" reconnect attempts in Open. It is static and is not reset within Open, so
        /// attempts made in earlier Open calls count toward the limit of later ones.
        /// </summary>
        static int count = 0;
        /// <summary>
        /// Selects how MeasureCurrent expresses the range. Open sets it from the caller's argument
        /// and then overrides it when the IDN reply matches a known maker string.
        /// </summary>
        static DMMInstrument dmmInstrument = DMMInstrument.Keithley_6500;
        public static string IDN { get; private set; } 

        /// <summary>
        /// Returns 0 on success, the nonzero open status when the user gives up or the retries run
        /// out, or -1 when an exception is thrown.
        /// </summary>
        public static int Open(string ioAddress, DMMInstrument instrument = DMMInstrument.Keithley_6500)
        {
            // Reopening first closes the session already held, so only one session stays in use
            // through the shared IO object.
            if (IsOpen)
                Close();
            // Each call builds a new IO object, and every later command, as well as Close, goes
            // through this static reference.
            mBRIVATRAVisaIODM = new BRIVATRAVisaIO();

            try
            {
                m_Session = mBRIVATRAVisaIODM.Open(ioAddress, AccessMode.NO_LOCK, 10000);
                if (m_Session == 0)
                {
                    IsOpen = true;
                    // The caller's choice is only a fallback. For example, a reply containing
                    // "KEITHLEY" selects Keithley_6500 even when the caller passed the Keysight
                    // value, and an empty reply from a failed GetIDN keeps the caller's value.
                    dmmInstrument = instrument;

                    IDN = GetIDN();

                    // string.Contains is case-sensitive here, so each marker matches only with
                    // exactly the casing written.
                    if(IDN.Contains("scientiFic")||IDN.Contains("Keysight"))
                    {
                        dmmInstrument = DMMInstrument.Keysight_Truevolt_34460_90901;
                    }
                    else if (IDN.Contains("KEITHLEY"))
                    {
                        dmmInstrument = DMMInstrument.Keithley_6500;
                    }

                }
                if (m_Session != 0)
                {

                    // Prompts until a reconnect succeeds, the user answers No, or count passes 5.
                    // For example, six failed Yes answers raise count to 6 and end the loop. If
                    // count is already above 5 from an earlier call, the loop runs only once.
                    do
                    {
                        IsOpen = false;

                        MessageBoxResult Mesgresult = MessageBox.Show("Digital Multimeter not Connected. Check the connection or click ok to reconnect", "Important Query", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (Mesgresult == MessageBoxResult.Yes)
                        {
                            // A reconnect made in this loop reads *IDN? and picks the instrument
                            // type the same way as the first open.
                            count++;
                            m_Session = mBRIVATRAVisaIODM.Open(ioAddress, AccessMode.NO_LOCK, 10000);
                            if (m_Session == 0)
                            {
                                IsOpen = true;
                                dmmInstrument = instrument;
                                IDN = GetIDN();
                                if (IDN.Contains("scientiFic") || IDN.Contains("Keysight"))
                                    dmmInstrument = DMMInstrument.Keysight_Truevolt_34460_90901;
                                else if (IDN.Contains("KEITHLEY"))
                                    dmmInstrument = DMMInstrument.Keithley_6500;
                                return m_Session;
                            }
                        }

                        // The dialog offers only Yes and No. Declining closes the IO object and
                        // returns the nonzero failure code.
                        if (Mesgresult == MessageBoxResult.No || Mesgresult == MessageBoxResult.Cancel)
                        {
                            IsOpen = false;
                            mBRIVATRAVisaIODM.Close();
                            return m_Session;
                        }

                    } while (count > 5 ? false : true);
                    // Reached after the retry limit. The session is closed and the last failure
                    // code falls through to the final return.
                    mBRIVATRAVisaIODM.Close();
                }
            }
            catch (Exception ex)
            {
                // Close clears IsOpen before m_Session is set to -1, so a thrown open leaves the
                // meter marked as not connected.
                Close();
                m_Session = -1;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return m_Session;
        }

        /// <summary>
        /// IsOpen is cleared before the IO close, so the flag reads false even if closing throws.
        /// In that case -1 is returned instead of the IO layer's status.
        /// </summary>
        public static int Close()
        {
            try
            {
                IsOpen = false;
                return mBRIVATRAVisaIODM.Close();
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return -1;
        }

        /// <summary>
        /// Returns "" when the write or read throws. That value matches none of the maker strings
        /// Open looks for.
        /// </summary>
        public static string GetIDN()
        {
            try
            {
                mBRIVATRAVisaIODM.WriteString("*IDN?");
                HelperModule.Sleep(100);
                return mBRIVATRAVisaIODM.ReadString();
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return "";
        }

        /// <summary>
        /// Returns the write status, or -1 without sending anything when the meter is not open. The
        /// not-open case also posts a status message.
        /// </summary>
        public static int ConfigureVoltageDMM()
        {
            int status = -1;
            if (IsOpen)
            {
                status = mBRIVATRAVisaIODM.WriteString("SENS:FUNC \"VOLT\"");
            }
            else
                HelperModule.AddStatusUpdate("DMM is not connected","",false, 1000);
            return status;
        }

        public static int ConfigureCurrentDMM()
        {
            int status = -1;
            if (IsOpen)
            {
                status = mBRIVATRAVisaIODM.WriteString("SENS:FUNC \"CURR\"");
            }
            else
                HelperModule.AddStatusUpdate("DMM is not connected", "", false, 1000);
            return status;
        }

        /// <summary>
        /// The reply's sign is dropped and the value is rounded to 3 decimals. For example,
        /// "-1.23456E+00" gives 1.235. An empty reply, an unparsable reply or an exception gives 0.
        /// </summary>
        public static double MeasureVoltage()
        {
            double value = 0;
            try
            {
                string retValue = "";

                mBRIVATRAVisaIODM.WriteString("MEASURE:VOLT:DC?");
                HelperModule.Sleep(delay);
                retValue = mBRIVATRAVisaIODM.ReadString();

                if (retValue != "")
                {
                    double.TryParse(retValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    value = Math.Round(Math.Abs(value), 3);
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return value;
        }

        /// <summary>
        /// For Keysight the range travels inside the query: _10A sends "MEASure:CURRent:DC? 10" and
        /// any other range sends "? 3". For Keithley a separate CURR:RANG command is sent first and
        /// the query gets an empty suffix. The result is an absolute value rounded to 4 decimals.
        /// </summary>
        public static double MeasureCurrent(CurrentRange currentRange =CurrentRange._10A)
        {
            double value = 0;
            try
            {
                string _maxValue = "";

                if(dmmInstrument==DMMInstrument.Keysight_Truevolt_34460_90901)
                {
                    _maxValue = "3";
                    if (currentRange == CurrentRange._10A)
                        _maxValue = "10";
                }

                if (dmmInstrument==DMMInstrument.Keithley_6500)
                {
                    if (currentRange == CurrentRange._10A)
                        mBRIVATRAVisaIODM.WriteString("CURR:RANG 10");
                    if (currentRange == CurrentRange._3A)
                        mBRIVATRAVisaIODM.WriteString("CURR:RANG 3");
                    if (currentRange == CurrentRange._1A)
                        mBRIVATRAVisaIODM.WriteString("CURR:RANG 1");

                    HelperModule.Sleep(delay);
                }

                string retValue = "";
                mBRIVATRAVisaIODM.WriteString("MEASure:CURRent:DC? " + _maxValue);
                HelperModule.Sleep(delay);
                retValue = mBRIVATRAVisaIODM.ReadString();

                if (retValue != "")
                {
                    double.TryParse(retValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    value = Math.Round(Math.Abs(value), 4);
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return value;
        }

        /// <summary>
        /// With true, it configures DC voltage, sets an external trigger source and arms the
        /// trigger with INIT, pausing for delay after each command. With false, no command is sent.
        /// </summary>
        public static bool TurnONOFF(bool IsTurnON)
        {
            bool result = false;

            try
            {
                if (IsTurnON)
                {
                    mBRIVATRAVisaIODM.WriteString("CONFigure:VOLTage:DC\n");
                    HelperModule.Sleep(delay);
                    //Sets the external trigger source.
                    mBRIVATRAVisaIODM.WriteString("TRIG:SOUR EXT\n");
                    HelperModule.Sleep(delay);

                    mBRIVATRAVisaIODM.WriteString("INIT");
                    HelperModule.Sleep(delay);
                }

            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return result;
        }

        public static bool SetVoltageRange(VoltageRange voltageRange)
        {
            bool result = false;
            try
            {
                // Enum value read as millivolts, so a 20000 value sends "VOLT:RANG 20" and 100 sends
                // "VOLT:RANG 0.1".
                double voltageV = (double)voltageRange / 1000;
                // The invariant culture keeps "." as the decimal separator, so 100 is sent as
                // "0.1" in every locale and never as "0,1".
                mBRIVATRAVisaIODM.WriteString(string.Format(CultureInfo.InvariantCulture, "VOLT:RANG {0}\n", voltageV));

            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return result;
        }

        public static bool SetCurrentRange(CurrentRange currentRange)
        {
            bool result = false;
            try
            {
                double currentA;

                // Enum value read as microamps, so 3000000 sends "CURR:RANG 3" and 100000 sends
                // "CURR:RANG 0.1".
                currentA = (double)currentRange / 1000000;
                mBRIVATRAVisaIODM.WriteString(string.Format(CultureInfo.InvariantCulture, "CURR:RANG {0}\n", currentA));
                    
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return result;
        }

        /// <summary>
        /// Function values other than Voltage and Current send no command.
        /// </summary>
        public static bool ChangeFunction(Function function)
        {
            bool result = false;
            try
            {
                if (function == Function.Voltage)
                {
                    mBRIVATRAVisaIODM.WriteString("FUNC \"VOLT:DC\"\n");
                }
                else if (function == Function.Current)
                {
                    mBRIVATRAVisaIODM.WriteString("FUNC \"CURR:DC\"\n");
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, ex);
            }
            return result;
        }
    }
}
