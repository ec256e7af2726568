namespace AppFrameWork
{
    /// <summary>
    /// The process's framework objects; the program sets FWHost when it creates its Host.
    /// </summary>
    public static class FWAppObj
    {
        public static Host FWHost;
    }
}
