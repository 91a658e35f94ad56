using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// The project variables in dbProjectVariables.
    /// </summary>
    public class CLS_ProjectVariableDAL
    {
        public string ConnectionString { get; set; }

        public CLS_ProjectVariableDAL()
        {
            // Only a non-empty system connection string is taken; otherwise ConnectionString stays
            // null.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Null when there is no variable with that program, section and key.
        /// </summary>
        public CLS_ProjectVariableInfo GetEntityObject(string ProgramName, string SectionName, string ClaveValue)
        {
            // All three arguments are compared with = and sent as given, so each must be non-null
            // to find a row. When several rows match, the lowest Id wins.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 Id, ProgramName, SectionName, ClaveValue, VariableName, NumeroValue FROM dbProjectVariables WHERE ProgramName = @ProgramName AND SectionName = @SectionName AND ClaveValue = @ClaveValue ORDER BY Id",
                ConnectionString, new SqlParameter("@ProgramName", ProgramName), new SqlParameter("@SectionName", SectionName), new SqlParameter("@ClaveValue", ClaveValue));
            if (table.Rows.Count == 0) return null;
            DataRow row = table.Rows[0];
            // A NULL NumeroValue is read as 0.
            return new CLS_ProjectVariableInfo
            {
                Id = Convert.ToInt32(row["Id"]),
                ProgramName = Convert.ToString(row["ProgramName"]),
                SectionName = Convert.ToString(row["SectionName"]),
                ClaveValue = Convert.ToString(row["ClaveValue"]),
                VariableName = Convert.ToString(row["VariableName"]),
                NumeroValue = row["NumeroValue"] == DBNull.Value ? 0 : Convert.ToDecimal(row["NumeroValue"])
            };
        }

        public int Insert(CLS_ProjectVariableInfo Info)
        {
            // The new Id is only returned; Info.Id is left as it was.
            return Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters("INSERT INTO dbProjectVariables (ProgramName, SectionName, ClaveValue, VariableName, NumeroValue) VALUES (@ProgramName, @SectionName, @ClaveValue, @VariableName, @NumeroValue); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString, GetParameters(Info)).Rows[0]["Id"]);
        }

        /// <summary>
        /// Every column of the row with Info.Id is overwritten, and Info.Id is returned whether or
        /// not a row matched.
        /// </summary>
        public int Update(CLS_ProjectVariableInfo Info)
        {
            SqlHelper.ExecuteDatatableWithParameters("UPDATE dbProjectVariables SET ProgramName = @ProgramName, SectionName = @SectionName, ClaveValue = @ClaveValue, VariableName = @VariableName, NumeroValue = @NumeroValue WHERE Id = @Id",
                ConnectionString, GetParameters(Info));
            return Info.Id;
        }

        private static SqlParameter[] GetParameters(CLS_ProjectVariableInfo Info)
        {
            return new[]
            {
                new SqlParameter("@Id", Info.Id),
                new SqlParameter("@ProgramName", (object)Info.ProgramName ?? DBNull.Value),
                new SqlParameter("@SectionName", (object)Info.SectionName ?? DBNull.Value),
                new SqlParameter("@ClaveValue", (object)Info.ClaveValue ?? DBNull.Value),
                new SqlParameter("@VariableName", (object)Info.VariableName ?? DBNull.Value),
                new SqlParameter("@NumeroValue", Info.NumeroValue)
            };
        }
    }
}
