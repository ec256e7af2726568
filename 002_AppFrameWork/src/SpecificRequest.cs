/*
 * Request kinds 0 to 6 follow their order, then come 0xEF, 0xF0 and 0xFF; None has no initializer,
 * so it becomes 0xFF + 1 = 256, beyond any byte.
 */
namespace AppFrameWork
{
    public enum SpecificRequest
    {
        End_Negotiation,
        Guaranteed_Power,
        Received_Power_Packet,
        FSK_Parameters,
        Maximum_Power,
        Reping_delay,
        Recalibration_support,
        Reserved1 = 0xEF,
        Proprietary0 = 0xF0,
        Proprietary1 = 0xFF,
        None
    }
}
