using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// Base of Guardata's data objects: the connection they work on, the current project's eBook
    /// database unless a caller sets another.
    /// </summary>
    public class CLS_BaseDataObject
    {
        protected string m_ConnectionString;

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }

        public CLS_BaseDataObject()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Runs a query with its parameters (none when null) on the given connection, or on this
        /// object's connection when none is given.
        /// </summary>
        protected DataTable ExecuteDatatable(string Sql, SqlParameter[] Parameters, string ConnectionString)
        {
            return SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString ?? this.ConnectionString, Parameters ?? new SqlParameter[0]);
        }
    }
}
