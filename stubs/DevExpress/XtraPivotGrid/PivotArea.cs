// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotArea): where a pivot grid shows a field:
// its values down the rows, across the columns, or summed in the cells (DataArea).
namespace DevExpress.XtraPivotGrid
{
    public enum PivotArea
    {
        RowArea,
        ColumnArea,
        FilterArea,
        DataArea
    }
}
