/*
 * Numbers firmware targets zero to seven; here CCG4 is 4 and Eload is 5, unlike FirmwareListAPI.
 */
namespace VseriesCalLibrary
{
public enum FirmwareList
{
None =0,
Controller_Card = 1,
Tester_Card = 2,
PD_Controller = 3,
CCG4 = 4,
Eload = 5,
SSBL = 6,
Elaod_Calibration = 7,
   }
}
