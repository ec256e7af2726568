namespace AppFrameWork
{
    /// <summary>
    /// Application properties kept in the application data folder.
    /// </summary>
    public class PropertyBag
    {
        public string AppDataFolder { get; }
        public PropertyBag(string appDataFolder)
        {
            AppDataFolder = appDataFolder;
        }
    }
}
