// Stands in for DevExpress (DevExpress.XtraLayout.ItemDragDropMode): whether the user may drag a
// layout item; the stand-in offers no dragging.
namespace DevExpress.XtraLayout
{
    public enum ItemDragDropMode
    {
        Default,
        Disable,
        Allow
    }
}
