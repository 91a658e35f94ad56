using System.Collections.Generic;
using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.EntityObjects.Configuration.Service
{
    /// <summary>
    /// The service settings file (DownloadServiceSettings.xml): the suite user the service signs
    /// in as, the user who configured it, its port and installation folder, where the project
    /// permissions come from (SourceData), how many downloads, extractions and importations run
    /// at once, and its scheduled tasks.
    /// </summary>
    public class CLS_Configuration_Info
    {
        public string ConsoftUserInitials { get; set; }
        public string ConsoftUserName { get; set; }
        public string MinetraUserInitials { get; set; }
        public string MinetraUserName { get; set; }
        public string WindowsUser { get; set; }
        public string InstallationPath { get; set; }
        public int Port { get; set; }
        public int SourceData { get; set; }
        public eServiceType ServiceType { get; set; }
        public int ExpirationHours { get; set; }
        public int ParallelDownloads { get; set; }
        public int ParallelExtractions { get; set; }
        public int ParallelImportations { get; set; }
        public List<CLS_Task_Info> Tasks { get; set; } = new List<CLS_Task_Info>();
    }
}
