using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The status of the CFDI of the book (valid or cancelled) and their XML.
    /// </summary>
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// Writes the CFDI's cancellation, information and status date (now when unset), under the
        /// columns of FieldName; returns the rows changed.
        /// </summary>
        public virtual int UpdateEstatus(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldName)
        {
            DataTable result = Query(string.Format("UPDATE [{0}] SET [{1}] = @Cancelado, [{2}] = @Informacion, [{3}] = @FechaCambioEstatus, FHA_CAMBIO = GETDATE() WHERE NUM_DOC = @Id; SELECT @@ROWCOUNT AS Filas;",
                GetHeaderTable(), FieldName.Cancelado, FieldName.Informacion, FieldName.FechaCambioEstatus),
                new SqlParameter("@Cancelado", gMaestraInfo.Cancelado), new SqlParameter("@Informacion", (object)gMaestraInfo.Informacion ?? DBNull.Value),
                new SqlParameter("@FechaCambioEstatus", gMaestraInfo.FechaCambioEstatus.Year > 1900 ? gMaestraInfo.FechaCambioEstatus : DateTime.Now), new SqlParameter("@Id", gMaestraInfo.ID));
            return Convert.ToInt32(result.Rows[0]["Filas"]);
        }

        /// <summary>
        /// The XML of the live CFDI that meets the condition; empty when there is none.
        /// </summary>
        public virtual string GetXML(string Column, object Value)
        {
            DataTable table = Query(string.Format("SELECT TOP 1 [{0}] FROM [{1}] WHERE NUM_DOC > 0 AND [{2}] = @Value", FieldName.XML, GetHeaderTable(), Column), new SqlParameter("@Value", Value));
            return table.Rows.Count == 0 || table.Rows[0][0] is DBNull ? string.Empty : Convert.ToString(table.Rows[0][0]);
        }

        /// <summary>
        /// The live CFDI of that year and month (its name, e.g. Enero).
        /// </summary>
        public virtual DataTable GetByPeriodo(int Anio, string Mes)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            return Query(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND [{1}] = @Anio AND [{2}] = @Mes ORDER BY NUM_DOC", GetHeaderTable(), F.Año, F.Mes),
                new SqlParameter("@Anio", Anio), new SqlParameter("@Mes", Mes ?? ""));
        }

        /// <summary>
        /// The live CFDI whose column has that value.
        /// </summary>
        public virtual DataTable GetByColumn(string Column, object Value)
        {
            return Query(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND [{1}] = @Value ORDER BY NUM_DOC", GetHeaderTable(), Column), new SqlParameter("@Value", Value));
        }

        private DataTable Query(string Sql, params SqlParameter[] Parameters)
        {
            return ExecuteDatatable(Sql, Parameters, null);
        }
    }
}
