// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode): how several rows are
// selected; the stand-in selects whole rows in each mode.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect,
        CheckBoxRowSelect
    }
}
