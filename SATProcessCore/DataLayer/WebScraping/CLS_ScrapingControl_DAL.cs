using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.WebScraping;

namespace SATProcessCore.DataLayer.WebScraping
{
    /// <summary>
    /// The book ScrapingControl of the central database: one document per project and day.
    /// </summary>
    public class CLS_ScrapingControl_DAL
    {
        public const string BookName = "ScrapingControl";

        public string ConnectionString { get; set; }

        public CLS_ScrapingControl_DAL(string connectionString)
        {
            // A null, empty or whitespace string falls back to the system connection string.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// The project's counter of that day; null when there is none.
        /// </summary>
        public CLS_ScrapingControl_Info GetEntityObject(int projectId, DateTime date)
        {
            // CAST AS DATE and date.Date compare the day only, so a row stamped at any time of
            // that day matches. With duplicates, the highest NUM_DOC wins.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC > 0 AND {1} = @ProjectId AND CAST({2} AS DATE) = @Date ORDER BY NUM_DOC DESC", BookName, CLS_ScrapingControl_Info.FieldNames.ProjectId, CLS_ScrapingControl_Info.FieldNames.Fecha),
                ConnectionString, new SqlParameter("@ProjectId", projectId), new SqlParameter("@Date", date.Date));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new CLS_ScrapingControl_Info
            {
                Id = Convert.ToInt32(row[CLS_ScrapingControl_Info.FieldNames.Id]),
                ProjectId = Convert.ToInt32(row[CLS_ScrapingControl_Info.FieldNames.ProjectId]),
                Fecha = Convert.ToDateTime(row[CLS_ScrapingControl_Info.FieldNames.Fecha]),
                TotalDownloaded = row[CLS_ScrapingControl_Info.FieldNames.TotalDownloaded] == DBNull.Value ? 0 : Convert.ToInt32(row[CLS_ScrapingControl_Info.FieldNames.TotalDownloaded]),
                Available = row[CLS_ScrapingControl_Info.FieldNames.Available] == DBNull.Value || Convert.ToBoolean(row[CLS_ScrapingControl_Info.FieldNames.Available])
            };
        }

        public int Insert(CLS_ScrapingControl_Info info)
        {
            return Functions.InsertinBook(BookName, GetFieldValues(info), null, ConnectionString);
        }

        public int Update(CLS_ScrapingControl_Info info)
        {
            return Functions.UpdateinBook(BookName, GetFieldValues(info), null, info.Id, ConnectionString);
        }

        /// <summary>
        /// Deletes the counters of the days up to that date; returns how many.
        /// </summary>
        public int DeleteUntil(DateTime date)
        {
            // This deletes every project's rows, with no NUM_DOC filter. The comparison keeps
            // date's time part, so a midnight date keeps that day's rows stamped after midnight.
            // The trailing SELECT @@ROWCOUNT supplies the single cell read here.
            return Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters(
                string.Format("DELETE FROM {0} WHERE {1} <= @Date; SELECT @@ROWCOUNT;", BookName, CLS_ScrapingControl_Info.FieldNames.Fecha),
                ConnectionString, new SqlParameter("@Date", date)).Rows[0][0]);
        }

        private static List<CLS_FieldValues> GetFieldValues(CLS_ScrapingControl_Info info)
        {
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_ScrapingControl_Info.FieldNames.ProjectId, info.ProjectId.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_ScrapingControl_Info.FieldNames.Fecha, info.Fecha.ToString(CultureInfo.CurrentCulture), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_ScrapingControl_Info.FieldNames.TotalDownloaded, info.TotalDownloaded.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(CLS_ScrapingControl_Info.FieldNames.Available, info.Available ? "1" : "0", ModEnums.FieldType.Logic)
            };
        }
    }
}
