// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonPageGroupItemLinkCollection): the items a ribbon group shows.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroupItemLinkCollection : Collection<BarItem>
    {
        private readonly RibbonPageGroup Group;

        public RibbonPageGroupItemLinkCollection(RibbonPageGroup Group)
        {
            this.Group = Group;
        }

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            Group.Page?.Ribbon?.Rebuild();
        }
    }
}
