namespace AppFrameWork
{
    /// <summary>
    /// Eload enable/disable
    /// </summary>
    public enum Eload
    {
        /// <summary>
        /// On is 0 and Off is 1, unlike EnableDisable, where Enable is 1.
        /// </summary>
        On, //first
        Off // default value
    }
}
