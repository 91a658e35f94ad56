// Stands in for DevExpress (DevExpress.XtraVerticalGrid.Rows.EditorRow): a row showing a caption and its value.
namespace DevExpress.XtraVerticalGrid.Rows
{
    public class EditorRow : BaseRow
    {
    }
}
