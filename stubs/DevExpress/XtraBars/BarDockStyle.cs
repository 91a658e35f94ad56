// Stands in for DevExpress (DevExpress.XtraBars.BarDockStyle): the side of the form a bar sits on.
namespace DevExpress.XtraBars
{
    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Standalone
    }
}
