// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonControl): the ribbon of a form; each
// page shows as a tab with a tool strip of its groups' items (a button per item, the group's
// caption after them); clicking a button raises the item's ItemClick.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : UserControl, ISupportInitialize
    {
        private readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        private int InitCount;

        public RibbonControl()
        {
            Items = new BarItemCollection();
            Pages = new RibbonPageCollection(this);
            Dock = DockStyle.Top;
            Height = 100;
            Controls.Add(Tabs);
        }

        public BarItemCollection Items { get; private set; }
        public RibbonPageCollection Pages { get; private set; }
        public BarItemImageOptions ApplicationButtonImageOptions { get; } = new BarItemImageOptions();
        public BarButtonItem ExpandCollapseItem { get; } = new BarButtonItem();
        public BarEditItem SearchEditItem { get; } = new BarEditItem();
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public int MaxItemId { get; set; }

        /// <summary>
        /// The small images the items pick by ImageIndex (an ImageCollection).
        /// </summary>
        public object Images { get; set; }

        /// <summary>
        /// The large images the items pick by LargeImageIndex (an ImageCollection).
        /// </summary>
        public object LargeImages { get; set; }

        private RibbonPage SelectedPage
        {
            get { return Tabs.SelectedIndex < 0 ? null : Pages[Tabs.SelectedIndex]; }
            set
            {
                int index = Pages.IndexOf(value);
                if (index >= 0 && index < Tabs.TabCount)
                {
                    Tabs.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Opens the popup menu when the control is right-clicked.
        /// </summary>
        public void SetPopupContextMenu(Control Target, PopupMenu Menu)
        {
            Target.MouseUp += (sender, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    Menu.ShowPopup(Target.PointToScreen(e.Location));
                }
            };
        }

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
        /// Shows the pages, groups and items as they are now.
        /// </summary>
        internal void Rebuild()
        {
            if (InitCount > 0)
            {
                return;
            }
            RibbonPage selected = SelectedPage;
            foreach (TabPage tab in Tabs.TabPages)
            {
                tab.Dispose();
            }
            Tabs.TabPages.Clear();
            foreach (RibbonPage page in Pages)
            {
                if (!page.Visible)
                {
                    continue;
                }
                TabPage tab = new TabPage(page.Text);
                ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32) };
                foreach (RibbonPageGroup group in page.Groups)
                {
                    if (!group.Visible)
                    {
                        continue;
                    }
                    if (strip.Items.Count > 0)
                    {
                        strip.Items.Add(new ToolStripSeparator());
                    }
                    foreach (BarItem item in group.ItemLinks)
                    {
                        if (group.ItemLinks.BeginGroups.Contains(item) && strip.Items.Count > 0)
                        {
                            strip.Items.Add(new ToolStripSeparator());
                        }
                        ToolStripItem link = item.CreateLink(Images as ImageCollection, LargeImages as ImageCollection, true);
                        link.Enabled = link.Enabled && group.Enabled;
                        strip.Items.Add(link);
                    }
                    strip.Items.Add(new ToolStripLabel(group.Text) { ForeColor = SystemColors.GrayText });
                }
                tab.Controls.Add(strip);
                Tabs.TabPages.Add(tab);
            }
            if (selected != null)
            {
                SelectedPage = selected;
            }
        }
    }
}
