namespace AppFrameWork
{
    /// <summary>
    /// 0- complete, 1- incomplete, 2-None
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Complete is 0, so an unset status reads as Complete, not None.
        /// </summary>
        Complete,
        InComplete,
        None
    }
}
