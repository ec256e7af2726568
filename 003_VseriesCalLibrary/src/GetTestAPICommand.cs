/*
 * Assigns a fixed integer code to each test command, with None at zero.
 */
namespace VseriesCalLibrary
{
public enum GetTestAPICommand
{
None =0,
/// <summary>
/// No member takes codes 1 to 4 or 9, so each value is set explicitly.
/// </summary>
Turn_On_Fan = 5,
Turn_Off_Fan=6,
TC_FAN_ON = 7,    
TC_FAN_OFF= 8,    
LoopBack_Info = 10,
Control_Card_SlNo = 11,
Tester_Card_SlNo = 12,     
PDContract_Negotation_Status = 13,      
PhyLinkErrorCount = 14,        
ErrorCountReset = 15,
USB_3p0_Swing_DeEmphasis_Reg = 16 ,
USB_2p0_Swing_DeEmphasis_Reg = 17,
GetHeatSinkTemperature = 18,
SRC_CAPS_Extended = 19,
Get_PDC_Event_Log = 20,
PDC_Clear_Event_Log = 21,
Change_Eload_Port = 22,
DUT_Firmware_Version = 23,
}
}
