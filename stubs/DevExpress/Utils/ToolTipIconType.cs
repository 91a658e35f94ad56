// Stands in for DevExpress (DevExpress.Utils.ToolTipIconType): the icon of a tool tip.
namespace DevExpress.Utils
{
    public enum ToolTipIconType
    {
        None,
        Information,
        Hand
    }
}
