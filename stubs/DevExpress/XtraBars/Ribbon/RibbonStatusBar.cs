// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonStatusBar): the status bar under a
// ribbon form, showing the items linked to it.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonStatusBar : StatusStrip
    {
        /// <summary>
        /// Shows the item at the end of the bar.
        /// </summary>
        public void AddLink(BarItem Item)
        {
            ToolStripItem link = Item.CreateLink(null, null, false);
            if (Item.Alignment == BarItemLinkAlignment.Right)
            {
                link.Alignment = ToolStripItemAlignment.Right;
            }
            Items.Add(link);
        }
    }
}
