using System;
using System.Diagnostics;
using System.IO;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    /// <summary>
    /// Watches the service's tray program (SATProcessTray.exe, installed beside the service): when
    /// it is installed and not running, it is started again.
    /// </summary>
    public static class CLS_Tray_BAL
    {
        private const string TrayProgramName = "SATProcessTray";

        public static void VerifyTray()
        {
            string TrayProgram = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TrayProgramName + ".exe");
            if (!File.Exists(TrayProgram) || Process.GetProcessesByName(TrayProgramName).Length > 0)
                return;

            Process.Start(new ProcessStartInfo(TrayProgram) { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false });
            SATProcessCore.Global.Funciones.Log("Bandeja iniciada: " + TrayProgram, EventLogEntryType.Information);
        }
    }
}
