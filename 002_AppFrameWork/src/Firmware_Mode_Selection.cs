/*
 * Firmware operation codes 1 to 6; the members are not listed in numeric order.
 */
namespace AppFrameWork
{
    // mode selections
    public enum Firmware_Mode_Selection
    {
        Mode_selection = 0x0001,
        Reset = 0x0002,
        SSBLVersion = 0x0005,
        Flash_Erase = 0x0003,
        Firmware_Update = 0x0004,
        Fw_File_Sum = 0x0006 
    }
}
