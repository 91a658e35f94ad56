// Stands in for DevExpress (DevExpress.XtraEditors.Controls.ButtonPredefines): the kind of an editor button.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Ellipsis,
        Combo,
        DropDown,
        Close,
        Delete,
        Search
    }
}
