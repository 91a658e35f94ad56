// Stands in for DevExpress (DevExpress.XtraLayout.SplitterItem): a splitter between cells of a
// layout control; the stand-in keeps the cells at the sizes the designer gave them.
namespace DevExpress.XtraLayout
{
    public class SplitterItem : BaseLayoutItem
    {
    }
}
