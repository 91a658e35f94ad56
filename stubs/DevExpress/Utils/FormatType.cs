// Stands in for DevExpress (DevExpress.Utils.FormatType): how FormatInfo formats a value.
namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }
}
