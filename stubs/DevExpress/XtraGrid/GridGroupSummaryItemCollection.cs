// Stands in for DevExpress (DevExpress.XtraGrid.GridGroupSummaryItemCollection): the group summaries of a view.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    public class GridGroupSummaryItemCollection : Collection<GridSummaryItem>
    {
        public void AddRange(GridSummaryItem[] Items)
        {
            foreach (GridSummaryItem item in Items)
            {
                Add(item);
            }
        }
    }
}
