/*
 * Scans stored invoice XML one day at a time over a date range, extracts the Divisas node of each
 * document and bulk-inserts one summary row per document, reporting progress through a background
 * callback. LoadData reads pages from the data layer and hands each XML string to addDivisa.
 * addDivisa passes the text through IsValid, which strips the addenda and unneeded complement
 * nodes, then reparses it; LoadDivisas appends a row to the shared data DataSet, and Insert
 * flushes that DataSet after every page. GetBookStructure and GetTemplateFields describe the same
 * four header columns as a book template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

using System.Xml;
using System.IO;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Divisas;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Divisas;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Divisas
{
    /// <summary>
    /// The instance keeps state between calls (data and DataSetCounter), so two LoadData runs on
    /// one instance would share the staged rows and the counter.
    /// </summary>
    public class CLS_Divisas_BAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos.CLS_Divisas_BAL
    {
        #region Atributos

        /// <summary>
        /// Data-layer object behind Save, Insert and the page reads in LoadData.
        /// </summary>
        CLS_Divisas_DAL DivisasDAL;
        /// <summary>
        /// Staging DataSet built from the generic schema; LoadDivisas appends to its Divisas table
        /// and LoadData clears it after each page is inserted, so it holds at most one page's worth
        /// of rows.
        /// </summary>
        DataSet data;

        public const string TemplateVersion = "1.0.0.0";
        /// <summary>
        /// Serves as the table name looked up in the parsed XML and in data, as the book name, and
        /// as one of the complement names RemoveComplementosNode keeps.
        /// </summary>
        public const string BookName = "Divisas";

        /// <summary>
        /// Suffix source for the two renaming handlers; it is never reset and is shared by the
        /// validation parse and the load parse, so suffixes keep rising across parses and
        /// documents: the first renamed table gets 0, the next 1, and so on.
        /// </summary>
        int DataSetCounter = 0;

        /// <summary>
        /// Forwards to this instance's data layer; LoadData's bulk inserts go through a separate
        /// instance, so a value assigned here does not reach them.
        /// </summary>
        public string ConnectionString
        {
            get { return DivisasDAL.ConnectionString; }
            set { DivisasDAL.ConnectionString = value; }
        }
        #endregion

        #region Constructors
        public CLS_Divisas_BAL()
        {
            DivisasDAL = new CLS_Divisas_DAL();

            // StructureGenericDataset must supply a Divisas table with every column LoadDivisas
            // writes, or LoadDivisas fails on its first row.
            data = CLS_SchemaTables.StructureGenericDataset();
        }

        #endregion

        #region methods
        //BD
        public int Save(CLS_Divisas_Info Divisas_Info)
        {
            try
            {
                // A null argument returns 0 without touching the database.
                if (Divisas_Info != null)
                {
                    // A positive Id means an existing record to update; zero or negative inserts,
                    // and the data layer's result is returned either way.
                    if (Divisas_Info.Id > 0)
                        return DivisasDAL.Update(Divisas_Info);
                    else
                        return DivisasDAL.Insert(Divisas_Info);
                }
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
            return 0;
        }
        public void Insert(DataTable dtdivisas)
        {
            try
            {
                // Null or empty tables are skipped, so callers can pass the staging table without
                // checking it first.
                if (dtdivisas != null)
                {
                    if (dtdivisas.Rows.Count > 0)
                    {
                        DivisasDAL.InsertBulk(dtdivisas);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs the whole import on a thread-pool task; errors do not fault the returned task but
        /// end the run and are reported as a MessageShowError event, leaving later days unprocessed
        /// and the current page's staged rows in data without being inserted.
        /// </summary>
        public Task LoadData(CLS_BackgroundCallBack CallBack, DateTime FechaInicial, DateTime FechaFinal)
        {
            return Task.Run(() =>
            {
                try
                {

                    string fecha;
                    // Both ends are inclusive and each step keeps the start's time of day: a start
                    // later than the end processes nothing, and with a 10:00 start and a 09:00 end
                    // the final calendar day is not reached.
                    for (DateTime dt = FechaInicial; dt <= FechaFinal; dt = dt.AddDays(1))
                    {
                        // Per-day state: ver keeps the paging loop running, page starts at 1 and
                        // contador counts the day's rows for progress messages.
                        bool ver = true;
                        int page = 1;
                        int contador = 0;

                        SetMessageToSplash(CallBack, "Procesando Fecha... " + dt.ToString("yyyy - MM - dd"));
                        // The loop below and the block after it share dt_xml, so whichever page
                        // ends the loop is still held here afterwards.
                        DataTable dt_xml = DivisasDAL.GetXML(dt, page);
                        while (ver)
                        {
                            // Only a page of exactly 8000 rows is processed inside the loop and
                            // followed by a read of the next page; a shorter or empty page ends
                            // the loop. If pages come back with 8000, 8000 and 1500 rows, the
                            // first two are handled here and the 1500 after the loop.
                            if (dt_xml != null && dt_xml.Rows.Count > 0 && dt_xml.Rows.Count == 8000)
                            {

                                // NUM_DOC is read as decimal here but later converted through its
                                // text with Convert.ToInt32, so it has to hold whole numbers that
                                // print without a fraction and fit in an int.
                                List<string> IdXc = (dt_xml.AsEnumerable().Select(row => row.Field<decimal>("NUM_DOC").ToString())).ToList();
                                DivisasDAL.ExistUUID(IdXc);

                                int Documento = 0;
                                // contador grows by each page's size while Documento restarts per
                                // page, so on the second full page the messages run from 1/16000
                                // to 8000/16000.
                                contador += dt_xml.Rows.Count;
                                foreach (DataRow row in dt_xml.Rows)
                                {
                                    Documento++;
                                    SetMessageToSplash(CallBack, string.Format("Procesando...{0}/{1}", Documento, contador));

                                    string xmlCfdi = row["XMLSAT"].ToString();

                                    // Rows with empty XML are skipped without a message; an
                                    // exception from addDivisa is not caught per row and stops the
                                    // whole run.
                                    if (!string.IsNullOrEmpty(xmlCfdi))
                                    {
                                        addDivisa(xmlCfdi, Convert.ToInt32(row["NUM_DOC"].ToString()));
                                    }
                                }
                                // Flush after each page: staged rows go to the database through a
                                // fresh instance, then data is cleared so the next page does not
                                // insert them again.
                                DataTable dtinsertas = data.Tables[CLS_Divisas_BAL.BookName];

                                if (dtinsertas != null)
                                {
                                    if (dtinsertas.Rows.Count > 0)
                                    {
                                        var dalcomp = new CLS_Divisas_BAL();
                                        dalcomp.Insert(dtinsertas);
                                        this.data.Clear();
                                        dtinsertas.Clear();
                                    }
                                }

                                dt_xml.Clear();

                                page++;
                                dt_xml = DivisasDAL.GetXML(dt, page);

                            }
                            else
                            {
                                ver = false;
                            }
                        }

                        // Handles the short page that ended the loop, or a first page under 8000
                        // rows; the steps mirror the loop body but no further page is read.
                        if (dt_xml != null && dt_xml.Rows.Count > 0)
                        {
                            List<string> IdXc = (dt_xml.AsEnumerable().Select(row => row.Field<decimal>("NUM_DOC").ToString())).ToList();
                            DivisasDAL.ExistUUID(IdXc);

                            int Documento = 0;
                            contador += dt_xml.Rows.Count;
                            foreach (DataRow row in dt_xml.Rows)
                            {
                                Documento++;
                                SetMessageToSplash(CallBack, string.Format("Procesando...{0}/{1}", Documento, contador));

                                string xmlCfdi = row["XMLSAT"].ToString();

                                if (!string.IsNullOrEmpty(xmlCfdi))
                                {
                                    addDivisa(xmlCfdi, Convert.ToInt32(row["NUM_DOC"].ToString()));
                                }
                            }
                            DataTable dtinsertas = data.Tables[CLS_Divisas_BAL.BookName];

                            if (dtinsertas != null)
                            {
                                if (dtinsertas.Rows.Count > 0)
                                {
                                    var dalcomp = new CLS_Divisas_BAL();
                                    dalcomp.Insert(dtinsertas);
                                    this.data.Clear();
                                    dtinsertas.Clear();
                                }
                            }

                            dt_xml.Clear();

                        }

                      


                    }

                    // Sent after the last day, and also when the range contained no days.
                    SetMessageToSplash(CallBack, "Proceso Finalizado");




                }
                catch (Exception ex)
                {
                    // The message collects the prefix of every method the error passed through,
                    // for example LoadData: addDivisa: IsValid: RemoveComplementosNode: followed
                    // by the XML parser's text.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "MessageShowError",
                        MssgGral = "LoadData: " + ex.Message
                    }); ;
                }

            });


        }

        /// <summary>
        /// Passes XmlContent by ref to IsValid, which rewrites it, so the parse below reads the
        /// pruned text; documents without a Divisas table are skipped silently, and the rest stage
        /// one row keyed by id.
        /// </summary>
        private void addDivisa(string XmlContent, int id)
        {
            try
            {
                // IsValid never returns false; its failures arrive as exceptions and are wrapped
                // again below.
                if (!IsValid(ref XmlContent))
                    throw new Exception("El XML no es válido.");

                DataSet dataSetXml = new DataSet();
                // Same handlers as in IsValid, which add DataSetCounter suffixes to certain tables
                // and relations as ReadXml creates them.
                dataSetXml.Tables.CollectionChanging += new System.ComponentModel.CollectionChangeEventHandler(Tables_CollectionChanging);
                dataSetXml.Relations.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(Relations_CollectionChanged);

                dataSetXml.ReadXml(new System.IO.StringReader(XmlContent));
          
                //Objetos diarios/complementos

                if (dataSetXml.Tables.Contains(CLS_Divisas_BAL.BookName))
                {
                    LoadDivisas(dataSetXml,id);
                }
                else
                {
                    return;
                }

                //Objeto historicos
                CLS_Divisas_Info DivisasHist = new CLS_Divisas_Info();

            }


            catch (Exception ex)
            {

                throw new Exception("addDivisa: " + ex.Message);
            }


        }
        /// <summary>
        /// Builds the row only from the first rows of the parsed Divisas and TimbreFiscalDigital
        /// tables, so further Divisas rows in the same document are ignored; a document without
        /// TimbreFiscalDigital fails here and ends LoadData.
        /// </summary>
        private void LoadDivisas(DataSet dataSetXml,int IdMaestra)
        {
            try
            {
                if (dataSetXml.Tables.Contains(CLS_Divisas_BAL.BookName))
                {
                    int renglon = dataSetXml.Tables[CLS_Divisas_BAL.BookName].Rows.Count;

               
                    // The row is created from data's table, not the parsed one, so it carries the
                    // staging schema's columns.
                    DataRow rowcfdcomplementoDT = data.Tables[CLS_Divisas_BAL.BookName].NewRow();


                    // Header columns get fixed values; NUM_DOC is always 1, and the link to the
                    // source document is carried in IdgMaestrasat.
                    rowcfdcomplementoDT["CVE_ENC"] = 1;
                    rowcfdcomplementoDT["CVE_BLOQ"] = DBNull.Value;
                    rowcfdcomplementoDT["NUM_DOC"] = 1;
                    rowcfdcomplementoDT["FHA_ALTA"] = DateTime.Now;
                    rowcfdcomplementoDT["FHA_CAMBIO"] = DBNull.Value;
                    // Taken from the globally logged-in user at the time the row is built.
                    rowcfdcomplementoDT["USUARIO"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                    rowcfdcomplementoDT["ULTIMOUSR"] = DBNull.Value;
                    rowcfdcomplementoDT["ACTUALIZADO"] = DBNull.Value;
                    rowcfdcomplementoDT["NUMDOCPADRE"] = 0;
                    rowcfdcomplementoDT["BLQPADRE"] = 0;
                    rowcfdcomplementoDT["CONT_ENC"] = 1;
                    rowcfdcomplementoDT["IdgMaestrasat"] = IdMaestra;
                    // TimbreFiscalDigital is still present because RemoveComplementosNode keeps
                    // it; ReadXml turns the Divisas element's version and tipoOperacion attributes
                    // into columns of the same name.
                    rowcfdcomplementoDT["UUIDSAT"] = dataSetXml.Tables["TimbreFiscalDigital"].Rows[0]["UUID"].ToString();
                    rowcfdcomplementoDT["Version"] = dataSetXml.Tables[CLS_Divisas_BAL.BookName].Rows[0]["version"].ToString();
                    rowcfdcomplementoDT["TipodeOperacion"] = dataSetXml.Tables[CLS_Divisas_BAL.BookName].Rows[0]["tipoOperacion"].ToString();

                    // NewRow only creates a detached row; adding it to its own table stages it for
                    // the next flush.
                    rowcfdcomplementoDT.Table.Rows.Add(rowcfdcomplementoDT);

                }
            }
            catch (Exception ex)
            {

                throw new Exception("LoadDivisas: " + ex.Message);
            }

        }

        /// <summary>
        /// Wraps a progress text in a response tagged SetMessageToSplash and fires it on the
        /// callback; a null callback throws.
        /// </summary>
        private void SetMessageToSplash(CLS_BackgroundCallBack Callback, string Mensaje)
        {
            Callback.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "SetMessageToSplash",
                MssgGral = Mensaje
            });

        }
        /// <summary>
        /// Each step works on the previous one's output: text fixes first, then addenda removal,
        /// then complement pruning, and a final parse checks the result. Every failure surfaces as
        /// an exception prefixed IsValid: .
        /// </summary>
        private bool IsValid(ref string XmlContent)
        {
            try
            {
                //Replace obligatorio
                XmlContent = XmlContent.Replace("Ã¼", "ü").Replace("Ãœ", "Ü");

                // Replace makes a single pass, so a run of four spaces ends up as two, not one.
                XmlContent = XmlContent.Replace("  ", " ");
                int OffSet = 0;
                // OffSet lands one character into the attribute value, and spaces go in at 3, 7
                // and 13 characters after the value start of the growing string, so a value
                // 123456789012345 becomes 123 456 78901 2345. The next search starts from OffSet,
                // so each occurrence is handled once.
                while (XmlContent.IndexOf("NumeroPedimento=\"", OffSet) != -1)
                {
                    OffSet = XmlContent.IndexOf("NumeroPedimento=\"", OffSet) + 18;
                    XmlContent = XmlContent.Insert(OffSet + 2, " ");
                    XmlContent = XmlContent.Insert(OffSet + 6, " ");
                    XmlContent = XmlContent.Insert(OffSet + 12, " ");
                }
                //Metodo para Eliminar la adenda
                RemoveAddendaNode(ref XmlContent);
                // If the pruning meets a nomina node it leaves the text untouched.
                RemoveComplementosNode(ref XmlContent);


                System.IO.StringReader reader = new System.IO.StringReader(XmlContent);
                DataSet dataSetXml = new DataSet();
                dataSetXml.Tables.CollectionChanging += new System.ComponentModel.CollectionChangeEventHandler(Tables_CollectionChanging);
                dataSetXml.Relations.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(Relations_CollectionChanged);
                dataSetXml.ReadXml(reader);

                // Rejects only a document that has a Receptor table but no Emisor table; a
                // document with neither passes.
                if (!dataSetXml.Tables.Contains("Emisor") && dataSetXml.Tables.Contains("Receptor"))
                {
                    throw new Exception("Este documento no es valido.");
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("IsValid: " + ex.Message);
            }


        }
        /// <summary>
        /// Elimina la adenda del cfdi
        /// </summary>
        /// <param name="xmlContent">Contenido del xml</param>
        private static void RemoveAddendaNode(ref string xmlContent)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(xmlContent))
                    throw new Exception("El comprobante no tiene Contenido.");

                // GetAddendaNode parses its own copy with Antigüedad replaced by Antiguedad, so
                // that replacement reaches xmlContent only when an addenda is actually removed.
                XmlNode xmlNode = GetAddendaNode(xmlContent);

                if (xmlNode != null)
                {
                    XmlNode cfdiNode = xmlNode.ParentNode;
                    XmlDocument xmlDocument = cfdiNode.OwnerDocument;

                    cfdiNode.RemoveChild(xmlNode);

                    StringWriter stringWriter = new StringWriter();
                    XmlWriter xmlTextWriter = new XmlTextWriter(stringWriter);
                    xmlDocument.WriteTo(xmlTextWriter);

                    // xmlContent is replaced only in this branch; without an addenda it comes back
                    // exactly as given.
                    xmlContent = stringWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("RemoveAddendaNode: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the first direct child of the root whose name contains Addenda and that has
        /// children; an empty Addenda element is passed over, and a root with no children at all is
        /// rejected.
        /// </summary>
        private static XmlNode GetAddendaNode(string XmlContent)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(XmlContent))
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta función.");


                //Se reemplaza la tilde, para que no haya error al cargar el xml
                XmlContent = XmlContent.Replace("Antigüedad", "Antiguedad");

                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.LoadXml(XmlContent);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error al cargar el XML: " + ex.Message);
                }

                if (xmlDocument != null && xmlDocument.DocumentElement != null)
                {
                    XmlNode parentNode = xmlDocument.DocumentElement;
                    if (parentNode != null && parentNode.ChildNodes != null && parentNode.ChildNodes.Count > 0)
                    {
                        foreach (XmlNode node in parentNode.ChildNodes)
                        {
                            if (node.Name.Contains("Addenda"))
                            {
                                if (node.HasChildNodes)
                                {
                                    return node;
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("El XML no es válido.");
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("GetAddendaNode: " + ex.Message);
            }
        }
        private static Boolean RemoveComplementosNode(ref string xmlContent)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(xmlContent))
                    throw new Exception("No recibí todos los parámetros para ejecutar esta función.");

                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(xmlContent);

                XmlElement root = xDoc.DocumentElement;
                if (root == null)
                    throw new Exception("El XML no es válido.");

                foreach (XmlNode node in root.ChildNodes)
                {
                    // Unlike the checks on its children, this test is case-sensitive and tied to
                    // the prefix, so only a root child whose name contains cfdi:Complemento
                    // exactly is pruned.
                    if (node.Name.ToString().Contains("cfdi:Complemento"))
                    {
                        if (node.HasChildNodes)
                        {
                            List<XmlNode> nodos = new List<XmlNode>();
                            foreach (XmlNode nodoCompleme in node.ChildNodes)
                            {
                                // Upper-casing both sides makes the test case-insensitive.
                                // Returning here skips the serialization below, so xmlContent
                                // stays as passed in and any pruning already done on the document
                                // is discarded.
                                if (nodoCompleme.Name.ToString().ToUpper().Contains(("nomina:Nomina").ToUpper()) || nodoCompleme.Name.ToString().ToUpper().Contains(("nomina12:Nomina").ToUpper()))
                                {
                                    return true;
                                }
                                else if (!nodoCompleme.Name.ToString().ToUpper().Contains(("tfd:TimbreFiscalDigital").ToUpper()) && !nodoCompleme.Name.ToString().ToUpper().Contains(("TimbreFiscalDigital").ToUpper())
                                    && !nodoCompleme.Name.ToString().ToUpper().Contains(("pagos10:Pagos").ToUpper()) && !nodoCompleme.Name.ToString().ToUpper().Contains(("Pagos").ToUpper()) && !nodoCompleme.Name.ToString().ToUpper().Contains(("implocal:ImpuestosLocales").ToUpper()) && !nodoCompleme.Name.ToString().ToUpper().Contains(("ImpuestosLocales").ToUpper())
                                     && !nodoCompleme.Name.ToString().ToUpper().Contains(("divisas:Divisas").ToUpper()) && !nodoCompleme.Name.ToString().ToUpper().Contains((BookName.ToUpper())))
                                {
                                    // These are substring tests, so any child whose upper-cased
                                    // name contains TIMBREFISCALDIGITAL, PAGOS, IMPUESTOSLOCALES
                                    // or DIVISAS is kept; a child named pago20:Pagos stays, and
                                    // every other child is removed.
                                    nodos.Add(nodoCompleme);

                                }
                            }

                            // Removal waits until the scan is finished so that the ChildNodes
                            // being enumerated do not change during the loop.
                            nodos.ForEach(x => node.RemoveChild(x));
                        }
                    }

                    if (node.Name.ToString().Contains("cfdi:Conceptos"))
                    {
                        if (node.HasChildNodes)
                        {
                            foreach (XmlNode nodoConcepto in node.ChildNodes)
                            {
                                // Matches names that contain "CFDI:CONCEPTO".
                                if (nodoConcepto.Name.ToString().ToUpper().Contains("cfdi:Concepto".ToUpper()))
                                {
                                    foreach (XmlNode nodoDelConcepto in nodoConcepto.ChildNodes)
                                    {
                                        if (nodoDelConcepto.Name.ToString().ToUpper().Contains("cfdi:ComplementoConcepto".ToUpper()) || nodoDelConcepto.Name.ToString().ToUpper().Contains(("ComplementoConcepto").ToUpper()))
                                        {
                                            nodoConcepto.RemoveChild(nodoDelConcepto);

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Serialized once, after both the complement and the concept passes, from the
                // modified document.
                StringWriter stringWriter = new StringWriter();
                XmlWriter xmlTextWriter = new XmlTextWriter(stringWriter);
                xDoc.WriteTo(xmlTextWriter);
                xmlContent = stringWriter.ToString();
 
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("RemoveComplementosNode: " + ex.Message);
            }

        }
        /// <summary>
        /// Runs as ReadXml adds each table; a table with the terceros prefix gets DataSetCounter
        /// appended to its name, so a table named X becomes X3 when the counter is 3.
        /// </summary>
        private void Tables_CollectionChanging(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            var EventDataSet = (DataTable)e.Element;
            if (EventDataSet.Prefix.Equals("terceros"))
            {

                EventDataSet.TableName = EventDataSet.TableName + DataSetCounter.ToString();
                DataSetCounter++;
            }

        }
        /// <summary>
        /// When a relation whose child table is PorCuentadeTerceros is added, both that table and
        /// the relation get the current counter as a suffix, and the counter moves on.
        /// </summary>
        private void Relations_CollectionChanged(object sender, System.EventArgs e)
        {
            // The handler is declared with EventArgs, so the arguments are cast back to
            // CollectionChangeEventArgs to reach the relation.
            var r = (DataRelation)((System.ComponentModel.CollectionChangeEventArgs)e).Element;
            if (r.ChildTable.TableName.Equals("PorCuentadeTerceros"))
            {
                r.ChildTable.TableName = r.ChildTable.TableName + DataSetCounter.ToString();
                r.RelationName = r.RelationName + DataSetCounter.ToString();
                DataSetCounter++;
            }
        }

        #endregion

        #region Overridden implementations

        /// <summary>
        /// Describes a module book named after BookName with status Busy and a template at
        /// TemplateVersion whose fields come from GetTemplateFields; errors come back prefixed
        /// GetBookStructure: .
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                var BookDescription = new CLS_BookInfo();
                BookDescription.Name = BookName;
                BookDescription.Description = "Almacena las divisas de las Facturas";
                BookDescription.IsForModule = true;
                BookDescription.Status = CLS_BookInfo.eStatus.Busy;

                var Template = new CLS_Template();
                Template.Version = TemplateVersion;
                Template.Description = BookName;
                Template.Fields = this.GetTemplateFields();

                return new CLS_BookStructure(AssemblyName, BookDescription, "Book para almacenar las divisas", Template);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}",ex.Message));
            }
        }
        /// <summary>
        /// Returns the four header (section E) fields that match the columns LoadDivisas fills:
        /// IdgMaestrasat as a number, the rest as text. They stack at X 5 with Y rising by 25 from
        /// 30 to 105, TabIndex rising by 4 and BaseField running from 2 to 5.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            var Template_Field_Collection = new CLS_Template_Field_Collection();
            CLS_Template_Fields Template_Fields = new CLS_Template_Fields();


            #region ********Encabezado********
            Template_Fields = new CLS_Template_Fields();
            Template_Fields.SectionType = Char.Parse("E");
            Template_Fields.FieldType = "NUMERO";
            Template_Fields.FieldName = "IdgMaestrasat";
            Template_Fields.Description = "IdgMaestraSat";
            Template_Fields.Coord_X = 5;
            Template_Fields.Coord_Y = 30;
            Template_Fields.isMandatory = false;
            Template_Fields.BaseField = 2;
            Template_Fields.Width = 112;
            Template_Fields.ActualizaChecka = true;
            Template_Fields.TabIndex = 4;
            Template_Fields.Length = 10;
            Template_Field_Collection.Add(Template_Fields);

            Template_Fields = new CLS_Template_Fields();
            Template_Fields.SectionType = Char.Parse("E");
            Template_Fields.FieldType = "TEXTO";
            Template_Fields.FieldName = "UUIDSAT";
            Template_Fields.Description = "UUID del SAT";
            Template_Fields.Coord_X = 5;
            Template_Fields.Coord_Y = 55;
            Template_Fields.isMandatory = false;
            Template_Fields.BaseField = 3;
            Template_Fields.Width = 112;
            Template_Fields.ActualizaChecka = true;
            Template_Fields.TabIndex = 8;
            // 36 characters fit a UUID in its usual hyphenated text form.
            Template_Fields.Length = 36;
            Template_Field_Collection.Add(Template_Fields);

            Template_Fields = new CLS_Template_Fields();
            Template_Fields.SectionType = Char.Parse("E");
            Template_Fields.FieldType = "TEXTO";
            Template_Fields.FieldName = "TipodeOperacion";
            Template_Fields.Description = "Tipo de Operacion";
            Template_Fields.Coord_X = 5;
            Template_Fields.Coord_Y = 80;
            Template_Fields.isMandatory = false;
            Template_Fields.BaseField = 4;
            Template_Fields.Width = 112;
            Template_Fields.ActualizaChecka = true;
            Template_Fields.TabIndex = 12;
            Template_Fields.Length = 10;
            Template_Field_Collection.Add(Template_Fields);

            Template_Fields = new CLS_Template_Fields();
            Template_Fields.SectionType = Char.Parse("E");
            Template_Fields.FieldType = "TEXTO";
            Template_Fields.FieldName = "Version";
            Template_Fields.Description = "Version";
            Template_Fields.Coord_X = 5;
            Template_Fields.Coord_Y = 105;
            Template_Fields.isMandatory = false;
            Template_Fields.BaseField = 5;
            Template_Fields.Width = 112;
            Template_Fields.ActualizaChecka = true;
            Template_Fields.TabIndex = 16;
            Template_Fields.Length = 10;
            Template_Field_Collection.Add(Template_Fields);
            #endregion


            return Template_Field_Collection;
        }
        #endregion
    }
}
