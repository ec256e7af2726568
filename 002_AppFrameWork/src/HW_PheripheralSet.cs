/*
 * Peripheral set commands 0 to 3, with NONE next at 4.
 */
namespace AppFrameWork
{
   public enum HW_PheripheralSet
    {
        Set_Null = 0x0000,
        Set_Load = 0x0001,
        Set_Coil_Select = 0x0002,
        Set_RLoad = 0x0003,
        NONE = 0x04
    }
}
