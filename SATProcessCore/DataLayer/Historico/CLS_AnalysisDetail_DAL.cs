using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Historics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SATProcessCore.DataLayer.Historico
{
    /// <summary>
    /// Book AnalysisDetail (base del proyecto): un mes de un análisis histórico.
    /// </summary>
    public class CLS_AnalysisDetail_DAL
    {
        public const string BookName = "AnalysisDetail";

        public string ConnectionString { get; set; }

        public CLS_AnalysisDetail_DAL(string connectionString = "")
        {
            // A null, empty or blank connection string falls back to the system connection.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Los meses del análisis, del más antiguo al más reciente.
        /// </summary>
        public List<CLS_AnalysisDetail_Info> GetEntityObjectsByAnalysisID(int AnalysisID)
        {
            try
            {
                var list = new List<CLS_AnalysisDetail_Info>();
                // Ordering by year and then by month keeps the months in calendar order, so
                // December of one year comes before January of the next. Logically deleted months
                // (NUM_DOC ≤ 0) are left out.
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                    $"SELECT * FROM {BookName} WHERE NUM_DOC > 0 AND {CLS_AnalysisDetail_Info.FieldNames.AnalysisID} = @AnalysisID ORDER BY [{CLS_AnalysisDetail_Info.FieldNames.Year}], {CLS_AnalysisDetail_Info.FieldNames.MonthNumber}",
                    ConnectionString, new SqlParameter("@AnalysisID", AnalysisID));
                // No match gives an empty list, never null.
                foreach (DataRow row in dt.Rows)
                    list.Add(GetEntityObject(row));
                return list;
            }
            catch (Exception ex)
            {
                // The original exception stays as the inner exception.
                throw new Exception("GetEntityObjectsByAnalysisID: " + ex.Message, ex);
            }
        }

        public CLS_AnalysisDetail_Info GetEntityObject(DataRow row)
        {
            var info = new CLS_AnalysisDetail_Info();
            // A NULL column leaves the property at the value a new Info starts with.
            if (row[CLS_AnalysisDetail_Info.FieldNames.ID] != DBNull.Value) info.ID = Convert.ToInt32(row[CLS_AnalysisDetail_Info.FieldNames.ID]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.AnalysisID] != DBNull.Value) info.AnalysisID = Convert.ToInt32(row[CLS_AnalysisDetail_Info.FieldNames.AnalysisID]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.Year] != DBNull.Value) info.Year = Convert.ToInt32(row[CLS_AnalysisDetail_Info.FieldNames.Year]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.MonthNumber] != DBNull.Value) info.MonthNumber = Convert.ToInt32(row[CLS_AnalysisDetail_Info.FieldNames.MonthNumber]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.Invoices] != DBNull.Value) info.Invoices = Convert.ToInt32(row[CLS_AnalysisDetail_Info.FieldNames.Invoices]);
            // Step is cast to eHistoricStep without a check, so an undefined number is kept as is.
            if (row[CLS_AnalysisDetail_Info.FieldNames.Step] != DBNull.Value) info.Step = (eHistoricStep)Convert.ToInt32(row[CLS_AnalysisDetail_Info.FieldNames.Step]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.Solved] != DBNull.Value) info.Solved = Convert.ToBoolean(row[CLS_AnalysisDetail_Info.FieldNames.Solved]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.Result] != DBNull.Value) info.Result = row[CLS_AnalysisDetail_Info.FieldNames.Result].ToString();
            if (row[CLS_AnalysisDetail_Info.FieldNames.WhoSolved] != DBNull.Value) info.WhoSolved = row[CLS_AnalysisDetail_Info.FieldNames.WhoSolved].ToString();
            if (row[CLS_AnalysisDetail_Info.FieldNames.StartDate] != DBNull.Value) info.StartDate = Convert.ToDateTime(row[CLS_AnalysisDetail_Info.FieldNames.StartDate]);
            if (row[CLS_AnalysisDetail_Info.FieldNames.EndDate] != DBNull.Value) info.EndDate = Convert.ToDateTime(row[CLS_AnalysisDetail_Info.FieldNames.EndDate]);
            return info;
        }

        /// <summary>
        /// ID 0 inserta el mes; cualquier otro lo actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_AnalysisDetail_Info info)
        {
            try
            {
                // The ID is not written as a field; it only chooses between insert and update
                // below. Dates go as text to the second, so milliseconds are dropped, and Solved
                // goes as 1 or 0.
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.AnalysisID, info.AnalysisID.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.Year, info.Year.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.MonthNumber, info.MonthNumber.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.Invoices, info.Invoices.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.Step, ((int)info.Step).ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.Solved, info.Solved ? "1" : "0", ModEnums.FieldType.Logic),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.Result, info.Result, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.WhoSolved, info.WhoSolved, ModEnums.FieldType.Text),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.StartDate, info.StartDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                    new CLS_FieldValues(CLS_AnalysisDetail_Info.FieldNames.EndDate, info.EndDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date)
                };
                if (info.ID == 0)
                    return Functions.InsertinBook(BookName, fields, null, ConnectionString);

                // A negative ID also lands here. The ID is returned whether or not a row matched.
                Functions.UpdateinBook(BookName, fields, null, info.ID, ConnectionString);
                return info.ID;
            }
            catch (Exception ex)
            {
                throw new Exception("Save: " + ex.Message, ex);
            }
        }
    }
}
