using System.Diagnostics;
using System.ServiceProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.Global;
using SATProcessCore.Properties;

namespace SATProcessCore_Host
{
    /// <summary>
    /// The Windows service "Centro de Descargas": on start it loads the service settings and signs
    /// the service user in (CLS_Initializer_BAL), then starts the monitor of SAT requests with it;
    /// on stop it stops the monitor and lets go of what it started.
    /// </summary>
    public class SATProcessCore_Host : ServiceBase
    {
        private CLS_Initializer_BAL Initializer;
        private CLS_MonitorSolicitudesSat_BAL Monitor;

        public SATProcessCore_Host()
        {
            ServiceName = Resources.ProgramName;
        }

        protected override void OnStart(string[] args)
        {
            Initializer = new CLS_Initializer_BAL(Resources.ConfigMonitorSatFileName) { SERVICE_DEFAULT_NAME = ServiceName };
            Initializer.OnSATProcessPortChange += Initializer_OnSATProcessPortChange;
            Initializer.Verify();
            Monitor = new CLS_MonitorSolicitudesSat_BAL { Initializer = Initializer };
            Monitor.Start();
        }

        protected override void OnStop()
        {
            if (Monitor != null)
            {
                Monitor.Stop();
                Monitor = null;
            }
            if (Initializer != null)
            {
                Initializer.OnSATProcessPortChange -= Initializer_OnSATProcessPortChange;
                Initializer = null;
            }
            Funciones.Log("Detiene servicio de SATProcess", EventLogEntryType.Information);
        }

        /// <summary>
        /// The settings file names the port the service answers the satellites on.
        /// </summary>
        private void Initializer_OnSATProcessPortChange(object sender, int Port)
        {
            Funciones.Log("Puerto del servicio: " + Port, EventLogEntryType.Information);
        }
    }
}
