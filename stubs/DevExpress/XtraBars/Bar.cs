// Stands in for DevExpress (DevExpress.XtraBars.Bar): a tool bar of a bar manager; shown as a tool
// strip of its items on the side of the form its DockStyle names.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public class Bar : Component
    {
        public Bar()
        {
        }

        public Bar(BarManager Manager, string BarName)
        {
            this.BarName = BarName;
            this.Text = BarName;
            Manager?.Bars.Add(this);
        }

        public string BarName { get; set; } = "";
        public string Text { get; set; } = "";
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        /// <summary>
        /// The bar manager that shows the bar.
        /// </summary>
        public BarManager Manager { get; internal set; }

        public void AddItem(BarItem Item)
        {
            ItemLinks.Add(Item);
        }
    }
}
