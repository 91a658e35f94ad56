/*
 * Stores and reads the default scheduling settings kept per document key in the
 * DefaultDocumentTypeSchedules book, mapping each row to a CLS_DefaultDocumentTypeSchedules_Info.
 * It also deploys and calls the SQL functions and stored procedures that recurring scheduled
 * documents depend on. All lookups build SQL text against HeaderTableName, and every returned row
 * passes through GetEntityObject(DataRow). Insert and Update hand a list of CLS_FieldValues to
 * Functions.InsertinBook and Functions.UpdateinBook. Delete only negates NUM_DOC, which is why
 * every read filters on NUM_DOC > 0. The Importar and Get methods call procedures by name, so on a
 * given database they expect the matching Create_ method to have run first.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    public class CLS_DefaultDocumentTypeSchedules_DAL
    {
        /// <summary>
        /// Declared here but never assigned or read by any method of this class.
        /// </summary>
        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MasterDAL;
        /// <summary>
        /// Connection string used by every query, command and deployment in this class. It is
        /// public and settable, so a value changed after construction applies to every later call.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Serves as the SQL table name and as the book name passed to Functions.InsertinBook and
        /// Functions.UpdateinBook.
        /// </summary>
        public const string BookName = "DefaultDocumentTypeSchedules";
        /// <summary>
        /// Set to BookName by the constructor and concatenated into every SELECT and into Delete's
        /// UPDATE. Each read, Insert and Update throws before touching the database if it is blank.
        /// </summary>
        string HeaderTableName = string.Empty;

        /// <summary>
        /// Uses the given connection string unless it is null or empty. In that case it falls back
        /// to the global system connection string. A whitespace-only argument is not empty, so it
        /// is kept as given.
        /// </summary>
        public CLS_DefaultDocumentTypeSchedules_DAL(string ConnectionString = "")
        {
            if (!string.IsNullOrEmpty(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
            }
            else
            {
                // Fallback used when the caller passes no connection string, including through the
                // default parameter value "".
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }

            // Without this assignment HeaderTableName stays empty, and every read, Insert and
            // Update would throw on its guard check.
            HeaderTableName = BookName;
        }

        /// <summary>
        /// Obtiene una lista de DefaultDocumentTypeSchedules
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public List<CLS_DefaultDocumentTypeSchedules_Info> GetEntityObjects()
        {
            // Created before the try so that a query with no rows returns an empty list rather
            // than null.
            List<CLS_DefaultDocumentTypeSchedules_Info> lstEntities = new List<CLS_DefaultDocumentTypeSchedules_Info>();

            try
            {
                // Guard check repeated in each query method. With the constructor always setting
                // the field to BookName, it only fires if the field becomes blank.
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // NUM_DOC > 0 excludes rows soft-deleted by Delete, which flips NUM_DOC negative.
                // This plain SELECT * has no DefaultDayOrDate column, so the mapped objects leave
                // that property unset.
                DataTable datatable = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0;", ConnectionString, 900);

                // A null table and a table with zero rows both yield the empty list created above.
                if (datatable == null || datatable.Rows.Count <= 0)
                    return lstEntities;

                foreach (DataRow row in datatable.Rows)
                {
                    // Each row is mapped by the DataRow overload below. A mapping failure for any
                    // row aborts the whole list and is rethrown with this method's name prefixed.
                    lstEntities.Add(GetEntityObject(row));
                }

                return lstEntities;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObjects: " + ex.Message, ex); }
        }

        /// <summary>
        /// Obtiene una lista de DefaultDocumentTypeSchedules
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public List<CLS_DefaultDocumentTypeSchedules_Info> GetDocumentsTypes()
        {
            List<CLS_DefaultDocumentTypeSchedules_Info> lstEntities = new List<CLS_DefaultDocumentTypeSchedules_Info>();

            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // Same filter as GetEntityObjects, plus a computed DefaultDayOrDate text. With
                // DefaultInterval 2, DefaultRule 'X' and DefaultUnitOfTime 'Y' the column reads
                // 'El/Los 2 X Y'; with DefaultInterval 0 or less it is ''. Under SQL Server's
                // default null concatenation, a NULL rule or unit makes the whole text NULL, and
                // the mapper then leaves the property unset.
                DataTable datatable = SqlHelper.ExecuteDatatable("SELECT *, CASE WHEN DefaultInterval > 0 THEN cast('El/Los ' as nvarchar(100)) + cast(DefaultInterval as nvarchar(100))+ ' '+ cast(DefaultRule as nvarchar(100))+ ' '+ cast(DefaultUnitOfTime as nvarchar(100)) ELSE '' END AS DefaultDayOrDate FROM " + HeaderTableName + " WHERE NUM_DOC > 0;", ConnectionString, 900);

                // An empty result returns the empty list instead of null.
                if (datatable == null || datatable.Rows.Count <= 0)
                    return lstEntities;

                foreach (DataRow row in datatable.Rows)
                {
                    // Rows here include DefaultDayOrDate, so the mapper's column check succeeds
                    // and fills that property.
                    lstEntities.Add(GetEntityObject(row));
                }

                return lstEntities;
            }
            catch (Exception ex)
            { throw new Exception("GetDocumentsTypes: " + ex.Message, ex); }
        }

        /// <summary>
        /// Obtiene un DefaultDocumentTypeSchedules por su Id
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObject(int Id)
        {
            // Returns null when no active row has this NUM_DOC.
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // Id is formatted as an integer. An Id of zero, a negative Id, or the Id of a
                // soft-deleted row (now stored as its negative) all fail NUM_DOC > 0 AND NUM_DOC =
                // Id, so the method returns null.
                DataTable datatable = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND NUM_DOC = {1};", HeaderTableName, Id), ConnectionString, 900);

                // Only the first row is mapped. NUM_DOC is matched exactly, so at most one active
                // row is expected.
                if (datatable.Rows.Count > 0)
                    return GetEntityObject(datatable.Rows[0]);

                return null;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObject: " + ex.Message, ex); }
        }

        /// <summary>
        /// Obtiene un DefaultDocumentTypeSchedules por su nombre
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByName(string Name)
        {
            // Looks up an active schedule by exact [Name]. It returns null when none matches.
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // Doubling single quotes keeps the name inside the SQL literal, so A'B is sent as
                // 'A''B'. A null Name concatenates as an empty string, so the query then looks for
                // [Name] = ''. TOP 1 has no ORDER BY, so the query does not fix which row is
                // returned when several share a name.
                DataTable datatable = SqlHelper.ExecuteDatatable("SELECT TOP 1 * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND [Name] = '" + Name?.Replace("'", "''") + "';", ConnectionString, 900);

                if (datatable.Rows.Count > 0)
                    return GetEntityObject(datatable.Rows[0]);

                return null;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObjectByName: " + ex.Message, ex); }
        }

        /// <summary>
        /// Obtiene un DefaultDocumentTypeSchedules por su DocumentKey y periodicidad
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByDocumentKeyAndPeriodicity(string DocumentKey, ServerZeroCore.Global.Enumeradores.ePeriodicidad DefaultPeriodicity)
        {
            // Matches both the document key and the periodicity. It returns the first active match
            // or null.
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // The periodicity enum is sent as its integer value and compared with the integer
                // DefaultPeriodicity column. The key gets the same quote doubling as in the name
                // lookup.
                DataTable datatable = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC > 0 AND DocumentKey = '{1}' AND DefaultPeriodicity = {2};", HeaderTableName, DocumentKey?.Replace("'", "''"), Convert.ToInt32(DefaultPeriodicity)), ConnectionString, 900);

                // Any further matches beyond the first row are ignored.
                if (datatable.Rows.Count > 0)
                    return GetEntityObject(datatable.Rows[0]);

                return null;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObjectByDocumentKeyAndPeriodicity: " + ex.Message, ex); }
        }

        /// <summary>
        /// Obtiene un DefaultDocumentTypeSchedules por su DocumentKey
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByDocumentKey(string DocumentKey)
        {
            // Returns one active row for the key, or null. Use GetDocumentsByDocumentKey when
            // every schedule for the key is needed.
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // A null key becomes DocumentKey = ''. TOP 1 without ORDER BY leaves the choice
                // among several rows with the same key to the server.
                DataTable datatable = SqlHelper.ExecuteDatatable("SELECT TOP 1 * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND DocumentKey = '" + DocumentKey?.Replace("'", "''") + "';", ConnectionString, 900);

                if (datatable.Rows.Count > 0)
                    return GetEntityObject(datatable.Rows[0]);

                return null;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObject: " + ex.Message, ex); }
        }

        /// <summary>
        /// Looks up an active schedule by its SchedulingKey and returns null when none is found.
        /// Errors are rethrown with the prefix "GetEntityObject:".
        /// </summary>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectBySchedulingKey(string SchedulingKey)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // Quotes are doubled as in the other text lookups, and a null key becomes an empty
                // literal.
                DataTable datatable = SqlHelper.ExecuteDatatable("SELECT TOP 1 * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND SchedulingKey = '" + SchedulingKey?.Replace("'", "''") + "';", ConnectionString, 900);

                if (datatable.Rows.Count > 0)
                    return GetEntityObject(datatable.Rows[0]);

                return null;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObject: " + ex.Message, ex); }
        }

        /// <summary>
        /// Obtiene una lista de DefaultDocumentTypeSchedules
        /// </summary>
        /// <returns>DefaultDocumentTypeSchedules</returns>
        public List<CLS_DefaultDocumentTypeSchedules_Info> GetDocumentsByDocumentKey(string DocumentKey)
        {
            // Returns every active schedule for one document key, each with the computed
            // DefaultDayOrDate text.
            List<CLS_DefaultDocumentTypeSchedules_Info> lstEntities = new List<CLS_DefaultDocumentTypeSchedules_Info>();

            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // The SELECT combines the DefaultDayOrDate expression of GetDocumentsTypes with a
                // DocumentKey filter. The string is split across two literals only for line
                // length; the joined SQL reads "cast(DefaultRule as nvarchar(100))".
                DataTable datatable = SqlHelper.ExecuteDatatable("SELECT *, CASE WHEN DefaultInterval > 0 THEN cast('El/Los ' as nvarchar(100)) + cast(DefaultInterval as nvarchar(100))+ ' '+ cast(DefaultRule as" +
                    " nvarchar(100))+ ' '+ cast(DefaultUnitOfTime as nvarchar(100)) ELSE '' END AS DefaultDayOrDate FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND DocumentKey = '" + DocumentKey?.Replace("'", "''") + "';", ConnectionString, 900);

                // No match yields an empty list rather than null.
                if (datatable == null || datatable.Rows.Count <= 0)
                    return lstEntities;

                foreach (DataRow row in datatable.Rows)
                {
                    lstEntities.Add(GetEntityObject(row));
                }

                return lstEntities;
            }
            catch (Exception ex)
            { throw new Exception("GetDocumentsByDocumentKey: " + ex.Message, ex); }
        }

        /// <summary>
        /// Maps one DataRow to an entity and is shared by every query above. Columns read without a
        /// Columns.Contains check must exist in the row's table, or the DataRow indexer throws an
        /// ArgumentException, which is rethrown with a "GetEntityObject:" prefix. Columns holding
        /// DBNull leave the property at the value the new entity starts with.
        /// </summary>
        public CLS_DefaultDocumentTypeSchedules_Info GetEntityObject(DataRow row)
        {
            try
            {
                // A row with no values at all is rejected before any column is read.
                if (row.ItemArray.Length == 0)
                    throw new Exception("El row no tiene elementos validos");

                CLS_DefaultDocumentTypeSchedules_Info DefaultDocumentTypeSchedulesInfo = new CLS_DefaultDocumentTypeSchedules_Info();

                // Column names are looked up case-insensitively by DataTable when no exact-case
                // match exists, so "num_doc" finds NUM_DOC.
                if (row["num_doc"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.Id = Convert.ToInt32(row["num_doc"]);

                if (row["Name"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.Name = row["Name"].ToString();

                if (row["DocumentKey"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DocumentKey = row["DocumentKey"].ToString();

                if (row["Manual"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.Manual = Convert.ToBoolean(row["Manual"]);

                if (row["Automatic"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.Automatic = Convert.ToBoolean(row["Automatic"]);

                if (row["Status"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.Status = Convert.ToBoolean(row["Status"]);

                // Convert.ToDateTime reads the stored value back. Insert and Update skip this
                // column when the property is DateTime.MinValue.
                if (row["DefaultExecutionTime"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultExecutionTime = Convert.ToDateTime(row["DefaultExecutionTime"]);

                if (row["DefaultData"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultData = row["DefaultData"].ToString();

                // The stored integer is cast to the enum without range checking, so an unknown
                // number gives an enum value with no named member.
                if (row["DefaultPeriodicity"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultPeriodicity = (ServerZeroCore.Global.Enumeradores.ePeriodicidad)Convert.ToInt32(row["DefaultPeriodicity"]);

                // DBNull.ToString() returns an empty string, so a NULL column also takes the
                // empty-array branch here. Insert writes this column as the integers from
                // ConvertSelectedDaysOfWeek joined with no separator, for example 1 and 3 become
                // "13".
                DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek = !string.IsNullOrEmpty(row["DefaultDaysOfWeek"].ToString()) ? ServerZeroCore.Global.Funciones.GetSelectedDaysOfWeek(row["DefaultDaysOfWeek"].ToString()).ToArray() : new DayOfWeek[0];
                // Insert writes days of month comma-separated, so {1, 15} is stored as "1,15" and
                // parsed back here. A NULL or empty column gives an empty array, never null.
                DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth = !string.IsNullOrEmpty(row["DefaultDaysOfMonth"].ToString()) ? ServerZeroCore.Global.Funciones.GetSelectedDaysOfMonth(row["DefaultDaysOfMonth"].ToString()).ToArray() : new int[0];
                // The empty-string test covers DBNull as well. When it holds, DefaultMonthRule
                // keeps the entity's initial value.
                if (!string.IsNullOrEmpty(row["DefaultMonthRule"].ToString()))
                    DefaultDocumentTypeSchedulesInfo.DefaultMonthRule = (ServerZeroCore.Global.Enumeradores.eReglasMensuales)Convert.ToInt32(row["DefaultMonthRule"]);

                // DefaultDayOrDate only exists in results from GetDocumentsTypes and
                // GetDocumentsByDocumentKey, so the Contains check lets plain SELECT * rows map
                // without it.
                if (row.Table.Columns.Contains("DefaultDayOrDate") && row["DefaultDayOrDate"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultDayOrDate = row["DefaultDayOrDate"].ToString();
                // Read as stored. The display text in DefaultDayOrDate is built only when this
                // value is greater than zero.
                if (row["DefaultInterval"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultInterval = Convert.ToInt32(row["DefaultInterval"]);

                if (row["DefaultRule"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultRule = row["DefaultRule"].ToString();
                if (row["DefaultUnitOfTime"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultUnitOfTime = row["DefaultUnitOfTime"].ToString();

                if (row["SchedulingKey"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.SchedulingKey = row["SchedulingKey"].ToString();
                // Guarded with Contains, so rows from a table lacking DefaultVoucherType still
                // map.
                if (row.Table.Columns.Contains("DefaultVoucherType") && row["DefaultVoucherType"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.DefaultVoucherType = row["DefaultVoucherType"].ToString();

                if (row["ScheduledDocumentTaskVersion"] != DBNull.Value)
                    DefaultDocumentTypeSchedulesInfo.ScheduledDocumentTaskVersion = row["ScheduledDocumentTaskVersion"].ToString();

                // The returned object is always new. Nothing is cached between calls.
                return DefaultDocumentTypeSchedulesInfo;
            }
            catch (Exception ex)
            { throw new Exception("GetEntityObject: " + ex.Message, ex); }
        }

        /// <summary>
        /// Inserta un registro en el Libro DefaultDocumentTypeSchedules
        /// </summary>
        /// <param name="DefaultDocumentTypeSchedulesInfo">DefaultDocumentTypeSchedules</param>
        /// <returns>Id del registro insertado</returns>
        public int Insert(CLS_DefaultDocumentTypeSchedules_Info DefaultDocumentTypeSchedulesInfo)
        {
            // Builds a field list from the entity and hands it to Functions.InsertinBook. The
            // method returns whatever integer that call produces.
            try
            {
                // A null entity is rejected before any database work.
                if (DefaultDocumentTypeSchedulesInfo == null)
                    throw new ArgumentNullException("El objeto no debe ser vacio");

                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // Each entry pairs a column name, the value as text and a ModEnums.FieldType.
                // Booleans go in as "True" or "False" from bool.ToString(). Enums go in as their
                // integer text, so a periodicity whose value is 3 becomes "3". Id is not in the
                // list, so NUM_DOC is never taken from the entity here.
                List<CLS_FieldValues> lstValuesHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("Name", DefaultDocumentTypeSchedulesInfo.Name, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DocumentKey", DefaultDocumentTypeSchedulesInfo.DocumentKey, ModEnums.FieldType.cTEXTO),
                    new CLS_FieldValues("Automatic", DefaultDocumentTypeSchedulesInfo.Automatic.ToString().Trim(), ModEnums.FieldType.cBOOLEANO),
                    new CLS_FieldValues("Manual", DefaultDocumentTypeSchedulesInfo.Manual.ToString().Trim(), ModEnums.FieldType.cBOOLEANO),
                    new CLS_FieldValues("Status", DefaultDocumentTypeSchedulesInfo.Status.ToString().Trim(), ModEnums.FieldType.cBOOLEANO),
                    new CLS_FieldValues("DefaultData", DefaultDocumentTypeSchedulesInfo.DefaultData, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DefaultPeriodicity", Convert.ToInt32(DefaultDocumentTypeSchedulesInfo.DefaultPeriodicity).ToString(), ModEnums.FieldType.cENTERO),
                    new CLS_FieldValues("DefaultMonthRule", Convert.ToInt32(DefaultDocumentTypeSchedulesInfo.DefaultMonthRule).ToString(), ModEnums.FieldType.cENTERO),
                    new CLS_FieldValues("DefaultInterval", DefaultDocumentTypeSchedulesInfo.DefaultInterval.ToString().Trim(),ModEnums.FieldType.cENTERO),
                    new CLS_FieldValues("DefaultRule", DefaultDocumentTypeSchedulesInfo.DefaultRule, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DefaultUnitOfTime", DefaultDocumentTypeSchedulesInfo.DefaultUnitOfTime, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("SchedulingKey", DefaultDocumentTypeSchedulesInfo.SchedulingKey, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DefaultVoucherType", DefaultDocumentTypeSchedulesInfo.DefaultVoucherType, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("ScheduledDocumentTaskVersion", DefaultDocumentTypeSchedulesInfo.ScheduledDocumentTaskVersion, ModEnums.FieldType.cNUMERO)
                };
                // Days of week are added only when the array is non-null and non-empty. An empty
                // selection leaves the column out of the insert entirely.
                if (DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek != null && DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek.Length > 0)
                    lstValuesHeader.Add(new CLS_FieldValues("DefaultDaysOfWeek", string.Join<int>(string.Empty, ServerZeroCore.Global.Funciones.ConvertSelectedDaysOfWeek(DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek)), ModEnums.FieldType.cNUMERO));
                // Days of month are stored comma-joined, which is the form
                // GetEntityObject(DataRow) parses back.
                if (DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth != null && DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth.Length > 0)
                    lstValuesHeader.Add(new CLS_FieldValues("DefaultDaysOfMonth", string.Join<int>(",", DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth), ModEnums.FieldType.cNUMERO));
                // DateTime.MinValue stands for "no execution time", so the column is omitted.
                // Other values are written with DateTime.ToString() under the current culture.
                if (DefaultDocumentTypeSchedulesInfo.DefaultExecutionTime != DateTime.MinValue)
                    lstValuesHeader.Add(new CLS_FieldValues("DefaultExecutionTime", DefaultDocumentTypeSchedulesInfo.DefaultExecutionTime.ToString().Trim(), ModEnums.FieldType.cFECHAHORA));

                return Functions.InsertinBook(BookName, lstValuesHeader, null, ConnectionString);
            }
            catch (Exception ex)
            { throw new Exception("Insert: " + ex.Message, ex); }
        }


        /// <summary>
        /// Builds the same field list as Insert and updates the book row identified by the entity's
        /// Id. Errors are rethrown with the prefix "Insert:".
        /// </summary>
        public int Update(CLS_DefaultDocumentTypeSchedules_Info DefaultDocumentTypeSchedulesInfo)
        {
            try
            {
                if (DefaultDocumentTypeSchedulesInfo == null)
                    throw new ArgumentNullException("El objeto no debe ser vacio");

                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado DefaultDocumentTypeSchedules");

                // Field list identical to Insert's. Any column added to one method needs the same
                // entry here to keep reads and writes symmetric.
                List<CLS_FieldValues> lstValuesHeader = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("Name", DefaultDocumentTypeSchedulesInfo.Name, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DocumentKey", DefaultDocumentTypeSchedulesInfo.DocumentKey, ModEnums.FieldType.cTEXTO),
                    new CLS_FieldValues("Automatic", DefaultDocumentTypeSchedulesInfo.Automatic.ToString().Trim(), ModEnums.FieldType.cBOOLEANO),
                    new CLS_FieldValues("Manual", DefaultDocumentTypeSchedulesInfo.Manual.ToString().Trim(), ModEnums.FieldType.cBOOLEANO),
                    new CLS_FieldValues("Status", DefaultDocumentTypeSchedulesInfo.Status.ToString().Trim(), ModEnums.FieldType.cBOOLEANO),
                    new CLS_FieldValues("DefaultData", DefaultDocumentTypeSchedulesInfo.DefaultData, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DefaultPeriodicity", Convert.ToInt32(DefaultDocumentTypeSchedulesInfo.DefaultPeriodicity).ToString(), ModEnums.FieldType.cENTERO),
                    new CLS_FieldValues("DefaultMonthRule", Convert.ToInt32(DefaultDocumentTypeSchedulesInfo.DefaultMonthRule).ToString(), ModEnums.FieldType.cENTERO),
                    new CLS_FieldValues("DefaultInterval", DefaultDocumentTypeSchedulesInfo.DefaultInterval.ToString().Trim(),ModEnums.FieldType.cENTERO),
                    new CLS_FieldValues("DefaultRule", DefaultDocumentTypeSchedulesInfo.DefaultRule, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DefaultUnitOfTime", DefaultDocumentTypeSchedulesInfo.DefaultUnitOfTime, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("SchedulingKey", DefaultDocumentTypeSchedulesInfo.SchedulingKey, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("DefaultVoucherType", DefaultDocumentTypeSchedulesInfo.DefaultVoucherType, ModEnums.FieldType.cNUMERO),
                    new CLS_FieldValues("ScheduledDocumentTaskVersion", DefaultDocumentTypeSchedulesInfo.ScheduledDocumentTaskVersion, ModEnums.FieldType.cNUMERO)
                };
                // As in Insert, an empty days-of-week array means the column is not sent at all.
                if (DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek != null && DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek.Length > 0)
                    lstValuesHeader.Add(new CLS_FieldValues("DefaultDaysOfWeek", string.Join<int>(string.Empty, ServerZeroCore.Global.Funciones.ConvertSelectedDaysOfWeek(DefaultDocumentTypeSchedulesInfo.DefaultDaysOfWeek)), ModEnums.FieldType.cNUMERO));
                if (DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth != null && DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth.Length > 0)
                    lstValuesHeader.Add(new CLS_FieldValues("DefaultDaysOfMonth", string.Join<int>(",", DefaultDocumentTypeSchedulesInfo.DefaultDaysOfMonth), ModEnums.FieldType.cNUMERO));
                // A MinValue execution time is not sent.
                if (DefaultDocumentTypeSchedulesInfo.DefaultExecutionTime != DateTime.MinValue)
                    lstValuesHeader.Add(new CLS_FieldValues("DefaultExecutionTime", DefaultDocumentTypeSchedulesInfo.DefaultExecutionTime.ToString().Trim(), ModEnums.FieldType.cFECHAHORA));

                // The entity's Id selects the row. An Id of 0 or the negative Id of a soft-deleted
                // row is passed through unchanged.
                return Functions.UpdateinBook(BookName, lstValuesHeader, null, DefaultDocumentTypeSchedulesInfo.Id, ConnectionString);
            }
            catch (Exception ex)
            { throw new Exception("Insert: " + ex.Message, ex); }
        }


        /// <summary>
        /// Elimina un registro en el Libro DefaultDocumentTypeSchedules
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>numero de registros eliminados</returns>
        public int Delete(int Id)
        {
            // Soft delete that multiplies NUM_DOC by -1, so record 7 becomes -7 and disappears
            // from every read filtered on NUM_DOC > 0. A second call with 7 matches nothing. A
            // call with -7 would turn that row back into 7.
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                // HeaderTableName and Id are interpolated directly into the statement text.
                sbQuery.AppendLine($@"UPDATE {HeaderTableName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {Id}");
                // The batch ends with SELECT @@RowCount, giving the number of rows the UPDATE
                // touched. The method returns ExecuteNonQuery's result converted to int.
                sbQuery.AppendLine("SELECT @@RowCount");

                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(sbQuery.ToString(), ConnectionString, 900));
            }
            catch (Exception ex)
            { throw new Exception("Delete: " + ex.Message, ex); }
        }

        /// <summary>
        /// Deploys the GetDateRange SQL function from the embedded script. If it is missing, the
        /// script runs as written. If it exists and Funciones.StoredProcedureRequiresUpdate reports
        /// a difference, the script runs as an ALTER. If it exists and is current, nothing runs, so
        /// repeated calls are harmless.
        /// </summary>
        public void Create_GetDateRange()
        {
            try
            {
                // The unmodified CREATE script is what gets compared with the database, before any
                // rewrite to ALTER.
                string fileText = Resources.GetDateRange;

                // Existence is checked by name through SqlHelper.StoreProcedureExists, the same
                // helper used for the procedures below.
                if (SqlHelper.StoreProcedureExists("GetDateRange", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("GetDateRange", fileText, ConnectionString))
                    {
                        // The rewrite matches exactly "CREATE FUNCTION", case-sensitive and with
                        // one space. A script spelled differently would still run as CREATE
                        // against an existing object and fail.
                        fileText = fileText.Replace("CREATE FUNCTION", "ALTER FUNCTION");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_GetDateRange: " + ex.Message, ex); }
        }

        /// <summary>
        /// Metodo para crear la funcion GetDownloadCenterTemplateFields
        /// </summary>
        public void Create_GetDownloadCenterTemplateFields()
        {
            // Same create-or-alter sequence as Create_GetDateRange, applied to the
            // GetDownloadCenterTemplateFields function script.
            try
            {
                string fileText = Resources.GetDownloadCenterTemplateFields;

                if (SqlHelper.StoreProcedureExists("GetDownloadCenterTemplateFields", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("GetDownloadCenterTemplateFields", fileText, ConnectionString))
                    {
                        // Only the exact text "CREATE FUNCTION" is turned into ALTER.
                        fileText = fileText.Replace("CREATE FUNCTION", "ALTER FUNCTION");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_GetDownloadCenterTemplateFields: " + ex.Message, ex); }
        }

        /// <summary>
        /// Metodo para crear la funcion GetEnumProcessAs
        /// </summary>
        public void Create_GetEnumProcessAs()
        {
            // Same create-or-alter sequence, for the GetEnumProcessAs function script.
            try
            {
                string fileText = Resources.GetEnumProcessAs;

                if (SqlHelper.StoreProcedureExists("GetEnumProcessAs", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("GetEnumProcessAs", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE FUNCTION", "ALTER FUNCTION");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_GetEnumProcessAs: " + ex.Message, ex); }
        }

        /// <summary>
        /// Metodo para crear la funcion GetStartDateByFiscalYear
        /// </summary>
        public void Create_GetStartDateByFiscalYear()
        {
            // Same create-or-alter sequence, for the GetStartDateByFiscalYear function script.
            try
            {
                string fileText = Resources.GetStartDateByFiscalYear;

                if (SqlHelper.StoreProcedureExists("GetStartDateByFiscalYear", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("GetStartDateByFiscalYear", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE FUNCTION", "ALTER FUNCTION");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_GetStartDateByFiscalYear: " + ex.Message, ex); }
        }

        /// <summary>
        /// Metodo para crear la funcion SplitString
        /// </summary>
        public void Create_SplitString()
        {
            // Same create-or-alter sequence, for the SplitString function script.
            try
            {
                string fileText = Resources.SplitString;

                if (SqlHelper.StoreProcedureExists("SplitString", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SplitString", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE FUNCTION", "ALTER FUNCTION");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SplitString: " + ex.Message, ex); }
        }

        /// <summary>
        /// Create-or-alter for a stored procedure rather than a function.
        /// GetDocumentsRecurringDefaultOrManual calls this procedure by name, so this method must
        /// have run on the target database first.
        /// </summary>
        public void Create_SP_GetDocumentsRecurringDefaultOrManual()
        {
            try
            {
                string fileText = Resources.SP_GetDocumentsRecurringDefaultOrManual;

                if (SqlHelper.StoreProcedureExists("SP_GetDocumentsRecurringDefaultOrManual", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_GetDocumentsRecurringDefaultOrManual", fileText, ConnectionString))
                    {
                        // Procedures are rewritten on the exact text "CREATE PROCEDURE", not
                        // "CREATE FUNCTION". A script using the short form CREATE PROC would not
                        // be altered.
                        fileText = fileText.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SP_GetDocumentsRecurringDefaultOrManual: " + ex.Message, ex); }
        }

        /// <summary>
        /// Deploys the procedure that GetDocumentsRecurringDefaultOrManualBySchedulingKey calls. It
        /// uses the same create-or-alter steps as above.
        /// </summary>
        public void Create_SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey()
        {
            try
            {
                string fileText = Resources.SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey;

                if (SqlHelper.StoreProcedureExists("SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey: " + ex.Message, ex); }
        }

        /// <summary>
        /// metodo para crear el sp  SP_UpdateRecurrentDocuments
        /// </summary>
        public void Create_SP_UpdateRecurrentDocuments()
        {
            // Same create-or-alter procedure deployment, for the SP_UpdateRecurrentDocuments
            // script.
            try
            {
                string fileText = Resources.SP_UpdateRecurrentDocuments;

                if (SqlHelper.StoreProcedureExists("SP_UpdateRecurrentDocuments", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_UpdateRecurrentDocuments", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SP_UpdateRecurrentDocuments: " + ex.Message, ex); }
        }

        /// <summary>
        /// metodo para crear el sp  SP_SaveSchedulingDocumentRecurrente
        /// </summary>
        public void Create_SP_SaveSchedulingDocumentRecurrente()
        {
            // Same create-or-alter procedure deployment, for the
            // SP_SaveSchedulingDocumentRecurrente script.
            try
            {
                string fileText = Resources.SP_SaveSchedulingDocumentRecurrente;

                if (SqlHelper.StoreProcedureExists("SP_SaveSchedulingDocumentRecurrente", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_SaveSchedulingDocumentRecurrente", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SP_SaveSchedulingDocumentRecurrente: " + ex.Message, ex); }
        }

        /// <summary>
        /// metodo para crear el sp  SP_UpdateUniqueDocuments
        /// </summary>
        public void Create_SP_UpdateUniqueDocuments()
        {
            // Same create-or-alter procedure deployment, for the SP_UpdateUniqueDocuments script.
            try
            {
                string fileText = Resources.SP_UpdateUniqueDocuments;

                if (SqlHelper.StoreProcedureExists("SP_UpdateUniqueDocuments", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_UpdateUniqueDocuments", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SP_UpdateUniqueDocuments: " + ex.Message, ex); }
        }

        /// <summary>
        /// Deploys the procedure that ImportarRecurringScheduledDocumentsDefaultOrManual calls. It
        /// uses the same create-or-alter steps.
        /// </summary>
        public void Create_SP_RecurringScheduledDocumentsDefaultOrManual()
        {
            try
            {
                string fileText = Resources.SP_RecurringScheduledDocumentsDefaultOrManual;

                if (SqlHelper.StoreProcedureExists("SP_RecurringScheduledDocumentsDefaultOrManual", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_RecurringScheduledDocumentsDefaultOrManual", fileText, ConnectionString))
                    {
                        fileText = fileText.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                        SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
                    }
                }
                else
                    SqlHelper.ExecuteNonQuery(fileText, ConnectionString, 900);
            }
            catch (Exception ex)
            { throw new Exception("Create_SP_RecurringScheduledDocumentsDefaultOrManual: " + ex.Message, ex); }
        }

        /// <summary>
        /// Runs SP_RecurringScheduledDocumentsDefaultOrManual with fifteen typed parameters. If the
        /// procedure returns a first row with a non-empty ERRORMESSAGE, the method logs it and
        /// returns it as text. Otherwise it returns null, so null means the call reported no error.
        /// Database or connection failures are rethrown as exceptions instead.
        /// </summary>
        public string ImportarRecurringScheduledDocumentsDefaultOrManual(string DocumentKey, string SchedulingKey, string ProjectsId, string ProjectsToDeleteId, int DefaultPeriodicity, int DefaultInterval, DateTime DefaultExecutionTime, string DefaultRule, string DefaultUnitOfTime, string ScheduledName, int? DefaultMonthRule, int? DefaultDaysOfWeek, int? DefaultDaysOfMonth, int IsDefault, int DefaultVoucherType)
        {
            try
            {
                // The connection is opened here and disposed by the using block, also on the
                // return from inside it.
                using (var connection = new System.Data.SqlClient.SqlConnection(ConnectionString))
                {
                    connection.Open();
                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SP_RecurringScheduledDocumentsDefaultOrManual", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // 900 seconds, matching the value passed to SqlHelper elsewhere in this
                        // class.
                        command.CommandTimeout = 900;
                        // Text parameters are declared as nvarchar(200). The procedure receives
                        // the values exactly as the caller passed them.
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DocumentKey", SqlDbType.NVarChar, 200)).Value = DocumentKey;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SchedulingKey", SqlDbType.NVarChar, 200)).Value = SchedulingKey;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ProjectsId", SqlDbType.NVarChar, 200)).Value = ProjectsId;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ProjectsToDeleteId", SqlDbType.NVarChar, 200)).Value = ProjectsToDeleteId;
                        // Periodicity and interval arrive as plain ints, so the caller converts
                        // any enum to its number first.
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultPeriodicity", SqlDbType.Int)).Value = DefaultPeriodicity;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultInterval", SqlDbType.Int)).Value = DefaultInterval;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultExecutionTime", SqlDbType.DateTime)).Value = DefaultExecutionTime;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultRule", SqlDbType.NVarChar, 200)).Value = DefaultRule;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultUnitOfTime", SqlDbType.NVarChar, 200)).Value = DefaultUnitOfTime;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ScheduledName", SqlDbType.NVarChar, 200)).Value = ScheduledName;
                        // A null int? boxes to null, and ?? then sends DBNull, which reaches the
                        // procedure as SQL NULL. A value such as 2 is sent as 2.
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultMonthRule", SqlDbType.Int)).Value = (object)DefaultMonthRule ?? DBNull.Value;
                        // Days of week and days of month are single ints here, not the strings
                        // stored in the book, so the caller has to encode them first.
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultDaysOfWeek", SqlDbType.Int)).Value = (object)DefaultDaysOfWeek ?? DBNull.Value;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultDaysOfMonth", SqlDbType.Int)).Value = (object)DefaultDaysOfMonth ?? DBNull.Value;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsDefault", SqlDbType.Int)).Value = IsDefault;
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DefaultVoucherType", SqlDbType.Int)).Value = DefaultVoucherType;
                        using (var adapter = new System.Data.SqlClient.SqlDataAdapter(command))
                        {
                            DataTable dtResultado = new DataTable();
                            // Fill uses the already open connection and leaves it open for the
                            // using block to close.
                            adapter.Fill(dtResultado);
                            // Only the first row's ERRORMESSAGE is inspected. If rows come back
                            // without that column, the indexer throws and the exception is
                            // rethrown with this method's prefix.
                            if (dtResultado != null && dtResultado.Rows.Count > 0 && !string.IsNullOrEmpty(dtResultado.Rows[0]["ERRORMESSAGE"].ToString()))
                            {
                                // The message is logged under this method's name before it is
                                // returned to the caller.
                                Funciones.Log($"SP_RecurringScheduledDocumentsDefaultOrManual: {dtResultado.Rows[0]["ERRORMESSAGE"]}", "ImportarRecurringScheduledDocumentsDefaultOrManual");
                                return dtResultado.Rows[0]["ERRORMESSAGE"].ToString();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception("ImportarRecurringScheduledDocumentsDefaultOrManual: " + ex.Message, ex);
            }
            // Reached when the result is empty or the first ERRORMESSAGE is blank.
            return null;
        }

        /// <summary>
        /// Obtiene los documentos que se generaron por medio de un agendamiento con SchedulingKey recibido como parámetro
        /// </summary>
        /// <param name="schedulingKey"></param>
        /// <returns></returns>
        public DataTable GetDocumentsRecurringDefaultOrManualBySchedulingKey(string schedulingKey)
        {
            // Created outside the try, so a procedure returning no rows yields an empty table,
            // never null.
            DataTable dtResultado = new DataTable();
            try
            {
                using (var connection = new System.Data.SqlClient.SqlConnection(ConnectionString))
                {
                    connection.Open();
                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandTimeout = 900;
                        // The scheduling key is the only input and is sent as nvarchar(200).
                        command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SchedulingKey", SqlDbType.NVarChar, 200)).Value = schedulingKey;
                        using (var adapter = new System.Data.SqlClient.SqlDataAdapter(command))
                        {
                            // Fill creates the table's columns from whatever the procedure
                            // returns, so the shape of this table is set by the deployed script.
                            adapter.Fill(dtResultado);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception("Error al ejecutar SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey: " + ex.Message, ex);
            }
            return dtResultado;
        }

        /// <summary>
        /// Obtiene los documentos que están calendarizados para generarse automáticamente (aun no generados)
        /// </summary>
        /// <returns></returns>
        public DataTable GetDocumentsRecurringDefaultOrManual()
        {
            // Same pattern as the scheduling-key variant but with no parameters. The result is an
            // empty table when nothing is returned.
            DataTable dtResultado = new DataTable();
            try
            {
                using (var connection = new System.Data.SqlClient.SqlConnection(ConnectionString))
                {
                    connection.Open();
                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SP_GetDocumentsRecurringDefaultOrManual", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandTimeout = 900;
                        using (var adapter = new System.Data.SqlClient.SqlDataAdapter(command))
                        {
                            // The connection was opened above, and the using blocks close and
                            // dispose it after the fill.
                            adapter.Fill(dtResultado);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception("Error al ejecutar SP_GetDocumentsRecurringDefaultOrManual: " + ex.Message, ex);
            }
            return dtResultado;
        }

    }
}
