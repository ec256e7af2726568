namespace AppFrameWork
{
    /// <summary>
    /// Class contain attach detach selection
    /// </summary>
    public enum AttachDetachSelection
    {
        /// <summary>
        /// Values follow declaration order, so inserting a member shifts every later number.
        /// </summary>
        RectifiedVoltageMethod, //default value
        HardwareMethod,
        CoilVoltageMethod

    }
}
