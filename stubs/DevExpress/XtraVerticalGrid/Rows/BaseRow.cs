// Stands in for DevExpress (DevExpress.XtraVerticalGrid.Rows.BaseRow): a row of a vertical grid, with
// the rows under it.
namespace DevExpress.XtraVerticalGrid.Rows
{
    public abstract class BaseRow
    {
        public RowProperties Properties { get; } = new RowProperties();
        public VGridRows ChildRows { get; } = new VGridRows();
    }
}
