// Stands in for DevExpress (DevExpress.XtraGrid.GridColumnSummaryItemCollection): the summaries of a column.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    public class GridColumnSummaryItemCollection : Collection<GridSummaryItem>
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
