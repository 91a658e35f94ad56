// Stands in for DevExpress (DevExpress.XtraGrid.GridColumnSummaryItemCollection): the summaries of a column.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    public class GridColumnSummaryItemCollection : Collection<GridSummaryItem>
    {
        private readonly DevExpress.XtraGrid.Columns.GridColumn Column;

        public GridColumnSummaryItemCollection(DevExpress.XtraGrid.Columns.GridColumn Column)
        {
            this.Column = Column;
        }

        protected override void InsertItem(int index, GridSummaryItem item)
        {
            item.Column = Column;
            base.InsertItem(index, item);
        }

        public void AddRange(GridSummaryItem[] Items)
        {
            foreach (GridSummaryItem item in Items)
            {
                Add(item);
            }
        }
    }
}
