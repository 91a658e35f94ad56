// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotGridOptionsView): the indent of nested row
// values; the stand-in shows each row field in a column of its own.
namespace DevExpress.XtraPivotGrid
{
    public class PivotGridOptionsView
    {
        public int RowTreeOffset { get; set; }
        public int RowTreeWidth { get; set; }
    }
}
