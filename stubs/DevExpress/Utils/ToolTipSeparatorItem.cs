// Stands in for DevExpress (DevExpress.Utils.ToolTipSeparatorItem): a separator line of a
// SuperToolTip (an empty line in the plain tool tip).
namespace DevExpress.Utils
{
    public class ToolTipSeparatorItem : BaseToolTipItem
    {
    }
}
