// Stands in for DevExpress (DevExpress.Data.SummaryItemType): how a summary combines a column's values.
namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None
    }
}
