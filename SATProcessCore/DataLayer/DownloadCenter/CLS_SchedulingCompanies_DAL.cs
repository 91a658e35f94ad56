/*
 * Reads and writes rows of the SchedulingCompanies table, where each row links a scheduling
 * document to one company and holds its status, dates, progress and result text. Query methods
 * build SQL text from the table name and argument values, run it through SqlHelper, and map each
 * DataRow to a CLS_SchedulingCompanies_Info through GetEntityObject(DataRow). Insert and Update
 * instead pass a list of CLS_FieldValues to Functions.InsertinBook and UpdateinBook. Every SELECT
 * keeps only rows with NUM_DOC > 0, and LogicallyDelete hides a row by negating its NUM_DOC.
 * Database work runs under one static lock shared by all instances, and each failure is rethrown
 * with the method's name prefixed to the message.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Each public method takes the shared static lock before it touches the database, so calls
    /// from all instances run one at a time. GetEntityObject(DataRow) takes that lock again while
    /// the list readers already hold it, which C# lock allows on the same thread.
    /// </summary>
    public class CLS_SchedulingCompanies_DAL
    {
        #region Variables

        /// <summary>
        /// Set once to BookName in the constructor and used as the table name in SQL text; most
        /// methods check that it is not blank before building a query.
        /// </summary>
        private string HeaderTableName = string.Empty;

        private CLS_MAESTRA MasterDAL;

        /// <summary>
        /// Serves both as the table name in the SQL strings and as the book name passed to
        /// Functions.InsertinBook and UpdateinBook, so both paths reach the same table.
        /// </summary>
        public const string BookName = "SchedulingCompanies";

        /// <summary>
        /// Static, so every instance shares it whatever its connection string: two instances
        /// pointed at different databases still wait on each other.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Public and settable, so a caller can point later calls at another database after
        /// construction.
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion Variables

        #region "---- Constructor ----"

        public CLS_SchedulingCompanies_DAL(string connectionString = "")
        {
            // A null, empty or whitespace-only argument falls back to the system connection string
            // in the global config; any other value is used as given.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
            HeaderTableName = BookName;
        }

        #endregion "---- Constructor ----"

        #region GetEntities

        public List<CLS_SchedulingCompanies_Info> GetEntityObjects()
        {
            // Returned as it is when no rows match, so callers get an empty list rather than null.
            List<CLS_SchedulingCompanies_Info> cls_obs_entities = new List<CLS_SchedulingCompanies_Info>();
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Rows with a NUM_DOC of zero or below are filtered out here, including rows
                    // hidden by LogicallyDelete. SELECT * supplies every column that
                    // GetEntityObject(DataRow) reads.
                    DataTable dt = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0;", ConnectionString, 900);
                    if (dt.Rows.Count <= 0)
                        return cls_obs_entities;

                    foreach (DataRow row in dt.Rows)
                        cls_obs_entities.Add(GetEntityObject(row));

                    return cls_obs_entities;
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException. GetEntityObject(DataRow) wraps
                // its own errors too, so a mapping failure shows a stacked message such as
                // "GetEntityObjects: GetEntityObject: ...".
                throw new Exception("GetEntityObjects: " + ex.Message, ex);
            }
        }

        public CLS_SchedulingCompanies_Info GetEntityObject(int Id)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Id is matched against NUM_DOC, which must also be positive, so passing the
                    // negated Id of a logically deleted row returns null instead of that row.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND NUM_DOC = {1};", HeaderTableName, Id), ConnectionString, 900);
                    // Only the first row is mapped, and no match gives null rather than an
                    // exception.
                    return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        public CLS_SchedulingCompanies_Info GetEntityObject(int SchedulingDocumentId, int CompanyId)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Matches on the document and company pair. If several live rows share that
                    // pair, only the first row the database returns is mapped.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND SchedulingDocumentId = {1} AND  CompanyId = {2};", HeaderTableName, SchedulingDocumentId, CompanyId), ConnectionString, 900);
                    return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        #endregion GetEntities

        #region UpdateEntities

        public int UpdateStatus(int Id, eStatus Status)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Writes the enum's underlying integer into Status and returns the count that
                    // ExecuteNonQuery reports, so 0 means no live row had that NUM_DOC.
                    return SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET Status = {1} WHERE NUM_DOC > 0 AND NUM_DOC = {2};", HeaderTableName, Convert.ToInt32(Status), Id), ConnectionString, 900);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateStatus: " + ex.Message, ex);
            }
        }

        public int UpdateStatusAndStartDate(int Id, eStatus Status, DateTime StartDate)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // StartDate is written as a quoted literal in the fixed yyyy-MM-dd HH:mm:ss
                    // pattern, which does not depend on the current culture; fractions of a second
                    // are dropped.
                    return SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET Status = {1}, StartDate='{2:yyyy-MM-dd HH:mm:ss}' WHERE NUM_DOC > 0 AND NUM_DOC = {3};",
                        HeaderTableName, Convert.ToInt32(Status), StartDate, Id), ConnectionString, 900);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateStatusAndStartDate: " + ex.Message, ex);
            }
        }

        public int UpdateStartDate(int Id, DateTime StartDate)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Uses the same fixed date pattern as UpdateStatusAndStartDate and leaves
                    // Status untouched.
                    return SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET StartDate='{1:yyyy-MM-dd HH:mm:ss}' WHERE NUM_DOC > 0 AND NUM_DOC = {2};",
                        HeaderTableName, StartDate, Id), ConnectionString, 900);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateStartDate: " + ex.Message, ex);
            }
        }

        public List<CLS_SchedulingCompanies_Info> GetSchedulingCompaniesBySchedulingDocumentId(int SchedulingDocumentId)
        {
            List<CLS_SchedulingCompanies_Info> SchedulingCompanies = new List<CLS_SchedulingCompanies_Info>();
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND  SchedulingDocumentId = {1};", HeaderTableName, SchedulingDocumentId), ConnectionString, 900);
                    // Returns the empty list both when the DataTable is null and when it has no
                    // rows.
                    if (dt == null || dt.Rows.Count <= 0)
                        return SchedulingCompanies;

                    foreach (DataRow row in dt.Rows)
                        SchedulingCompanies.Add(GetEntityObject(row));

                    return SchedulingCompanies;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetDocumentSchedulingByCurrentDate: " + ex.Message, ex);
            }
        }

        public DataTable GetSchedulingCompanies(int SchedulingDocumentId)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    var sb = new StringBuilder();
                    // Returns a raw DataTable of display columns instead of entities. EndDate is
                    // reported only when Status is 2 and is null otherwise, so a row with Status 1
                    // and a stored EndDate shows EndDate as null.
                    sb.Append("SELECT NUM_DOC, Rfc, Company, Result, Information,StartDate, CASE WHEN Status = 2 THEN EndDate ELSE null END AS [EndDate], CompanyId,  Status,");
                    // DownloadStatus and VerificationStatus fall back to Status when their stored
                    // value is NULL: Status 2 with DownloadStatus NULL comes back as
                    // DownloadStatus 2.
                    sb.Append("CASE WHEN DownloadStatus IS NULL THEN Status ELSE DownloadStatus END AS DownloadStatus,");
                    sb.Append("CASE WHEN VerificationStatus IS NULL THEN Status ELSE VerificationStatus END AS VerificationStatus,");
                    // The trailing space keeps ProgressPorcentage apart from the FROM clause
                    // appended next.
                    sb.Append("ProgressPorcentage ");
                    sb.AppendFormat("FROM {0} ", HeaderTableName);
                    sb.AppendFormat("WHERE NUM_DOC > 0 AND SchedulingDocumentId = {0};", SchedulingDocumentId);
                    // The projection leaves out SchedulingDocumentId and LastModification, so
                    // these rows lack columns that GetEntityObject(DataRow) reads.
                    return SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, 900);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetSchedulingCompanies: " + ex.Message, ex);
            }
        }

        public DataTable GetSchedulingCompaniesById(int SchedulingDocumentId, int CompanyId)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Uses the same projection and fallbacks as GetSchedulingCompanies, narrowed
                    // to one company within the document.
                    var sb = new StringBuilder();
                    sb.Append("SELECT NUM_DOC, Rfc, Company, Result, Information,StartDate, CASE WHEN Status = 2 THEN EndDate ELSE null END AS [EndDate], CompanyId,  Status,");
                    sb.Append("CASE WHEN DownloadStatus IS NULL THEN Status ELSE DownloadStatus END AS DownloadStatus,");
                    sb.Append("CASE WHEN VerificationStatus IS NULL THEN Status ELSE VerificationStatus END AS VerificationStatus,");
                    sb.Append("ProgressPorcentage ");
                    sb.AppendFormat("FROM {0} ", HeaderTableName);
                    sb.AppendFormat("WHERE NUM_DOC > 0 AND SchedulingDocumentId = {0} AND CompanyId = {1};", SchedulingDocumentId, CompanyId);
                    return SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, 900);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetSchedulingCompanies: " + ex.Message, ex);
            }
        }

        public CLS_SchedulingCompanies_Info GetEntityObject(DataRow row)
        {
            try
            {
                lock (LockObject)
                {
                    // A row with no columns is rejected at once. The row's table must also contain
                    // every column read below, because the DataRow indexer throws for an unknown
                    // column name even where the value would have been DBNull.
                    if (row.ItemArray.Length == 0)
                        throw new Exception("El row no tiene elementos validos");

                    // Each property is set only when its column is not DBNull, so a null column
                    // leaves the property at the value the new object starts with.
                    CLS_SchedulingCompanies_Info SchedulingCompaniesInfo = new CLS_SchedulingCompanies_Info();
                    if (row["num_doc"] != DBNull.Value)
                        SchedulingCompaniesInfo.Id = Convert.ToInt32(row["num_doc"]);

                    if (row["SchedulingDocumentId"] != DBNull.Value)
                        SchedulingCompaniesInfo.SchedulingDocumentId = Convert.ToInt32(row["SchedulingDocumentId"]);

                    if (row["CompanyId"] != DBNull.Value)
                        SchedulingCompaniesInfo.CompanyId = Convert.ToInt32(row["CompanyId"]);

                    if (row["Rfc"] != DBNull.Value)
                        SchedulingCompaniesInfo.Rfc = row["Rfc"].ToString();

                    if (row["Company"] != DBNull.Value)
                        SchedulingCompaniesInfo.Company = row["Company"].ToString();

                    // Stored integers are cast straight to eStatus. C# accepts an integer that
                    // matches no named member, so no range check happens here.
                    if (row["Status"] != DBNull.Value)
                        SchedulingCompaniesInfo.Status = (eStatus)Convert.ToInt32(row["Status"]);

                    if (row["StartDate"] != DBNull.Value)
                        SchedulingCompaniesInfo.StartDate = Convert.ToDateTime(row["StartDate"]);

                    if (row["EndDate"] != DBNull.Value)
                        SchedulingCompaniesInfo.EndDate = Convert.ToDateTime(row["EndDate"]);

                    if (row["Result"] != DBNull.Value)
                        SchedulingCompaniesInfo.Result = row["Result"].ToString();

                    if (row["Information"] != DBNull.Value)
                        SchedulingCompaniesInfo.Information = row["Information"].ToString();

                    if (row["DownloadStatus"] != DBNull.Value)
                        SchedulingCompaniesInfo.DownloadStatus = (eStatus)Convert.ToInt32(row["DownloadStatus"]);

                    if (row["VerificationStatus"] != DBNull.Value)
                        SchedulingCompaniesInfo.VerificationStatus = (eStatus)Convert.ToInt32(row["VerificationStatus"]);

                    if (row["ProgressPorcentage"] != DBNull.Value)
                        SchedulingCompaniesInfo.ProgressPorcentage = Convert.ToDouble(row["ProgressPorcentage"]);

                    if (row["LastModification"] != DBNull.Value)
                        SchedulingCompaniesInfo.LastModification = Convert.ToDateTime(row["LastModification"]);

                    return SchedulingCompaniesInfo;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        #endregion UpdateEntities

        #region InsertUpdateDeleteEntities

        public Int32 Insert(CLS_SchedulingCompanies_Info SchedulingCompaniesInfo)
        {
            Int32 Result;
            try
            {
                lock (LockObject)
                {
                    // Null input is rejected before any field is read, and the catch below rewraps
                    // the error with an "Insert: " prefix.
                    if (SchedulingCompaniesInfo == null)
                        throw new ArgumentNullException("El objeto no debe ser vacio");

                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Rfc and Company are trimmed, so they must not be null; a null value throws
                    // and comes back as an Insert failure. Result and Information go in untrimmed
                    // and may be null. Enum fields are stored as their integers.
                    List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>
                    {
                        new CLS_FieldValues("SchedulingDocumentId", SchedulingCompaniesInfo.SchedulingDocumentId.ToString(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("CompanyId", SchedulingCompaniesInfo.CompanyId.ToString(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("Rfc", SchedulingCompaniesInfo.Rfc.Trim(), ModEnums.FieldType.vString),
                        new CLS_FieldValues("Company", SchedulingCompaniesInfo.Company.Trim(), ModEnums.FieldType.vString),
                        new CLS_FieldValues("Status", Convert.ToInt32(SchedulingCompaniesInfo.Status).ToString().Trim(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("Result", SchedulingCompaniesInfo.Result, ModEnums.FieldType.vString),
                        new CLS_FieldValues("Information", SchedulingCompaniesInfo.Information, ModEnums.FieldType.vString),
                        new CLS_FieldValues("DownloadStatus", Convert.ToInt32(SchedulingCompaniesInfo.DownloadStatus).ToString().Trim(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("VerificationStatus", Convert.ToInt32(SchedulingCompaniesInfo.VerificationStatus).ToString().Trim(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("ProgressPorcentage", Convert.ToDouble(SchedulingCompaniesInfo.ProgressPorcentage).ToString(), ModEnums.FieldType.vInt)
                    };

                    // A date equal to DateTime.MinValue is left out of the field list, so this
                    // call gives that column no value. Dates that are included are converted with
                    // ToString(), which follows the current culture, unlike the fixed pattern in
                    // UpdateStartDate.
                    if (SchedulingCompaniesInfo.StartDate != DateTime.MinValue)
                        FieldValues.Add(new CLS_FieldValues("StartDate", SchedulingCompaniesInfo.StartDate.ToString().Trim(), ModEnums.FieldType.vDate));

                    if (SchedulingCompaniesInfo.EndDate != DateTime.MinValue)
                        FieldValues.Add(new CLS_FieldValues("EndDate", SchedulingCompaniesInfo.EndDate.ToString().Trim(), ModEnums.FieldType.vDate));

                    if (SchedulingCompaniesInfo.LastModification != DateTime.MinValue)
                        FieldValues.Add(new CLS_FieldValues("LastModification", SchedulingCompaniesInfo.LastModification.ToString().Trim(), ModEnums.FieldType.vDate));

                    // Returns whatever InsertinBook returns. This class does no lookup or NUM_DOC
                    // filtering for inserts.
                    Result = Functions.InsertinBook(BookName, FieldValues, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message, ex);
            }

            return Result;
        }

        public Int32 Update(CLS_SchedulingCompanies_Info SchedulingCompaniesInfo)
        {
            Int32 Result;
            try
            {
                lock (LockObject)
                {
                    if (SchedulingCompaniesInfo == null)
                        throw new ArgumentNullException("El objeto no debe ser vacio");

                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    // Same field list as Insert, except that Result is trimmed through a
                    // null-conditional. A null Result is allowed, while a null Rfc or Company
                    // still throws.
                    List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>
                    {
                        new CLS_FieldValues("SchedulingDocumentId", SchedulingCompaniesInfo.SchedulingDocumentId.ToString(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("CompanyId", SchedulingCompaniesInfo.CompanyId.ToString(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("Rfc", SchedulingCompaniesInfo.Rfc.Trim(), ModEnums.FieldType.vString),
                        new CLS_FieldValues("Company", SchedulingCompaniesInfo.Company.Trim(), ModEnums.FieldType.vString),
                        new CLS_FieldValues("Status", Convert.ToInt32(SchedulingCompaniesInfo.Status).ToString(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("Result", SchedulingCompaniesInfo.Result?.Trim(), ModEnums.FieldType.vString),
                        new CLS_FieldValues("Information", SchedulingCompaniesInfo.Information, ModEnums.FieldType.vString),
                        new CLS_FieldValues("DownloadStatus", Convert.ToInt32(SchedulingCompaniesInfo.DownloadStatus).ToString().Trim(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("VerificationStatus", Convert.ToInt32(SchedulingCompaniesInfo.VerificationStatus).ToString().Trim(), ModEnums.FieldType.vInt),
                        new CLS_FieldValues("ProgressPorcentage", Convert.ToDouble(SchedulingCompaniesInfo.ProgressPorcentage).ToString(), ModEnums.FieldType.vInt)
                    };

                    if (SchedulingCompaniesInfo.StartDate != DateTime.MinValue)
                        FieldValues.Add(new CLS_FieldValues("StartDate", SchedulingCompaniesInfo.StartDate.ToString().Trim(), ModEnums.FieldType.vDate));

                    if (SchedulingCompaniesInfo.EndDate != DateTime.MinValue)
                        FieldValues.Add(new CLS_FieldValues("EndDate", SchedulingCompaniesInfo.EndDate.ToString().Trim(), ModEnums.FieldType.vDate));

                    if (SchedulingCompaniesInfo.LastModification != DateTime.MinValue)
                        FieldValues.Add(new CLS_FieldValues("LastModification", SchedulingCompaniesInfo.LastModification.ToString().Trim(), ModEnums.FieldType.vDate));

                    // The entity's Id is passed along with the field list. MinValue dates skipped
                    // above are not part of the update.
                    Result = Functions.UpdateinBook(BookName, FieldValues, null, SchedulingCompaniesInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Update: " + ex.Message, ex);
            }

            return Result;
        }

        public int LogicallyDelete(int Id)
        {
            try
            {
                lock (LockObject)
                {
                    var sb = new StringBuilder();
                    // Hides a row by negating its key: NUM_DOC 15 becomes -15, and every NUM_DOC >
                    // 0 filter then skips it. A second call with 15 matches nothing, while a call
                    // with -15 flips the row back to 15.
                    sb.AppendLine($"UPDATE {HeaderTableName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {Id}");
                    // The appended SELECT @@RowCount reports, in the same batch, how many rows the
                    // UPDATE changed. The method returns ExecuteNonQuery's result converted to
                    // int.
                    sb.AppendLine("SELECT @@RowCount");
                    return Convert.ToInt32(SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString, 900));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LogicallyDelete: " + ex.Message, ex);
            }
        }

        public int Delete(int Id)
        {
            try
            {
                lock (LockObject)
                {
                    var sb = new StringBuilder();
                    // There is no NUM_DOC > 0 condition here, so the row is removed whether it is
                    // live or logically deleted. To reach a hidden row, pass its negative NUM_DOC.
                    sb.AppendLine($"DELETE FROM {HeaderTableName} WHERE NUM_DOC = {Id}");
                    return Convert.ToInt32(SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString, 900));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Delete: " + ex.Message, ex);
            }
        }

        public int UpdateLastModification(int scheduledDocumentId, string companyRfc, DateTime lastModification)
        {
            try
            {
                // A MinValue date counts as nothing to record: 0 is returned without taking the
                // lock or contacting the database.
                if (lastModification == DateTime.MinValue)
                    return 0;

                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado " + BookName);

                    var sb = new StringBuilder();
                    // Uses the same fixed yyyy-MM-dd HH:mm:ss literal as the other date updates.
                    sb.AppendLine($"UPDATE {HeaderTableName} SET LastModification = '{string.Format("{0:yyyy-MM-dd HH:mm:ss}", lastModification)}'");
                    sb.AppendLine($"WHERE SchedulingDocumentId = {scheduledDocumentId} AND");
                    // The company is matched by its Rfc text, not by CompanyId, so every live row
                    // of the document with that Rfc is updated. Single quotes are doubled, so AB'C
                    // becomes AB''C. A null Rfc becomes an empty string and matches only rows
                    // whose Rfc is ''.
                    sb.AppendLine($"Rfc = '{companyRfc?.Replace("'", "''")}' AND NUM_DOC > 0");
                    return SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString, 900);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateLastModification: " + ex.Message, ex);
            }
        }
        #endregion InsertUpdateDeleteEntities
    }
}
