using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.PROCNASA.Classes
{
    /// <summary>
    /// A user of the suite, kept in the table dbtabpass of the password database
    /// (GLOBAL.CONFIG.PassConnectionString): initials, login, password and name.
    /// </summary>
    public class CLS_USUARIO
    {
        public const string TableName = "dbtabpass";

        public string Iniciales { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// Key of the user (ID), the one its permissions (dbtabpermit.cveuser) name.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The user's group (GRUPOPW) and position (PUESTOPW), which decide what the user may manage.
        /// </summary>
        public int GroupId { get; set; }
        public int Puesto { get; set; }

        public static bool ExistUsuario_(string Login, string Password)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT INICPW FROM " + TableName + " WHERE LOGINPW = @Login AND PASSPW = @Password",
                GLOBAL.CONFIG.PassConnectionString, new SqlParameter("@Login", Login ?? ""), new SqlParameter("@Password", Password ?? ""));
            return table.Rows.Count > 0;
        }

        public static CLS_USUARIO GetUsuaurioByLogin_(string Login)
        {
            return GetFirst("LOGINPW", Login);
        }

        public static CLS_USUARIO GetUsuaurioByInicialesDbPass(string Iniciales)
        {
            return GetFirst("INICPW", Iniciales);
        }

        /// <summary>
        /// Null when no user has that value.
        /// </summary>
        private static CLS_USUARIO GetFirst(string Column, string Value)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT ID, INICPW, LOGINPW, PASSPW, NOMPW, GRUPOPW, PUESTOPW FROM " + TableName + " WHERE " + Column + " = @Value",
                GLOBAL.CONFIG.PassConnectionString, new SqlParameter("@Value", Value ?? ""));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new CLS_USUARIO
            {
                Iniciales = row["INICPW"].ToString(),
                Login = row["LOGINPW"].ToString(),
                Password = row["PASSPW"].ToString(),
                Nombre = row["NOMPW"].ToString(),
                Id = row["ID"] is System.DBNull ? 0 : System.Convert.ToInt32(row["ID"]),
                GroupId = row["GRUPOPW"] is System.DBNull ? 0 : System.Convert.ToInt32(row["GRUPOPW"]),
                Puesto = row["PUESTOPW"] is System.DBNull ? 0 : System.Convert.ToInt32(row["PUESTOPW"])
            };
        }
    }
}
