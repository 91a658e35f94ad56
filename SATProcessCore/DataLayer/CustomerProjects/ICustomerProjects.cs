using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using SATProcessCore.EntityObjects.Permissions;

namespace SATProcessCore.DataLayer.CustomerProjects
{
    /// <summary>
    /// Los proyectos del usuario del servicio y la empresa de cada uno.
    /// </summary>
    public interface ICustomerProjects
    {
        List<Project> findProjects();
        CLS_CompaniaInfo findCustomerByProject(int projectId);
    }
}
