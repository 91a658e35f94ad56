// Stands in for DevExpress (DevExpress.XtraBars.BarItemLinkAlignment): which side of a bar an item sits on.
namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment
    {
        Default,
        Left,
        Right,
        Far
    }
}
