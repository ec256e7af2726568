/*
 * Status query kinds, valued 0 to 3 in declared order.
 */
namespace AppFrameWork
{
    public enum GetStatusOperation
    {
       FW_Update_Status,
       FW_File_CheckSum,
       SSBL_Version,
       Mode_selection 
    }
}
