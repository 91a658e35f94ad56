// Stands in for DevExpress (DevExpress.XtraEditors.Controls.TextEditStyles): whether the text box of
// a button editor can be typed in (DisableTextEditor: pick only) or is hidden.
namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }
}
