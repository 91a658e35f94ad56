using System;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.Permissions
{
    /// <summary>
    /// Hands out the permission source the service is configured for (SourceData of the service
    /// settings, kept in CLS_ServiceSettings.SourcePermissions) or the one asked for.
    /// </summary>
    public class CLS_ProjectPermissionFactory_BAL
    {
        public enum eSourceData
        {
            File = 0,
            Corp = 1,
            ABCP = Corp
        }

        public static IPermissions GetPermissionsInstance()
        {
            return GetPermissionsInstance(CLS_ServiceSettings.SourcePermissions);
        }

        public static IPermissions GetPermissionsInstance(eSourceData SourceData)
        {
            switch (SourceData)
            {
                case eSourceData.File:
                    return new CLS_ProjectPermissionFile_DAL();
                case eSourceData.Corp:
                    return new CLS_ProjectPermissionCorp_DAL();
                default:
                    throw new Exception(string.Format("Origen de permisos no válido [{0}].", SourceData));
            }
        }
    }
}
