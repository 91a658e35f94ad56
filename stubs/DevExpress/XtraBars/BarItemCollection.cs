// Stands in for DevExpress (DevExpress.XtraBars.BarItems): the items a ribbon owns.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class BarItemCollection : Collection<BarItem>
    {
        public void AddRange(BarItem[] Items)
        {
            foreach (BarItem item in Items)
            {
                if (!Contains(item))
                {
                    Add(item);
                }
            }
        }
    }
}
