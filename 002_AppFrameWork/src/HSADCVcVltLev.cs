namespace AppFrameWork
{
    /// <summary>
    /// HSADC voltage levels
    /// </summary>
    public enum HSADCVcVltLev
    {
        /// <summary>
        /// Min is 0, so an unset level reads as Min.
        /// </summary>
        Min,
        Mid,
        Max,
        NONE
    }

}
