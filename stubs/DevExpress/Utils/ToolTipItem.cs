// Stands in for DevExpress (DevExpress.Utils.ToolTipItem): a text of a SuperToolTip.
namespace DevExpress.Utils
{
    public class ToolTipItem : BaseToolTipItem
    {
    }
}
