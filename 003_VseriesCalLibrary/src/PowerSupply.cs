/*
 * Controls a programmable power supply through one shared VISA-style session. Open creates the IO
 * object and connects, and the other methods send SCPI text on that object and parse numeric
 * replies with the invariant culture. Open must run first, since every method uses
 * mBRIVATRAVisaIOPS. Of the command methods, only PowerSupplyONOFF and VerifyVoltage check IsOpen.
 * SetVerifyVoltage sets a voltage, reads it back and accepts it within 10 percent.
 */
using System;
using System.Globalization;
using System.Threading;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary
{
    public static class PowerSupply
    {
        public static bool IsOpen { get; private set; }
        private static int m_Session;
        /// <summary>
        /// Pause between writing a query and reading its reply, used by both measurements and IDN.
        /// </summary>
        static int TIME_OUT = 500;
        static BRIVATRAVisaIO mBRIVATRAVisaIOPS;

        public static int Open(string ioAddress)
        {
            // Each Open replaces the IO object, and all later commands, as well as Close, use the
            // new one.
            mBRIVATRAVisaIOPS = new BRIVATRAVisaIO();

            try
            {
                m_Session = mBRIVATRAVisaIOPS.Open(ioAddress, AccessMode.NO_LOCK, 10000);
                if (m_Session == 0)
                {
                    // The IO timeout is set only after a successful open, so the object from a
                    // failed attempt keeps its default.
                    mBRIVATRAVisaIOPS.SetTimeOut(1000);
                    IsOpen = true;
                }
                else
                {
                    IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                HelperModule.Debug("OpenConnection : OpenConnection() ", ex);
            }
            return m_Session;
        }

        public static int Close()
        {
            IsOpen = false;
            return mBRIVATRAVisaIOPS.Close();
        }

        /// <summary>
        /// When the supply is not open, nothing is sent and 0 is returned.
        /// </summary>
        public static int PowerSupplyONOFF(bool turnOnOff)
        {
            int status = 0;

            if (IsOpen)
            {
                if (turnOnOff)
                    status = mBRIVATRAVisaIOPS.WriteString("OUTP ON");
                else
                    status = mBRIVATRAVisaIOPS.WriteString("OUTP OFF");
            }
            return status;
        }
        /// <summary>
        /// The text is sent as given, for example "1.5" becomes "CURR 1.5", so callers must format
        /// it with "." as the decimal point.
        /// </summary>
        public static int SetCurrentLimit(string currLimit)
        {
            int result = 0;

            result = mBRIVATRAVisaIOPS.WriteString("CURR " + currLimit);

            return result;
        }

        /// <summary>
        /// Unlike the multimeter, the sign is kept. The reply is rounded to 3 decimals, so
        /// "0.12345" gives 0.123, and an unparsable reply gives 0.
        /// </summary>
        public static double MeasureCurrent()
        {
            try
            {
                mBRIVATRAVisaIOPS.WriteString("MEAS:CURR?");
                HelperModule.Sleep(TIME_OUT);

                string result = mBRIVATRAVisaIOPS.ReadString();
                double dresult;
                double.TryParse(result, NumberStyles.Float, CultureInfo.InvariantCulture, out dresult);
                dresult = Math.Round(dresult, 3);

                return dresult;
            }
            catch (Exception ex)
            {
                HelperModule.Debug("MeasureCurrent ", ex);
                return 0;
            }
        }

        public static int SetVoltage(string voltage)
        {
            return mBRIVATRAVisaIOPS.WriteString("VOLT " + voltage);
        }

        public static double MeasureVoltage()
        {
            try
            {
                mBRIVATRAVisaIOPS.WriteString("MEAS:VOLT?");
                HelperModule.Sleep(TIME_OUT);
                string result = mBRIVATRAVisaIOPS.ReadString();
                double dresult;
                double.TryParse(result, NumberStyles.Float, CultureInfo.InvariantCulture, out dresult);
                dresult = Math.Round(dresult, 3);

                return dresult;
            }
            catch (Exception ex)
            {
                HelperModule.Debug("MeasureCurrent ", ex);
                return 0;
            }
        }

        /// <summary>
        /// Accepts a reading inside plus or minus 10 percent, with both ends included. For 5.0 the
        /// limits are 4.5 and 5.5, and for 0 only an exact 0 passes. A supply that is not open or a
        /// thrown exception fails the check.
        /// </summary>
        public static bool VerifyVoltage(double voltage)
        {
            bool result = true;
            try
            {
                if (IsOpen)
                {
                    double pv = MeasureVoltage();
                    double vol = voltage;
                    double max = vol + (vol * 0.10);
                    double min = vol - (vol * 0.10);
                    if (pv > max || pv < min)
                        result = false;
                }
                else
                    result = false;

            }
            catch (Exception ex)
            {
                result = false;
                HelperModule.Debug("PowerSupply -> SetAndVerifyVoltage() : ", ex);
            }
            return result;
        }

        /// <summary>
        /// The voltage is formatted with the invariant culture, so 5.5 goes out as "VOLT 5.5". The
        /// read-back runs only when the write status is 0, after just the query wait.
        /// </summary>
        public static bool SetVerifyVoltage(double voltage)
        {
            bool retVal = false;
            int status = SetVoltage(voltage.ToString(CultureInfo.InvariantCulture));
            if (status == 0)
                retVal = VerifyVoltage(voltage);
            else
                retVal = false;
            return retVal;
        }
        /// <summary>
        /// Returns "" when the exchange throws.
        /// </summary>
        public static string IDN()
        {
            try
            {
                mBRIVATRAVisaIOPS.WriteString("*IDN?");
                Thread.Sleep(TIME_OUT);
                return mBRIVATRAVisaIOPS.ReadString();
            }
            catch (Exception ex)
            {
                HelperModule.Debug("MeasureCurrent ", ex);
            }
            return "";
        }
    }
}
