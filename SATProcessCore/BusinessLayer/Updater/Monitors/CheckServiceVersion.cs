/*
 * Checks this service's own entry in an installations list loaded for the current license serial:
 * the installation whose folder equals the service's install path, then the module named
 * "SATProcess" whose files path equals that same path. Process only reads the entry, and when the
 * module is flagged UPDATE it sets both the service-wide status and this monitor's status to
 * UPDATE. PrepareForUpdate repeats the lookup but writes, setting the module to STOPED and saving
 * the list back. The two methods share no fields and are linked only through CLS_ServiceSettings,
 * MonitorStatus and the installations store. Each step is logged to "UpdateProcessLog".
 */
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.BusinessLayer.Updater.Persistence;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Updater;
using SATProcessCore.Global;
using System;

namespace SATProcessCore.BusinessLayer.Updater.Monitors
{
    public class CheckServiceVersion : BaseMonitor
    {
        /// <summary>
        /// base.Process runs in finally, so it is reached after an early return or a caught
        /// exception.
        /// </summary>
        protected override void Process()
        {
            // One log name is used for every message in this method, including the exception text
            // in catch.
            string path = "UpdateProcessLog";

            try
            {
                var executionPath = CLS_ServiceSettings.PathInstallation;
                Funciones.Log($"License: {CONFIG.LicenseSerial}", path);
                Funciones.Log($"Service Path: {executionPath}", path);

                string serviceName = "SATProcess";
                var instancesInstance = new Instances(CONFIG.LicenseSerial);
                Funciones.Log($"Global Config is null: {instancesInstance == null}", path);

                // The null-conditional chain means a null list, installation or module list ends
                // with targetModule as null rather than an exception.
                var installations = instancesInstance?.Deserialize();
                Funciones.Log($"Installations is null: {installations == null}", path);

                // Installation paths are matched case-sensitively here, but module paths below
                // ignore case.
                var satProcess = installations?.Find(x => x.FolderPathInstallation == executionPath);
                Funciones.Log($"SAT Process installation is null: {satProcess == null}", path);

                // Both name and files path must match, ignoring case, so a module named
                // "satprocess" with the same path in other letter case still matches.
                var targetModule = satProcess?.Modules?.Find(x => x.Name.Equals(serviceName, StringComparison.OrdinalIgnoreCase) && x.FilesPath.Equals(executionPath, StringComparison.OrdinalIgnoreCase));
                Funciones.Log($"Target module is null: {targetModule == null}", path);

                // Only a module flagged UPDATE switches the service and monitor into update mode;
                // otherwise nothing changes.
                if (targetModule == null || !targetModule.ProcessStatus.Equals(ProcessStatus.UPDATE))
                {
                    return;
                }

                Funciones.Log("Changing service update enum to update", path);
                // The service-wide status is set before the monitor's own status, and both are
                // already UPDATE when base.Process runs in finally.
                CLS_ServiceSettings.ServiceStatus = ProcessStatus.UPDATE;
                MonitorStatus = ProcessStatus.UPDATE;
                Funciones.Log("Changing monitor update enum to update", path);
            }
            catch (Exception ex)
            {
                // Only the message is logged and the exception is swallowed, so callers never see
                // the failure.
                Funciones.Log($"Process: {ex.Message}", path);
            }
            finally
            {
                base.Process();
            }
        }

        /// <summary>
        /// Marks this module STOPED in the shared installations file; errors are logged, not
        /// thrown.
        /// </summary>
        public void PrepareForUpdate()
        {
            string path = "UpdateProcessLog";

            try
            {
                var executionPath = CLS_ServiceSettings.PathInstallation;
                Funciones.Log($"License: {CONFIG.LicenseSerial}", path);
                Funciones.Log($"Service Path: {executionPath}", path);

                string serviceName = "SATProcess";
                var instancesInstance = new Instances(CONFIG.LicenseSerial);
                Funciones.Log($"Global Config is null: {instancesInstance == null}", path);

                var installations = instancesInstance?.Deserialize();
                Funciones.Log($"Installations is null: {installations == null}", path);

                var satProcess = installations?.Find(x => x.FolderPathInstallation == executionPath);
                Funciones.Log($"SAT Process installation is null: {satProcess == null}", path);

                var targetModule = satProcess?.Modules?.Find(x => x.Name.Equals(serviceName, StringComparison.OrdinalIgnoreCase) && x.FilesPath.Equals(executionPath, StringComparison.OrdinalIgnoreCase));
                Funciones.Log($"Target module is null: {targetModule == null}", path);

                // With no matching module nothing is written, and the stored file stays as it was.
                if (targetModule == null)
                {
                    return;
                }

                Funciones.Log("Changing monitor update enum to stoped", path);
                // This changes the object held inside installations, which is why saving that list
                // persists the new status.
                targetModule.ProcessStatus = ProcessStatus.STOPED;
                Funciones.Log("Save monitor file", path);
                // Rewrites the whole list, so every other installation read from the file is saved
                // back too.
                instancesInstance.Save(installations);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so a caller cannot tell whether the save happened.
                Funciones.Log($"PrepareForUpdate: {ex.Message}", path);
            }
        }
    }
}
