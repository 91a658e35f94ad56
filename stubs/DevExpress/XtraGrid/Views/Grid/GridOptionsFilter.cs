// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsFilter): how the user filters a
// view; the stand-in filters through ActiveFilterString and its find panel.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsFilter
    {
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean FilterBySortField { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
    }
}
