using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Corp.BusinessLayer
{
    /// <summary>
    /// The users of a multi-company installation, kept in DBPASSWORD of the corporate database
    /// (GLOBAL.CONFIG_CORP.DbConsoftConnectionString).
    /// </summary>
    public class CLS_User_BAL
    {
        /// <summary>
        /// The user with those initials (a CLS_USUARIO); null when there is none.
        /// </summary>
        public static object GetUserByInitials(string Initials)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT INICPW, LOGINPW, PASSPW, NOMPW FROM " + CLS_USUARIO.TableName + " WHERE INICPW = @Initials",
                PROCNASA.GLOBAL.CONFIG_CORP.DbConsoftConnectionString, new SqlParameter("@Initials", Initials ?? ""));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new CLS_USUARIO { Iniciales = row["INICPW"].ToString(), Login = row["LOGINPW"].ToString(), Password = row["PASSPW"].ToString(), Nombre = row["NOMPW"].ToString() };
        }
    }
}
