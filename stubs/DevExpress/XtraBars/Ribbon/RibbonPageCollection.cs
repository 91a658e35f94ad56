// Stands in for DevExpress (DevExpress.XtraBars.Ribbon.RibbonPageCollection): the pages of a ribbon.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl Ribbon;

        public RibbonPageCollection(RibbonControl Ribbon)
        {
            this.Ribbon = Ribbon;
        }

        public void AddRange(RibbonPage[] Pages)
        {
            foreach (RibbonPage page in Pages)
            {
                Add(page);
            }
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            item.Ribbon = Ribbon;
            base.InsertItem(index, item);
            Ribbon.Rebuild();
        }
    }
}
