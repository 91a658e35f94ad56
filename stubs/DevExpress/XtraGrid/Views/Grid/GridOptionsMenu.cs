// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsMenu): the context menus of a
// view's headers, which the stand-in does not offer.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }
}
