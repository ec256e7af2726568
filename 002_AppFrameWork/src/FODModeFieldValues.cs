/*
 * Two mode field values: 0x00 for powered off, and 0x01 reserved.
 */
namespace AppFrameWork
{
    public enum FODModeFieldValues
    {
        Power_Receiver_is_powered_off = 0x00,
        Reserved = 0x01
    }
}
