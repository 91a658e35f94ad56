using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion
{
    /// <summary>
    /// Reads the CFDI kept in a table of another database and marks the ones imported. The table,
    /// its columns and the condition come from the import's configuration.
    /// </summary>
    public class CLS_InterfazSql_BAL
    {
        /// <summary>
        /// How many rows of the table meet the condition.
        /// </summary>
        public int GetTotalCFDI(string TableName, string Where, string ConnectionString)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("SELECT COUNT(*) FROM {0} WHERE {1}", TableName, Where), ConnectionString));
        }

        /// <summary>
        /// Count rows from Start (in the order of OrderBy) of the columns Fields of the rows that
        /// meet the condition; none asked, none read (SQL Server refuses FETCH NEXT 0 ROWS).
        /// </summary>
        public DataTable GetXMLCFDIByRange(string TableName, int Start, int Count, string Fields, string Where, string OrderBy, string ConnectionString)
        {
            if (Count <= 0)
                return new DataTable();
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT {0} FROM {1} WHERE {2} ORDER BY {3} OFFSET @Start ROWS FETCH NEXT @Count ROWS ONLY", Fields, TableName, Where, OrderBy),
                ConnectionString, new SqlParameter("@Start", Start), new SqlParameter("@Count", Count));
        }

        /// <summary>
        /// Writes Status in the column StatusField of the rows whose NameField is one of the names
        /// given.
        /// </summary>
        public int UpdateStatuImport(string TableName, List<string> Names, string StatusField, string NameField, string Status, string ConnectionString)
        {
            if (Names == null || Names.Count == 0 || string.IsNullOrEmpty(NameField))
                return 0;
            List<SqlParameter> parameters = Names.Select((x, i) => new SqlParameter("@N" + i, x)).ToList();
            parameters.Add(new SqlParameter("@Status", Status));
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE {0} SET {1} = @Status WHERE {2} IN ({3}); SELECT @@ROWCOUNT AS Filas;", TableName, StatusField, NameField,
                string.Join(", ", parameters.Take(Names.Count).Select(x => x.ParameterName))), ConnectionString, parameters.ToArray()).Rows[0]["Filas"] is object filas ? Convert.ToInt32(filas) : 0;
        }
    }
}
