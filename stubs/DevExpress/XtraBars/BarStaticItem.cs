// Stands in for DevExpress (DevExpress.XtraBars.BarStaticItem): a text of a status bar.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarStaticItem : BarItem
    {
        protected override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripStatusLabel();
        }
    }
}
