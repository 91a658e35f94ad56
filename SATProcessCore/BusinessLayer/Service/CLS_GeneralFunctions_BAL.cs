using System;
using System.ServiceProcess;

namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// What the programs around the service ask about it.
    /// </summary>
    public static class CLS_GeneralFunctions_BAL
    {
        /// <summary>
        /// Whether the service (named as the program, resource ProgramName) is running on this
        /// machine; an error when it is not installed.
        /// </summary>
        public static bool IsServiceRunning()
        {
            using (ServiceController service = new ServiceController(Properties.Resources.ProgramName))
            {
                return service.Status == ServiceControllerStatus.Running;
            }
        }
    }
}
