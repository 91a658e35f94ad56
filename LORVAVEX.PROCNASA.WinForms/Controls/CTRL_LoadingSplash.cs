using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace LORVAVEX.PROCNASA.Controls
{
    /// <summary>
    /// A "please wait" panel laid over a form while a process runs: a caption, a description and,
    /// but for the Texto type, a running bar. It starts hidden; Show puts it over the form's other
    /// controls, placed as the alignment says (centred by default) and kept there when the form
    /// is resized.
    /// </summary>
    public class CTRL_LoadingSplash : UserControl
    {
        public enum eLoadingType
        {
            Regular,
            Texto,
            Normal,
            Loading,
            LoadingOnCenter,
            Marquee,
            ProcessForm,
            ProcessingData,
            HorzReport,
            Gif,
            Dots,
            SplashScreen
        }

        private readonly Label CaptionLabel = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Label DescriptionLabel = new Label { Dock = DockStyle.Top, Height = 36, TextAlign = ContentAlignment.MiddleCenter };
        private readonly ProgressBar Bar = new ProgressBar { Dock = DockStyle.Top, Height = 14, Style = ProgressBarStyle.Marquee };
        private readonly HorzAlignment Alignment;

        public CTRL_LoadingSplash(Form Parent) : this(Parent, eLoadingType.Regular, HorzAlignment.Default)
        {
        }

        public CTRL_LoadingSplash(Form Parent, eLoadingType LoadingType) : this(Parent, LoadingType, HorzAlignment.Default)
        {
        }

        public CTRL_LoadingSplash(Form Parent, eLoadingType LoadingType, HorzAlignment Alignment)
        {
            this.Alignment = Alignment;
            Size = new Size(320, 96);
            Padding = new Padding(8);
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = SystemColors.Window;
            CaptionLabel.Font = new Font(Font, FontStyle.Bold);
            Bar.Visible = LoadingType != eLoadingType.Texto;
            Controls.Add(Bar);
            Controls.Add(DescriptionLabel);
            Controls.Add(CaptionLabel);
            Visible = false;
            Parent.Controls.Add(this);
            Parent.Resize += (sender, e) => Place();
            Place();
        }

        public void SetCaption(string Caption)
        {
            CaptionLabel.Text = Caption;
        }

        public void SetDescription(string Description)
        {
            DescriptionLabel.Text = Description;
        }

        public new void Show()
        {
            Visible = true;
            Refresh();
        }

        public void Show(string Caption, string Description)
        {
            SetCaption(Caption);
            SetDescription(Description);
            Show();
        }

        /// <summary>
        /// Shown (by Show or by Visible), the panel comes over the form's other controls.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Place();
                BringToFront();
            }
        }

        private void Place()
        {
            if (Parent == null)
            {
                return;
            }
            Size area = Parent.ClientSize;
            int left;
            switch (Alignment)
            {
                case HorzAlignment.Near:
                    left = 0;
                    break;
                case HorzAlignment.Far:
                    left = area.Width - Width;
                    break;
                default:
                    left = (area.Width - Width) / 2;
                    break;
            }
            Location = new Point(left, (area.Height - Height) / 2);
        }
    }
}
