using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Books ScheduledDocumentLog (una bitácora por solicitud de usuario de un documento programado)
    /// y ScheduledDocumentDetailLog (sus pasos).
    /// </summary>
    public class CLS_ScheduledDocumentLog_DAL
    {
        public const string BookName = "ScheduledDocumentLog";
        public const string DetailBookName = "ScheduledDocumentDetailLog";

        public string ConnectionString { get; set; }

        public CLS_ScheduledDocumentLog_DAL(string connectionString = "")
        {
            // A null, empty or blank argument falls back to the system connection string.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Null cuando la solicitud no tiene bitácora.
        /// </summary>
        public CLS_ScheduledDocumentLog_Info GetByUserRequestGuid(string userRequestGuid)
        {
            try
            {
                // A null guid is sent as an empty string, because a null-valued parameter counts
                // as not supplied.
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters($"SELECT * FROM {BookName} WHERE NUM_DOC > 0 AND UserRequestGuid = @Guid", ConnectionString, new SqlParameter("@Guid", userRequestGuid ?? string.Empty));
                if (dt.Rows.Count <= 0)
                    return null;

                // When several logs share the guid, only the first row is used.
                DataRow row = dt.Rows[0];
                // A null Sent reads as false.
                return new CLS_ScheduledDocumentLog_Info
                {
                    Id = Convert.ToInt32(row[CLS_ScheduledDocumentLog_Info.FieldNames.Id]),
                    ScheduledDocumentId = Convert.ToInt32(row[CLS_ScheduledDocumentLog_Info.FieldNames.ScheduledDocumentId]),
                    UserRequestGuid = Convert.ToString(row[CLS_ScheduledDocumentLog_Info.FieldNames.UserRequestGuid]),
                    Sent = row[CLS_ScheduledDocumentLog_Info.FieldNames.Sent] != DBNull.Value && Convert.ToBoolean(row[CLS_ScheduledDocumentLog_Info.FieldNames.Sent])
                };
            }
            catch (Exception ex)
            {
                throw new Exception("GetByUserRequestGuid: " + ex.Message, ex);
            }
        }

        public int Insert(CLS_ScheduledDocumentLog_Info log)
        {
            try
            {
                // Sent is written as "1" or "0" with type Logic, and ScheduledDocumentId as a
                // number.
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(CLS_ScheduledDocumentLog_Info.FieldNames.ScheduledDocumentId, log.ScheduledDocumentId.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_ScheduledDocumentLog_Info.FieldNames.UserRequestGuid, log.UserRequestGuid),
                    new CLS_FieldValues(CLS_ScheduledDocumentLog_Info.FieldNames.Sent, log.Sent ? "1" : "0", ModEnums.FieldType.Logic)
                };
                return Functions.InsertinBook(BookName, fields, null, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message, ex);
            }
        }

        public int InsertDetail(CLS_ScheduledDocumentDetailLog_Info detail)
        {
            try
            {
                // Both dates are always sent. LogType and LogLevel are stored as their integer
                // values, and Processed as "1" or "0".
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.ScheduledDocumentLogId, detail.ScheduledDocumentLogId.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.InitialDate, detail.InitialDate.ToString(), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.EndDate, detail.EndDate.ToString(), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.RFC, detail.RFC),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.LogType, ((int)detail.LogType).ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.Step, detail.Step),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.Attempts, detail.Attempts.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.Message, detail.Message),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.Processed, detail.Processed ? "1" : "0", ModEnums.FieldType.Logic),
                    new CLS_FieldValues(CLS_ScheduledDocumentDetailLog_Info.FieldNames.LogLevel, ((int)detail.LogLevel).ToString(), ModEnums.FieldType.Number)
                };
                return Functions.InsertinBook(DetailBookName, fields, null, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("InsertDetail: " + ex.Message, ex);
            }
        }
    }
}
