namespace AppFrameWork
{
    /// <summary>
    /// ASN1 Class Values
    /// </summary>
    public enum Asn1Class : byte
    {
        UNIVERSAL = 0x00,              //UNIVERSAL is for the types native to ASN.1.
        /// <summary>
        /// Class values sit in the top two bits of a tag byte, while CONSTRUCTED is bit 5, so it
        /// can be ORed with any class, e.g. 0x80 | 0x20 = 0xA0.
        /// </summary>
        CONSTRUCTED = 0x20,            //CONSTRUCTED is for types constructed out of other ASN1 types. In a BER-encoded file, this flag will be set on the header byte for a constructed type.
        APPLICATION = 0x40,            //APPLICATION is for types that are defined by a particular standard. Such types will be identified by an OID from that standard. For instance,TCP,UDP and IP protocol data unit definitions all use APPLICATION type wrappers.
        CONTEXT_SPECIFIC = 0x80,       //CONTEXT_SPECIFIC is for objects which are defined relative to some context, usually within the definition of a constructed type.
        PRIVATE = 0xC0                 //PRIVATE is for types that are proprietary and internal to a particular application. They cannot be analyzed by off-the-shelf network agents since their representations are not open standards.
    }

}
