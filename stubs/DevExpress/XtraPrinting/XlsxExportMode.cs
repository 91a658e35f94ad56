// Stands in for DevExpress (DevExpress.XtraPrinting.XlsxExportMode): whether an export writes one
// sheet or one per page; the stand-in writes one sheet.
namespace DevExpress.XtraPrinting
{
    public enum XlsxExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }
}
