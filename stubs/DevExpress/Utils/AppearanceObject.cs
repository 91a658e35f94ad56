// Stands in for DevExpress (DevExpress.Utils.AppearanceObject): font and colour of a caption.
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Font Font { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        /// <summary>
        /// Puts the settings in use on a control that shows the caption.
        /// </summary>
        public void ApplyTo(System.Windows.Forms.Control Target)
        {
            Font font = Options.UseFont && Font != null ? Font : Target.Font;
            if (Options.UseFont || FontStyleDelta != FontStyle.Regular)
            {
                Target.Font = new Font(font, font.Style | FontStyleDelta);
            }
            if (Options.UseForeColor)
            {
                Target.ForeColor = ForeColor;
            }
        }
    }
}
