// Stands in for DevExpress (DevExpress.XtraGrid.GridSummaryItem): a summary of a column's values.
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }

        /// <summary>
        /// A summary of no kind (None) until one is given, as DevExpress makes it.
        /// </summary>
        public GridSummaryItem()
        {
            SummaryType = SummaryItemType.None;
        }

        /// <summary>
        /// The column whose summary this is.
        /// </summary>
        internal DevExpress.XtraGrid.Columns.GridColumn Column { get; set; }

        /// <summary>
        /// The summary's value over the rows the column's view shows; null when the view does not
        /// show them yet or the item sums nothing.
        /// </summary>
        public object SummaryValue
        {
            get { return (Column?.View as DevExpress.XtraGrid.Views.Grid.GridView)?.SummaryValue(this); }
        }

        public GridSummaryItem(SummaryItemType SummaryType, string FieldName, string DisplayFormat)
        {
            this.SummaryType = SummaryType;
            this.FieldName = FieldName;
            this.DisplayFormat = DisplayFormat;
        }
    }
}
