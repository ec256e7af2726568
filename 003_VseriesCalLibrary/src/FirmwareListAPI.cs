/*
 * Numbers firmware targets with All at -1; from 4 on, codes differ from FirmwareList.
 */
namespace VseriesCalLibrary
{
public enum FirmwareListAPI
{
All = -1,
None = 0,
Controller_Card = 1,
Tester_Card = 2,
PD_Controller = 3,
Eload = 4,
SSBL = 5,
PPS = 6,
Connectivity_Manager = 7,
}
}
