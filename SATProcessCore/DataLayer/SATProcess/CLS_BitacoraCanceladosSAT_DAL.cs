/*
 * Reads and writes a log of canceled CFDI records kept in a single book table, whose physical name
 * is resolved from BookName when the object is built. Single rows are loaded by NUM_DOC and mapped
 * field by field into an entity, saved through the book library's insert and update functions, and
 * removed by negating NUM_DOC so that the NUM_DOC > 0 filter on each read here no longer sees
 * them. Bulk loading goes through a stored procedure:
 * CreateStoredProcedure_SP_INSERTINTO_BITACORACANCELADOS installs or alters it on a target
 * database, and InsertFromMetadata calls it once per metadata item missing from either
 * canceled-UUID list. The two GetAllBitacora queries return unseen rows tagged with a
 * caller-supplied company name.
 */
using static metadatos.CfdiMetadataReader;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace SATProcessCore.DataLayer.SATProcess
{
    /// <summary>
    /// Each instance is tied to one connection string and one resolved header table, both fixed in
    /// the constructor, so a caller targeting another database must build a new instance, except
    /// for the two bulk methods that take their own connection string.
    /// </summary>
    public class CLS_BitacoraCanceladosSAT_DAL
    {
        #region Variables
        /// <summary>
        /// Book catalog accessor sharing this instance's connection string; it is used only once,
        /// in the constructor, to look up the physical table behind BookName.
        /// </summary>
        private CLS_MAESTRA MasterDAL;
        /// <summary>
        /// Logical book name, used both to resolve HeaderTableName and as the book argument to
        /// InsertinBook and UpdateinBook, so the two always address the same book.
        /// </summary>
        public const string BookName = "BitacoraCanceladosSAT";
        public string ConnectionString { get; set; }
        /// <summary>
        /// Physical table name that the hand-written SQL in this class is built against; Insert and
        /// Update return 0 without touching the database when it is blank.
        /// </summary>
        public string HeaderTableName = string.Empty;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectionString">El string de conexión (opcional). Si no se indica, 
        /// se utiliza la cadena de conexión del sistema.</param>
        public CLS_BitacoraCanceladosSAT_DAL(string connectionString = "")
        {
            // A null, empty or whitespace-only argument falls back to the system connection, so
            // new CLS_BitacoraCanceladosSAT_DAL() and new CLS_BitacoraCanceladosSAT_DAL("  ")
            // behave the same.
            this.ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            MasterDAL = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
            // Resolved once here, so a table rename in the catalog after construction is not seen
            // by this instance.
            HeaderTableName = MasterDAL.GetHeaderTableName(BookName);
        }

        #region Public Methods

        /// <summary>
        /// Obtiene un objeto de entidad a partir de su Id
        /// </summary>
        /// <param name="id">Id a consultar</param>
        /// <returns></returns>
        public SATProcessCore.EntityObjects.SATProcess.CLS_BitacoraCanceladosSAT_Info GetEntityObject(int id)
        {
            try
            {
                // The NUM_DOC > 0 term hides soft-deleted rows: after Delete(42) the row holds
                // -42, so a lookup for 42 matches nothing and a lookup for -42 fails the first
                // condition.
                DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE {1} > 0 AND {2} = {3}",
                                                                        this.HeaderTableName, "NUM_DOC", "NUM_DOC", id), this.ConnectionString);
                if (dt.Rows.Count > 0)
                {
                    // Only the first matching row is mapped; NUM_DOC is the record key, so more
                    // than one match is not expected.
                    return this.GetEntityObject(dt.Rows[0]);
                }
                // No row, including a soft-deleted one, yields null rather than an exception.
                return null;
            }
            catch (Exception ex) { throw new Exception("GetEntityObject: " + ex.Message); }
        }

        /// <summary>
        /// Obtiene un objeto de entidad a partir de un DataRow
        /// </summary>
        /// <param name="row">El DataRow a procesar</param>
        /// <returns></returns>
        SATProcessCore.EntityObjects.SATProcess.CLS_BitacoraCanceladosSAT_Info GetEntityObject(DataRow row)
        {
            try
            {
                // A row with no columns cannot be mapped; the message is rewrapped by the catch
                // below with the method name in front.
                if (row.ItemArray.Length == 0)
                {
                    throw new Exception("Row is empty");
                }
                // Every column is read by name, so a column absent from the table makes the
                // DataRow indexer throw and the whole mapping fails; DBNull columns are skipped
                // and keep the entity's default value.
                SATProcessCore.EntityObjects.SATProcess.CLS_BitacoraCanceladosSAT_Info rObject = new SATProcessCore.EntityObjects.SATProcess.CLS_BitacoraCanceladosSAT_Info();

                if (row["NUM_DOC"] != DBNull.Value)
                {
                    // NUM_DOC becomes the entity ID that Update later passes back as the record
                    // key.
                    rObject.ID = Convert.ToInt32(row["NUM_DOC"]);
                }
                if (row["RFCEmisor"] != DBNull.Value)
                {
                    rObject.RFCEmisor = Convert.ToString(row["RFCEmisor"]);
                }
                if (row["RazonSocialEmisor"] != DBNull.Value)
                {
                    rObject.RazonSocialEmisor = Convert.ToString(row["RazonSocialEmisor"]);
                }
                if (row["RFCReceptor"] != DBNull.Value)
                {
                    rObject.RFCReceptor = Convert.ToString(row["RFCReceptor"]);
                }
                if (row["RazonSocialReceptor"] != DBNull.Value)
                {
                    rObject.RazonSocialReceptor = Convert.ToString(row["RazonSocialReceptor"]);
                }
                if (row["TipoComprobante"] != DBNull.Value)
                {
                    rObject.TipoComprobante = Convert.ToString(row["TipoComprobante"]);
                }
                if (row["Serie"] != DBNull.Value)
                {
                    rObject.Serie = Convert.ToString(row["Serie"]);
                }
                if (row["Folio"] != DBNull.Value)
                {
                    rObject.Folio = Convert.ToString(row["Folio"]);
                }
                if (row["UUID"] != DBNull.Value)
                {
                    rObject.UUID = Convert.ToString(row["UUID"]);
                }
                if (row["Total"] != DBNull.Value)
                {
                    rObject.Total = Convert.ToDecimal(row["Total"]);
                }
                if (row["FechaEmision"] != DBNull.Value)
                {
                    rObject.FechaEmision = Convert.ToDateTime(row["FechaEmision"]);
                }
                if (row["FechaTimbrado"] != DBNull.Value)
                {
                    rObject.FechaTimbrado = Convert.ToDateTime(row["FechaTimbrado"]);
                }
                if (row["FechaCancelacion"] != DBNull.Value)
                {
                    rObject.FechaCancelacion = Convert.ToDateTime(row["FechaCancelacion"]);
                }
                if (row["Visto"] != DBNull.Value)
                {
                    rObject.Visto = Convert.ToBoolean(row["Visto"]);
                }
                if (row["FechaVisto"] != DBNull.Value)
                {
                    rObject.FechaVisto = Convert.ToDateTime(row["FechaVisto"]);
                }
                if (row["VistoPor"] != DBNull.Value)
                {
                    // Unlike the other text columns, VistoPor is trimmed, so a padded value such
                    // as "ABC   " loads as "ABC".
                    rObject.VistoPor = row["VistoPor"].ToString().Trim();
                }
                if (row["SchedulingDocumentId"] != DBNull.Value)
                {
                    rObject.SchedulingDocumentId = Convert.ToInt32(row["SchedulingDocumentId"]);
                }

                return rObject;
            }
            catch (Exception ex) { throw new Exception("GetEntityObject: " + ex.Message); }
        }

        /// <summary>
        /// Inserta un registro en documentos
        /// </summary>
        /// <param name="bitacoraCanceladosSAT">El objeto a insertar</param>
        /// <returns></returns>
        public int Insert(SATProcessCore.EntityObjects.SATProcess.CLS_BitacoraCanceladosSAT_Info bitacoraCanceladosSAT)
        {
            try
            {
                // A null entity or an unresolved table name returns 0 instead of throwing, so
                // callers must check the result.
                if (bitacoraCanceladosSAT == null || string.IsNullOrWhiteSpace(this.HeaderTableName))
                {
                    return 0;
                }
                // Every value is passed as text with a field-type tag, so numbers, dates and
                // booleans go through ToString in the current culture; NUM_DOC is not in the list,
                // leaving the key to the book library.
                List<CLS_FieldValues> fieldValues = new List<CLS_FieldValues>()
                {
                    new CLS_FieldValues("RFCEmisor", bitacoraCanceladosSAT.RFCEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("RazonSocialEmisor", bitacoraCanceladosSAT.RazonSocialEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("RFCReceptor", bitacoraCanceladosSAT.RFCReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("RazonSocialReceptor", bitacoraCanceladosSAT.RazonSocialReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("TipoComprobante", bitacoraCanceladosSAT.TipoComprobante.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("Serie", bitacoraCanceladosSAT.Serie, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("Folio", bitacoraCanceladosSAT.Folio, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("UUID", bitacoraCanceladosSAT.UUID, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("Total", bitacoraCanceladosSAT.Total.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumeric),
                    new CLS_FieldValues("FechaEmision", bitacoraCanceladosSAT.FechaEmision.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("FechaTimbrado", bitacoraCanceladosSAT.FechaTimbrado.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("FechaCancelacion", bitacoraCanceladosSAT.FechaCancelacion.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("Visto", bitacoraCanceladosSAT.Visto.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftBoolean),
                    new CLS_FieldValues("FechaVisto", bitacoraCanceladosSAT.FechaVisto.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("VistoPor", bitacoraCanceladosSAT.VistoPor.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("SchedulingDocumentId", bitacoraCanceladosSAT.SchedulingDocumentId.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumeric),
                };
                // The integer result of the book library's insert is returned unchanged to the
                // caller.
                return LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, fieldValues, null, this.ConnectionString);
            }
            catch (Exception ex) { throw new Exception("Insert: " + ex.Message); }
        }

        /// <summary>
        /// Actualiza (modifica) en un registro de la tabla especificada
        /// </summary>
        /// <param name="bitacoraCanceladosSAT">La bitácora que se va a modificar</param>
        /// <returns></returns>
        public int Update(SATProcessCore.EntityObjects.SATProcess.CLS_BitacoraCanceladosSAT_Info bitacoraCanceladosSAT)
        {
            try
            {
                if (bitacoraCanceladosSAT == null || string.IsNullOrWhiteSpace(this.HeaderTableName))
                {
                    return 0;
                }
                // This list must stay identical to the one in Insert: a column added to one and
                // not the other is written on insert but never updated, or the reverse.
                List<CLS_FieldValues> fieldValues = new List<CLS_FieldValues>()
                {
                    new CLS_FieldValues("RFCEmisor", bitacoraCanceladosSAT.RFCEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("RazonSocialEmisor", bitacoraCanceladosSAT.RazonSocialEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("RFCReceptor", bitacoraCanceladosSAT.RFCReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("RazonSocialReceptor", bitacoraCanceladosSAT.RazonSocialReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("TipoComprobante", bitacoraCanceladosSAT.TipoComprobante.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("Serie", bitacoraCanceladosSAT.Serie, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("Folio", bitacoraCanceladosSAT.Folio, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("UUID", bitacoraCanceladosSAT.UUID, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("Total", bitacoraCanceladosSAT.Total.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumeric),
                    new CLS_FieldValues("FechaEmision", bitacoraCanceladosSAT.FechaEmision.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("FechaTimbrado", bitacoraCanceladosSAT.FechaTimbrado.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("FechaCancelacion", bitacoraCanceladosSAT.FechaCancelacion.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("Visto", bitacoraCanceladosSAT.Visto.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftBoolean),
                    new CLS_FieldValues("FechaVisto", bitacoraCanceladosSAT.FechaVisto.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDateTime),
                    new CLS_FieldValues("VistoPor", bitacoraCanceladosSAT.VistoPor.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftString),
                    new CLS_FieldValues("SchedulingDocumentId", bitacoraCanceladosSAT.SchedulingDocumentId.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumeric),
                };
                // The entity ID, loaded from NUM_DOC, selects the record; an entity that was never
                // loaded or inserted keeps its default ID.
                return Functions.UpdateinBook(BookName, fieldValues, null, (long)bitacoraCanceladosSAT.ID, this.ConnectionString);
            }
            catch (Exception ex) { throw new Exception("Update: " + ex.Message); }
        }

        /// <summary>
        /// Elimina un registro de la tabla especificada
        /// </summary>
        /// <param name="Id">El Id de la bitácora</param>
        /// <returns></returns>
        public int Delete(int Id)
        {
            try
            {
                // Soft delete: NUM_DOC is multiplied by -1 instead of removing the row, so 42
                // becomes -42 and drops out of every NUM_DOC > 0 query in this class while the
                // data stays in the table.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("UPDATE " + this.HeaderTableName + " SET NUM_DOC = NUM_DOC * (-1)");
                // Matching is on the positive key only, so calling Delete twice with 42 finds no
                // row the second time because the stored key is already -42.
                sb.AppendLine(string.Format("WHERE {0} = {1}; SELECT @@RowCount ", "NUM_DOC", Id));

                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(sb.ToString(), this.ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception("Delete: " + ex.Message);
            }
        }

        public void CreateStoredProcedure_SP_INSERTINTO_BITACORACANCELADOS(string connection_string)
        {
            try
            {
                // Template text from the project resources, holding $gMaestraSAT$ and
                // $gMetadatosSAT$ placeholders for table names that differ per database.
                string sp = SATProcessCore.Properties.Resources.SP_INSERTINTO_BITACORACANCELADOS;
                // This instance is built with connection_string, so the table names come from
                // the target database.
                CLS_MAESTRA objMaster = new CLS_MAESTRA() { ConnectionString = connection_string };
                string stringSATtableName = objMaster.GetHeaderTableName("gMaestraSAT");
                string metadataTableName = objMaster.GetHeaderTableName("gMetadatosSAT");

                // Placeholders are replaced before the existence and change checks so the
                // comparison below sees the same text that would be executed.
                sp = sp.Replace("$gMaestraSAT$", stringSATtableName);
                sp = sp.Replace("$gMetadatosSAT$", metadataTableName);

                // The existence check and the create or alter both run against connection_string.
                if (SqlHelper.StoreProcedureExists("SP_INSERTINTO_BITACORACANCELADOS", connection_string))
                {
                    // An existing procedure is altered only when the comparison reports a
                    // difference, so repeated calls against an up-to-date database run no DDL.
                    if (SATProcessCore.Global.Funciones.StoredProcedureRequiresUpdate("SP_INSERTINTO_BITACORACANCELADOS", sp, connection_string))
                    {
                        // Only the first keyword needs changing because CREATE over an existing
                        // procedure fails; this relies on the template containing the exact text
                        // "CREATE PROCEDURE".
                        sp = sp.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(sp, connection_string);
                    }
                }
                else
                {
                    // Procedure is absent, so the template runs as is with its CREATE statement.
                    SqlHelper.ExecuteNonQuery(sp, connection_string);
                }
            }
            catch (Exception ex) { throw new Exception("CreateStoredProcedure_SP_INSERTINTO_BITACORACANCELADOS: " + ex.Message, ex); }
        }

        /// <summary>
        /// Writes canceled entries for a batch of SAT metadata through
        /// SP_INSERTINTO_BITACORACANCELADOS, which must already exist on connection_string; the
        /// create method above installs it.
        /// </summary>
        public void InsertFromMetadata(List<MetadataInfo> metadata_list, SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType invoiceType, string companyRfc, string connection_string, int SchedulingDocumentId)
        {
            try
            {
                // This method works only on the passed connection string, not on this instance's
                // ConnectionString or HeaderTableName.
                if (string.IsNullOrWhiteSpace(connection_string)) { throw new Exception("No se recibió la información de conexión"); }
                CLS_MetadatosSAT_DAL objMetadataDAL = new CLS_MetadatosSAT_DAL(connection_string);

                List<string> cfdis_on_our_db = new List<string>();
                List<string> cfdis_on_sat = new List<string>();

                // Sorting by emission date lets the first and last items give the range for the
                // canceled-UUID lookups below.
                List<MetadataInfo> dr = metadata_list.OrderBy(x => x.FechaEmision).ToList();
                // Start of the range is midnight of the earliest emission day.
                DateTime date1 = dr.FirstOrDefault().FechaEmision.Date;
                // End of the range is the last second of the latest emission day: a last item
                // emitted at 14:30 yields that same day at 23:59:59.
                DateTime date2 = dr.LastOrDefault().FechaEmision.Date.AddDays(1).AddSeconds(-1);

                // Emitidas selects the issued lists; any other invoice type falls through to the
                // received lists.
                if (invoiceType == SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Emitidas)
                {
                    cfdis_on_our_db = objMetadataDAL.GetCanceledEmitedOnDb(date1, date2, companyRfc);
                    cfdis_on_sat = objMetadataDAL.GetCanceledEmitedOnSAT(date1, date2, companyRfc);
                }
                else
                {
                    cfdis_on_our_db = objMetadataDAL.GetCanceledReceivedOnDb(date1, date2, companyRfc);
                    cfdis_on_sat = objMetadataDAL.GetCanceledReceivedOnSAT(date1, date2, companyRfc);
                }

                // One connection is opened for the whole loop and reused by every procedure call
                // instead of opening one per item.
                using (SqlConnection conn = new SqlConnection(connection_string))
                {
                    conn.Open();
                    // Floor for the date parameters, applied below so values such as
                    // DateTime.MinValue are not passed to the database as is.
                    DateTime min = new DateTime(1900, 1, 1);
                    foreach (MetadataInfo imetadata_info in metadata_list)
                    {
                        // Both lookups compare UUIDs ignoring case, so "abc-1" in metadata matches
                        // "ABC-1" in either list.
                        string cfdi_on_our_db = cfdis_on_our_db.Find(x => x.Equals(imetadata_info.Uuid, StringComparison.OrdinalIgnoreCase));
                        string cfdi_on_sat = cfdis_on_sat.Find(x => x.Equals(imetadata_info.Uuid, StringComparison.OrdinalIgnoreCase));

                        // An item is skipped only when its UUID appears in both lists; missing
                        // from either one, or from both, sends it to the procedure.
                        if (string.IsNullOrWhiteSpace(cfdi_on_our_db) || string.IsNullOrWhiteSpace(cfdi_on_sat))
                        {
                            using (SqlCommand command = new SqlCommand("SP_INSERTINTO_BITACORACANCELADOS", conn))
                            {
                                command.CommandType = System.Data.CommandType.StoredProcedure;
                                command.CommandTimeout = 30;

                                // The acting user's initials come from the global session user,
                                // not from a parameter.
                                command.Parameters.AddWithValue("@user", gUsuario.Iniciales);
                                command.Parameters.AddWithValue("@RFCEmisor", imetadata_info.RfcEmisor);
                                command.Parameters.AddWithValue("@RazonSocialEmisor", imetadata_info.NombreEmisor);
                                command.Parameters.AddWithValue("@RFCReceptor", imetadata_info.RfcReceptor);
                                command.Parameters.AddWithValue("@RazonSocialReceptor", imetadata_info.NombreReceptor);
                                command.Parameters.AddWithValue("@TipoComprobante", imetadata_info.EfectoComprobante);
                                // Metadata carries no serie or folio, so both are sent as empty
                                // strings.
                                command.Parameters.AddWithValue("@Serie", String.Empty);
                                command.Parameters.AddWithValue("@Folio", String.Empty);
                                command.Parameters.AddWithValue("@UUID", imetadata_info.Uuid);
                                command.Parameters.AddWithValue("@Total", imetadata_info.Monto);
                                // Dates at or before the floor are sent as the floor, e.g. a
                                // default DateTime.MinValue emission date becomes min.
                                command.Parameters.AddWithValue("@FechaEmision", imetadata_info.FechaEmision > min ? imetadata_info.FechaEmision : min);
                                command.Parameters.AddWithValue("@FechaTimbrado", imetadata_info.FechaCertificacionSat > min ? imetadata_info.FechaCertificacionSat : min);
                                command.Parameters.AddWithValue("@FechaCancelacion", imetadata_info.FechaCancelacion > min ? imetadata_info.FechaCancelacion : min);
                                command.Parameters.AddWithValue("@SchedulingDocumentId", SchedulingDocumentId);
                                // The scalar returned by the procedure is discarded; any SQL error
                                // stops the loop and is rewrapped with the method name.
                                command.ExecuteScalar();
                            }
                        }
                    }
                    // Explicit close is redundant with the using block, which also closes the
                    // connection if an exception is thrown in the loop.
                    conn.Close();
                }
            }
            catch (Exception ex) { throw new Exception("InsertFromMetadata: " + ex.Message, ex); }
        }

        /// <summary>
        /// Lists every unseen, not soft-deleted row of the log as a DataTable, with a first column
        /// Empresa set to the given company name on every row.
        /// </summary>
        public DataTable GetAllBitacora(string companyName)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("SELECT");
                // Single quotes are doubled so the name stays one SQL literal: O'Brien is embedded
                // as 'O''Brien'; null becomes an empty literal.
                sb.AppendLine("'" + (companyName ?? "").Replace("'", "''") + "' AS Empresa");
                sb.AppendLine(",UUID");
                sb.AppendLine(",Serie");
                sb.AppendLine(",Folio");
                sb.AppendLine(",TipoComprobante");
                sb.AppendLine(",RFCEmisor");
                sb.AppendLine(",RazonSocialEmisor");
                sb.AppendLine(",RFCReceptor");
                sb.AppendLine(",RazonSocialReceptor");
                sb.AppendLine(",FechaEmision");
                sb.AppendLine(",FechaTimbrado");
                sb.AppendLine(",FechaCancelacion");
                sb.AppendLine(",Total");
                sb.AppendLine(",SchedulingDocumentId");
                sb.AppendLine("FROM" );
                sb.AppendLine(this.HeaderTableName ?? "");
                sb.AppendLine("WHERE");
                sb.AppendLine("NUM_DOC > 0");
                // ISNULL makes a row with no Visto value count as unseen, the same as Visto = 0.
                sb.AppendLine("AND ISNULL(Visto, 0) = 0");

                // Runs on this instance's connection and table, unlike the bulk methods that take
                // their own connection string.
                return SqlHelper.ExecuteDatatable(sb.ToString(), this.ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("GetAllBitacora: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Same result as GetAllBitacora, narrowed to rows written for one scheduling document,
        /// such as those that InsertFromMetadata tags with its SchedulingDocumentId argument.
        /// </summary>
        public DataTable GetAllBitacoraBySchedulingDocumentId(string companyName, int SchedulingDocumentId)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("SELECT");
                sb.AppendLine("'" + (companyName ?? "").Replace("'", "''") + "' AS Empresa");
                sb.AppendLine(",UUID");
                sb.AppendLine(",Serie");
                sb.AppendLine(",Folio");
                sb.AppendLine(",TipoComprobante");
                sb.AppendLine(",RFCEmisor");
                sb.AppendLine(",RazonSocialEmisor");
                sb.AppendLine(",RFCReceptor");
                sb.AppendLine(",RazonSocialReceptor");
                sb.AppendLine(",FechaEmision");
                sb.AppendLine(",FechaTimbrado");
                sb.AppendLine(",FechaCancelacion");
                sb.AppendLine(",Total");
                sb.AppendLine(",SchedulingDocumentId");
                sb.AppendLine("FROM");
                sb.AppendLine(this.HeaderTableName ?? "");
                sb.AppendLine("WHERE");
                sb.AppendLine("NUM_DOC > 0");
                sb.AppendLine("AND ISNULL(Visto, 0) = 0");
                // An id with no matching rows yields an empty table rather than an error.
                sb.AppendLine(string.Format("AND {0} = {1}", "SchedulingDocumentId", SchedulingDocumentId));

                return SqlHelper.ExecuteDatatable(sb.ToString(), this.ConnectionString);
            }
            catch (Exception ex)
            {
                // The message prefix is the same as GetAllBitacora's, so the text alone does not
                // tell which of the two failed; the inner exception is kept.
                throw new Exception("GetAllBitacora: " + ex.Message, ex);
            }
        }

        #endregion
    }
}
