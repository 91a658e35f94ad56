// Stands in for DevExpress (DevExpress.XtraLayout.SimpleLabelItem): a cell of a layout control that
// shows only its Text.
namespace DevExpress.XtraLayout
{
    public class SimpleLabelItem : BaseLayoutItem
    {
    }
}
