// Stands in for DevExpress (DevExpress.XtraVerticalGrid.LayoutViewStyle): how a vertical grid lays
// out its rows; the stand-in shows one caption and value a line.
namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle
    {
        SingleRecordView,
        MultiRecordView,
        BandsView
    }
}
