/*
 * Runs the IVA reports against SQL Server, manages a few tables by name, rewrites dashboard XML
 * and exports stored CFDI XML to disk. The report methods build T-SQL text, mostly calls to
 * procedures named "usp_RPT_" plus a report constant. They pass that text to helper methods that
 * open a connection, run the command inside a transaction, commit and close. Each helper also has
 * an overload that runs on a caller's connection and transaction, which ExportXML uses so its
 * temporary table lives across batches. Most public methods rethrow failures as a new Exception
 * whose message starts with the class and method name.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion
{
    /// <summary>
    /// An instance holds only configuration (connection string, timeout, callback). Each helper
    /// call without a transaction argument opens and closes its own connection.
    /// </summary>
    public class CLS_IVA_DAL
    {
        /// <summary>
        /// Callers add the "usp_RPT_" prefix, so this constant runs usp_RPT_GET_IVA_CALCULO_MASTER.
        /// The four date-range report methods all call this master procedure and differ only in the
        /// mode word passed as the third argument.
        /// </summary>
        public const string ReportNameIVAMaster = "GET_IVA_CALCULO_MASTER";
        public const string ReportNameSummaryPerMonth = "GET_IVA_CALCULO_RESUMEN_MENSUAL";
        public const string ReportNameDetailPerTaxes = "GET_IVA_CALCULO_DETALLE_IMPUESTOS";
        public const string ReportNameSummaryPerMonthGrouped = "GET_IVA_CALCULO_RESUMEN_MENSUAL_GROUPING";
        public const string ReportNameDetailPerTaxesGrouped = "GET_IVA_CALCULO_DETALLE_IMPUESTOS_GROUPING";
        public const string ReportNameDetailPerCFDI = "GET_IVA_CALCULO_DETALLE_CFDI";
        public const string ReportNameDetailCFDIStructure = "GET_IVA_CFDI_STRUCTURE";
        
        /// <summary>
        /// The member names are written verbatim into SQL as the temp-table column and the
        /// GMAESTRASAT join column, so renaming a member changes the queries. NUM_DOC creates an
        /// INT column; UUIDSAT creates an NVARCHAR(60) with a case-insensitive collation.
        /// </summary>
        public enum ColumnBy : ushort
        {
            NUM_DOC = 0,
            UUIDSAT = 1,
        }
        
        #region "Miembros"
        /// <summary>
        /// The constructor fills this from GLOBAL.CONFIG.SystemConnectionString. It can be
        /// reassigned afterwards, and each self-contained helper reads it at call time.
        /// </summary>
        public string ConnectionString { get; set; }    
        /// <summary>
        /// Always reads true and discards any assignment, so the "!" prefix in the date-range
        /// queries is never added.
        /// </summary>
        public bool IsRoundedSAT { get => true; set { } }
        /// <summary>
        /// Optional. When set, ExportXML reports progress through FireEvent with StepCustom
        /// "LOADING" and then "DONE".
        /// </summary>
        public CLS_BackgroundCallBack Callback { get; set; }
        /// <summary>
        /// In seconds, copied to SqlCommand.CommandTimeout. Zero or a negative value leaves the
        /// SqlClient default of 30 seconds.
        /// </summary>
        public int TimeoutQuery { get; set; }
        #endregion
        #region "Constructores"
        public CLS_IVA_DAL()
        {
            try
            {
                // A new instance has no ConnectionString yet, so this branch always runs and the
                // value can only come from global configuration.
                if (string.IsNullOrEmpty(ConnectionString))
                {
                    if (GLOBAL.CONFIG != null && !string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
                        ConnectionString = GLOBAL.CONFIG.SystemConnectionString;
                }
                // The check fails when GLOBAL.CONFIG is null or its SystemConnectionString is
                // empty, so an instance never exists without a connection string.
                if (string.IsNullOrEmpty(ConnectionString))
                {
                    throw new Exception("La cadena de conexión es inválida");
                }
            }
            catch (Exception ex)
            {
                // For a constructor the reflected method name is ".ctor", giving messages such as
                // "CLS_IVA_DAL..ctor: La cadena de conexión es inválida".
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        #endregion
        #region "Métodos Públicos"
        public int StartProcessIVA(DateTime InitDate, DateTime EndDate)
        {
            try
            {
                // Equal dates are accepted; only a start date after the end date is rejected.
                if (InitDate > EndDate) throw new Exception("La fecha inicial no puede ser mayor a la fecha final...");
                string isRoundedSAT = string.Empty;
                if (!IsRoundedSAT) isRoundedSAT += "!";
                // Only the date part is formatted into the quoted literals, so any time of day on
                // InitDate or EndDate is not sent.
                return this.GetNonQueryWithTransaction($"EXEC usp_RPT_{ReportNameIVAMaster} '{InitDate:yyyy-MM-dd}', '{EndDate:yyyy-MM-dd}', '{isRoundedSAT}TODOS'");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Same master procedure and date handling as StartProcessIVA, but in mode RESUMEN,
        /// returning the rows it selects as a DataTable.
        /// </summary>
        public DataTable GetSummaryPerMonth(DateTime InitDate, DateTime EndDate)
        {
            try
            {
                if (InitDate > EndDate) throw new Exception("La fecha inicial no puede ser mayor a la fecha final...");
                string isRoundedSAT = string.Empty;
                if (!IsRoundedSAT) isRoundedSAT += "!";
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameIVAMaster} '{InitDate:yyyy-MM-dd}', '{EndDate:yyyy-MM-dd}', '{isRoundedSAT}RESUMEN'");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// The year goes into the procedure call as a bare number, with no date-range check.
        /// </summary>
        public DataTable GetStoredSummaryPerMonth(int year)
        {
            try
            {
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameSummaryPerMonth} {year}");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Grouped variant of the stored monthly summary, also taking only the year.
        /// </summary>
        public DataTable GetStoredSummaryPerMonthGrouped(int year)
        {
            try
            {
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameSummaryPerMonthGrouped} {year}");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Master procedure in mode DETALLE, with the same date check and rounding prefix as the
        /// other date-range calls.
        /// </summary>
        public DataTable GetDetailPerTaxes(DateTime InitDate, DateTime EndDate)
        {
            try
            {
                if (InitDate > EndDate) throw new Exception("La fecha inicial no puede ser mayor a la fecha final...");
                string isRoundedSAT = string.Empty;
                if (!IsRoundedSAT) isRoundedSAT += "!";
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameIVAMaster} '{InitDate:yyyy-MM-dd}', '{EndDate:yyyy-MM-dd}', '{isRoundedSAT}DETALLE'");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Year and month are passed as two bare numbers, for example
        /// "usp_RPT_GET_IVA_CALCULO_DETALLE_IMPUESTOS 2, 5" for year 2, month 5 in argument order.
        /// </summary>
        public DataTable GetStoredDetailPerTaxes(int year, int month)
        {
            try
            {
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameDetailPerTaxes} {year}, {month}");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Grouped variant of the stored tax detail, with the same year and month arguments.
        /// </summary>
        public DataTable GetStoredDetailPerTaxesGrouped(int year, int month)
        {
            try
            {
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameDetailPerTaxesGrouped} {year}, {month}");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Master procedure in mode CFDI, with the same date check and rounding prefix.
        /// </summary>
        public DataTable GetDetailPerCFDI(DateTime InitDate, DateTime EndDate)
        {
            try
            {
                if (InitDate > EndDate) throw new Exception("La fecha inicial no puede ser mayor a la fecha final...");
                string isRoundedSAT = string.Empty;
                if (!IsRoundedSAT) isRoundedSAT += "!";
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameIVAMaster} '{InitDate:yyyy-MM-dd}', '{EndDate:yyyy-MM-dd}', '{isRoundedSAT}CFDI'");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Checks the date order like the master calls, but sends only the two dates, with no mode
        /// word or rounding prefix.
        /// </summary>
        public DataTable GetStoredDetailPerCFDI(DateTime InitDate, DateTime EndDate)
        {
            try
            {
                if (InitDate > EndDate) throw new Exception("La fecha inicial no puede ser mayor a la fecha final...");
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_{ReportNameDetailPerCFDI} '{InitDate:yyyy-MM-dd}', '{EndDate:yyyy-MM-dd}'");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        public DataTable GetStructureDetailPerCFDI()
        {
            try
            {
                // The literal procedure name matches "usp_RPT_" plus
                // ReportNameDetailCFDIStructure.
                return this.GetDatatableWithTransaction($"EXEC usp_RPT_GET_IVA_CFDI_STRUCTURE");
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Both TRUNCATE statements go in one batch inside one transaction, so a failure on the
        /// second table rolls back the first as well.
        /// </summary>
        public int CleanPortalSync()
        {
            try
            {
                StringBuilder cqBuilder = new StringBuilder();
                cqBuilder.AppendLine("TRUNCATE TABLE VisoresSAT_ENC ");
                cqBuilder.AppendLine("TRUNCATE TABLE VisoresSATData_ENC ");
                return this.GetNonQueryWithTransaction(cqBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Drops the table only when it exists as a user table and lacks the column. With table T
        /// present and column C absent, T is dropped. If T has C, T is left alone. If there is no
        /// T, nothing happens.
        /// </summary>
        public int DropTableIfNotExistColumn(string tableName, string columnNameToCheck)
        {
            try
            {
                // The names are placed inside single-quoted literals for COL_LENGTH and OBJECT_ID,
                // so their quotes are doubled first.
                string safeTableName = EscapeSqlLiteral(tableName);
                string safeColumnName = EscapeSqlLiteral(columnNameToCheck);
                StringBuilder cqBuilder = new StringBuilder();
                // COL_LENGTH returns NULL both for a missing column and for a missing table. The
                // OBJECT_ID test is what stops an absent table from reaching the drop.
                cqBuilder.AppendLine("IF COL_LENGTH('" + safeTableName + "', '" + safeColumnName + "') IS NULL AND OBJECT_ID('" + safeTableName + "', 'U') IS NOT NULL BEGIN " + BuildDropTableStatement(safeTableName) + " END");
                return this.GetNonQueryWithTransaction(cqBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Returns true only when the object is a user table that has the column; any other case
        /// yields false.
        /// </summary>
        public bool CheckIfExistColumn(string tableName, string columnNameToCheck)
        {
            try
            {
                string safeTableName = EscapeSqlLiteral(tableName);
                string safeColumnName = EscapeSqlLiteral(columnNameToCheck);
                StringBuilder cqBuilder = new StringBuilder();
                cqBuilder.AppendLine("DECLARE @RESULT INT = 0");
                cqBuilder.AppendLine("IF COL_LENGTH('" + safeTableName + "', '" + safeColumnName + "') IS NOT NULL AND OBJECT_ID('" + safeTableName + "', 'U') IS NOT NULL BEGIN SET @RESULT = 1 END");
                cqBuilder.AppendLine("SELECT @RESULT [RESULT]");
                // The batch always ends by selecting @RESULT, so the scalar is 0 or 1 and
                // comparing its text with "1" gives the boolean.
                return this.GetScalarWithTransaction(cqBuilder.ToString()).ToString() == "1";
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Drops a user table when it exists; for an absent name the batch does nothing and still
        /// commits.
        /// </summary>
        public int DropTable(string tableName)
        {
            try
            {
                string safeTableName = EscapeSqlLiteral(tableName);
                StringBuilder cqBuilder = new StringBuilder();
                cqBuilder.AppendLine("IF OBJECT_ID('" + safeTableName + "', 'U') IS NOT NULL BEGIN " + BuildDropTableStatement(safeTableName) + " END");
                return this.GetNonQueryWithTransaction(cqBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        #endregion
        #region "Métodos privados"
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' T-SQL literal, for
        /// example a'b becomes a''b. Null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }
        /// <summary>
        /// Resolves schema and name through OBJECT_ID and wraps each in QUOTENAME, then runs the
        /// built statement with sp_executesql. For table T in schema dbo, the statement becomes
        /// DROP TABLE [dbo].[T].
        /// </summary>
        private static string BuildDropTableStatement(string safeTableName)
        {
            return "DECLARE @DROP_SQL NVARCHAR(MAX) = N'DROP TABLE ' + QUOTENAME(OBJECT_SCHEMA_NAME(OBJECT_ID('" + safeTableName + "', 'U'))) + N'.' + QUOTENAME(OBJECT_NAME(OBJECT_ID('" + safeTableName + "', 'U'))); EXEC sp_executesql @DROP_SQL;";
        }
        /// <summary>
        /// Self-contained overload: opens a connection, begins a transaction, loads all result rows
        /// into a new DataTable, commits and closes. On failure it rolls back, closes the
        /// connection and rethrows with the method prefix.
        /// </summary>
        public DataTable GetDatatableWithTransaction(string query)
        {
            SqlTransaction transaction = null;
            SqlConnection connection = null;
            try
            {
                DataTable dataTable = new DataTable();
                connection = new SqlConnection(ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                SqlCommand commandInsert = new SqlCommand(query, connection) { Transaction = transaction };
                if (TimeoutQuery > 0) commandInsert.CommandTimeout = TimeoutQuery;
                SqlDataReader readerSelect = commandInsert.ExecuteReader();
                // Load reads the rows before Commit runs, so the returned table is complete when
                // the transaction ends.
                dataTable.Load(readerSelect);
                //1 Aceptar cambios
                transaction.Commit();
                commandInsert.Dispose();
                readerSelect.Close();
                connection.Close();
                return dataTable;
            }
            catch (Exception ex)
            {
                //2 Rollback
                if (transaction != null) transaction.Rollback();
                // Runs after the rollback; the null check covers a failure thrown before the
                // connection object was created.
                connection?.Close();
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Caller-owned overload: it never commits or closes, leaving both to the caller. On
        /// failure it rolls back the caller's transaction, so the caller's later Commit on it will
        /// fail.
        /// </summary>
        public DataTable GetDatatableWithTransaction(string query, SqlTransaction transaction, SqlConnection connection)
        {
            try
            {
                DataTable dataTable = new DataTable();
                SqlCommand commandInsert = new SqlCommand(query, connection) { Transaction = transaction };
                if (TimeoutQuery > 0) commandInsert.CommandTimeout = TimeoutQuery;
                SqlDataReader readerSelect = commandInsert.ExecuteReader();
                dataTable.Load(readerSelect);
                commandInsert.Dispose();
                readerSelect.Close();
                return dataTable;
            }
            catch (Exception ex)
            {
                //2 Rollback
                if (transaction != null) transaction.Rollback();
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Same open, transaction, commit and close pattern as the self-contained DataTable helper,
        /// returning ExecuteNonQuery's affected-row count.
        /// </summary>
        public int GetNonQueryWithTransaction(string query)
        {
            SqlTransaction transaction = null;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                SqlCommand commandInsert = new SqlCommand(query, connection) { Transaction = transaction };
                if (TimeoutQuery > 0) commandInsert.CommandTimeout = TimeoutQuery;
                int result = commandInsert.ExecuteNonQuery();
                //1 Aceptar cambios
                transaction.Commit();
                commandInsert.Dispose();
                connection.Close();
                return result;
            }
            catch (Exception ex)
            {
                //2 Rollback
                if (transaction != null) transaction.Rollback();
                connection?.Close();
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Caller-owned non-query: used by ExportXML to create the temporary table on its shared
        /// session. Rolls back the caller's transaction on failure.
        /// </summary>
        public int GetNonQueryWithTransaction(string query, SqlTransaction transaction, SqlConnection connection)
        {
            try
            {
                SqlCommand commandInsert = new SqlCommand(query, connection) { Transaction = transaction };
                if (TimeoutQuery > 0) commandInsert.CommandTimeout = TimeoutQuery;
                int result = commandInsert.ExecuteNonQuery();
                commandInsert.Dispose();
                return result;
            }
            catch (Exception ex)
            {
                //2 Rollback
                if (transaction != null) transaction.Rollback();
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Returns the first column of the first row, or null when no rows come back.
        /// CheckIfExistColumn calls ToString on the result, which works because its batch always
        /// selects a row.
        /// </summary>
        public object GetScalarWithTransaction(string query)
        {
            SqlTransaction transaction = null;
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                SqlCommand commandInsert = new SqlCommand(query, connection) { Transaction = transaction };
                if (TimeoutQuery > 0) commandInsert.CommandTimeout = TimeoutQuery;
                object result = commandInsert.ExecuteScalar();
                //1 Aceptar cambios
                transaction.Commit();
                commandInsert.Dispose();
                connection.Close();
                return result;
            }
            catch (Exception ex)
            {
                //2 Rollback
                if (transaction != null) transaction.Rollback();
                connection?.Close();
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Caller-owned scalar variant: no commit or close here, but it rolls back the passed
        /// transaction on failure.
        /// </summary>
        public object GetScalarWithTransaction(string query, SqlTransaction transaction, SqlConnection connection)
        {
            try
            {
                SqlCommand commandInsert = new SqlCommand(query, connection) { Transaction = transaction };
                if (TimeoutQuery > 0) commandInsert.CommandTimeout = TimeoutQuery;
                object result = commandInsert.ExecuteScalar();
                commandInsert.Dispose();
                return result;
            }
            catch (Exception ex)
            {
                //2 Rollback
                if (transaction != null) transaction.Rollback();
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Looks the dashboard up by Name through CLS_DashboardDAL.FindBy and returns the
        /// XMLContent of the first match. When nothing matches, it throws the "Verifica que el
        /// contenido diseñado exista" message.
        /// </summary>
        public string GetDashboardXML(string dashboardName)
        {
            try
            {
                var entityDAO = new CLS_DashboardDAL();
                var entityDashboard = entityDAO.FindBy(new CLS_DashboardInfo
                {
                    Name = dashboardName
                }).FirstOrDefault();
                if (entityDashboard == null) throw new Exception("Verifica que el contenido diseñado exista...");
                return entityDashboard.XMLContent;
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Takes the dashboard XML, remembers query names and calculated fields, and empties the
        /// DataSources element. It then inserts the new data sources, each carrying the calculated
        /// fields its old source had, and renames DataSource references from old to new. Finally it
        /// strips DataMember attributes naming the remembered queries. Everything after the
        /// DataSources element is cleared works on plain string text.
        /// </summary>
        public string UpdateDashboardDataSources(string dashboardXML, List<ReplaceDataSource> replaceDataSources, List<XElement> newDataSourcesXML)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(dashboardXML);
                //QUERIES
                XmlNodeList nodeQuery = doc.DocumentElement.SelectNodes("//Query");
                List<string> queriesToRemove = new List<string>();
                if (nodeQuery.Count > 0)
                {
                    for (int i = 0; i < nodeQuery.Count; i++)
                    {
                        queriesToRemove.Add(nodeQuery.Item(i).Attributes.GetNamedItem("Name").Value);
                    }
                }
                //CALCULATED FIELDS
                XmlNodeList nodeCalculatedFields = doc.DocumentElement.SelectNodes("//CalculatedField");
                // Each entry is "ComponentName|xml": the ComponentName attribute of the field's
                // grandparent element, followed by the field's full outer XML.
                List<string> nodeCanculatedFieldsKeep = new List<string>();
                if (nodeCalculatedFields.Count > 0)
                {
                    for (int i = 0; i < nodeCalculatedFields.Count; i++)
                    {
                        nodeCanculatedFieldsKeep.Add(nodeCalculatedFields.Item(i).ParentNode.ParentNode.Attributes.GetNamedItem("ComponentName").Value + "|" + nodeCalculatedFields.Item(i).OuterXml);
                    }
                }
                //remove datasources
                doc.DocumentElement.SelectNodes("//DataSources").Item(0).RemoveAll();
                dashboardXML = doc.OuterXml;
                //Add new datasources with his coresponding CalculatedField
                string newDataSources = null;
                string tmp = null;
                if (newDataSourcesXML != null && newDataSourcesXML.Count > 0)
                {
                    foreach (XElement item in newDataSourcesXML)
                    {
                        // The new source's ComponentName is matched against
                        // ReplaceDataSource.NewDataSource to find its old name. Either First call
                        // throws when there is no match, which aborts the whole update.
                        tmp = item.Attributes().Where(a => a.Name == "ComponentName").First().Value;
                        tmp = replaceDataSources.Where(a => a.NewDataSource == tmp).First().OldDataSource;
                        // Concatenates the kept calculated fields whose key equals the old source
                        // name, taking the text before the first '|' as key and after the last '|'
                        // as XML.
                        tmp = string.Join("", nodeCanculatedFieldsKeep.Select(x => new
                             {
                                 ds = x.Split('|').First(),
                                 txt = x.Split('|').Last()
                             }).Where(x => x.ds == tmp).ToList().Select(x => x.txt));
                        // "$&" writes the matched closing tag back after the inserted block. For
                        // example, "<ObjectDataSource ComponentName="new1">…</ObjectDataSource>"
                        // gains "<CalculatedFields>…</CalculatedFields>" just before its end tag.
                        newDataSources += Regex.Replace(item.ToString(), @"</ObjectDataSource>", "<CalculatedFields>" + tmp + "</CalculatedFields>$&");
                    }
                }
                // Relies on the emptied element being serialized as an open/close pair. When no
                // new sources were given, newDataSources is null and concatenation leaves the
                // element empty.
                dashboardXML = dashboardXML.Replace("<DataSources></DataSources>", "<DataSources>" + newDataSources + "</DataSources>");
                //Replace DataSources
                if (replaceDataSources.Count > 0)
                {
                    foreach (ReplaceDataSource db in replaceDataSources)
                    {
                        // Runs over the whole text, including the calculated fields just inserted.
                        // Entries apply in list order, so A→B followed by B→C leaves every
                        // reference as C.
                        dashboardXML = Regex.Replace(dashboardXML, @"DataSource=""" + db.OldDataSource + @"""", @"DataSource=""" + db.NewDataSource + @"""");
                    }
                }
                //Remove Queries
                if (queriesToRemove.Count > 0)
                {
                    foreach (string ds in queriesToRemove)
                    {
                        // Deletes the attribute text itself, so DataMember="Q1" is replaced by
                        // nothing wherever it appears.
                        dashboardXML = Regex.Replace(dashboardXML, @"DataMember=""" + ds + @"""", "");
                    }
                }
                return dashboardXML;
            }
            catch (Exception ex)
            {
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        public Task ExportPDF(List<string> uuids, string saveTo)
        {
            try
            {
                return Task.Run(() =>
                {
                    return;
                });
            }
            catch (Exception ex)
            {
                if (Callback != null)
                    Callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "DONE",
                    });
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        /// <summary>
        /// Writes the stored XML of the CFDIs identified by the given keys into folders under
        /// saveTo. The keys are document numbers or UUIDs, depending on columnBy. Keys are sent to
        /// the server in batches through a temporary table. Each matched row becomes one file named
        /// by its UUID, placed by origin, type, year and month.
        /// </summary>
        public Task ExportXML(List<string> data, string saveTo, ColumnBy columnBy)
        {
            try
            {
                // Both checks run before any folder or connection work, so bad input fails here
                // with no side effects.
                if (data == null || data.Count == 0) throw new Exception("No hay elementos a exportar");
                if (string.IsNullOrEmpty(saveTo)) throw new Exception($"Ruta no válida '{saveTo}'");
                if (Callback != null)
                    Callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "LOADING",
                        MssgDet = $"Iniciando la exportación de XML's | Total: {data.Count}",
                        MssgGral = "Por favor espere..."
                    });
                // Builds four fixed roots: "Acreditable" and "A Cargo", each split into "Ingreso"
                // and "Pago". Year and month folders are added under them per batch.
                var subfolderAcreIngreso = Path.Combine(saveTo, $"Acreditable{Path.DirectorySeparatorChar}Ingreso");
                var subfolderAcrePago = Path.Combine(saveTo, $"Acreditable{Path.DirectorySeparatorChar}Pago");
                var subfolderAcargoIngreso = Path.Combine(saveTo, $"A Cargo{Path.DirectorySeparatorChar}Ingreso");
                var subfolderAcargoPago = Path.Combine(saveTo, $"A Cargo{Path.DirectorySeparatorChar}Pago");
                if (!Directory.Exists(subfolderAcreIngreso)) Directory.CreateDirectory(subfolderAcreIngreso);
                if (!Directory.Exists(subfolderAcrePago)) Directory.CreateDirectory(subfolderAcrePago);
                if (!Directory.Exists(subfolderAcargoIngreso)) Directory.CreateDirectory(subfolderAcargoIngreso);
                if (!Directory.Exists(subfolderAcargoPago)) Directory.CreateDirectory(subfolderAcargoPago);
                DataTable dtXML = null;
                DataTable dtData = null;
                // With 12000 keys, batches are sent when i+1 reaches 5000, 10000 and 12000, giving
                // batches of 5000, 5000 and 2000.
                var MAX_XML_TO_PROCESS = 5000;
                StreamWriter file = null;
                string currentFilePathXML = null;
                string currentSplash = null;

                // Opened before the task starts and shared by every batch, so #CFDI_TO_SAVE lives
                // in one session and all reads run in one transaction.
                SqlConnection connection = new SqlConnection(ConnectionString);
                connection.Open();
                var transaction = connection.BeginTransaction();

                // Returns as soon as the task is scheduled. Exceptions thrown inside surface
                // through the returned Task, not through this method's catch.
                return Task.Run(() =>
                {
                    dtData = new DataTable();
                    // One string column named after the enum member. SqlBulkCopy without explicit
                    // mappings matches it by position to the temp table's single column.
                    dtData.Columns.Add(columnBy.ToString(), typeof(string));
                    for (int i = 0; i < data.Count; i++)
                    {
                        // The assignment expression evaluates to data[i], so the row added holds
                        // just that key; the NewRow instance itself is discarded.
                        dtData.Rows.Add(new object[] { dtData.NewRow()[columnBy.ToString()] = data[i] });
                        if (Callback != null)
                            Callback.FireEvent(new CLS_BackgroundResponseInfo
                            {
                                StepCustom = "LOADING",
                                MssgDet = $"{columnBy}: {data[i]}",
                                MssgGral = "Por favor espere..."
                            });
                        if ((i + 1) % MAX_XML_TO_PROCESS == 0 || i + 1 == data.Count)
                        {
                            //Limpiamos las llaves que serán buscadas en el nuevo lote
                            GetNonQueryWithTransaction($"CREATE TABLE #CFDI_TO_SAVE ({columnBy} {(columnBy == ColumnBy.NUM_DOC ? "INT" : "NVARCHAR(60) COLLATE SQL_LATIN1_GENERAL_CP1_CI_AS")})", transaction, connection);
                            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction))
                            {
                                bulkCopy.DestinationTableName = "#CFDI_TO_SAVE";
                                bulkCopy.WriteToServer(dtData);
                            }
                            // Cleared after the copy so the next batch sends only its own keys.
                            dtData.Clear();
                            if (Callback != null)
                                Callback.FireEvent(new CLS_BackgroundResponseInfo
                                {
                                    StepCustom = "LOADING",
                                    MssgDet = $"Obteniendo XML's por lote",
                                    MssgGral = "Por favor espere..."
                                });
                            // Returns one row per matched key with the lowercase UUID and the XML
                            // text. Year and month come from the invoice date for INGRESO or the
                            // payment date for PAGO, and are 0 otherwise. Origin is 1 for CLIENTES
                            // and 2 for PROVEEDORES; type is 1 for INGRESO and 2 for PAGO.
                            // Documents with NUM_DOC not above zero or with null XML are left out.
                            var query = $@"SELECT LOWER(GM.UUIDSAT) [UUID], GM.XMLSAT [XML], CASE WHEN GM.TIPOCOMPROBANTESAT = 'INGRESO' THEN YEAR(GM.FECHAFACTURACIONSAT) WHEN GM.TIPOCOMPROBANTESAT = 'PAGO' THEN YEAR(GM.FECHAPAGOSAT) ELSE 0 END [ANIO], CASE WHEN GM.TIPOCOMPROBANTESAT = 'INGRESO' THEN MONTH(GM.FECHAFACTURACIONSAT) WHEN GM.TIPOCOMPROBANTESAT = 'PAGO' THEN MONTH(GM.FECHAPAGOSAT) ELSE 0 END [MES_ID], CASE WHEN GM.ORIGENSAT = 'CLIENTES' THEN 1 WHEN GM.ORIGENSAT = 'PROVEEDORES' THEN 2 ELSE 0 END [CFDI_ORIGEN], CASE WHEN GM.TIPOCOMPROBANTESAT = 'INGRESO' THEN 1 WHEN GM.TIPOCOMPROBANTESAT = 'PAGO' THEN 2 ELSE 0 END [CFDI_TIPO]
FROM #CFDI_TO_SAVE CTS 
INNER JOIN GMAESTRASAT GM ON GM.{columnBy} = CTS.{columnBy} 
WHERE GM.NUM_DOC > 0 AND GM.XMLSAT IS NOT NULL
DROP TABLE #CFDI_TO_SAVE ";
                            dtXML = GetDatatableWithTransaction(query, transaction, connection);
                            // When no key in the batch matched, the loop moves on to the next key;
                            // the temp table was already dropped by the query.
                            if (dtXML.Rows.Count == 0) continue;
                            //Creando carpetas
                            //Años a buscar
                            var years = dtXML.Rows.OfType<DataRow>().Select(x => new
                            {
                                Anio = x["ANIO"].ToString(),
                                Mes = x["MES_ID"].ToString(),
                                CfdiTipo = x["CFDI_TIPO"].ToString(),
                                CfdiOrigen = x["CFDI_ORIGEN"].ToString()
                            }).Distinct().ToList();
                            foreach (var item in years)
                            {
                                // Origin 1 goes under "A Cargo" and origin 2 under "Acreditable";
                                // type 1 goes under Ingreso and type 2 under Pago. CreateDirectory
                                // builds the year level too.
                                if (item.CfdiOrigen == "1" && item.CfdiTipo == "1")
                                    if (!Directory.Exists(Path.Combine(subfolderAcargoIngreso, item.Anio, item.Mes))) Directory.CreateDirectory(Path.Combine(subfolderAcargoIngreso, item.Anio, item.Mes));

                                if (item.CfdiOrigen == "1" && item.CfdiTipo == "2")
                                    if (!Directory.Exists(Path.Combine(subfolderAcargoPago, item.Anio, item.Mes))) Directory.CreateDirectory(Path.Combine(subfolderAcargoPago, item.Anio, item.Mes));

                                if (item.CfdiOrigen == "2" && item.CfdiTipo == "1")
                                    if (!Directory.Exists(Path.Combine(subfolderAcreIngreso, item.Anio, item.Mes))) Directory.CreateDirectory(Path.Combine(subfolderAcreIngreso, item.Anio, item.Mes));

                                if (item.CfdiOrigen == "2" && item.CfdiTipo == "2")
                                    if (!Directory.Exists(Path.Combine(subfolderAcrePago, item.Anio, item.Mes))) Directory.CreateDirectory(Path.Combine(subfolderAcrePago, item.Anio, item.Mes));
                            }
                            foreach (DataRow row in dtXML.Rows)
                            {
                                currentFilePathXML = null;
                                // For origin 2, type 1, ANIO Y and MES_ID 5, the file is
                                // saveTo/Acreditable/Ingreso/Y/5/<uuid>.xml. The month folder is
                                // not zero-padded.
                                if (int.Parse(row["CFDI_ORIGEN"].ToString()) == 1 && int.Parse(row["CFDI_TIPO"].ToString()) == 1)
                                {
                                    currentSplash = $"Guardando XML A cargo | Ingreso | {row["UUID"]}";
                                    currentFilePathXML = Path.Combine(subfolderAcargoIngreso, row["ANIO"].ToString(), row["MES_ID"].ToString(), $"{row["UUID"]}.xml");
                                }
                                if (int.Parse(row["CFDI_ORIGEN"].ToString()) == 1 && int.Parse(row["CFDI_TIPO"].ToString()) == 2)
                                {
                                    currentSplash = $"Guardando XML A cargo | Pago | {row["UUID"]}";
                                    currentFilePathXML = Path.Combine(subfolderAcargoPago, row["ANIO"].ToString(), row["MES_ID"].ToString(), $"{row["UUID"]}.xml");
                                }
                                if (int.Parse(row["CFDI_ORIGEN"].ToString()) == 2 && int.Parse(row["CFDI_TIPO"].ToString()) == 1)
                                {
                                    currentSplash = $"Guardando XML Acreditable | Ingreso | {row["UUID"]}";
                                    currentFilePathXML = Path.Combine(subfolderAcreIngreso, row["ANIO"].ToString(), row["MES_ID"].ToString(), $"{row["UUID"]}.xml");
                                }
                                if (int.Parse(row["CFDI_ORIGEN"].ToString()) == 2 && int.Parse(row["CFDI_TIPO"].ToString()) == 2)
                                {
                                    currentSplash = $"Guardando XML Acreditable | Pago | {row["UUID"]}";
                                    currentFilePathXML = Path.Combine(subfolderAcrePago, row["ANIO"].ToString(), row["MES_ID"].ToString(), $"{row["UUID"]}.xml");
                                }
                                // Rows whose origin or type came back as 0 match no branch and
                                // write no file.
                                if (currentFilePathXML == null) continue;
                                if (Callback != null)
                                    Callback.FireEvent(new CLS_BackgroundResponseInfo
                                    {
                                        StepCustom = "LOADING",
                                        MssgDet = currentSplash,
                                        MssgGral = "Por favor espere..."
                                    });
                                // A file with the same UUID name is overwritten, and the XML text
                                // is written exactly as stored.
                                using (file = new StreamWriter(currentFilePathXML))
                                {
                                    file.Write(row["XML"].ToString());
                                    file.Close();
                                }
                            }
                        }
                    }
                    if (Callback != null)
                        Callback.FireEvent(new CLS_BackgroundResponseInfo
                        {
                            StepCustom = "DONE",
                        });
                    // Commits only after every batch, then closes the shared connection.
                    transaction.Commit();
                    connection.Close();
                    transaction.Dispose();
                });
            }
            catch (Exception ex)
            {
                // Reached only from the synchronous part (validation, folder creation, opening the
                // connection); it fires DONE before rethrowing.
                if (Callback != null)
                    Callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "DONE",
                    });
                throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine);
            }
        }
        #endregion
    }
}
