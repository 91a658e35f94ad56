using System;
using System.Threading;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    /// <summary>
    /// Runs a long process on its own thread and hands what it reports (FireEvent) to GralCallBack
    /// on the thread that created the callback, so a screen can update its controls from the
    /// handler. Created where there is no synchronization context (a service, a test), the handler
    /// runs on the reporting thread.
    /// </summary>
    public class CLS_BackgroundCallBack
    {
        private readonly SynchronizationContext Context;

        public event EventHandler<CLS_BackgroundResponse> GralCallBack;

        /// <summary>
        /// The thread of the last RunMethod.
        /// </summary>
        public Thread ThreadToRun { get; private set; }

        public CLS_BackgroundCallBack()
        {
            Context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Starts the process as a background thread, so an open process does not keep the
        /// program alive once its screens are closed.
        /// </summary>
        public void RunMethod(Thread Thread)
        {
            ThreadToRun = Thread;
            ThreadToRun.IsBackground = true;
            ThreadToRun.Start();
        }

        /// <summary>
        /// Stops the running process, if any.
        /// </summary>
        public void CancelTask()
        {
            if (ThreadToRun != null && ThreadToRun.IsAlive)
            {
                ThreadToRun.Abort();
            }
        }

        /// <summary>
        /// Hands the response to GralCallBack and waits until the handler is done, so responses
        /// arrive in the order they were fired.
        /// </summary>
        public void FireEvent(CLS_BackgroundResponseInfo Response)
        {
            EventHandler<CLS_BackgroundResponse> handler = GralCallBack;
            if (handler == null)
            {
                return;
            }
            CLS_BackgroundResponse args = new CLS_BackgroundResponse(Response);
            if (Context == null || Context == SynchronizationContext.Current)
            {
                handler(this, args);
            }
            else
            {
                Context.Send(state => handler(this, args), null);
            }
        }
    }
}
