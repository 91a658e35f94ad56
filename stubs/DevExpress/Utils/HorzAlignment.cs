// Stands in for DevExpress (DevExpress.Utils.HorzAlignment): horizontal alignment of a text or a panel.
namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }
}
