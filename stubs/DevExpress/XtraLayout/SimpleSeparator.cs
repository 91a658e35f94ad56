// Stands in for DevExpress (DevExpress.XtraLayout.SimpleSeparator): a line between cells of a layout control.
namespace DevExpress.XtraLayout
{
    public class SimpleSeparator : BaseLayoutItem
    {
    }
}
