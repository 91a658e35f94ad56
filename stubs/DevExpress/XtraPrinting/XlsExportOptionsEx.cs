// Stands in for DevExpress (DevExpress.XtraPrinting.XlsExportOptionsEx): how a control is exported to
// an Excel 97 workbook (.xls).
using DevExpress.Export;

namespace DevExpress.XtraPrinting
{
    public class XlsExportOptionsEx
    {
        public ExportType ExportType { get; set; }
        public TextExportMode TextExportMode { get; set; }
    }
}
