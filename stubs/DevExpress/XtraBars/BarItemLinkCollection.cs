// Stands in for DevExpress (DevExpress.XtraBars.BarItemLinkCollection): the items a bar or a popup
// menu shows, in order.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class BarItemLinkCollection : Collection<BarItem>
    {
        public void AddRange(BarItem[] Items)
        {
            foreach (BarItem item in Items)
            {
                Add(item);
            }
        }
    }
}
