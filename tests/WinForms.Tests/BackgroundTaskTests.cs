/*
 * Checks that a background callback delivers what a worker fires on the screen's thread and in the
 * order fired, and that the DevExpress wait form accepts caption and description changes from a
 * worker while the screen's thread is blocked waiting for it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using Xunit;

namespace WinForms.Tests
{
    public class BackgroundTaskTests
    {
        /// <summary>
        /// What a background process fires reaches the handler on the screen's thread, in the
        /// order fired, so the handler can touch the screen's controls.
        /// </summary>
        [Fact]
        public void ResponsesReachTheScreenThreadInOrder()
        {
            // Saved so the finally block can put it back; otherwise later tests on this thread
            // would keep posting through a Windows Forms context.
            SynchronizationContext previous = SynchronizationContext.Current;
            using (Form screen = new Form())
            {
                screen.Show();
                // Installed on the test's own thread, so anything posted through this context runs
                // here when messages are pumped.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                try
                {
                    CLS_BackgroundCallBack callBack = new CLS_BackgroundCallBack();
                    List<string> steps = new List<string>();
                    int screenThread = Thread.CurrentThread.ManagedThreadId;
                    // Each handler call ANDs in its own check, so a single call on another thread
                    // leaves this false.
                    bool onScreenThread = true;
                    callBack.GralCallBack += (sender, e) =>
                    {
                        onScreenThread &= Thread.CurrentThread.ManagedThreadId == screenThread;
                        steps.Add(e.Response.StepCustom);
                    };

                    callBack.RunMethod(new Thread(() =>
                    {
                        callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "START" });
                        callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "NEWROW" });
                        callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                    }));
                    // Pumping messages lets the posted handler calls run while the worker is still
                    // alive; the loop ends once the worker thread finishes.
                    while (callBack.ThreadToRun.IsAlive)
                    {
                        Application.DoEvents();
                    }

                    Assert.Equal(new[] { "START", "NEWROW", "FINISHED" }, steps);
                    Assert.True(onScreenThread);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }
        }

        /// <summary>
        /// The wait form takes new texts from a worker while the screen's thread waits for that
        /// worker (the XML export waits on its task), and closes when its manager is disposed.
        /// </summary>
        [Fact]
        public void WaitFormTakesTextsWhileTheScreenThreadWaits()
        {
            SplashScreenManager.ShowForm(new Form(), typeof(WaitForm1), true, true, false);
            Assert.True(SplashScreenManager.Default.IsSplashFormVisible);

            // Wait returns false if the worker's two setter calls have not returned within ten
            // seconds while this thread sits blocked in Wait.
            Assert.True(Task.Run(() =>
            {
                SplashScreenManager.Default.SetWaitFormCaption("EXPORTANDO");
                SplashScreenManager.Default.SetWaitFormDescription("1/2: A-1");
            }).Wait(10000));

            // Kept in a local because Default is null once the manager is disposed, as the last
            // assertion checks.
            SplashScreenManager manager = SplashScreenManager.Default;
            manager.Dispose();
            Assert.False(manager.IsSplashFormVisible);
            Assert.Null(SplashScreenManager.Default);
        }
    }
}
