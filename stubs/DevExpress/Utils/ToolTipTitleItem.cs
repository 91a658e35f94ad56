// Stands in for DevExpress (DevExpress.Utils.ToolTipTitleItem): the title of a SuperToolTip.
namespace DevExpress.Utils
{
    public class ToolTipTitleItem : BaseToolTipItem
    {
    }
}
