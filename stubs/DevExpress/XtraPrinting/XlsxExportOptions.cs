// Stands in for DevExpress (DevExpress.XtraPrinting.XlsxExportOptions): how a control is exported to
// an Excel workbook.
using DevExpress.Export;

namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptions
    {
        public XlsxExportOptions()
        {
        }

        public XlsxExportOptions(TextExportMode TextExportMode)
        {
            this.TextExportMode = TextExportMode;
        }

        public TextExportMode TextExportMode { get; set; }
        public XlsxExportMode ExportMode { get; set; }
        public ExportType ExportType { get; set; }
    }
}
