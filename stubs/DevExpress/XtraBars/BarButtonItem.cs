// Stands in for DevExpress (DevExpress.XtraBars.BarButtonItem): a button of a ribbon; shown as a tool strip button.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        /// <summary>
        /// A button with a caption, added to the bar manager's items.
        /// </summary>
        public BarButtonItem(BarManager Manager, string Caption)
        {
            this.Caption = Caption;
            Manager?.Items.Add(this);
        }

        protected override ToolStripItem CreateToolStripItem()
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += (sender, e) => PerformClick();
            return button;
        }
    }
}
