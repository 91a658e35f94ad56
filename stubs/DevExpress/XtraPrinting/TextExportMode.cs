// Stands in for DevExpress (DevExpress.XtraPrinting.TextExportMode): whether an export writes the
// cells' values (Value) or the texts they show (Text).
namespace DevExpress.XtraPrinting
{
    public enum TextExportMode
    {
        Value,
        Text
    }
}
