// Stands in for Crystal Reports (CrystalDecisions.Shared.ExportOptions): the format and file that
// ReportDocument.Export writes.
namespace CrystalDecisions.Shared
{
    public class ExportOptions
    {
        public ExportDestinationType ExportDestinationType { get; set; }
        public ExportFormatType ExportFormatType { get; set; }
        public object ExportFormatOptions { get; set; }

        /// <summary>
        /// Where to write: a DiskFileDestinationOptions.
        /// </summary>
        public object DestinationOptions { get; set; }
    }
}
