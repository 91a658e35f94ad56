using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.SATProcess
{
    /// <summary>
    /// The daily reconciliation of metadata against invoices (book CuadresDiarios): installs and
    /// runs the procedures that fill it and reads its days back.
    /// </summary>
    public class CLS_CuadresDiariosDAL
    {
        public const string BookName = "CuadresDiarios";
        public const int TimeOut = 999;

        private readonly CLS_MAESTRA MaestraDal;
        private readonly string TableName;
        public string ConnectionString { get; set; }

        public CLS_CuadresDiariosDAL(string connectionString = "")
        {
            this.ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            this.MaestraDal = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
            // The table name is resolved once here. CreateStoredProcedure instead looks its names
            // up on each call.
            this.TableName = this.MaestraDal.GetHeaderTableName(BookName);
        }

        /// <summary>
        /// Installs (or alters, when its text changed) a procedure whose script names the book
        /// tables as $gMaestraSAT$, $gMetadatosSAT$ and $CuadresDiarios$ (the book's key).
        /// </summary>
        public void CreateStoredProcedure(string ProcedureName, string Script)
        {
            string sql = Script
                .Replace("$gMaestraSAT$", MaestraDal.GetHeaderTableName("gMaestraSAT"))
                .Replace("$gMetadatosSAT$", MaestraDal.GetHeaderTableName("gMetadatosSAT"))
                .Replace("$CuadresDiarios$", MaestraDal.GetBookIdbyTableName(BookName).ToString());
            if (SqlHelper.StoreProcedureExists(ProcedureName, ConnectionString))
            {
                // An existing procedure whose text needs no update is left untouched. Otherwise
                // CREATE is swapped for ALTER.
                if (!Funciones.StoredProcedureRequiresUpdate(ProcedureName, sql, ConnectionString)) return;
                sql = sql.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            }
            SqlHelper.ExecuteNonQuery(sql, ConnectionString, TimeOut);
        }

        /// <summary>
        /// Runs the procedure for the days FechaInicio..FechaFinal of the company (and, when
        /// given, the invoice type). Returns the ERRORMESSAGE of its first row: empty when it
        /// reported none.
        /// </summary>
        public string ImportarCuadresDiarios(string ProcedureName, DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, eInvoiceType? TipoComprobante, int ProjectId)
        {
            // A null RFC returns null without running anything, which callers can tell apart from
            // the empty string meaning no error.
            if (CompaniaRFC == null) return null;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(ProcedureName, conn) { CommandType = CommandType.StoredProcedure, CommandTimeout = TimeOut })
            {
                cmd.Parameters.Add("@FechaInicio", SqlDbType.Date).Value = FechaInicio.Date;
                cmd.Parameters.Add("@FechaFinal", SqlDbType.Date).Value = FechaFinal.Date;
                // The RFC is cut to 20 characters to fit the VarChar(20) parameter.
                cmd.Parameters.Add("@CompaniaRFC", SqlDbType.VarChar, 20).Value = CompaniaRFC.Length <= 20 ? CompaniaRFC : CompaniaRFC.Substring(0, 20);
                // The parameter is omitted when no type is given, so the procedure's own default
                // applies.
                if (TipoComprobante.HasValue) cmd.Parameters.AddWithValue("@TipoComprobante", (int)TipoComprobante.Value);
                DataTable dt = new DataTable();
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
                // No rows, or no ERRORMESSAGE column, count as no error.
                if (dt.Rows.Count == 0 || !dt.Columns.Contains("ERRORMESSAGE")) return string.Empty;
                string message = dt.Rows[0]["ERRORMESSAGE"].ToString();
                // Messages are logged under a per-project name, for example CuadresDiarios_7.
                if (!string.IsNullOrEmpty(message)) Funciones.Log(string.Format("{0}: {1}", ProcedureName, message), string.Format("CuadresDiarios_{0}", ProjectId));
                return message;
            }
        }

        /// <summary>
        /// The live days of the book between the two dates (whole days).
        /// </summary>
        public List<CLS_CuadresDiariosInfo> GetDailySquaringsByDates(DateTime StartDate, DateTime EndDate)
        {
            List<CLS_CuadresDiariosInfo> days = new List<CLS_CuadresDiariosInfo>();
            // When the book has no table, the result is an empty list rather than an exception.
            if (string.IsNullOrWhiteSpace(TableName)) return days;
            // Whole days are compared, with both ends inclusive.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND CONVERT(DATE, Fecha) BETWEEN @Start AND @End ORDER BY Fecha", TableName),
                ConnectionString, new SqlParameter("@Start", StartDate.Date), new SqlParameter("@End", EndDate.Date));
            foreach (DataRow row in dt.Rows)
            {
                days.Add(new CLS_CuadresDiariosInfo
                {
                    Id = Convert.ToInt32(row[CLS_CuadresDiariosInfo.FieldNames.Id]),
                    Fecha = Convert.ToDateTime(row[CLS_CuadresDiariosInfo.FieldNames.Fecha]),
                    EmitidasMeta = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.EmitidasMeta]),
                    RecibidasMeta = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.RecibidasMeta]),
                    EmitidasCFDI = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.EmitidasCFDI]),
                    RecibidasCFDI = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.RecibidasCFDI]),
                    DiferenciaEmitidasMetaVsCFDI = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.DiferenciaEmitidasMetaVsCFDI]),
                    DiferenciaRecibidasMetaVsCFDI = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.DiferenciaRecibidasMetaVsCFDI]),
                    Estatus = ToInt(row[CLS_CuadresDiariosInfo.FieldNames.Estatus]),
                    ValidadoCon = (eValidationType)ToInt(row[CLS_CuadresDiariosInfo.FieldNames.ValidadoCon]),
                    TipoComprobantesFaltantes = (eMissingInvoiceType)ToInt(row[CLS_CuadresDiariosInfo.FieldNames.TipoComprobantesFaltantes])
                });
            }
            return days;
        }

        private static int ToInt(object Value)
        {
            // NULL reads as 0, so the enum fields take their zero value.
            return Value == DBNull.Value ? 0 : Convert.ToInt32(Value);
        }
    }
}
