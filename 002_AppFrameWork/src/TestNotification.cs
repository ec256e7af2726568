namespace AppFrameWork
{
    /// <summary>
    /// 0- New
    /// 1- Beta Version
    /// 2- Need a Scope
    /// 3- None
    /// </summary>
    public enum TestNotification
    {
        /// <summary>
        /// Values are implicit; the numbers in the summary hold only while this order stays.
        /// </summary>
        New,
        BetaVersion,
        ScopeRequired,
        None
    }
}
