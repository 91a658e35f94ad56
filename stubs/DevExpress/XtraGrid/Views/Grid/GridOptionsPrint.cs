// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsPrint): what a printed or
// exported view includes. The stand-in prints and exports every row with the footer summaries when
// PrintFooter is on.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsPrint
    {
        public bool AutoWidth { get; set; } = true;
        public bool ExpandAllDetails { get; set; }
        public bool ExpandAllGroups { get; set; } = true;
        public bool PrintDetails { get; set; }
        public bool PrintFooter { get; set; } = true;
        public bool PrintPreview { get; set; }
        public bool UsePrintStyles { get; set; } = true;
    }
}
