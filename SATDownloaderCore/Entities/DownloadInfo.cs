using System;
using SATDownloaderCore.Entities.Enums;

namespace SATDownloaderCore.Entities
{
    /// <summary>
    /// A download by date range: the company, the invoices issued or received between the dates,
    /// where the FIEL is and where the XML go.
    /// </summary>
    public class DownloadInfo
    {
        public string Rfc { get; set; }
        public string Ciec { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Emited { get; set; }
        public bool Received { get; set; }
        public string OutputFolder { get; set; }
        public string CerFolder { get; set; }
        public DownloadType DownloadType { get; set; }
    }
}
