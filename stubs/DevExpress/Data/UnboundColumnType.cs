// Stands in for DevExpress (DevExpress.Data.UnboundColumnType): the type of a column's values.
namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}
