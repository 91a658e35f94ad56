// Stands in for DevExpress (DevExpress.XtraPrinting.XlsxExportOptionsEx): XlsxExportOptions with the
// data-aware export's settings; the stand-in writes every row in one sheet.
namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptionsEx : XlsxExportOptions
    {
        public XlsxExportOptionsEx()
        {
        }

        public XlsxExportOptionsEx(TextExportMode TextExportMode) : base(TextExportMode)
        {
        }

        public bool SuppressMaxRowsWarning { get; set; }
    }
}
