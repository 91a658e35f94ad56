using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Book RecalculatedValuesScheduledDocuments: las reglas de ejecución que cada documento
    /// programado recurrente copia de su horario por defecto, ligadas por SchedulingKey. Los días se
    /// guardan como en DefaultDocumentTypeSchedules (semana sin separador, mes separados por comas).
    /// </summary>
    public class CLS_RecalculatedValuesScheduledDocuments_DAL
    {
        public const string BookName = "RecalculatedValuesScheduledDocuments";

        public string ConnectionString { get; set; }

        public CLS_RecalculatedValuesScheduledDocuments_DAL(string ConnectionString = "")
        {
            // Uses IsNullOrEmpty, so unlike the other DALs a whitespace-only argument is kept as
            // the connection string.
            this.ConnectionString = string.IsNullOrEmpty(ConnectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : ConnectionString;
        }

        public List<CLS_RecalculatedValuesScheduledDocuments_Info> GetEntityObjects()
        {
            return Select("SELECT * FROM " + BookName + " WHERE NUM_DOC > 0");
        }

        /// <summary>
        /// Como GetEntityObjects, con el texto DefaultDayOrDate ("El/Los 2 Último(s) Día(s)").
        /// </summary>
        public List<CLS_RecalculatedValuesScheduledDocuments_Info> GetDocumentsTypes()
        {
            // The CASTs make + concatenate text; without them 'El/Los ' plus a numeric
            // DefaultInterval would be read as a sum. A null or non-positive interval gives ''.
            // Under the default null-concatenation setting, a null rule or unit makes the whole
            // text null, which leaves DefaultDayOrDate unset.
            return Select("SELECT *, CASE WHEN DefaultInterval > 0 THEN CAST('El/Los ' AS NVARCHAR(100)) + CAST(DefaultInterval AS NVARCHAR(100)) + ' ' + CAST(DefaultRule AS NVARCHAR(100)) + ' ' + CAST(DefaultUnitOfTime AS NVARCHAR(100)) ELSE '' END AS DefaultDayOrDate FROM " + BookName + " WHERE NUM_DOC > 0");
        }

        public CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObject(int Id)
        {
            // Returns null when the id does not exist or the row was negated.
            return Select("SELECT * FROM " + BookName + " WHERE NUM_DOC > 0 AND NUM_DOC = @Id", new SqlParameter("@Id", Id)).FirstOrDefault();
        }

        public CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObjectBySchedulingKey(string SchedulingKey)
        {
            // A null key is sent as an empty string, because a null-valued parameter counts as not
            // supplied. Returns the first match, or null.
            return Select("SELECT * FROM " + BookName + " WHERE NUM_DOC > 0 AND SchedulingKey = @SchedulingKey", new SqlParameter("@SchedulingKey", SchedulingKey ?? string.Empty)).FirstOrDefault();
        }

        public CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObject(DataRow row)
        {
            try
            {
                if (row.ItemArray.Length == 0)
                    throw new Exception("El row no tiene elementos validos");

                var info = new CLS_RecalculatedValuesScheduledDocuments_Info();
                // DataRow matches column names case-insensitively, so "num_doc" reads NUM_DOC. A
                // null column leaves its property at the default.
                if (row["num_doc"] != DBNull.Value) info.Id = Convert.ToInt32(row["num_doc"]);
                if (row["DefaultExecutionTime"] != DBNull.Value) info.DefaultExecutionTime = Convert.ToDateTime(row["DefaultExecutionTime"]);
                if (row["DefaultData"] != DBNull.Value) info.DefaultData = row["DefaultData"].ToString();
                if (row["DefaultPeriodicity"] != DBNull.Value) info.DefaultPeriodicity = (ServerZeroCore.Global.Enumeradores.ePeriodicidad)Convert.ToInt32(row["DefaultPeriodicity"]);
                // DBNull.ToString() is empty, so a null month rule is skipped without a DBNull
                // check.
                if (!string.IsNullOrEmpty(row["DefaultMonthRule"].ToString())) info.DefaultMonthRule = (ServerZeroCore.Global.Enumeradores.eReglasMensuales)Convert.ToInt32(row["DefaultMonthRule"]);
                // The day arrays are never null: an empty or null column gives an empty array.
                info.DefaultDaysOfWeek = !string.IsNullOrEmpty(row["DefaultDaysOfWeek"].ToString()) ? ServerZeroCore.Global.Funciones.GetSelectedDaysOfWeek(row["DefaultDaysOfWeek"].ToString()).ToArray() : new DayOfWeek[0];
                info.DefaultDaysOfMonth = !string.IsNullOrEmpty(row["DefaultDaysOfMonth"].ToString()) ? ServerZeroCore.Global.Funciones.GetSelectedDaysOfMonth(row["DefaultDaysOfMonth"].ToString()).ToArray() : new int[0];
                if (row["DefaultInterval"] != DBNull.Value) info.DefaultInterval = Convert.ToInt32(row["DefaultInterval"]);
                if (row["DefaultRule"] != DBNull.Value) info.DefaultRule = row["DefaultRule"].ToString();
                if (row["DefaultUnitOfTime"] != DBNull.Value) info.DefaultUnitOfTime = row["DefaultUnitOfTime"].ToString();
                // DefaultDayOrDate comes only from GetDocumentsTypes, and DefaultVoucherType is
                // guarded the same way, so rows lacking either column still map.
                if (row.Table.Columns.Contains("DefaultDayOrDate") && row["DefaultDayOrDate"] != DBNull.Value) info.DefaultDayOrDate = row["DefaultDayOrDate"].ToString();
                if (row["SchedulingKey"] != DBNull.Value) info.SchedulingKey = row["SchedulingKey"].ToString();
                if (row.Table.Columns.Contains("DefaultVoucherType") && row["DefaultVoucherType"] != DBNull.Value) info.DefaultVoucherType = row["DefaultVoucherType"].ToString();
                return info;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObject: " + ex.Message, ex); }
        }

        public int Insert(CLS_RecalculatedValuesScheduledDocuments_Info info)
        {
            try
            {
                return Functions.InsertinBook(BookName, GetFields(info), null, ConnectionString);
            }
            catch (Exception ex)
            { throw new Exception("Insert: " + ex.Message, ex); }
        }

        public int Update(CLS_RecalculatedValuesScheduledDocuments_Info info)
        {
            try
            {
                return Functions.UpdateinBook(BookName, GetFields(info), null, info.Id, ConnectionString);
            }
            catch (Exception ex)
            { throw new Exception("Update: " + ex.Message, ex); }
        }

        /// <summary>
        /// Borrado lógico: niega el NUM_DOC.
        /// </summary>
        public int Delete(int Id)
        {
            try
            {
                // Returns @@ROWCOUNT, or 0 when no row comes back. A row that is already negated
                // no longer matches @Id.
                return SqlHelper.ExecuteDatatableWithParameters("UPDATE " + BookName + " SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = @Id; SELECT @@ROWCOUNT", ConnectionString, new SqlParameter("@Id", Id)).Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0])).FirstOrDefault();
            }
            catch (Exception ex)
            { throw new Exception("Delete: " + ex.Message, ex); }
        }

        private List<CLS_RecalculatedValuesScheduledDocuments_Info> Select(string sql, params SqlParameter[] parameters)
        {
            try
            {
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString, parameters);
                // Every row goes through GetEntityObject, so one row that fails to map fails the
                // whole list.
                return dt.Rows.Cast<DataRow>().Select(GetEntityObject).ToList();
            }
            catch (Exception ex)
            { throw new Exception("Select: " + ex.Message, ex); }
        }

        private static List<CLS_FieldValues> GetFields(CLS_RecalculatedValuesScheduledDocuments_Info info)
        {
            if (info == null)
                throw new ArgumentNullException("El objeto no debe ser vacio");

            // Enum values are stored as their integers. Id is not among the fields; Update passes
            // it separately.
            var fields = new List<CLS_FieldValues>
            {
                new CLS_FieldValues("DefaultData", info.DefaultData),
                new CLS_FieldValues("DefaultPeriodicity", Convert.ToInt32(info.DefaultPeriodicity).ToString(), ModEnums.FieldType.cENTERO),
                new CLS_FieldValues("DefaultMonthRule", Convert.ToInt32(info.DefaultMonthRule).ToString(), ModEnums.FieldType.cENTERO),
                new CLS_FieldValues("DefaultInterval", info.DefaultInterval.ToString(), ModEnums.FieldType.cENTERO),
                new CLS_FieldValues("DefaultRule", info.DefaultRule),
                new CLS_FieldValues("DefaultUnitOfTime", info.DefaultUnitOfTime),
                new CLS_FieldValues("SchedulingKey", info.SchedulingKey),
                new CLS_FieldValues("DefaultVoucherType", info.DefaultVoucherType)
            };
            // Week days are joined without a separator and month days with commas: {1, 15, 31}
            // gives "1,15,31". Empty or null arrays are not sent, nor is an unset
            // DefaultExecutionTime.
            if (info.DefaultDaysOfWeek != null && info.DefaultDaysOfWeek.Length > 0)
                fields.Add(new CLS_FieldValues("DefaultDaysOfWeek", string.Join<int>(string.Empty, ServerZeroCore.Global.Funciones.ConvertSelectedDaysOfWeek(info.DefaultDaysOfWeek)), ModEnums.FieldType.cNUMERO));
            if (info.DefaultDaysOfMonth != null && info.DefaultDaysOfMonth.Length > 0)
                fields.Add(new CLS_FieldValues("DefaultDaysOfMonth", string.Join<int>(",", info.DefaultDaysOfMonth), ModEnums.FieldType.cNUMERO));
            if (info.DefaultExecutionTime != DateTime.MinValue)
                fields.Add(new CLS_FieldValues("DefaultExecutionTime", info.DefaultExecutionTime.ToString(), ModEnums.FieldType.cFECHAHORA));
            return fields;
        }
    }
}
