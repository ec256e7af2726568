/*
 * One-byte cloak reason codes 0x00 to 0x07, with None at 0x08 just past them.
 */
namespace AppFrameWork
{
    public enum CloakReason
    {
        Generic = 0x00,
        Forced = 0x01,
        Thermally_Constrained = 0x02,
        Insufficient_Power = 0x03,
        Coex_Mitigation = 0x04,
        End_of_Charge = 0x05,
        PTx_initiated = 0x06,
        Reserved = 0x07,
        None =0X08
    }
}
