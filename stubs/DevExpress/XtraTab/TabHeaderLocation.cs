// Stands in for DevExpress (DevExpress.XtraTab.TabHeaderLocation): the side a tab control shows its tabs on.
namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
