/*
 * Stores and reads request records kept in the book named by BookName, whose header table name the
 * constructor resolves once and most queries splice into hand-built SQL text. Writes go through
 * the book helpers Functions.InsertinBook and Functions.UpdateinBook as a list of field values.
 * Reads run SQL through SqlHelper and turn each returned DataRow into a CLS_SolicitudInfo with
 * GetEntityObject(DataRow), or into a CLS_SolicitudInfo02 with GetEntityObject02. Most public
 * methods hold the per-instance LockObject for their whole body, so calls on one instance run one
 * at a time. Several methods take a second connection string and resolve the table name on that
 * database instead. Rows whose NUM_DOC is not positive count as deleted: Delete negates NUM_DOC,
 * and most queries filter on NUM_DOC > 0.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Permissions;
using System.Data.SqlClient;

#endregion

namespace SATProcessCore.DataLayer.SATWSProcess
{
    /// <summary>
    /// An instance is only usable after the constructor has found a non-empty
    /// CONFIG.SystemConnectionString. Caller-supplied strings placed between quotes in SQL text
    /// pass through EscapeSql, while numbers, dates and table names are formatted straight into the
    /// statement.
    /// </summary>
    public class CLS_Solicitud_DAL
    {
        /// <summary>
        /// Book whose header table holds the request rows; passed to the book insert and update
        /// helpers and to the GetHeaderTableName lookups for this data.
        /// </summary>
        public const string BookName = "SATProcessRequest";

        /// <summary>
        /// Passed as the timeout of every SqlHelper call and of the SqlCommand in
        /// getSolicitudMultiEmpresabyIdsGenerico, where CommandTimeout counts seconds.
        /// </summary>
        private const int CommandTimeOut999 = 999;

        /// <summary>
        /// Connection used by the instance-level queries, Insert and Update. Methods that take
        /// their own connection string use that one instead, and in several of them a parameter
        /// named ConnectionString hides this property.
        /// </summary>
        public string ConnectionString { set; get; }

        /// <summary>
        /// A CLS_MAESTRA bound to the instance connection at construction; methods that need a
        /// table name on another database create their own CLS_MAESTRA.
        /// </summary>
        public CLS_MAESTRA MaestraDAL;

        /// <summary>
        /// Header table for BookName on the instance connection. It is concatenated into SQL text
        /// as a table name, so it must hold a valid identifier; it stays null when the constructor
        /// skipped initialization.
        /// </summary>
        string HeaderTableName;

        /// <summary>
        /// Guards one instance only: two CLS_Solicitud_DAL objects do not share it, so their
        /// queries can still run at the same time against the same table. GetEntityObject(DataRow)
        /// does not take it; C# monitors are re-entrant, so a call from inside a locked method
        /// would work either way.
        /// </summary>
        readonly object LockObject = new object();

        /// <summary>
        /// Set in the constructor from the chosen connection and used there to find the header
        /// table name.
        /// </summary>
        public CLS_SQLFunctions SQLFunctions;


        /// <summary>
        /// When CONFIG.SystemConnectionString is empty nothing at all is initialized, even if a
        /// ConnectionString argument was passed: ConnectionString, MaestraDAL, SQLFunctions and
        /// HeaderTableName all stay null, and methods that test HeaderTableName then throw their
        /// "no header table" exception.
        /// </summary>
        public CLS_Solicitud_DAL(string ConnectionString = "")
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                // A blank or whitespace-only argument falls back to the global system connection
                // string, so the default "" means the global database; any other value is used as
                // given.
                if (string.IsNullOrWhiteSpace(ConnectionString))
                {
                    this.ConnectionString = CONFIG.SystemConnectionString;
                }
                else
                {

                    this.ConnectionString = ConnectionString;
                }
                
                // Bound to the connection just chosen, so the whole instance works against one
                // database.
                MaestraDAL = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                // SQLFunctions has to exist before the next line, because the header table name is
                // looked up through it on the chosen connection.
                SQLFunctions = new CLS_SQLFunctions(this.ConnectionString);
                // Resolved once here; if ConnectionString is reassigned later, HeaderTableName
                // still names the table found on the original connection.
                HeaderTableName = SQLFunctions.GetHeaderTableName(BookName);
            }
        }

        /// <summary>
        /// Sends every mapped property as a column value. A null argument or any failure in the
        /// helper surfaces as a plain Exception whose message starts with "Insert: "; the original
        /// exception is not attached as InnerException.
        /// </summary>
        public int Insert(CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                lock (LockObject)
                {
                    // The null check runs inside the try, so it also comes back with the "Insert:
                    // " prefix.
                    if (SolicitudInfo == null)
                    {
                        throw new Exception("No se recibio parametro para agregar.");
                    }

                    // Each entry pairs a column name with the value as a string and, for non-text
                    // columns, a ModEnums.FieldType. Update builds the same list in the same
                    // order, so a new column has to be added in both methods and read back in
                    // GetEntityObject(DataRow).
                    var fieldsToInsert = new List<CLS_FieldValues>();
                    // DateTime.ToString() without a format gives the current culture's text; the
                    // Date field type tells the book helper how to treat it.
                    fieldsToInsert.Add(new CLS_FieldValues("FechaSolicitud", SolicitudInfo.FechaSolicitud.ToString(), ModEnums.FieldType.Date));
                    fieldsToInsert.Add(new CLS_FieldValues("FechaInicial", SolicitudInfo.FechaInicial.ToString(), ModEnums.FieldType.Date));
                    fieldsToInsert.Add(new CLS_FieldValues("FechaFinal", SolicitudInfo.FechaFinal.ToString(), ModEnums.FieldType.Date));
                    // Text columns are passed with no field type argument, and null values are
                    // passed through as null.
                    fieldsToInsert.Add(new CLS_FieldValues("RFCSolicitante", SolicitudInfo.RFCSolicitante));
                    fieldsToInsert.Add(new CLS_FieldValues("RFCEmisor", SolicitudInfo.RFCEmisor));
                    fieldsToInsert.Add(new CLS_FieldValues("RFCReceptor", SolicitudInfo.RFCReceptor));
                    fieldsToInsert.Add(new CLS_FieldValues("TipoSolicitud", SolicitudInfo.TipoSolicitud));
                    fieldsToInsert.Add(new CLS_FieldValues("IdSolicitud", SolicitudInfo.IdSolicitud));
                    fieldsToInsert.Add(new CLS_FieldValues("CodEstatus", SolicitudInfo.CodEstatus));
                    // Mensaje goes through Funciones.StringLimit with a limit of 1000 and a "..."
                    // argument, the same call Update makes, so both write paths store the message
                    // the same way.
                    fieldsToInsert.Add(new CLS_FieldValues("Mensaje", Funciones.StringLimit(SolicitudInfo.Mensaje, 1000, "...")));
                    // Integers are sent as their decimal text and typed Number.
                    fieldsToInsert.Add(new CLS_FieldValues("NumVerificaciones", SolicitudInfo.NumVerificaciones.ToString(), ModEnums.FieldType.Number));
                    // The status is stored as the integer value of its SolicitudSAT.Status member,
                    // and GetEntityObject parses that number back, so stored rows depend on the
                    // enum's numbering: renumbering a member changes the meaning of existing rows.
                    fieldsToInsert.Add(new CLS_FieldValues("EstatusAuditaNET", ((int)SolicitudInfo.EstatusAuditaNET).ToString(), ModEnums.FieldType.Number));
                    // Booleans become "1" or "0" typed Number; for example ImportClients = true is
                    // sent as "1", and GetEntityObject turns it back into true with
                    // Convert.ToBoolean.
                    fieldsToInsert.Add(new CLS_FieldValues("ImportClients", (SolicitudInfo.ImportClients ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("ImportEmployes", (SolicitudInfo.ImportEmployes ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("ImportProducts", (SolicitudInfo.ImportProducts ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("ImportSuppliers", (SolicitudInfo.ImportSuppliers ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("ImportEmployesProduct", (SolicitudInfo.ImportEmployesProduct ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("ImportSuplierProduct", (SolicitudInfo.ImportSuplierProduct ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("Overwrite", (SolicitudInfo.Overwrite ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("KeepFiles", (SolicitudInfo.KeepFiles ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("NumeroCFDIs", SolicitudInfo.NumeroCFDIs.ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("VerReporte", (SolicitudInfo.VerReporte ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("IdSolicitudUsuario", SolicitudInfo.IdSolicitudUsuario));
                    // A null Padre stays null through the ?. operator instead of throwing.
                    fieldsToInsert.Add(new CLS_FieldValues("Padre", SolicitudInfo.Padre?.ToString()));
                    // string.Format("{0}", ...) yields the decimal text of the division level,
                    // typed Number like the other counters.
                    fieldsToInsert.Add(new CLS_FieldValues("NivelDivision", string.Format("{0}", SolicitudInfo.NivelDivision), ModEnums.FieldType.Number));
                    // These two flags use FieldType.NumberB where the other flags use Number;
                    // Update sends them with the same types.
                    fieldsToInsert.Add(new CLS_FieldValues("ByWebScraping", string.Format("{0}", SolicitudInfo.ByWebScraping ? 1 : 0), ModEnums.FieldType.NumberB));
                    fieldsToInsert.Add(new CLS_FieldValues("SplitByMetadata", string.Format("{0}", SolicitudInfo.SplitByMetadata ? 1 : 0), ModEnums.FieldType.NumberB));
                    // Enums are stored as their integer value; GetEntityObject reads them back
                    // with Enum.Parse on that number.
                    fieldsToInsert.Add(new CLS_FieldValues("DownloadMethod", string.Format("{0}", (int)SolicitudInfo.DownloadMethod), ModEnums.FieldType.Number));
                    fieldsToInsert.Add(new CLS_FieldValues("DownloadType", string.Format("{0}", (int)SolicitudInfo.DownloadType), ModEnums.FieldType.Number));
                    // The four text summaries are trimmed when present; null passes through
                    // unchanged because of the ?. operator.
                    fieldsToInsert.Add(new CLS_FieldValues("ImportationPercentage", SolicitudInfo.ImportationPercentage?.Trim()));
                    fieldsToInsert.Add(new CLS_FieldValues("InvoicesVsMetadataValidation", SolicitudInfo.InvoicesVsMetadataValidation?.Trim()));
                    fieldsToInsert.Add(new CLS_FieldValues("DownloadedInvoices", SolicitudInfo.DownloadedInvoices?.Trim()));
                    fieldsToInsert.Add(new CLS_FieldValues("DownloadedMetadata", SolicitudInfo.DownloadedMetadata?.Trim()));
                    // Runs under the lock, so two Inserts on the same instance never build or send
                    // their field lists at the same time; the helper's int result is returned
                    // unchanged.
                    return Functions.InsertinBook(BookName, fieldsToInsert, null, ConnectionString);
                }
            }
            catch (Exception E)
            {
                // Every failure, including the helper's own exceptions, is reduced to its message
                // behind the "Insert: " prefix.
                throw new Exception(string.Format("Insert: {0}", E.Message));
            }
        }

        /// <summary>
        /// Overwrites the stored row whose NUM_DOC is SolicitudInfo.Id with every property of the
        /// object, so a partly filled object replaces stored columns with its defaults; read the
        /// row with GetEntityObject first when only some fields should change. Failures surface
        /// with the prefix "Update: " and without the original exception attached.
        /// </summary>
        public int Update(CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                lock (LockObject)
                {
                    if (SolicitudInfo == null)
                    {
                        throw new Exception("El objeto no puede ser nulo.");
                    }

                    // Same columns, values and field types as Insert, in the same order; keep the
                    // two lists in step.
                    var fieldsToUpdate = new List<CLS_FieldValues>();
                    fieldsToUpdate.Add(new CLS_FieldValues("FechaSolicitud", SolicitudInfo.FechaSolicitud.ToString(), ModEnums.FieldType.Date));
                    fieldsToUpdate.Add(new CLS_FieldValues("FechaInicial", SolicitudInfo.FechaInicial.ToString(), ModEnums.FieldType.Date));
                    fieldsToUpdate.Add(new CLS_FieldValues("FechaFinal", SolicitudInfo.FechaFinal.ToString(), ModEnums.FieldType.Date));
                    fieldsToUpdate.Add(new CLS_FieldValues("RFCSolicitante", SolicitudInfo.RFCSolicitante));
                    fieldsToUpdate.Add(new CLS_FieldValues("RFCEmisor", SolicitudInfo.RFCEmisor));
                    fieldsToUpdate.Add(new CLS_FieldValues("RFCReceptor", SolicitudInfo.RFCReceptor));
                    fieldsToUpdate.Add(new CLS_FieldValues("TipoSolicitud", SolicitudInfo.TipoSolicitud));
                    fieldsToUpdate.Add(new CLS_FieldValues("IdSolicitud", SolicitudInfo.IdSolicitud));
                    fieldsToUpdate.Add(new CLS_FieldValues("CodEstatus", SolicitudInfo.CodEstatus));
                    // The same 1000 limit as Insert applies to the message on every update.
                    fieldsToUpdate.Add(new CLS_FieldValues("Mensaje", Funciones.StringLimit(SolicitudInfo.Mensaje, 1000, "...")));
                    fieldsToUpdate.Add(new CLS_FieldValues("NumVerificaciones", SolicitudInfo.NumVerificaciones.ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("EstatusAuditaNET", ((int)SolicitudInfo.EstatusAuditaNET).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportClients", (SolicitudInfo.ImportClients ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportEmployes", (SolicitudInfo.ImportEmployes ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportProducts", (SolicitudInfo.ImportProducts ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportSuppliers", (SolicitudInfo.ImportSuppliers ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportEmployesProduct", (SolicitudInfo.ImportEmployesProduct ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportSuplierProduct", (SolicitudInfo.ImportSuplierProduct ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("Overwrite", (SolicitudInfo.Overwrite ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("KeepFiles", (SolicitudInfo.KeepFiles ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("NumeroCFDIs", SolicitudInfo.NumeroCFDIs.ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("VerReporte", (SolicitudInfo.VerReporte ? 1 : 0).ToString(), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("IdSolicitudUsuario", SolicitudInfo.IdSolicitudUsuario));
                    // Padre is passed without the ?.ToString() conversion that Insert applies.
                    fieldsToUpdate.Add(new CLS_FieldValues("Padre", SolicitudInfo.Padre));
                    fieldsToUpdate.Add(new CLS_FieldValues("NivelDivision", string.Format("{0}", SolicitudInfo.NivelDivision), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ByWebScraping", string.Format("{0}", SolicitudInfo.ByWebScraping ? 1 : 0), ModEnums.FieldType.NumberB));
                    fieldsToUpdate.Add(new CLS_FieldValues("SplitByMetadata", string.Format("{0}", SolicitudInfo.SplitByMetadata ? 1 : 0), ModEnums.FieldType.NumberB));
                    fieldsToUpdate.Add(new CLS_FieldValues("DownloadMethod", string.Format("{0}", (int)SolicitudInfo.DownloadMethod), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("DownloadType", string.Format("{0}", (int)SolicitudInfo.DownloadType), ModEnums.FieldType.Number));
                    fieldsToUpdate.Add(new CLS_FieldValues("ImportationPercentage", SolicitudInfo.ImportationPercentage?.Trim()));
                    fieldsToUpdate.Add(new CLS_FieldValues("InvoicesVsMetadataValidation", SolicitudInfo.InvoicesVsMetadataValidation?.Trim()));
                    fieldsToUpdate.Add(new CLS_FieldValues("DownloadedInvoices", SolicitudInfo.DownloadedInvoices?.Trim()));
                    fieldsToUpdate.Add(new CLS_FieldValues("DownloadedMetadata", SolicitudInfo.DownloadedMetadata?.Trim()));
                    // The record key passed to the helper is SolicitudInfo.Id, which
                    // GetEntityObject fills from the NUM_DOC column.
                    return Functions.UpdateinBook(BookName, fieldsToUpdate, null, SolicitudInfo.Id, ConnectionString);
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("Update: {0}", E.Message));
            }
        }

        /// <summary>
        /// Reads the row whose NUM_DOC equals Id from the instance table. Unlike GetEntityObjectId,
        /// a missing row throws ("Datatable vacio") instead of returning null, and there is no
        /// NUM_DOC &gt; 0 test, so a negated id returns the deleted row.
        /// </summary>
        public CLS_SolicitudInfo GetEntityObject(long Id)
        {
            try
            {
                lock (LockObject)
                {
                    // Without a resolved header table there is nothing to query, so the method
                    // throws with the book name in the message.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Id is a long formatted straight into the statement with no quotes; for
                        // Id 42 the filter reads NUM_DOC=42.
                        var Datatable = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", HeaderTableName, Id), ConnectionString, CommandTimeOut999);
                        if (Datatable != null && Datatable.Rows.Count > 0)
                        {
                            // Only the first row is mapped; any further rows are ignored.
                            return GetEntityObject(Datatable.Rows[0]);
                        }

                        throw new Exception("Datatable vacio");
                    }

                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                }
            }
            catch (Exception E)
            {
                // The prefix is "GetEntityObjects: " here and in several other methods, so the
                // prefix alone does not tell which method failed.
                throw new Exception(string.Format("GetEntityObjects: {0}", E.Message));
            }
        }

        /// <summary>
        /// Finds an active request by its IdSolicitud and maps the first row when several match;
        /// null when none does. HeaderTableName is not tested first, so an unresolved table name
        /// fails in the database and comes back as an exception.
        /// </summary>
        public CLS_SolicitudInfo GetEntityObjectId(string IdSolicitud)
        {
            try
            {
                lock (LockObject)
                {
                    // EscapeSql doubles single quotes so the value stays one string literal;
                    // NUM_DOC > 0 leaves out rows that Delete has negated.
                    var Datatable = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND IdSolicitud='{1}'", HeaderTableName, EscapeSql(IdSolicitud)), ConnectionString, CommandTimeOut999);
                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return GetEntityObject(Datatable.Rows[0]);
                    }

                    // A missing row gives null here, whereas GetEntityObject(long) throws for the
                    // same case.
                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObjects: {0}", E.Message));
            }
        }

        /// <summary>
        /// Este metodo es utilizado para usarse externamente funciones del este objeto que requieren del mismo.
        /// </summary>
        public CLS_SolicitudInfo GetEntityObject(int num_doc, string _ConnectionStr)
        {
            // Looks the table name up on _ConnectionStr instead of using HeaderTableName, so a
            // record can be read from another database holding the same book. It returns null when
            // the row is missing and throws only when that database has no header table for the
            // book.
            try
            {
                lock (LockObject)
                {
                    // A fresh CLS_MAESTRA is bound to the given connection; the instance's
                    // MaestraDAL keeps pointing at the instance connection.
                    var dal = new CLS_MAESTRA { ConnectionString = _ConnectionStr };
                    string tableName = dal.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(tableName))
                    {
                        // num_doc is an int, so the filter is plain numeric, for example NUM_DOC =
                        // 7 ;, and the query runs on _ConnectionStr rather than the instance
                        // connection.
                        var datatable = SqlHelper.ExecuteDatatable(string.Format(@"SELECT * FROM {0} WHERE NUM_DOC = {1} ;", tableName, num_doc.ToString()), _ConnectionStr, CommandTimeOut999);

                        if (datatable != null && datatable.Rows.Count > 0)
                        {
                            return GetEntityObject(datatable.Rows[0]);
                        }

                        return null;
                    }
                    // Reached only when the other database has no header table for the book.
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObjects: {0}", E.Message));
            }
        }

        /// <summary>
        /// Copies each known column of the row into a new CLS_SolicitudInfo, skipping columns that
        /// hold DBNull so those properties keep their defaults. The row must contain every column
        /// named below, because the DataRow indexer throws for an unknown column name; queries
        /// feeding this method select * or at least all these columns. Parsing failures are
        /// rewrapped with "GetEntityObject: ". It takes no lock.
        /// </summary>
        public CLS_SolicitudInfo GetEntityObject(DataRow Row)
        {
            try
            {
                if (Row != null)
                {
                    var SolicitudInfo = new CLS_SolicitudInfo();

                    if (Row["NUM_DOC"] != DBNull.Value)
                    {
                        // NUM_DOC is parsed from its text; a row negated by Delete yields a
                        // negative Id.
                        SolicitudInfo.Id = int.Parse(Row["NUM_DOC"].ToString());
                    }
                    if (Row["FechaSolicitud"] != DBNull.Value)
                    {
                        // The value goes through ToString() and DateTime.Parse, a round trip
                        // through the current culture's text format.
                        SolicitudInfo.FechaSolicitud = DateTime.Parse(Row["FechaSolicitud"].ToString());
                    }
                    if (Row["FechaInicial"] != DBNull.Value)
                    {
                        SolicitudInfo.FechaInicial = DateTime.Parse(Row["FechaInicial"].ToString());
                    }
                    if (Row["FechaFinal"] != DBNull.Value)
                    {
                        SolicitudInfo.FechaFinal = DateTime.Parse(Row["FechaFinal"].ToString());
                    }
                    // Text columns are copied as their ToString() value; DBNull leaves the
                    // property at the default its class gives it.
                    if (Row["RFCSolicitante"] != DBNull.Value)
                    {
                        SolicitudInfo.RFCSolicitante = Row["RFCSolicitante"].ToString();
                    }
                    if (Row["RFCEmisor"] != DBNull.Value)
                    {
                        SolicitudInfo.RFCEmisor = Row["RFCEmisor"].ToString();
                    }
                    if (Row["RFCReceptor"] != DBNull.Value)
                    {
                        SolicitudInfo.RFCReceptor = Row["RFCReceptor"].ToString();
                    }
                    if (Row["TipoSolicitud"] != DBNull.Value)
                    {
                        SolicitudInfo.TipoSolicitud = Row["TipoSolicitud"].ToString();
                    }                    
                    if (Row["IdSolicitud"] != DBNull.Value)
                    {
                        SolicitudInfo.IdSolicitud = Row["IdSolicitud"].ToString();
                    }
                    if (Row["CodEstatus"] != DBNull.Value)
                    {
                        SolicitudInfo.CodEstatus = Row["CodEstatus"].ToString();
                    }
                    if (Row["Mensaje"] != DBNull.Value)
                    {
                        SolicitudInfo.Mensaje = Row["Mensaje"].ToString();
                    }
                    if (Row["NumVerificaciones"] != DBNull.Value)
                    {
                        // int.Parse throws on non-integer text, which fails the mapping of the
                        // whole row.
                        SolicitudInfo.NumVerificaciones = int.Parse(Row["NumVerificaciones"].ToString());
                    }
                    if (Row["EstatusAuditaNET"] != DBNull.Value)
                    {
                        // Enum.Parse accepts the numeric text, so a stored 3 becomes the Status
                        // member whose value is 3. A number that no member has still parses, and
                        // Enum.GetName on the next line then returns null.
                        SolicitudInfo.EstatusAuditaNET = (SolicitudSAT.Status)Enum.Parse(typeof(SolicitudSAT.Status), Row["EstatusAuditaNET"].ToString());
                        SolicitudInfo.DescEstatusAuditaNET = Enum.GetName(typeof(SolicitudSAT.Status), SolicitudInfo.EstatusAuditaNET);
                        // Requests waiting for download carry their queue number in the
                        // description: with status EsperaDescarga and PrioridadEnCola 5 the text
                        // becomes "EsperaDescarga[5]". Other statuses ignore the priority here.
                        if (SolicitudInfo.EstatusAuditaNET == SolicitudSAT.Status.EsperaDescarga && Row["PrioridadEnCola"] != DBNull.Value)
                        {
                            SolicitudInfo.DescEstatusAuditaNET += string.Format("[{0}]", Row["PrioridadEnCola"].ToString());
                        }
                    }
                    // The priority is read whatever the status, so a request that left the waiting
                    // statuses keeps whatever number the column still holds.
                    if (Row["PrioridadEnCola"] != DBNull.Value)
                    {
                        SolicitudInfo.PrioridadEnCola = int.Parse(Row["PrioridadEnCola"].ToString());
                    }
                    if (Row["ImportClients"] != DBNull.Value)
                    {
                        // Convert.ToBoolean on the raw value turns a bit, or a numeric 1 or 0,
                        // into true or false, matching how Insert and Update store these flags.
                        SolicitudInfo.ImportClients = Convert.ToBoolean(Row["ImportClients"]);
                    }
                    if (Row["ImportEmployes"] != DBNull.Value)
                    {
                        SolicitudInfo.ImportEmployes = Convert.ToBoolean(Row["ImportEmployes"]);
                    }
                    if (Row["ImportProducts"] != DBNull.Value)
                    {
                        SolicitudInfo.ImportProducts = Convert.ToBoolean(Row["ImportProducts"]);
                    }
                    if (Row["ImportSuppliers"] != DBNull.Value)
                    {
                        SolicitudInfo.ImportSuppliers = Convert.ToBoolean(Row["ImportSuppliers"]);
                    }
                    if (Row["ImportEmployesProduct"] != DBNull.Value)
                    {
                        SolicitudInfo.ImportEmployesProduct = Convert.ToBoolean(Row["ImportEmployesProduct"]);
                    }
                    if (Row["ImportSuplierProduct"] != DBNull.Value)
                    {
                        SolicitudInfo.ImportSuplierProduct = Convert.ToBoolean(Row["ImportSuplierProduct"]);
                    }
                    if (Row["Overwrite"] != DBNull.Value)
                    {
                        SolicitudInfo.Overwrite = Convert.ToBoolean(Row["Overwrite"]);
                    }
                    if (Row["KeepFiles"] != DBNull.Value)
                    {
                        SolicitudInfo.KeepFiles = Convert.ToBoolean(Row["KeepFiles"]);
                    }
                    // NumeroCFDIs is parsed from text like the other integer columns.
                    if (Row["NumeroCFDIs"] != DBNull.Value)
                    {
                        SolicitudInfo.NumeroCFDIs = int.Parse(Row["NumeroCFDIs"].ToString());
                    }
                    if (Row["VerReporte"] != DBNull.Value)
                    {
                        SolicitudInfo.VerReporte = Convert.ToBoolean(Row["VerReporte"]);
                    }
                    if (Row["IdSolicitudUsuario"] != DBNull.Value)
                    {
                        SolicitudInfo.IdSolicitudUsuario = Row["IdSolicitudUsuario"].ToString();
                    }                    
                    // Padre holds the IdSolicitud of the request this one was split from, as
                    // GetChildSATRequests queries it; an empty or null Padre marks a row that is
                    // not a split child in GetCantidadSolicitudesDivididasBySolicitud and
                    // GetSolicitudesSinIdSolicitud.
                    if (Row["Padre"] != DBNull.Value)
                    {
                        SolicitudInfo.Padre = Row["Padre"].ToString();
                    }
                    // NivelDivision uses Convert.ToInt32 on the raw value rather than int.Parse on
                    // its text; GetMaxLevelOfDivision reads the maximum of this column among the
                    // children.
                    if (Row["NivelDivision"] != DBNull.Value)
                    {
                        SolicitudInfo.NivelDivision = Convert.ToInt32(Row["NivelDivision"]);
                    }
                    if (Row["ByWebScraping"] != DBNull.Value)
                    {
                        SolicitudInfo.ByWebScraping = Convert.ToBoolean(Row["ByWebScraping"]);
                    }
                    if (Row["SplitByMetadata"] != DBNull.Value)
                    {
                        SolicitudInfo.SplitByMetadata = Convert.ToBoolean(Row["SplitByMetadata"]);
                    }
                    if (Row["DownloadMethod"] != DBNull.Value)
                    {
                        // Same numeric round trip as the status: Insert stores (int)DownloadMethod
                        // and Enum.Parse maps the number back.
                        SolicitudInfo.DownloadMethod = (GlobalEnums.DownloadMethod)Enum.Parse(typeof(GlobalEnums.DownloadMethod), Row["DownloadMethod"].ToString());
                    }
                    if (Row["DownloadType"] != DBNull.Value)
                    {
                        SolicitudInfo.DownloadType = (GlobalEnums.DownloadType)Enum.Parse(typeof(GlobalEnums.DownloadType), Row["DownloadType"].ToString());
                    }
                    // These four columns hold the trimmed text that Insert or Update wrote.
                    if (Row["ImportationPercentage"] != DBNull.Value)
                    {
                        SolicitudInfo.ImportationPercentage = Row["ImportationPercentage"].ToString();
                    }
                    if (Row["InvoicesVsMetadataValidation"] != DBNull.Value)
                    {
                        SolicitudInfo.InvoicesVsMetadataValidation = Row["InvoicesVsMetadataValidation"].ToString();
                    }
                    if (Row["DownloadedInvoices"] != DBNull.Value)
                    {
                        SolicitudInfo.DownloadedInvoices = Row["DownloadedInvoices"].ToString();
                    }
                    if (Row["DownloadedMetadata"] != DBNull.Value)
                    {
                        SolicitudInfo.DownloadedMetadata = Row["DownloadedMetadata"].ToString();
                    }

                    // Only reached with a non-null row; a null row throws below.
                    return SolicitudInfo;
                }

                throw new Exception("No se recibio renglon para iniciar objecto");
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", E.Message));
            }
        }

        /// <summary>
        /// Builds the lighter CLS_SolicitudInfo02 used by GetEntityObjectByEstatus02. It stops at
        /// VerReporte, so IdSolicitudUsuario, Padre and the download settings are not read, and it
        /// adds a direction label and a grouped status with a colour. It takes no lock and rewraps
        /// errors with "GetEntityObjects: ".
        /// </summary>
        public CLS_SolicitudInfo02 GetEntityObject02(DataRow Row)
        {
            try
            {
                if (Row != null)
                {
                    var SolicitudInfo02 = new CLS_SolicitudInfo02();
                    if (Row["NUM_DOC"] != DBNull.Value)
                    {
                        SolicitudInfo02.Id = int.Parse(Row["NUM_DOC"].ToString());
                    }
                    if (Row["FechaSolicitud"] != DBNull.Value)
                    {
                        SolicitudInfo02.FechaSolicitud = DateTime.Parse(Row["FechaSolicitud"].ToString());
                    }
                    if (Row["FechaInicial"] != DBNull.Value)
                    {
                        SolicitudInfo02.FechaInicial = DateTime.Parse(Row["FechaInicial"].ToString());
                    }
                    if (Row["FechaFinal"] != DBNull.Value)
                    {
                        SolicitudInfo02.FechaFinal = DateTime.Parse(Row["FechaFinal"].ToString());
                    }
                    if (Row["RFCSolicitante"] != DBNull.Value)
                    {
                        SolicitudInfo02.RFCSolicitante = Row["RFCSolicitante"].ToString();
                    }
                    if (Row["RFCEmisor"] != DBNull.Value)
                    {
                        SolicitudInfo02.RFCEmisor = Row["RFCEmisor"].ToString();
                        // The direction label follows which RFC column is filled: RFCEmisor alone
                        // gives "Emitidos", RFCReceptor alone gives "Recibidos".
                        SolicitudInfo02.TipoComprobanteSolicitud = "Emitidos";
                    }
                    if (Row["RFCReceptor"] != DBNull.Value)
                    {
                        SolicitudInfo02.RFCReceptor = Row["RFCReceptor"].ToString();
                        // This check runs after the emisor check, so when both columns hold values
                        // the label ends as "Recibidos".
                        SolicitudInfo02.TipoComprobanteSolicitud = "Recibidos";
                    }
                    if (Row["TipoSolicitud"] != DBNull.Value)
                    {
                        SolicitudInfo02.TipoSolicitud = Row["TipoSolicitud"].ToString();
                    }                    
                    if (Row["IdSolicitud"] != DBNull.Value)
                    {
                        SolicitudInfo02.IdSolicitud = Row["IdSolicitud"].ToString();
                    }
                    if (Row["CodEstatus"] != DBNull.Value)
                    {
                        SolicitudInfo02.CodEstatus = Row["CodEstatus"].ToString();
                    }
                    if (Row["Mensaje"] != DBNull.Value)
                    {
                        SolicitudInfo02.Mensaje = Row["Mensaje"].ToString();
                    }
                    if (Row["NumVerificaciones"] != DBNull.Value)
                    {
                        SolicitudInfo02.NumVerificaciones = int.Parse(Row["NumVerificaciones"].ToString());
                    }
                    if (Row["EstatusAuditaNET"] != DBNull.Value)
                    {
                        // Groups the stored status number into four labelled buckets, each with a
                        // colour. The text goes through Convert.ToInt32, so a non-numeric value
                        // throws. A number without a case, such as 22, leaves EstatusGeneral and
                        // ColorStatus unset.
                        switch (Convert.ToInt32(Row["EstatusAuditaNET"].ToString()))
                        {
                            // Codes 0, 1 and 2 all give "A) Solicitudes Enviadas" in WHITE.
                            case 0:
                                SolicitudInfo02.EstatusGeneral = "A) Solicitudes Enviadas";
                                SolicitudInfo02.ColorStatus = "WHITE";
                                break;
                            case 1:
                                SolicitudInfo02.EstatusGeneral = "A) Solicitudes Enviadas";
                                SolicitudInfo02.ColorStatus = "WHITE";
                                break;

                            case 2:
                                SolicitudInfo02.EstatusGeneral = "A) Solicitudes Enviadas";
                                SolicitudInfo02.ColorStatus = "WHITE";
                                break;
                            // Codes 3, 7, 8, 9, 10, 15, 16, 17 and 20 give "B) En Proceso" in
                            // YELLOW; a stored 20, for example, lands here.
                            case 3:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 20:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 10:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 7:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 8:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 9:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 15:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 17:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;
                            case 16:
                                SolicitudInfo02.EstatusGeneral = "B) En Proceso";
                                SolicitudInfo02.ColorStatus = "YELLOW";
                                break;

                            // Codes 11 and 19 give "C) Finalizado" in GREEN.
                            case 11:
                                SolicitudInfo02.EstatusGeneral = "C) Finalizado";
                                SolicitudInfo02.ColorStatus = "GREEN";
                                break;
                            case 19:
                                SolicitudInfo02.EstatusGeneral = "C) Finalizado";
                                SolicitudInfo02.ColorStatus = "GREEN";
                                break;

                            // Codes 4, 5, 6, 12, 13, 14, 18 and 21 give "D) Con Errores" in RED.
                            case 4:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 5:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 6:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 12:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 13:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 14:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 18:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                            case 21:
                                SolicitudInfo02.EstatusGeneral = "D) Con Errores";
                                SolicitudInfo02.ColorStatus = "RED";
                                break;
                        }


                        // The same number is parsed a second time into
                        // CLS_SolicitudInfo02.Estatus, an enum separate from SolicitudSAT.Status,
                        // and the description takes that enum's member name.
                        SolicitudInfo02.EstatusAuditaNET = (CLS_SolicitudInfo02.Estatus)Enum.Parse(typeof(CLS_SolicitudInfo02.Estatus), Row["EstatusAuditaNET"].ToString());
                        SolicitudInfo02.DescEstatusAuditaNET = Enum.GetName(typeof(CLS_SolicitudInfo02.Estatus), SolicitudInfo02.EstatusAuditaNET);

                        // Same queue suffix as in GetEntityObject, for example "EsperaDescarga[3]"
                        // when PrioridadEnCola is 3, but tested against the CLS_SolicitudInfo02
                        // enum.
                        if (SolicitudInfo02.EstatusAuditaNET == CLS_SolicitudInfo02.Estatus.EsperaDescarga && Row["PrioridadEnCola"] != DBNull.Value)
                        {
                            SolicitudInfo02.DescEstatusAuditaNET += string.Format("[{0}]", Row["PrioridadEnCola"].ToString());
                        }

                    }
                    if (Row["PrioridadEnCola"] != DBNull.Value)
                    {
                        SolicitudInfo02.PrioridadEnCola = int.Parse(Row["PrioridadEnCola"].ToString());
                    }
                    if (Row["ImportClients"] != DBNull.Value)
                    {
                        SolicitudInfo02.ImportClients = Convert.ToBoolean(Row["ImportClients"]);
                    }
                    if (Row["ImportEmployes"] != DBNull.Value)
                    {
                        SolicitudInfo02.ImportEmployes = Convert.ToBoolean(Row["ImportEmployes"]);
                    }
                    if (Row["ImportProducts"] != DBNull.Value)
                    {
                        SolicitudInfo02.ImportProducts = Convert.ToBoolean(Row["ImportProducts"]);
                    }
                    if (Row["ImportSuppliers"] != DBNull.Value)
                    {
                        SolicitudInfo02.ImportSuppliers = Convert.ToBoolean(Row["ImportSuppliers"]);
                    }
                    if (Row["ImportEmployesProduct"] != DBNull.Value)
                    {
                        SolicitudInfo02.ImportEmployesProduct = Convert.ToBoolean(Row["ImportEmployesProduct"]);
                    }
                    if (Row["ImportSuplierProduct"] != DBNull.Value)
                    {
                        SolicitudInfo02.ImportSuplierProduct = Convert.ToBoolean(Row["ImportSuplierProduct"]);
                    }
                    if (Row["Overwrite"] != DBNull.Value)
                    {
                        SolicitudInfo02.Overwrite = Convert.ToBoolean(Row["Overwrite"]);
                    }
                    if (Row["KeepFiles"] != DBNull.Value)
                    {
                        SolicitudInfo02.KeepFiles = Convert.ToBoolean(Row["KeepFiles"]);
                    }
                    if (Row["NumeroCFDIs"] != DBNull.Value)
                    {
                        SolicitudInfo02.NumeroCFDIs = int.Parse(Row["NumeroCFDIs"].ToString());
                    }
                    if (Row["VerReporte"] != DBNull.Value)
                    {
                        SolicitudInfo02.VerReporte = Convert.ToBoolean(Row["VerReporte"]);
                    }
                    // Columns after VerReporte in the row are ignored.
                    return SolicitudInfo02;
                }

                throw new Exception("No se recibio renglon para iniciar objecto");
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObjects: {0}", E.Message));
            }
        }

        /// <summary>
        /// Returns every active request whose status is one of the given numbers. An empty array
        /// adds no status filter and so returns all active rows; a null array throws in the loop
        /// and comes back wrapped. A null result table gives an empty list.
        /// </summary>
        public List<CLS_SolicitudInfo> GetEntityObjectByEstatus(int[] Estatus)
        {
            try
            {
                lock (LockObject)
                {
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        List<CLS_SolicitudInfo> SolicitudInfoArray = new List<CLS_SolicitudInfo>();
                        // The trailing space lets the optional status clause be appended directly.
                        string Query = string.Format(@"SELECT * FROM {0} WHERE NUM_DOC>0 ", HeaderTableName);
                        string Subquery = string.Empty;
                        // The first value gets no connector because Subquery is still empty, and
                        // later ones get OR; for {3, 20} the query ends with AND (
                        // EstatusAuditaNET=3  OR EstatusAuditaNET=20 ).
                        foreach (int estatus in Estatus)
                        {
                            Subquery += string.Format(" {2} {0}={1} ", "EstatusAuditaNET", estatus, string.IsNullOrEmpty(Subquery) ? string.Empty : "OR");
                        }
                        if (!string.IsNullOrEmpty(Subquery))
                        {
                            // The ORs are wrapped in parentheses so they bind inside the NUM_DOC>0
                            // condition instead of widening it.
                            Query += string.Format(@"AND ({0})", Subquery);
                        }
                        var Datatable = SqlHelper.ExecuteDatatable(Query, ConnectionString, CommandTimeOut999);
                        if (Datatable != null)
                        {
                            foreach (DataRow row in Datatable.Rows)
                            {
                                // Each row is mapped by GetEntityObject(DataRow); one row that
                                // fails to map aborts the whole call.
                                SolicitudInfoArray.Add(GetEntityObject(row));
                            }
                        }
                        return SolicitudInfoArray;
                    }

                    // Thrown when the constructor could not resolve the header table.
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObjectByEstatus: {0}", E.Message));
            }
        }

        /// <summary>
        /// Same query as GetEntityObjectByEstatus, but rows are mapped with GetEntityObject02;
        /// failures carry the same "GetEntityObjectByEstatus: " prefix as that method.
        /// </summary>
        public List<CLS_SolicitudInfo02> GetEntityObjectByEstatus02(int[] Estatus)
        {
            try
            {
                lock (LockObject)
                {
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        List<CLS_SolicitudInfo02> SolicitudInfoArray = new List<CLS_SolicitudInfo02>();
                        string Query = string.Format(@"SELECT * FROM {0} WHERE NUM_DOC>0 ", HeaderTableName);
                        string Subquery = string.Empty;
                        foreach (int estatus in Estatus)
                        {
                            Subquery += string.Format(" {2} {0}={1} ", "EstatusAuditaNET", estatus, string.IsNullOrEmpty(Subquery) ? string.Empty : "OR");
                        }
                        if (!string.IsNullOrEmpty(Subquery))
                        {
                            Query += string.Format(@"AND ({0})", Subquery);
                        }
                        var Datatable = SqlHelper.ExecuteDatatable(Query, ConnectionString, CommandTimeOut999);
                        if (Datatable != null)
                        {
                            foreach (DataRow row in Datatable.Rows)
                            {
                                SolicitudInfoArray.Add(GetEntityObject02(row));
                            }
                        }
                        return SolicitudInfoArray;
                    }

                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObjectByEstatus: {0}", E.Message));
            }
        }


        /// <summary>
        /// Returns active requests whose FechaSolicitud lies between _start and _end, both ends
        /// included. The "s" format writes yyyy-MM-ddTHH:mm:ss with the time and no
        /// culture-dependent separators, so an _end at midnight leaves out requests later that same
        /// day. Errors reuse the "GetEntityObjectByEstatus: " prefix.
        /// </summary>
        public List<CLS_SolicitudInfo> GetEntityObjectByRank(DateTime _start, DateTime _end)
        {
            try
            {
                lock (LockObject)
                {
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        List<CLS_SolicitudInfo> SolicitudInfoArray = new List<CLS_SolicitudInfo>();
                        var Datatable = SqlHelper.ExecuteDatatable(string.Format(@"SELECT * FROM {0} WHERE NUM_DOC>0 AND {1}>='{2}' AND {1}<='{3}'", HeaderTableName, "FechaSolicitud", _start.ToString("s"), _end.ToString("s")), ConnectionString, CommandTimeOut999);
                        if (Datatable != null)
                        {
                            foreach (DataRow row in Datatable.Rows)
                            {
                                SolicitudInfoArray.Add(GetEntityObject(row));
                            }

                        }
                        // A null table gives an empty list, never null.
                        return SolicitudInfoArray;
                    }
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("GetEntityObjectByEstatus: {0}", E.Message));
            }
        }

        /// <summary>
        /// In one transaction sets the request's PrioridadEnCola to one above the current highest
        /// priority and its status to the value held in the object, then reads the new priority
        /// back. If the highest priority is 7 the request gets 8 and 8 is returned. Zero comes back
        /// when no row has that NUM_DOC, when the batch fails (its CATCH rolls back and returns no
        /// rows), or when MAX over the column is NULL so the new value is NULL.
        /// </summary>
        public int SetPriority(CLS_SolicitudInfo _SolicitudInfo)
        {
            try
            {
                lock (LockObject)
                {

                    // The MAX is taken over every row of the table, including rows in other
                    // statuses and rows negated by Delete; the id and the integer status are
                    // formatted into the batch.
                    DataTable Datatable = SqlHelper.ExecuteDatatable(
                        string.Empty
                        + string.Format(@"BEGIN TRY {0}", "\n")
                        + string.Format(@"  BEGIN TRANSACTION {0}", "\n")
                        + string.Format(@"      UPDATE {0} SET {1}=(SELECT MAX({1})+1 FROM {0}), {2}={3} WHERE NUM_DOC={4} {5}", HeaderTableName, "PrioridadEnCola", "EstatusAuditaNET", (int)_SolicitudInfo.EstatusAuditaNET, _SolicitudInfo.Id, "\n")
                        + string.Format(@"      SELECT {1} FROM {0} WHERE NUM_DOC={2} {3}", HeaderTableName, "PrioridadEnCola", _SolicitudInfo.Id, "\n")
                        + string.Format(@"  COMMIT TRANSACTION {0}", "\n")
                        + string.Format(@"END TRY {0}", "\n")
                        + string.Format(@"BEGIN CATCH {0}", "\n")
                        + string.Format(@"  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n")
                        + string.Format(@"END CATCH {0}", "\n")
                        , ConnectionString, CommandTimeOut999);
                    // A null table or no rows maps to 0, so callers cannot tell a missing record
                    // from a failed batch by the result alone.
                    if (Datatable == null)
                    {
                        return 0;
                    }
                    if (Datatable.Rows.Count == 0)
                    {
                        return 0;
                    }
                    return Datatable.Rows[0][0] != DBNull.Value ? Convert.ToInt32(Datatable.Rows[0][0]) : 0;
                }
            }
            catch (Exception E)
            {
                // Failures carry the prefix "UpdateAllPriority: ".
                throw new Exception(string.Format("UpdateAllPriority: {0}", E.Message));
            }
        }

        /// <summary>
        /// In one transaction sets this request's PrioridadEnCola to 0 and then lowers by one the
        /// priority of every row whose status is EsperaDescarga or EsperaRecuperacion. The second
        /// UPDATE has no NUM_DOC condition, so it also lowers the request just reset if it still
        /// holds one of those statuses, taking it from 0 to -1. The CATCH block rolls back and does
        /// not re-raise, so errors inside the batch do not reach the caller.
        /// </summary>
        public void RemovePriority(int Num_Doc)
        {
            try
            {
                lock (LockObject)
                {
                    SqlHelper.ExecuteNonQuery(
                        string.Empty
                        + string.Format(@"BEGIN TRY {0}", "\n")
                        + string.Format(@"  BEGIN TRANSACTION {0}", "\n")
                        + string.Format(@"      UPDATE {0} SET {1}=0 WHERE NUM_DOC={2} {3}", HeaderTableName, "PrioridadEnCola", Num_Doc, "\n")
                        + string.Format(@"      UPDATE {0} SET {1}={1}-1 WHERE {2} = {3} OR {2} = {4} {5}", HeaderTableName, "PrioridadEnCola", "EstatusAuditaNET", (int)SolicitudSAT.Status.EsperaDescarga, (int)SolicitudSAT.Status.EsperaRecuperacion, "\n")
                        + string.Format(@"  COMMIT TRANSACTION {0}", "\n")
                        + string.Format(@"END TRY {0}", "\n")
                        + string.Format(@"BEGIN CATCH {0}", "\n")
                        + string.Format(@"  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n")
                        + string.Format(@"END CATCH {0}", "\n")
                        , ConnectionString, CommandTimeOut999
                    );
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("RemovePriority: {0}", E.Message));
            }
        }

        /// <summary>
        /// Looks for an existing request with the same parameters in one of five statuses and
        /// returns the NUM_DOC of the first match, or 0 when there is none. Both dates always take
        /// part in the match; RFCEmisor, RFCReceptor, TipoSolicitud, RFCSolicitante and
        /// IdSolicitudUsuario are compared only when non-blank, so a blank field matches any stored
        /// value. A null argument throws and is rewrapped with the original as InnerException.
        /// </summary>
        public int SolicitudExist(CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                lock (LockObject)
                {
                    // The NUM_DOC>0 condition keeps negated rows from counting as existing
                    // requests.
                    string Query = string.Format(@"SELECT NUM_DOC FROM {0} WHERE NUM_DOC>0", HeaderTableName);
                    string Where = string.Empty;

                    // The status group opens here and closes at the ExceptionSolicitud line; all
                    // five conditions sit inside one pair of parentheses so the ORs do not escape
                    // the AND chain.
                    Where += string.Format(@" AND ({0} = {1}", "EstatusAuditaNET", (int)SolicitudSAT.Status.SolicitudAceptada);
                    Where += string.Format(@" OR {0} = {1}", "EstatusAuditaNET", (int)SolicitudSAT.Status.Terminada);
                    Where += string.Format(@" OR {0} = {1}", "EstatusAuditaNET", (int)SolicitudSAT.Status.Solicitada);
                    Where += string.Format(@" OR {0} = {1}", "EstatusAuditaNET", (int)SolicitudSAT.Status.TerminadaEnviada);
                    Where += string.Format(@" OR {0} = {1})", "EstatusAuditaNET", (int)SolicitudSAT.Status.ExceptionSolicitud);

                    // Each optional filter is added only for a non-blank value and escaped because
                    // it sits between quotes.
                    if (!string.IsNullOrWhiteSpace(SolicitudInfo.RFCEmisor)) Where += string.Format(@" AND {0} = '{1}' ", "RFCEmisor", EscapeSql(SolicitudInfo.RFCEmisor));
                    if (!string.IsNullOrWhiteSpace(SolicitudInfo.RFCReceptor)) Where += string.Format(@" AND {0} = '{1}' ", "RFCReceptor", EscapeSql(SolicitudInfo.RFCReceptor));
                    // The dates are compared for equality in the "s" format, so stored values must
                    // match to the second.
                    Where += string.Format(@" AND {0} = '{1}'", "FechaInicial", SolicitudInfo.FechaInicial.ToString("s"));
                    Where += string.Format(@" AND {0} = '{1}'", "FechaFinal", SolicitudInfo.FechaFinal.ToString("s"));
                    if (!string.IsNullOrWhiteSpace(SolicitudInfo.TipoSolicitud)) Where += string.Format(@" AND {0} = '{1}'", "TipoSolicitud", EscapeSql(SolicitudInfo.TipoSolicitud));
                    if (!string.IsNullOrWhiteSpace(SolicitudInfo.RFCSolicitante)) Where += string.Format(@" AND {0} = '{1}'", "RFCSolicitante", EscapeSql(SolicitudInfo.RFCSolicitante));
                    if (!string.IsNullOrWhiteSpace(SolicitudInfo.IdSolicitudUsuario)) Where += string.Format(@" AND {0} = '{1}'", "IdSolicitudUsuario", EscapeSql(SolicitudInfo.IdSolicitudUsuario));

                    // Where always holds the status clause by this point, so it is always
                    // appended.
                    if (!string.IsNullOrWhiteSpace(Where)) Query += Where;

                    var Datatable = SqlHelper.ExecuteDatatable(Query, ConnectionString, CommandTimeOut999);

                    // NUM_DOC is read from the first row only; with several matches the rest are
                    // ignored.
                    return Datatable.Rows.Count > 0 ? Convert.ToInt32(Datatable.Rows[0]["NUM_DOC"].ToString()) : 0;
                }
            }
            catch (Exception E)
            {
                throw new Exception("SolicitudExist: " + E.Message, E);
            }
        }

        /// <summary>
        /// Resolves a request from an id that may be either its IdSolicitud or its
        /// IdSolicitudUsuario: the batch returns the IdSolicitud matches when any exist and
        /// otherwise the IdSolicitudUsuario matches, and the first row is mapped. Neither branch
        /// filters on NUM_DOC, so rows negated by Delete can come back. Null when nothing matches.
        /// </summary>
        internal CLS_SolicitudInfo GetByIdGenero(string guid)
        {
            try
            {
                lock (LockObject)
                {
                    StringBuilder sb = new StringBuilder();
                    // The same escaped value is used in all three statements; the IF runs on the
                    // server, so only one SELECT produces a result set.
                    sb.AppendLine("if(select count(NUM_DOC) from " + HeaderTableName + " where IdSolicitud='" + EscapeSql(guid) + "')>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("   select * from " + HeaderTableName + " where IdSolicitud='" + EscapeSql(guid) + "'");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("   select * from " + HeaderTableName + " where IdSolicitudUsuario='" + EscapeSql(guid) + "'");
                    sb.AppendLine("end");
                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return GetEntityObject(Datatable.Rows[0]);
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetByIdGenero: " + E.Message, E);
            }
        }

        /// <summary>
        /// Returns the CFDI requests of one month read from the database behind builderConneccion.
        /// Start is the first day of the month and Final the first day of the next; for numbermonth
        /// 12, AddMonths carries Final into January of the following year. A month outside 1 to 12
        /// makes the DateTime constructor throw, which comes back wrapped.
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudMultiEmpresa(int anio, int numbermonth, string builderConneccion)
        {
            try
            {
                lock (LockObject)
                {
                    DateTime Start = new DateTime(anio, numbermonth, 1);
                    DateTime Final = Start.AddMonths(1);
                    List<CLS_SolicitudInfo> result = new List<CLS_SolicitudInfo>();
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = builderConneccion };
                    // The table name is resolved on builderConneccion and used in the query below.
                    string tableName = dal.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The range keeps requests that start on or after the month's first day
                        // and end before the next month's first day, so a request whose FechaFinal
                        // falls on that next first day is left out.
                        string query = string.Format(
                            @"SELECT * FROM {0} WHERE NUM_DOC > 0 AND TipoSolicitud = 'CFDI' AND FechaInicial >= '{1}' AND FechaFinal < '{2}'",
                            tableName, Start.ToString("yyyy/MM/dd"), Final.ToString("yyyy/MM/dd")
                        );
						var Datatable = SqlHelper.ExecuteDatatable(query, builderConneccion, CommandTimeOut999);
						foreach (DataRow item in Datatable.Rows)
                        {
                            result.Add(GetEntityObject(item));
                        }
                        return result;
                    }

                    // Null, not an empty list, when the guard fails.
                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("getSolicitudMultiEmpresa:" + E.Message);
            }
        }

        /// <summary>
        /// Returns the active requests of one IdSolicitudUsuario from the database behind
        /// builderConneccion, resolving the table there; null when that database has no header
        /// table for the book. Errors use the prefix "getSolicitudUsuario:".
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudMultiEmpresabyID(string idGenerico, string builderConneccion)
        {
            try
            {
                lock (LockObject)
                {
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = builderConneccion };
                    string tableName = dal.GetHeaderTableName(BookName);
                    List<CLS_SolicitudInfo> result = new List<CLS_SolicitudInfo>();
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        string query = string.Format(
                            @"select * from {0} where NUM_DOC>0 AND IdSolicitudUsuario='{1}'",
                            tableName, EscapeSql(idGenerico)
                        );
						var Datatable = SqlHelper.ExecuteDatatable(query, builderConneccion, CommandTimeOut999);
						foreach (DataRow item in Datatable.Rows)
                        {
                            result.Add(GetEntityObject(item));
                        }
                        return result;
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("getSolicitudUsuario:" + E.Message);
            }
        }

        /// <summary>
        /// Runs the stored procedure SP_GetSolicitudMultiEmpresabyIdsGenerico on builderConneccion,
        /// passing idGenerico as a parameter instead of splicing it into text.
        /// CreateStoredProcedure_SP_GetSolicitudMultiEmpresabyIdsGenerico installs or updates that
        /// procedure and has to have run on the database first, and the procedure's result must
        /// carry every column GetEntityObject reads.
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudMultiEmpresabyIdsGenerico(string idGenerico, string builderConneccion)
        {
            try
            {
                List<CLS_SolicitudInfo> result = new List<CLS_SolicitudInfo>();
                lock (LockObject)
                {
                    using(SqlConnection conn = new SqlConnection(builderConneccion)){
                        conn.Open();
                        using(SqlCommand cmd = new SqlCommand("SP_GetSolicitudMultiEmpresabyIdsGenerico", conn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandTimeout = CommandTimeOut999;
                            // Size -1 declares NVARCHAR(MAX), so long values are passed without
                            // being cut off.
                            cmd.Parameters.Add(new SqlParameter("@IdsGenerico", SqlDbType.NVarChar, -1));
                            cmd.Parameters["@IdsGenerico"].Value = idGenerico;
                            using(SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                            {
                                DataTable tbl = new DataTable();
                                adapter.Fill(tbl);
                                // The connection closes once the table is filled; mapping works on
                                // the in-memory DataTable, and the using blocks dispose everything
                                // on exit or on error.
                                conn.Close();
                                foreach(DataRow rw in tbl.Rows)
                                {
                                    result.Add(GetEntityObject(rw));
                                }
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                throw new Exception("getSolicitudUsuario:" + E.Message);
            }
        }

        /// <summary>
        /// Returns the active requests of one IdSolicitudUsuario on the instance connection, or
        /// null when the header table is unknown. On failure the original exception is attached as
        /// InnerException.
        /// </summary>
        public List<CLS_SolicitudInfo> getSolicitudUsuario(string idGenerico)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> result = new List<CLS_SolicitudInfo>();
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        string query = string.Format(@"select * from {0} where NUM_DOC>0 AND IdSolicitudUsuario='{1}'", HeaderTableName, EscapeSql(idGenerico));
                        var Datatable = SqlHelper.ExecuteDatatable(query, ConnectionString, CommandTimeOut999);
                        foreach (DataRow item in Datatable.Rows)
                        {
                            result.Add(GetEntityObject(item));
                        }
                        return result;
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("getSolicitudUsuario:{0}", E);
            }
        }

        /// <summary>
        /// Same id resolution as GetByIdGenero, but every branch is limited to TipoSolicitud
        /// 'CFDI', so the fallback to IdSolicitudUsuario happens only when no CFDI row has the
        /// value as its IdSolicitud. No NUM_DOC filter applies. Null when nothing matches.
        /// </summary>
        public CLS_SolicitudInfo getSolicitudInfobyID(string idGenerico)
        {
            try
            {
                lock (LockObject)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("if(select count(NUM_DOC) from " + HeaderTableName + " where IdSolicitud='" + EscapeSql(idGenerico) + "' AND TipoSolicitud = 'CFDI')>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from " + HeaderTableName + " where IdSolicitud='" + EscapeSql(idGenerico) + "'  AND TipoSolicitud = 'CFDI'");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from " + HeaderTableName + " where IdSolicitudUsuario='" + EscapeSql(idGenerico) + "' AND TipoSolicitud = 'CFDI'");
                    sb.AppendLine("end");
                    // The batch returns a single result set from whichever branch the IF picked.
                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return GetEntityObject(Datatable.Rows[0]);
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("getSolicitudInfobyID: " + E.Message);
            }
        }

        /// <summary>
        /// Returns the active 'Metadatos' requests of one IdSolicitudUsuario; an empty list when
        /// there are none, an exception when the header table is unknown.
        /// </summary>
        public List<CLS_SolicitudInfo> GetMetadataRequests(string userRequestGuid)
        {
            List<CLS_SolicitudInfo> lista = new List<CLS_SolicitudInfo>();
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro encabezado de la tabla");
                    }

                    var builder = new StringBuilder();
                    // Only the id is caller-supplied and it is escaped; the request type is a
                    // fixed literal.
                    builder.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND IdSolicitudUsuario = '" + EscapeSql(userRequestGuid) + "' AND TipoSolicitud = 'Metadatos'");
                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                    foreach (DataRow item in Datatable.Rows)
                    {
                        lista.Add(GetEntityObject(item));
                    }
                    return lista;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetMetadataRequests: " + E.Message, E);
            }
        }

        /// <summary>
        /// Same batch as GetByIdGenero, but run on BuildConnection while the table name comes from
        /// this instance's HeaderTableName, so the other database must use the same header table
        /// name for the book.
        /// </summary>
        public CLS_SolicitudInfo getSolicitudInfobyIDandProject(string idGenerico, string BuildConnection)
        {
            try
            {
                lock (LockObject)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("if(select count(NUM_DOC) from " + HeaderTableName + " where IdSolicitud='" + EscapeSql(idGenerico) + "')>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from " + HeaderTableName + " where IdSolicitud='" + EscapeSql(idGenerico) + "'");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from " + HeaderTableName + " where IdSolicitudUsuario='" + EscapeSql(idGenerico) + "'");
                    sb.AppendLine("end");
                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), BuildConnection, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return GetEntityObject(Datatable.Rows[0]);
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("getSolicitudInfobyID: " + E.Message);
            }
        }

        /// <summary>
        /// Checks the ProductoSatelite table on CONFIG_CORP.DbConsoftConnectionString for a row
        /// with this PROJECT_ID and the fixed NAME in the query. Returns 1 when no such row exists
        /// and 0 when at least one does.
        /// </summary>
        public int verificarAuditaNet(int projectID)
        {
            try
            {
                lock (LockObject)
                {
                    var Datatable = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM ProductoSatelite where PROJECT_ID='{0}' AND NAME='AuditaNET'",
                        projectID), CONFIG_CORP.DbConsoftConnectionString, CommandTimeOut999);
                    if (Datatable.Rows.Count == 0)
                    {
                        return 1;
                    }
                    return 0;
                }
            }
            catch (Exception E)
            {
                throw new Exception("verificarAuditaNet: " + E.Message);
            }
        }

        /// <summary>
        /// Returns one row per request whose FechaInicial falls in the window, with its status,
        /// IdSolicitud, FechaInicial and an action text, read from the database behind
        /// builderconnection. The window runs from fechainicio's date at midnight to the midnight
        /// after fechafin, both bounds included by BETWEEN. Placeholder rows fill boundary moments
        /// that have no request, so the batch always yields at least one row.
        /// </summary>
        public DataTable getEstatus(DateTime fechainicio, DateTime fechafin, string builderconnection)
        {
            try
            {
                lock (LockObject)
                {
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = builderconnection };
                    // The table name is resolved on builderconnection, the same connection the
                    // batch runs on.
                    string tableName = dal.GetHeaderTableName(BookName);
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Declare @fechainicio as datetime, @fechafin as datetime");
                    // Only the date part is written, so the start bound is midnight of
                    // fechainicio's day whatever its time.
                    sb.AppendLine("set @fechainicio='" + fechainicio.ToString("yyyy/MM/dd") + "'");
                    // AddDays(1) and the date-only format turn the inclusive end day into the next
                    // midnight, whatever time fechafin carries.
                    sb.AppendLine("set @fechafin='" + fechafin.AddDays(1).ToString("yyyy/MM/dd") + "'");
                    // A session temp table collects the classified rows; the batch drops it after
                    // the final SELECT.
                    sb.AppendLine("create table #estatus(EstatusAuditanet varchar(50),idsolicitud varchar(50),FechaInicial datetime,actions varchar(50))");
                    // The CASE labels the listed error codes, such as 4 or 21, as 'Error' and
                    // every other status as 'Procesando' through the ELSE; a status of 11, for
                    // example, becomes 'Procesando'.
                    sb.AppendLine("insert into #estatus (EstatusAuditanet,idsolicitud,FechaInicial,actions) select EstatusAuditaNET,IdSolicitud,FechaInicial, CASE");
                    sb.AppendLine("WHEN EstatusAuditaNET=4 THEN 'Error'");
                    sb.AppendLine("WHEN EstatusAuditaNET=5 THEN 'Error'");
                    sb.AppendLine("WHEN EstatusAuditaNET=6 THEN 'Error'");
                    sb.AppendLine("WHEN EstatusAuditaNET=3 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=8 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=9 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=15 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=16 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=17 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=20 THEN 'Procesando'");
					sb.AppendLine("WHEN EstatusAuditaNET=12 THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=13THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=14 THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=18 THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=21 THEN 'Error'");
					sb.AppendLine("else 'Procesando'");
                    sb.AppendLine("END");
                    // BETWEEN includes both bounds, so a request starting exactly at the midnight
                    // after fechafin is counted too.
                    sb.AppendLine("from " + tableName + " where FechaInicial between @fechainicio and @fechafin");
                    // When no request starts exactly at the start midnight, a row with status 0,
                    // id 0 and the action 'solicitud inexistente' is added at that moment; the
                    // integer zeros are stored as text in the varchar columns.
                    sb.AppendLine("if (select COUNT(actions) from #estatus where FechaInicial=@fechainicio)=0");
                    sb.AppendLine("begin");
                    sb.AppendLine("insert into #estatus values(0,0,@fechainicio,'solicitud inexistente')");
                    sb.AppendLine("end");
                    // The same placeholder is added for the end bound, which is the midnight after
                    // fechafin, not fechafin itself.
                    sb.AppendLine("if (select COUNT(actions) from #estatus where FechaInicial=@fechafin)=0");
                    sb.AppendLine("begin");
                    sb.AppendLine("insert into #estatus values(0,0,@fechafin,'solicitud inexistente')");
                    sb.AppendLine("end");
                    // Rows come back ordered by FechaInicial, so any placeholders appear first and
                    // last.
                    sb.AppendLine(" SELECT * FROM #estatus order by FechaInicial asc");
                    sb.AppendLine("drop table #estatus");
                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), builderconnection, CommandTimeOut999);

                    // Null comes back only when the helper returns no table, since the
                    // placeholders keep the batch from returning zero rows.
                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return Datatable;
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("getEstatus: {0}", E.Message));
            }
        }

        /// <summary>
        /// Builds the same batch as getEstatus and returns the same shape; the two methods differ
        /// only in the prefix of their error messages.
        /// </summary>
        public DataTable getEstatusbyfechas(DateTime fechainicio, DateTime fechafin, string builderconnection)
        {
            try
            {
                lock (LockObject)
                {
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = builderconnection };
                    string tableName = dal.GetHeaderTableName(BookName);
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Declare @fechainicio as datetime, @fechafin as datetime");
                    sb.AppendLine("set @fechainicio='" + fechainicio.ToString("yyyy/MM/dd") + "'");
                    sb.AppendLine("set @fechafin='" + fechafin.AddDays(1).ToString("yyyy/MM/dd") + "'");
                    sb.AppendLine("create table #estatus(EstatusAuditanet varchar(50),idsolicitud varchar(50),FechaInicial datetime,actions varchar(50))");
                    sb.AppendLine("insert into #estatus (EstatusAuditanet,idsolicitud,FechaInicial,actions) select EstatusAuditaNET,IdSolicitud,FechaInicial, CASE");
                    sb.AppendLine("WHEN EstatusAuditaNET=4 THEN 'Error'");
                    sb.AppendLine("WHEN EstatusAuditaNET=5 THEN 'Error'");
                    sb.AppendLine("WHEN EstatusAuditaNET=6 THEN 'Error'");
                    sb.AppendLine("WHEN EstatusAuditaNET=3 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=8 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=9 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=15 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=16 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=17 THEN 'Procesando'");
                    sb.AppendLine("WHEN EstatusAuditaNET=20 THEN 'Procesando'");
					sb.AppendLine("WHEN EstatusAuditaNET=12 THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=13THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=14 THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=18 THEN 'Error'");
					sb.AppendLine("WHEN EstatusAuditaNET=21 THEN 'Error'");
					sb.AppendLine("else 'Procesando'");
                    sb.AppendLine("END");
                    sb.AppendLine("from " + tableName + " where FechaInicial between @fechainicio and @fechafin");
                    sb.AppendLine("if (select COUNT(actions) from #estatus where FechaInicial=@fechainicio)=0");
                    sb.AppendLine("begin");
                    sb.AppendLine("insert into #estatus values(0,0,@fechainicio,'solicitud inexistente')");
                    sb.AppendLine("end");
                    sb.AppendLine("if (select COUNT(actions) from #estatus where FechaInicial=@fechafin)=0");
                    sb.AppendLine("begin");
                    sb.AppendLine("insert into #estatus values(0,0,@fechafin,'solicitud inexistente')");
                    sb.AppendLine("end");
                    sb.AppendLine(" SELECT * FROM #estatus order by FechaInicial asc");
                    sb.AppendLine("drop table #estatus");
                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), builderconnection, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return Datatable;
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception(string.Format("getEstatusbyfechas: {0}", E.Message));
            }
        }

        /// <summary>
        /// Returns every active request on the instance table, or null when there are none, where
        /// several other list methods return an empty list.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudInfo()
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> solicitudes = new List<CLS_SolicitudInfo>();

                    var Datatable = SqlHelper.ExecuteDatatable(string.Format(@"SELECT * FROM {0} where NUM_DOC>0", HeaderTableName), ConnectionString, CommandTimeOut999);

                    if (Datatable.Rows.Count > 0)
                    {
                        foreach (DataRow item in Datatable.Rows)
                        {
                            solicitudes.Add(GetEntityObject(item));
                        }
                        return solicitudes;
                    }

                    return null;
                }
            }
            catch (Exception e)
            {
                throw new Exception("GetSolicitudInfo: " + e.Message);
            }
        }

        /// <summary>
        /// Two-step lookup across two databases. First it reads, on centralConnectionString, the
        /// IDINTERNO of every active CFDI user request of the project with ESTATUSSOLICITUD 0 from
        /// the SolicitudUsuario book. Then it fetches from the instance table the active CFDI
        /// requests whose IdSolicitudUsuario is one of those ids and whose status is not 22, 29,
        /// 42, 43, 45 or 46. No matching user request gives an empty list.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudes(int projectId, string centralConnectionString)
        {
            try
            {
                lock (LockObject)
                {
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = centralConnectionString };
                    // The SolicitudUsuario table name is looked up on the central connection, not
                    // on the instance one.
                    string SolicitudUsuarioTableName = dal.GetHeaderTableName("SolicitudUsuario");

                    List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();

                    StringBuilder builder = new StringBuilder();
                    // projectId is an int formatted directly into the statement.
                    builder.AppendLine(string.Format("SELECT IDINTERNO FROM {0} WHERE IDPROYECTO = {1} AND", SolicitudUsuarioTableName, projectId));
                    builder.AppendLine("TIPOSOLICITUD = 'CFDI' AND ESTATUSSOLICITUD = 0 AND NUM_DOC > 0");
                    // The Priority order only decides the order of the IN list; the second query
                    // has no ORDER BY, so results come back in whatever order the database gives.
                    builder.AppendLine("ORDER BY Priority DESC");

                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), centralConnectionString, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        List<string> iDInternoList = new List<string>();

                        foreach (DataRow item in Datatable.Rows)
                        {
                            // Each id is escaped and wrapped in quotes before the duplicate check,
                            // so ids arriving as a, b, a become the list 'a','b'.
                            string iDInterno = "'" + EscapeSql(Convert.ToString(item["IDINTERNO"])) + "'";

                            if (!iDInternoList.Contains(iDInterno))
                            {
                                iDInternoList.Add(iDInterno);
                            }
                        }

                        // The builder is cleared and reused for the second query.
                        builder.Clear();
                        builder.AppendLine("SELECT * FROM " + HeaderTableName);
                        builder.AppendLine("WHERE IdSolicitudUsuario IS NOT NULL AND IdSolicitudUsuario IN (" + string.Join(",", iDInternoList) + ") AND ");
                        builder.AppendLine("TipoSolicitud = 'CFDI' AND EstatusAuditaNET NOT IN (22, 29, 42, 43, 45, 46) AND NUM_DOC > 0");

                        // The second query runs on the instance connection, unlike the first.
                        var DatatableB = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                        foreach (DataRow item in DatatableB.Rows)
                        {
                            CLS_SolicitudInfo solicitud = GetEntityObject(item);
                            ret.Add(solicitud);
                        }

                        return ret;
                    }

                    return ret;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudInfo: " + E.Message);
            }
        }

        /// <summary>
        /// Returns requests that belong to no user request and are not split children
        /// (IdSolicitudUsuario and Padre both null or empty) and whose status is in the set from
        /// CLS_EstatusBAL.GetEstatus(); null when none match. The status set is fetched before the
        /// header check.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSinIdSolicitud()
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();

                    int[] _estatus = CLS_EstatusBAL.GetEstatus();

                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado de la tabla");
                    }

                    string strW = string.Empty;

                    string query = string.Empty;

                    query = "SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND (IdSolicitudUsuario IS NULL OR IdSolicitudUsuario = '') AND (Padre IS NULL OR Padre = '')";

                    foreach (int estatus in _estatus)
                    {
                        // Same OR-chaining as GetEntityObjectByEstatus; an empty status set leaves
                        // "AND ()" and the database rejects the statement, which comes back as an
                        // exception.
                        strW += string.Format(" {2} {0} = {1}", "EstatusAuditaNET", estatus, String.IsNullOrWhiteSpace(strW) ? string.Empty : "OR");
                    }

                    // The statement before this ends with a closing parenthesis, so "AND" follows
                    // it without a space and still parses.
                    query += "AND (" + strW + ")";

                    var Datatable = SqlHelper.ExecuteDatatable(query, ConnectionString, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        foreach (DataRow item in Datatable.Rows)
                        {
                            ret.Add(GetEntityObject(item));
                        }
                        return ret;
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesSinIdSolicitud: " + E.Message);
            }
        }

        /// <summary>
        /// Sets the status of every row in the table, deleted ones included, to 29 unless it
        /// already holds 29; there is no per-request filter. Errors reuse the prefix
        /// "GetSolicitudesSinIdSolicitud: ".
        /// </summary>
        public void UpdateStatusToFinished()
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado de la tabla");
                    }

                    string query = string.Empty;

                    query = "UPDATE " + HeaderTableName + " SET ESTATUSAUDITANET=29 WHERE ESTATUSAUDITANET<>29";

                    SqlHelper.ExecuteNonQuery(query, ConnectionString, CommandTimeOut999);
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesSinIdSolicitud: " + E.Message);
            }
        }

        /// <summary>
        /// Returns the active requests of one IdSolicitudUsuario whose status is in the
        /// CLS_EstatusBAL.GetEstatus() set, or null when none match.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesByEstatusProcesando(string IdInterno)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();

                    int[] _estatus = CLS_EstatusBAL.GetEstatus();

                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado de la tabla");
                    }

                    string strW = string.Empty;

                    string query = string.Empty;

                    query = "SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND IdSolicitudUsuario = '" + EscapeSql(IdInterno) + "'";
                    foreach (int estatus in _estatus)
                    {
                        strW += string.Format(" {2} {0} = {1}", "EstatusAuditaNET", estatus, string.IsNullOrWhiteSpace(strW) ? string.Empty : "OR");
                    }

                    // The closing quote of the id ends the text, so "AND (" follows it directly;
                    // the status clause is built as in GetSolicitudesSinIdSolicitud.
                    query += "AND (" + strW + ")";

                    var Datatable = SqlHelper.ExecuteDatatable(query, ConnectionString, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        foreach (DataRow item in Datatable.Rows)
                        {
                            ret.Add(GetEntityObject(item));
                        }
                        return ret;
                    }

                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesSinIdSolicitud: " + E.Message);
            }
        }

        /// <summary>
        /// Returns active CFDI requests that have an IdSolicitudUsuario, are not in status 29 and
        /// join an active row of the SolicitudUsuario book, both tables resolved on the
        /// ConnectionString argument, which hides the property of the same name. Null when nothing
        /// matches.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesByProject(int ProjectId, string ConnectionString)
        {
            try
            {
                lock (LockObject)
                {
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                    string tableName = dal.GetHeaderTableName(BookName);
                    string SolicitudUsuarioTableName = dal.GetHeaderTableName("SolicitudUsuario");

                    List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();
                    StringBuilder builder = new StringBuilder();

					// The WHERE test su.num_doc > 0 discards rows without a match, so the LEFT
					// OUTER JOIN keeps only requests with an active user request. Each row also
					// carries the SolicitudUsuario columns; GetEntityObject reads only the columns
					// it knows by name.
					builder.AppendFormat(@"SELECT * FROM {0} swss left outer join {1} su on swss.idsolicitudusuario = su.idinterno where swss.NUM_DOC > 0 and su.num_doc > 0 AND swss.EstatusAuditaNET != 29 AND swss.IdSolicitudUsuario IS NOT NULL AND swss.TipoSolicitud = 'CFDI'", tableName, SolicitudUsuarioTableName);
					var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

					if (Datatable.Rows.Count > 0)
                    {
                        foreach (DataRow item in Datatable.Rows)
                        {
                            CLS_SolicitudInfo solicitud = GetEntityObject(item);
                            // ProjectId is stamped from the argument; the query itself does not
                            // filter by project.
                            solicitud.ProjectId = ProjectId;
                            ret.Add(solicitud);
                        }

                        return ret;
                    }
                    return null;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudInfo: " + E.Message);
            }
        }

        /// <summary>
        /// Returns every active request of one IdSolicitudUsuario, of any type, or an empty list
        /// when none exist.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSATByIdInterno(string IdSolicitudUsuario)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> listado = new List<CLS_SolicitudInfo>();

                    string query = string.Format(@"SELECT * FROM {0} WHERE {1} > 0 AND {2} = '{3}'", HeaderTableName, 
                        "NUM_DOC", "IdSolicitudUsuario", EscapeSql(IdSolicitudUsuario));

                    var Datatable = SqlHelper.ExecuteDatatable(query, ConnectionString, CommandTimeOut999);

                    foreach (DataRow item in Datatable.Rows)
                    {
                        listado.Add(GetEntityObject(item));
                    }

                    return listado;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesSATByIdInterno: " + E.Message);
            }
        }

        /// <summary>
        /// Returns a list, not a number: every active request of one IdSolicitudUsuario. Any
        /// exception, including an unknown header table or a failed query, is swallowed and gives
        /// null.
        /// </summary>
        public List<CLS_SolicitudInfo> GetCantidadIntentos(string idSolicitudUsuario)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> consultas = new List<CLS_SolicitudInfo>();

                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se obtuvo el Encabezado");
                    }

                    var Datatable = SqlHelper.ExecuteDatatable(string.Empty
                        + @"SELECT * FROM " + HeaderTableName + " WHERE IdSolicitudUsuario = '" + EscapeSql(idSolicitudUsuario) + "' and NUM_DOC > 0 "
                        , ConnectionString, CommandTimeOut999);

                    if (Datatable == null && Datatable.Rows.Count <= 0)
                    {
                        throw new Exception("");
                    }

                    foreach (DataRow item in Datatable.Rows)
                    {
                        consultas.Add(GetEntityObject(item));
                    }

                    return consultas;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Counts the active CFDI requests of one IdSolicitudUsuario whose status is not 29; 0 when
        /// there are none.
        /// </summary>
        public int GetSolicitudesNoFinalizadas(string idSolicitudUsuario)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se obtuvo el Encabezado");
                    }

                    // The closing quote and "AND" are joined without a space, which the parser
                    // accepts.
                    var Datatable = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE IdSolicitudUsuario = '"
                        + EscapeSql(idSolicitudUsuario) + "'" + "AND TipoSolicitud = 'CFDI' AND EstatusAuditaNET !=29 AND NUM_DOC > 0",
                        ConnectionString, CommandTimeOut999);

                    if (Datatable != null && Datatable.Rows.Count > 0)
                    {
                        return Datatable.Rows.Count;
                    }

                    return 0;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesNoFinalizadas: " + E.Message);
            }
        }
        /// <summary>
        /// Reads, on the ConnectionString argument, every request linked through a temp table of
        /// IdInterno values to a 'Metadatos' user request. Each result gets ProjectId from
        /// IdProject and Procesando set to true; the query does not filter by project. No rows, an
        /// unknown table or any other failure all give null.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudSATByIdUsuario(int IdProject, string ConnectionString)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> lista = new List<CLS_SolicitudInfo>();
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                    string tableName = dal.GetHeaderTableName(BookName);
                    string identidadDal = dal.GetHeaderTableName("SolicitudUsuario");

                    // Both tables have to resolve on the given connection before the batch is
                    // built.
                    if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrWhiteSpace(identidadDal))
                    {
                        throw new Exception("No se encontro encabezado");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("SELECT IdInterno INTO #SolicitudU FROM " + identidadDal + " WHERE NUM_DOC > 0 AND TipoSolicitud = 'Metadatos'");
                    // The request side has no NUM_DOC filter, so negated rows join too; only the
                    // user request side filters on NUM_DOC > 0.
                    builder.AppendLine("SELECT * FROM " + tableName + " as SAT INNER JOIN #SolicitudU as Usuario on SAT.IdSolicitudUsuario = Usuario.IdInterno");
                    // The temp table is dropped in the same batch, after the SELECT has produced
                    // its rows.
                    builder.AppendLine("drop table #SolicitudU");

                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count < 1)
                    {
                        throw new Exception("Sin registros");
                    }

                    foreach (DataRow item in Datatable.Rows)
                    {
                        CLS_SolicitudInfo eobj = GetEntityObject(item);
                        eobj.ProjectId = IdProject;
                        eobj.Procesando = true;
                        lista.Add(eobj);
                    }
                    return lista;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the active 'Metadatos' requests of one IdSolicitudUsuario from the database
        /// behind StringConnection, resolving the table there. An empty result throws inside the
        /// try only to reach the catch, so no rows and any failure both give null.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSATByIdUsuario(string IdSolicitudUsuario, string StringConnection)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> lista = new List<CLS_SolicitudInfo>();
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = StringConnection };
                    string tableName = dal.GetHeaderTableName(BookName);

                    if (string.IsNullOrWhiteSpace(tableName))
                    {
                        throw new Exception("No se encontro el encabezado");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("SELECT * FROM " + tableName);
                    builder.AppendLine("WHERE NUM_DOC > 0");
                    builder.AppendLine("AND IdSolicitudUsuario = '" + EscapeSql(IdSolicitudUsuario) + "'");
                    builder.AppendLine("AND TipoSolicitud = 'Metadatos'");

                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), StringConnection, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count < 1)
                    {
                        throw new Exception();
                    }

                    foreach (DataRow item in Datatable.Rows)
                    {
                        lista.Add(GetEntityObject(item));
                    }

                    return lista;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same query as the two-argument overload, on the instance connection and table; no rows
        /// or any failure give null.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesSATByIdUsuario(string IdSolicitudUsuario)
        {
            try
            {
                lock (LockObject)
                {
                    List<CLS_SolicitudInfo> lista = new List<CLS_SolicitudInfo>();

                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("SELECT * FROM " + HeaderTableName);
                    builder.AppendLine("WHERE NUM_DOC > 0");
                    builder.AppendLine("AND IdSolicitudUsuario = '" + EscapeSql(IdSolicitudUsuario) + "'");
                    builder.AppendLine("AND TipoSolicitud = 'Metadatos'");

                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count < 1)
                    {
                        throw new Exception();
                    }

                    foreach (DataRow item in Datatable.Rows)
                    {
                        lista.Add(GetEntityObject(item));
                    }

                    return lista;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Counts the split children (rows with a non-empty Padre) that share the request's
        /// IdSolicitudUsuario, of any type; 0 when there are none.
        /// </summary>
        public int GetCantidadSolicitudesDivididasBySolicitud(CLS_SolicitudInfo SolicitudInfoSAT)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado del Book");
                    }

                    var Datatable = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND (Padre IS NOT NULL AND Padre <> '') AND IdSolicitudUsuario = '"
                        + EscapeSql(SolicitudInfoSAT.IdSolicitudUsuario) + "'", ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count <= 0)
                    {
                        return 0;
                    }

                    return Datatable.Rows.Count;
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetCantidadSolicitudesDivididasBySolicitud: " + E.Message);
            }
        }

        /// <summary>
        /// Lists the downloaded packages (NombreZip, RutaZip) of requests of one TipoSolicitud
        /// whose FHA_ALTA falls in a date range, joining this book's table to the header table of
        /// SATProcessDownload on IdSolicitud. The range runs from FechaInicial's date to the
        /// midnight after FechaFinal, upper bound excluded, so the whole last day counts. No rows
        /// or any failure return null.
        /// </summary>
        public DataTable GetDescargasBySolicitudSAT(DateTime FechaInicial, DateTime FechaFinal, string TipoSolicitud)
        {
            try
            {
                lock (LockObject)
                {
                    string bookname = "SATProcessDownload";
                    CLS_MAESTRA dal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                    // The download book's table is resolved on the instance connection.
                    string tableName = dal.GetHeaderTableName(bookname);

                    if (string.IsNullOrWhiteSpace(HeaderTableName) || string.IsNullOrWhiteSpace(tableName))
                    {
                        throw new Exception("No se encontro Book encabezado");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("SELECT SolicitudSAT.IdSolicitud, DescargasSAT.NombreZip, DescargasSAT.RutaZip FROM " + HeaderTableName + " as SolicitudSAT INNER JOIN "
                        + tableName + " AS DescargasSAT ");
                    builder.AppendLine("ON SolicitudSAT.IdSolicitud = DescargasSAT.IdSolicitud ");
                    builder.AppendLine("WHERE SolicitudSAT.NUM_DOC > 0 AND ");
                    builder.AppendLine("TipoSolicitud = '" + EscapeSql(TipoSolicitud) + "' AND ");
                    // Both bounds keep only the date part; a FechaFinal at any time of day yields
                    // the next day's midnight as the exclusive end.
                    builder.AppendLine("SolicitudSAT.FHA_ALTA >= '" + FechaInicial.ToString("yyyy/MM/dd") + "' AND SolicitudSAT.FHA_ALTA < '" +
                        FechaFinal.AddDays(1).ToString("yyyy/MM/dd") + "'");

                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count <= 0)
                    {
                        // Throwing here only reaches the catch below, so an empty result returns
                        // null.
                        throw new Exception("No se encontraron registros");
                    }

                    return Datatable;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The result of the request (its NUM_DOC): its SAT id, status and dates with each package
        /// it downloaded (book SATProcessDownload); a request with no package gives one row.
        /// </summary>
        public DataTable GetResultBySolicitud(CLS_SolicitudInfo SolicitudInfo)
        {
            // Unlike the other readers, this method has no try/catch, so exceptions reach the
            // caller unwrapped.
            lock (LockObject)
            {
                // The download book's table is resolved on the instance connection, like
                // HeaderTableName.
                string tableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName("SATProcessDownload");
                if (string.IsNullOrWhiteSpace(HeaderTableName) || string.IsNullOrWhiteSpace(tableName))
                {
                    throw new Exception("No se encontro Book encabezado");
                }
                // The id goes in as the @Id parameter rather than as formatted text; several
                // downloads repeat the request columns on each row, and an unknown NUM_DOC gives
                // an empty table.
                return SqlHelper.ExecuteDatatableWithParameters("SELECT SolicitudSAT.NUM_DOC, SolicitudSAT.IdSolicitud, SolicitudSAT.TipoSolicitud, SolicitudSAT.CodEstatus, SolicitudSAT.Mensaje, SolicitudSAT.NumeroCFDIs, SolicitudSAT.FechaInicial, " +
                    "SolicitudSAT.FechaFinal, DescargasSAT.NombreZip, DescargasSAT.RutaZip FROM " + HeaderTableName + " AS SolicitudSAT LEFT JOIN " + tableName + " AS DescargasSAT " +
                    "ON SolicitudSAT.IdSolicitud = DescargasSAT.IdSolicitud WHERE SolicitudSAT.NUM_DOC = @Id", ConnectionString, new SqlParameter("@Id", SolicitudInfo.Id));
            }
        }

        /// <summary>
        /// Returns every active request from the database behind the ConnectionString argument as a
        /// raw DataTable, with two constant columns, Compania and IdProyecto, added to each row.
        /// Compania is the company's RazonSocial, or its NombreComercial when RazonSocial is blank.
        /// </summary>
        public DataTable GetSolicitudesSATCorp(Project ProjectInfo, string ConnectionString)
        {
            try
            {
                lock (LockObject)
                {
                    var dal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                    string tableName = dal.GetHeaderTableName(BookName);
                    string Compania = string.Empty;
                    var companiaBal = new CLS_CompaniaBAL { ConnectionString = ConnectionString };
                    // The company record is read on the same connection; a null result throws on
                    // the next line and comes back wrapped.
                    CLS_CompaniaInfo companiaInfo = companiaBal.GetCompaniaInfo();
                    if (!string.IsNullOrWhiteSpace(companiaInfo.RazonSocial))
                    {
                        Compania = companiaInfo.RazonSocial;
                    }
                    else
                    {
                        Compania = companiaInfo.NombreComercial;
                    }
                    StringBuilder builder = new StringBuilder();
                    // The company name is escaped because it sits between quotes; the project id
                    // is formatted as it is.
                    builder.AppendLine(string.Format("select *,'{0}'as Compania,'{1}'as IdProyecto FROM {2} where num_doc>0 ", EscapeSql(Compania), ProjectInfo.Id, tableName));

                    return SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);
                }
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesCorp: " + E.Message);
            }
        }

        /// <summary>
        /// Returns the active requests of one IdSolicitudUsuario whose status is not 29. The list
        /// is created before the try and the catch returns it, so no rows, an unknown table or any
        /// error give an empty list, or the rows mapped before a mapping failure.
        /// </summary>
        public List<CLS_SolicitudInfo> GetRequestsInfoByIDRequest(string IdSolicitudUsuario)
        {
            List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro encabezado de la tabla");
                    }

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND IdSolicitudUsuario = '" + EscapeSql(IdSolicitudUsuario) + "' AND EstatusAuditaNET != 29");

                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count <= 0)
                    {
                        throw new Exception("No se encontraron registros");
                    }
                    foreach (DataRow item in Datatable.Rows)
                    {
                        ret.Add(GetEntityObject(item));
                    }
                    return ret;
                }
            }
            catch
            {
                return ret;
            }
        }

        /// <summary>
        /// Returns the active 'Metadatos' requests of one IdSolicitudUsuario. It takes no lock and
        /// does not check HeaderTableName, so an unresolved table name fails in the query; errors
        /// keep the original as InnerException.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSolicitudesMetadataByIdInterno(string idSolicitusUsuario)
        {
            List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();

            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("SELECT");
                builder.AppendLine("*");
                builder.AppendLine("FROM " + HeaderTableName);
                builder.AppendLine("WHERE NUM_DOC > 0");
                builder.AppendLine("AND TipoSolicitud = 'Metadatos'");
                builder.AppendLine("AND IdSolicitudUsuario = '" + EscapeSql(idSolicitusUsuario) + "'");

                var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                foreach (DataRow item in Datatable.Rows)
                {
                    ret.Add(GetEntityObject(item));
                }

                return ret;
            }
            catch (Exception E)
            {
                throw new Exception("GetSolicitudesMetadataByIdInterno: " + E.Message, E);
            }
        }

        /// <summary>
        /// Returns the siblings of a split request: active rows with the same Padre, excluding the
        /// request itself by its IdSolicitud. Concatenating a null Padre yields an empty literal,
        /// so a request with no parent gets every active row whose Padre is the empty string. It
        /// takes no lock.
        /// </summary>
        public List<CLS_SolicitudInfo> GetSATRequestsByParentID(CLS_SolicitudInfo SATRequest)
        {
            List<CLS_SolicitudInfo> RetVal = new List<CLS_SolicitudInfo>();

            try
            {
                var Datatable = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND Padre = '" + EscapeSql(SATRequest.Padre) + "' AND IdSolicitud <> '" + EscapeSql(SATRequest.IdSolicitud) + "'", ConnectionString, CommandTimeOut999);

                foreach (DataRow item in Datatable.Rows)
                {
                    RetVal.Add(GetEntityObject(item));
                }

                return RetVal;
            }
            catch (Exception E)
            {
                throw new Exception("GetSATRequestsByParentID: " + E.Message, E);
            }
        }

        /// <summary>
        /// Returns every active request of one IdSolicitudUsuario, of any type; like
        /// GetRequestsInfoByIDRequest, failures give the list built so far, empty when nothing was
        /// mapped.
        /// </summary>
        public List<CLS_SolicitudInfo> GetAllSATRequestsByIDRequest(string internalID)
        {
            List<CLS_SolicitudInfo> RetVal = new List<CLS_SolicitudInfo>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro encabezado de la tabla");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND IdSolicitudUsuario = '" + EscapeSql(internalID) + "'");

                    var Datatable = SqlHelper.ExecuteDatatable(builder.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count <= 0)
                    {
                        throw new Exception("No se encontraron registros");
                    }

                    foreach (DataRow item in Datatable.Rows)
                    {
                        RetVal.Add(GetEntityObject(item));
                    }
                    return RetVal;
                }
            }
            catch
            {
                return RetVal;
            }
        }

        /// <summary>
        /// Returns the requests split from this one: active rows whose Padre is its IdSolicitud,
        /// excluding a row that is the request itself. It takes no lock, and errors reuse the
        /// "GetSATRequestsByParentID: " prefix.
        /// </summary>
        public List<CLS_SolicitudInfo> GetChildSATRequests(CLS_SolicitudInfo SATRequest)
        {
            List<CLS_SolicitudInfo> RetVal = new List<CLS_SolicitudInfo>();

            try
            {
                var Datatable = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND Padre = '" +
                    EscapeSql(SATRequest.IdSolicitud) + "' AND IdSolicitud <> '" + EscapeSql(SATRequest.IdSolicitud) + "'", ConnectionString, CommandTimeOut999);

                foreach (DataRow item in Datatable.Rows)
                {
                    RetVal.Add(GetEntityObject(item));
                }

                return RetVal;
            }
            catch (Exception E)
            {
                throw new Exception("GetSATRequestsByParentID: " + E.Message, E);
            }
        }

        /// <summary>
        /// Returns the highest NivelDivision among split children sharing the request's
        /// IdSolicitudUsuario. With no children MAX yields NULL, which arrives as DBNull and maps
        /// to 0; a plain null would also give 0, since Convert.ToInt32 returns 0 for null. The
        /// catch rethrows with throw;, keeping the original exception and stack.
        /// </summary>
        public int GetMaxLevelOfDivision(CLS_SolicitudInfo satRequest)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado del Book");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("DECLARE @SPLIT AS INTEGER");
                    builder.AppendLine("");
                    builder.AppendLine("SELECT @SPLIT = MAX(NivelDivision) FROM " + HeaderTableName);
                    builder.AppendLine("WHERE NUM_DOC > 0 AND (Padre IS NOT NULL AND Padre <> '') AND IdSolicitudUsuario = '" + EscapeSql(satRequest.IdSolicitudUsuario) + "'");
                    builder.AppendLine("");
                    builder.AppendLine("SELECT @SPLIT");

                    object scalar = SqlHelper.ExecuteScalar(builder.ToString(), ConnectionString, CommandTimeOut999);

                    return scalar != DBNull.Value ? Convert.ToInt32(scalar) : 0;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Soft-deletes by negating NUM_DOC, so 57 becomes -57 and the row drops out of every query
        /// that filters on NUM_DOC &gt; 0. Both Id and IdSolicitud must match and the row must
        /// still be active, so a second call changes nothing. Purge removes rows for good.
        /// </summary>
        public int Delete(CLS_SolicitudInfo satRequest)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrWhiteSpace(HeaderTableName))
                    {
                        throw new Exception("No se encontro el encabezado del Book");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("UPDATE " + HeaderTableName);
                    builder.AppendLine("SET NUM_DOC = NUM_DOC * (-1)");
                    builder.AppendLine(string.Format(@"WHERE NUM_DOC > 0 AND NUM_DOC = {0} AND {1} = '{2}'", satRequest.Id, "IdSolicitud", EscapeSql(satRequest.IdSolicitud)));
                    builder.AppendLine("SELECT @@ROWCOUNT");

                    var Datatable = SqlHelper.ExecuteNonQuery(builder.ToString(), ConnectionString, CommandTimeOut999);

                    // The int from SqlHelper.ExecuteNonQuery is returned as is; exceptions are
                    // rethrown unchanged.
                    return Datatable;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same as the one-argument overload, narrowed to one TipoSolicitud; no rows or any failure
        /// give the list built so far.
        /// </summary>
        public List<CLS_SolicitudInfo> GetAllSATRequestsByIDRequest(string internalID, string requestType)
        {
            List<CLS_SolicitudInfo> ret = new List<CLS_SolicitudInfo>();

            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                    {
                        throw new Exception("No se encontro encabezado de la tabla");
                    }

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE IdSolicitudUsuario = '" + EscapeSql(internalID) + "' AND TipoSolicitud = '" + EscapeSql(requestType) + "' AND NUM_DOC > 0");

                    var Datatable = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, CommandTimeOut999);

                    if (Datatable == null || Datatable.Rows.Count <= 0)
                    {
                        throw new Exception("No se encontraron registros");
                    }

                    foreach (DataRow item in Datatable.Rows)
                    {
                        ret.Add(GetEntityObject(item));
                    }
                    return ret;
                }
            }
            catch
            {
                return ret;
            }
        }

        /// <summary>
        /// Installs or refreshes the stored procedure on the given database from a script held in
        /// the project resources. A missing procedure is created from the script as it is; an
        /// existing one is altered only when Global.Funciones.StoredProcedureRequiresUpdate reports
        /// that it needs it.
        /// </summary>
        public void CreateStoredProcedure_SP_GetSolicitudMultiEmpresabyIdsGenerico(string connection_string)
        {
            try
            {
                var strQuerySP_GetPermisionList = SATProcessCore.Properties.Resources.SP_GetSolicitudMultiEmpresabyIdsGenerico;
                if (SqlHelper.StoreProcedureExists("SP_GetSolicitudMultiEmpresabyIdsGenerico", connection_string))
                {
                    if (Global.Funciones.StoredProcedureRequiresUpdate("SP_GetSolicitudMultiEmpresabyIdsGenerico", strQuerySP_GetPermisionList, connection_string))
                    {
                        // The script is written as CREATE, so it is turned into ALTER to change
                        // the existing procedure in place; Replace is case-sensitive and changes
                        // every occurrence, so the script must contain that exact uppercase text.
                        strQuerySP_GetPermisionList = strQuerySP_GetPermisionList.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(strQuerySP_GetPermisionList, connection_string, CommandTimeOut999);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(strQuerySP_GetPermisionList, connection_string, CommandTimeOut999);
                }
            }
            catch (Exception E)
            {
                throw new Exception("CreateStoredProcedure_SP_GetSolicitudMultiEmpresabyIdsGenerico: " + E.Message, E);
            }
        }

		/// <summary>
		/// Deletes rows for good by IdSolicitud, active or negated, unlike Delete, which only
		/// negates NUM_DOC. Every row with that IdSolicitud goes, and the helper's int result is
		/// returned. The header check runs before the lock, and exceptions are rethrown unchanged.
		/// </summary>
		public int Purge(string requestId)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(HeaderTableName))
				{
					throw new Exception("No se encontro el encabezado del Book");
				}

				lock (LockObject)
				{
					var sql = new StringBuilder();
					// A null requestId becomes an empty literal here, so it deletes the rows whose
					// IdSolicitud is the empty string.
					sql.AppendLine("DELETE FROM " + HeaderTableName + " WHERE IdSolicitud = '" + EscapeSql(requestId) + "'");

					return SqlHelper.ExecuteNonQuery(sql.ToString(), ConnectionString, CommandTimeOut999);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal, for example a'b
        /// becomes a''b; null comes back as null. Callers add the surrounding quotes themselves,
        /// and nothing else in the text is changed.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }
	}
}
