// Stands in for DevExpress (DevExpress.XtraGrid.GridSummaryItem): a summary of a column's values.
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }

        public GridSummaryItem(SummaryItemType SummaryType, string FieldName, string DisplayFormat)
        {
            this.SummaryType = SummaryType;
            this.FieldName = FieldName;
            this.DisplayFormat = DisplayFormat;
        }
    }
}
