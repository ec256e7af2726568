namespace AppFrameWork
{
    /// <summary>
    /// Eload Mode Types
    /// </summary>
    public enum EloadMode
    {
        CC_Mode, //first Item, default value
        CR_Mode,
        CP_Mode,
        CV_Mode,
        Custom_CC_Mode,
        Disable,
        /// <summary>
        /// Others is last, so a mode inserted before it renumbers it.
        /// </summary>
        Others
    };
}
