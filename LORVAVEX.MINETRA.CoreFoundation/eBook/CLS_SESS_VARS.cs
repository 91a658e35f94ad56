using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook
{
    /// <summary>
    /// The variables of a session (dbsess_vars): what one program leaves for another under the
    /// session's id, a value per variable name.
    /// </summary>
    public class CLS_SESS_VARS
    {
        private readonly string SessionId;

        public string ConnectionString { get; set; }

        public CLS_SESS_VARS(string SessionId)
        {
            this.SessionId = SessionId ?? "";
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The session's variables: columns Variable and Value.
        /// </summary>
        public DataTable Variables
        {
            get
            {
                return SqlHelper.ExecuteDatatableWithParameters("SELECT Variable, Value FROM dbsess_vars WHERE SessionId = @SessionId", ConnectionString, new SqlParameter("@SessionId", SessionId));
            }
        }

        /// <summary>
        /// The value of the variable; Exist tells whether the session has it (empty when not).
        /// </summary>
        public string getVar(string Variable, ref bool Exist)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT Value FROM dbsess_vars WHERE SessionId = @SessionId AND Variable = @Variable", ConnectionString,
                new SqlParameter("@SessionId", SessionId), new SqlParameter("@Variable", Variable ?? ""));
            Exist = table.Rows.Count > 0;
            return Exist ? Convert.ToString(table.Rows[0]["Value"]) : string.Empty;
        }

        /// <summary>
        /// Sets the variable, adding it when the session lacks it.
        /// </summary>
        public void putVar(string Variable, string Value)
        {
            SqlHelper.ExecuteDatatableWithParameters("IF EXISTS (SELECT 1 FROM dbsess_vars WHERE SessionId = @SessionId AND Variable = @Variable) UPDATE dbsess_vars SET Value = @Value WHERE SessionId = @SessionId AND Variable = @Variable ELSE INSERT INTO dbsess_vars (SessionId, Variable, Value) VALUES (@SessionId, @Variable, @Value)",
                ConnectionString, new SqlParameter("@SessionId", SessionId), new SqlParameter("@Variable", Variable ?? ""), new SqlParameter("@Value", (object)Value ?? DBNull.Value));
        }
    }
}
