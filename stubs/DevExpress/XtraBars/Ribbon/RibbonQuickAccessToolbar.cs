// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbar): the quick access bar of a ribbon.
namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
    }
}
