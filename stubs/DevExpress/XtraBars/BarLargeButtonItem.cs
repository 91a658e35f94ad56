// Stands in for DevExpress (DevExpress.XtraBars.BarLargeButtonItem): a button of a bar shown with
// its large image over its caption.
namespace DevExpress.XtraBars
{
    public class BarLargeButtonItem : BarButtonItem
    {
    }
}
