namespace AppFrameWork
{
    /// <summary>
    /// Defines the bytes that were corrupted during packet generation.
    /// </summary>
    public enum ByteInd
    {
        /// <summary>
        /// NONE takes 0, so B0 is 1; a member's value is not its byte index.
        /// </summary>
        NONE,
        B0, B1, B2, B3, B4, B5, B6, B7,
        B8, B9, B10, B11, B12, B13, B14, B15,
        B16, B17, B18, B19, B20, B21, B22, B23, B24,
        B1_B2, B1_B4, B1_B3, B2_B3, B3_B6, B0_B2, B3_B4,
        B3_B5, B0_B7, B0_B1, B4_B5, B4_B6, B5_B6, B6_B7,
        B6_B8, B7_B8
    }
}
