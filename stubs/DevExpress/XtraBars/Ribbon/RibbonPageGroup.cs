// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonPageGroup): a captioned group of items on a ribbon page.
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup()
        {
            ItemLinks = new RibbonPageGroupItemLinkCollection(this);
        }

        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public RibbonPageGroupItemLinkCollection ItemLinks { get; private set; }

        private bool _Visible = true;
        private bool _Enabled = true;

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; Page?.Ribbon?.Rebuild(); }
        }

        /// <summary>
        /// A disabled group shows its items disabled.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; Page?.Ribbon?.Rebuild(); }
        }

        /// <summary>
        /// The page that shows the group.
        /// </summary>
        public RibbonPage Page { get; internal set; }
    }
}
