// Stands in for DevExpress (DevExpress.Utils.AppearanceObject): font and colour of a caption.
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Font Font { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }

        /// <summary>
        /// The second colour of a gradient; the stand-in fills with BackColor.
        /// </summary>
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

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
            if (Options.UseBackColor)
            {
                Target.BackColor = BackColor;
            }
            System.Windows.Forms.Label label = Target as System.Windows.Forms.Label;
            if (label != null && Options.UseTextOptions)
            {
                label.TextAlign = TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : TextOptions.HAlignment == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            }
        }
    }
}
