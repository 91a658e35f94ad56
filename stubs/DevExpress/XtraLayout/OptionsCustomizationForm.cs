// Stands in for DevExpress (DevExpress.XtraLayout.OptionsCustomizationForm): where the designer kept its customization window.
using System.Drawing;

namespace DevExpress.XtraLayout
{
    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }
}
