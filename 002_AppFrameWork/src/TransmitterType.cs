/*
 * Lists transmitter designs as implicitly numbered values, from Others = 0 up to B9 = 90, with
 * NONE pinned at 91. Every member except NONE has a Description holding its display label, which
 * keeps the hyphens and decimal points that member names cannot contain.
 */
using System.ComponentModel;

namespace AppFrameWork
{
    /// <summary>
    /// Only NONE has an explicit value, so every other number depends on position. Inserting or
    /// removing a member shifts all later values, and that changes any stored or compared numbers.
    /// </summary>
    public enum TransmitterType
    {
        [Description("Others")]
        Others,
        [Description("A1")]
        A1,
        [Description("A2")]
        A2,
        [Description("A3")]
        A3,
        [Description("A4")]
        A4,
        [Description("A5")]
        A5,
        [Description("A6")]
        A6,
        [Description("A7")]
        A7,
        [Description("A8")]
        A8,
        [Description("A9")]
        A9,
        [Description("A10")]
        A10,
        [Description("A11")]
        A11,
        /// <summary>
        /// A11a takes 12, which pushes A12 to 13, so from here on An equals n + 1, up to A28 = 29.
        /// </summary>
        [Description("A11a")]
        A11a,
        [Description("A12")]
        A12,
        [Description("A13")]
        A13,
        [Description("A14")]
        A14,
        [Description("A15")]
        A15,
        [Description("A16")]
        A16,
        [Description("A17")]
        A17,
        [Description("A18")]
        A18,
        [Description("A19")]
        A19,
        [Description("A20")]
        A20,
        [Description("A21")]
        A21,
        [Description("A22")]
        A22,
        [Description("A23")]
        A23,
        [Description("A24")]
        A24,
        [Description("A25")]
        A25,
        [Description("A26")]
        A26,
        [Description("A27")]
        A27,
        [Description("A28")]
        A28,
        /// <summary>
        /// A28a and A28b take 30 and 31, so A29 is 32.
        /// </summary>
        [Description("A28a")]
        A28a,
        [Description("A28b")]
        A28b,
        [Description("A29")]
        A29,
        [Description("A30")]
        A30,
        [Description("A31")]
        A31,
        [Description("A32")]
        A32,
        [Description("A33")]
        A33,
        [Description("A34")]
        A34,
        /// <summary>
        /// There is no A35 member, so A34 is 37 and A36 follows directly at 38.
        /// </summary>
        [Description("A36")]
        A36,
        [Description("A37")]
        A37,
        [Description("A38")]
        A38,
        [Description("A39")]
        A39,
        [Description("A40")]
        A40,
        /// <summary>
        /// The MP-A series starts at 43, after A40 = 42; MP_A12a takes 55, which shifts MP_A13 to
        /// 56.
        /// </summary>
        [Description("MP-A1")]
        MP_A1,
        [Description("MP-A2")]
        MP_A2,
        [Description("MP-A3")]
        MP_A3,
        [Description("MP-A4")]
        MP_A4,
        [Description("MP-A5")]
        MP_A5,
        [Description("MP-A6")]
        MP_A6,
        [Description("MP-A7")]
        MP_A7,
        [Description("MP-A8")]
        MP_A8,
        [Description("MP-A9")]
        MP_A9,
        [Description("MP-A10")]
        MP_A10,
        [Description("MP-A11")]
        MP_A11,
        [Description("MP-A12")]
        MP_A12,
        [Description("MP-A12a")]
        MP_A12a,
        [Description("MP-A13")]
        MP_A13,
        [Description("MP-A14")]
        MP_A14,
        [Description("MP-A15")]
        MP_A15,
        /// <summary>
        /// The eight MP-A16 variants differ by the length in their Description and take 59 to 66;
        /// for example, MP_A16_12_7mm shows as MP-A16-12.7mm.
        /// </summary>
        [Description("MP-A16-12.7mm")]
        MP_A16_12_7mm,
        [Description("MP-A16-15.2mm")]
        MP_A16_15_2mm,
        [Description("MP-A16-17.8mm")]
        MP_A16_17_8mm,
        [Description("MP-A16-20.3mm")]
        MP_A16_20_3mm,
        [Description("MP-A16-22.9mm")]
        MP_A16_22_9mm,
        [Description("MP-A16-25.4mm")]
        MP_A16_25_4mm,
        [Description("MP-A16-27.9mm")]
        MP_A16_27_9mm,
        [Description("MP-A16-30.5mm")]
        MP_A16_30_5mm,
        [Description("MP-A17")]
        MP_A17,
        [Description("MP-A18")]
        MP_A18,
        [Description("MP-A19")]
        MP_A19,
        [Description("MP-A20")]
        MP_A20,
        [Description("MP-A21")]
        MP_A21,
        [Description("MP-A22")]
        MP_A22,
        [Description("MP-A23")]
        MP_A23,
        [Description("MP-A24")]
        MP_A24,
        [Description("MP-A25")]
        MP_A25,
        [Description("MP-A26")]
        MP_A26,
        [Description("MP-A27")]
        MP_A27,
        [Description("MP-A28")]
        MP_A28,
        [Description("MP-A29")]
        MP_A29,
        [Description("MP-A30")]
        MP_A30,
        /// <summary>
        /// MP_B1 is 81, and B1 to B9 then run 82 to 90.
        /// </summary>
        [Description("MP-B1")]
        MP_B1,
        [Description("B1")]
        B1,
        [Description("B2")]
        B2,
        [Description("B3")]
        B3,
        [Description("B4")]
        B4,
        [Description("B5")]
        B5,
        [Description("B6")]
        B6,
        [Description("B7")]
        B7,
        [Description("B8")]
        B8,
        [Description("B9")]
        B9,
        
        /// <summary>
        /// NONE is set to 91, the number it would get implicitly anyway. Adding one member before
        /// it makes B9 equal 91 too; C# allows such duplicates, so converting 91 back would no
        /// longer single out NONE.
        /// </summary>
        NONE = 91
    }
}
