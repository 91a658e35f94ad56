// Stands in for Crystal Reports (CrystalDecisions.Shared.PdfRtfWordFormatOptions): the page range of a
// PDF, RTF or Word export; the stand-in exports the whole report.
namespace CrystalDecisions.Shared
{
    public class PdfRtfWordFormatOptions
    {
        public bool UsePageRange { get; set; }
        public int FirstPageNumber { get; set; }
        public int LastPageNumber { get; set; }
    }
}
