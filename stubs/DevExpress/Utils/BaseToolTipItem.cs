// Stands in for DevExpress (DevExpress.Utils.BaseToolTipItem): an item of a SuperToolTip.
namespace DevExpress.Utils
{
    public abstract class BaseToolTipItem
    {
        public string Text { get; set; } = "";
        public int LeftIndent { get; set; }
    }
}
