/*
 * Talks to an external electronic load over a VISA session held in static fields, sending
 * SCPI-style text commands and parsing numeric replies. Open creates the I/O object and opens the
 * address. When no model is given, it reads the *IDN? reply to choose one of two EloadInstrument
 * values. That stored choice then decides which command syntax SetCurrent, TurnOnOff and
 * SetCurrentLimit send. ConfigEload builds a full setup from range, voltage, mode and channel
 * commands, then hands the setpoint to SetPower or SetCurrent. Each method catches its own
 * exceptions, reports them to HelperModule.Debug and returns false, 0, NaN or an empty string
 * instead of throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Communication
{
    public static class ExternalEload
    {
        /// <summary>
        /// Pause passed to HelperModule.Sleep between consecutive commands and before reads.
        /// </summary>
        private static int DELAY = 100;
        /// <summary>
        /// Value returned by the last Open; the code treats 0 as a successful open.
        /// </summary>
        private static int m_Session;
        /// <summary>
        /// The chosen model. While it is NONE, the model-specific methods send no command.
        /// </summary>
        private static EloadInstrument eloadInstrument = EloadInstrument.NONE;

        /// <summary>
        /// Replaced on every Open and used by all other methods. Those methods must therefore run
        /// after Open, or they end in their catch blocks with a null reference.
        /// </summary>
        private static BRIVATRAVisaIO mBRIVATRAVisaIOPS;
        public static bool IsOpen { get; private set; }

        public static int Open(string ioAddress, EloadInstrument instrument = EloadInstrument.NONE)
        {
            // Stored before opening, so a caller-specified model is kept even if the open fails.
            eloadInstrument = instrument;
            mBRIVATRAVisaIOPS = new BRIVATRAVisaIO();
            try
            {
                // Open is given a timeout of 10000. After a successful open, SetTimeOut(1000) is
                // applied for the I/O that follows.
                m_Session = mBRIVATRAVisaIOPS.Open(ioAddress, AccessMode.NO_LOCK, 10000);
                if (m_Session == 0)
                {
                    string idn = IDN();
                    // Autodetection runs only when the caller passed NONE. The identification text
                    // is checked against two vendor names in order, and an unmatched or empty
                    // reply falls back to the same model as the first match.
                    if (instrument == EloadInstrument.NONE)
                    {
                        if(idn.Contains("Keithley"))
                        {
                            eloadInstrument = EloadInstrument.Keithley_2380;
                        }
                        else if(idn.Contains("Chroma"))
                        {
                            eloadInstrument = EloadInstrument.Chroma_63123A;
                        }
                        else
                        {
                            eloadInstrument = EloadInstrument.Keithley_2380;
                        }
                    }
                    
                    mBRIVATRAVisaIOPS.SetTimeOut(1000);
                    IsOpen = true;
                }
                else
                    IsOpen = false;
            }
            catch (Exception e1)
            {
                HelperModule.Debug("OpenConnection : OpenConnection() ", e1);
            }
            return m_Session;
        }

        /// <summary>
        /// Sends, in order: high voltage range, the turn-on voltage dVolt, the operating mode,
        /// channel 1 selection and activation, the setpoints, then fixed rise and fall rates of
        /// 0.100, with a DELAY pause between steps. ConstantPower selects mode CPH and sends the
        /// data to SetPower; any other mode value selects CCH and uses SetCurrent. Returns true
        /// whenever no exception escapes this body. SetPower and SetCurrent catch their own errors,
        /// so their failures do not change this result.
        /// </summary>
        public static bool ConfigEload(double dVolt, double dCh1Data, double dCh2Data, EloadModeConfig Modeconfig = EloadModeConfig.ConstantCurrent)
        {
            bool config_flag = false;
            try
            {
                mBRIVATRAVisaIOPS.WriteString("CONF:VOLT:RANG H\n");
                HelperModule.Sleep(DELAY);
                // Invariant formatting keeps a '.' decimal point on any locale, e.g. 5.5 is sent
                // as "CONF:VOLT:ON 5.5".
                mBRIVATRAVisaIOPS.WriteString("CONF:VOLT:ON " + dVolt.ToString(CultureInfo.InvariantCulture) + "\n");
                HelperModule.Sleep(DELAY);
                if (Modeconfig == EloadModeConfig.ConstantPower)
                {
                    mBRIVATRAVisaIOPS.WriteString("MODE CPH\n");
                }
                else
                {
                    mBRIVATRAVisaIOPS.WriteString("MODE CCH\n");
                }
                HelperModule.Sleep(DELAY);
                mBRIVATRAVisaIOPS.WriteString("CalibrationChannelInfo 1\n");
                HelperModule.Sleep(DELAY);
                mBRIVATRAVisaIOPS.WriteString("CalibrationChannelInfo:Active ON\n");
                HelperModule.Sleep(DELAY);
                if (Modeconfig == EloadModeConfig.ConstantPower)
                {
                    SetPower(dCh1Data, dCh2Data);
                }
                else
                {
                    SetCurrent(dCh1Data, dCh2Data);
                }
                mBRIVATRAVisaIOPS.WriteString("Current:Static:Rise 0.100\n");
                HelperModule.Sleep(DELAY);
                mBRIVATRAVisaIOPS.WriteString("Current:Static:Fall 0.100\n");
                HelperModule.Sleep(DELAY);
                config_flag = true;
            }
            catch (Exception e1)
            {
                config_flag = false;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return config_flag;

        }

        public static string IDN()
        {
            try
            {
                // Standard identification query, read after one DELAY. Any failure returns an
                // empty string, which makes Open's autodetection use its fallback model.
                mBRIVATRAVisaIOPS.WriteString("*IDN?");
                HelperModule.Sleep(DELAY);
                return mBRIVATRAVisaIOPS.ReadString();
            }
            catch (Exception e1)
            {
                HelperModule.Debug("MeasureCurrent ", e1);
            }
            return "";
        }

        /// <summary>
        /// Returns double.NaN when the reply does not parse as a number, but 0 when an exception
        /// occurs. Callers can use this to tell a bad reply from a failed transfer.
        /// </summary>
        public static double GetVoltage()
        {
            double fVoltage = 0;
            try
            {
                bool checkError = true;
                mBRIVATRAVisaIOPS.WriteString("MEASURE:VOLTAGE?\n");
                if (checkError)
                {
                    HelperModule.Sleep(DELAY);
                    string strVoltage = mBRIVATRAVisaIOPS.ReadString();
                    string strMessage = strVoltage.Replace("\n", "") + " V";


                    HelperModule.Sleep(DELAY);
                    double val = double.NaN;
                    if (double.TryParse(strVoltage.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                    { }
                    else
                    {
                        val = double.NaN;
                    }
                    fVoltage = val;
                }
            }
            catch (Exception e1)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }

            return fVoltage;
        }

        public static double GetCurrent()
        {
            double fCurrent = 0;
            try
            {
                bool checkError = true;
                mBRIVATRAVisaIOPS.WriteString("MEASure:current?\n");
                if (checkError)
                {
                    HelperModule.Sleep(DELAY);
                    // Newlines are stripped before parsing. An empty reply skips the parse, and an
                    // unparsable one makes TryParse set fCurrent to 0, so both return 0, the same
                    // as an exception.
                    string strCurrent = mBRIVATRAVisaIOPS.ReadString().Replace("\n", "");
                    if (strCurrent != "")
                    {
                        double.TryParse(strCurrent, NumberStyles.Float, CultureInfo.InvariantCulture, out fCurrent);
                    }
                }
            }
            catch (Exception e1)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return fCurrent;
        }

        public static bool SetSlewRate(double value)
        {
            try
            {
                // Sent without a trailing newline and without a DELAY pause; true means only that
                // no exception was raised.
                mBRIVATRAVisaIOPS.WriteString(string.Format(CultureInfo.InvariantCulture, "CURRent:STATic:RISE {0}", value));
                return true;
            }
            catch (Exception e1)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return false;
        }

        public static double GetSlewRate()
        {
            try
            {
                mBRIVATRAVisaIOPS.WriteString("CURRent:STATic:RISE?");
                string value = mBRIVATRAVisaIOPS.ReadString();
                // An unparsable reply makes TryParse yield 0, the same value a failed query
                // returns.
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double val);
                return val;
            }
            catch (Exception e1)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return 0;
        }

        /// <summary>
        /// The command syntax depends on eloadInstrument: 1.5 becomes "Current:Static:L1 1.5" for
        /// one model and "CURR 1.5" for the other. With NONE nothing is written, but the method
        /// still returns true after the pause.
        /// </summary>
        public static bool SetCurrent(double dCh1Cur, double dCh2Cur)
        {
            try
            {
                if (eloadInstrument == EloadInstrument.Chroma_63123A)
                {
                    mBRIVATRAVisaIOPS.WriteString("Current:Static:L1 " + dCh1Cur.ToString(CultureInfo.InvariantCulture) + "\n");
                }
                else if (eloadInstrument == EloadInstrument.Keithley_2380)
                {
                    mBRIVATRAVisaIOPS.WriteString(FormattableString.Invariant($"CURR {dCh1Cur}\n"));
                }
                HelperModule.Sleep(DELAY);
            }
            catch (Exception e1)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes both the L1 and L2 power setpoints in the same syntax for every model, with a
        /// DELAY pause before, between and after. Returns false only if a write throws.
        /// </summary>
        public static bool SetPower(double dCh1Pwr, double dCh2Pwr)
        {
            bool setpow_flag = true;

            try
            {
                HelperModule.Sleep(DELAY);
                mBRIVATRAVisaIOPS.WriteString("POWer:Static:L1 " + dCh1Pwr.ToString(CultureInfo.InvariantCulture) + "\n");
                HelperModule.Sleep(DELAY);
                mBRIVATRAVisaIOPS.WriteString("POWer:Static:L2 " + dCh2Pwr.ToString(CultureInfo.InvariantCulture) + "\n");
                HelperModule.Sleep(DELAY);
            }
            catch (Exception e1)
            {
                setpow_flag = false;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return setpow_flag;
        }
        
        
        /// <summary>
        /// Success requires WriteString to return 0. With the model NONE no command is sent and the
        /// result stays false. The DELAY pause runs whether or not a command went out.
        /// </summary>
        public static bool TurnOnOff(bool turnOn)
        {
            bool result = false;

            try
            {
                if (turnOn)
                {
                    if (eloadInstrument == EloadInstrument.Chroma_63123A)
                    {
                        if (mBRIVATRAVisaIOPS.WriteString("Load ON\n") == 0)
                        {
                            result = true;
                        }
                    }
                    else if (eloadInstrument == EloadInstrument.Keithley_2380)
                    {                        
                        if (mBRIVATRAVisaIOPS.WriteString("INP 1\n") == 0)
                        {
                            result = true;
                        }
                    }
                }
                else
                {
                    if (eloadInstrument == EloadInstrument.Chroma_63123A)
                    {
                        if (mBRIVATRAVisaIOPS.WriteString("Load OFF\n") == 0)
                        {
                            result = true;
                        }
                    }
                    else if (eloadInstrument == EloadInstrument.Keithley_2380)
                    {
                        if (mBRIVATRAVisaIOPS.WriteString("INP 0\n") == 0)
                        {
                            result = true;
                        }
                    }

                }
                HelperModule.Sleep(DELAY);
            }
            catch (Exception e1)
            {
                result = false;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return result;
        }

        /// <summary>
        /// Each model gets its own limit command, formatted with the invariant culture. Success
        /// means WriteString returned 0; with NONE nothing is sent and the result is false.
        /// </summary>
        public static bool SetCurrentLimit(double value)
        {
            bool result = false;
            try
            {
                if(eloadInstrument == EloadInstrument.Chroma_63123A)
                {
                    if (mBRIVATRAVisaIOPS.WriteString(FormattableString.Invariant($"VOLT:CURR {value}\n")) == 0)
                    {
                        result = true;
                    }
                }
                else if(eloadInstrument == EloadInstrument.Keithley_2380)
                {
                    if (mBRIVATRAVisaIOPS.WriteString(FormattableString.Invariant($"CURR:PROT:LEV {value}")) == 0)
                    {
                        result = true;
                    }
                }
                HelperModule.Sleep(DELAY);
            }
            catch (Exception e1)
            {
                result = false;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return result;
        }

        /// <summary>
        /// Sends the same query for every model. Returns true only when the write returned 0 and
        /// the reply parsed. In every other case value ends as 0.
        /// </summary>
        public static bool GetCurrentLimit(out double value)
        {
            bool result = false;
            value = 0.0;
            try
            {
                if (mBRIVATRAVisaIOPS.WriteString("VOLTage:CURRent?\n") == 0)
                {
                    var readValue = mBRIVATRAVisaIOPS.ReadString();
                    result = Double.TryParse(readValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                }
                HelperModule.Sleep(DELAY);
            }
            catch (Exception e1)
            {
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return result;
        }

    }
}
