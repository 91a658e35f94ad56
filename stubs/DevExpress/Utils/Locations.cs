// Stands in for DevExpress (DevExpress.Utils.Locations): where a caption stands beside its control.
namespace DevExpress.Utils
{
    public enum Locations
    {
        Default,
        Left,
        Top,
        Right,
        Bottom
    }
}
