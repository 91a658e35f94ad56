// Stands in for DevExpress (DevExpress.XtraSplashScreen.SplashScreenManager): shows a wait form on
// a thread of its own, so it stays painted while the program's thread works, and passes it new
// captions and descriptions from any thread.
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager : Component
    {
        private readonly Type FormType;
        private WaitForm ShownForm;
        private Thread FormThread;

        /// <summary>
        /// The manager of the wait form ShowForm opened last.
        /// </summary>
        public static SplashScreenManager Default { get; private set; }

        public SplashScreenManager(Form ParentForm, Type SplashFormType, bool UseFadeIn, bool UseFadeOut)
        {
            FormType = SplashFormType != null && typeof(WaitForm).IsAssignableFrom(SplashFormType) ? SplashFormType : typeof(WaitForm);
        }

        public SplashScreenManager(Type SplashFormType, SplashFormStartPosition StartPosition) : this(null, SplashFormType, false, false)
        {
        }

        public SplashScreenManager(Type SplashFormType, SplashFormStartPosition StartPosition, System.Drawing.Point Location, SplashFormProperties Properties, ParentFormState ParentState) : this(null, SplashFormType, false, false)
        {
        }

        /// <summary>
        /// Closes the wait form ShowForm opened.
        /// </summary>
        public static void CloseForm()
        {
            Default?.CloseWaitForm();
        }

        /// <summary>
        /// Milliseconds the wait form stays after it is closed.
        /// </summary>
        public int ClosingDelay { get; set; }

        public bool IsSplashFormVisible
        {
            get { return ShownForm != null && FormThread != null && FormThread.IsAlive; }
        }

        /// <summary>
        /// Opens a wait form of the type given and makes its manager the Default one.
        /// </summary>
        public static void ShowForm(Form ParentForm, Type SplashFormType, bool UseFadeIn, bool UseFadeOut, bool ThrowExceptionIfAlreadyOpened)
        {
            if (Default != null && Default.IsSplashFormVisible)
            {
                if (ThrowExceptionIfAlreadyOpened)
                {
                    throw new InvalidOperationException("The splash form has already been opened.");
                }
                return;
            }
            Default = new SplashScreenManager(ParentForm, SplashFormType, UseFadeIn, UseFadeOut);
            Default.ShowWaitForm();
        }

        public void ShowWaitForm()
        {
            if (IsSplashFormVisible)
            {
                return;
            }
            ManualResetEvent shown = new ManualResetEvent(false);
            FormThread = new Thread(() =>
            {
                ShownForm = (WaitForm)Activator.CreateInstance(FormType);
                ShownForm.Shown += (sender, e) => shown.Set();
                Application.Run(ShownForm);
            });
            FormThread.IsBackground = true;
            FormThread.SetApartmentState(ApartmentState.STA);
            FormThread.Start();
            shown.WaitOne();
        }

        public void SetWaitFormCaption(string Caption)
        {
            Post(form => form.SetCaption(Caption));
        }

        public void SetWaitFormDescription(string Description)
        {
            Post(form => form.SetDescription(Description));
        }

        public void CloseWaitForm()
        {
            if (!IsSplashFormVisible)
            {
                return;
            }
            int delay = ClosingDelay;
            Post(form =>
            {
                Thread.Sleep(delay);
                form.Close();
            });
            FormThread.Join();
            ShownForm = null;
        }

        private void Post(Action<WaitForm> Action)
        {
            WaitForm form = ShownForm;
            if (form != null && IsSplashFormVisible)
            {
                form.BeginInvoke(Action, form);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseWaitForm();
                if (Default == this)
                {
                    Default = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
