// Stands in for DevExpress (DevExpress.XtraEditors.ProgressBarControl): shows its value (between
// Properties.Minimum and Maximum) on a ProgressBar, with the percentage as its title when
// Properties.ShowTitle is on.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : BaseEdit
    {
        private readonly ProgressBar Bar = new ProgressBar();
        private readonly Label Title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BackColor = Color.Transparent };

        public ProgressBarControl() : base(new RepositoryItemProgressBar())
        {
            Host(Bar);
            Controls.Add(Title);
            Title.BringToFront();
            base.EditValue = 0;
        }

        public RepositoryItemProgressBar Properties
        {
            get { return (RepositoryItemProgressBar)PropertiesBase; }
        }

        public int Position
        {
            get { return Convert.ToInt32(EditValue ?? 0); }
            set { EditValue = value; }
        }

        protected override void ShowValue(object Value)
        {
            ApplyProperties();
        }

        public override void ApplyProperties()
        {
            Bar.Minimum = Properties.Minimum;
            Bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            int position = Math.Min(Bar.Maximum, Math.Max(Bar.Minimum, Position));
            Bar.Value = position;
            int range = Bar.Maximum - Bar.Minimum;
            Title.Text = range == 0 ? "" : string.Format("{0}%", (position - Bar.Minimum) * 100 / range);
            Title.Visible = Properties.ShowTitle;
        }
    }
}
