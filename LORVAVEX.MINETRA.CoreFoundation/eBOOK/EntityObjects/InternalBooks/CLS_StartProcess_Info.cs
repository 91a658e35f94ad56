using System;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks
{
    /// <summary>
    /// The start of a process whose result is notified (CLS_Notifications_BAL.StartProcess):
    /// when, where and by whom it ran.
    /// </summary>
    public class CLS_StartProcess_Info
    {
        public Guid ProcessId { get; set; } = Guid.NewGuid();
        public DateTime StartDate { get; set; } = DateTime.Now;
        public string MachineName { get; set; } = Environment.MachineName;
        public string UserName { get; set; } = Environment.UserName;
    }
}
