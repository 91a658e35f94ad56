/*
 * Reads, writes and prunes rows of the LogUUIDs book, used here as a header-only book: inserts and
 * updates send no detail rows, and every query targets the header table alone. The constructor
 * resolves that table name once through CLS_MAESTRA. Every method that builds its own SQL checks
 * the name first, so an instance created with an empty connection string fails those calls with a
 * book-not-found error. The methods that filter by scheduling document only touch rows with
 * NUM_DOC above zero. DeleteLogs instead clears one day's logs for every scheduling document whose
 * status and document key match.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase que controla el acceso a información de LogUUIDs.
    /// </summary>
    public class LogUUIDsDAL
    {
        /// <summary>
        /// Used only in the constructor to map BookName to its physical header table; this book has
        /// no detail table lookup.
        /// </summary>
        private readonly CLS_MAESTRA MaestraDAL;
        public string ConnectionString { get; set; }
        public const string BookName = "LogUUIDs";
        /// <summary>
        /// Stays null when the constructor gets a null or empty connection string; each
        /// SQL-building method checks it first.
        /// </summary>
        private readonly string HeaderTableName;

        /// <summary>
        /// Constructor de LogUUIDsDAL
        /// </summary>
        /// <param name="connectionString">Cadena de conexión</param>
        public LogUUIDsDAL(string connectionString)
        {
            //Validaciones
            if (!string.IsNullOrEmpty(connectionString))
            {
                //Asignaciones
                ConnectionString = connectionString;
                MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
            }
        }

        public DataTable GetLogBySchedulingDocumentId(int SchedulingDocumentId)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception($"No se encontro el book de encabezado {BookName}");
                }
                StringBuilder query = new StringBuilder();
                // Returns all header columns for one scheduling document, oldest
                // ExecutionStartDate first.
                query.Append($"SELECT * FROM " + HeaderTableName + " ");
                query.Append($"WHERE NUM_DOC > 0 AND SchedulingDocumentId = {SchedulingDocumentId} ORDER BY ExecutionStartDate ASC;");
                return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception("GetLogBySchedulingDocumentId: " + ex.Message, ex);
            }
        }

        public DateTime GetLastDateTimeOfLog(int schedulingDocumentId)
        {
            try
            {
                // Guards against an instance built with an empty connection string, where the
                // table name was never resolved.
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception($"No se encontro el book de encabezado {BookName}");
                }
                StringBuilder query = new StringBuilder();
                // MAX returns NULL when no rows match, which arrives as DBNull below.
                query.AppendLine("SELECT MAX(ExecutionStartDate) FROM " + HeaderTableName);
                query.AppendLine($"WHERE SchedulingDocumentId = {schedulingDocumentId} AND NUM_DOC > 0");
                object value = SqlHelper.ExecuteScalar(query.ToString(), ConnectionString, 900);
                // With no logged row, DateTime.MinValue is returned instead of null, so callers
                // can compare the result directly against other dates.
                return value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
            }
            catch (Exception ex)
            {
                throw new Exception("GetLastDateTimeOfLog: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Crea un nuevo registro de LogUUIDsInfo es BD.
        /// </summary>
        /// <param name="LogInfo">Objeto que contiene la información a insertar</param>
        public int Insert(LogUUIDsInfo LogInfo)
        {
            int id;
            try
            {
                if (LogInfo == null)
                {
                    throw new Exception("No se recibió parámetro para agregar.");
                }
                // ResultStep is stored as 1/0, and LogType and LogLevel are stored as their
                // integer values.
                List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("ResultStep", (LogInfo.ResultStep ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("SchedulingDocumentId", LogInfo.SchedulingDocumentId.ToString()),
                    new CLS_FieldValues("DescriptionStep", LogInfo.DescriptionStep),
                    new CLS_FieldValues("ErrorMessage", LogInfo.ErrorMessage),
                    new CLS_FieldValues("LogType", Convert.ToInt32(LogInfo.LogType).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("LogLevel", Convert.ToInt32(LogInfo.LogLevel).ToString(), ModEnums.FieldType.INTEGER),
                };
                lstHeader.Add(new CLS_FieldValues("ExecutionStartDate", LogInfo.ExecutionStartDate.ToString(), ModEnums.FieldType.DATE));
                // Null is passed for the detail rows because this book is written as a header
                // only; the returned int goes straight back to the caller.
                id = Functions.InsertinBook(BookName, lstHeader, null, ConnectionString);
            }
            catch (Exception ex)
            {
                // Only the message text is carried into the new exception, with the method name in
                // front.
                throw new Exception("Insert: " + ex.Message);
            }
            return id;
        }

        /// <summary>
        /// Actualiza un nuevo registro de LogUUIDsInfo es BD.
        /// </summary>
        /// <param name="LogInfo">Objeto que contiene la información a insertar</param>
        public int Update(LogUUIDsInfo LogInfo)
        {
            int id;
            try
            {
                if (LogInfo == null)
                {
                    throw new Exception("No se recibió parámetro para agregar.");
                }
                // Sends the same fields as Insert, so every column this class writes is
                // overwritten.
                List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("ResultStep", (LogInfo.ResultStep ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("SchedulingDocumentId", LogInfo.SchedulingDocumentId.ToString()),
                    new CLS_FieldValues("DescriptionStep", LogInfo.DescriptionStep),
                    new CLS_FieldValues("ErrorMessage", LogInfo.ErrorMessage),
                    new CLS_FieldValues("LogType", Convert.ToInt32(LogInfo.LogType).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues("LogLevel", Convert.ToInt32(LogInfo.LogLevel).ToString(), ModEnums.FieldType.INTEGER),
                };
                lstHeader.Add(new CLS_FieldValues("ExecutionStartDate", LogInfo.ExecutionStartDate.ToString(), ModEnums.FieldType.DATE));
                // The record to overwrite is chosen by LogInfo.Id.
                id = Functions.UpdateinBook(BookName, lstHeader, null, LogInfo.Id, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Update: " + ex.Message);
            }
            return id;
        }

        public int DeleteLogBySchedulingDocumentId(int schedulingDocumentId)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception($"No se encontro el book de encabezado {BookName}");
                }
                StringBuilder query = new StringBuilder();
                // Removes every log row of one scheduling document that has NUM_DOC above zero;
                // the return value is whatever ExecuteNonQuery reports.
                query.Append($"DELETE FROM {HeaderTableName} WHERE SchedulingDocumentId = {schedulingDocumentId} AND NUM_DOC > 0");
                return SqlHelper.ExecuteNonQuery(query.ToString(), ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteLogBySchedulingDocumentId: " + ex.Message, ex);
            }
        }

        public int DeleteLogs(DateTime SpecificDate, string Status = "2", bool DeleteAll = false)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontró el book de encabezado LogUUIDs");
                }

                // Keeps only the comma-separated entries that parse as integers, after trimming.
                // For example "2, 3,abc" becomes "2,3", and a null Status is treated as an empty
                // string.
                string statusList = string.Join(",", (Status ?? string.Empty).Split(',')
                    .Select(s => s.Trim())
                    .Where(s => int.TryParse(s, out _)));

                StringBuilder filtroSql = new StringBuilder();
                filtroSql.AppendLine("WITH Logs AS (");
                filtroSql.AppendLine("    SELECT ");
                filtroSql.AppendLine("        L.Num_doc, ");
                filtroSql.AppendLine("        L.schedulingdocumentid, ");
                filtroSql.AppendLine("        L.DescriptionStep, ");
                filtroSql.AppendLine("        L.FHA_ALTA,");
                // The two row numbers count each scheduling document's matching rows by FHA_ALTA
                // from both ends. The oldest row has RowAsc 1, and the newest has RowDesc 1.
                filtroSql.AppendLine("        ROW_NUMBER() OVER (PARTITION BY L.schedulingdocumentid ORDER BY L.FHA_ALTA ASC) AS RowAsc, ");
                filtroSql.AppendLine("        ROW_NUMBER() OVER (PARTITION BY L.schedulingdocumentid ORDER BY L.FHA_ALTA DESC) AS RowDesc ");
                filtroSql.AppendLine($"    FROM {HeaderTableName} L");
                filtroSql.AppendLine("		INNER JOIN schedulingdocument S ON L.schedulingdocumentid = S.Num_doc ");
                // Only logs whose scheduling document has one of the listed statuses and the key
                // CD_CFDI or CD_METADATOS are candidates.
                filtroSql.AppendLine($"    WHERE S.Status IN ({statusList}) ");
                filtroSql.AppendLine($"      AND S.DocumentKey IN ('CD_CFDI', 'CD_METADATOS') ");
                // Style 120 gives yyyy-mm-dd as the first ten characters, so rows match on the
                // calendar day of SpecificDate regardless of time of day.
                filtroSql.AppendLine($"      AND CONVERT(VARCHAR(10), L.FHA_ALTA, 120) = '{SpecificDate:yyyy-MM-dd}' ");
                filtroSql.AppendLine(")");

                filtroSql.AppendLine($"DELETE FROM {HeaderTableName}");
                filtroSql.AppendLine("WHERE Num_doc IN (");
                filtroSql.AppendLine("    SELECT Num_doc FROM Logs");
                // When DeleteAll is false, the first and last row of each document on that day are
                // kept. With five rows, RowAsc 1 and RowDesc 1 survive and the three middle rows
                // are deleted. A document with only one or two rows loses nothing.
                if (!DeleteAll)
                {
                    filtroSql.AppendLine("    WHERE RowAsc > 1 AND RowDesc > 1");
                }
                filtroSql.AppendLine(");");
                // Runs the CTE and the DELETE as a single batch and returns whatever
                // ExecuteNonQuery reports.
                return SqlHelper.ExecuteNonQuery(filtroSql.ToString(), ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteLogs: " + ex.Message, ex);
            }
        }
    }
}
