// Stands in for DevExpress (DevExpress.XtraLayout.Utils.LayoutVisibility): when a layout item shows.
namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility
    {
        Always,
        Never,
        OnlyInCustomization,
        OnlyInRuntime
    }
}
