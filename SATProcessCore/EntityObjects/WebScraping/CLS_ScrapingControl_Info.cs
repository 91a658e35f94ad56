using System;

namespace SATProcessCore.EntityObjects.WebScraping
{
    /// <summary>
    /// A project's web-scraping counter for one day (book ScrapingControl): how many XML it
    /// downloaded through SAT's portal and whether it may still download more.
    /// </summary>
    public class CLS_ScrapingControl_Info
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string ProjectId = "ProjectId";
            public const string Fecha = "Fecha";
            public const string TotalDownloaded = "TotalDownloaded";
            public const string Available = "Available";
        }

        public int Id { get; set; }
        public int ProjectId { get; set; }
        public DateTime Fecha { get; set; }
        public int TotalDownloaded { get; set; }
        public bool Available { get; set; } = true;
    }
}
