using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;

namespace SATProcessCore.DataLayer.CustomerProjects
{
    /// <summary>
    /// Toma los proyectos de los permisos del usuario del servicio y la empresa de cada proyecto
    /// de su propia base.
    /// </summary>
    public class CLS_CustomerProjects_DAL : ICustomerProjects
    {
        public List<Project> findProjects()
        {
            ProjectPermission permission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(CLS_ServiceSettings.ServiceUserInitials, "");
            return permission?.Projects ?? new List<Project>();
        }

        /// <summary>
        /// Null cuando el proyecto no está en los permisos.
        /// </summary>
        public CLS_CompaniaInfo findCustomerByProject(int projectId)
        {
            Project project = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(projectId, "");
            if (project == null)
                return null;

            return new CLS_CompaniaBAL { ConnectionString = project.EbookConnectionString }.GetCompaniaInfo();
        }
    }
}
