namespace AppFrameWork
{
    /// <summary>
    /// Enum with all custom phase packet types
    /// </summary>
    public enum CustomPhaseType
    {
        /// <summary>
        /// StaticPackets is 0, and so is the default phase type.
        /// </summary>
        StaticPackets,
        DynamicPackets,
        RuntimePackets
    }
}
