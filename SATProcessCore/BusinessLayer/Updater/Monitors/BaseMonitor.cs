using System;
using System.Threading;
using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.BusinessLayer.Updater.Monitors
{
    /// <summary>
    /// A check the service repeats on a timer: Start runs Process at once, and each Process ends by
    /// calling the base one, which schedules the next run after Interval unless the monitor has
    /// gone into update mode.
    /// </summary>
    public abstract class BaseMonitor
    {
        private Timer CheckTimer;

        public ProcessStatus MonitorStatus { get; protected set; } = ProcessStatus.STOPED;

        public TimeSpan Interval { get; set; } = TimeSpan.FromMinutes(1);

        public void Start()
        {
            Stop();
            CheckTimer = new Timer(x => Process(), null, TimeSpan.Zero, Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            Timer timer = CheckTimer;
            CheckTimer = null;
            timer?.Dispose();
        }

        protected virtual void Process()
        {
            if (MonitorStatus != ProcessStatus.UPDATE)
            {
                CheckTimer?.Change(Interval, Timeout.InfiniteTimeSpan);
            }
        }
    }
}
