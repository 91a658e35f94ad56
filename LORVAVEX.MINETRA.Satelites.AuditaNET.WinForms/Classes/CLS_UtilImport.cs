/*
 * Loads stored CFDI invoice XML from the gmaestrasat table, either for a date range or for a list
 * of UUIDs, and imports what it finds into book catalogs. GetData fills dtCFDIs and shows it in
 * the grid. ProcessCFDIs then parses each document with ReadXML, which classifies it as client,
 * supplier or payroll by comparing RFCs with CompanyInfo.Rfc, and adds rows to one buffer table
 * per enabled Import flag. ImportData then pushes each registered buffer through a per-connection
 * temp table and SP_BulkInsertToTables, and clears all buffers. CallBack must be set before any
 * public step, because every UI update goes out as a CallBack event named by StepCustom.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// One instance carries state from document to document: buffer tables, the dtBooks registry
    /// and origen persist between ReadXML calls until ImportData clears them. GetData must run
    /// before ProcessCFDIs, and again before each later ProcessCFDIs.
    /// </summary>
    public class CLS_UtilImport
    {
        /// <summary>
        /// Receives every progress, grid and enable or disable notification. GetData, ProcessCFDIs,
        /// ImportData and ExecuteAuto call it directly, so it must be assigned first.
        /// </summary>
        public LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack CallBack { get; set; }
        /// <summary>
        /// ReadXML reads each Import flag for every document. A flag that is on builds its buffer
        /// and registers its book on first use. The books ImportData writes are therefore fixed by
        /// the flags that were on while documents were read.
        /// </summary>
        public bool ImportTaxes { get; set; }
        public bool ImportClient { get; set; }
        public bool ImportSupplier { get; set; }
        public bool ImportEmployee { get; set; }
        public bool ImportProduct { get; set; }
        public bool ImportSupplierProduct { get; set; }
        public bool ImportEmployeeConcept { get; set; }
        /// <summary>
        /// Unlike the buffered flags, this one writes DBDET detail rows straight to the database
        /// inside ReadXML, one document at a time. ImportData is not involved.
        /// </summary>
        public bool ImportConcept { get; set; }
        /// <summary>
        /// Updates the payment fields of gmaestrasat immediately inside ReadXML, and only for
        /// documents already linked from a DBENC header.
        /// </summary>
        public bool Importgmaestrasat { get; set; }
        /// <summary>
        /// Selects which step ExecuteAuto runs. Only "LOADDATA" and "PROCESSCFDIS" do anything.
        /// ExecuteAuto does not change this value; it fires the name of the next step in a NEXTSTEP
        /// event.
        /// </summary>
        public string AUTOStep { get; set; }
        private string RFCCompany = string.Empty;
        /// <summary>
        /// Buffer tables, one per catalog book. Each stays null until the first document read with
        /// its flag on. It is then built from the book's header schema minus colsDefault, filled by
        /// ReadXML, and reset to null by ImportData.
        /// </summary>
        private DataTable dtClient;
        private DataTable dtSupplier;
        private DataTable dtEmployee;
        private DataTable dtProduct;
        private DataTable dtSupplierProduct;
        private DataTable dtEmployeeConcept;
        /// <summary>
        /// Transfer and withholding tax buffers. Unlike the catalog buffers, they are sent to the
        /// database without de-duplication, one row per tax line per document.
        /// </summary>
        private DataTable dtTaxesTras;
        private DataTable dtTaxesRet;
        /// <summary>
        /// Registry of books to import, keyed by the Book column. Each row holds the temp table
        /// name, the field list filled by CreateBookTemp, the key fields and the overwrite flag
        /// that ImportData passes to the stored procedure.
        /// </summary>
        private DataTable dtBooks;
        /// <summary>
        /// Columns stripped from every buffer before it is filled. DataColumnCollection.Remove
        /// throws if a name is absent, so every book header table used here must contain all of
        /// them.
        /// </summary>
        private string[] colsDefault = { "CVE_ENC", "CVE_BLOQ", "NUM_DOC", "FHA_ALTA", "FHA_CAMBIO", "USUARIO", "ULTIMOUSR", "ACTUALIZADO", "NUMDOCPADRE", "BLQPADRE", "CONT_ENC" };

        /// <summary>
        /// Used by ReadXML to read the version attribute from the raw XML, which decides which
        /// deserializer and which row fillers run.
        /// </summary>
        private CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
        /// <summary>
        /// Its Rfc is the reference that GetOrigen compares against the emitter and receiver RFCs
        /// to classify each document.
        /// </summary>
        public LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompanyInfo { get; set; }
        /// <summary>
        /// Kept from the last GetData call and used only in the progress text of ProcessCFDIs. In
        /// UUID mode they still show the dates that were passed in.
        /// </summary>
        private DateTime InitialDate;
        private DateTime FinalDate;
        /// <summary>
        /// Rows returned by GetData, with columns Id, UUID, Fecha, XML and an empty Resultado.
        /// ProcessCFDIs refuses to run while this is null, and ImportData sets it back to null.
        /// </summary>
        public DataTable dtCFDIs { get; set; }
        /// <summary>
        /// Classification of the current document ("Clientes", "Proveedores" or "Recibos de
        /// Nómina"). It is assigned only for versions 4.0, 3.3 and 3.2; for any other version it
        /// keeps the previous document's value.
        /// </summary>
        private string origen;
        /// <summary>
        /// Number appended to the DBENC and DBDET table names. The ImportConcept step and the
        /// FillDtgmaestrasat methods use it to find the header linked to a gmaestrasat record.
        /// </summary>
        public int Concept_CVE_BLOQ { get; set; }

        /// <summary>
        /// The property has no initializer, so the null test always passes here and company info is
        /// always loaded from CLS_CompaniaBAL. A caller may replace CompanyInfo afterward, before
        /// documents are read.
        /// </summary>
        public CLS_UtilImport()
        {
            if (CompanyInfo == null)
            {
                CompanyInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL().GetCompaniaInfo();
            }

            // Creates an empty registry so that ImportData sees a non-null dtBooks even when no
            // flag registered a book.
            InicializeDtBooks();
        }

        /// <summary>
        /// Queries gmaestrasat and publishes the rows to the grid. A non-empty UUIDs string
        /// replaces the date filter entirely. The grid is cleared and put in a wait state during
        /// the query, and controls are disabled until the result is loaded.
        /// </summary>
        public void GetData(DateTime _InitialDate, DateTime _FinalDate, string UUIDs)
        {
            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "CHANGEENABLED",
                BoolValue = false
            });

            InitialDate = _InitialDate;
            FinalDate = _FinalDate;

            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "LOADGRID",
                TableValue = null
            });

            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "WAITGRID"
            });

            // Widens the range to whole days: a start and end on the same day cover 00:00:00
            // through 23:59:59 of that day. The "H" format writes hours without a leading zero, as
            // in "0:00:00".
            DateTime dtInitialDate = new DateTime(InitialDate.Year, InitialDate.Month, InitialDate.Day, 0, 0, 0);
            DateTime dtFinalDate = new DateTime(FinalDate.Year, FinalDate.Month, FinalDate.Day, 23, 59, 59);
            // The empty Resultado column gives the result table, cloned in ProcessCFDIs, a place
            // for each document's outcome. Only records with num_doc above zero are returned.
            string strSQL = string.Format(@"select num_doc as [Id], uuidsat as [UUID], fechafacturacionsat as [Fecha], xmlsat as [XML], '' as [Resultado] from gmaestrasat where num_doc>0 and fechafacturacionsat between '{0}' and '{1}'"
                , dtInitialDate.ToString("yyyy-MM-dd H:mm:ss"), dtFinalDate.ToString("yyyy-MM-dd H:mm:ss"));

            // A whitespace-only UUIDs string still takes this branch. UUIDListToSql finds no
            // tokens in " " and returns NULL, and "uuidsat in (NULL)" matches no rows in SQL.
            if (!string.IsNullOrEmpty(UUIDs))
            {
                strSQL = string.Format(@"select num_doc as [Id], uuidsat as [UUID], fechafacturacionsat as [Fecha], xmlsat as [XML], '' as [Resultado] from gmaestrasat where num_doc>0 and uuidsat in ({0})"
                , UUIDListToSql(UUIDs));
            }
            
            dtCFDIs = SqlHelper.ExecuteDatatable(strSQL, LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 1800);
            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "LOADGRID",
                TableValue = dtCFDIs
            });

            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "NOWAITGRID"
            });

            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "CHANGEENABLED",
                BoolValue = true
            });
        }

        /// <summary>
        /// Parses every loaded document, recording "OK" or an error text per row. ImportData then
        /// runs once for the whole batch, and the grid is replaced with the per-row results. A
        /// failure on one document does not stop the others.
        /// </summary>
        public void ProcessCFDIs()
        {
            if (dtCFDIs != null)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "CHANGEENABLED",
                    BoolValue = false
                });

                string XMLString = string.Empty;
                string result = string.Empty;
                // Clone copies only the schema. The result table starts empty with the same
                // columns as dtCFDIs.
                DataTable dtResult = dtCFDIs.Clone();
                int i = 0;
                foreach (DataRow dw in dtCFDIs.Rows)
                {
                    // For the third of ten documents the message reads "<start> a <end> - 3 de 10
                    // [<uuid>]". The counter is incremented inside the format call, so it starts
                    // at 1.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "PROGRAMMESSAGE",
                        MssgGral = string.Format("{3} - {1} de {2} [{0}]", dw["UUID"].ToString(), ++i, dtCFDIs.Rows.Count,
                        string.Format("{0} a {1}", InitialDate.ToShortDateString(), FinalDate.ToShortDateString()))
                    });
                    DataRow drResult = dtResult.NewRow();
                    drResult["Id"] = dw["Id"];
                    drResult["UUID"] = dw["UUID"];
                    drResult["Fecha"] = dw["Fecha"];
                    try
                    {
                        // A DBNull or whitespace-only XML value skips parsing and is reported as
                        // "No tiene XML" without counting as an error.
                        if (dw["XML"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dw["XML"].ToString()))
                        {
                            XMLString = dw["XML"].ToString();
                            // Removes whitespace between adjacent tags, so ">\n    <" becomes
                            // "><". Whitespace-only text between elements is dropped before
                            // deserialization.
                            XMLString = Regex.Replace(XMLString, ">\\s+<", "><", RegexOptions.None);
                            // Encodes the string to UTF-8 and reads it back. StreamReader detects
                            // byte order marks by default, so a leading U+FEFF character is
                            // consumed and does not reach the parser.
                            using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(XMLString ?? "")), Encoding.UTF8))
                            {
                                XMLString = reader.ReadToEnd();
                                reader.Close();
                            }

                            // The Id column (gmaestrasat num_doc) becomes Num_Doc. ReadXML uses it
                            // to key tax rows and to find linked DBENC headers. A non-numeric Id
                            // throws here and is recorded as that row's result.
                            result = ReadXML(XMLString, Convert.ToInt32(drResult["Id"].ToString()));

                            // ReadXML reports failure only through its return value ("ReadXML:
                            // ..."). Rethrowing routes that text into the same catch as any other
                            // exception, so it ends up in Resultado.
                            if (string.IsNullOrEmpty(result))
                            {
                                result = "OK";
                            }
                            else
                            {
                                throw new Exception(result);
                            }

                        }
                        else
                        {
                            result = "No tiene XML";
                        }
                    }
                    catch (Exception ex)
                    {
                        result = ex.Message;
                    }
                    finally
                    {
                        // Runs whether the document succeeded or failed, so every source row gets
                        // exactly one result row. The shared variables are reset so the next
                        // iteration starts clean.
                        drResult["Resultado"] = result;
                        dtResult.Rows.Add(drResult);
                        XMLString = string.Empty;
                        result = string.Empty;
                    }
                }

                // Runs after every document, even if all of them failed; the books registered so
                // far are imported from whatever rows were buffered. Its return value is the
                // pipe-separated list of per-book errors, or empty.
                string msgImport = ImportData();
                string msgFinish = string.IsNullOrEmpty(msgImport) ? "Proceso finalizado correctamente" : string.Format("Proceso finalizado: {0}", msgImport);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWMSSG",
                    MssgGral = msgFinish
                });

                // Shows dtResult rather than dtCFDIs, because ImportData has just set dtCFDIs to
                // null.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "LOADGRID",
                    TableValue = dtResult
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "CHANGEENABLED",
                    BoolValue = true
                });
            }
            else
            {
                // Reached when GetData has not run since the last import, because ImportData sets
                // dtCFDIs to null.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWMSSG",
                    MssgGral = "Primero debe consultar los comprobantes, clic el botón Buscar."
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "LOADGRID",
                    TableValue = null
                });
            }
        }

        /// <summary>
        /// Imports each registered book on its own connection. CreateBookTemp builds a temp table,
        /// InsertTable fills it from the de-duplicated buffer, and SP_BulkInsertToTables merges it
        /// into the book. A failure in one book is recorded and the loop moves on. The result is
        /// empty on success, or each error followed by "|", for example "A|B|" for two failed
        /// books.
        /// </summary>
        public string ImportData()
        {
            string result = string.Empty;
            if (dtBooks != null)
            {
                foreach (DataRow drBook in dtBooks.Rows)
                {
                    // A separate connection per book matters because the temp table name starts
                    // with "#". SQL Server local temp tables belong to one session, so creation,
                    // insert and stored procedure must share this connection. The table goes away
                    // when it closes.
                    SqlConnection conn = new SqlConnection(LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK);
                    try
                    {
                        conn.Open();
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo
                        {
                            StepCustom = "PROGRAMMESSAGE",
                            MssgGral = string.Format("Procesando Book [{0}]", drBook["Book"].ToString())
                        });

                        // Must run before the stored procedure call, because it writes the Fields
                        // column of this book's dtBooks row that the call below reads.
                        CreateBookTemp(drBook["Book"].ToString(), drBook["TableTemp"].ToString(), ref conn);
                        // An empty message from InsertTable means the temp table was filled. Any
                        // text is turned into this book's error.
                        string strMsgInsert = CLS_SATProcess_DAL.InsertTable(GetDataTempByBookName(drBook["Book"].ToString()), drBook["TableTemp"].ToString(), ref conn);
                        if (string.IsNullOrEmpty(strMsgInsert))
                        {
                            // Passes the user's initials with quotes doubled, the temp table, the
                            // book, the created field list, the key fields and the overwrite flag.
                            // The flag is a bool formatted unquoted as True or False.
                            DataTable InsertResult = SqlHelper.ExecuteDatatable(string.Format(@"EXEC [dbo].[{0}] '{1}', '{2}', '{3}', '{4}', '{5}', {6}",
                                "SP_BulkInsertToTables", SqlText(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales), drBook["TableTemp"].ToString(), drBook["Book"].ToString(), drBook["Fields"].ToString(), drBook["FieldsKey"].ToString(), drBook["Overwrite"]), conn);
                            // The procedure signals failure by returning a non-empty value in the
                            // first cell of its first row. An empty or missing result counts as
                            // success.
                            if (InsertResult != null && InsertResult.Rows.Count > 0 && InsertResult.Rows[0][0] != DBNull.Value && !string.IsNullOrEmpty(InsertResult.Rows[0][0].ToString()))
                            {
                                throw new Exception(InsertResult.Rows[0][0].ToString());
                            }
                        }
                        else
                        {
                            throw new Exception(strMsgInsert);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Each book error is appended followed by "|", so the caller can tell an
                        // empty string (success) from any failure.
                        result += string.Format("{0}|", ex.Message);
                    }
                    finally
                    {
                        // Closing ends the session, which also drops the book's temp table.
                        conn.Close();
                        conn.Dispose();
                    }
                }
                #region Libero variables
                // Clears all accumulated state after the import. The next ProcessCFDIs then needs
                // a fresh GetData, and the next ReadXML rebuilds every buffer and registers its
                // book again. This only happens when dtBooks was non-null on entry.
                dtCFDIs = null;
                dtBooks = null;
                dtClient = null;
                dtSupplier = null;
                dtEmployee = null;
                dtProduct = null;
                dtSupplierProduct = null;
                dtEmployeeConcept = null;
                dtTaxesTras = null;
                dtTaxesRet = null;
                #endregion
            }

            return result;
        }

        /// <summary>
        /// Runs one step per call and fires NEXTSTEP naming the other step, so a caller that copies
        /// StrValue into AUTOStep alternates loading and processing. The dates are used only by the
        /// LOADDATA step, which always queries by date range.
        /// </summary>
        public void ExecuteAuto(DateTime _InitialDate, DateTime _FinalDate)
        {
            switch (AUTOStep)
            {
                case "LOADDATA":
                    GetData(_InitialDate, _FinalDate, string.Empty);
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "NEXTSTEP",
                        StrValue = "PROCESSCFDIS"
                    });
                    break;
                case "PROCESSCFDIS":
                    ProcessCFDIs();
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "NEXTSTEP",
                        StrValue = "LOADDATA"
                    });
                    break;
            }
        }

        /// <summary>
        /// Classifies a document relative to the company. A payroll complement wins first, then the
        /// company as emitter ("Clientes"), then the company as receiver ("Proveedores"). A
        /// document matching none throws, and so does a payroll document the company did not issue.
        /// RFCs are compared exactly, including case.
        /// </summary>
        private string GetOrigen(List<XmlElement> Any, string rfcEmisor, string rfcReceptor)
        {
            string Origen = string.Empty;
            // Only the element name is upper-cased, so the prefix must be "nomina12":
            // "nomina12:Nomina" matches, while the same element under another prefix does not. A
            // null list makes ToList throw, and ReadXML reports that as its error.
            bool ExistCompl = Any.ToList().Exists(x => x.Name.ToUpper() == "NOMINA12:NOMINA");

            if (ExistCompl)
            {
                Origen = "Recibos de Nómina";
            }

            if (string.IsNullOrEmpty(Origen) && rfcEmisor == CompanyInfo.Rfc)
            {
                Origen = "Clientes";
            }

            if (string.IsNullOrEmpty(Origen) && rfcReceptor == CompanyInfo.Rfc)
            {
                Origen = "Proveedores";
            }

            if (string.IsNullOrEmpty(Origen))
            {
                throw new Exception("El comprobante no a esta empresa");
            }

            if (Origen == "Recibos de Nómina" && CompanyInfo.Rfc != rfcEmisor)
            {
                throw new Exception("El comprobante no pertenece a esta empresa");
            }

            return Origen;
        }

        /// <summary>
        /// Same classification as the list overload. Which overload a call reaches depends on
        /// whether that version's Complemento.Any is a list or an array.
        /// </summary>
        private string GetOrigen(XmlElement[] Any, string rfcEmisor, string rfcReceptor)
        {
            string Origen = string.Empty;
            bool ExistCompl = Any.ToList().Exists(x => x.Name.ToUpper() == "NOMINA12:NOMINA");

            if (ExistCompl)
            {
                Origen = "Recibos de Nómina";
            }

            if (string.IsNullOrEmpty(Origen) && rfcEmisor == CompanyInfo.Rfc)
            {
                Origen = "Clientes";
            }

            if (string.IsNullOrEmpty(Origen) && rfcReceptor == CompanyInfo.Rfc)
            {
                Origen = "Proveedores";
            }

            if (string.IsNullOrEmpty(Origen))
            {
                throw new Exception("El comprobante no a esta empresa");
            }

            if (Origen == "Recibos de Nómina" && CompanyInfo.Rfc != rfcEmisor)
            {
                throw new Exception("El comprobante no pertenece a esta empresa");
            }

            return Origen;
        }

        /// <summary>
        /// Parses one document by version, sets origen, then runs each enabled import step in a
        /// fixed order: clients, suppliers, employees, products, supplier products, payroll
        /// concepts, taxes, concept details and gmaestrasat. It returns empty on success. Any
        /// exception, including a classification failure, is returned as "ReadXML: " plus its
        /// message, and the steps after the failing point do not run for that document.
        /// </summary>
        public string ReadXML(string XMLString, int Num_Doc)
        {
            try
            {
                // All three objects exist up front so every branch below can reference them. Only
                // the one matching the version is replaced by deserialized data; the others stay
                // as empty new instances.
                CFDlibSerializer.Entities.Cfd33.Comprobante comprobante33 = new CFDlibSerializer.Entities.Cfd33.Comprobante();
                CFDlibSerializer.Entities.Cfd32.Comprobante comprobante32 = new CFDlibSerializer.Entities.Cfd32.Comprobante();
                CFDlibSerializer.Entities.Cfd40.Comprobante comprobante40 = new CFDlibSerializer.Entities.Cfd40.Comprobante();
                bool IsCFDIVersion33 = gMaestraBAL.GetVersionComprobante(XMLString) == "3.3";
                string versionComprobante = gMaestraBAL.GetVersionComprobante(XMLString);
                // Deserializes and classifies only for "4.0", "3.3" or "3.2". Any other version
                // text skips both, and the steps below then see empty comprobante objects.
                switch (versionComprobante)
                {
                    case ("4.0"):
                        comprobante40 = CFDlibSerializer.Serializer.V40.Deserialize(XMLString);
                        origen = GetOrigen(comprobante40.Complemento.Any, comprobante40.Emisor.Rfc, comprobante40.Receptor.Rfc);
                        break;
                    case ("3.3"):
                        comprobante33 = CFDlibSerializer.Entities.Cfd33.Comprobante.Deserialize(XMLString);
                        origen = GetOrigen(comprobante33.Complemento.Any, comprobante33.Emisor.Rfc, comprobante33.Receptor.Rfc);
                        break;
                    case ("3.2"):
                        comprobante32 = CFDlibSerializer.Entities.Cfd32.Comprobante.Deserialize(XMLString);
                        origen = GetOrigen(comprobante32.Complemento.Any, comprobante32.Emisor.rfc, comprobante32.Receptor.rfc);
                        break;
                }

                // First use builds the client buffer and registers eClient keyed by RFC, without
                // overwrite. One row is added per client document, so repeated RFCs accumulate
                // here until GetReadyData keeps a single row per RFC.
                if (ImportClient)
                {
                    if (dtClient == null)
                    {
                        dtClient = new CLS_BookDataset("eClient", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtClient.Columns.Remove(col);
                        }
                        AddBookToImport("eClient", new string[] { "RFC" }, false);
                    }

                    // Only documents the company issued add a client row, taken from the receiver.
                    if (origen == "Clientes")
                    {
                        switch (versionComprobante)
                        {
                            case ("4.0"):
                                dtClient.Rows.Add(FillRowClientFrom40(dtClient.NewRow(), comprobante40));
                                break;
                            case ("3.3"):
                                    dtClient.Rows.Add(FillRowClientFrom33(dtClient.NewRow(), comprobante33));
                                break;

                            case ("3.2"):
                                    dtClient.Rows.Add(FillRowClientFrom32(dtClient.NewRow(), comprobante32));
                                break;
                        }
                    };
                }

                // Same lazy setup as clients, for eSupplier keyed by RFC. Rows come from the
                // emitter of documents the company received.
                if (ImportSupplier)
                {
                    if (dtSupplier == null)
                    {
                        dtSupplier = new CLS_BookDataset("eSupplier", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtSupplier.Columns.Remove(col);
                        }
                        AddBookToImport("eSupplier", new string[] { "RFC" }, false);
                    }

                    if (origen == "Proveedores")
                    {
                        switch (versionComprobante)
                        {
                            case ("4.0"):
                                dtSupplier.Rows.Add(FillRowSupplierFrom40(dtSupplier.NewRow(), comprobante40));
                                break;

                            case ("3.3"):
                                dtSupplier.Rows.Add(FillRowSupplierFrom33(dtSupplier.NewRow(), comprobante33));
                                break;

                            case ("3.2"):
                                dtSupplier.Rows.Add(FillRowSupplierFrom32(dtSupplier.NewRow(), comprobante32));
                                break;
                        }
                    };
                }

                // Payroll documents add one employee row each, keyed later by NumEmpleado. The 4.0
                // case adds no row.
                if (ImportEmployee)
                {
                    if (dtEmployee == null)
                    {
                        dtEmployee = new CLS_BookDataset("eEmployee", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtEmployee.Columns.Remove(col);
                        }
                        AddBookToImport("eEmployee", new string[] { "NumEmpleado" }, false);
                    }

                    if (origen == "Recibos de Nómina")
                    {
                        switch (versionComprobante)
                        {
                            case ("4.0"):
                                break;
                            case ("3.3"):
                                dtEmployee.Rows.Add(FillRowEmployeeFrom33(dtEmployee.NewRow(), comprobante33));
                                break;
                            case ("3.2"):
                                dtEmployee.Rows.Add(FillRowEmployeeFrom32(dtEmployee.NewRow(), comprobante32));
                                break;
                        }
                    };
                }

                // Product rows come from the concepts of documents the company issued; eProduct is
                // keyed by Clave without overwrite.
                if (ImportProduct)
                {
                    if (dtProduct == null)
                    {
                        dtProduct = new CLS_BookDataset("eProduct", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtProduct.Columns.Remove(col);
                        }
                        AddBookToImport("eProduct", new string[] { "Clave" }, false);
                    }

                    if (origen == "Clientes")
                    {
                        // Product, supplier product and tax steps tell 3.3 and 4.0 from the
                        // rest. The payroll concept step only tells 3.3 from the rest, so a 4.0
                        // document takes its 3.2 branch with an empty comprobante32.
                        if (IsCFDIVersion33)
                        {
                            foreach (var item in comprobante33.Conceptos)
                            {
                                // Concepts whose ClaveProdServ is exactly "01010101" are skipped
                                // for product catalogs, on 3.3 and 4.0 documents.
                                if (item.ClaveProdServ != "01010101")
                                {
                                    dtProduct.Rows.Add(FillRowProductFrom33(dtProduct.NewRow(), item));
                                }
                            }
                        }
                        else if (versionComprobante == "4.0")
                        {
                            foreach (var item in comprobante40.Conceptos)
                            {
                                if (item.ClaveProdServ != "01010101")
                                {
                                    dtProduct.Rows.Add(FillRowProductFrom40(dtProduct.NewRow(), item));
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in comprobante32.Conceptos)
                            {
                                dtProduct.Rows.Add(FillRowProductFrom32(dtProduct.NewRow(), item));
                            }
                        }
                    }
                }

                // Registers eProductSupplier keyed by the pair Clave and RFCProveedor, so the same
                // Clave from two suppliers stays as two products.
                if (ImportSupplierProduct)
                {
                    if (dtSupplierProduct == null)
                    {
                        dtSupplierProduct = new CLS_BookDataset("eProductSupplier", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtSupplierProduct.Columns.Remove(col);
                        }
                        AddBookToImport("eProductSupplier", new string[] { "Clave", "RFCProveedor" }, false);
                    }

                    if (origen == "Proveedores")
                    {
                        if (IsCFDIVersion33)
                        {
                            foreach (var item in comprobante33.Conceptos)
                            {
                                if (item.ClaveProdServ != "01010101")
                                {
                                    dtSupplierProduct.Rows.Add(FillRowProductSupplierFrom33(dtSupplierProduct.NewRow(), item, comprobante33));
                                }
                            }
                        }
                        else if (versionComprobante == "4.0")
                        {
                            foreach (var item in comprobante40.Conceptos)
                            {
                                if (item.ClaveProdServ != "01010101")
                                {
                                    dtSupplierProduct.Rows.Add(FillRowProductSupplierFrom40(dtSupplierProduct.NewRow(), item, comprobante40));
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in comprobante32.Conceptos)
                            {
                                dtSupplierProduct.Rows.Add(FillRowProductSupplierFrom32(dtSupplierProduct.NewRow(), item, comprobante32));
                            }
                        }
                    }
                }

                // Payroll concept rows are keyed by Clave and CodigoProducto together, so a
                // perception and a deduction sharing a Clave stay as separate rows.
                if (ImportEmployeeConcept)
                {
                    if (dtEmployeeConcept == null)
                    {
                        dtEmployeeConcept = new CLS_BookDataset("eProductTrabajador", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtEmployeeConcept.Columns.Remove(col);
                        }

                        AddBookToImport("eProductTrabajador", new string[] { "Clave", "CodigoProducto" }, false);
                    }

                    if (origen == "Recibos de Nómina")
                    {
                        if (IsCFDIVersion33)
                        {
                            // Receives the whitespace-stripped XML text, which
                            // FillDtEmployeeConceptFrom12 reads again into a DataSet alongside the
                            // deserialized object.
                            FillDtEmployeeConceptFrom12(comprobante33, null, XMLString);
                        }
                        else
                        {
                            FillDtEmployeeConceptFrom12(null, comprobante32, XMLString);
                        }
                    }
                };

                // Both tax books are registered together with overwrite on and IdComprobante as
                // key. Unlike the catalog steps, tax rows are added for every parsed document
                // whatever its origen.
                if (ImportTaxes)
                {
                    #region "DataTables"
                    if (dtTaxesTras == null)
                    {
                        dtTaxesTras = new CLS_BookDataset("Aud_ImpuestosTraslados", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtTaxesTras.Columns.Remove(col);
                        }
                        AddBookToImport("Aud_ImpuestosTraslados", new string[] { "IdComprobante" }, true);
                    }

                    if (dtTaxesRet == null)
                    {
                        dtTaxesRet = new CLS_BookDataset("Aud_ImpuestosRetenciones", "1>2").HeaderTable;
                        foreach (string col in colsDefault)
                        {
                            dtTaxesRet.Columns.Remove(col);
                        }
                        AddBookToImport("Aud_ImpuestosRetenciones", new string[] { "IdComprobante" }, true);
                    }
                    #endregion
                    // Only document-level taxes are read here. A null Impuestos node or a missing
                    // list simply adds no rows.
                    if (IsCFDIVersion33)
                    {
                        if (comprobante33.Impuestos != null && comprobante33.Impuestos.Traslados != null)
                        {
                            foreach (var traslado in comprobante33.Impuestos.Traslados)
                            {
                                dtTaxesTras.Rows.Add(FillRowTrasladoFrom33(dtTaxesTras.NewRow(), traslado, Num_Doc));
                            }
                        }

                        if (comprobante33.Impuestos != null && comprobante33.Impuestos.Retenciones != null)
                        {
                            foreach (var retencion in comprobante33.Impuestos.Retenciones)
                            {
                                dtTaxesRet.Rows.Add(FillRowRetencionFrom33(dtTaxesRet.NewRow(), retencion, Num_Doc));
                            }
                        }
                    }
                    else if (versionComprobante == "4.0")
                    {
                        if (comprobante40.Impuestos != null && comprobante40.Impuestos.Traslados != null)
                        {
                            foreach (var traslado in comprobante40.Impuestos.Traslados)
                            {
                                dtTaxesTras.Rows.Add(FillRowTrasladoFrom40(dtTaxesTras.NewRow(), traslado, Num_Doc));
                            }
                        }

                        if (comprobante40.Impuestos != null && comprobante40.Impuestos.Retenciones != null)
                        {
                            foreach (var retencion in comprobante40.Impuestos.Retenciones)
                            {
                                dtTaxesRet.Rows.Add(FillRowRetencionFrom40(dtTaxesRet.NewRow(), retencion, Num_Doc));
                            }
                        }
                    }
                    else
                    {
                        if (comprobante32.Impuestos != null && comprobante32.Impuestos.Traslados != null)
                        {
                            foreach (var traslado in comprobante32.Impuestos.Traslados)
                            {
                                dtTaxesTras.Rows.Add(FillRowTrasladoFrom32(dtTaxesTras.NewRow(), traslado, Num_Doc));
                            }
                        }

                        if (comprobante32.Impuestos != null && comprobante32.Impuestos.Retenciones != null)
                        {
                            foreach (var retencion in comprobante32.Impuestos.Retenciones)
                            {
                                dtTaxesRet.Rows.Add(FillRowRetencionFrom32(dtTaxesRet.NewRow(), retencion, Num_Doc));
                            }
                        }
                    }
                }

                // Independent of origen. Finds the DBENC header whose IDGMAESTRASAT equals this
                // Num_Doc, deletes its DBDET detail rows and inserts one row per concept. For
                // example, with Concept_CVE_BLOQ 7 and Num_Doc 120 it reads DBENC7 and rewrites
                // DBDET7. Without a linked header nothing is written.
                if (ImportConcept)
                {
                    DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format(@"SELECT C.NUM_DOC FROM DBENC{0} C WHERE C.NUM_DOC>0 AND C.IDGMAESTRASAT={1};",
                        this.Concept_CVE_BLOQ, Num_Doc), LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
                    if (dtResult != null && dtResult.Rows.Count > 0 && dtResult.Rows[0][0] != DBNull.Value
                    && !string.IsNullOrWhiteSpace(dtResult.Rows[0][0].ToString()))
                    {
                        // Only the first matching header is used if several link to the same
                        // record.
                        int NUM_DOC = Convert.ToInt32(dtResult.Rows[0][0].ToString());
                        //Borramos los registros de detalle existentes
                        SqlHelper.ExecuteNonQuery(string.Format(@"DELETE FROM DBDET{0} WHERE NUM_DOC={1};", this.Concept_CVE_BLOQ, NUM_DOC), LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);

                        // Column list and fixed leading values shared by every concept row.
                        // CVE_ENC and NUM_DOC both take the header's NUM_DOC, both dates use
                        // getdate(), ACTUALIZADO is null, and CONT_DET is 1 on every inserted row.
                        string strSQLDet = string.Empty;
                        strSQLDet += string.Format(@"INSERT INTO DBDET{0} (CVE_BLOQ,CVE_ENC,NUM_DOC,FHA_ALTA,FHA_CAMBIO,ACTUALIZADO,USUARIO,CONT_DET,", this.Concept_CVE_BLOQ);
                        strSQLDet += string.Format(@"Descripcion,noIdentificacion,unidad,ClaveProducto,ClaveProdServ,ClaveUnidad,Cantidad,valorUnitario,Importe,DescuentoConcepto,");
                        strSQLDet += string.Format(@"TrasladoImpuesto,TrasladoTipoFactor,RetencionImpuesto,RetencionTipoFactor,TrasladoBase,TrasladoTasaoCuota,TrasladoImporte,RetencionBase,RetencionTasaoCuota,RetencionImporte,NumeroPedimento)");
                        strSQLDet += " VALUES (";
                        strSQLDet += string.Format("{0},{1},{2},{3},{4},{5},'{6}',{7},", this.Concept_CVE_BLOQ, NUM_DOC, 
                            NUM_DOC, "getdate()", "getdate()", "null", SqlText(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales),1);  //Cve_bloq,CVE_ENC,NUMDOC,fecha,fecha,null,usuario,cont_det,
                        
                        // Declared outside the concept loops; the tax and customs values are
                        // cleared at the start of each concept. Only the
                        // first transfer, the first withholding and the first customs entry of
                        // each concept are kept.
                        string Descripcion = "", NoIdentificacion = "", Unidad = "", Impuesto = "", TipoFactor = "", ImpuestoRetTipoFactor = "", Pedimento = "";
                        string ImpuestoRet = "";
                        string ClaveProducto = "", ClaveUnidad = "";
                        decimal Cantidad = 0, ValorUnitario = 0, Importe = 0, DescuentoConcepto = 0;
                        decimal TrasladoBase = 0, TrasladoTasaoCuota = 0, TrasladoImporte = 0, RetencionBase = 0, RetencionTasaoCuota = 0, RetencionImporte = 0;
                        // 4.0 and 3.3 concepts fill the same columns from their own types; 3.2
                        // concepts take the branch below with fewer fields.
                        if (versionComprobante == "4.0")
                        {
                            foreach (var item in comprobante40.Conceptos)
                            {
                                Impuesto = ""; TipoFactor = ""; ImpuestoRet = ""; ImpuestoRetTipoFactor = ""; Pedimento = "";
                                TrasladoBase = 0; TrasladoTasaoCuota = 0; TrasladoImporte = 0; RetencionBase = 0; RetencionTasaoCuota = 0; RetencionImporte = 0;
                                Descripcion = item.Descripcion;
                                NoIdentificacion = item.NoIdentificacion;
                                Unidad = item.Unidad;
                                ClaveProducto = item.ClaveProdServ;
                                ClaveUnidad = item.ClaveUnidad;
                                Cantidad = item.Cantidad;
                                ValorUnitario = item.ValorUnitario;
                                Importe = item.Importe;
                                DescuentoConcepto = item.Descuento;

                                // Customs data comes from the first customs entry only; a concept
                                // without one stores an empty NumeroPedimento.
                                if (item.InformacionAduanera != null && item.InformacionAduanera.Count>0)
                                {
                                    Pedimento = item.InformacionAduanera[0].NumeroPedimento.ToString();
                                }

                                if (item.Impuestos != null && item.Impuestos.Traslados != null && item.Impuestos.Traslados.Count > 0)
                                {
                                    Impuesto = item.Impuestos.Traslados[0].Impuesto.ToString();
                                    // Pads a one-character tax code to three characters, so "2"
                                    // becomes "002". Codes that are already longer are kept as
                                    // they are.
                                    if (Impuesto.Length==1)
                                    {
                                        Impuesto = string.Format("00{0}", item.Impuestos.Traslados[0].Impuesto);
                                    }
                                    TipoFactor = item.Impuestos.Traslados[0].TipoFactor.ToString();
                                    TrasladoBase = item.Impuestos.Traslados[0].Base;
                                    TrasladoTasaoCuota = item.Impuestos.Traslados[0].TasaOCuota;
                                    TrasladoImporte = item.Impuestos.Traslados[0].Importe;
                                }
                                if (item.Impuestos != null && item.Impuestos.Retenciones != null && item.Impuestos.Retenciones.Count > 0)
                                {
                                    // The withholding tax code is copied without the padding
                                    // applied to the transfer code.
                                    ImpuestoRet = item.Impuestos.Retenciones[0].Impuesto;
                                    ImpuestoRetTipoFactor = item.Impuestos.Retenciones[0].TipoFactor.ToString();
                                    RetencionBase = item.Impuestos.Retenciones[0].Base;
                                    RetencionTasaoCuota = item.Impuestos.Retenciones[0].TasaOCuota;
                                    RetencionImporte = item.Impuestos.Retenciones[0].Importe;
                                }

                                // The fourth text value is a literal empty string written to
                                // ClaveProducto. The concept's ClaveProdServ goes into the
                                // ClaveProdServ column. Text values pass through SqlText; numeric
                                // values are written as formatted by string.Format.
                                SqlHelper.ExecuteNonQuery(strSQLDet +
                                   string.Format("'{0}','{1}','{2}','{3}','{4}','{5}',", SqlText(Descripcion), SqlText(NoIdentificacion), SqlText(Unidad), "", SqlText(ClaveProducto), SqlText(ClaveUnidad)) +
                                   string.Format("{0},{1},{2},{3},", Cantidad, ValorUnitario, Importe, DescuentoConcepto) +
                                   string.Format("'{0}','{1}','{2}','{3}',", SqlText(Impuesto), SqlText(TipoFactor), SqlText(ImpuestoRet), SqlText(ImpuestoRetTipoFactor)) +
                                   string.Format("{0},{1},{2},{3},{4},{5},'{6}'", TrasladoBase, TrasladoTasaoCuota, TrasladoImporte, RetencionBase, RetencionTasaoCuota, RetencionImporte, SqlText(Pedimento)) + ");", LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
                            }
                        }
                        else
                        {
                            if (IsCFDIVersion33)
                            {
                                foreach (var item in comprobante33.Conceptos)
                                {
                                    Impuesto = ""; TipoFactor = ""; ImpuestoRet = ""; ImpuestoRetTipoFactor = ""; Pedimento = "";
                                    TrasladoBase = 0; TrasladoTasaoCuota = 0; TrasladoImporte = 0; RetencionBase = 0; RetencionTasaoCuota = 0; RetencionImporte = 0;
                                    Descripcion = item.Descripcion;
                                    NoIdentificacion = item.NoIdentificacion;
                                    Unidad = item.Unidad;
                                    ClaveProducto = item.ClaveProdServ;
                                    ClaveUnidad = item.ClaveUnidad;
                                    Cantidad = item.Cantidad;
                                    ValorUnitario = item.ValorUnitario;
                                    Importe = item.Importe;
                                    DescuentoConcepto = item.Descuento;

                                    // Same per-concept handling as the 4.0 branch above, reading
                                    // the 3.3 concept types.
                                    if (item.InformacionAduanera != null && item.InformacionAduanera.Count > 0)
                                    {
                                        Pedimento = item.InformacionAduanera[0].NumeroPedimento.ToString();
                                    }

                                    if (item.Impuestos != null && item.Impuestos.Traslados != null && item.Impuestos.Traslados.Count > 0)
                                    {
                                        Impuesto = item.Impuestos.Traslados[0].Impuesto.ToString();
                                        // Same one-character padding as the 4.0 branch, "2" to
                                        // "002".
                                        if (Impuesto.Length == 1)
                                        {
                                            Impuesto = string.Format("00{0}", item.Impuestos.Traslados[0].Impuesto);
                                        }
                                        TipoFactor = item.Impuestos.Traslados[0].TipoFactor.ToString();
                                        TrasladoBase = item.Impuestos.Traslados[0].Base;
                                        TrasladoTasaoCuota = item.Impuestos.Traslados[0].TasaOCuota;
                                        TrasladoImporte = item.Impuestos.Traslados[0].Importe;
                                    }
                                    if (item.Impuestos != null && item.Impuestos.Retenciones != null && item.Impuestos.Retenciones.Count > 0)
                                    {
                                        ImpuestoRet = item.Impuestos.Retenciones[0].Impuesto;
                                        ImpuestoRetTipoFactor = item.Impuestos.Retenciones[0].TipoFactor.ToString();
                                        RetencionBase = item.Impuestos.Retenciones[0].Base;
                                        RetencionTasaoCuota = item.Impuestos.Retenciones[0].TasaOCuota;
                                        RetencionImporte = item.Impuestos.Retenciones[0].Importe;
                                    }

                                    SqlHelper.ExecuteNonQuery(strSQLDet +
                                       string.Format("'{0}','{1}','{2}','{3}','{4}','{5}',", SqlText(Descripcion), SqlText(NoIdentificacion), SqlText(Unidad), "", SqlText(ClaveProducto), SqlText(ClaveUnidad)) +
                                       string.Format("{0},{1},{2},{3},", Cantidad, ValorUnitario, Importe, DescuentoConcepto) +
                                       string.Format("'{0}','{1}','{2}','{3}',", SqlText(Impuesto), SqlText(TipoFactor), SqlText(ImpuestoRet), SqlText(ImpuestoRetTipoFactor)) +
                                       string.Format("{0},{1},{2},{3},{4},{5},'{6}'", TrasladoBase, TrasladoTasaoCuota, TrasladoImporte, RetencionBase, RetencionTasaoCuota, RetencionImporte, SqlText(Pedimento)) + ");", LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
                                }
                            }
                            else
                            {
                                // For 3.2 only description, identifier, unit, quantity, unit value
                                // and amount come from the concept. Product and unit keys,
                                // discount and taxes stay at their initial values, and
                                // NumeroPedimento is stored empty.
                                foreach (var item in comprobante32.Conceptos)
                                {
                                    Descripcion = item.descripcion;
                                    NoIdentificacion = item.noIdentificacion;
                                    Unidad = item.unidad;
                                    Cantidad = item.cantidad;
                                    ValorUnitario = item.valorUnitario;
                                    Importe = item.importe;

                                    SqlHelper.ExecuteNonQuery(strSQLDet +
                                       string.Format("'{0}','{1}','{2}','{3}','{4}','{5}',", SqlText(Descripcion), SqlText(NoIdentificacion), SqlText(Unidad), "", SqlText(ClaveProducto), SqlText(ClaveUnidad)) +
                                       string.Format("{0},{1},{2},{3},", Cantidad, ValorUnitario, Importe, DescuentoConcepto) +
                                       string.Format("'{0}','{1}','{2}','{3}',", SqlText(Impuesto), SqlText(TipoFactor), SqlText(ImpuestoRet), SqlText(ImpuestoRetTipoFactor)) +
                                       string.Format("{0},{1},{2},{3},{4},{5},'{6}'", TrasladoBase, TrasladoTasaoCuota, TrasladoImporte, RetencionBase, RetencionTasaoCuota, RetencionImporte, SqlText(Pedimento)) + ");", LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
                                }
                            }
                        }

                    }
                }

                // Writes FormaDePagoSAT and MetodoDePagoSAT back to this gmaestrasat record, but
                // each FillDtgmaestrasat method does so only when a DBENC header links to it.
                if (Importgmaestrasat)
                {
                    switch (versionComprobante)
                    {
                        case ("4.0"):
                            FillDtgmaestrasat40(comprobante40, Num_Doc);
                            break;
                        case ("3.3"):
                            FillDtgmaestrasat33(comprobante33, Num_Doc);
                            break;

                        case ("3.2"):
                            FillDtgmaestrasat32(comprobante32, Num_Doc);
                            break;
                    }
                }

                // An empty return tells ProcessCFDIs that every enabled step completed for this
                // document.
                return string.Empty;
            }
            catch (Exception ex)
            {
                return string.Format("ReadXML: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds a client row from the receiver. Nombre fills both RazonSocial and
        /// NombreComercial, and the 4.0 fiscal regime and CFDI use are carried over.
        /// </summary>
        public DataRow FillRowClientFrom40(DataRow rw, CFDlibSerializer.Entities.Cfd40.Comprobante comprobante)
        {
            rw["RFC"] = comprobante.Receptor.Rfc;
            rw["RazonSocial"] = comprobante.Receptor.Nombre;
            rw["NombreComercial"] = comprobante.Receptor.Nombre;
            rw["RegimenFiscalReceptor"] = comprobante.Receptor.RegimenFiscalReceptor;
            rw["UsoCFDI"] = comprobante.Receptor.UsoCFDI;
            rw["NumRegIdTrib"] = comprobante.Receptor.NumRegIdTrib;
            rw["ResidenciaFiscal"] = comprobante.Receptor.ResidenciaFiscal;
            return rw;
        }
        /// <summary>
        /// Same as the 4.0 client row without RegimenFiscalReceptor, which stays at the column's
        /// default.
        /// </summary>
        public DataRow FillRowClientFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.Comprobante comprobante)
        {
            rw["RFC"] = comprobante.Receptor.Rfc;
            rw["RazonSocial"] = comprobante.Receptor.Nombre;
            rw["NombreComercial"] = comprobante.Receptor.Nombre;
            rw["UsoCFDI"] = comprobante.Receptor.UsoCFDI;
            rw["NumRegIdTrib"] = comprobante.Receptor.NumRegIdTrib;
            rw["ResidenciaFiscal"] = comprobante.Receptor.ResidenciaFiscal;
            return rw;
        }

        /// <summary>
        /// Supplier rows take the emitter RFC and name; Nombre fills both name columns.
        /// </summary>
        public DataRow FillRowSupplierFrom40(DataRow rw, CFDlibSerializer.Entities.Cfd40.Comprobante comprobante)
        {
            rw["RFC"] = comprobante.Emisor.Rfc;
            rw["RazonSocial"] = comprobante.Emisor.Nombre;
            rw["NombreComercial"] = comprobante.Emisor.Nombre;
            return rw;
        }

        public DataRow FillRowSupplierFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.Comprobante comprobante)
        {
            rw["RFC"] = comprobante.Emisor.Rfc;
            rw["RazonSocial"] = comprobante.Emisor.Nombre;
            rw["NombreComercial"] = comprobante.Emisor.Nombre;
            return rw;
        }

        /// <summary>
        /// Reads the payroll receiver from the complement through CLS_ReciboBAL, and mixes those
        /// fields with the document's receiver, emitter and payment method. FechaInicioRelLaboral
        /// passes through ValidDate, so a default date becomes the current time.
        /// EstatusMigracionEspirit always starts at 0.
        /// </summary>
        public DataRow FillRowEmployeeFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.Comprobante comprobante)
        {
            CLS_ReciboBAL reciboCFDIBAL = new CLS_ReciboBAL();

            CFDLib.Entities.Complementos.Nomina12.NominaEntity nominaE = reciboCFDIBAL.CreateReceptorNominaObject(comprobante.Complemento.Any);

            rw["RFC"] = comprobante.Receptor.Rfc;
            rw["Nombre"] = comprobante.Receptor.Nombre;

            rw["NumEmpleado"] = nominaE.Receptor.NumEmpleado;
            rw["Curp"] = nominaE.Receptor.Curp;
            rw["Departamento"] = nominaE.Receptor.Departamento;
            rw["Puesto"] = nominaE.Receptor.Puesto;
            rw["Antiguedad"] = nominaE.Receptor.Antigüedad;
            rw["NumSeguridadSocial"] = nominaE.Receptor.NumSeguridadSocial;
            rw["RiesgoPuesto"] = nominaE.Receptor.RiesgoPuesto;
            rw["TipoRegimen"] = nominaE.Receptor.TipoRegimen;
            rw["TipoJornada"] = nominaE.Receptor.TipoJornada;
            rw["TipoContrato"] = nominaE.Receptor.TipoContrato;
            rw["Sindicalizado"] = nominaE.Receptor.Sindicalizado;
            rw["FechaInicioRelLaboral"] = ValidDate(nominaE.Receptor.FechaInicioRelLaboral);
            rw["PeriodicidadPago"] = nominaE.Receptor.PeriodicidadPago;
            rw["SalarioBaseCotApor"] = nominaE.Receptor.SalarioBaseCotApor;
            rw["SalarioDiarioIntegrado"] = nominaE.Receptor.SalarioDiarioIntegrado;
            rw["CuentaBancaria"] = nominaE.Receptor.CuentaBancaria;
            rw["Banco"] = nominaE.Receptor.Banco;
            rw["ClaveEntFed"] = nominaE.Receptor.ClaveEntFed;
            rw["RFCEmpresa"] = comprobante.Emisor.Rfc;
            rw["RazonSocial"] = comprobante.Emisor.Nombre;
            rw["MetodoDePago"] = comprobante.MetodoPago;
            rw["EstatusMigracionEspirit"] = 0;

            return rw;
        }

        /// <summary>
        /// A non-blank identifier is trimmed and lower-cased, so " AB-1 " becomes "ab-1". A blank
        /// one becomes "Sin clasificar", so every unidentified product collapses into one row when
        /// duplicates are removed.
        /// </summary>
        public DataRow FillRowProductFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.ComprobanteConcepto concepto)
        {
            rw["Clave"] = !string.IsNullOrWhiteSpace(concepto.NoIdentificacion) ? concepto.NoIdentificacion.Trim().ToLower() : "Sin clasificar";
            rw["Descripcion"] = concepto.Descripcion;
            rw["Medida"] = concepto.Unidad;
            rw["ValorUnitario"] = concepto.ValorUnitario;
            return rw;
        }

        /// <summary>
        /// Unlike FillRowProductFrom33, the identifier is kept as written, so " AB-1 " and "ab-1"
        /// stay separate supplier products.
        /// </summary>
        public DataRow FillRowProductSupplierFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.ComprobanteConcepto concepto, CFDlibSerializer.Entities.Cfd33.Comprobante comprobante)
        {
            rw["Clave"] = !string.IsNullOrWhiteSpace(concepto.NoIdentificacion) ? concepto.NoIdentificacion : "Sin clasificar";
            rw["Descripcion"] = concepto.Descripcion;
            rw["Medida"] = concepto.Unidad;
            rw["ValorUnitario"] = concepto.ValorUnitario;
            rw["RFCProveedor"] = comprobante.Emisor.Rfc;
            rw["RazonSocialProveedor"] = comprobante.Emisor.Nombre;
            return rw;
        }

        /// <summary>
        /// The same product rows as FillRowProductFrom33, for a 4.0 concept.
        /// </summary>
        public DataRow FillRowProductFrom40(DataRow rw, CFDlibSerializer.Entities.Cfd40.ComprobanteConcepto concepto)
        {
            rw["Clave"] = !string.IsNullOrWhiteSpace(concepto.NoIdentificacion) ? concepto.NoIdentificacion.Trim().ToLower() : "Sin clasificar";
            rw["Descripcion"] = concepto.Descripcion;
            rw["Medida"] = concepto.Unidad;
            rw["ValorUnitario"] = concepto.ValorUnitario;
            return rw;
        }

        /// <summary>
        /// Same mapping as FillRowProductSupplierFrom33 for a 4.0 concept: the identifier is kept
        /// as written and the emitter supplies the supplier columns.
        /// </summary>
        public DataRow FillRowProductSupplierFrom40(DataRow rw, CFDlibSerializer.Entities.Cfd40.ComprobanteConcepto concepto, CFDlibSerializer.Entities.Cfd40.Comprobante comprobante)
        {
            rw["Clave"] = !string.IsNullOrWhiteSpace(concepto.NoIdentificacion) ? concepto.NoIdentificacion : "Sin clasificar";
            rw["Descripcion"] = concepto.Descripcion;
            rw["Medida"] = concepto.Unidad;
            rw["ValorUnitario"] = concepto.ValorUnitario;
            rw["RFCProveedor"] = comprobante.Emisor.Rfc;
            rw["RazonSocialProveedor"] = comprobante.Emisor.Nombre;
            return rw;
        }

        /// <summary>
        /// Parses the XML again into a DataSet and builds the list of payroll complements through
        /// CLS_ReciboBAL, using the 3.3 or 3.2 object, whichever is non-null. It then appends one
        /// concept row per perception (P), overtime entry (H), deduction (D) and disability (I).
        /// With both objects null the list stays empty and no rows are added.
        /// </summary>
        public void FillDtEmployeeConceptFrom12(CFDlibSerializer.Entities.Cfd33.Comprobante comprobante33, CFDlibSerializer.Entities.Cfd32.Comprobante comprobante32, string strXML)
        {
            CLS_ReciboBAL reciboCFDIBAL = new CLS_ReciboBAL();
            DataSet dsXML = new DataSet();
            // DataSet.ReadXml infers a schema from the document, so the tables it produces follow
            // the XML's own structure.
            dsXML.ReadXml(new StringReader(strXML));
            List<CFDLib.Entities.Complementos.Nomina12.NominaEntity> nominasE = new List<CFDLib.Entities.Complementos.Nomina12.NominaEntity>();

            if (comprobante33 != null)
            {
                nominasE = reciboCFDIBAL.CreateNomina12Object3_3_List(dsXML, comprobante33);
            }
            else if (comprobante32 != null)
            {
                nominasE = reciboCFDIBAL.CreateNomina12Object3_3_List(dsXML, comprobante32);
            }

            dsXML.Dispose();

            foreach (var nominaE in nominasE)
            {
                if (nominaE.Percepciones != null && nominaE.Percepciones.Percepciones != null && nominaE.Percepciones.Percepciones.Count > 0)
                {
                    foreach (CFDLib.Entities.Complementos.Nomina12.PercepcionEntity item in nominaE.Percepciones.Percepciones)
                    {
                        // Every concept row uses Medida "Servicio" and ValorUnitario 0. Only
                        // Clave, Descripcion and the one-letter CodigoProducto differ.
                        DataRow rw = dtEmployeeConcept.NewRow();
                        rw["Clave"] = item.Clave;
                        rw["Descripcion"] = item.Concepto;
                        rw["Medida"] = "Servicio";
                        rw["CodigoProducto"] = "P";
                        rw["ValorUnitario"] = 0;
                        dtEmployeeConcept.Rows.Add(rw);
                        if (item.HorasExtra != null && item.HorasExtra.Count > 0)
                        {
                            // Overtime rows use TipoHoras as both Clave and Descripcion and follow
                            // the perception that contains them.
                            foreach (CFDLib.Entities.Complementos.Nomina12.HorasExtraEntity itemHoraExtra in item.HorasExtra)
                            {
                                DataRow rwhe = dtEmployeeConcept.NewRow();
                                rwhe["Clave"] = itemHoraExtra.TipoHoras;
                                rwhe["Descripcion"] = itemHoraExtra.TipoHoras;
                                rwhe["Medida"] = "Servicio";
                                rwhe["CodigoProducto"] = "H";
                                rwhe["ValorUnitario"] = 0;
                                dtEmployeeConcept.Rows.Add(rwhe);
                            }
                        }
                    }
                }

                if (nominaE.Deducciones != null && nominaE.Deducciones.Deducciones != null && nominaE.Deducciones.Deducciones.Count > 0)
                {
                    // Deduction rows mirror perception rows with CodigoProducto "D". Together with
                    // Clave they form the key used when duplicates are removed.
                    foreach (CFDLib.Entities.Complementos.Nomina12.DeduccionEntity item in nominaE.Deducciones.Deducciones)
                    {
                        DataRow rw = dtEmployeeConcept.NewRow();
                        rw["Clave"] = item.Clave;
                        rw["Descripcion"] = item.Concepto;
                        rw["Medida"] = "Servicio";
                        rw["CodigoProducto"] = "D";
                        rw["ValorUnitario"] = 0;
                        dtEmployeeConcept.Rows.Add(rw);
                    }
                }

                if (nominaE.Incapacidades != null && nominaE.Incapacidades.Count > 0)
                {
                    // Disability rows use TipoIncapacidad for both Clave and Descripcion.
                    foreach (CFDLib.Entities.Complementos.Nomina12.IncapacidadEntity item in nominaE.Incapacidades)
                    {
                        DataRow rw = dtEmployeeConcept.NewRow();
                        rw["Clave"] = item.TipoIncapacidad;
                        rw["Descripcion"] = item.TipoIncapacidad;
                        rw["Medida"] = "Servicio";
                        rw["CodigoProducto"] = "I";
                        rw["ValorUnitario"] = 0;
                        dtEmployeeConcept.Rows.Add(rw);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same DBENC lookup as the concept step. Only when a header links to Num_Doc does
        /// it write the document's FormaPago and MetodoPago into gmaestrasat row Num_Doc, with
        /// quotes doubled by SqlText.
        /// </summary>
        public void FillDtgmaestrasat40(CFDlibSerializer.Entities.Cfd40.Comprobante comprobante40, int Num_Doc)
        {
            DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format(@"SELECT C.NUM_DOC FROM DBENC{0} C WHERE C.NUM_DOC>0 AND C.IDGMAESTRASAT={1};",
                            this.Concept_CVE_BLOQ, Num_Doc), LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
            if (dtResult != null && dtResult.Rows.Count > 0 && dtResult.Rows[0][0] != DBNull.Value
            && !string.IsNullOrWhiteSpace(dtResult.Rows[0][0].ToString()))
            {
                string strSQL = string.Empty;
                strSQL += string.Format(@"update gmaestrasat  set FormaDePagoSAT = '{0}', MetodoDePagoSAT = '{1}' where num_doc = {2}",
                    SqlText(comprobante40.FormaPago), SqlText(comprobante40.MetodoPago), Num_Doc);

                SqlHelper.ExecuteNonQuery(strSQL, LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
            }
        }

        /// <summary>
        /// Same update as the 4.0 version, reading FormaPago and MetodoPago from a 3.3 document.
        /// </summary>
        public void FillDtgmaestrasat33(CFDlibSerializer.Entities.Cfd33.Comprobante comprobante33, int Num_Doc)
        {
            DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format(@"SELECT C.NUM_DOC FROM DBENC{0} C WHERE C.NUM_DOC>0 AND C.IDGMAESTRASAT={1};",
                            this.Concept_CVE_BLOQ, Num_Doc), LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
            if (dtResult != null && dtResult.Rows.Count > 0 && dtResult.Rows[0][0] != DBNull.Value
            && !string.IsNullOrWhiteSpace(dtResult.Rows[0][0].ToString()))
            {
                string strSQL = string.Empty;
                strSQL += string.Format(@"update gmaestrasat  set FormaDePagoSAT = '{0}', MetodoDePagoSAT = '{1}' where num_doc = {2}",
                    SqlText(comprobante33.FormaPago), SqlText(comprobante33.MetodoPago), Num_Doc);

                SqlHelper.ExecuteNonQuery(strSQL, LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
            }
        }

        /// <summary>
        /// Maps the tax codes "001", "002" and "003" to ISR, IVA and IEPS. Any other code leaves
        /// impuesto unset.
        /// </summary>
        public DataRow FillRowTrasladoFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.ComprobanteImpuestosTraslado traslado, int Num_doc)
        {
            switch (traslado.Impuesto)
            {
                case "001":
                    rw["impuesto"] = "ISR";
                    break;
                case "002":
                    rw["impuesto"] = "IVA";
                    break;
                case "003":
                    rw["impuesto"] = "IEPS";
                    break;
            }
            rw["IdComprobante"] = Num_doc;
            // TipoFactor is stored as its ToString text. The same text decides below whether the
            // rate is forced to 0.
            rw["tipoFactor"] = traslado.TipoFactor.ToString();
            // The rate is 0 only when the TipoFactor text is exactly "EXENTO". Otherwise the
            // decimal is turned into text and parsed as float in the current culture.
            rw["tasa"] = traslado.TipoFactor.ToString() == "EXENTO" ? 0 : float.Parse(traslado.TasaOCuota.ToString());
            rw["importe"] = float.Parse(traslado.Importe.ToString());

            return rw;
        }

        /// <summary>
        /// Withholding rows carry only tax name, document id and amount; rate and factor columns
        /// are left unset.
        /// </summary>
        public DataRow FillRowRetencionFrom33(DataRow rw, CFDlibSerializer.Entities.Cfd33.ComprobanteImpuestosRetencion retencion, int Num_doc)
        {
            switch (retencion.Impuesto)
            {
                case "001":
                    rw["impuesto"] = "ISR";
                    break;
                case "002":
                    rw["impuesto"] = "IVA";
                    break;
                case "003":
                    rw["impuesto"] = "IEPS";
                    break;
            }
            rw["IdComprobante"] = Num_doc;
            rw["importe"] = float.Parse(retencion.Importe.ToString());

            return rw;
        }

        /// <summary>
        /// The same tax rows as FillRowTrasladoFrom33 and FillRowRetencionFrom33, for the taxes of
        /// a 4.0 document.
        /// </summary>
        public DataRow FillRowTrasladoFrom40(DataRow rw, CFDlibSerializer.Entities.Cfd40.ComprobanteImpuestosTraslado traslado, int Num_doc)
        {
            // Same code mapping as the 3.3 transfer: "001", "002" and "003" become ISR, IVA and
            // IEPS, and other codes leave impuesto unset.
            switch (traslado.Impuesto)
            {
                case "001":
                    rw["impuesto"] = "ISR";
                    break;
                case "002":
                    rw["impuesto"] = "IVA";
                    break;
                case "003":
                    rw["impuesto"] = "IEPS";
                    break;
            }
            rw["IdComprobante"] = Num_doc;
            rw["tipoFactor"] = traslado.TipoFactor.ToString();
            // Same "EXENTO" rule as the 3.3 version: an exact match forces the rate to 0; any
            // other factor parses the rate through its string form.
            rw["tasa"] = traslado.TipoFactor.ToString() == "EXENTO" ? 0 : float.Parse(traslado.TasaOCuota.ToString());
            rw["importe"] = float.Parse(traslado.Importe.ToString());

            return rw;
        }

        /// <summary>
        /// Same withholding row as the 3.3 version: the tax name from the code mapping, the
        /// document id and the amount parsed as float.
        /// </summary>
        public DataRow FillRowRetencionFrom40(DataRow rw, CFDlibSerializer.Entities.Cfd40.ComprobanteImpuestosRetencion retencion, int Num_doc)
        {
            switch (retencion.Impuesto)
            {
                case "001":
                    rw["impuesto"] = "ISR";
                    break;
                case "002":
                    rw["impuesto"] = "IVA";
                    break;
                case "003":
                    rw["impuesto"] = "IEPS";
                    break;
            }
            rw["IdComprobante"] = Num_doc;
            rw["importe"] = float.Parse(retencion.Importe.ToString());

            return rw;
        }

        /// <summary>
        /// 3.2 receivers also carry an address. The null-conditional reads give null for every
        /// address column when the receiver has no Domicilio.
        /// </summary>
        public DataRow FillRowClientFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.Comprobante comprobante)
        {
            rw["RFC"] = comprobante.Receptor.rfc;
            rw["RazonSocial"] = comprobante.Receptor.nombre;
            rw["NombreComercial"] = comprobante.Receptor.nombre;

            //Domicilio
            rw["Calle"] = comprobante.Receptor.Domicilio?.calle;
            rw["CodigoPostal"] = comprobante.Receptor.Domicilio?.codigoPostal;
            rw["Colonia"] = comprobante.Receptor.Domicilio?.colonia;
            rw["Estado"] = comprobante.Receptor.Domicilio?.estado;
            rw["Localidad"] = comprobante.Receptor.Domicilio?.localidad;
            rw["Municipio"] = comprobante.Receptor.Domicilio?.municipio;
            rw["NoExterior"] = comprobante.Receptor.Domicilio?.noExterior;
            rw["NoInterior"] = comprobante.Receptor.Domicilio?.noInterior;
            rw["Pais"] = comprobante.Receptor.Domicilio?.pais;
            rw["Referencia"] = comprobante.Receptor.Domicilio?.referencia;

            return rw;
        }

        /// <summary>
        /// Address fields come from the emitter's DomicilioFiscal. A missing node gives null for
        /// each of them.
        /// </summary>
        public DataRow FillRowSupplierFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.Comprobante comprobante)
        {
            rw["RFC"] = comprobante.Emisor.rfc;
            rw["RazonSocial"] = comprobante.Emisor.nombre;
            rw["NombreComercial"] = comprobante.Emisor.nombre;

            //Domicilio Fiscal
            rw["Calle"] = comprobante.Emisor.DomicilioFiscal?.calle;
            rw["CodigoPostal"] = comprobante.Emisor.DomicilioFiscal?.codigoPostal;
            rw["Colonia"] = comprobante.Emisor.DomicilioFiscal?.colonia;
            rw["Estado"] = comprobante.Emisor.DomicilioFiscal?.estado;
            rw["Localidad"] = comprobante.Emisor.DomicilioFiscal?.localidad;
            rw["Municipio"] = comprobante.Emisor.DomicilioFiscal?.municipio;
            rw["NoExterior"] = comprobante.Emisor.DomicilioFiscal?.noExterior;
            rw["NoInterior"] = comprobante.Emisor.DomicilioFiscal?.noInterior;
            rw["Pais"] = comprobante.Emisor.DomicilioFiscal?.pais;
            rw["Referencia"] = comprobante.Emisor.DomicilioFiscal?.referencia;

            return rw;
        }

        /// <summary>
        /// Same field mapping as FillRowEmployeeFrom33, reading the 3.2 lower-case receiver,
        /// emitter and metodoDePago members.
        /// </summary>
        public DataRow FillRowEmployeeFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.Comprobante comprobante)
        {
            CLS_ReciboBAL reciboCFDIBAL = new CLS_ReciboBAL();

            // The payroll receiver data comes from the complement elements, not from the 3.2
            // receiver node.
            CFDLib.Entities.Complementos.Nomina12.NominaEntity nominaE = reciboCFDIBAL.CreateReceptorNominaObject(comprobante.Complemento.Any);

            rw["RFC"] = comprobante.Receptor.rfc;
            rw["Nombre"] = comprobante.Receptor.nombre;
            rw["NumEmpleado"] = nominaE.Receptor.NumEmpleado;
            rw["Curp"] = nominaE.Receptor.Curp;
            rw["Departamento"] = nominaE.Receptor.Departamento;
            rw["Puesto"] = nominaE.Receptor.Puesto;
            rw["Antiguedad"] = nominaE.Receptor.Antigüedad;
            rw["NumSeguridadSocial"] = nominaE.Receptor.NumSeguridadSocial;
            rw["RiesgoPuesto"] = nominaE.Receptor.RiesgoPuesto;
            rw["TipoRegimen"] = nominaE.Receptor.TipoRegimen;
            rw["TipoJornada"] = nominaE.Receptor.TipoJornada;
            rw["TipoContrato"] = nominaE.Receptor.TipoContrato;
            rw["Sindicalizado"] = nominaE.Receptor.Sindicalizado;
            rw["FechaInicioRelLaboral"] = ValidDate(nominaE.Receptor.FechaInicioRelLaboral);
            rw["PeriodicidadPago"] = nominaE.Receptor.PeriodicidadPago;
            rw["SalarioBaseCotApor"] = nominaE.Receptor.SalarioBaseCotApor;
            rw["SalarioDiarioIntegrado"] = nominaE.Receptor.SalarioDiarioIntegrado;
            rw["CuentaBancaria"] = nominaE.Receptor.CuentaBancaria;
            rw["Banco"] = nominaE.Receptor.Banco;
            rw["ClaveEntFed"] = nominaE.Receptor.ClaveEntFed;
            rw["RFCEmpresa"] = comprobante.Emisor.rfc;
            rw["RazonSocial"] = comprobante.Emisor.nombre;
            rw["MetodoDePago"] = comprobante.metodoDePago;
            rw["EstatusMigracionEspirit"] = 0;

            return rw;
        }

        /// <summary>
        /// Unlike the 3.3 and 4.0 product rows, the identifier is neither trimmed nor lower-cased;
        /// only a blank one becomes "Sin clasificar".
        /// </summary>
        public DataRow FillRowProductFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.ComprobanteConcepto concepto)
        {
            rw["Clave"] = !string.IsNullOrWhiteSpace(concepto.noIdentificacion) ? concepto.noIdentificacion : "Sin clasificar";
            rw["Descripcion"] = concepto.descripcion;
            rw["Medida"] = concepto.unidad;
            rw["ValorUnitario"] = concepto.valorUnitario;
            return rw;
        }

        public DataRow FillRowProductSupplierFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.ComprobanteConcepto concepto, CFDlibSerializer.Entities.Cfd32.Comprobante comprobante)
        {
            rw["Clave"] = !string.IsNullOrWhiteSpace(concepto.noIdentificacion) ? concepto.noIdentificacion : "Sin clasificar";
            rw["Descripcion"] = concepto.descripcion;
            rw["Medida"] = concepto.unidad;
            rw["ValorUnitario"] = concepto.valorUnitario;
            rw["RFCProveedor"] = comprobante.Emisor.rfc;
            rw["RazonSocialProveedor"] = comprobante.Emisor.nombre;
            return rw;
        }

        /// <summary>
        /// 3.2 transfers store the tax name text as written, with no code mapping and no
        /// tipoFactor. The rate and amount are parsed as float through their string form.
        /// </summary>
        public DataRow FillRowTrasladoFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.ComprobanteImpuestosTraslado traslado, int Num_doc)
        {
            rw["IdComprobante"] = Num_doc;
            rw["impuesto"] = traslado.impuesto;
            rw["tasa"] = float.Parse(traslado.tasa.ToString());
            rw["importe"] = float.Parse(traslado.importe.ToString());

            return rw;
        }

        /// <summary>
        /// 3.2 withholdings store the tax text as written, the document id and the amount.
        /// </summary>
        public DataRow FillRowRetencionFrom32(DataRow rw, CFDlibSerializer.Entities.Cfd32.ComprobanteImpuestosRetencion retencion, int Num_doc)
        {
            rw["IdComprobante"] = Num_doc;
            rw["impuesto"] = retencion.impuesto;
            rw["importe"] = float.Parse(retencion.importe.ToString());

            return rw;
        }

        /// <summary>
        /// Same conditional update as the other versions, using the 3.2 formaDePago and
        /// metodoDePago attributes.
        /// </summary>
        public void FillDtgmaestrasat32(CFDlibSerializer.Entities.Cfd32.Comprobante comprobante32, int Num_Doc)
        {
            DataTable dtResult = SqlHelper.ExecuteDatatable(string.Format(@"SELECT C.NUM_DOC FROM DBENC{0} C WHERE C.NUM_DOC>0 AND C.IDGMAESTRASAT={1};",
                            this.Concept_CVE_BLOQ, Num_Doc), LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
            if (dtResult != null && dtResult.Rows.Count > 0 && dtResult.Rows[0][0] != DBNull.Value
            && !string.IsNullOrWhiteSpace(dtResult.Rows[0][0].ToString()))
            {
                string strSQL = string.Empty;
                strSQL += string.Format(@"update gmaestrasat  set FormaDePagoSAT = '{0}', MetodoDePagoSAT = '{1}' where num_doc = {2}",
                    SqlText(comprobante32.formaDePago), SqlText(comprobante32.metodoDePago), Num_Doc);

                SqlHelper.ExecuteNonQuery(strSQL, LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK, 900);
            }
        }

        /// <summary>
        /// Registers a book once, when its buffer is first created. Book is the primary key of
        /// dtBooks, so adding the same name again would violate it. Fields stays empty until
        /// CreateBookTemp fills it.
        /// </summary>
        private void AddBookToImport(string BookName, string[] fieldsKey, bool overwrite)
        {
            InicializeDtBooks();
            // The name is "#", the book and the year, month, day, hour, minute and second without
            // padding. Month 1, day 12 and month 11, day 2 both give "112". The "#" prefix makes
            // it a SQL Server local temp table.
            string TableNameTemp = string.Format("#{0}{1}{2}{3}{4}{5}{6}", BookName, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            DataRow drBook = dtBooks.NewRow();
            drBook["Book"] = BookName;
            drBook["TableTemp"] = TableNameTemp;
            drBook["FieldsKey"] = String.Join(",", fieldsKey);
            drBook["Overwrite"] = overwrite;
            dtBooks.Rows.Add(drBook);
        }

        /// <summary>
        /// Creates the temp table from the buffer's columns that also exist in the book template.
        /// Field types map as follows: CLAVE, TEXTO and ARCHIVO become nvarchar of the field
        /// length, with MAX above 4000; NUMERO becomes float; FECHA becomes datetime; SINO becomes
        /// bit. The field names are then stored in the book's dtBooks row for the stored procedure.
        /// </summary>
        private void CreateBookTemp(string BookName, string TableNameTemp, ref SqlConnection connection)
        {
            List<string> colsCreateTable = new List<string>();
            List<string> Fields = new List<string>();
            LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book bookBAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book();
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template templateBook = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template(bookBAL.GetBook(BookName).TemplateId);

            if (templateBook == null)
            {
                return;
            }

            // The columns come from the buffer table, so they are the book's header columns minus
            // colsDefault.
            foreach (DataColumn dwField in GetColsTableTempByBookName(BookName))
            {
                if (templateBook.Fields.Contains(dwField.ColumnName))
                {
                    LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields tempField = templateBook.Fields.GetField(dwField.ColumnName, 'E');
                    if (tempField != null)
                    {
                        Fields.Add(tempField.FieldName);

                        switch (tempField.FieldType.ToUpper())
                        {
                            case "CLAVE":
                            case "TEXTO":
                            case "ARCHIVO":
                                // A length of 150 gives nvarchar(150), and 5000 gives
                                // nvarchar(MAX).
                                colsCreateTable.Add(string.Format("{0} nvarchar({1})", tempField.FieldName, (tempField.Length <= 4000 ? tempField.Length.ToString() : "MAX")));
                                break;
                            case "NUMERO":
                                colsCreateTable.Add(string.Format("{0} float", tempField.FieldName));
                                break;
                            case "FECHA":
                                colsCreateTable.Add(string.Format("{0} datetime", tempField.FieldName));
                                break;
                            case "SINO":
                                colsCreateTable.Add(string.Format("{0} bit", tempField.FieldName));
                                break;
                        }
                    }
                }
            }

            // Runs on the connection ImportData passes in, the only session that can see this temp
            // table afterward.
            SqlHelper.ExecuteNonQuery(string.Format(@"CREATE TABLE [dbo].[{0}] ({1});", TableNameTemp, String.Join(",", colsCreateTable)), connection);
            // Find uses the Book primary key set in InicializeDtBooks.
            dtBooks.Rows.Find(BookName).BeginEdit();
            dtBooks.Rows.Find(BookName)["Fields"] = String.Join(",", Fields);
            dtBooks.Rows.Find(BookName).EndEdit();
        }

        /// <summary>
        /// Returns the rows to insert for a book. Catalog books go through GetReadyData to keep one
        /// row per key, and that call also replaces the buffer with the reduced table. Tax books
        /// are returned with every row. An unknown name returns null.
        /// </summary>
        private DataTable GetDataTempByBookName(string BookName)
        {
            switch (BookName)
            {
                case "eClient":
                    return GetReadyData(ref dtClient, new string[] { "RFC" });
                case "eSupplier":
                    return GetReadyData(ref dtSupplier, new string[] { "RFC" });
                case "eEmployee":
                    return GetReadyData(ref dtEmployee, new string[] { "NumEmpleado" });
                case "eProduct":
                    return GetReadyData(ref dtProduct, new string[] { "Clave" });
                case "eProductSupplier":
                    return GetReadyData(ref dtSupplierProduct, new string[] { "Clave", "RFCProveedor" });
                case "eProductTrabajador":
                    return GetReadyData(ref dtEmployeeConcept, new string[] { "Clave", "CodigoProducto" });
                case "Aud_ImpuestosTraslados":
                    return dtTaxesTras;
                case "Aud_ImpuestosRetenciones":
                    return dtTaxesRet;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps one row per distinct key. ToTable(true, keys) lists the distinct key values, and
        /// for each one the first row Select returns is copied into a new table with the same
        /// columns. Rows with RFC "A", "B", "A" give two rows. The reduced table also replaces the
        /// caller's field through the ref parameter.
        /// </summary>
        private DataTable GetReadyData(ref DataTable dt, string[] colsName)
        {
            DataTable tableResult = dt.DefaultView.ToTable(true, colsName);
            DataTable tableDataResult = new DataTable();

            foreach (DataColumn item in dt.Columns)
            {
                tableDataResult.Columns.Add(new DataColumn(item.ColumnName, item.DataType));
            }

            foreach (DataRow dw in tableResult.Rows)
            {
                List<string> colsFilter = new List<string>();

                for (int i = 0; i < colsName.Length; i++)
                {
                    // Builds an equality filter per key column, doubling single quotes so a value
                    // such as a'b filters as 'a''b'. Columns are combined with AND.
                    colsFilter.Add(string.Format("{0}='{1}'", colsName[i], dw[i].ToString().Replace("'", "''")));
                }

                tableDataResult.ImportRow(dt.Select(string.Join(" AND ", colsFilter))[0]);
            }

            dt = tableDataResult;
            return dt;
        }

        /// <summary>
        /// Gives the buffer's columns for a book name, the set CreateBookTemp matches against the
        /// template. An unknown name returns null.
        /// </summary>
        private DataColumnCollection GetColsTableTempByBookName(string BookName)
        {
            switch (BookName)
            {
                case "eClient":
                    return dtClient.Columns;
                case "eSupplier":
                    return dtSupplier.Columns;
                case "eEmployee":
                    return dtEmployee.Columns;
                case "eProduct":
                    return dtProduct.Columns;
                case "eProductSupplier":
                    return dtSupplierProduct.Columns;
                case "eProductTrabajador":
                    return dtEmployeeConcept.Columns;
                case "Aud_ImpuestosTraslados":
                    return dtTaxesTras.Columns;
                case "Aud_ImpuestosRetenciones":
                    return dtTaxesRet.Columns;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the registry schema only when dtBooks is null, so calling it again keeps the
        /// books already registered.
        /// </summary>
        private void InicializeDtBooks()
        {
            if (dtBooks == null)
            {
                dtBooks = new DataTable();
                dtBooks.Columns.Add(new DataColumn { ColumnName = "Book", DataType = typeof(string) });
                dtBooks.Columns.Add(new DataColumn { ColumnName = "TableTemp", DataType = typeof(string) });
                dtBooks.Columns.Add(new DataColumn { ColumnName = "Fields", DataType = typeof(string) });
                dtBooks.Columns.Add(new DataColumn { ColumnName = "FieldsKey", DataType = typeof(string) });
                dtBooks.Columns.Add(new DataColumn { ColumnName = "Overwrite", DataType = typeof(bool) });
                dtBooks.PrimaryKey = new DataColumn[] { dtBooks.Columns[0] };
            }
        }


        /// <summary>
        /// Creates a table with the given column definitions on the passed connection. Any failure
        /// is rethrown with a "CreateTableTemp:" prefix.
        /// </summary>
        public void CreateTableTemp(string tableName, string[] columns, ref SqlConnection ConnectionString)

        {
            try
            {
                SqlHelper.ExecuteNonQuery(string.Format(@"CREATE TABLE [dbo].[{0}] ({1});", tableName, String.Join(",", columns)), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CreateTableTemp: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Inserts into the table named by dt.TableName. Exceptions thrown by InsertTable are
        /// rethrown with an "InsertDataTable:" prefix.
        /// </summary>
        public void InsertDataTable(DataTable dt, ref SqlConnection Connection)
        {
            try
            {
                CLS_SATProcess_DAL.InsertTable(dt, dt.TableName, ref Connection);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertDataTable: {0}", ex.Message));
            }
        }      

        /// <summary>
        /// Only DateTime.MinValue and DateTime.MaxValue satisfy these comparisons, so a
        /// default-initialized date becomes the current local time and every other date is kept.
        /// </summary>
        public DateTime ValidDate(DateTime date)
        {
            if (date <= DateTime.MinValue || date >= DateTime.MaxValue)
            {
                return DateTime.Now;
            }
            else
            {
                return date;
            }
        }

        /// <summary>
        /// Null becomes an empty string, and each single quote is doubled so the value can sit
        /// inside a quoted SQL literal: a'b becomes a''b.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma-separated UUID list into quoted SQL literals. Spaces and surrounding
        /// single quotes are trimmed from each token and empty tokens are skipped, so " 'A', B ,,"
        /// gives "'A','B'". With no tokens left it returns NULL, and the IN clause then matches
        /// nothing.
        /// </summary>
        private static string UUIDListToSql(string UUIDs)
        {
            List<string> values = new List<string>();
            foreach (string token in UUIDs.Split(','))
            {
                string uuid = token.Trim().Trim('\'').Trim();
                if (uuid.Length > 0)
                {
                    values.Add(string.Format("'{0}'", SqlText(uuid)));
                }
            }
            return values.Count > 0 ? string.Join(",", values) : "NULL";
        }
    }
}
