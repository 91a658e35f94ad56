// Stands in for DevExpress (DevExpress.XtraGrid.Columns.AutoFilterCondition): how a column's filter
// text matches its values.
namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition
    {
        Default,
        Like,
        Equals,
        Contains,
        BeginsWith
    }
}
