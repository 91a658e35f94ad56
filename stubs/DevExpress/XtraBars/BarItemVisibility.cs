// Stands in for DevExpress (DevExpress.XtraBars.BarItemVisibility): when a bar item shows.
namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }
}
