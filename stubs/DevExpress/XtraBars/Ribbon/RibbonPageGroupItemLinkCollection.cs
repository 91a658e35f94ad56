// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonPageGroupItemLinkCollection): the items a ribbon group shows.
using System.Collections.Generic;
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

        /// <summary>
        /// The items that begin a group of their own (a separator shows before them).
        /// </summary>
        internal HashSet<BarItem> BeginGroups { get; } = new HashSet<BarItem>();

        public void Add(BarItem Item, bool BeginGroup)
        {
            if (BeginGroup)
            {
                BeginGroups.Add(Item);
            }
            Add(Item);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            Group.Page?.Ribbon?.Rebuild();
        }
    }
}
