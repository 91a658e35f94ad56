// Stands in for DevExpress (DevExpress.XtraLayout.BaseLayoutItemCustomizationOptions): whether the
// user may drag a layout item or drop one on it; the stand-in offers no dragging.
namespace DevExpress.XtraLayout
{
    public class BaseLayoutItemCustomizationOptions
    {
        public ItemDragDropMode AllowDrag { get; set; }
        public ItemDragDropMode AllowDrop { get; set; }
    }
}
