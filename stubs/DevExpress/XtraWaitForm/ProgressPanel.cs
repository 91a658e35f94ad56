// Stands in for DevExpress (DevExpress.XtraWaitForm.ProgressPanel): a caption, a description and a
// running progress bar, telling the user to wait.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : UserControl
    {
        private readonly Label CaptionLabel = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont.FontFamily, 10f, FontStyle.Bold) };
        private readonly Label DescriptionLabel = new Label { Dock = DockStyle.Top, Height = 34 };
        private readonly ProgressBar Bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 14 };

        public ProgressPanel()
        {
            Controls.Add(Bar);
            Controls.Add(DescriptionLabel);
            Controls.Add(CaptionLabel);
            Padding = new Padding(10);
        }

        public string Caption
        {
            get { return CaptionLabel.Text; }
            set { CaptionLabel.Text = value; }
        }

        public string Description
        {
            get { return DescriptionLabel.Text; }
            set { DescriptionLabel.Text = value; }
        }
    }
}
