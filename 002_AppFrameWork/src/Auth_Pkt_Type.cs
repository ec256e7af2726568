namespace AppFrameWork
{
   /// <summary>
   /// Enum for Authentication Type
   /// </summary>
    public enum Auth_Pkt_Type
    {
        /// <summary>
        /// Codes are explicit with gaps; none is 0, so the default matches no member.
        /// </summary>
        Certificate_Chain = 0x01,
        Challenge_Auth = 0x02,
        Digest = 0x07,
        Verify_Signature = 0x0A,
        Null = 0x0B
    }
}
