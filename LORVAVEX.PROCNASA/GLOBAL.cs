using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.PROCNASA
{
    /// <summary>
    /// Process-wide state shared by every program of the suite: the loaded configuration of the
    /// current project, the corporate configuration, the signed-in user and the running product.
    /// </summary>
    public static class GLOBAL
    {
        public static CLS_Config99 CONFIG = new CLS_Config99();
        public static CLS_ConfigCorp CONFIG_CORP = new CLS_ConfigCorp();
        public static CLS_USUARIO gUsuario;
        public static string SateliteProductName;
        public static string SateliteProductVersion;
        public static DataAccess.CLS_ENUMERATORS.eBoolean ConnectionExistsDbMinetra;
    }
}
