/*
 * Imports electronic invoice XML files, with optional PDFs, from an external SQL table in batches
 * and shows the result of each file in a read-only grid. A ribbon click reads the optional date
 * range on the UI thread and hands ImportXML to a background callback; ImportXML reports progress
 * only through CallBack.FireEvent step strings, which CallBack_GralCallBack turns into splash,
 * grid and message-box updates. ResultImport is the grid's data source and must exist before any
 * "NEWROW" arrives, so Load and "START" both rebuild it. IsAutomatic changes the flow: Load starts
 * the import by itself, message boxes are suppressed, and the grid keeps a single row.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Data;
using global::System.Drawing;
using global::System.IO;
using global::System.Threading;
using global::System.Windows.Forms;
using DevExpress.XtraBars;
using global::Microsoft.VisualBasic;
using global::Microsoft.VisualBasic.CompilerServices;
using global::LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using global::LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using global::LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using global::LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using global::LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using global::LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using global::LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion;
using global::LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Multiempresa;
using global::LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using global::LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Multiempresa;
using global::LORVAVEX.MINETRA.WinForms;
using global::LORVAVEX.MINETRA.WinForms.Common.Classes;
using global::LORVAVEX.MINETRA.WinForms.eBook;
using global::LORVAVEX.PROCNASA.BackgroundTask;
using global::LORVAVEX.PROCNASA.BusinessLayer;
using global::LORVAVEX.PROCNASA.Controls;
using global::LORVAVEX.PROCNASA.DataAccess;
using static global::LORVAVEX.PROCNASA.GLOBAL;
using global::ImportCore.Import;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;
namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class xGDC450010 : eBookGeneralRibbonForm
    {
        #region "   Atributos   "
        /// <summary>
        /// Runs ImportXML off the UI thread and raises GralCallBack for every step string ImportXML
        /// fires.
        /// </summary>
        private CLS_BackgroundCallBack CallBack;
        private CTRL_LoadingSplash LoadingSplash;
        /// <summary>
        /// Grid data source with the 29 string-typed columns from CreateSourceTable; it is replaced
        /// on every "START", so earlier results vanish when a new import begins.
        /// </summary>
        private DataTable ResultImport;
        /// <summary>
        /// Built from the saved server configuration at the start of each import; every read and
        /// status update on the external table uses it.
        /// </summary>
        private string ExternalConnectionString;
        private CLS_BitacoraMultiempresa_BAL bitacoraExterna;
        /// <summary>
        /// Per-batch copies of the importer's result tables (or empty schemas); they are cleared
        /// after each batch so that UUID lookups never match rows from an earlier batch.
        /// </summary>
        private DataTable dtMaestra;
        private DataTable dtBitacora;
        private DataTable dtResumen;
        private bool _IsAutomatic = false;
        #endregion

        /// <summary>
        /// The Load handler is attached before InitializeComponent; a caller that wants an
        /// unattended run must set IsAutomatic to true after construction and before the form
        /// loads.
        /// </summary>
        public xGDC450010()
        {
            Load += xGDC450010_Load;
            this.IsAutomatic = false;
            InitializeComponent();
        }

        #region "   Eventos del Formulario   "

        #region REGION xGDC450010_Load
        /// <summary>
        /// Creates the callback and splash first, because the automatic click below fires steps
        /// that use both, and builds ResultImport so "NEWROW" always has a table.
        /// </summary>
        private void xGDC450010_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            CallBack = new CLS_BackgroundCallBack();
            CallBack.GralCallBack += CallBack_GralCallBack;
            LoadingSplash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.Texto, DevExpress.Utils.HorzAlignment.Default);
            CreateSourceTable();
            if (this.IsAutomatic)
            {
                // In automatic mode the import starts without user input, with the date fields
                // still empty, so no date filter is applied.
                SearchBarButtonItem.PerformClick();
            }
        }
        #endregion

        #region REGION SearchBarButtonItem_ItemClick
        private void SearchBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                string initDate = string.Empty;
                string finalDate = string.Empty;
                // The date filter is applied only when both dates are set; with one or none, both
                // strings stay empty and ImportXML skips the range clause.
                if (FInicialDateEdit.EditValue != null && FFinalDateEdit.EditValue != null)
                {
                    // Text is parsed with the current culture and rewritten as yyyy-MM-dd so the
                    // SQL literal does not depend on that culture.
                    initDate = DateTime.Parse(FInicialDateEdit.Text).ToString("yyyy-MM-dd");
                    finalDate = DateTime.Parse(FFinalDateEdit.Text).ToString("yyyy-MM-dd");
                }
                // The dates are captured by the lambda here, on the UI thread, so the worker
                // thread never reads the editors.
                CallBack.RunMethod(new Thread(() =>
                {
                    ImportXML(initDate, finalDate);
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show("SearchBarButtonItem_ItemClick: " + ex.Message, "Información", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

            }
        }
        /// <summary>
        /// Reads the count of unprocessed rows once, then repeatedly fetches up to 1000 rows,
        /// writes each XML to the Temp folder and imports the batch. It records per-file results in
        /// the log and the grid, and finally marks each file as imported or failed in the external
        /// table.
        /// </summary>
        private void ImportXML(string finicial, string ffinal)
        {
            try
            {
                CLS_ExternalTable_Info xexTbl = default;
                CLS_ExternalTable_InfoServerConfig oTableConfig;
                System.Collections.Generic.List<CLS_ExternalTable_InfoBindingFieldsField> xoTableFields;
                CLS_InterfazSql_BAL bcsql;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_UUID;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_FechaTimbrado;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_XML;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_XMLName;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_PDFFechaTimbrado;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_PDF;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_PDFName;
                CLS_ExternalTable_InfoBindingFieldsField CFDI_PDFProcesado;
                string whereQuery;
                int nTotal;
                int nIterator = 0;
                CLS_CompaniaInfo defInfo;
                CLS_BitacoraMultiempresa_Info bitacoraInfo;
                CLS_ImportarCFDIv2 objImportFile;
                List<FileInfo> ListOfFiles;
                string fieldsQuery;
                string StrFileName;
                string DirToWork;
                DataTable XMLData;
                DataRow MyRow;
                string XMLFile;
                string PDFFile;
                string PDFName;
                Exception mEx;
                List<string> ListOfImports = new List<string>();
                List<string> ListOfErrorsImports = new List<string>();
                DataRow[] Rows;

                DataRow[] Rows_Res;

                xexTbl = new CLS_ExternalTable_Info();
                // Server, table name and the column bindings all come from the configuration saved
                // by xGDC460010.
                oTableConfig = xGDC460010.LoadConfig();
                xoTableFields = xGDC460010.LoadFieldsConfig();
                if (xexTbl == null)
                {
                    if (IsAutomatic == false)
                    {
                        MessageBox.Show("No se encontró la configuración de conexión", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return;
                }
                // Without column bindings no query can be built, so the import stops before any
                // step is fired and the splash never appears.
                if (xoTableFields == null || xoTableFields.Count <= 0)
                {
                    if (IsAutomatic == false)
                        MessageBox.Show("No se encontró la configuración de las columnas", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // "START" disables menu events and rebinds an empty result table before any
                // progress text arrives.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "START" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGESPLASH", MssgGral = "Por favor espere un momento..", MssgDet = "Obteniendo numero de comprobantes" });
                ExternalConnectionString = SqlHelper.BuildSQLConnectionString(oTableConfig.Server, oTableConfig.UserName, oTableConfig.Password, oTableConfig.DataBaseName);

                bcsql = new CLS_InterfazSql_BAL();
                // Both this lookup and CFDI_PDFProcesado resolve to the field named "Procesado",
                // so the filter column and the column passed to the status updates below are the
                // same.
                CFDI_UUID = xoTableFields.Find(x => x.FieldName == "Procesado");
                CFDI_FechaTimbrado = xoTableFields.Find(x => x.FieldName == "Fecha");
                CFDI_XML = xoTableFields.Find(x => x.FieldName == "XML");
                CFDI_XMLName = xoTableFields.Find(x => x.FieldName == "XMLName");
                CFDI_PDFFechaTimbrado = xoTableFields.Find(x => x.FieldName == "Fecha");
                CFDI_PDF = xoTableFields.Find(x => x.FieldName == "PDF");
                CFDI_PDFName = xoTableFields.Find(x => x.FieldName == "PDFName");
                CFDI_PDFProcesado = xoTableFields.Find(x => x.FieldName == "Procesado");
                // Selects rows whose status column is null or 0, that is, rows not yet marked with
                // 1 or -1 by the status updates at the end of each batch.
                whereQuery = string.Format("ISNULL({0}, 0) = 0", CFDI_UUID.BindingFieldName);
                if (!string.IsNullOrEmpty(finicial) && !string.IsNullOrEmpty(ffinal))
                {
                    // dateadd/datediff cuts both bounds to midnight. The upper bound is the
                    // midnight after the final day and is excluded, so every row stamped on the
                    // final day is inside the range.
                    whereQuery += string.Format(" AND {0} >= dateadd(dd, datediff(dd, 0, '{1}'), 0) and {0} < dateadd(dd, datediff(dd, 0, '{2}') + 1, 0)", CFDI_PDFFechaTimbrado.BindingFieldName, finicial, ffinal);
                }
                // nTotal is fixed here; the loop ends once that many rows have been read, whether
                // or not they imported.
                nTotal = bcsql.GetTotalCFDI(oTableConfig.TableName, whereQuery, ExternalConnectionString);
                nIterator = 0;

                //Información de la Empresa a procesar
                CLS_CompaniaBAL objCompanaBAL = new CLS_CompaniaBAL();
                // Company data is read from the system database; only its RFC is used, on the log
                // header and on each detail.
                objCompanaBAL.ConnectionString = CONFIG.SystemConnectionString;
                defInfo = new CLS_CompaniaInfo();
                defInfo = objCompanaBAL.GetCompaniaInfo();

                //Preparo la Bitacora
                bitacoraInfo = new CLS_BitacoraMultiempresa_Info();
                // All three header dates are set to the start time; FechaTerminacion is set only
                // in the finally block when the log is saved.
                bitacoraInfo.FechaEjecucion = DateTime.Now;
                bitacoraInfo.FechaInicio = DateTime.Now;
                bitacoraInfo.FechaFin = DateTime.Now;
                bitacoraInfo.RFC = defInfo.Rfc;
                bitacoraInfo.details = new System.Collections.Generic.List<CLS_BitacoraMultiempresa_Info.detailsInfo>();

                //Iteracion de Comprobantes
                if (nIterator < nTotal)
                {
                    // The importer writes to the system database, not to the external one.
                    objImportFile = new CLS_ImportarCFDIv2(@CONFIG.SystemConnectionString);
                    objImportFile.IDSucursal = 0;
                    try
                    {
                        // Every pass reads from offset 0, so later batches rely on the rows of the
                        // previous batch no longer matching whereQuery once their status has been
                        // written.
                        while (nIterator < nTotal)
                        {
                            ListOfFiles = new List<FileInfo>();
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGESPLASH", MssgGral = "Por favor espere un momento..", MssgDet = "Obteniendo Comprobantes" });
                            // The XML and name columns are always requested; the PDF pair is added
                            // only when both are bound, giving e.g. "XmlCol, NameCol, PdfCol,
                            // PdfNameCol".
                            fieldsQuery = string.Format("{0}, {1}", CFDI_XML.BindingFieldName, CFDI_XMLName.BindingFieldName);
                            if (!string.IsNullOrEmpty(CFDI_PDF.BindingFieldName) && !string.IsNullOrEmpty(CFDI_PDFName.BindingFieldName))
                                fieldsQuery += string.Format(", {0}, {1}", CFDI_PDF.BindingFieldName, CFDI_PDFName.BindingFieldName);
                            // Matches where GetFile writes, because its relative "Temp/..." path
                            // resolves against the current directory.
                            DirToWork = string.Format("{0}\\Temp", Environment.CurrentDirectory);
                            // Rows come from the XML, name and PDF columns plus the where clause,
                            // with the "Fecha" binding passed as the date column.
                            XMLData = bcsql.GetXMLCFDIByRange(oTableConfig.TableName, 0, 1000, fieldsQuery, whereQuery, CFDI_FechaTimbrado.BindingFieldName, ExternalConnectionString);
                            if (XMLData != null)
                            {
                                if (XMLData.Rows.Count > 0)
                                {
                                    foreach (DataRow row_loopVariable in XMLData.Rows)
                                    {
                                        MyRow = row_loopVariable;
                                        try
                                        {
                                            // The folder is deleted after every batch, so it is
                                            // recreated here for the first row of the next batch.
                                            if (!Directory.Exists(string.Format("{0}\\Temp", Environment.CurrentDirectory)))
                                            {
                                                Directory.CreateDirectory(string.Format("{0}\\Temp", Environment.CurrentDirectory));
                                            }
                                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGESPLASH", MssgGral = string.Format("Obteniendo {0} de {1}", nIterator + 1, nTotal) });
                                            // The file name comes from the XMLName-bound column;
                                            // GetFile keeps only its last path segment.
                                            StrFileName = Conversions.ToString(Interaction.IIf(CFDI_XMLName != null, MyRow[CFDI_XMLName.BindingFieldName], string.Format("{0}{1}.xml", DateTime.Now.ToString("yyyyMMddhhmmss"), nIterator)));
                                            XMLFile = Path.GetFullPath(GetFile(Conversions.ToString(MyRow[CFDI_XML.BindingFieldName]), StrFileName));
                                            // A PDF is written only when the PDF column is among
                                            // the returned columns, that is, when the PDF pair was
                                            // added to fieldsQuery.
                                            if (XMLData.Columns.Contains(CFDI_PDF.BindingFieldName) && !(Information.IsDBNull(CFDI_PDF.BindingFieldName) | string.IsNullOrEmpty(CFDI_PDF.BindingFieldName)))
                                            {
                                                PDFFile = GetFilePDF(MyRow[CFDI_PDF.BindingFieldName], StrFileName);
                                                if (string.IsNullOrEmpty(PDFFile))
                                                {
                                                    PDFName = string.Empty;
                                                }
                                                else
                                                {
                                                    PDFName = Path.GetFullPath(PDFFile);
                                                }
                                            }
                                            // Only XML files that reached the disk go to the
                                            // importer; others are printed to the console and
                                            // skipped, but still count toward nIterator.
                                            if (File.Exists(XMLFile))
                                                ListOfFiles.Add(new FileInfo(XMLFile));
                                            else
                                                Console.WriteLine(XMLFile);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failing row is logged to the console and skipped,
                                            // so one bad row never stops the batch.
                                            mEx = ex;
                                            Console.WriteLine(mEx.Message);
                                        }
                                        finally
                                        {
                                            // Counted in finally so that failed rows also move the
                                            // loop toward nTotal.
                                            nIterator += 1;
                                        }
                                    }
                                }
                            }
                            // Reset each pass so the status updates below cover only the files of
                            // this batch.
                            ListOfImports = new List<string>();
                            ListOfErrorsImports = new List<string>();
                            if (ListOfFiles != null && ListOfFiles.Count > 0)
                            {
                                // NumBuscados counts files handed to the importer, not rows read;
                                // skipped rows are left out.
                                bitacoraInfo.NumBuscados += ListOfFiles.Count;
                                // A non-empty message aborts the whole loop; the wrapping catch
                                // rethrows it, the log is still saved, and the outer catch fires
                                // "ERROR" instead of "FINISHED".
                                string Message = objImportFile.StartImport(false, ListOfFiles);
                                if (!string.IsNullOrWhiteSpace(Message))
                                    throw new Exception(Message);

                                //Recupero información de las tablas Maestras
                                this.dtMaestra = objImportFile.dtMaestra.Rows.Count > 0 ? objImportFile.dtMaestra : TablesSchemas.gMaestra();
                                this.dtBitacora = objImportFile.dtBitacora.Rows.Count > 0 ? objImportFile.dtBitacora : TablesSchemas.gBitacora();
                                this.dtResumen = objImportFile.dtResumen.Rows.Count > 0 ? objImportFile.dtResumen : TablesSchemas.ResumenImport();

                                if (this.dtBitacora != null && this.dtBitacora.Rows.Count > 0)
                                {
                                    // A log row with an IdgMaestra was stored in the master table
                                    // and counts as imported; the next Select gathers the rows
                                    // without one as errors.
                                    Rows = this.dtBitacora.Select(string.Format("{0} IS NOT NULL", "IdgMaestra"));
                                    for (int i = 0; i <= Rows.Length - 1; i++)
                                    {
                                        DataRow bc = Rows[i];
                                        ListOfImports.Add(Conversions.ToString(bc["FileName"]));
                                    }

                                    bitacoraInfo.NumImportados += ListOfImports.Count;
                                    Rows = this.dtBitacora.Select(string.Format("{0} IS NULL", "IdgMaestra"));
                                    for (int i = 0; i <= Rows.Length - 1; i++)
                                    {
                                        DataRow bc = Rows[i];
                                        ListOfErrorsImports.Add(Conversions.ToString(bc["FileName"]));
                                    }

                                    bitacoraInfo.NumError += ListOfErrorsImports.Count;
                                    //Preparo la Bitacora Detalle
                                    foreach (DataRow drBitacora in this.dtBitacora.Rows)
                                    {
                                        // The summary row with the same UUID supplies the message;
                                        // a Resultado of exactly "OK" (case-sensitive) becomes
                                        // "Importacion Correcta", anything else is upper-cased.
                                        Rows_Res = this.dtResumen.Select(string.Format("{0} = '{1}'", "UUID", drBitacora["UUID"]));
                                        // Log rows without a UUID get no detail entry, but still
                                        // count toward NumImportados or NumError.
                                        if (!string.IsNullOrEmpty(drBitacora["UUID"].ToString()))
                                        {
                                            var oDetails = new CLS_BitacoraMultiempresa_Info.detailsInfo()
                                            {
                                                Archivo = Conversions.ToString(drBitacora["FileName"]),
                                                FechaCreacion = DateTime.Now,
                                                Status = !Information.IsDBNull(drBitacora["IdgMaestra"]) ? "OK" : "ERROR",
                                                RealizadoPor = gUsuario.Nombre,
                                                RFCEmpresa = defInfo.Rfc,
                                                Mensaje = Operators.CompareString(Rows_Res[0]["Resultado"].ToString(), "OK", false) == 0 ? "Importacion Correcta" : Rows_Res[0]["Resultado"].ToString().ToUpper(),
                                                UUID = Conversions.ToString(drBitacora["UUID"])
                                            };
                                            bitacoraInfo.details.Add(oDetails);
                                        }
                                    }

                                    //Preparo la Tabla para Mostrar el resultado
                                    foreach (DataRow row in this.dtBitacora.Rows)
                                    {
                                        // rowME is only a carrier; "NEWROW" copies its ItemArray
                                        // into ResultImport, so the row itself is never attached.
                                        DataRow rowME = ResultImport.NewRow();
                                        Rows = this.dtMaestra.Select(string.Format("{0} = '{1}'", "UUID", row["UUID"]));
                                        Rows_Res = this.dtResumen.Select(string.Format("{0} = '{1}'", "UUID", row["UUID"]));
                                        // A master row for the UUID decides between a full grid
                                        // row and one that carries only the message, the file
                                        // names and the log id.
                                        if (!Information.IsDBNull(Rows) && Rows.Length > 0)
                                        {
                                            DataRow rowM = Rows[0];
                                            DataRow rowR = Rows_Res[0];
                                            rowME["FechaFacturacion"] = rowM["FechaFacturacion"].ToString();
                                            rowME["FechaTimbrado"] = rowM["FechaTimbrado"].ToString();
                                            rowME["IsValid"] = rowM["IsValid"].ToString();
                                            rowME["Origen"] = rowM["Origen"].ToString();
                                            rowME["uuid"] = rowM["UUID"].ToString();
                                            rowME["Serie"] = rowM["Serie"].ToString();
                                            rowME["RFCEmisor"] = rowM["RFCEmisor"].ToString();
                                            rowME["RFCReceptor"] = rowM["RFCReceptor"].ToString();
                                            rowME["RazonSocialEmisor"] = rowM["RazonSocialEmisor"].ToString();
                                            rowME["RazonSocialReceptor"] = rowM["RazonSocialReceptor"].ToString();
                                            rowME["Subtotal"] = rowM["Subtotal"].ToString();
                                            rowME["FullFileName"] = row["FullFileName"].ToString();
                                            rowME["Iva"] = rowM["Iva"].ToString();
                                            rowME["Total"] = rowM["Total"].ToString();
                                            rowME["XML"] = rowM["Xml"].ToString();
                                            rowME["Folio"] = rowM["Folio"].ToString();
                                            rowME["TipoComprobante"] = rowM["TipoComprobante"].ToString();
                                            rowME["ResultMessage"] = rowR["Resultado"].ToString();
                                            rowME["FileName"] = row["FileName"].ToString();
                                            rowME["IdBitacora"] = row["NUM_DOC"].ToString();
                                            rowME["Anio"] = rowM["Anio"].ToString();
                                            rowME["Mes"] = rowM["Mes"].ToString();
                                            rowME["Moneda"] = rowM["Moneda"].ToString();
                                            rowME["TipoCambio"] = rowM["TipoCambio"].ToString();
                                            rowME["Sucursal"] = rowM["Sucursal"].ToString();
                                            rowME["Version"] = rowM["Version"].ToString();
                                            rowME["FormaDePago"] = rowM["FormaDePago"].ToString();
                                            rowME["MetodoDePago"] = rowM["MetodoDePago"].ToString();
                                            rowME["IdgMaestra"] = rowM["NUM_DOC"].ToString();
                                            // "UPDATEROW" moves the grid focus to the last row so
                                            // the newest result stays in view.
                                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "NEWROW", Obj = rowME });
                                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "UPDATEROW" });
                                        }
                                        else
                                        {
                                            DataRow rowR = Rows_Res[0];
                                            rowME["ResultMessage"] = rowR["Resultado"].ToString();
                                            rowME["FullFileName"] = row["FullFileName"].ToString();
                                            rowME["FileName"] = row["FileName"].ToString();
                                            rowME["IdBitacora"] = row["NUM_DOC"].ToString();
                                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "NEWROW", Obj = rowME });
                                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "UPDATEROW" });
                                        }
                                    }
                                }
                                // Deletes this batch's XML and PDF files so that names repeated in
                                // the next batch do not meet stale files.
                                if (Directory.Exists(DirToWork))
                                {
                                    System.IO.Directory.Delete(DirToWork, true);
                                }

                                // Clearing here keeps the next batch's UUID lookups from matching
                                // rows of this batch.
                                this.dtBitacora.Clear();
                                this.dtMaestra.Clear();
                                this.dtResumen.Clear();
                            }
                            if (ListOfImports != null && ListOfImports.Count > 0)
                            {
                                // Imported files are passed with status "1" and failed ones with
                                // "-1", matched by the XMLName-bound column; either value takes
                                // them out of whereQuery.
                                bcsql.UpdateStatuImport(oTableConfig.TableName, ListOfImports, CFDI_PDFProcesado.BindingFieldName, Conversions.ToString(Interaction.IIf(CFDI_XMLName != null, CFDI_XMLName.BindingFieldName, "")), "1", ExternalConnectionString);
                            }

                            if (ListOfErrorsImports != null && ListOfErrorsImports.Count > 0)
                            {
                                bcsql.UpdateStatuImport(oTableConfig.TableName, ListOfErrorsImports, CFDI_PDFProcesado.BindingFieldName, Conversions.ToString(Interaction.IIf(CFDI_XMLName != null, CFDI_XMLName.BindingFieldName, "")), "-1", ExternalConnectionString);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message is prefixed and rethrown; the finally block below still
                        // saves the log with the counts gathered so far.
                        throw new Exception(string.Format("Error Durante la Importación: {0}", ex.Message));
                    }
                    finally
                    {
                        CLS_BitacoraMultiempresa_BAL objBitacoraBAL = new CLS_BitacoraMultiempresa_BAL();
                        bitacoraInfo.FechaTerminacion = DateTime.Now;
                        objBitacoraBAL.Save(bitacoraInfo);
                    }
                    // Fired only after the loop completes; on any exception the outer catch fires
                    // "ERROR" instead.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                }
                else
                {
                    if (!this.IsAutomatic)
                        MessageBox.Show("No se encontrarón registros para importar", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // "START" has already run, so "FINISHED" is still needed to hide the splash
                    // and re-enable menu events.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                }
            }
            catch (Exception ex)
            {
                // Every failure in ImportXML ends as one "ERROR" step, which restores menu events
                // and hides the splash.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = "ImportXML: " + ex.Message });
            }
        }
        /// <summary>
        /// Writes the XML text to Temp/ plus the last segment of FileName and returns that relative
        /// path, or an empty string if the write reports failure; e.g. "x\y\A123.xml" becomes
        /// "Temp/A123.xml".
        /// </summary>
        private string GetFile(string XML, string FileName)
        {
            try
            {
                string fileTmp = string.Format("Temp/{0}", Path.GetFileName(FileName), DateTime.Now.ToString("yyyyMMddHHmmss"));

                if (CLS_FileAccess.WriteTextFile(fileTmp, XML))
                    return fileTmp;
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetFile: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Writes the PDF bytes under the XML's file name, lower-cased, with ".xml" replaced by
        /// ".pdf"; e.g. "A123.XML" becomes "Temp/a123.pdf". DBNull, null or a zero Length returns
        /// an empty string.
        /// </summary>
        private string GetFilePDF(object PDF, string FileName)
        {
            try
            {
                if (!Information.IsDBNull(PDF) && PDF != null && Operators.ConditionalCompareObjectGreater(NewLateBinding.LateGet(PDF, null, "Length", new object[] { }, null, null, null), 0, false))
                {
                    string fileTmp = string.Format("Temp/{0}", Path.GetFileName(FileName).ToLower().Replace(".xml", ".pdf"), DateTime.Now.ToString("yyyyMMddHHmmss"));
                    // The value is cast to byte[]; another type with a Length member throws here
                    // and ends in the catch below.
                    if (CLS_FileAccess.WriteFile(fileTmp, (byte[])PDF))
                    {
                        return fileTmp;
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                if (!this.IsAutomatic)
                    MessageBox.Show(string.Format("GetFilePDF: {0}", ex.Message), "Información", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
            }
            // Failures are reported outside automatic mode and turned into an empty path, so a bad PDF never stops the
            // XML import.
            return string.Empty;
        }
        /// <summary>
        /// Every column is created with only a name, so each one is a string column, and every
        /// value copied in ImportXML is converted with ToString.
        /// </summary>
        private DataTable CreateSourceTable()
        {
            //Tabla Resultados
            ResultImport = new DataTable();
            // Several names match the FieldName values of the grid columns (FileName, IsValid,
            // ResultMessage, FechaTimbrado, RFCEmisor, RFCReceptor, Serie, Folio, Total, Subtotal,
            // Origen, FullFileName, Iva); ResultMessage also feeds the grid's preview line.
            string[] oColumnsConfig = new string[] { "FechaFacturacion", "FechaTimbrado", "IsValid", "Origen", "uuid", "Serie", "RFCEmisor", "RFCReceptor", "RazonSocialEmisor", "RazonSocialReceptor", "Subtotal", "FullFileName", "Iva", "Total", "XML", "Folio", "TipoComprobante", "ResultMessage", "FileName", "IdBitacora", "Anio", "Mes", "Moneda", "TipoCambio", "Sucursal", "Version", "FormaDePago", "MetodoDePago", "IdgMaestra" };
            for (int i = 0; i < oColumnsConfig.Length; i++)
            {
                string s = oColumnsConfig[i];
                DataColumn column = new DataColumn(s);
                ResultImport.Columns.Add(column);
            }
            return ResultImport;
        }
        #endregion



        #region REGION CallBack_GralCallBack
        /// <summary>
        /// Turns each step string fired by ImportXML into a UI change; steps not listed fall
        /// through the switch with no effect.
        /// </summary>
        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                string step = e.Response.StepCustom;
                switch (step ?? "")
                {
                    case "START":
                        {
                            // bEnableEvents is false while an import runs; the log report button
                            // checks it before opening the report.
                            bEnableEvents = false;
                            CreateSourceTable();
                            // Rebinding to a fresh table shows an empty grid at the start of each
                            // run.
                            ValidatedFilesGridControl.DataSource = this.ResultImport;
                            break;
                        }

                    case "NEWROW":
                        {
                            DataRow Row = (DataRow)e.Response.Obj;
                            // In automatic mode the first row is added and every later row
                            // overwrites row 0, so the grid holds only the latest result.
                            if (IsAutomatic && ResultImport.Rows.Count > 0)
                            {
                                this.ResultImport.Rows[0].ItemArray = Row.ItemArray;
                            }
                            else
                            {
                                this.ResultImport.Rows.Add(Row.ItemArray);
                            }
                            // AcceptChanges leaves the rows unmodified, so the grid and the Excel
                            // export see no pending edits.
                            this.ResultImport.AcceptChanges();
                            break;
                        }

                    case "UPDATEROW":
                        {
                            var gridView = this.ValidateFilesGridView;
                            // With no rows this sets the handle to -1.
                            gridView.FocusedRowHandle = this.ResultImport.Rows.Count - 1;
                            break;
                        }

                    case "MESSAGESPLASH":
                        {
                            // The first progress message of a run shows the splash; caption and
                            // description are each updated only when their text is not empty.
                            if (!LoadingSplash.Visible)
                                LoadingSplash.Show();
                            if (!string.IsNullOrEmpty(e.Response.MssgGral))
                                LoadingSplash.SetCaption(e.Response.MssgGral);
                            if (!string.IsNullOrEmpty(e.Response.MssgDet))
                                LoadingSplash.SetDescription(e.Response.MssgDet);
                            break;
                        }

                    case "FOCUSROW":
                        {
                            break;
                        }

                    case "SHOWLOADING":
                        {
                            break;
                        }

                    case "HIDELOADING":
                        {
                            break;
                        }

                    case "CAPTIONFORM":
                        {
                            // Lets a step replace the form title with MssgGral.
                            this.Text = e.Response.MssgGral;
                            break;
                        }

                    case "UPDATESTATUS":
                        {
                            break;
                        }

                    case "ERROR":
                        {
                            // Menu events are re-enabled and the splash is hidden even when the
                            // error came before any progress message.
                            bEnableEvents = true;
                            if (LoadingSplash.Visible)
                                LoadingSplash.Hide();
                            // Automatic runs show no dialogs; the error message is then only in
                            // the step.
                            if (this.IsAutomatic == false)
                                MessageBox.Show(e.Response.MssgError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }

                    case "FINISHED":
                        {
                            bEnableEvents = true;
                            // The splash is hidden on "FINISHED" and on "ERROR".
                            LoadingSplash.Hide();
                            if (IsAutomatic == false)
                                MessageBox.Show("Proceso finalizado correctamente", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Failures while handling a step are shown as a warning even in automatic mode.
                MessageBox.Show(string.Format("CallBack_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }
        #endregion

        #endregion

        #region "   Propiedades de Control   "
        /// <summary>
        /// Set by the caller before the form loads; it starts the import from Load, suppresses
        /// dialogs, and limits the grid to one row.
        /// </summary>
        public bool IsAutomatic
        {
            get { return _IsAutomatic; }
            set { _IsAutomatic = value; }
        }
        #endregion

        #region "   Menu Opciones   "

        #region REGION ReporteBitacoraBarButtonItem_ItemClick

        /// <summary>
        /// Opens the generic multi-company log report through its subset, which is fetched or
        /// created first; the click is ignored while an import has bEnableEvents set to false.
        /// </summary>
        private void ReporteBitacoraBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    CLS_BitacoraMultiempresa_BAL oBitacoraBal = new CLS_BitacoraMultiempresa_BAL();
                    CLS_SubsetInfo xSubsetInfo = oBitacoraBal.GetOrCreateSubsetGenericBitacoraMultiempresa();
                    CLS_SubSet xSubSet = new CLS_SubSet();
                    CLS_Subset oMnu = new CLS_Subset();
                    // The report runs with an empty parameter table.
                    oMnu.PerformSubSet(xSubsetInfo.Id, new System.Collections.Hashtable(), true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "ERROR", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit, including the ignored-click path, so bEnableEvents is true
                // afterward and the cursor is reset.
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
        #endregion

        #region REGION ExcelBarButtonItem_ItemClick
        private void ExcelBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Exports the grid as it is shown; in automatic mode that is a single row.
            CLS_Excel.ExportAndOpenExcelFile(ValidatedFilesGridControl);
        }
        #endregion
    }
}
