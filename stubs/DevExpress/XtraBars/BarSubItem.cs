// Stands in for DevExpress (DevExpress.XtraBars.BarSubItem): a bar item that opens a menu of other
// items; shown as a drop-down button whose menu lists the items added so far.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarSubItem : BarItem
    {
        private readonly List<BarItem> Items = new List<BarItem>();

        public void AddItem(BarItem Item)
        {
            Items.Add(Item);
        }

        protected override ToolStripItem CreateToolStripItem()
        {
            ToolStripDropDownButton button = new ToolStripDropDownButton();
            button.DropDownItems.Add(new ToolStripSeparator());
            button.DropDownOpening += (sender, e) =>
            {
                button.DropDownItems.Clear();
                foreach (BarItem item in Items)
                {
                    button.DropDownItems.Add(item.CreateLink(null, null, false));
                }
            };
            return button;
        }
    }
}
