/*
 * Names each one-byte authentication message code, plus one marker outside that range.
 */
namespace AppFrameWork
{
    //Define Authentication Message Type
    public enum AuthenticationMsgType
    {
        Reserved = 0x00,
        DIGESTS = 0x01,
        CERTIFICATE = 0x02,
        CHALLENGE_AUTH = 0x03,
        ERROR = 0x07,
        GET_DIGESTS = 0x09,
        GET_CERTIFICATE = 0x0A,
        CHALLENGE = 0x0B,
        KEY_REQUEST = 0xF1,
        KEY_RESPONSE = 0xF2,
        VERIFY_REQUEST = 0xF3,
        VERIFY_RESPONSE = 0xF4,
        PROP = 0xFF,
        /// <summary>
        /// 0x100 is above any one-byte value, so NONE never equals a real code.
        /// </summary>
        NONE = 0x100
    }
}
