// Stands in for DevExpress (DevExpress.XtraGrid.GridColumnSummaryItem): a summary shown under a column.
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
    public class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem()
        {
        }

        public GridColumnSummaryItem(SummaryItemType SummaryType, string FieldName, string DisplayFormat) : base(SummaryType, FieldName, DisplayFormat)
        {
        }
    }
}
