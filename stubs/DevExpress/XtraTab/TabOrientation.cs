// Stands in for DevExpress (DevExpress.XtraTab.TabOrientation): whether tab captions run across or down.
namespace DevExpress.XtraTab
{
    public enum TabOrientation
    {
        Default,
        Horizontal,
        Vertical
    }
}
