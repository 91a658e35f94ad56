// Stands in for DevExpress (DevExpress.XtraTab.XtraTabPage): a page of a tab control; its Tooltip
// (after its TooltipTitle) shows as the tab's tool tip.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        private string _Tooltip = "";
        private string _TooltipTitle = "";

        public XtraTabPageImageOptions ImageOptions { get; } = new XtraTabPageImageOptions();
        public ToolTipIconType TooltipIconType { get; set; }

        public string Tooltip
        {
            get { return _Tooltip; }
            set { _Tooltip = value ?? ""; ShowToolTip(); }
        }

        public string TooltipTitle
        {
            get { return _TooltipTitle; }
            set { _TooltipTitle = value ?? ""; ShowToolTip(); }
        }

        private void ShowToolTip()
        {
            ToolTipText = (TooltipTitle.Length > 0 && Tooltip.Length > 0 ? TooltipTitle + "\n" : TooltipTitle) + Tooltip;
        }
    }
}
