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
            // At the screen's corner, not under the pointer: Mono's X11 driver keeps one hover timer for
            // all threads, and a form of SplashScreenManager's own thread that opens or closes under the
            // pointer has both threads handle the crossing at once ("Key cannot be null").
            StartPosition = FormStartPosition.Manual;
            Location = Point.Empty;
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
