/*
 * Reads and writes rows of the UUIDToDownload table. Each row links a UUID to a
 * DownloadCenterTemplateFieldId and carries a downloaded flag. Reads build SQL text with the
 * values written in, run it through SqlHelper.ExecuteDatatable, and turn each row into a
 * CLS_UUIDToDownload_Info with the private GetEntityObject(DataRow). Single-row writes go through
 * Functions.InsertinBook and UpdateinBook. BulkInsertUUIDs takes its NUM_DOC values from the
 * dbCONF_BLOQ counter row inside one transaction. Rows whose NUM_DOC is zero or negative count as
 * deleted: Delete negates NUM_DOC, and the reads keep only NUM_DOC > 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.Global;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    /// <summary>
    /// Clase que maneja la capa de datos de UUIDs a descargar
    /// </summary>
    public class CLS_UUIDToDownload_DAL
    {
        #region [Propiedades]
        private CLS_MAESTRA MasterDAL;

        /// <summary>
        /// Every query in the class runs against this connection string. The constructor sets it,
        /// and callers may replace it later.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// The table name written into the SQL text. It is also the book name passed to
        /// Functions.InsertinBook and UpdateinBook.
        /// </summary>
        public const string BookName = "UUIDToDownload";

        /// <summary>
        /// Tiempo de expiración en segundos para los comandos a ejecutar
        /// </summary>
        private const int TimeOut = 999;

        /// <summary>
        /// Set from BookName in the constructor. Most methods refuse to run while it is blank. It
        /// is used both as the table name in SQL text and as the DES_BLOQ key of the folio counter.
        /// </summary>
        private string HeaderTableName = string.Empty;

        #endregion

        #region [Construxtor]
        public CLS_UUIDToDownload_DAL(string connectionString = "")
        {
            // A null, empty or whitespace argument falls back to the system-wide connection string
            // from the global configuration.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
            // This must be set before any method runs, because every query builds its table name
            // from it.
            HeaderTableName = BookName;
        }
        #endregion

        #region [Métodos Privados]
        /// <summary>
        /// Crea un objeto a partir de un DataRow
        /// </summary>
        /// <param name="row">Fila que representa la plantilla</param>
        /// <returns></returns>
        private CLS_UUIDToDownload_Info GetEntityObject(DataRow row)
        {
            try
            {
                // A row with no columns is rejected before any column is read.
                if (row.ItemArray.Length == 0)
                {
                    throw new Exception("El row no tiene elementos validos");
                }

                CLS_UUIDToDownload_Info UUIDToDownload = new CLS_UUIDToDownload_Info();
                // Each column is copied only when it is not DBNull, so a NULL leaves that property
                // at the entity's default. Reading a column the row lacks throws, and the catch
                // below wraps that error.
                if (row["NUM_DOC"] != DBNull.Value)
                {
                    UUIDToDownload.Id = Convert.ToInt32(row["NUM_DOC"]);
                }

                if (row["DownloadCenterTemplateFieldId"] != DBNull.Value)
                {
                    UUIDToDownload.DownloadCenterTemplateFieldId = Convert.ToInt32(row["DownloadCenterTemplateFieldId"]);
                }

                if (row["UUID"] != DBNull.Value)
                {
                    UUIDToDownload.UUID = row["UUID"].ToString();
                }

                if (row["IsDownloaded"] != DBNull.Value)
                {
                    UUIDToDownload.IsDownloaded = Convert.ToBoolean(row["IsDownloaded"]);
                }

                return UUIDToDownload;
            }
            catch (Exception ex)
            {
                // The message gets the method name as a prefix and the original exception is kept
                // as the inner one. When this is called from GetEntityObject(int), the prefix
                // appears twice.
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }
        #endregion

        #region [Métodos Públicos]
        /// <summary>
        /// Obtiene un UUIDToDownload por su Id
        /// </summary>
        /// <param name="Id">Id del UUIDToDownload</param>
        /// <returns></returns>
        public CLS_UUIDToDownload_Info GetEntityObject(int Id)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontro el book de encabezado UUIDToDownload");
                }

                // NUM_DOC > 0 hides soft-deleted rows. An Id of zero or less therefore never
                // matches. Id is an int, so it enters the SQL text as a plain number.
                DataTable BookData = SqlHelper.ExecuteDatatable($"SELECT * FROM {HeaderTableName} WHERE NUM_DOC > 0 AND NUM_DOC = {Id};", ConnectionString, TimeOut);
                // Only the first row is used, and null is returned when nothing matches.
                return BookData.Rows.Count > 0 ? GetEntityObject(BookData.Rows[0]) : null;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Obtiene UUIDToDownload por el id del template y si ya fue descargado o no
        /// </summary>
        /// <param name="DownloadCenterTemplateFieldId">Id del template</param>
        /// <param name="IsDownloaded">Si ya fue descargado o no</param>
        /// <returns></returns>
        public List<CLS_UUIDToDownload_Info> GetUUIDsToDownloadByDownloadCenterTemplateFieldIdAndIsDownloaded(int DownloadCenterTemplateFieldId, bool IsDownloaded)
        {
            try
            {
                // When no row matches, the empty list is returned rather than null.
                List<CLS_UUIDToDownload_Info> UUIDToDownloadList = new List<CLS_UUIDToDownload_Info>();
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontro el book de encabezado UUIDToDownload");
                }

                StringBuilder command = new StringBuilder();
                // The lines are joined with line breaks, and each trailing AND joins the next
                // condition. For example, arguments (7, true) give WHERE NUM_DOC > 0 AND
                // DownloadCenterTemplateFieldId = 7 AND IsDownloaded = 1.
                command.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND");
                command.AppendLine($"{"DownloadCenterTemplateFieldId"} = {DownloadCenterTemplateFieldId} AND");
                command.AppendLine($"{"IsDownloaded"} = {(IsDownloaded ? 1 : 0)}");
                // Every matching row that is not soft-deleted is mapped in the order the query
                // returns it.
                DataTable BookData = SqlHelper.ExecuteDatatable(command.ToString(), ConnectionString, TimeOut);
                foreach (DataRow row in BookData.Rows)
                {
                    UUIDToDownloadList.Add(GetEntityObject(row));
                }

                return UUIDToDownloadList;
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDsToDownloadByDownloadCenterTemplateFieldIdAndIsDownloaded: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Obtiene UUIDToDownload por el id del template
        /// </summary>
        /// <param name="DownloadCenterTemplateFieldId">Id del template</param>
        /// <returns></returns>
        public List<CLS_UUIDToDownload_Info> GetUUIDsToDownloadByDownloadCenterTemplateFieldId(int DownloadCenterTemplateFieldId)
        {
            try
            {
                List<CLS_UUIDToDownload_Info> UUIDToDownloadList = new List<CLS_UUIDToDownload_Info>();
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontro el book de encabezado UUIDToDownload");
                }

                StringBuilder command = new StringBuilder();
                command.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND");
                // Same query as the method above, without the IsDownloaded condition, so both
                // downloaded and pending rows come back.
                command.AppendLine($"{"DownloadCenterTemplateFieldId"} = {DownloadCenterTemplateFieldId}");
                DataTable BookData = SqlHelper.ExecuteDatatable(command.ToString(), ConnectionString, TimeOut);
                foreach (DataRow row in BookData.Rows)
                {
                    UUIDToDownloadList.Add(GetEntityObject(row));
                }

                return UUIDToDownloadList;
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDsToDownloadByDownloadCenterTemplateFieldId: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Obtiene el número de UUIDs ha descargar de la tabla UUIDToDownload
        /// </summary>
        /// <param name="IsDownloaded">Si está descargado</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public int GetUUIDsToDownloadToDay(bool IsDownloaded)
        {
            try
            {
                // Stays 0 if the query returns no rows.
                int Total = 0;
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontro el book de encabezado UUIDToDownload");
                }

                StringBuilder command = new StringBuilder();
                // Counts only UUID rows whose template field and scheduling document both exist,
                // through the two inner joins.
                command.AppendLine("SELECT COUNT(U.NUM_DOC) AS TOTAL FROM " + HeaderTableName + " U");
                command.AppendLine("\tINNER JOIN DownloadCenterTemplateFields D ON U.DownloadCenterTemplateFieldId = D.num_doc");
                command.AppendLine("\tINNER JOIN SchedulingDocument S ON D.IdDocumentoProgramado = S.num_doc");
                command.AppendLine("WHERE U.NUM_DOC > 0 AND");
                command.AppendLine($"\tU.{"IsDownloaded"} = {(IsDownloaded ? 1 : 0)} AND");
                // Because of .Date, the literal ends in 00:00:00. SQL Server turns it into a date
                // when comparing, so this matches documents whose ExecutionDate falls on today as
                // given by Funciones.GetDateTimeNow.
                command.AppendLine($"\tCONVERT(DATE, S.{"ExecutionDate"}) = '{Funciones.GetDateTimeNow().Date:yyyy-MM-dd HH:mm:ss}' AND");
                // A document counts only when each of Status, DownloadStatus and
                // VerificationStatus is one of 0 to 3.
                command.AppendLine("\tS.Status IN (0, 1, 2, 3) AND");
                command.AppendLine("\tS.DownloadStatus IN (0, 1, 2, 3) AND");
                command.AppendLine("\tS.VerificationStatus IN (0, 1, 2, 3)");
                DataTable BookData = SqlHelper.ExecuteDatatable(command.ToString(), ConnectionString, TimeOut);
                // COUNT returns a single row. The DataRow lookup of "Total" finds the column
                // aliased TOTAL, because the column name lookup ignores case when there is no
                // exact match.
                foreach (DataRow dr in BookData.Rows)
                {
                    Total = Convert.ToInt32(dr["Total"]);
                }

                return Total;
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDsToDownloadToDay: " + ex.Message, ex);
            }
        }

        #region [Guardado en la BD]
        /// <summary>
        /// Inserta múltiples UUIDs en la tabla UUIDToDownload
        /// </summary>
        /// <param name="IdTemplateField">Id del template</param>
        /// <param name="UUIDsList">Lista de UUIDs</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool BulkInsertUUIDs(int IdTemplateField, List<string> UUIDsList)
        {
            // These two checks throw before any connection is opened, so these errors are not
            // wrapped.
            if (string.IsNullOrWhiteSpace(HeaderTableName))
            {
                throw new Exception("No se encontró el encabezado de tabla UUIDToDownload");
            }

            if (UUIDsList == null || UUIDsList.Count == 0)
            {
                throw new Exception("No hay UUIDs para insertar");
            }

            int batchSize = 1000;
            // For example, 2500 UUIDs give 2500 / 1000 = 2.5, rounded up to 3 batches of 1000,
            // 1000 and 500.
            int totalBatches = (int)Math.Ceiling((double)UUIDsList.Count / batchSize);

            // CVE_BLOQ is the key of the counter row. FOL_ACT is the next NUM_DOC to hand out, and
            // it moves forward as rows are built.
            int CVE_BLOQ = 0;
            int FOL_ACT = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        // UPDLOCK with HOLDLOCK keeps the counter row locked until the transaction
                        // ends. A concurrent bulk insert for the same table must wait, so it
                        // cannot read the same FOL_ACT and produce duplicate NUM_DOC values.
                        using (SqlCommand GetUUIDTableDataCmd = new SqlCommand("SELECT CVE_BLOQ, FOL_ACT FROM dbCONF_BLOQ WITH (UPDLOCK, HOLDLOCK) WHERE DES_BLOQ = '" + HeaderTableName + "'", conn, transaction))
                        {
                            using (var reader = GetUUIDTableDataCmd.ExecuteReader())
                            {
                                // If no counter row exists, the exception goes to the catch below,
                                // which rolls back and wraps it.
                                if (reader.HasRows && reader.Read())
                                {
                                    CVE_BLOQ = Convert.ToInt32(reader["CVE_BLOQ"].ToString());
                                    FOL_ACT = Convert.ToInt32(reader["FOL_ACT"].ToString());
                                }
                                else
                                {
                                    throw new Exception("No se encontraron registros en dbCONF_BLOQ para DES_BLOQ = '" + HeaderTableName + "'");
                                }
                            }
                        }

                        // Each batch is one multi-row INSERT. SQL Server allows at most 1000 row
                        // constructors in a single VALUES list, and batchSize stays at that limit.
                        for (int i = 0; i < totalBatches; i++)
                        {
                            List<string> batchUUIDs = UUIDsList.Skip(i * batchSize).Take(batchSize).ToList();
                            StringBuilder sqlBuilder = new StringBuilder();
                            // Every inserted row starts with ISDownloaded = 0, whatever state the
                            // caller expects.
                            sqlBuilder.Append("INSERT INTO " + HeaderTableName + " (CVE_BLOQ, NUM_DOC, USUARIO, DownloadCenterTemplateFieldId, UUID, ISDownloaded) VALUES ");
                            List<string> values = new List<string>();
                            foreach (string uuid in batchUUIDs)
                            {
                                // The user's initials fall back to "LORVAVEX" when there is no current
                                // user. Single quotes are doubled in both text values because they
                                // are written straight into the SQL text. A null UUID is stored as
                                // an empty string, not as NULL.
                                values.Add($"({CVE_BLOQ}, {FOL_ACT}, '{(LORVAVEX.PROCNASA.GLOBAL.gUsuario?.Iniciales ?? "LORVAVEX").Replace("'", "''")}', {IdTemplateField}, '{uuid?.Replace("'", "''")}', 0)");
                                // Each UUID takes the current folio. For example, with FOL_ACT at
                                // 500 and three UUIDs, the rows get NUM_DOC 500, 501 and 502, and
                                // FOL_ACT ends at 503.
                                FOL_ACT++;
                            }

                            sqlBuilder.Append(string.Join(",", values));
                            sqlBuilder.Append(";");
                            using (SqlCommand cmd = new SqlCommand(sqlBuilder.ToString(), conn, transaction))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }

                        // Writes back the next unused folio in the same transaction, so the
                        // counter and the inserted rows commit or roll back together.
                        using (SqlCommand UpdateUUIDTableDataCmd = new SqlCommand($"UPDATE dbCONF_BLOQ SET FOL_ACT = {FOL_ACT} WHERE CVE_BLOQ = {CVE_BLOQ}", conn, transaction))
                        {
                            UpdateUUIDTableDataCmd.ExecuteNonQuery();
                        }

                        // Committing releases the counter lock and makes all batches visible at
                        // once. Either every batch is stored or none is.
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back undoes any batches already inserted and leaves the counter
                        // unchanged. The error is then rethrown with the original as its inner
                        // exception.
                        transaction.Rollback();
                        throw new Exception("Error en la inserción de UUIDs: " + ex.Message, ex);
                    }
                }
            }

            // Only reached after a successful commit; every failure throws instead of returning
            // false.
            return true;
        }

        /// <summary>
        /// Inserta un UUIDSToDownload y regresa el Identity Id de la tabla
        /// </summary>
        /// <param name="UUIDToDownload">UUIDToDownload a guardar</param>
        /// <returns></returns>
        public int Insert(CLS_UUIDToDownload_Info UUIDToDownload)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontro el book de encabezado UUIDToDownload");
                }

                // Id is not sent; only the three data columns are passed. IsDownloaded is sent as
                // the text "1" or "0", and a null UUID stays null instead of being trimmed.
                List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(C_NOM_COL: "DownloadCenterTemplateFieldId", C_VAL: UUIDToDownload.DownloadCenterTemplateFieldId.ToString().Trim(), C_TIP_DAT: ModEnums.FieldType.entFld_cInt),
                    new CLS_FieldValues(C_NOM_COL: "UUID", C_VAL: UUIDToDownload.UUID?.Trim(), C_TIP_DAT: ModEnums.FieldType.entFld_cString),
                    new CLS_FieldValues(C_NOM_COL: "IsDownloaded", C_VAL: (UUIDToDownload.IsDownloaded ? 1 : 0).ToString(), C_TIP_DAT: ModEnums.FieldType.entFld_cBoolean),
                };

                // The result of Functions.InsertinBook is returned unchanged.
                return Functions.InsertinBook(BookName, FieldValues, null, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Actualiza un UUIDSToDownload con el identity Id de la tabla
        /// </summary>
        /// <param name="UUIDToDownload">UUIDToDownload a guardar</param>
        /// <returns></returns>
        public int Update(CLS_UUIDToDownload_Info UUIDToDownload)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontro el book de encabezado UUIDToDownload");
                }

                List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues(C_NOM_COL: "DownloadCenterTemplateFieldId", C_VAL: UUIDToDownload.DownloadCenterTemplateFieldId.ToString().Trim(), C_TIP_DAT: ModEnums.FieldType.entFld_cInt),
                    new CLS_FieldValues(C_NOM_COL: "UUID", C_VAL: UUIDToDownload.UUID?.Trim(), C_TIP_DAT: ModEnums.FieldType.entFld_cString),
                    new CLS_FieldValues(C_NOM_COL: "IsDownloaded", C_VAL: (UUIDToDownload.IsDownloaded ? 1 : 0).ToString(), C_TIP_DAT: ModEnums.FieldType.entFld_cBoolean),
                };

                // The same three columns as Insert. The row to change is chosen by
                // UUIDToDownload.Id, which is passed to Functions.UpdateinBook.
                return Functions.UpdateinBook(BookName, FieldValues, null, UUIDToDownload.Id, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Update: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Actualiza el campo IsDownloaded por el campo DownloadCenterTemplateFieldId y UUID
        /// </summary>
        /// <param name="DownloadCenterTemplateFieldId">Id del template</param>
        /// <param name="UUID">UUID</param>
        /// <returns></returns>
        public int UpdateIsDownloadedByDownloadCenterTemplateFieldIdAndUUID(int DownloadCenterTemplateFieldId, string UUID)
        {
            try
            {
                StringBuilder command = new StringBuilder();
                // Marks every row with this template field and UUID as downloaded. There is no
                // NUM_DOC > 0 condition, so soft-deleted rows are marked too. Single quotes in the
                // UUID are doubled because it is placed inside a SQL string literal.
                command.AppendLine($"UPDATE {HeaderTableName} SET IsDownloaded = 1 WHERE DownloadCenterTemplateFieldId = {DownloadCenterTemplateFieldId} AND UUID = '{UUID?.Replace("'", "''")}'");
                command.AppendLine("SELECT @@RowCount");
                // The value returned is whatever SqlHelper.ExecuteNonQuery reports for this
                // two-statement batch, converted to an int.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(command.ToString(), ConnectionString, TimeOut));
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateIsDownloadedByDownloadCenterTemplateFieldIdAndUUID: " + ex.Message, ex);
            }
        }
        #endregion

        #region [Borrado en la BD]
        /// <summary>
        /// Borra un registro por medio del Campo DownloadCenterTemplateFieldId y UUID
        /// </summary>
        /// <param name="DownloadCenterTemplateFieldId">ID de la plantilla</param>
        /// <param name="UUID">Campo UUID</param>
        /// <returns></returns>
        public int DeleteByDownloadCenterTemplateFieldIdAndUUID(int DownloadCenterTemplateFieldId, string UUID)
        {
            try
            {
                StringBuilder command = new StringBuilder();
                // Unlike Delete, this removes matching rows for good, soft-deleted ones included.
                // Quotes are doubled as in the update above.
                command.AppendLine($"DELETE FROM {HeaderTableName} WHERE DownloadCenterTemplateFieldId = {DownloadCenterTemplateFieldId} AND UUID = '{UUID?.Replace("'", "''")}'");
                command.AppendLine("SELECT @@RowCount");
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(command.ToString(), ConnectionString, TimeOut));
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteByDownloadCenterTemplateFieldIdAndUUID: " + ex.Message, ex);
            }
        }

        /// <summary>
        ///  Borra un registro por medio del campo NUM_DOC
        /// </summary>
        /// <param name="Id">Campo NUM_DOC</param>
        /// <returns></returns>
        public int Delete(int Id)
        {
            try
            {
                StringBuilder command = new StringBuilder();
                // A soft delete: NUM_DOC 15 becomes -15, and the NUM_DOC > 0 filters then hide the
                // row. Calling Delete(-15) would turn it back into 15.
                command.AppendLine($"UPDATE {HeaderTableName} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {Id}");
                command.AppendLine("SELECT @@RowCount");
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(command.ToString(), ConnectionString, TimeOut));
            }
            catch (Exception ex)
            {
                throw new Exception("Delete: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Elimina los UUIDs de la tabla UUIDToDownload que cumplan con los parámetros especificados.
        /// </summary>
        /// <param name="SpecificDate">Fecha de ejecución a eliminar</param>
        /// <param name="Status">Status</param>
        /// <param name="DeleteAll">Sí se borran todos, de lo contrario solo los descargados</param>
        /// <returns>El número de registros borrados.</returns>
        public int DeleteByParameters(DateTime SpecificDate, string Status = "2", bool DeleteAll = false)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    throw new Exception("No se encontró el book de encabezado UUIDToDownload");
                }

                // Keeps only digits, commas, spaces and hyphens, so "1,2a" becomes "1,2". If
                // nothing is left, the statement ends up with IN () and fails, and the failure is
                // wrapped below.
                string SafeStatus = new string((Status ?? string.Empty).Where(ch => char.IsDigit(ch) || ch == ',' || ch == ' ' || ch == '-').ToArray());
                StringBuilder command = new StringBuilder();
                // The CTE picks UUID rows whose scheduling document has one of the given statuses,
                // is of the CD_CFDI or CD_METADATOS kind, and runs on SpecificDate.
                command.AppendLine("WITH UUIDs AS (");
                command.AppendLine("    SELECT ");
                command.AppendLine("        UD.Num_doc, ");
                command.AppendLine("        UD.UUID ");
                command.AppendLine("    FROM " + HeaderTableName + " UD");
                command.AppendLine("\t\tINNER JOIN DownloadCenterTemplateFields D ON UD.DownloadCenterTemplateFieldId = D.Num_doc ");
                command.AppendLine("\t\tINNER JOIN schedulingdocument S ON D.iddocumentoprogramado = S.Num_doc ");
                command.AppendLine("    WHERE S.Status IN (" + SafeStatus + ") ");
                command.AppendLine("      AND S.DocumentKey IN ('CD_CFDI', 'CD_METADATOS') ");
                // Style 120 gives yyyy-MM-dd HH:mi:ss, and VARCHAR(10) keeps only the date part,
                // so it compares directly with SpecificDate formatted as yyyy-MM-dd.
                command.AppendLine($"      AND CONVERT(VARCHAR(10), S.ExecutionDate, 120) = '{SpecificDate:yyyy-MM-dd}' ");
                command.AppendLine(")");
                command.AppendLine("DELETE FROM " + HeaderTableName);
                command.AppendLine("WHERE Num_doc IN (");
                command.AppendLine("    SELECT Num_doc FROM UUIDs");
                // The CTE has no IsDownloaded column, so this name refers to the outer table's
                // row. Only rows already marked as downloaded are deleted unless DeleteAll is
                // true.
                if (!DeleteAll)
                {
                    command.AppendLine("    WHERE IsDownloaded = 1 ");
                }
                command.AppendLine(");");
                // Uses a 900-second timeout instead of TimeOut, and returns what
                // SqlHelper.ExecuteNonQuery reports for the delete.
                return SqlHelper.ExecuteNonQuery(command.ToString(), ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteByParameters: " + ex.Message, ex);
            }
        }
        #endregion

        #endregion
    }
}
