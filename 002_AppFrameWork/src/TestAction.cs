/*
 * Operator or fixture actions are numbered from 0 in declaration order. Null is the default zero,
 * ND is 13 and NONE is 14, so adding a member before ND shifts both.
 */
namespace AppFrameWork
{
    public enum TestAction
    {
        Null,
        Coil_Place_On_Base_Station,
        Coil_Remove_From_Base_Station,
        FOD_Place_On_Base_Station,
        FOD_Remove_On_Base_Station,
        Supply_2_5W_On_Base_Station,
        Coil_FOD_Place_Simultaneously_on_BS,
        Coil_FOD_Remove_Simultaneously_on_BS,
        TPR_Position_Adjust_to_Incr_V_rect,
        Is_Rectified_Voltage_At_Maximum,
        Reset_Fault_Condition,
        Authentication_status,
        Increase_z_By_1mm,
        ND,// Not defined
        NONE
    }
}
