// Stands in for DevExpress (DevExpress.XtraGrid.Columns.OptionsColumnEditForm): how a column shows in
// the view's edit form, which the stand-in does not offer (cells are edited in place).
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnEditForm
    {
        public bool UseEditorColRowSpan { get; set; } = true;
    }
}
