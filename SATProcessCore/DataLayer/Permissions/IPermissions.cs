using System;
using System.Data;
using LORVAVEX.PROCNASA.Classes;
using SATProcessCore.EntityObjects.Permissions;

namespace SATProcessCore.DataLayer.Permissions
{
    /// <summary>
    /// A source of project permissions: the file Permisos.cfg (CLS_ProjectPermissionFile_DAL) or
    /// the corporate database (CLS_ProjectPermissionCorp_DAL). fileName names another permissions
    /// file for the file source; the corporate source ignores it.
    /// </summary>
    public interface IPermissions
    {
        ProjectPermission GetDefault(String fileName = "");
        ProjectPermission GetByUserInitials(String userInitials, String fileName = "");
        ProjectPermission GetByUserInitials(String userInitials, String moduleName, String fileName);
        DataTable GetTableProjects(String userInitials, String sourceData);
        Boolean Save(ProjectPermission permission);
        Project GetProjectById(Int32 projectId, String fileName = "");
        CLS_USUARIO GetUserByInitials(String Initials);
    }
}
