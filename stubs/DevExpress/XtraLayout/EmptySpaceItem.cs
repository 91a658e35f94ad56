// Stands in for DevExpress (DevExpress.XtraLayout.EmptySpaceItem): an empty cell of a layout control.
namespace DevExpress.XtraLayout
{
    public class EmptySpaceItem : BaseLayoutItem
    {
    }
}
