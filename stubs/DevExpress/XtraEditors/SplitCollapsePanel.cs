// Stands in for DevExpress (DevExpress.XtraEditors.SplitCollapsePanel): the panel of a split
// container that collapses.
namespace DevExpress.XtraEditors
{
    public enum SplitCollapsePanel
    {
        None,
        Panel1,
        Panel2
    }
}
