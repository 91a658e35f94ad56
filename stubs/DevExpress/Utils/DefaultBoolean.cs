// Stands in for DevExpress (DevExpress.Utils.DefaultBoolean): a three-state option.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
