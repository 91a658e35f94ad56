// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsNavigation): how the keys move
// the focus; the stand-in moves it as a DataGridView does.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
    }
}
