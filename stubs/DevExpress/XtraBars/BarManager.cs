// Stands in for DevExpress (DevExpress.XtraBars.BarManager): the tool bars of a form (Form). Each
// bar shows as a tool strip of its items, in the dock control of its side (or on the form);
// clicking an item raises its ItemClick.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize
    {
        private readonly List<ToolStrip> Strips = new List<ToolStrip>();
        private int InitCount;

        public BarManager(IContainer Container)
        {
            Container?.Add(this);
            Bars = new BarCollection(this);
        }

        public BarManager() : this(null)
        {
        }

        public Control Form { get; set; }
        public BarCollection Bars { get; private set; }
        public BarItemCollection Items { get; } = new BarItemCollection();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit()
        {
            InitCount++;
        }

        public void EndInit()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
            Rebuild();
        }

        /// <summary>
        /// Shows the bars and their items as they are now.
        /// </summary>
        internal void Rebuild()
        {
            if (InitCount > 0 || Form == null)
            {
                return;
            }
            foreach (ToolStrip strip in Strips)
            {
                strip.Parent?.Controls.Remove(strip);
                strip.Dispose();
            }
            Strips.Clear();
            foreach (Bar bar in Bars)
            {
                ToolStrip strip = bar.DockStyle == BarDockStyle.Bottom ? new StatusStrip() : new ToolStrip();
                strip.Dock = DockOf(bar.DockStyle);
                foreach (BarItem item in bar.ItemLinks)
                {
                    // Images that are not an ImageCollection, such as an ImageList, show no image
                    // here; DevExpress also accepts an ImageList.
                    strip.Items.Add(item.CreateLink(Images as ImageCollection, LargeImages as ImageCollection, item is BarLargeButtonItem));
                }
                BarDockControl dock = DockControls.FirstOrDefault(control => control.Dock == strip.Dock);
                (dock ?? Form).Controls.Add(strip);
                Strips.Add(strip);
            }
        }

        private static DockStyle DockOf(BarDockStyle Style)
        {
            switch (Style)
            {
                case BarDockStyle.Left:
                    return DockStyle.Left;
                case BarDockStyle.Right:
                    return DockStyle.Right;
                case BarDockStyle.Bottom:
                    return DockStyle.Bottom;
                default:
                    return DockStyle.Top;
            }
        }
    }
}
