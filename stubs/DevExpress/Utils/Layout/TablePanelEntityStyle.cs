// Stands in for DevExpress (DevExpress.Utils.Layout.TablePanelEntityStyle): how a table panel's
// column or row is sized.
namespace DevExpress.Utils.Layout
{
    public enum TablePanelEntityStyle
    {
        AutoSize,
        Absolute,
        Relative
    }
}
