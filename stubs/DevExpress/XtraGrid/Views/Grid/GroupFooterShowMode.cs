// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode): when a group shows its footer.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GroupFooterShowMode
    {
        Hidden,
        VisibleIfExpanded,
        VisibleAlways
    }
}
