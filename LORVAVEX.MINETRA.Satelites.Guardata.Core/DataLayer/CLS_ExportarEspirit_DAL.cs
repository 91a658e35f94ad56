using System;
using System.Reflection;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The Espirit database the documents are exported to, reached by the connection string the
    /// caller gives.
    /// </summary>
    public class CLS_ExportarEspirit_DAL
    {
        public bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            return SqlHelper.VerifyDatabaseConnection(StringConexionEspirit);
        }

        /// <summary>
        /// True when no table of the Espirit database holds a row (or it has no tables yet).
        /// </summary>
        public bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            try
            {
                var SQL = new StringBuilder();
                SQL.AppendLine("SELECT ISNULL(SUM(PA.rows), 0) FROM sys.partitions PA ");
                SQL.AppendLine("INNER JOIN sys.tables TA ON TA.object_id = PA.object_id ");
                SQL.AppendLine("WHERE PA.index_id IN (0, 1) AND TA.is_ms_shipped = 0 ");

                return Conversions.ToLong(SqlHelper.ExecuteScalar(SQL.ToString(), StringConexionEspirit)) == 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }
    }
}
