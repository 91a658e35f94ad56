// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonItemStyles): the sizes a ribbon item may show in.
namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonItemStyles
    {
        Default,
        Large,
        SmallWithText,
        SmallWithoutText,
        All
    }
}
