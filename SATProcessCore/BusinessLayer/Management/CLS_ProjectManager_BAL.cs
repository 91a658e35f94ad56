using System;
using System.Data;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.Management;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using SATProcessCore.SATProcessWS;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.BusinessLayer.Management
{
    /// <summary>
    /// The configuration of a project of the licence: what the central SAT Process service knows
    /// of it (its central project, whether it is central and monitored) with the connections of the
    /// projects the user may work on.
    /// </summary>
    public class CLS_ProjectManager_BAL
    {
        /// <summary>
        /// The current project (CONFIG.ProjectCode) for the service user, or the signed-in user when
        /// the service has none.
        /// </summary>
        public ProjectConfig GetConfiguration()
        {
            string initials = !string.IsNullOrWhiteSpace(CLS_ServiceSettings.ServiceUserInitials) ? CLS_ServiceSettings.ServiceUserInitials : gUsuario?.Iniciales;
            return GetConfiguration(initials, Convert.ToInt32(CONFIG.ProjectCode));
        }

        /// <summary>
        /// Null when the central service does not know the project.
        /// </summary>
        public ProjectConfig GetConfiguration(string userInitials, int projectId)
        {
            SATProcessWSCredentials credentials = new SATProcessWSCredentials();
            CLS_ProjectConfiguration_Info project = new CLS_SATProcessWS(credentials.Username, credentials.Password).GetProject(projectId);
            if (project == null)
            {
                return null;
            }

            ProjectConfig config = new ProjectConfig
            {
                CurrentProjectId = projectId,
                CentralProjectId = project.CentralProjectId,
                IsCentral = project.IsCentral || project.CentralProjectId == projectId,
                Monitored = project.Monitored,
                License = project.License,
                HasSatProcess = true
            };

            int currentCode = Convert.ToInt32(CONFIG.ProjectCode);
            ProjectPermission permission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(userInitials, "");
            foreach (Project permitted in permission.Projects)
            {
                config.ProjectsTable.Rows.Add(permitted.Id, permitted.Name, permitted.EbookConnectionString);
            }
            config.CurrentConnectionString = projectId == currentCode ? CONFIG.SystemConnectionString : permission.Projects.Find(x => x.Id == projectId)?.EbookConnectionString;
            config.CentralConnectionString = config.CentralProjectId == currentCode ? CONFIG.SystemConnectionString : permission.Projects.Find(x => x.Id == config.CentralProjectId)?.EbookConnectionString;
            return config;
        }
    }
}
