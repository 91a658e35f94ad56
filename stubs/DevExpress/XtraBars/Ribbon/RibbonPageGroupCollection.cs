// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonPageGroupCollection): the groups of a ribbon page.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage Page;

        public RibbonPageGroupCollection(RibbonPage Page)
        {
            this.Page = Page;
        }

        public void AddRange(RibbonPageGroup[] Groups)
        {
            foreach (RibbonPageGroup group in Groups)
            {
                Add(group);
            }
        }

        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            item.Page = Page;
            base.InsertItem(index, item);
            Page.Ribbon?.Rebuild();
        }
    }
}
