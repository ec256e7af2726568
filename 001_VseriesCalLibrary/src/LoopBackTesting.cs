/*
 * Runs USB loopback transfers against the device in SystemDetails.SelectedUSBSerialNumber_LoopBack
 * and reports the bytes sent and received and the speed. Both Start overloads clear the loopback
 * data and then poll IterateLoopbackDataValidation in a loop. The first overload streams live
 * figures into properties until it is stopped or a step fails. The second averages speed samples
 * into a PASS or Fail result. Each overload has its own busy flag, but both clear and read the
 * shared _stop flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VseriesCalLibrary.Utils;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Calib
{
    public partial class LoopBackTesting
    {
        public bool Start()
        {
            // A second call while a run is active returns false at once, and this is the only path
            // that returns false.
            if (_isStart)
                return false;
            _isStart = true;
            // Cleared on entry so a stop request left over from an earlier run doesn't end this
            // one immediately.
            _stop = false;
            List<double> speedValue = new List<double>();
            try
            {
                TransfersBytes = "";
                ReceivedBytes = "";
                TransferSpeed = "Loading...";
                // The cursor is set through the dispatcher so this works when Start runs off the
                // UI thread; the wait cursor covers only the clear step, not the polling loop.
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
                BrivatraVPdApiLib.Instance.ClearLoopBackData(SystemDetails.SelectedUSBSerialNumber_LoopBack);
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
                // Runs until _stop becomes true or a validation step reports failure; there is no
                // iteration limit.
                while (true)
                {
                    LoopBackReturnStatus returnValue = BrivatraVPdApiLib.Instance.IterateLoopbackDataValidation(SystemDetails.SelectedUSBSerialNumber_LoopBack, 500);
                    TransfersBytes = returnValue.TransfersBytes;
                    ReceivedBytes = returnValue.ReceivedBytes;
                    TransferSpeed = returnValue.TransferSpeed;
                    bool LoopbackFlag = returnValue.ReturnValue;
                    if (_stop || LoopbackFlag == false)
                    {
                        // On failure the figures just copied from the device are overwritten with
                        // "Failed" so the display shows the failed state.
                        if (LoopbackFlag == false)
                        {
                            TransfersBytes = "Failed";
                            ReceivedBytes = "Failed";
                            TransferSpeed = "Failed";
                        }
                        _stop = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                TransfersBytes = "Error";
                ReceivedBytes = "Error";
                TransferSpeed = "Error";
                _stop = false;
                _isStart = false;
                HelperModule.Debug("LoopBackTesting Start()", e);
                Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Arrow);
            }
            _isStart = false;
            // Reached after a stop, a failed validation or a caught exception alike, so callers
            // read the outcome from the properties, not from the return value.
            return true;
        }

        public LoopBackReturnStatus Start(BRIVATRADeviceList devicesList, string cableName)
        {
            LoopBackReturnStatus returnValue = new LoopBackReturnStatus();
            // When a measurement is already running, the caller gets a fresh default status with
            // no speed, cable name or result.
            if (_isTestingStart)
                return returnValue;
            returnValue.Speed = ((LinkSpeed)devicesList.Speed).ToString();
            returnValue.CableName = cableName;
            List<double> speedValue = new List<double>();
            _isTestingStart = true;
            _stop = false;
            int i = 0;
            try
            {
                returnValue.TransfersBytes = "";
                returnValue.ReceivedBytes = "";
                returnValue.TransferSpeed = "Loading...";
                BrivatraVPdApiLib.Instance.ClearLoopBackData(SystemDetails.SelectedUSBSerialNumber_LoopBack);
                while (true)
                {
                    // Each step replaces the whole status object, so the cable name has to be set
                    // on it again.
                    returnValue = BrivatraVPdApiLib.Instance.IterateLoopbackDataValidation(SystemDetails.SelectedUSBSerialNumber_LoopBack, 500);
                    returnValue.CableName = cableName;
                    // A failed step returns at once with the device's status and no Result.
                    if (!returnValue.ReturnValue)//Link down therefore call directly return the value
                    {
                        _isTestingStart = false;
                        return returnValue;
                    }
                    speedValue.Add(returnValue.SpeedValue);
                    i++;
                    // i counts samples after they are added, so the result is taken at the sixth
                    // sample: speeds 400, 420, 410, 400, 430 and 420 average 413.3333 and show as
                    // "413.3333 Mbps".
                    if (i > 5)
                    {
                        var avg = speedValue.Average();
                        returnValue.TransferSpeed = avg.ToString("#.####") + " Mbps";
                        // The comparison is strictly greater than, so an average equal to the
                        // minimum fails; any link speed other than high speed or super speed fails
                        // outright.
                        if ((int)LinkSpeed.HighSpeed == devicesList.Speed)
                        {
                            //HS
                            if (avg > HS_MIN_VALUE)
                            {
                                returnValue.Result = "PASS";
                            }
                            else
                            {
                                returnValue.Result = "Fail";
                            }
                        }
                        else if ((int)LinkSpeed.SuperSpeed == devicesList.Speed) //SS
                        {
                            if (avg > SS_MIN_VALUE)
                            {
                                returnValue.Result = "PASS";
                            }
                            else
                            {
                                returnValue.Result = "Fail";
                            }
                        }
                        else
                        {
                            returnValue.Result = "Fail";
                        }
                        break;
                    }
                    else if (_stop || returnValue.ReturnValue == false)
                    {
                        if (returnValue.ReturnValue == false)
                        {
                            returnValue.TransfersBytes = "Failed";
                            returnValue.ReceivedBytes = "Failed";
                            returnValue.TransferSpeed = "Failed";
                        }
                        _stop = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                returnValue.TransfersBytes = "Error";
                returnValue.ReceivedBytes = "Error";
                returnValue.TransferSpeed = "Error";
                // An exception during the run returns a failed status with "Error" figures and
                // clears both flags.
                returnValue.ReturnValue = false;
                _stop = false;
                _isTestingStart = false;
                HelperModule.Debug("LoopBackTesting Start()", e);
                return returnValue;
            }
            _isTestingStart = false;
            // ReturnValue is true both after a completed measurement and after a stop; Result is
            // set only in the first case.
            returnValue.ReturnValue = true;
            return returnValue;
        }
    }
}
