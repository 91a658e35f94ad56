using System;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// What a process loaded by a host (ServerZero) uses to report its progress back to it.
    /// </summary>
    public class CLS_AssemblyManager
    {
        /// <summary>
        /// One progress report: a caption, a description and a percentage.
        /// </summary>
        public class FeedBackInfo
        {
            public string Caption { get; set; }
            public string Description { get; set; }
            public int Progress { get; set; }
        }

        /// <summary>
        /// The channel the host hands to a process: each report sent is raised to the host's
        /// handler.
        /// </summary>
        public class FeedBack
        {
            public event EventHandler<FeedBackInfo> OnFeedBack;

            public void SendFeedBack(FeedBackInfo Info)
            {
                OnFeedBack?.Invoke(this, Info);
            }
        }
    }
}
