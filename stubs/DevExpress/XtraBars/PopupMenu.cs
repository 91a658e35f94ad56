// Stands in for DevExpress (DevExpress.XtraBars.PopupMenu): a menu of bar items opened at a point
// of the screen; a context menu strip.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu(IContainer Container)
        {
            Container?.Add(this);
        }

        public PopupMenu() : this(null)
        {
        }

        public string Name { get; set; } = "";
        public RibbonControl Ribbon { get; set; }
        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        /// <summary>
        /// Opens the menu with the items as they are now.
        /// </summary>
        public void ShowPopup(Point ScreenLocation)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (BarItem item in ItemLinks)
            {
                menu.Items.Add(item.CreateLink(null, null, false));
            }
            menu.Closed += (sender, e) => menu.BeginInvoke(new MethodInvoker(menu.Dispose));
            menu.Show(ScreenLocation);
        }

        /// <summary>
        /// True between BeginInit and EndInit.
        /// </summary>
        public bool IsInitializing { get; private set; }

        public void BeginInit()
        {
            IsInitializing = true;
        }

        public void EndInit()
        {
            IsInitializing = false;
        }
    }
}
