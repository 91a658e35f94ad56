using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using ServerZeroCore.EntityObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Book ScheduledTask: the scheduled task of each recurring scheduled document, keyed by the
    /// document's id (Key). The days of the week and of the month are kept as comma lists.
    /// </summary>
    public class CLS_ScheduledTask_DAL
    {
        public const string BookName = "ScheduledTask";

        /// <summary>
        /// Static, so every instance shares it: reads and writes of this book through this class in
        /// one process run one at a time. It does not hold other processes.
        /// </summary>
        private static readonly object LockObject = new object();

        public string ConnectionString { get; set; }

        public CLS_ScheduledTask_DAL(string connectionString = "")
        {
            // A null, empty or blank connection string falls back to the system connection.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Null when no active task has this key.
        /// </summary>
        public CLS_ScheduledTask_Info GetEntityObject(string Key)
        {
            try
            {
                lock (LockObject)
                {
                    // More than one active row may carry the same Key, and ordering by NUM_DOC
                    // descending makes the highest one the result. A null Key is sent as an empty
                    // string, never as SQL NULL.
                    DataTable dt = SqlHelper.ExecuteDatatableWithParameters($"SELECT * FROM {BookName} WHERE NUM_DOC > 0 AND [Key] = @Key ORDER BY NUM_DOC DESC", ConnectionString, new SqlParameter("@Key", Key ?? string.Empty));
                    return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
                }
            }
            catch (Exception ex)
            {
                // The message gains the method name, and the original exception stays as the inner
                // exception.
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        public CLS_ScheduledTask_Info GetEntityObject(DataRow row)
        {
            var info = new CLS_ScheduledTask_Info();
            // Each column is copied only when it is not NULL, so a NULL column leaves the property
            // at the value a new Info starts with.
            if (row["NUM_DOC"] != DBNull.Value) info.Id = Convert.ToInt32(row["NUM_DOC"]);
            if (row["Key"] != DBNull.Value) info.Key = row["Key"].ToString();
            if (row["TaskKey"] != DBNull.Value) info.TaskKey = row["TaskKey"].ToString();
            if (row["Date"] != DBNull.Value) info.Date = Convert.ToDateTime(row["Date"]);
            if (row["Time"] != DBNull.Value) info.Time = Convert.ToDateTime(row["Time"]);
            // The stored number is cast to the enum without a check, so a number the enum does not
            // define is kept as is.
            if (row["Periodicity"] != DBNull.Value) info.Periodicity = (ePeriodicidad)Convert.ToInt32(row["Periodicity"]);
            if (row["Frequency"] != DBNull.Value) info.Frequency = Convert.ToInt32(row["Frequency"]);
            if (row["MonitorTime"] != DBNull.Value) info.MonitorTime = Convert.ToInt32(row["MonitorTime"]);
            if (row["MonthRule"] != DBNull.Value) info.MonthRule = (eReglasMensuales)Convert.ToInt32(row["MonthRule"]);
            // Each entry is trimmed and blank entries are dropped: " 1, 15,,31" gives 1, 15 and
            // 31, and an empty string gives an empty array. A non-numeric entry throws
            // FormatException.
            if (row["DaysOfMonth"] != DBNull.Value) info.DaysOfMonth = SplitList(row["DaysOfMonth"].ToString()).ToArray();
            // Days are stored as DayOfWeek numbers with Sunday as 0, so "1,5" reads as Monday and
            // Friday.
            if (row["DaysOfWeek"] != DBNull.Value) info.DaysOfWeek = SplitList(row["DaysOfWeek"].ToString()).Select(x => (DayOfWeek)x).ToArray();
            if (row["Retries"] != DBNull.Value) info.Retries = Convert.ToInt32(row["Retries"]);
            if (row["RetryTime"] != DBNull.Value) info.RetryTime = Convert.ToInt32(row["RetryTime"]);
            if (row["Enabled"] != DBNull.Value) info.Enabled = Convert.ToBoolean(row["Enabled"]);
            return info;
        }

        private static IEnumerable<int> SplitList(string value)
        {
            return value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToInt32(x.Trim()));
        }

        /// <summary>
        /// NUM_DOC is not one of the fields; Update addresses the row by info.Id. Dates are written
        /// to the second, a null day array as an empty list, and week days as the same numbers
        /// GetEntityObject reads back.
        /// </summary>
        private List<CLS_FieldValues> GetFieldValues(CLS_ScheduledTask_Info info)
        {
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues("Key", info.Key, ModEnums.FieldType.vString),
                new CLS_FieldValues("TaskKey", info.TaskKey, ModEnums.FieldType.vString),
                new CLS_FieldValues("Date", info.Date.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.vDate),
                new CLS_FieldValues("Time", info.Time.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.vDate),
                new CLS_FieldValues("Periodicity", ((int)info.Periodicity).ToString(), ModEnums.FieldType.vInt),
                new CLS_FieldValues("Frequency", info.Frequency.ToString(), ModEnums.FieldType.vInt),
                new CLS_FieldValues("MonitorTime", info.MonitorTime.ToString(), ModEnums.FieldType.vInt),
                new CLS_FieldValues("MonthRule", ((int)info.MonthRule).ToString(), ModEnums.FieldType.vInt),
                new CLS_FieldValues("DaysOfMonth", string.Join(",", info.DaysOfMonth ?? new int[0]), ModEnums.FieldType.vString),
                new CLS_FieldValues("DaysOfWeek", string.Join(",", (info.DaysOfWeek ?? new DayOfWeek[0]).Select(x => (int)x)), ModEnums.FieldType.vString),
                new CLS_FieldValues("Retries", info.Retries.ToString(), ModEnums.FieldType.vInt),
                new CLS_FieldValues("RetryTime", info.RetryTime.ToString(), ModEnums.FieldType.vInt),
                new CLS_FieldValues("Enabled", info.Enabled ? "1" : "0", ModEnums.FieldType.Logic)
            };
        }

        public int Insert(CLS_ScheduledTask_Info info)
        {
            try
            {
                lock (LockObject)
                {
                    return Functions.InsertinBook(BookName, GetFieldValues(info), null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message, ex);
            }
        }

        public int Update(CLS_ScheduledTask_Info info)
        {
            try
            {
                lock (LockObject)
                {
                    Functions.UpdateinBook(BookName, GetFieldValues(info), null, info.Id, ConnectionString);
                    // Returns the Id it was given, whether or not a row changed.
                    return info.Id;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Update: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Negates NUM_DOC of the task's rows, which every read here then leaves out.
        /// </summary>
        public int LogicallyDelete(string Key)
        {
            try
            {
                lock (LockObject)
                {
                    // Negating keeps the number, so negating again restores the row. Only positive
                    // rows are touched, so a second call does not flip it back. Returns the number
                    // of rows changed.
                    return RowCount($"UPDATE {BookName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC > 0 AND [Key] = @Key", Key);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LogicallyDelete: " + ex.Message, ex);
            }
        }

        public int Delete(string Key)
        {
            try
            {
                lock (LockObject)
                {
                    // Only active rows are removed; rows already logically deleted stay.
                    return RowCount($"DELETE FROM {BookName} WHERE NUM_DOC > 0 AND [Key] = @Key", Key);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Delete: " + ex.Message, ex);
            }
        }

        private int RowCount(string Sql, string Key)
        {
            // SELECT @@ROWCOUNT has to follow the statement directly to report that statement's
            // count as a one-cell table. If that table has no row, the result is 0.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(Sql + "; SELECT @@ROWCOUNT", ConnectionString, new SqlParameter("@Key", Key ?? string.Empty));
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][0]) : 0;
        }
    }
}
