// Stands in for DevExpress (DevExpress.Utils.AppearanceOptions): which settings of an
// AppearanceObject apply.
namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
    }
}
