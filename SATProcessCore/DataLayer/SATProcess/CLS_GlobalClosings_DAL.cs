using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.SATProcess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.SATProcess
{
    /// <summary>
    /// The monthly closings of the projects (book GlobalClosings of the central database).
    /// </summary>
    public class CLS_GlobalClosings_DAL
    {
        public const string BookName = "GlobalClosings";

        public string ConnectionString { get; set; }
        /// <summary>
        /// Reads use HeaderTableName, but Insert and Update always write to BookName. Changing this
        /// field redirects only the reads.
        /// </summary>
        public string HeaderTableName = BookName;

        public CLS_GlobalClosings_DAL(string connectionString = "")
        {
            // A null, empty or whitespace string falls back to the system connection string.
            this.ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// The live closing of the project's month; null when the month has none.
        /// </summary>
        public CLS_GlobalClosings_Info GetEntityObjectByYearMonthAndProjectID(int Year, int Month, int ProjectId)
        {
            // NUM_DOC > 0 keeps only live documents. When several exist for the same month, the
            // one with the highest NUM_DOC wins.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 AND ClosedYear = @Year AND ClosedMonth = @Month AND ProjectID = @ProjectId ORDER BY NUM_DOC DESC", HeaderTableName),
                ConnectionString, new SqlParameter("@Year", Year), new SqlParameter("@Month", Month), new SqlParameter("@ProjectId", ProjectId));
            return dt.Rows.Count == 0 ? null : GetEntityObject(dt.Rows[0]);
        }

        public int Insert(CLS_GlobalClosings_Info GlobalClosing)
        {
            // There is no null check, so a null GlobalClosing throws NullReferenceException inside
            // GetFields.
            return Functions.InsertinBook(BookName, GetFields(GlobalClosing), null, ConnectionString);
        }

        public int Update(CLS_GlobalClosings_Info GlobalClosing)
        {
            // GlobalClosing.ID picks the row to update; it is not among the sent fields.
            return Functions.UpdateinBook(BookName, GetFields(GlobalClosing), null, GlobalClosing.ID, ConnectionString);
        }

        private static List<CLS_FieldValues> GetFields(CLS_GlobalClosings_Info Info)
        {
            // ClosingDate is sent as text in the current culture's date format.
            List<CLS_FieldValues> Fields = new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.ProjectID, Info.ProjectID.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.ProjectName, Info.ProjectName, ModEnums.FieldType.Text),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.ClosedYear, Info.ClosedYear.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.ClosedMonth, Info.ClosedMonth.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.ClosingDate, Info.ClosingDate.ToString(), ModEnums.FieldType.Date),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.TotalCFDI, Info.TotalCFDI.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.TotalMetadata, Info.TotalMetadata.ToString(), ModEnums.FieldType.Double),
                new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.IsClosed, (Info.IsClosed ? 1 : 0).ToString(), ModEnums.FieldType.Logic)
            };
            // A month never reopened keeps its reopening date empty.
            if (Info.ReopeningDate != DateTime.MinValue)
                Fields.Add(new CLS_FieldValues(CLS_GlobalClosings_Info.FieldNames.ReopeningDate, Info.ReopeningDate.ToString(), ModEnums.FieldType.Date));
            return Fields;
        }

        /// <summary>
        /// Only ID must be non-null; Convert.ToInt32 on DBNull throws InvalidCastException. Any
        /// other null column leaves the property at its default.
        /// </summary>
        public CLS_GlobalClosings_Info GetEntityObject(DataRow row)
        {
            CLS_GlobalClosings_Info info = new CLS_GlobalClosings_Info();
            info.ID = Convert.ToInt32(row[CLS_GlobalClosings_Info.FieldNames.ID]);
            if (row[CLS_GlobalClosings_Info.FieldNames.ProjectID] != DBNull.Value) info.ProjectID = Convert.ToInt32(row[CLS_GlobalClosings_Info.FieldNames.ProjectID]);
            if (row[CLS_GlobalClosings_Info.FieldNames.ProjectName] != DBNull.Value) info.ProjectName = row[CLS_GlobalClosings_Info.FieldNames.ProjectName].ToString();
            if (row[CLS_GlobalClosings_Info.FieldNames.ClosedYear] != DBNull.Value) info.ClosedYear = Convert.ToInt32(row[CLS_GlobalClosings_Info.FieldNames.ClosedYear]);
            if (row[CLS_GlobalClosings_Info.FieldNames.ClosedMonth] != DBNull.Value) info.ClosedMonth = Convert.ToInt32(row[CLS_GlobalClosings_Info.FieldNames.ClosedMonth]);
            if (row[CLS_GlobalClosings_Info.FieldNames.ClosingDate] != DBNull.Value) info.ClosingDate = Convert.ToDateTime(row[CLS_GlobalClosings_Info.FieldNames.ClosingDate]);
            // A null reopening date stays DateTime.MinValue, which GetFields then leaves out.
            // Loading a record and updating it therefore keeps the column empty.
            if (row[CLS_GlobalClosings_Info.FieldNames.ReopeningDate] != DBNull.Value) info.ReopeningDate = Convert.ToDateTime(row[CLS_GlobalClosings_Info.FieldNames.ReopeningDate]);
            if (row[CLS_GlobalClosings_Info.FieldNames.TotalCFDI] != DBNull.Value) info.TotalCFDI = Convert.ToDouble(row[CLS_GlobalClosings_Info.FieldNames.TotalCFDI]);
            if (row[CLS_GlobalClosings_Info.FieldNames.TotalMetadata] != DBNull.Value) info.TotalMetadata = Convert.ToDouble(row[CLS_GlobalClosings_Info.FieldNames.TotalMetadata]);
            // Convert.ToBoolean accepts both a bit and a numeric value, where 0 is false.
            if (row[CLS_GlobalClosings_Info.FieldNames.IsClosed] != DBNull.Value) info.IsClosed = Convert.ToBoolean(row[CLS_GlobalClosings_Info.FieldNames.IsClosed]);
            return info;
        }
    }
}
