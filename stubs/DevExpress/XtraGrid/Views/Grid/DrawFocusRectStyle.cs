// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle): how the focused cell is outlined.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus,
        RowFullFocus
    }
}
