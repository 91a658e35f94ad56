using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// What the signed-in user may do in Guardata and in AuditaNET: each system keeps its
    /// permissions under its own key (dbtabpermit.cvesist), one index per permission.
    /// </summary>
    public class CLS_PermissionBAL
    {
        /// <summary>
        /// The keys (cvesist) of the two systems' permissions.
        /// </summary>
        public const int GuardataSystemId = 1;
        public const int AuditaNetSystemId = 2;

        public enum Guardata_Permissions
        {
            CANCELAR = 0,
            VALIDAR_SAT = 1,
            CLIENTES = 2,
            PROVEEDORES = 3,
            RECIBOS = 4
        }

        public enum AuditaNet_Permissions
        {
            CLIENTES = 0,
            PROVEEDORES = 1,
            RECIBOS = 2,
            /// <summary>
            /// The SAT requests' monitors (ANCN, ANCZ, ANFB, ANFC read index 6).
            /// </summary>
            MONITOR_SOLICITUDES = 6
        }

        private readonly CLS_PermissionDAL PermissionDAL = new CLS_PermissionDAL();

        /// <summary>
        /// The user's permissions over Guardata; null when nobody is signed in.
        /// </summary>
        public CLS_PERMISOS GetUserPermissionsOverGuardata()
        {
            return GetUserPermissions(GuardataSystemId);
        }

        /// <summary>
        /// The user's permissions over AuditaNET; null when nobody is signed in.
        /// </summary>
        public CLS_PERMISOS GetUserPermissionsOverAuditaNet()
        {
            return GetUserPermissions(AuditaNetSystemId);
        }

        private CLS_PERMISOS GetUserPermissions(int SystemId)
        {
            if (PROCNASA.GLOBAL.gUsuario == null)
                return null;
            return new CLS_PERMISOS(PermissionDAL.GetUserPermissions(PROCNASA.GLOBAL.gUsuario.Id, SystemId));
        }

        /// <summary>
        /// Creates Guardata's permissions the system lacks (each granted to every user when it is
        /// created), with the indexes Guardata_Permissions gives them.
        /// </summary>
        public void VerifyGuardataPermissions()
        {
            CoreFoundation.ABCP.DataLayer.CLS_Permission Permission = new CoreFoundation.ABCP.DataLayer.CLS_Permission();
            Permission.CreateSystemPermission(GuardataSystemId, (int)Guardata_Permissions.CANCELAR, "Cancelar comprobantes", true);
            Permission.CreateSystemPermission(GuardataSystemId, (int)Guardata_Permissions.VALIDAR_SAT, "Validar comprobantes ante el SAT", true);
            Permission.CreateSystemPermission(GuardataSystemId, (int)Guardata_Permissions.CLIENTES, "Clientes", true);
            Permission.CreateSystemPermission(GuardataSystemId, (int)Guardata_Permissions.PROVEEDORES, "Proveedores", true);
            Permission.CreateSystemPermission(GuardataSystemId, (int)Guardata_Permissions.RECIBOS, "Recibos de Nómina", true);
        }
    }
}
