using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Historics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SATProcessCore.DataLayer.Historico
{
    /// <summary>
    /// Book HistoricalExecutionLog (base central): una fila por repaso histórico lanzado, si ya
    /// terminó de buscar incidencias (Status) y si ya se envió el correo con los resultados.
    /// </summary>
    public class CLS_HistoricalExecutionLog_DAL
    {
        public const string BookName = "HistoricalExecutionLog";

        /// <summary>
        /// Static, so every instance shares one lock: reads and saves through this class in one
        /// process never overlap. It does not hold other processes.
        /// </summary>
        private static readonly object LockObject = new object();

        public string ConnectionString { get; set; }

        public CLS_HistoricalExecutionLog_DAL(string connectionString = "")
        {
            // A null, empty or blank connection string falls back to the system connection.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Null cuando no hay una ejecución activa con ese NUM_DOC.
        /// </summary>
        public CLS_HistoricalExecutionLog_Info GetEntityObject(int ID)
        {
            return GetFirst($"SELECT * FROM {BookName} WHERE NUM_DOC > 0 AND NUM_DOC = @ID", new SqlParameter("@ID", ID));
        }

        /// <summary>
        /// La ejecución más reciente (mayor NUM_DOC); null si no hay ninguna.
        /// </summary>
        public CLS_HistoricalExecutionLog_Info GetLastEntityObject()
        {
            // There is no other filter. The highest active NUM_DOC counts as the most recent run,
            // whatever its Status or SendedEmail.
            return GetFirst($"SELECT TOP 1 * FROM {BookName} WHERE NUM_DOC > 0 ORDER BY NUM_DOC DESC");
        }

        /// <summary>
        /// params lets GetLastEntityObject pass no parameter at all.
        /// </summary>
        private CLS_HistoricalExecutionLog_Info GetFirst(string Sql, params SqlParameter[] Parameters)
        {
            try
            {
                lock (LockObject)
                {
                    DataTable dt = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameters);
                    return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        public CLS_HistoricalExecutionLog_Info GetEntityObject(DataRow row)
        {
            var info = new CLS_HistoricalExecutionLog_Info();
            if (row[CLS_HistoricalExecutionLog_Info.FieldNames.ID] != DBNull.Value) info.ID = Convert.ToInt32(row[CLS_HistoricalExecutionLog_Info.FieldNames.ID]);
            if (row[CLS_HistoricalExecutionLog_Info.FieldNames.ExecutionDate] != DBNull.Value) info.ExecutionDate = Convert.ToDateTime(row[CLS_HistoricalExecutionLog_Info.FieldNames.ExecutionDate]);
            // Convert.ToBoolean accepts a bit or a number, where any non-zero number is true, but
            // it throws FormatException on text such as "1".
            if (row[CLS_HistoricalExecutionLog_Info.FieldNames.Status] != DBNull.Value) info.Status = Convert.ToBoolean(row[CLS_HistoricalExecutionLog_Info.FieldNames.Status]);
            if (row[CLS_HistoricalExecutionLog_Info.FieldNames.WhoExecuted] != DBNull.Value) info.WhoExecuted = row[CLS_HistoricalExecutionLog_Info.FieldNames.WhoExecuted].ToString();
            if (row[CLS_HistoricalExecutionLog_Info.FieldNames.SendedEmail] != DBNull.Value) info.SendedEmail = Convert.ToBoolean(row[CLS_HistoricalExecutionLog_Info.FieldNames.SendedEmail]);
            return info;
        }

        /// <summary>
        /// ID 0 inserta la ejecución; cualquier otro la actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_HistoricalExecutionLog_Info info)
        {
            try
            {
                lock (LockObject)
                {
                    // The ID is not written as a field. ExecutionDate is written to the second,
                    // and both flags go as 1 or 0.
                    var fields = new List<CLS_FieldValues>
                    {
                        new CLS_FieldValues(CLS_HistoricalExecutionLog_Info.FieldNames.ExecutionDate, info.ExecutionDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                        new CLS_FieldValues(CLS_HistoricalExecutionLog_Info.FieldNames.Status, info.Status ? "1" : "0", ModEnums.FieldType.Logic),
                        new CLS_FieldValues(CLS_HistoricalExecutionLog_Info.FieldNames.WhoExecuted, info.WhoExecuted, ModEnums.FieldType.Text),
                        new CLS_FieldValues(CLS_HistoricalExecutionLog_Info.FieldNames.SendedEmail, info.SendedEmail ? "1" : "0", ModEnums.FieldType.Logic)
                    };
                    if (info.ID == 0)
                        return Functions.InsertinBook(BookName, fields, null, ConnectionString);

                    // A negative ID also lands here. The ID is returned whether or not a row
                    // matched.
                    Functions.UpdateinBook(BookName, fields, null, info.ID, ConnectionString);
                    return info.ID;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Save: " + ex.Message, ex);
            }
        }
    }
}
