// Stands in for DevExpress (DevExpress.XtraEditors.Controls.CheckStyles): the look of a check box.
namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles
    {
        Standard,
        Radio,
        Style1,
        Style14,
        SvgCheckBox1,
        Style15,
        UserDefined
    }
}
