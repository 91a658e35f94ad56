// Stands in for DevExpress (DevExpress.XtraBars.Bars): the bars of a bar manager.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class BarCollection : Collection<Bar>
    {
        private readonly BarManager Manager;

        internal BarCollection(BarManager Manager)
        {
            this.Manager = Manager;
        }

        public void AddRange(Bar[] Bars)
        {
            foreach (Bar bar in Bars)
            {
                Add(bar);
            }
        }

        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = Manager;
            Manager.Rebuild();
        }
    }
}
