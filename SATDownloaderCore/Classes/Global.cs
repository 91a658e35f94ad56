namespace SATDownloaderCore.Classes
{
    /// <summary>
    /// The project a download works for: its id, name and the connections to its eBook and
    /// password databases.
    /// </summary>
    public class Global
    {
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string EbookConnectionString { get; set; }
        public string PasswordConnectionString { get; set; }
    }
}
