// Stands in for DevExpress (DevExpress.Export.ExportType): whether an export keeps the look of the
// control (WYSIWYG) or only its data; the stand-in writes the data as shown either way.
namespace DevExpress.Export
{
    public enum ExportType
    {
        Default,
        DataAware,
        WYSIWYG
    }
}
