// Stands in for DevExpress (DevExpress.XtraBars.BarItem): a command of a ribbon or a status bar. It
// shows as a tool strip item wherever it is linked; clicking it raises ItemClick.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public abstract class BarItem : Component
    {
        private readonly List<ToolStripItem> ShownLinks = new List<ToolStripItem>();
        private string _Caption = "";
        private bool _Enabled = true;
        private BarItemVisibility _Visibility;
        private SuperToolTip _SuperTip;

        public event ItemClickEventHandler ItemClick;

        public int Id { get; set; }
        public string Name { get; set; } = "";
        public BarItemLinkAlignment Alignment { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarItemAppearances ItemInMenuAppearance { get; } = new BarItemAppearances();

        public int LargeImageIndex
        {
            get { return ImageOptions.LargeImageIndex; }
            set { ImageOptions.LargeImageIndex = value; }
        }

        /// <summary>
        /// Shown as the item's tool tip.
        /// </summary>
        public SuperToolTip SuperTip
        {
            get { return _SuperTip; }
            set { _SuperTip = value; UpdateLinks(); }
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value ?? ""; UpdateLinks(); }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; UpdateLinks(); }
        }

        public BarItemVisibility Visibility
        {
            get { return _Visibility; }
            set { _Visibility = value; UpdateLinks(); }
        }

        /// <summary>
        /// Clicks the item: raises ItemClick unless the item is disabled.
        /// </summary>
        public void PerformClick()
        {
            if (Enabled)
            {
                ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        /// <summary>
        /// A tool strip item showing this item, kept up to date with its caption, state and visibility.
        /// </summary>
        internal ToolStripItem CreateLink(ImageCollection Images, ImageCollection LargeImages, bool Large)
        {
            ToolStripItem link = CreateToolStripItem();
            Image image = ImageOptions.Resolve(Images, LargeImages);
            if (image != null)
            {
                link.Image = image;
                link.ImageScaling = Large ? ToolStripItemImageScaling.None : ToolStripItemImageScaling.SizeToFit;
                link.TextImageRelation = Large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
            ShownLinks.Add(link);
            UpdateLink(link);
            return link;
        }

        protected abstract ToolStripItem CreateToolStripItem();

        protected void UpdateLinks()
        {
            ShownLinks.RemoveAll(link => link.IsDisposed);
            foreach (ToolStripItem link in ShownLinks)
            {
                UpdateLink(link);
            }
        }

        protected virtual void UpdateLink(ToolStripItem Link)
        {
            Link.Text = Caption;
            Link.ToolTipText = SuperTip?.ToString() ?? "";
            Link.Enabled = Enabled;
            Link.Visible = Visibility == BarItemVisibility.Always || Visibility == BarItemVisibility.OnlyInRuntime;
        }
    }
}
