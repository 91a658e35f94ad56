// Stands in for DevExpress (DevExpress.XtraBars.ItemClickEventHandler).
namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
