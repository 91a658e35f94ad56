// Stands in for DevExpress (DevExpress.XtraBars.BarButtonItem): a button of a ribbon; shown as a tool strip button.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        protected override ToolStripItem CreateToolStripItem()
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += (sender, e) => PerformClick();
            return button;
        }
    }
}
