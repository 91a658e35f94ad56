/*
 * Reads and writes scheduled-document rows of the SchedulingDocument table. Most methods build
 * T-SQL text and run it through SqlHelper, while Insert and Update hand a typed field list to the
 * book layer's InsertinBook and UpdateinBook. Lookups take one of two forms: some map SELECT *
 * rows to CLS_SchedulingDocument_Info through the DataRow overload of GetEntityObject, and others
 * return a DataTable that joins DocumentType, DownloadCenterTemplateFields and
 * SchedulingCompanies, where the ByGroup variants give one row per company instead of one per
 * document. Rows are soft-deleted by negating NUM_DOC, which is why most queries carry NUM_DOC >
 * 0. Every public method except the DataRow mapper does its database work inside one static lock,
 * and any failure is rethrown as a new Exception with a text prefix and the original as
 * InnerException.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Data-access class for scheduled documents. An instance holds only a connection string and a
    /// table name, so several can coexist. The lock object is static, though, so they all contend
    /// for the same lock: a slow query through one instance blocks callers of every other instance
    /// in the process.
    /// </summary>
    public class CLS_SchedulingDocument_DAL
    {
        #region Attributes

        private LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MasterDAL;

        /// <summary>
        /// Make the whole routine thread safe
        /// </summary>
        private static readonly object LockObject = new object();

        #endregion //End of Attributtes

        #region Properties

        /// <summary>
        /// Nombre del libro de Document Scheduling
        /// </summary>
        public const string BookName = "SchedulingDocument";

        /// <summary>
        /// Connection String
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// This is the table name spliced into the query text of nearly every method. The
        /// constructor sets it to BookName and nothing else in the class reassigns it, so the raw
        /// queries and the book-based Insert and Update address the same table.
        /// </summary>
        private string HeaderTableName = string.Empty;

        #endregion //End of Properties

        #region Constructors

        /// <summary>
        /// Constructor principal
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        public CLS_SchedulingDocument_DAL(string connectionString = "")
        {
            //Setting values
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
            // This assignment is what lets the blank-name guard at the top of the methods pass.
            // Since BookName is a non-blank constant, every constructed instance passes that
            // check.
            HeaderTableName = BookName;
        }

        #endregion //End of Constructors

        /// <summary>
        /// Escapa las comillas simples de un valor de texto para la consulta
        /// </summary>
        /// <param name="value">Valor de texto</param>
        /// <returns>El valor escapado</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted T-SQL literal; for
            // example, A'B becomes A''B. A null value stays null, and a null concatenated or
            // interpolated into the query text contributes nothing, so the comparison becomes =
            // ''.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Loads every non-deleted row (NUM_DOC &gt; 0) and maps each one through the DataRow
        /// overload of GetEntityObject. It returns an empty list, never null, when nothing matches.
        /// A mapping failure on any row aborts the whole call, so no partial list is ever returned.
        /// </summary>
        public List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> GetEntityObjects()
        {
            var infoList = new List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info>();

            try
            {
                // The lock is static, so this read is serialized with every other locked call on
                // any instance. The mapping loop below also runs while the lock is held.
                lock (LockObject)
                {
                    // HeaderTableName is set from the constant BookName in the constructor and
                    // nowhere else, so this guard passes for any constructed instance. The same
                    // guard appears in most methods below.
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting data
                    DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0;", HeaderTableName), ConnectionString);

                    // Returns the empty list early. The loop would produce the same result, so
                    // this only skips the iteration.
                    if (dtResult.Rows.Count <= 0)
                        return infoList;

                    foreach (DataRow row in dtResult.Rows)
                    {
                        infoList.Add(GetEntityObject(row));
                    }

                    return infoList;
                }
            }
            catch (Exception Ex)
            {
                // Wrapping adds one prefix per layer. A bad row yields a message such as
                // 'GetEntityObjects: GetEntityObject: ...', and the original exception is kept as
                // InnerException.
                throw new Exception("GetEntityObjects: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene la informacion de un documento programado
        /// </summary>
        /// <param name="Id">Id del programado</param>
        public EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info GetEntityObject(int Id)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND NUM_DOC = {1};", HeaderTableName, Id), ConnectionString);

                    // Only the first returned row is mapped. The method returns null rather than
                    // throwing when the id does not exist or belongs to a logically deleted row,
                    // whose negative NUM_DOC fails NUM_DOC > 0.
                    return dtResult.Rows.Count > 0 ? GetEntityObject(dtResult.Rows[0]) : null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetEntityObject: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene la informacion de la reprogramacion de un documento que se encuentra en una fecha anterior a la fecha actual
        /// </summary>
        /// <param name="documentId">Identificador del documento ya reprogramado</param>
        /// <returns>Objeto de reprogramacion</returns>
        public EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info GetRescheduledDocumentByScheduledDocumentID(int documentId)
        {
            // Looks for the row whose RescheduledDocumentId equals documentId, that is, the row
            // pointing back at the given document. The column name comes from nameof on the entity
            // property, so renaming that property changes the SQL column this query compares.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND {1} = {2};", HeaderTableName, nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.RescheduledDocumentId), documentId), ConnectionString);

                    // The query has no ORDER BY. If several rows point at the same document, which
                    // one is mapped depends on the order the database returns them in. Returns
                    // null when no row points at it.
                    return dtResult.Rows.Count > 0 ? GetEntityObject(dtResult.Rows[0]) : null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetRescheduledDocumentByScheduledDocumentID: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene la informacion de un documento programado
        /// </summary>
        /// <param name="DocumentKey">Clave del documento</param>
        /// <param name="ExecutionDate">Fecha de ejecucion</param>
        public EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info GetEntityObject(string DocumentKey, DateTime ExecutionDate)
        {
            // Matches a DocumentKey on a calendar day. Both sides go through CONVERT(DATE, ...),
            // so the time of ExecutionDate is ignored, and TOP 1 with ORDER BY ExecutionDate DESC
            // picks the latest run of that day. For example, runs at 08:00 and 17:00 on the
            // requested day return the 17:00 row.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable(
                        "SELECT TOP 1 * FROM " + HeaderTableName +
                        " WHERE NUM_DOC > 0 AND " +
                        " DocumentKey = '" + EscapeSqlValue(DocumentKey) + "' AND " +
                        " CONVERT(DATE, ExecutionDate) = CONVERT(DATE, '" + ExecutionDate.ToString("yyyy-MM-dd") + "') ORDER BY ExecutionDate DESC;", ConnectionString);

                    // Returns null when no non-deleted row of that key falls on that day.
                    return dtResult.Rows.Count > 0 ? GetEntityObject(dtResult.Rows[0]) : null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetEntityObject: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Actualiza el estatus del programado del documento
        /// </summary>
        /// <param name="Id">Id del programado</param>
        /// <param name="Status">Estatus</param>
        /// <returns>NumeroFilas</returns>
        public int UpdateStatus(int Id, EntityObjects.Enums.DownloadCenter.eStatus Status, bool UpdateStatus, bool UpdateDownloadStatus, bool UpdateVerificationStatus)
        {
            // Writes one numeric status into any combination of Status, DownloadStatus and
            // VerificationStatus for a single non-deleted row. It returns the count that
            // SqlHelper.ExecuteNonQuery reports.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    // Each flag that is true adds one 'Column = value' fragment. The column names
                    // come from nameof on the entity properties, so those property names must stay
                    // equal to the table's column names.
                    List<string> updateColumns = new List<string>();
                    // The table stores the enum's underlying integer, and this same number goes
                    // into every selected column.
                    int statusValue = Convert.ToInt32(Status);

                    if (UpdateStatus)
                        updateColumns.Add($"{nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.Status)} = {statusValue}");

                    if (UpdateDownloadStatus)
                        updateColumns.Add($"{nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.DownloadStatus)} = {statusValue}");

                    if (UpdateVerificationStatus)
                        updateColumns.Add($"{nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.VerificationStatus)} = {statusValue}");

                    // With all three flags false there is nothing to SET. An UPDATE with an empty
                    // SET list is invalid SQL, so 0 is returned without touching the database.
                    if(!updateColumns.Any())
                        return 0;

                    //Building query
                    StringBuilder query = new StringBuilder();

                    // Worked example: UpdateStatus(7, s, true, false, true) builds 'UPDATE
                    // SchedulingDocument SET Status = n, VerificationStatus = n WHERE NUM_DOC > 0
                    // AND NUM_DOC = 7;', where n is the integer of s. A logically deleted id
                    // matches no row and yields 0.
                    query.AppendFormat(
                        "UPDATE {0} SET {1} WHERE NUM_DOC > 0 AND NUM_DOC = {2};",
                        HeaderTableName,
                        string.Join(", ", updateColumns),
                        Id
                    );

                    // The count comes straight from ExecuteNonQuery, so 0 means the id did not
                    // match a non-deleted row.
                    return SqlHelper.ExecuteNonQuery(query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("UpdateStatus: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Actualiza la informacion del documento programado
        /// </summary>
        /// <param name="Id">Id del programado</param>
        /// <param name="NewInformation">La nueva informacion</param>
        /// <returns>NumeroFilas</returns>
        public int UpdateInformationById(int Id, string NewInformation)
        {
            // Replaces the Information text of one non-deleted row; the new value is escaped and
            // quoted. A null NewInformation becomes the empty literal '' through string.Format,
            // not SQL NULL.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    // The id is formatted as an int, so only the text value needs escaping.
                    return SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET Information = '{1}' WHERE NUM_DOC > 0 AND NUM_DOC = {2};", HeaderTableName, EscapeSqlValue(NewInformation), Id), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("UpdateInformationById: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados validos segun el rango de fecha indicado
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentSchedulingByDateRange(DateTime StartDate, DateTime EndDate)
        {
            // Returns raw rows (SELECT *) that are still TOSTART and whose execution day lies
            // between the two dates inclusive. It leaves out the CD_VERIFICACION_CANCELADOS key,
            // which the next method selects on its own. Only the date parts count, so a row due at
            // 23:59 on EndDate's day is included.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    return SqlHelper.ExecuteDatatable(
                        "SELECT * FROM " + HeaderTableName +
                        " WHERE " +
                        " NUM_DOC > 0 AND " +
                        " Status = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " AND " +
                        " CONVERT(DATE, ExecutionDate) >=  CONVERT(DATE, '" + StartDate.ToString("yyyy-MM-dd") + "') AND " +
                        " CONVERT(DATE, ExecutionDate) <=  CONVERT(DATE, '" + EndDate.ToString("yyyy-MM-dd") + "') AND " +
                        " DocumentKey <> 'CD_VERIFICACION_CANCELADOS';", ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentSchedulingByCurrentDate: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados validos segun el rango de fecha indicado
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentSchedulingVerificationCancellationsByDateRange(DateTime StartDate, DateTime EndDate)
        {
            // Counterpart of the method above for the CD_VERIFICACION_CANCELADOS key only. Unlike
            // it, rows already ATTEMPTING are returned as well as TOSTART ones.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Query
                    StringBuilder query = new StringBuilder();

                    // The column names come from nameof. The dates are sent as yyyy-MM-dd text and
                    // both sides are converted to DATE, so both bounds are inclusive whole days.
                    query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE CONVERT(DATE, {nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.ExecutionDate)}) >= CONVERT(DATE, '{StartDate:yyyy-MM-dd}') AND CONVERT(DATE, {nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.ExecutionDate)}) <= CONVERT(DATE, '{EndDate:yyyy-MM-dd}') AND");
                    // The IN list holds the integer values of TOSTART and ATTEMPTING, read from
                    // the enum when the query is built, so the query follows those enum values.
                    query.AppendLine($"{nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.Status)} IN ({Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.TOSTART)}, {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING)}) AND {nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.DocumentKey)} = 'CD_VERIFICACION_CANCELADOS' AND NUM_DOC > 0;");

                    // Returns the raw rows with every column, so they can be mapped through the
                    // DataRow overload of GetEntityObject.
                    return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentSchedulingVerificationCancellationsByDateRange: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados segun el rango de fecha indicado
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsScheduling(DateTime StartDate, DateTime EndDate)
        {
            // Builds a per-document overview for a range of execution dates. Each row carries the
            // document type name, the template dates and the overall time span of the document's
            // companies. There is one row per document, or more when it has several template-field
            // rows.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();
                    
                    // This is an explicit column list: the result lacks ScheduledDocumentCentralId
                    // and SentToWS. Those rows therefore cannot be passed to the DataRow overload
                    // of GetEntityObject, which reads both columns.
                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic, SD.Manual, SD.Result, SD.Information,");
                    // Download and verification status fall back to the main Status when the
                    // specific column is NULL, so a missing specific status reads as the
                    // document's overall status.
                    Query.Append($"CASE WHEN SD.DownloadStatus IS NULL THEN SD.Status ELSE SD.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SD.VerificationStatus IS NULL THEN SD.Status ELSE SD.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,");
                    // EndDate is reported only for FINISHED documents and is NULL otherwise, even
                    // when company rows have end dates. StartDate is the earliest company start.
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate],");
                    Query.Append($"SD.ProgressPorcentage ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    // This is an INNER JOIN, so a document whose DocumentKey has no DocumentType
                    // row is left out of the result.
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    // This is a LEFT JOIN: documents without template fields still appear, with
                    // FechaInicial and FechaFinal NULL. Several template rows for one document
                    // repeat that document.
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // The subquery collapses SchedulingCompanies to one row per document, keeping
                    // the earliest StartDate and the latest EndDate. For example, companies
                    // running 09:00-10:00 and 09:30-11:00 give 09:00-11:00. Because it is an INNER
                    // JOIN, documents with no company rows are dropped.
                    Query.Append($"INNER JOIN (SELECT SchedulingDocumentId, MIN(StartDate) AS StartDate, MAX(EndDate) AS EndDate FROM SchedulingCompanies GROUP BY SchedulingDocumentId) SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // Rows are ordered by ExecutionDate, earliest first. The bounds compare only
                    // whole days.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND CONVERT(DATE, SD.ExecutionDate) >=  CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, SD.ExecutionDate) <=  CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') ORDER BY SD.ExecutionDate;");

                    // The DataTable is returned as built, with the aliased columns named as in the
                    // SELECT list.
                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsScheduling: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados segun el rango de fecha indicado
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByGroup(DateTime StartDate, DateTime EndDate)
        {
            // Per-company variant of GetDocumentsScheduling. The plain LEFT JOIN to
            // SchedulingCompanies yields one row per company of each document, carrying that
            // company's Rfc, name, id, information, dates and progress. A document without
            // companies appears once, with those columns NULL.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic,");
                    // Unlike in the per-document queries, EndDate here is the company's own end
                    // date regardless of document status. Information comes from the company row,
                    // not from the document.
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,SC.Rfc, SC.Company, SC.CompanyId, SC.Information, SC.StartDate, SC.EndDate,");
                    // The per-company download and verification status fall back to the document's
                    // main Status when the company row lacks one, or when there is no company row
                    // at all.
                    Query.Append($"CASE WHEN SC.DownloadStatus IS NULL THEN SD.Status ELSE SC.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SC.VerificationStatus IS NULL THEN SD.Status ELSE SC.VerificationStatus END AS VerificationStatus, ");
                    Query.Append($"SC.ProgressPorcentage ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // This join is not aggregated, so a document with three companies produces
                    // three rows, all with the same SD columns.
                    Query.Append($"LEFT JOIN SchedulingCompanies SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND CONVERT(DATE, SD.ExecutionDate) >=  CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, SD.ExecutionDate) <=  CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingByGroup: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByDatesAndDocumentType(DateTime StartDate, DateTime EndDate, string DocumentTypeName)
        {
            // Same shape as GetDocumentsScheduling, narrowed to one document type by its display
            // name in DocumentType.[Name] rather than by DocumentKey.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic, SD.Manual, SD.Result, SD.Information,");
                    Query.Append($"CASE WHEN SD.DownloadStatus IS NULL THEN SD.Status ELSE SD.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SD.VerificationStatus IS NULL THEN SD.Status ELSE SD.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,");
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate],");
                    Query.Append($"SD.ProgressPorcentage ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    Query.Append($"INNER JOIN (SELECT SchedulingDocumentId, MIN(StartDate) AS StartDate, MAX(EndDate) AS EndDate FROM SchedulingCompanies GROUP BY SchedulingDocumentId) SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // The type name is escaped and quoted. A null DocumentTypeName becomes '' and
                    // matches only a type whose name is empty.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND DT.[Name] = '{EscapeSqlValue(DocumentTypeName)}' AND CONVERT(DATE, SD.ExecutionDate) >=  CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, SD.ExecutionDate) <=  CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingByDatesAndDocumentType: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByDatesAndDocumentTypeGroup(DateTime StartDate, DateTime EndDate, string DocumentTypeName)
        {
            // Per-company version of the type-filtered query: there is one row per company, and
            // documents without companies are kept through the LEFT JOIN.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic,");
                    // Information here is the company row's Result, aliased so callers read the
                    // same column name as in the per-document queries.
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,SC.Rfc, SC.Company, SC.CompanyId, SC.Result as Information, ");
                    Query.Append($"CASE WHEN SC.DownloadStatus IS NULL THEN SD.Status ELSE SC.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SC.VerificationStatus IS NULL THEN SD.Status ELSE SC.VerificationStatus END AS VerificationStatus,");
                    // As in the per-document queries, EndDate stays NULL until the document's own
                    // Status is FINISHED, even though the value is the company's end date.
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate],");
                    Query.Append($"SC.ProgressPorcentage ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // Without aggregation, the StartDate and ProgressPorcentage columns belong to
                    // each individual company.
                    Query.Append($"LEFT JOIN SchedulingCompanies SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND DT.[Name] = '{EscapeSqlValue(DocumentTypeName)}' AND CONVERT(DATE, SD.ExecutionDate) >=  CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, SD.ExecutionDate) <=  CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingByDatesAndDocumentTypeGroup: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByDates(DateTime StartDate, DateTime EndDate, string DocumentTypeName, string Company)
        {
            // Searches by company and document type. A document qualifies when its template start
            // date or its template end date falls within the range; its execution date is not
            // compared.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    // SD.* returns every stored column. The CASE expressions below add readable
                    // texts for ExecutionType and Status.
                    Query.Append($"SELECT SD.*, DT.[Name], TF.FechaInicial, TF.FechaFinal,");
                    // ExecutionType 0 is labelled 'Única' and every other value 'Recurrente'.
                    Query.Append($"CASE");
                    Query.Append($"  WHEN SD.[ExecutionType]  = 0 THEN 'Única'");
                    Query.Append($"  ELSE 'Recurrente'");
                    Query.Append($"END AS [ExecutionTypeTxt],");
                    Query.Append($"CASE");
                    // Status codes 0 to 5 each get a fixed Spanish label. Any other code falls
                    // through to the same 'Error' label as code 3.
                    Query.Append($"  WHEN SD.[STATUS]  = 0 THEN 'Por iniciar'");
                    Query.Append($"  WHEN SD.[STATUS]  = 1 THEN 'En proceso'");
                    Query.Append($"  WHEN SD.[STATUS]  = 2 THEN 'Finalizado'");
                    Query.Append($"  WHEN SD.[STATUS]  = 3 THEN 'Error'");
                    Query.Append($"  WHEN SD.[STATUS]  = 4 THEN 'Reintentar'");
                    Query.Append($"  WHEN SD.[STATUS]  = 5 THEN 'Reagendado'");
                    Query.Append($"  ELSE 'Error'");
                    Query.Append($"END AS [StatusTxt], SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate] ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // The company filter sits inside the aggregate subquery, so StartDate and
                    // EndDate are computed only over that company's rows. Documents without a row
                    // for that company are dropped by the INNER JOIN.
                    Query.Append($"INNER JOIN (SELECT SchedulingDocumentId, MIN(StartDate) AS StartDate, MAX(EndDate) AS EndDate FROM SchedulingCompanies WHERE Company = '{EscapeSqlValue(Company)}' GROUP BY SchedulingDocumentId) SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // AND binds tighter than OR in T-SQL, which is why the NUM_DOC and type
                    // conditions are repeated in each OR branch; written once before the OR, the
                    // second branch would also match deleted rows and other types. The WHERE tests
                    // on TF columns also drop documents with no template fields, despite the LEFT
                    // JOIN.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND DT.[Name] = '{EscapeSqlValue(DocumentTypeName)}' AND CONVERT(DATE, TF.fechaInicial) BETWEEN CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') ");
                    // Worked example: for a range from day 10 to day 20 of a month, a template
                    // from day 5 to day 12 qualifies through FechaFinal. A template from day 1 to
                    // day 30 matches neither branch and is not returned.
                    Query.Append($"OR SD.NUM_DOC > 0 AND DT.[Name] = '{EscapeSqlValue(DocumentTypeName)}' AND CONVERT(DATE, TF.FechaFinal) BETWEEN CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') ORDER BY SD.ExecutionDate;");

                    // Both bounds of each BETWEEN are inclusive whole days because every side is
                    // converted to DATE.
                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingByDatesAndDocumentType: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una informacion del documento programado
        /// </summary>
        /// <param name="documentId">Id del documento programado</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingById(int documentId)
        {
            // Single-document version of GetDocumentsScheduling, with the same columns and joins,
            // filtered by NUM_DOC. An empty table means the id does not exist, is logically
            // deleted, has no DocumentType match or has no company rows.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic, SD.Manual, SD.Result, SD.Information,");
                    Query.Append($"CASE WHEN SD.DownloadStatus IS NULL THEN SD.Status ELSE SD.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SD.VerificationStatus IS NULL THEN SD.Status ELSE SD.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,");
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate],");
                    Query.Append($"SD.ProgressPorcentage ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    Query.Append($"INNER JOIN (SELECT SchedulingDocumentId, MIN(StartDate) AS StartDate, MAX(EndDate) AS EndDate FROM SchedulingCompanies GROUP BY SchedulingDocumentId) SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // The id is formatted as an int, so the filter needs no quoting.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND SD.NUM_DOC = {documentId};");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingById: " + Ex.Message, Ex);
            }
        }


        /// <summary>
        /// Obtiene una informacion del documento programado
        /// </summary>
        /// <param name="documentId">Id del documento programado</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByIdAndGroup(int documentId)
        {
            // Returns the per-company details of one document: one row per SchedulingCompanies
            // entry, or a single row with NULL company columns when there is none.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    // Status here is the company's own status when its row has one, and the
                    // document's otherwise.
                    Query.Append($"SELECT SD.NUM_DOC, CASE WHEN SC.Status IS NULL THEN SD.Status ELSE SC.Status END AS Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,SC.Rfc, SC.Company, SC.CompanyId, SC.Result as Information,");
                    Query.Append($"CASE WHEN SC.DownloadStatus IS NULL THEN SD.Status ELSE SC.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SC.VerificationStatus IS NULL THEN SD.Status ELSE SC.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate],");
                    Query.Append($"SC.ProgressPorcentage ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // Because this is a LEFT JOIN, the result is never emptied for lack of
                    // companies, unlike GetDocumentsSchedulingById.
                    Query.Append($"LEFT JOIN SchedulingCompanies SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND SD.NUM_DOC = {documentId};");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingById: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados
        /// </summary>
        /// <param name="Status">Estatus</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByStatus(EntityObjects.Enums.DownloadCenter.eStatus Status)
        {
            // Returns documents whose main Status equals the given one, in the per-document shape,
            // earliest execution first. This projection has no ProgressPorcentage column, unlike
            // GetDocumentsScheduling.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic, SD.Manual, SD.Result, SD.Information,");
                    Query.Append($"CASE WHEN SD.DownloadStatus IS NULL THEN SD.Status ELSE SD.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SD.VerificationStatus IS NULL THEN SD.Status ELSE SD.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,");
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate] ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // This is the same aggregated company join as the other per-document queries,
                    // so documents without company rows are excluded.
                    Query.Append($"INNER JOIN (SELECT SchedulingDocumentId, MIN(StartDate) AS StartDate, MAX(EndDate) AS EndDate FROM SchedulingCompanies GROUP BY SchedulingDocumentId) SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // The enum is sent as its integer value.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND SD.Status = {Convert.ToInt32(Status)} ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingByStatus: " + Ex.Message, Ex);
            }
        }


        /// <summary>
        /// Obtiene una lista de documentos programados
        /// </summary>
        /// <param name="Status">Estatus</param>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetDocumentsSchedulingByStatusAndGroup(EntityObjects.Enums.DownloadCenter.eStatus Status)
        {
            // Per-company version of GetDocumentsSchedulingByStatus.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    StringBuilder Query = new StringBuilder();

                    // The row filter still tests the document's Status. A document in the
                    // requested status is returned with all its companies, and each row shows that
                    // company's own status here, which can differ.
                    Query.Append($"SELECT SD.NUM_DOC, CASE WHEN SC.Status IS NULL THEN SD.Status ELSE SC.Status END AS Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,SC.Rfc, SC.Company, SC.CompanyId, SC.Result as Information, SC.StartDate, SC.EndDate,");
                    Query.Append($"CASE WHEN SC.DownloadStatus IS NULL THEN SD.Status ELSE SC.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SC.VerificationStatus IS NULL THEN SD.Status ELSE SC.VerificationStatus END AS VerificationStatus ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    // A document without companies still appears once, with NULL company columns
                    // and its own status.
                    Query.Append($"LEFT JOIN SchedulingCompanies SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND SD.Status = {Convert.ToInt32(Status)} ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentsSchedulingByStatusAndGroup: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una documentos programados que no se ejecutaron
        /// </summary>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetNotExecutedDocumentsScheduling()
        {
            // Finds overdue work: documents still TOSTART whose ExecutionDate is no later than one
            // second before the database server's current time.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontró el book de encabezado SchedulingDocument");

                    StringBuilder Query = new StringBuilder();

                    // @DateTime comes from GETDATE() on the server, not the application clock. For
                    // example, at 10:00:00 the cutoff is 09:59:59, so a document due exactly at
                    // 10:00:00 is returned only by a call made a second or more later.
                    Query.Append($"DECLARE @DateTime datetime = DATEADD(SECOND, -1, GETDATE());");
                    Query.Append($"SELECT SD.NUM_DOC, SD.Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic, SD.Manual, SD.Result, SD.Information,");
                    Query.Append($"CASE WHEN SD.DownloadStatus IS NULL THEN SD.Status ELSE SD.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SD.VerificationStatus IS NULL THEN SD.Status ELSE SD.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal,");
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate] ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    Query.Append($"INNER JOIN (SELECT SchedulingDocumentId, MIN(StartDate) AS StartDate, MAX(EndDate) AS EndDate FROM SchedulingCompanies GROUP BY SchedulingDocumentId) SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // Here ExecutionDate is compared with its time part, unlike the date-range
                    // queries that convert both sides to DATE.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND SD.Status = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.TOSTART)} AND SD.ExecutionDate <= @DateTime ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetNotExecutedDocumentsScheduling: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una documentos programados que no se ejecutaron
        /// </summary>
        /// <returns>La datatable con los documentos</returns>
        public DataTable GetNotExecutedDocumentsSchedulingByGroup()
        {
            // Per-company version of GetNotExecutedDocumentsScheduling, with the same server-side
            // cutoff.
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontró el book de encabezado SchedulingDocument");

                    StringBuilder Query = new StringBuilder();

                    Query.Append($"DECLARE @DateTime datetime = DATEADD(SECOND, -1, GETDATE());");
                    // Status shows each company's own status when present, while the WHERE clause
                    // still selects by the document's TOSTART status.
                    Query.Append($"SELECT SD.NUM_DOC, CASE WHEN SC.Status IS NULL THEN SD.Status ELSE SC.Status END AS Status, SD.DocumentKey, SD.ExecutionDate, SD.ExecutionType, SD.ProcessAs, SD.RescheduledDocumentId, SD.SchedulingKey, SD.Sent, SD.Automatic,");
                    Query.Append($"DT.[Name], TF.FechaInicial, TF.FechaFinal, SC.Rfc, SC.Company, SC.CompanyId, SC.Result as Information,");
                    Query.Append($"CASE WHEN SC.DownloadStatus IS NULL THEN SD.Status ELSE SC.DownloadStatus END AS DownloadStatus,");
                    Query.Append($"CASE WHEN SC.VerificationStatus IS NULL THEN SD.Status ELSE SC.VerificationStatus END AS VerificationStatus,");
                    Query.Append($"SC.StartDate, CASE WHEN SD.[Status] = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)} THEN SC.EndDate ELSE null END AS [EndDate] ");
                    Query.Append($"FROM {HeaderTableName} SD ");
                    Query.Append($"INNER JOIN DocumentType DT ON DT.DocumentKey = SD.DocumentKey ");
                    Query.Append($"LEFT JOIN DownloadCenterTemplateFields TF ON TF.IdDocumentoProgramado = SD.NUM_DOC ");
                    Query.Append($"LEFT JOIN SchedulingCompanies SC ON SC.SchedulingDocumentId = SD.NUM_DOC ");
                    // Rows come one per company, ordered by the document's ExecutionDate, so all
                    // rows of one document share the same sort key.
                    Query.Append($"WHERE SD.NUM_DOC > 0 AND SD.Status = {Convert.ToInt32(EntityObjects.Enums.DownloadCenter.eStatus.TOSTART)} AND SD.ExecutionDate <= @DateTime ORDER BY SD.ExecutionDate;");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetNotExecutedDocumentsSchedulingByGroup: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados validos que no se han ejecutado
        /// </summary>
        /// <param name="DocumentKey">Clave del documento</param>
        /// <param name="SchedulingKey">Clave del programador</param>
        /// <param name="Date">Fecha a partir de la cual se buscara</param>
        /// <returns>La lista con los documentos</returns>
        public List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> GetDocumentSchedulingWithOutExecuting(string DocumentKey, string SchedulingKey, DateTime Date)
        {
            // Returns automatic documents of one DocumentKey and SchedulingKey that are still
            // TOSTART and due on or after the day of Date, mapped to entities. The list is empty
            // when none match.
            List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> infoList = new List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable(
                        "SELECT * FROM " + HeaderTableName +
                        " WHERE " +
                        " NUM_DOC > 0 AND " +
                        " DocumentKey = '" + EscapeSqlValue(DocumentKey) + "' AND " +
                        " SchedulingKey = '" + EscapeSqlValue(SchedulingKey) + "' AND " +
                        " [Automatic] = " + 1 + " AND " +
                        " [Status] = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " AND " +
                        " CONVERT(DATE, ExecutionDate) >=  CONVERT(DATE, '" + Date.ToString("yyyy-MM-dd") + "');", ConnectionString);

                    // Returns the empty list early; the loop below would give the same result.
                    if (dtResult.Rows.Count <= 0)
                        return infoList;

                    foreach (DataRow row in dtResult.Rows)
                        infoList.Add(GetEntityObject(row));

                    return infoList;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentSchedulingWithOutExecuting: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados validos que no se han ejecutado
        /// </summary>
        /// <param name="DocumentKey">Clave del documento</param>
        /// <param name="SchedulingKey">Clave del programador</param>
        /// <param name="Automatic">Indica si el documento se ejecuta automaticamente o manualmente</param>
        /// <returns>La lista con los documentos</returns>
        public List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> GetDocumentScheduling(string DocumentKey, string SchedulingKey, bool Automatic)
        {
            // Returns all non-deleted rows of a DocumentKey and SchedulingKey with the given
            // Automatic flag, whatever their status or date. The bool is written as 1 or 0 to
            // compare against the column.
            List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> infoList = new List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable($"SELECT * FROM {HeaderTableName} WHERE NUM_DOC > 0 AND DocumentKey = '{EscapeSqlValue(DocumentKey)}' AND SchedulingKey = '{EscapeSqlValue(SchedulingKey)}' AND [Automatic] = {(Automatic ? 1 : 0)};", ConnectionString);

                    // Returns an empty list, never null, when nothing matches.
                    if (dtResult.Rows.Count <= 0)
                        return infoList;

                    foreach (DataRow row in dtResult.Rows)
                        infoList.Add(GetEntityObject(row));

                    return infoList;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentSchedulingWithOutExecuting: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Like the overload above but without the SchedulingKey filter, so it spans every schedule
        /// of the document key. It also passes an extra 999 argument to SqlHelper.ExecuteDatatable,
        /// which the other reads in this class do not.
        /// </summary>
        public List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> GetDocumentScheduling(string DocumentKey, bool Automatic)
        {
            List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> infoList = new List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable($"SELECT * FROM {HeaderTableName} WHERE NUM_DOC > 0 AND DocumentKey = '{EscapeSqlValue(DocumentKey)}' AND [Automatic] = {(Automatic ? 1 : 0)};", ConnectionString, 999);

                    if (dtResult.Rows.Count <= 0)
                        return infoList;

                    foreach (DataRow row in dtResult.Rows)
                        infoList.Add(GetEntityObject(row));

                    return infoList;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetDocumentSchedulingWithOutExecuting: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene una lista de documentos programados recurrentes validos a partir de un rango de fechas
        /// </summary>
        /// <param name="StartDate">Fecha inicial</param>
        /// <param name="EndDate">Fecha Final</param>
        /// <param name="Status">Estatus</param>
        /// <param name="Sent">Enviado</param>
        /// <returns>La lista con los documentos</returns>
        public List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> GetRecurringDocumentSchedulingByDateAndStatus(DateTime StartDate, DateTime EndDate, EntityObjects.Enums.DownloadCenter.eStatus Status, bool Sent)
        {
            // Returns automatic documents in one status whose execution day lies in the inclusive
            // range, filtered on whether their Sent bit is set, mapped to entities.
            List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> infoList = new List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Getting documents
                    DataTable dtResult = SqlHelper.ExecuteDatatable($"SELECT * FROM {HeaderTableName} WHERE NUM_DOC > 0 AND [Automatic] = {1} AND [Status] = {Convert.ToInt32(Status)} AND CONVERT(DATE, ExecutionDate) >=  CONVERT(DATE, '{StartDate.ToString("yyyy-MM-dd")}') AND CONVERT(DATE, ExecutionDate) <=  CONVERT(DATE, '{EndDate.ToString("yyyy-MM-dd")}') AND Sent = {(Sent ? 1 : 0)};", ConnectionString);

                    // Returns the empty list early when no row matches.
                    if (dtResult.Rows.Count <= 0)
                        return infoList;

                    foreach (DataRow row in dtResult.Rows)
                        infoList.Add(GetEntityObject(row));

                    return infoList;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetRecurringDocumentSchedulingByDateAndStatus: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Obtiene la informacion de la base de datos para el row especificado
        /// </summary>
        /// <param name="row">Row con la informacion</param>
        public EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info GetEntityObject(DataRow row)
        {
            // Maps one row of this table to the entity. The row must come from a table containing
            // every column read below; a SELECT * of SchedulingDocument has them all. Indexing a
            // missing column throws, and the catch rethrows it with the 'GetEntityObject:' prefix.
            try
            {
                //checking rows
                if (row.ItemArray.Length == 0)
                    throw new Exception("El row no tiene elementos validos");

                //Creatinig info
                EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info Info = new EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info();

                // Each column is copied only when it is not DBNull, so a NULL leaves the entity's
                // default for that property. DataRow column lookup falls back to a
                // case-insensitive match, so 'num_doc' finds NUM_DOC.
                if (row["num_doc"] != DBNull.Value)
                    Info.Id = Convert.ToInt32(row["num_doc"]);

                if (row["ExecutionDate"] != DBNull.Value)
                    Info.ExecutionDate = Convert.ToDateTime(row["ExecutionDate"]);

                if (row["DocumentKey"] != DBNull.Value)
                    Info.DocumentKey = row["DocumentKey"].ToString();

                if (row["Result"] != DBNull.Value)
                    Info.Result = row["Result"].ToString();

                // The integer is cast to the enum without a range check. A stored code with no
                // enum member still produces a value of the enum type rather than an error.
                if (row["Status"] != DBNull.Value)
                    Info.Status = (EntityObjects.Enums.DownloadCenter.eStatus)Convert.ToInt32(row["Status"]);

                if (row["Automatic"] != DBNull.Value)
                    Info.Automatic = Convert.ToBoolean(row["Automatic"]);

                if (row["Manual"] != DBNull.Value)
                    Info.Manual = Convert.ToBoolean(row["Manual"]);

                if (row["ExecutionType"] != DBNull.Value)
                    Info.ExecutionType = (EntityObjects.Enums.DownloadCenter.eExecutionType)Convert.ToInt32(row["ExecutionType"]);

                if (row["Information"] != DBNull.Value)
                    Info.Information = row["Information"].ToString();

                if (row["RescheduledDocumentId"] != DBNull.Value)
                    Info.RescheduledDocumentId = Convert.ToInt32(row["RescheduledDocumentId"]);

                if (row["SchedulingKey"] != DBNull.Value)
                    Info.SchedulingKey = row["SchedulingKey"].ToString();

                if (row["Sent"] != DBNull.Value)
                    Info.Sent = Convert.ToBoolean(row["Sent"]);

                if (row["ProcessAs"] != DBNull.Value)
                    Info.ProcessAs = (EntityObjects.Enums.DownloadCenter.eProcessAs)Convert.ToInt32(row["ProcessAs"]);

                // Unlike the joined queries, this mapper reads the raw DownloadStatus column, so a
                // NULL here leaves the default instead of falling back to Status.
                if (row["DownloadStatus"] != DBNull.Value)
                    Info.DownloadStatus = (EntityObjects.Enums.DownloadCenter.eStatus)Convert.ToInt32(row["DownloadStatus"]);

                if (row["VerificationStatus"] != DBNull.Value)
                    Info.VerificationStatus = (EntityObjects.Enums.DownloadCenter.eStatus)Convert.ToInt32(row["VerificationStatus"]);

                // ScheduledDocumentCentralId and SentToWS are absent from the explicit column
                // lists of the joined queries above, so only rows that include them, such as
                // SELECT * results, can be mapped here.
                if (row["ScheduledDocumentCentralId"] != DBNull.Value)
                    Info.ScheduledDocumentCentralId = Convert.ToInt32(row["ScheduledDocumentCentralId"]);

                if (row["ProgressPorcentage"] != DBNull.Value)
                    Info.ProgressPorcentage = Convert.ToDouble(row["ProgressPorcentage"]);

                if (row["SentToWS"] != DBNull.Value)
                    Info.SentToWS = Convert.ToBoolean(row["SentToWS"]);

                // A row with all values NULL still yields an entity, populated only with defaults.
                return Info;
            }
            catch (Exception Ex)
            {
                throw new Exception("GetEntityObject: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Inserta la informacion a la base de datos
        /// </summary>
        /// <param name="SchedulingDocumentInfo">Clase con la informacion</param>
        /// <returns>El Id de la informacion insertada</returns>
        public int Insert(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Builds the full column list from the entity and hands it, with BookName, to the book
            // layer's InsertinBook, which returns the id. Nothing is inserted through SqlHelper in
            // this method.
            int Id = 0;

            try
            {
                lock (LockObject)
                {
                    //Checking if the information is available
                    if (SchedulingDocumentInfo == null)
                        throw new ArgumentNullException("El objeto no debe ser vacio");

                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Definir los campos a insertar
                    List<CLS_FieldValues> fieldsList = new List<CLS_FieldValues>()
                    {
                        new CLS_FieldValues("DocumentKey", SchedulingDocumentInfo.DocumentKey, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Texto),
                        new CLS_FieldValues("Status", Convert.ToInt32(SchedulingDocumentInfo.Status).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("Manual", SchedulingDocumentInfo.Manual.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico),
                        new CLS_FieldValues("Automatic", SchedulingDocumentInfo.Automatic.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico),
                        new CLS_FieldValues("ExecutionType", Convert.ToInt32(SchedulingDocumentInfo.ExecutionType).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("Result", SchedulingDocumentInfo.Result, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Campo),
                        new CLS_FieldValues("Information", SchedulingDocumentInfo.Information, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Campo),
                        new CLS_FieldValues("RescheduledDocumentId", SchedulingDocumentInfo.RescheduledDocumentId.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("SchedulingKey", SchedulingDocumentInfo.SchedulingKey, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Campo),
                        new CLS_FieldValues("Sent", SchedulingDocumentInfo.Sent.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico ),
                        new CLS_FieldValues("ProcessAs", Convert.ToInt32(SchedulingDocumentInfo.ProcessAs).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("DownloadStatus", Convert.ToInt32(SchedulingDocumentInfo.DownloadStatus).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("VerificationStatus", Convert.ToInt32(SchedulingDocumentInfo.VerificationStatus).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("ScheduledDocumentCentralId", Convert.ToInt32(SchedulingDocumentInfo.ScheduledDocumentCentralId).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("ProgressPorcentage", SchedulingDocumentInfo.ProgressPorcentage.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("SentToWS", SchedulingDocumentInfo.SentToWS.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico ),
                    };

                    // ExecutionDate is sent only when set: an unset DateTime (MinValue) leaves the
                    // column out of the field list. The value is written with DateTime.ToString(),
                    // which uses the current culture's general format, and is tagged as a date
                    // field.
                    if (SchedulingDocumentInfo.ExecutionDate != DateTime.MinValue)
                        fieldsList.Add(new CLS_FieldValues("ExecutionDate", SchedulingDocumentInfo.ExecutionDate.ToString().Trim(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Fecha));

                    // BookName and HeaderTableName hold the same text, so the book insert targets
                    // the table that this class's queries read.
                    Id = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, fieldsList, null, ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("Insert: " + Ex.Message, Ex);
            }

            // Id is assigned only from InsertinBook, and any failure leaves through the throw
            // above, so the initial 0 is returned only when InsertinBook itself returns 0.
            return Id;
        }

        /// <summary>
        /// Actualiza la informacion en la base de datos
        /// </summary>
        /// <param name="SchedulingDocumentInfo">Clase con informacion</param>
        /// <returns>El Id del campo actualizado</returns>
        public int Update(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Writes every field of the entity back to the row identified by its Id through
            // UpdateinBook and returns what UpdateinBook returns. Unlike Insert, Result is trimmed
            // before saving.
            int Id = 0;

            try
            {
                lock (LockObject)
                {
                    //Checking if the information is available
                    if (SchedulingDocumentInfo == null)
                        throw new ArgumentNullException("El objeto no debe ser vacio");

                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    //Definir los campos a actualizar
                    List<CLS_FieldValues> fieldsList = new List<CLS_FieldValues>()
                    {
                        new CLS_FieldValues("DocumentKey", SchedulingDocumentInfo.DocumentKey, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Texto),
                        new CLS_FieldValues("Status", Convert.ToInt32(SchedulingDocumentInfo.Status).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("Manual", SchedulingDocumentInfo.Manual.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico),
                        new CLS_FieldValues("Automatic", SchedulingDocumentInfo.Automatic.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico),
                        new CLS_FieldValues("ExecutionType", Convert.ToInt32(SchedulingDocumentInfo.ExecutionType).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("Result", SchedulingDocumentInfo.Result?.Trim(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Campo),
                        new CLS_FieldValues("Information", SchedulingDocumentInfo.Information, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Campo),
                        new CLS_FieldValues("RescheduledDocumentId", SchedulingDocumentInfo.RescheduledDocumentId.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("SchedulingKey", SchedulingDocumentInfo.SchedulingKey, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Campo),
                        new CLS_FieldValues("Sent", SchedulingDocumentInfo.Sent.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico ),
                        new CLS_FieldValues("ProcessAs", Convert.ToInt32(SchedulingDocumentInfo.ProcessAs).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("DownloadStatus", Convert.ToInt32(SchedulingDocumentInfo.DownloadStatus).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("VerificationStatus", Convert.ToInt32(SchedulingDocumentInfo.VerificationStatus).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("ScheduledDocumentCentralId", Convert.ToInt32(SchedulingDocumentInfo.ScheduledDocumentCentralId).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("ProgressPorcentage", SchedulingDocumentInfo.ProgressPorcentage.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Numero),
                        new CLS_FieldValues("SentToWS", SchedulingDocumentInfo.SentToWS.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Logico)

                    };

                    // As in Insert, a MinValue ExecutionDate is left out of the field list.
                    if (SchedulingDocumentInfo.ExecutionDate != DateTime.MinValue)
                        fieldsList.Add(new CLS_FieldValues("ExecutionDate", SchedulingDocumentInfo.ExecutionDate.ToString().Trim(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Fecha));

                    // Targets SchedulingDocumentInfo.Id. Entities mapped by GetEntityObject carry
                    // NUM_DOC as their Id.
                    Id = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName, fieldsList, null, SchedulingDocumentInfo.Id, ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("Insert: " + Ex.Message, Ex);
            }

            return Id;
        }

        /// <summary>
        /// Sets the Sent bit for a batch of entities in a single UPDATE. A null or empty list, or a
        /// list with no positive ids, returns without running any query.
        /// </summary>
        public void UpdateSentField(List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> ListSchedulingDocument, bool Sent)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    if (ListSchedulingDocument == null || !ListSchedulingDocument.Any())
                        return;

                    List<int> idList = new List<int>();

                    // Null entries and ids of 0 or below are skipped. For example, ids 5, 0 and 9
                    // plus one null entry produce WHERE NUM_DOC IN (5, 9). Duplicate ids do no
                    // harm in the IN list.
                    foreach (var info in ListSchedulingDocument)
                        if (info != null && info.Id > 0)
                            idList.Add(info.Id);

                    // Prevents an empty IN () list, which SQL Server rejects.
                    if (!idList.Any())
                        return;

                    // Only positive ids are collected, so logically deleted rows, whose NUM_DOC is
                    // negative, are never touched even without a NUM_DOC > 0 condition.
                    SqlHelper.ExecuteNonQuery($"UPDATE {HeaderTableName} SET SENT = {(Sent ? 1 : 0)} WHERE NUM_DOC IN ({string.Join(", ", idList)});", ConnectionString);
                }
            }
            catch (Exception x)
            {
                throw new Exception("UpdateSentField: " + x.Message, x);
            }
        }

        /// <summary>
        /// Indica si el documento programado ya fue enviado
        /// </summary>
        /// <param name="SchedulingDocumentId">Id del documento programado</param>
        /// <returns>Verdadero si fue enviado</returns>
        public bool IsSent(int SchedulingDocumentId)
        {
            // Reads the Sent bit of one non-deleted document, and returns false when the id is
            // absent or logically deleted.
            try
            {
                lock (LockObject)
                {
                    object requestedValue = SqlHelper.ExecuteScalar($"SELECT TOP 1 Sent FROM {HeaderTableName}  WHERE NUM_DOC > 0 AND NUM_DOC = {SchedulingDocumentId};", ConnectionString);

                    // ExecuteScalar yields null when the query returns no row, and that null is
                    // mapped to false.
                    return requestedValue != null ? Convert.ToBoolean(requestedValue) : false;
                }
            }
            catch (Exception x)
            {
                throw new Exception("IsSent: " + x.Message, x);
            }
        }

        /// <summary>
        /// Elimina logicamente la informacion 
        /// </summary>
        /// <param name="Id">Id de la informacion</param>
        /// <returns>El numero de filas afectadas</returns>
        public int LogicallyDelete(int Id)
        {
            // Soft delete: negates NUM_DOC, so the row drops out of every query here that filters
            // NUM_DOC > 0. For example, LogicallyDelete(42) turns 42 into -42, and
            // GetEntityObject(42) then returns null. Calling it with -42 turns the row back into
            // 42, since the WHERE has no sign condition.
            try
            {
                lock (LockObject)
                {
                    StringBuilder Query = new StringBuilder();

                    Query.AppendLine($"UPDATE {HeaderTableName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {Id}");
                    Query.AppendLine("SELECT @@RowCount");

                    // The returned count is whatever SqlHelper.ExecuteNonQuery reports for the
                    // batch, converted to int.
                    return Convert.ToInt32(SqlHelper.ExecuteNonQuery(Query.ToString(), ConnectionString));
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("LogicallyDelete: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Elimina la informacion 
        /// </summary>
        /// <param name="Id">Id de la informacion</param>
        /// <returns>El numero de filas afectadas</returns>
        public int Delete(int Id)
        {
            // Physical delete by NUM_DOC with no sign check. It removes an active row given its
            // positive id, or a logically deleted one given its negative id.
            try
            {
                lock (LockObject)
                {
                    StringBuilder Query = new StringBuilder();

                    Query.AppendLine($"DELETE FROM {HeaderTableName} WHERE NUM_DOC = {Id}");

                    return Convert.ToInt32(SqlHelper.ExecuteNonQuery(Query.ToString(), ConnectionString));
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("Delete: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Sets or clears SentToWS for one row and returns the affected-row count. A non-positive
        /// id returns -1 without a query, which keeps "not attempted" distinct from a result of 0
        /// (no row matched).
        /// </summary>
        public int MarkAsSentToWS(int scheduledDocumentId, bool sentToWs)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    if (scheduledDocumentId <= 0)
                        return -1;

                    // With a positive id, the WHERE reaches only non-deleted rows, because deleted
                    // rows carry negative NUM_DOC values.
                    string query = $"UPDATE {HeaderTableName} SET SENTTOWS = {(sentToWs ? 1 : 0)} WHERE NUM_DOC = {scheduledDocumentId};";

                    return SqlHelper.ExecuteNonQuery(query, ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("MarkAsSentToWS: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Reads in two stages. First it collects the distinct SchedulingKey values of rows with
        /// EXECUTIONTYPE 1 and AUTOMATIC 1; then it loads every non-deleted row sharing each key,
        /// whatever that row's own type or flags. Each key costs one extra query, and all of them
        /// run while the lock is held.
        /// </summary>
        public List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> GetRecurrentScheduledDocuments()
        {
            var infoList = new List<EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info>();
            try 
	        {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    // A deleted row (negative NUM_DOC) does not contribute its key, even though
                    // other rows of that key may still be loaded below.
                    DataTable dtResults = SqlHelper.ExecuteDatatable("SELECT DISTINCT SCHEDULINGKEY FROM " + HeaderTableName + " WHERE [EXECUTIONTYPE] = 1 AND [AUTOMATIC] = 1 AND NUM_DOC > 0", ConnectionString);

                    if (dtResults.Rows.Count <= 0)
                        return infoList;

                    foreach (DataRow row in dtResults.Rows)
                    {
                        // A NULL key becomes an empty string here, so the second query matches
                        // rows whose key is the empty string rather than NULL ones.
                        string schedulingKey = row["SCHEDULINGKEY"].ToString();

                        // The key is escaped before it is quoted. Rows are appended in the order
                        // of the distinct keys, then in the order this query returns them.
                        DataTable scheduledDocumentsDataTable = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE SCHEDULINGKEY = '" + EscapeSqlValue(schedulingKey) + "' AND NUM_DOC > 0 ORDER BY SCHEDULINGKEY DESC", ConnectionString);
                        if (scheduledDocumentsDataTable.Rows.Count > 0)
                            foreach (DataRow scheduledDocumentRow in scheduledDocumentsDataTable.Rows)
                            {
                                var schedulingInfo = GetEntityObject(scheduledDocumentRow);
                                infoList.Add(schedulingInfo);
                            }
                    }

                    return infoList;
                }
	        }
	        catch (Exception Ex)
	        {
		        throw new Exception("GetRecurrentScheduledDocuments: " + Ex.Message, Ex);
	        }
        }

        /// <summary>
        /// Returns pending template date ranges of one document key for a set of companies. There
        /// is one row for each pairing of a template-field row with a company row of each matching
        /// document, carrying the company id, ProcessAs, execution date and template dates.
        /// </summary>
        public DataTable GetRecurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields(string documentKey, List<int> CompanyId)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    StringBuilder Query = new StringBuilder();

                    Query.AppendLine("SELECT SC.CompanyId, SD.ProcessAs, SD.ExecutionDate,");
                    Query.AppendLine("       DCT.FechaInicial, DCT.FechaFinal");
                    Query.AppendLine("FROM " + HeaderTableName + " SD");
                    // INNER JOIN: documents without template fields are not returned.
                    Query.AppendLine("INNER JOIN DownloadCenterTemplateFields DCT");
                    Query.AppendLine("    ON SD.NUM_DOC = DCT.IdDocumentoProgramado");
                    // INNER JOIN: documents without a company row are not returned either, and
                    // each company row repeats the document's template dates.
                    Query.AppendLine("INNER JOIN SchedulingCompanies sc");
                    Query.AppendLine("	ON SD.NUM_DOC = SC.SchedulingDocumentId");
                    // ProcessAs is restricted to the literal codes 2, 3 and 4, not through the
                    // enum.
                    Query.AppendLine("WHERE SD.ProcessAs IN (2, 3, 4)");
                    // Here "pending" means TOSTART, ATTEMPTING or RESCHEDULED.
                    Query.AppendLine(" AND SD.Status IN (" + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + "," + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + "," + (int)EntityObjects.Enums.DownloadCenter.eStatus.RESCHEDULED + ")");
                    // CompanyId must be non-null and hold at least one id. A null list makes
                    // string.Join throw, and an empty one leaves IN () in the query, which SQL
                    // Server rejects; both surface as the wrapped exception.
                    Query.AppendLine(" AND SC.CompanyId IN (" + string.Join(",", CompanyId) + ")");
                    Query.AppendLine(" AND SD.DocumentKey = '" + EscapeSqlValue(documentKey) + "'");
                    // Only executions from the start of the current day onward are kept, using the
                    // date part of GetDateTimeNow on the application side rather than the database
                    // clock used by the not-executed queries.
                    Query.AppendLine(" AND SD.ExecutionDate >= '" + (SATProcessCore.Global.Funciones.GetDateTimeNow().Date).ToString("yyyy-MM-dd") + "'");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception x)
            {
                throw new Exception("GetRecurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields: " + x.Message, x);
            }
        }

        /// <summary>
        /// Counts the distinct SD.CVE_ENC values of scheduled documents whose ExecutionDate lies
        /// between the two timestamps and that still have pending work at document or company
        /// level. Returns 0 when the scalar is null or DBNull.
        /// </summary>
        public int GetActiveScheduledDocuments(DateTime startDate, DateTime endDate)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                        throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                    StringBuilder Query = new StringBuilder();

                    // The table name is written out as SchedulingDocument here; it equals
                    // BookName. The inner join means documents with no company rows are never
                    // counted.
                    Query.AppendLine("SELECT COUNT(DISTINCT SD.CVE_ENC) FROM SchedulingDocument SD INNER JOIN SchedulingCompanies SC");
                    Query.AppendLine("ON SC.SCHEDULINGDOCUMENTID = SD.NUM_DOC WHERE");
                    // Unlike the date-range queries above, the bounds keep their time part, and
                    // BETWEEN is inclusive at both ends; for example, 00:00:00 to 23:59:59 covers
                    // one whole day.
                    Query.AppendLine($"SD.EXECUTIONDATE BETWEEN '{startDate.ToString("yyyy-MM-dd HH:mm:ss")}' AND '{endDate.ToString("yyyy-MM-dd HH:mm:ss")}' AND");
                    // The parentheses make the six status tests a single OR group ANDed with the
                    // date range. A document counts if Status, DownloadStatus or
                    // VerificationStatus, on the document or on any of its company rows, is
                    // TOSTART or ATTEMPTING.
                    Query.AppendLine("(((SD.STATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " OR SD.STATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + ") OR (SD.DOWNLOADSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " OR SD.DOWNLOADSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + ") OR (SD.VERIFICATIONSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " OR SD.VERIFICATIONSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + ")) OR");
                    Query.AppendLine("((SC.STATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " OR SC.STATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + ") OR (SC.DOWNLOADSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " OR SC.DOWNLOADSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + ") OR (SC.VERIFICATIONSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.TOSTART + " OR SC.VERIFICATIONSTATUS = " + (int)EntityObjects.Enums.DownloadCenter.eStatus.ATTEMPTING + ")))");
                    // Both the document and the company row must be non-deleted; company rows are
                    // tested through their own NUM_DOC column.
                    Query.AppendLine("AND SD.NUM_DOC > 0 AND SC.NUM_DOC > 0");

                    object requestedValue = SqlHelper.ExecuteScalar(Query.ToString(), ConnectionString);
                    
                    // Returns 0 when no value comes back at all.
                    return requestedValue != null && requestedValue != DBNull.Value ? Convert.ToInt32(requestedValue) : 0;
                }
            }
            catch (Exception x)
            {
                throw new Exception("GetActiveScheduledDocuments: " + x.Message, x);
            }
        }

        /// <summary>
        /// Returns raw rows whose Status is one of the given statuses, whose execution day lies in
        /// the inclusive range, and whose DocumentKey is CD_CFDI or CD_METADATOS.
        /// </summary>
        public DataTable GetScheduledDocumentsByDateRange(DateTime startDate, DateTime endDate, List<EntityObjects.Enums.DownloadCenter.eStatus> statuses)
        {
            try
            {
                // This guard runs before the lock is taken; it reads only the instance's own
                // field.
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado SchedulingDocument");

                lock (LockObject)
                {
                    StringBuilder Query = new StringBuilder();

                    // statuses must be non-null and non-empty: null throws inside Select, and an
                    // empty list gives IN (), which SQL Server rejects. For example, TOSTART and
                    // ATTEMPTING become IN (a, b) with their integer values.
                    Query.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE " + nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.Status) + " IN (" + string.Join(", ", statuses.Select(x => (int)x)) + ")");
                    Query.AppendLine($"AND CONVERT(DATE, {nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.ExecutionDate)}) >= CONVERT(DATE, '{startDate:yyyy-MM-dd}') AND CONVERT(DATE, {nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.ExecutionDate)}) <= CONVERT(DATE, '{endDate:yyyy-MM-dd}')");
                    // The key literals are the enum member names taken by nameof. Stored
                    // DocumentKey values must match those names exactly, and renaming either
                    // member changes what this query finds.
                    Query.AppendLine($@"AND ({nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.DocumentKey)} = '{nameof(EntityObjects.Enums.DownloadCenter.eDownloadDocumentKeywords.CD_CFDI)}' OR {nameof(EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info.DocumentKey)} = '{nameof(EntityObjects.Enums.DownloadCenter.eDownloadDocumentKeywords.CD_METADATOS)}')");
                    // The deleted-row filter comes last, ANDed with the other conditions.
                    Query.AppendLine("AND NUM_DOC > 0");

                    return SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetScheduledDocumentsByDateRange: " + Ex.Message, Ex);
            }
        }
    }
}
