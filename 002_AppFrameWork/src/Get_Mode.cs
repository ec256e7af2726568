namespace AppFrameWork
{
    // get present mode of operation - Program or boot mode
    public enum Get_Mode
    {
        /// <summary>
        /// Program is 0, so an unset mode reads as Program, not NONE.
        /// </summary>
        NONE = -1,
        Boot = 1,
        Program = 0
    }
}
