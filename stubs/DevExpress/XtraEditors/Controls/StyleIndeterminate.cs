// Stands in for DevExpress (DevExpress.XtraEditors.Controls.StyleIndeterminate): how a check box
// shows a null value.
namespace DevExpress.XtraEditors.Controls
{
    public enum StyleIndeterminate
    {
        Grayed,
        Checked,
        Unchecked,
        Inactive
    }
}
