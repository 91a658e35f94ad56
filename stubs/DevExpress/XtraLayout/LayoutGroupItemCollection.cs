// Stands in for DevExpress (DevExpress.XtraLayout.LayoutGroupItemCollection): the items of a layout group.
using System.Collections.ObjectModel;

namespace DevExpress.XtraLayout
{
    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup Group;

        public LayoutGroupItemCollection(LayoutControlGroup Group)
        {
            this.Group = Group;
        }

        public void AddRange(BaseLayoutItem[] Items)
        {
            foreach (BaseLayoutItem item in Items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Parent = Group;
            base.InsertItem(index, item);
        }
    }
}
