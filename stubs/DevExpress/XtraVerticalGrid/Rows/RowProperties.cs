// Stands in for DevExpress (DevExpress.XtraVerticalGrid.Rows.RowProperties): the caption and value a
// row of a vertical grid shows.
namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        public string Caption { get; set; } = "";
        public object Value { get; set; }
    }
}
