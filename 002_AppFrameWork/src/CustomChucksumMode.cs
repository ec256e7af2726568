namespace AppFrameWork
{
    /// <summary>
    /// Enum with all checksum modes of the custom packet generator
    /// </summary>
    public enum CustomChucksumMode
    {
        /// <summary>
        /// Implicit values 0 to 3 follow declaration order, with Default as the zero value.
        /// </summary>
        Default, //This mode will send the packet generator in default mode
        CustomChucksumValue, // This mode used to fill the chucksum value in custom pkt generator widget
        ChucksumInversion,  // This mode will invert all chucksum bits
        ChucksumValuetoZero  // This mode used to chucksum value to zero from 1
    }
}
