// Stands in for DevExpress (DevExpress.XtraGrid.Columns.GridColumnSortInfo): a column a view sorts by, and how.
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn Column, ColumnSortOrder SortOrder)
        {
            this.Column = Column;
            this.SortOrder = SortOrder;
        }

        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }
}
