namespace AppFrameWork
{
    /// <summary>
    /// Keeps the results of the host's runs.
    /// </summary>
    public class ResultsKeeper
    {
        public Host Host { get; }
        public ResultsKeeper(Host host)
        {
            Host = host;
        }
    }

    /// <summary>
    /// Meta data of one results table column.
    /// </summary>
    public class ResultsColumnMetaData
    {
    }
}
