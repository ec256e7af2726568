namespace AppFrameWork
{
    /// <summary>
    /// Enum for Certificate Data Type
    /// </summary>
    public enum Certificate_Data_Type
    {
        /// <summary>
        /// Manufacturer is 0, so an unset certificate data type reads as Manufacturer.
        /// </summary>
        Manufacturer_Certificate_Data = 0,
        Product_Unit_Certificate_Data = 1
    }

    /// <summary>
    /// Enum for Certificate Fields
    /// </summary>
    public enum Certificate_Fields
    {
        Status_polling = 0,
        Read_API = 1,
        Clear_Status = 2
    }
}
