/*
 * General request codes: 0x00, two named codes at 0x30 and 0x31, and proprietary codes named after
 * their own hex values.
 */
namespace AppFrameWork
{
    /// <summary>
    /// Define the general request type
    /// </summary>
    public enum GeneralRequest
    {
        DataNotAvailable = 0x00,
        Proprietary_0x1E = 0x1E,
        Proprietary_0x1F = 0x1F,
        Proprietary_0x2E = 0x2E,
        Proprietary_0x2F = 0x2F,
        PT_Identification = 0x30,
        PT_Capability = 0x31,
        Proprietary_0x3F = 0x3F,
        Proprietary_0x4F = 0x4F,
        Proprietary_0x5F = 0x5F,
        Proprietary_0x6F = 0x6F,
        Proprietary_0x7F = 0x7F,
        Proprietary_0x8F = 0x8F,
        /// <summary>
        /// None takes the next value after 0x8F, that is 0x90.
        /// </summary>
        None
    }
}
