// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotGridOptionsDataField): the width of the
// data field headers; the stand-in sizes its columns to their contents.
namespace DevExpress.XtraPivotGrid
{
    public class PivotGridOptionsDataField
    {
        public int RowHeaderWidth { get; set; }
    }
}
