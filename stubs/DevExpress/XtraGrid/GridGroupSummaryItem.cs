// Stands in for DevExpress (DevExpress.XtraGrid.GridGroupSummaryItem): a summary of a field's values
// within each group of rows, shown in the group's caption.
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem()
        {
        }

        public GridGroupSummaryItem(SummaryItemType SummaryType, string FieldName, GridColumn ShowInGroupColumnFooter, string DisplayFormat) : base(SummaryType, FieldName, DisplayFormat)
        {
            this.ShowInGroupColumnFooter = ShowInGroupColumnFooter;
        }

        public GridColumn ShowInGroupColumnFooter { get; set; }
    }
}
