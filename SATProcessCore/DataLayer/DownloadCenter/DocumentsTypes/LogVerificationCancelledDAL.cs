using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Bitácora de la verificación de cancelados de los documentos programados (book
    /// LogVerificationCancelled): un registro por paso, por documento y RFC.
    /// </summary>
    public class LogVerificationCancelledDAL
    {
        public const string BookName = "LogVerificationCancelled";
        public string ConnectionString { get; set; }

        /// <summary>
        /// Sin cadena de conexión usa la del sistema.
        /// </summary>
        public LogVerificationCancelledDAL(string connectionString)
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
        }

        public int Insert(LogVerificationCancelledInfo LogInfo)
        {
            try
            {
                // A null entry is rejected before any field is read.
                if (LogInfo == null) throw new Exception("No se recibió parámetro para agregar.");
                // Fields given no type take the default type of CLS_FieldValues. Enums are written
                // as their numbers and ResultStep as 1 or 0. ExecutionStartDate uses ToString()
                // with no format, so its text follows the current culture.
                List<CLS_FieldValues> lstHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.RFC, LogInfo.RFC),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.SchedulingDocumentId, LogInfo.SchedulingDocumentId),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.ExecutionStartDate, LogInfo.ExecutionStartDate.ToString(), ModEnums.FieldType.DATE),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.VoucherType, ((int)LogInfo.VoucherType).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.DescriptionStep, LogInfo.DescriptionStep),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.ResultStep, (LogInfo.ResultStep ? 1 : 0).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.ErrorMessage, LogInfo.ErrorMessage),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.LogType, ((int)LogInfo.LogType).ToString(), ModEnums.FieldType.INTEGER),
                    new CLS_FieldValues(LogVerificationCancelledInfo.FieldNames.LogLevel, ((int)LogInfo.LogLevel).ToString(), ModEnums.FieldType.INTEGER)
                };
                return Functions.InsertinBook(BookName, lstHeader, null, ConnectionString);
            }
            catch (Exception ex)
            {
                // Only the message is carried over; the original exception is not attached.
                throw new Exception("Insert: " + ex.Message);
            }
        }

        /// <summary>
        /// Borra los registros del documento programado para ese RFC. Devuelve los borrados.
        /// </summary>
        public int DeleteLogBySchedulingDocumentIdAndRfc(int SchedulingDocumentId, string Rfc)
        {
            try
            {
                // The delete runs against the book's header table, looked up by book name. A blank
                // name stops here before any delete.
                string tableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                if (string.IsNullOrWhiteSpace(tableName)) throw new Exception($"No se encontro el book de encabezado {BookName}");
                // CommandTimeout 900 lets the delete run for up to 15 minutes. Only active rows
                // (NUM_DOC > 0) are removed.
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                using (SqlCommand command = new SqlCommand($"DELETE FROM [{tableName}] WHERE SchedulingDocumentId = @SchedulingDocumentId AND RFC = @RFC AND NUM_DOC > 0", connection) { CommandTimeout = 900 })
                {
                    // The id is sent as text.
                    command.Parameters.AddWithValue("@SchedulingDocumentId", SchedulingDocumentId.ToString());
                    // A null Rfc is sent as NULL. RFC = NULL matches no row, so nothing is deleted
                    // and 0 is returned.
                    command.Parameters.AddWithValue("@RFC", (object)Rfc ?? DBNull.Value);
                    connection.Open();
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteLogBySchedulingDocumentIdAndRfc: " + ex.Message, ex);
            }
        }
    }
}
