// Stands in for DevExpress (DevExpress.XtraWaitForm.WaitForm): the small window SplashScreenManager
// shows while a process runs; SetCaption and SetDescription change its texts.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : XtraForm
    {
        protected readonly ProgressPanel Panel = new ProgressPanel { Dock = DockStyle.Fill };

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 90);
            Controls.Add(Panel);
        }

        public virtual void SetCaption(string Caption)
        {
            Panel.Caption = Caption;
        }

        public virtual void SetDescription(string Description)
        {
            Panel.Description = Description;
        }
    }
}
