/*
 * Hosts a WebBrowser on the SAT portal, fills its login form from stored company and configuration
 * data, and on Descargar reads the portal's result grid, downloads the listed XML comprobantes
 * into a folder and imports them into the gMaestra tables. The designer binds Descargar to
 * DescargarbarButtonItem_ItemClickV2, which runs downloadComprobantes, import, the six catalog
 * prompts and showErrors in that order; DescargarbarButtonItem_ItemClick does comparable work
 * inline in one method. ComprobantesSAT is the shared state: downloadComprobantes fills it,
 * onCreated and importFaltantes mark its rows, import adds the Importado and Resultado columns,
 * and showErrors displays it. The six CLS_BookDataset fields start empty in import and collect
 * per-file catalog rows for the later prompts.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Web;
using Comprobante = CFDlibSerializer.Entities.Cfd32.Comprobante;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Navegador del portal del SAT para descargar e importar comprobantes
    /// </summary>
    public class xANC490010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Set to SATwebBrowser in SATwebBrowser_DocumentCompleted just before the form closes on
        /// the portal's main address. Because it is static, the browser and its logged-in session
        /// stay reachable through the type after this form instance is gone.
        /// </summary>
        public static WebBrowser WebSAT { get; set; }
        /// <summary>
        /// Read once from CLS_SATProcess.PortalAddress when the type initializes. It is the Home
        /// target, the page reloaded after failed login pages, and the address whose completed load
        /// closes the form.
        /// </summary>
        public static readonly string portalSAT = CLS_SATProcess.PortalAddress;

        #region Private Variables
        
        /// <summary>
        /// These six catalog datasets are recreated at the start of every import run, so rows from
        /// an earlier Descargar never carry over. FillAdditionalBooks adds rows to them by ref, one
        /// XML file at a time, and the import* prompt methods read their HeaderTable afterwards.
        /// </summary>
        private CLS_BookDataset ClientsDataset;
        private CLS_BookDataset SuppliersDataset;
        private CLS_BookDataset TrabajadorDataset;
        private CLS_BookDataset ProductDataset;
        private CLS_BookDataset SupplierProductDataset;
        private CLS_BookDataset TrabajadorProductDataset;
        /// <summary>
        /// Loaded in xANC490010_Shown. It supplies ContrasenaSAT for the login form and is handed
        /// to CLS_SATBot.GetgMaestraInfoFromData in import. It is a different field from
        /// generalConfigInfo below.
        /// </summary>
        private CLS_GeneralConfig_Info generalConfig = null;
        private CLS_CompaniaInfo CompanyInfo = null;
        /// <summary>
        /// Recreated with CLS_SATBot.FormatTable at the start of each download, so it holds only
        /// the current portal grid. Rows are matched by their UUID column against XML file names,
        /// both in onCreated and in import.
        /// </summary>
        private System.Data.DataTable ComprobantesSAT = null;
        /// <summary>
        /// Both tables get the FormatTable layout in downloadComprobantes. The parameterless
        /// importFaltantes walks FaltantesSAT, and showErrors branches on whether ErroresSAT has
        /// rows.
        /// </summary>
        private System.Data.DataTable FaltantesSAT = null;
        private System.Data.DataTable ErroresSAT = null;
        /// <summary>
        /// Counts XML files the watcher has seen being created during one parallel download.
        /// onCreated increments it and downloadParallel resets it to 0 once ParallelDownload
        /// returns, so each run's progress starts again at 1.
        /// </summary>
        private int rowIndex = 0;
        /// <summary>
        /// Denominator of the "n de total" progress text. downloadParallel sets it from the rows
        /// that pass its XML filter before the download starts.
        /// </summary>
        private int ArchivosDescargables = 0;
        /// <summary>
        /// Counts how many times DocumentCompleted has sent the browser back to the portal after an
        /// empty or error login page. Both retry conditions share this counter, and loading the
        /// main portal address resets it to 0.
        /// </summary>
        private int redirectAttempts = 0;
        #endregion
        #region Constructors
        /// <summary>
        /// Inicializa una nueva instancia de la clase xANC490010.
        /// </summary>
        public xANC490010()
        {
            // If InitializeComponent throws, the error is shown in a box and construction still
            // finishes, leaving the form with whatever controls were created before the failure.
            try
            {
                InitializeComponent();
                SATwebBrowser.ScriptErrorsSuppressed = true;     // suppress the script errors
                // With shortcuts and the context menu off, the user moves through the portal only
                // with the page itself and the ribbon's Volver, Inicio and Actualizar buttons.
                SATwebBrowser.WebBrowserShortcutsEnabled = false;
                SATwebBrowser.IsWebBrowserContextMenuEnabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("xANC490010: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Controls the auto-import choice in the import* prompt methods. When it is null, every
        /// one of those methods asks the user before opening its catalog form. downloadComprobantes
        /// replaces it with freshly loaded configuration on each run.
        /// </summary>
        private CLS_GeneralConfig_Info generalConfigInfo;
        /// <summary>
        /// Inicializa una nueva instancia de la clase xANC490010.
        /// </summary>
        public xANC490010(CLS_GeneralConfig_Info generalConfigInfo)
        {
            try
            {
                InitializeComponent();
                // Keeps the caller's configuration. It is used only until downloadComprobantes
                // overwrites the field with the configuration read from CLS_GeneralConfig_BAL.
                this.generalConfigInfo = generalConfigInfo;
                SATwebBrowser.ScriptErrorsSuppressed = true;     // suppress the script errors
                SATwebBrowser.WebBrowserShortcutsEnabled = false;
                SATwebBrowser.IsWebBrowserContextMenuEnabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("xANC490010: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Downloads the XML files listed in dt into folder and keeps the splash progress up to
        /// date. It throws if the folder does not exist, or if dt has no rows while a cookie is
        /// present. An empty cookie makes it return after clearing the folder, without downloading
        /// anything.
        /// </summary>
        private void downloadParallel(string folder,string cookie,DataTable dt)
        {
            if (System.IO.Directory.Exists(folder))
            {
                // Deletes every file in the folder, of any extension, before downloading.
                // Afterwards the *.xml files that import reads there come only from this run.
                Array.ForEach(Directory.GetFiles(folder), System.IO.File.Delete);
                if (string.IsNullOrEmpty(cookie) == false)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The watcher is turned on before ParallelDownload and off after it
                        // returns. As a result, onCreated counts only the files created while this
                        // download runs.
                        FileSystemWatcher watcher = new FileSystemWatcher();
                        watcher.Path = folder;
                        watcher.Filter = "*.xml";
                        watcher.Created += new FileSystemEventHandler(onCreated);
                        watcher.EnableRaisingEvents = true;
                        // The filter "XML is not null or XML <> ''" keeps rows whose XML value is
                        // not DBNull, including empty strings. For example, rows with XML DBNull,
                        // '' and a link give ArchivosDescargables = 2.
                        DataRow[] rows = dt.Select("XML is not null or XML <> ''", "", DataViewRowState.CurrentRows);
                        if (rows != null)
                        {
                            ArchivosDescargables = rows.Length;
                        }
                        XMLSATHandler satCatch = new XMLSATHandler();
                        satCatch.ParallelDownload(dt, folder, cookie);
                        watcher.EnableRaisingEvents = false;
                        // Removing a new delegate instance works because delegates compare equal
                        // by target and method. This detaches the same onCreated handler that was
                        // attached above.
                        watcher.Created -= new FileSystemEventHandler(onCreated);
                        rowIndex = 0;
                    }
                    else
                    {
                        throw new Exception("No se pudo comprobar la conexión al SAT");
                    }
                }
                
            }
            else
            {
                throw new System.Exception("El directorio especificado no existe");
            }
        }

        /// <summary>
        /// Scrapes the portal's result grid into ComprobantesSAT, downloads the listed XML files
        /// and records rows that have no XML. folder is set to "" first, so any failure before
        /// getFolder, or an empty grid, hands "" to the caller. In ItemClickV2, import then throws
        /// "No se pudo encontrar el directorio de origen". Errors are shown with their stack trace
        /// and are not rethrown.
        /// </summary>
        private  void downloadComprobantes(out string folder)
        {
            folder = "";
            try
            {
                // The wait form is shared with onCreated and importFaltantes, which may already
                // have opened or closed it. Checking IsSplashFormVisible first keeps every show
                // and close paired with the form's actual state.
                if (!SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.ShowWaitForm();
                }
                SetProgramMessage("Procesando");
                SplashScreenManager2.SetWaitFormCaption("Procesando.");
                CLS_SATBot satBot = new CLS_SATBot();
                XMLSATHandler satCatch = new XMLSATHandler();
                CLS_GeneralConfig_BAL generalConfigBal = new CLS_GeneralConfig_BAL();
                // Reloads the general configuration through a default CLS_GeneralConfig_BAL and
                // overwrites the field. The catalog prompts that run after this method therefore
                // use this fresh copy rather than the constructor's argument.
                generalConfigInfo = generalConfigBal.GetGeneralConfigInfo();
                // Both the issued and received invoice folders are created if they are missing.
                // This happens before the grid is read, even when the grid later turns out to be
                // empty.
                if (Directory.Exists(generalConfigInfo.FolderFacturasEmitidas) == false)
                {
                    Directory.CreateDirectory(generalConfigInfo.FolderFacturasEmitidas);
                }
                if (Directory.Exists(generalConfigInfo.FolderFacturasRecibidas) == false)
                {
                    Directory.CreateDirectory(generalConfigInfo.FolderFacturasRecibidas);
                }
                // All three tables share the FormatTable layout, so code reading the UUID, XML,
                // Estado and date columns works on any of them.
                ComprobantesSAT = CLS_SATBot.FormatTable();
                FaltantesSAT = CLS_SATBot.FormatTable();
                ErroresSAT = CLS_SATBot.FormatTable();
                // Fills ComprobantesSAT from whatever results page the browser is currently
                // showing. The user must therefore have run a search on the portal before pressing
                // Descargar.
                satBot.getResultsDataTable(SATwebBrowser, ComprobantesSAT);
                if (ComprobantesSAT.Rows.Count > 0)
                {
                    SplashScreenManager2.SetWaitFormCaption("Descargando...");
                    // The cookie is derived from the current document's URL, so the parallel
                    // download runs in the browser's logged-in session.
                    string cookie = XMLSATHandler.getCookie(SATwebBrowser.Document.Url.ToString());
                    folder = satBot.getFolder(SATwebBrowser);
                    downloadParallel(folder, cookie, ComprobantesSAT);
                    // "[XML] is null" picks only DBNull values, which are rows the portal listed
                    // without a download link. Those rows are stored by importFaltantes without an
                    // XML file. Rows with an empty-string XML are not picked here.
                    DataRow[] faltantes = ComprobantesSAT.Select("[XML] is null");
                    if(faltantes!= null && faltantes.Length > 0)
                    {
                        importFaltantes(faltantes);
                    }
                }
                else
                {
                    folder = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                SetProgramMessage("");
                if (SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Imports every *.xml file in folder into gMaestra and writes one bitacora entry per file.
        /// It also fills the six catalog datasets and marks each file's ComprobantesSAT row with
        /// Importado and Resultado. An empty folder argument throws outside the try, so the
        /// caller's catch reports it. A failure on one file is recorded on its row and in the
        /// bitacora, and the loop continues with the next file.
        /// </summary>
        private void import(string folder)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                try
                {
                    if (!SplashScreenManager2.IsSplashFormVisible)
                    {
                        SplashScreenManager2.ShowWaitForm();
                    }
                    SplashScreenManager2.SetWaitFormCaption("Importando al sistema.");
                    SplashScreenManager2.SetWaitFormDescription("");
                    CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();
                    generalConfigBAL.ConnectionString = CONFIG.SystemConnectionString;
                    generalConfigBAL.GetGeneralConfigInfo();
                    CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                    CLS_CompaniaInfo companyInfo = companiaBAL.GetCompaniaInfo();
                    int count = 1;
                    CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL();
                    CLS_BitacoraInfo bitacoraInfo = new CLS_BitacoraInfo();
                    DirectoryInfo directory = new DirectoryInfo(folder);
                    CLS_IoXML_BAL IoXml = new CLS_IoXML_BAL();
                    List<CLS_gMaestraInfo> lstGmaestraInfo = new List<CLS_gMaestraInfo>();
                    CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    CLS_gComproanteSAT_BAL comprobanteBAL = new CLS_gComproanteSAT_BAL();
                    // Each dataset is built with the condition "1 > 2", which no row satisfies,
                    // giving an empty table for FillAdditionalBooks to append to.
                    ClientsDataset = new CLS_BookDataset("eClient", "1 > 2", null, gMaestraBAL.ConnectionString);
                    SuppliersDataset = new CLS_BookDataset("eSupplier", "1 > 2", null, gMaestraBAL.ConnectionString);
                    TrabajadorDataset = new CLS_BookDataset("eTrabajador", "1 > 2", null, gMaestraBAL.ConnectionString);
                    ProductDataset = new CLS_BookDataset("eProduct", "1 > 2", null, gMaestraBAL.ConnectionString);
                    SupplierProductDataset = new CLS_BookDataset("eProductSupplier", "1 > 2", null, gMaestraBAL.ConnectionString);
                    TrabajadorProductDataset = new CLS_BookDataset("eProductTrabajador", "1 > 2", null, gMaestraBAL.ConnectionString);
                    FileInfo[] fileInfoArray = directory.GetFiles("*.xml");
                    // These columns are added only if missing, because importFaltantes may already
                    // have created them on the same table earlier in this download.
                    if (!ComprobantesSAT.Columns.Contains("Importado"))
                    {
                        ComprobantesSAT.Columns.Add("Importado", typeof(bool));
                    }
                    if (!ComprobantesSAT.Columns.Contains("Resultado"))
                    {
                        ComprobantesSAT.Columns.Add("Resultado", typeof(string));
                    }
                    foreach (var fileInfo in fileInfoArray)
                    {
                        // The UUID is the file name up to its first dot; for example,
                        // "ABC-123.xml" looks up UUID = 'ABC-123'. If no row matches, selDr is
                        // empty and selDr[0] throws. The inner catch then records the error in the
                        // bitacora, and no grid row is marked.
                        DataRow[] selDr = ComprobantesSAT.Select($"UUID = '{fileInfo.Name.Substring(0, fileInfo.Name.IndexOf('.'))}'", "", DataViewRowState.CurrentRows);
                        try
                        {
                            SplashScreenManager2.SetWaitFormDescription($" {count} de {fileInfoArray.Length} comprobantes");
                            // The loop runs on the UI thread, so DoEvents lets the wait form
                            // repaint its "n de total" text between files.
                            Application.DoEvents();
                            CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                            gMaestraInfo = CLS_SATBot.GetgMaestraInfoFromData(gMaestraInfo, selDr[0], generalConfig, companyInfo);

                            // bitacoraInfo is one object reused for every file and passed by ref.
                            // ImportComprobante may replace or change it, and the fields set below
                            // overwrite it before each save.
                            gMaestraBAL.ImportComprobante(ref gMaestraInfo, ref bitacoraInfo, companyInfo, fileInfo, selDr[0]);
                            CLS_AdditionalComponentsBAL additionalComponent = new CLS_AdditionalComponentsBAL();

                            // Catalog extraction has its own try, so a failure there appends its
                            // message to Resultado and the file is still marked imported. For
                            // example, an empty Resultado becomes " - msg" and then " - msg - OK".
                            try
                            {
                                additionalComponent.FillAdditionalBooks(gMaestraInfo.Origen, fileInfo.FullName, ref ClientsDataset, ref SuppliersDataset, ref TrabajadorDataset, ref ProductDataset, ref SupplierProductDataset, ref TrabajadorProductDataset);
                            }
                            catch (System.Exception ex)
                            {
                                if (selDr != null && selDr.Length > 0)
                                {
                                    selDr[0]["Resultado"] = string.Format("{0} - {1}", selDr[0]["Resultado"], ex.Message);
                                }
                            }
                            bitacoraInfo.FileName = fileInfo.Name;
                            bitacoraInfo.FechaImportacion = DateTime.Now;
                            bitacoraInfo.XML = gMaestraInfo == null || string.IsNullOrEmpty(gMaestraInfo.XML) ? "" : gMaestraInfo.XML;
                            bitacoraInfo.FullFileName = fileInfo.FullName;
                            bitacoraInfo.Origen = string.IsNullOrEmpty(gMaestraInfo.Origen) ? "Desconocido" : gMaestraInfo.Origen;
                            bitacoraInfo.FechaDeEvento = DateTime.Now;
                            bitacoraInfo.Usuario = gUsuario.Login;
                            bitacoraInfo.Evento = "Importación";
                            count++;
                            if (bitacoraInfo != null)
                            {
                                BitacoraBAL.Save(bitacoraInfo);
                            }
                            // Success marks Importado true and appends "OK" to any earlier
                            // Resultado text. showErrors later displays both columns in the
                            // download summary.
                            if (selDr != null && selDr.Length > 0)
                            {
                                selDr[0]["Importado"] = true;
                                selDr[0]["Resultado"] = string.Format("{0} - {1}", selDr[0]["Resultado"], "OK");
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure, Resultado is overwritten with the exception message, not
                            // appended, and the bitacora entry is saved with that message and new
                            // timestamps.
                            if (selDr != null && selDr.Length > 0)
                            {
                                selDr[0]["Importado"] = false;
                                selDr[0]["Resultado"] = ex.Message;
                            }
                            if (bitacoraInfo != null)
                            {
                                bitacoraInfo.Message = ex.Message;
                                bitacoraInfo.FechaImportacion = DateTime.Now;
                                bitacoraInfo.FechaDeEvento = DateTime.Now;
                                BitacoraBAL.Save(bitacoraInfo);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    if (SplashScreenManager2.IsSplashFormVisible)
                    {
                        SplashScreenManager2.CloseWaitForm();
                    }
                }
            }
            else
            {
                throw new System.Exception("No se pudo encontrar el directorio de origen");
            }
        }

        /// <summary>
        /// Records each FaltantesSAT row in gMaestra without an XML file. A UUID already stored is
        /// marked Cancelado regardless of its Estado. An unknown UUID gets a minimal record built
        /// from the grid's columns. One exception stops the remaining rows, because the try wraps
        /// the whole loop.
        /// </summary>
        private void importFaltantes()
        {
            try
            {
                if (!SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.ShowWaitForm();
                }
                SplashScreenManager2.SetWaitFormCaption("Verificando Cancelados.");
                SplashScreenManager2.SetWaitFormDescription("");
                if (FaltantesSAT != null && FaltantesSAT.Rows.Count > 0)
                {
                    CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    foreach (DataRow dr in FaltantesSAT.Rows)
                    {
                        if (gMaestraBAL.ExistComprobante(dr["UUID"].ToString()))
                        {
                            CLS_gMaestraInfo gMaestraInfo;
                            gMaestraInfo = gMaestraBAL.GetEntityObjectsByUUID(dr["UUID"].ToString(), new CLS_gMaestraSATFieldNames());
                            gMaestraInfo.Cancelado = true;
                            gMaestraBAL.Save(gMaestraInfo);
                        }
                        else
                        {
                            CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                            gMaestraInfo.uuid = dr["UUID"].ToString();
                            gMaestraInfo.RFCEmisor = dr["RFC Emisor"].ToString();
                            gMaestraInfo.RFCReceptor = dr["RFC Receptor"].ToString();
                            gMaestraInfo.RazonSocialEmisor = dr["Razón Social Emisor"].ToString();
                            gMaestraInfo.RazonSocialReceptor = dr["Razón Social Receptor"].ToString();
                            gMaestraInfo.FechaFacturacion = Convert.ToDateTime(dr["Fecha de Emisión"]);
                            gMaestraInfo.FechaTimbrado = Convert.ToDateTime(dr["Fecha de Timbrado"]);
                            gMaestraInfo.Total = Convert.ToDouble(dr["Total"].ToString().Replace("$", "").Replace(",", "."));
                            gMaestraInfo.TipoComprobante = dr["Tipo Comprobante"].ToString().ToUpper();
                            // Estado is compared upper-cased, so "Cancelado" and "CANCELADO" both
                            // set Cancelado. Any other value stores it as not canceled.
                            gMaestraInfo.Cancelado = string.Equals(dr["Estado"].ToString().ToUpper(), "CANCELADO") ? true : false;
                            gMaestraBAL.Save(gMaestraInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                if (SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Stores rows that have no downloadable XML. An existing UUID is marked Cancelado and
        /// Importado, while a new UUID is built with CLS_SATBot.GetgMaestraInfoFromData, saved, and
        /// marked Importado with Resultado "OK". The existing-UUID branch leaves Resultado
        /// unchanged. A single exception ends the loop, and rows after it stay unmarked.
        /// </summary>
        private void importFaltantes(DataRow[] rows)
        {
            try
            {
                // This local shadows the generalConfigInfo field. Configuration read here with the
                // system connection string is used only within this method.
                var generalConfigInfo = new CLS_GeneralConfig_BAL { ConnectionString = CONFIG.SystemConnectionString }.GetGeneralConfigInfo();
                if (!SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.ShowWaitForm();
                }
                SplashScreenManager2.SetWaitFormCaption("Verificando Cancelados.");
                SplashScreenManager2.SetWaitFormDescription("");
                CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
                CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                CLS_CompaniaInfo companyInfo = companiaBAL.GetCompaniaInfo();
                foreach (DataRow dr in rows)
                {
                    if (gMaestraBAL.ExistComprobante(dr["UUID"].ToString()))
                    {
                        CLS_gMaestraInfo gMaestraInfo;
                        gMaestraInfo = gMaestraBAL.GetEntityObjectsByUUID(dr["UUID"].ToString(), new CLS_gMaestraSATFieldNames());
                        gMaestraInfo.Cancelado = true;
                        gMaestraBAL.Save(gMaestraInfo);
                        // Columns are added to the row's own table on demand. When called from
                        // downloadComprobantes that table is ComprobantesSAT, so import finds
                        // these columns already present.
                        if (!dr.Table.Columns.Contains("Importado"))
                        {
                            dr.Table.Columns.Add("Importado", typeof(bool));
                        }
                        dr["Importado"] = true;
                    }
                    else
                    {
                        CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                        gMaestraInfo = CLS_SATBot.GetgMaestraInfoFromData(gMaestraInfo, dr, generalConfigInfo, companyInfo);
                        gMaestraBAL.Save(gMaestraInfo);
                        if (!dr.Table.Columns.Contains("Importado"))
                        {
                            dr.Table.Columns.Add("Importado", typeof(bool));
                        }
                        if (!dr.Table.Columns.Contains("Resultado"))
                        {
                            dr.Table.Columns.Add("Resultado", typeof(string));
                        }
                        dr["Importado"] = true;
                        dr["Resultado"] = "OK";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Closing the wait form here happens while downloadComprobantes is still running.
                // Its finally then sees the form hidden and skips its own close.
                if (SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Offers the rows in ErroresSAT for viewing when there are any. Otherwise it always opens
        /// the download summary over ComprobantesSAT, including the Importado and Resultado columns
        /// that import and importFaltantes wrote.
        /// </summary>
        private void showErrors()
        {
            if (ErroresSAT != null && ErroresSAT.Rows.Count > 0)
            {
                if (MessageBox.Show($"No se han podido descargar {ErroresSAT.Rows.Count} comprobantes. Desea visualizarlos?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    using (var frm = new xANR120010())
                    {
                        frm.setDatasource(ErroresSAT);
                        frm.ShowDialog();
                    }
                }
            }
            else
            {
                using (var frm = new xANR120010 {Text = "RESUMEN DE LA DESCARGA"})
                {
                    frm.setDatasource(ComprobantesSAT);
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Offers the new clients collected during import. If generalConfigInfo is null or
        /// AutoImmportClient is false, the user is asked first, and only Yes opens xANC180010 over
        /// the table. For example, with 3 rows the prompt reads "Se han encontrado 3 nuevos
        /// Clientes". When the flag is true, the form opens at once with the flag passed in. Errors
        /// are shown here, so the next catalog prompt still runs.
        /// </summary>
        private void importClients()
        {
            try
            {
                if (ClientsDataset != null && ClientsDataset.HeaderTable.Rows.Count > 0)
                {
                    if(generalConfigInfo == null || generalConfigInfo.AutoImmportClient == false)
                    {
                        if (MessageBox.Show($"Se han encontrado {ClientsDataset.HeaderTable.Rows.Count} nuevos Clientes. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            using (var frm = new xANC180010())
                            {
                                frm.setDataSource(ClientsDataset.HeaderTable);
                                frm.Text = "Clientes";
                                frm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        using (var frm = new xANC180010(ClientsDataset.HeaderTable, generalConfigInfo.AutoImmportClient))
                        {
                            frm.Text = "Clientes";
                            frm.ShowDialog();
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same flow as importClients for suppliers. It is governed by AutoImmportSupplier and
        /// opens xANC180010 titled "Proveedores".
        /// </summary>
        private void importSuppliers()
        {
            try
            {
                if (SuppliersDataset != null && SuppliersDataset.HeaderTable.Rows.Count > 0)
                {
                    if (generalConfigInfo == null || generalConfigInfo.AutoImmportSupplier == false)
                    {
                        if (MessageBox.Show($"Se han encontrado {SuppliersDataset.HeaderTable.Rows.Count} nuevos Proveedores. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            using (var frm = new xANC180010())
                            {
                                frm.setDataSource(SuppliersDataset.HeaderTable);
                                frm.Text = "Proveedores";
                                frm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        using (var frm = new xANC180010(SuppliersDataset.HeaderTable, generalConfigInfo.AutoImmportSupplier))
                        {
                            frm.Text = "Proveedores";
                            frm.ShowDialog();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same flow for workers. It is governed by AutoImmportTrabajador and uses xANC180010
        /// titled "Trabajadores".
        /// </summary>
        private void importWorkers()
        {
            try
            {
                if (TrabajadorDataset != null && TrabajadorDataset.HeaderTable.Rows.Count > 0)
                {
                    if (generalConfigInfo == null || generalConfigInfo.AutoImmportTrabajador == false)
                    {
                        if (MessageBox.Show($"Se han encontrado {TrabajadorDataset.HeaderTable.Rows.Count} nuevos Trabajadores. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            using (var frm = new xANC180010())
                            {
                                frm.setDataSource(TrabajadorDataset.HeaderTable);
                                frm.Text = "Trabajadores";
                                frm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        using (var frm = new xANC180010(TrabajadorDataset.HeaderTable, generalConfigInfo.AutoImmportTrabajador))
                        {
                            frm.Text = "Trabajadores";
                            frm.ShowDialog();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same flow for products, but it opens xANC190010, the product form, instead of
        /// xANC180010. It is governed by AutoImmportProduct.
        /// </summary>
        private void importProducts()
        {
            try
            {
                if (ProductDataset != null && ProductDataset.HeaderTable.Rows.Count > 0)
                {
                    if (generalConfigInfo == null || generalConfigInfo.AutoImmportProduct == false)
                    {
                        if (MessageBox.Show($"Se han encontrado {ProductDataset.HeaderTable.Rows.Count} nuevos Productos. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            using (var frm = new xANC190010())
                            {
                                frm.setDataSource(ProductDataset.HeaderTable);
                                frm.Text = "Productos";
                                frm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        using (var frm = new xANC190010(ProductDataset.HeaderTable, generalConfigInfo.AutoImmportProduct))
                        {
                            frm.Text = "Productos";
                            frm.ShowDialog();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Supplier-product variant. It is governed by AutoImportSupplierProduct and shows
        /// xANC190010 titled "Productos Proveedores".
        /// </summary>
        private void importSupplierProducts()
        {
            try
            {
                if (SupplierProductDataset != null && SupplierProductDataset.HeaderTable.Rows.Count > 0)
                {
                    if (generalConfigInfo == null || generalConfigInfo.AutoImportSupplierProduct == false)
                    {
                        if (MessageBox.Show($"Se han encontrado {SupplierProductDataset.HeaderTable.Rows.Count} nuevos Productos de proveedor. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            using (var frm = new xANC190010())
                            {
                                frm.setDataSource(SupplierProductDataset.HeaderTable);
                                frm.Text = "Productos Proveedores";
                                frm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        using (var frm = new xANC190010(SupplierProductDataset.HeaderTable, generalConfigInfo.AutoImportSupplierProduct))
                        {
                            frm.Text = "Productos Proveedores";
                            frm.ShowDialog();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Worker-product variant. It is governed by AutoImportTrabajadorProduct and shows
        /// xANC190010 titled "Productos Trabajador".
        /// </summary>
        private void importWorkerProducts()
        {
            try
            {
                if (TrabajadorProductDataset != null && TrabajadorProductDataset.HeaderTable.Rows.Count > 0)
                {
                    if (generalConfigInfo == null || generalConfigInfo.AutoImportTrabajadorProduct == false)
                    {
                        if (MessageBox.Show($"Se han encontrado {TrabajadorProductDataset.HeaderTable.Rows.Count} nuevos Productos de proveedor. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            using (var frm = new xANC190010())
                            {
                                frm.setDataSource(TrabajadorProductDataset.HeaderTable);
                                frm.Text = "Productos Trabajador";
                                frm.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        using (var frm = new xANC190010(TrabajadorProductDataset.HeaderTable, generalConfigInfo.AutoImportTrabajadorProduct))
                        {
                            frm.Text = "Productos Trabajador";
                            frm.ShowDialog();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Bound to Load by InitializeComponent. Startup work, such as loading configuration and
        /// navigating, happens in xANC490010_Shown instead.
        /// </summary>
        private void xANC100010_Load(object sender, EventArgs e)
        {
        }

        private void VolverbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // WebBrowser.GoBack returns false and stays on the page when there is no history,
            // which is the case on the first page loaded.
            SATwebBrowser.GoBack();
        }

        private void HomebarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // If the portal address loads without redirecting, DocumentCompleted publishes the
            // browser through WebSAT and closes this form.
            SATwebBrowser.Navigate(portalSAT);
        }

        private void ActualizrButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Completely reloads the page without relying on a cached copy, which is useful when a
            // portal page was left half-rendered.
            SATwebBrowser.Refresh(WebBrowserRefreshOption.Completely);           
        }

        /// <summary>
        /// Downloads and imports in one pass. Each row with an XML link is fetched one at a time
        /// with downloadXML, every *.xml in the folder is imported and then deleted, the user is
        /// asked about each catalog, and rows without a link are stored afterwards. Their indexes
        /// are kept in errores.
        /// </summary>
        private void DescargarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            #region Old Code
            try
            {
                SetProgramMessage("Procesando");
                SplashScreenManager2.ShowWaitForm();
                SplashScreenManager2.SetWaitFormCaption("Procesando.");
                CLS_SATBot satBot = new CLS_SATBot();
                XMLSATHandler satCatch = new XMLSATHandler();
                CLS_GeneralConfig_BAL generalConfigBal = new CLS_GeneralConfig_BAL();
                DataTable data = CLS_SATBot.FormatTable();
                satBot.getResultsDataTable(SATwebBrowser, data);
                if (data.Rows.Count > 0)
                {
                    SplashScreenManager2.SetWaitFormCaption("Descargando...");
                    string cookie = XMLSATHandler.getCookie(SATwebBrowser.Document.Url.ToString());
                    // Holds row indexes into data, not UUIDs, so the later cancellation pass must
                    // read from the same, unchanged data table.
                    List<int> errores = new List<int>();
                    string folder = satBot.getFolder(SATwebBrowser);
                    for (int i = 0; i < data.Rows.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(data.Rows[i]["XML"].ToString()))
                        {
                            try
                            {
                                satCatch.downloadXML(data.Rows[i]["UUID"].ToString(), folder,
                                    data.Rows[i]["XML"].ToString(), cookie);
                            }
                            catch (System.TimeoutException)
                            {
                                // Both catch clauses skip to the next row, so a failed row is not
                                // counted in the "Descargados" text. For example, a timeout on row
                                // 3 leaves the display at 2 until row 4 finishes.
                                continue;
                            }
                            catch (System.Exception)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            errores.Add(i);
                        }
                        SetProgramMessage($"Descargados: {i+1}");
                        SplashScreenManager2.SetWaitFormDescription($" {i+1} de {data.Rows.Count} comprobantes");
                        Application.DoEvents();
                    }
                    SplashScreenManager2.SetWaitFormCaption("Importando al sistema.");
                    SplashScreenManager2.SetWaitFormDescription("");
                    int count = 1;
                    CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL();
                    CLS_BitacoraInfo bitacoraInfo = new CLS_BitacoraInfo();
                    try
                    {
                        CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL { ConnectionString = BitacoraBAL.ConnectionString };
                        CLS_CompaniaInfo companyInfo = companiaBAL.GetCompaniaInfo();
                        // Import stops with an explanatory message when no company is configured,
                        // before any file is read.
                        if (companyInfo == null)
                        {
                            throw new Exception("Primero debe establecer la configuración de la empresa.");
                        }
                        DirectoryInfo directory = new DirectoryInfo(folder);
                        CLS_IoXML_BAL IoXml = new CLS_IoXML_BAL();
                        List<CLS_gMaestraInfo> lstGmaestraInfo = new List<CLS_gMaestraInfo>();
                        CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
                        CLS_gComproanteSAT_BAL comprobanteBAL = new CLS_gComproanteSAT_BAL();
                        string UUID = "";
                        int idBitacora = 0;
                        #region BookDataSets
                        ClientsDataset = new CLS_BookDataset("eClient", "1 > 2",
                                        null, gMaestraBAL.ConnectionString);
                        SuppliersDataset = new CLS_BookDataset("eClient", "1 > 2",
                                        null, gMaestraBAL.ConnectionString);
                        TrabajadorDataset = new CLS_BookDataset("eTrabajador", "1 > 2",
                                        null, gMaestraBAL.ConnectionString);
                        ProductDataset = new CLS_BookDataset("eProduct", "1 > 2",
                                        null, gMaestraBAL.ConnectionString);
                        SupplierProductDataset = new CLS_BookDataset("eProductSupplier", "1 > 2",
                                        null, gMaestraBAL.ConnectionString);
                        TrabajadorProductDataset = new CLS_BookDataset("eProductTrabajador", "1 > 2",
                                        null, gMaestraBAL.ConnectionString);
                        #endregion
                        FileInfo[] files = directory.GetFiles("*.xml");
                        foreach (var file in files)
                        {
                            try
                            {
                                SplashScreenManager2.SetWaitFormDescription($" {count} de {data.Rows.Count} comprobantes");
                                Application.DoEvents();
                                CLS_gMaestraInfo gMaestraObj = IoXml.GetXMLInfo(file.FullName, ref bitacoraInfo);
                                bitacoraInfo = new CLS_BitacoraInfo();
                                // Replaces the object that GetXMLInfo just filled with the
                                // bitacora entity for idBitacora. That id stays 0 throughout this
                                // method.
                                bitacoraInfo = BitacoraBAL.GetEntityObjects(idBitacora);
                                Comprobante comprobante = Comprobante.LoadFromFile(file.FullName);
                                if (gMaestraObj == null)
                                {
                                    throw new Exception("No he podido crear el objeto gMaestraInfo");
                                }
                                CLS_ReciboSAT_BAL reciboBAL = new CLS_ReciboSAT_BAL();
                                // Payroll receipts are also saved through CLS_ReciboSAT_BAL. Save
                                // returns ClaveNomina and reports the receipt version through ref,
                                // TipoNomina comes from the first concept's description, and
                                // version "1.2" selects the 1.2 filler.
                                if (gMaestraObj.Origen == "Recibos de Nómina")
                                {
                                    string version = "";
                                    gMaestraObj.ClaveNomina = reciboBAL.Save(file.FullName, comprobante, ref version, gMaestraObj.uuid);
                                    gMaestraObj.TipoNomina = comprobante.Conceptos[0].descripcion;
                                    if (version == "1.2")
                                    {
                                        reciboBAL.FillgMaestraObjectWithRecibo12(ref gMaestraObj, file.FullName);
                                    }
                                    else
                                    {
                                        reciboBAL.FillgMaestraObjectWithRecibo(ref gMaestraObj, file.FullName);
                                    }
                                }
                                // Only comprobantes not yet stored are saved in full and feed the
                                // catalog datasets. Stored ones only have their Cancelado flag
                                // refreshed from the grid.
                                if (!gMaestraBAL.ExistComprobante(gMaestraObj.uuid))
                                {
                                    gMaestraObj.IsValid = true;
                                    // Looks up the grid row by the upper-cased UUID. If no row
                                    // matches, [0] throws, the file is logged as failed, and the
                                    // file is not deleted.
                                    if (string.Equals(data.Select("UUID ='" + 
                                                                  gMaestraObj.uuid.ToUpper() + "'")[0]["Estado"].ToString().ToUpper(),
                                                                  "CANCELADO"))
                                    {
                                        gMaestraObj.Cancelado = true;
                                    }
                                    else
                                    {
                                        gMaestraObj.Cancelado = false;
                                    }
                                    CLS_AdditionalComponentsBAL additionalComponents = new CLS_AdditionalComponentsBAL();
                                    additionalComponents.FillAdditionalBooks(gMaestraObj.Origen, file.FullName, ref ClientsDataset,
                                        ref SuppliersDataset, ref TrabajadorDataset, ref ProductDataset,
                                        ref SupplierProductDataset, ref TrabajadorProductDataset);
                                    int id = gMaestraBAL.Save(gMaestraObj);
                                    // The gComprobante detail is written only when Save returns a
                                    // positive id, which it references. Otherwise no detail is
                                    // stored and the bitacora message is left unset.
                                    if (id > 0)
                                    {
                                        CLS_gComprobanteInfo gComprobanteObj =
                                            CLS_IoXMLBAL.CreategComprobanteObject(file.FullName, id,
                                                gMaestraObj.VersionCFDI);
                                        if (gComprobanteObj == null)
                                        {
                                            throw new Exception(
                                                "Se ha producido un error por lo que no he podido guardar la informacion del comprobante.");
                                        }
                                        comprobanteBAL.Save(gComprobanteObj);
                                        bitacoraInfo.IdgMaestra = id;
                                        bitacoraInfo.Message = "Importado ok";
                                    }
                                }
                                else
                                {
                                    gMaestraObj = gMaestraBAL.GetEntityObjectsByUUID(gMaestraObj.uuid,
                                        new CLS_gMaestraSATFieldNames());
                                    if (string.Equals(data.Select("UUID ='" + 
                                                                  gMaestraObj.uuid.ToUpper() + "'")[0]["Estado"].ToString().ToUpper(),
                                                                   "CANCELADO"))
                                    {
                                        gMaestraObj.Cancelado = true;
                                    }
                                    else
                                    {
                                        gMaestraObj.Cancelado = false;
                                    }
                                    gMaestraBAL.Save(gMaestraObj);
                                    // Records the existing Serie-Folio, so the bitacora shows
                                    // which stored comprobante the file matched.
                                    bitacoraInfo.Message = $"Ya existe el comprobante {gMaestraObj.Serie}-{gMaestraObj.Folio}";
                                }
                                UUID = gMaestraObj.XML;
                                bitacoraInfo.FileName = file.Name;
                                bitacoraInfo.FechaImportacion = DateTime.Now;
                                bitacoraInfo.XML = string.IsNullOrEmpty(UUID) ? "" : UUID;
                                bitacoraInfo.FullFileName = file.FullName;
                                bitacoraInfo.Origen = string.IsNullOrEmpty(gMaestraObj.Origen) ? "Desconocido" : gMaestraObj.Origen;
                                bitacoraInfo.FechaDeEvento = DateTime.Now;
                                bitacoraInfo.Usuario = gUsuario.Login;
                                bitacoraInfo.Evento = "Importación";
                                // A file is deleted only after it has been processed without an
                                // exception. Failed files remain in the folder for another
                                // attempt.
                                File.Delete(file.FullName);
                                count++;
                                if (bitacoraInfo != null)
                                {
                                    BitacoraBAL.Save(bitacoraInfo);
                                }
                            }
                            catch (Exception ex)
                            {
                                bitacoraInfo.Message = ex.Message;
                                if (bitacoraInfo != null)
                                {
                                    BitacoraBAL.Save(bitacoraInfo);
                                }
                            }
                        }
                        #region ClientsDataSet
                        // The wait form is closed before each question, so the prompt and the
                        // catalog form are not shown while it is still up.
                        if (ClientsDataset.HeaderTable != null && ClientsDataset.HeaderTable.Rows.Count > 0)
                        {
                            if (SplashScreenManager2.IsSplashFormVisible)
                            {
                                SplashScreenManager2.CloseWaitForm();
                            }
                            if (MessageBox.Show($"Se han encontrado {ClientsDataset.HeaderTable.Rows.Count} Clientes. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                using (var frm = new xANC180010())
                                {
                                    frm.setDataSource(ClientsDataset.HeaderTable);
                                    frm.Text = "Clientes";
                                    frm.ShowDialog();
                                }
                            }
                        }
                        #endregion
                        #region SuppliersDataset
                        if (SuppliersDataset.HeaderTable != null && SuppliersDataset.HeaderTable.Rows.Count > 0)
                        {
                            if (SplashScreenManager2.IsSplashFormVisible)
                            {
                                SplashScreenManager2.CloseWaitForm();
                            }
                            if (MessageBox.Show($"Se han encontrado {SuppliersDataset.HeaderTable.Rows.Count} Proveedores. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                using (var frm = new xANC180010())
                                {
                                    frm.setDataSource(SuppliersDataset.HeaderTable);
                                    frm.Text = "Proveedores";
                                    frm.ShowDialog();
                                }
                            }
                        }
                        #endregion
                        #region TrabajadorDataSet
                        if (TrabajadorDataset.HeaderTable != null && TrabajadorDataset.HeaderTable.Rows.Count > 0)
                        {
                            if (SplashScreenManager2.IsSplashFormVisible)
                            {
                                SplashScreenManager2.CloseWaitForm();
                            }
                            if (MessageBox.Show($"Se han encontrado {TrabajadorDataset.HeaderTable.Rows.Count} Trabajadores. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                using (var frm = new xANC180010())
                                {
                                    frm.setDataSource(TrabajadorDataset.HeaderTable);
                                    frm.Text = "Trabajadores";
                                    frm.ShowDialog();
                                }
                            }
                        }
                        #endregion
                        #region ProductDataSet
                        if (ProductDataset.HeaderTable != null && ProductDataset.HeaderTable.Rows.Count > 0)
                        {
                            if (SplashScreenManager2.IsSplashFormVisible)
                            {
                                SplashScreenManager2.CloseWaitForm();
                            }
                            if (MessageBox.Show($"Se han encontrado {ProductDataset.HeaderTable.Rows.Count} Productos. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                using (var frm = new xANC190010())
                                {
                                    frm.setDataSource(ProductDataset.HeaderTable);
                                    frm.Text = "Productos";
                                    frm.ShowDialog();
                                }
                            }
                        }
                        #endregion
                        #region SupplierProductDataset
                        if (SupplierProductDataset.HeaderTable != null && SupplierProductDataset.HeaderTable.Rows.Count > 0)
                        {
                            if (SplashScreenManager2.IsSplashFormVisible)
                            {
                                SplashScreenManager2.CloseWaitForm();
                            }
                            if (MessageBox.Show($"Se han encontrado {SupplierProductDataset.HeaderTable.Rows.Count} Productos de proveedor. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                using (var frm = new xANC190010())
                                {
                                    frm.setDataSource(SupplierProductDataset.HeaderTable);
                                    frm.Text = "Productos Proveedores";
                                    frm.ShowDialog();
                                }
                            }
                        }
                        #endregion
                        #region TrabajadorProductDataset
                        if (TrabajadorProductDataset.HeaderTable != null && TrabajadorProductDataset.HeaderTable.Rows.Count > 0)
                        {
                            if (SplashScreenManager2.IsSplashFormVisible)
                            {
                                SplashScreenManager2.CloseWaitForm();
                            }
                            if (MessageBox.Show($"Se han encontrado {TrabajadorProductDataset.HeaderTable.Rows.Count} Productos de trabajadores. Desea guardarlos?", "Atención", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                using (var frm = new xANC190010())
                                {
                                    frm.setDataSource(TrabajadorProductDataset.HeaderTable);
                                    frm.Text = "Productos Trabajador";
                                    frm.ShowDialog();
                                }
                            }
                        }
                        #endregion
                        // Applies to every errores row the same rule as importFaltantes: a stored
                        // UUID is marked canceled, and a new one gets a minimal record from the
                        // grid columns. Any exception silently ends the pass.
                        if (errores.Count > 0)
                        {
                            try
                            {
                                if (!SplashScreenManager2.IsSplashFormVisible)
                                {
                                    SplashScreenManager2.ShowWaitForm();
                                }
                                SplashScreenManager2.SetWaitFormCaption("Verificando Cancelados.");
                                SplashScreenManager2.SetWaitFormDescription("");
                                foreach (int index in errores)
                                {
                                    if (gMaestraBAL.ExistComprobante(data.Rows[index]["UUID"].ToString()))
                                    {
                                        CLS_gMaestraInfo gMaestraInfo;
                                        gMaestraInfo = gMaestraBAL.GetEntityObjectsByUUID(data.Rows[index]["UUID"].ToString(), new CLS_gMaestraSATFieldNames());
                                        gMaestraInfo.Cancelado = true;
                                        gMaestraBAL.Save(gMaestraInfo);
                                    }
                                    else
                                    {
                                        CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                                        gMaestraInfo.uuid = data.Rows[index]["UUID"].ToString();
                                        gMaestraInfo.RFCEmisor = data.Rows[index]["RFC Emisor"].ToString();
                                        gMaestraInfo.RFCReceptor = data.Rows[index]["RFC Receptor"].ToString();
                                        gMaestraInfo.RazonSocialEmisor = data.Rows[index]["Razón Social Emisor"].ToString();
                                        gMaestraInfo.RazonSocialReceptor = data.Rows[index]["Razón Social Receptor"].ToString();
                                        gMaestraInfo.FechaFacturacion = Convert.ToDateTime(data.Rows[index]["Fecha de Emisión"]);
                                        gMaestraInfo.FechaTimbrado = Convert.ToDateTime(data.Rows[index]["Fecha de Timbrado"]);
                                        gMaestraInfo.Total = Convert.ToDouble(data.Rows[index]["Total"].ToString().Replace("$", "").Replace(",", "."));
                                        gMaestraInfo.TipoComprobante = data.Rows[index]["Tipo Comprobante"].ToString().ToUpper();
                                        gMaestraInfo.Cancelado = string.Equals(data.Rows[index]["Estado"].ToString().ToUpper(), "CANCELADO") ? true : false;
                                        gMaestraBAL.Save(gMaestraInfo);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Informacion",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    finally
                    {
                        if (SplashScreenManager2.IsSplashFormVisible)
                        {
                            SplashScreenManager2.CloseWaitForm();
                        }
                    }
                }
                else
                {
                    SetProgramMessage("");
                }
                // Shown whether or not the grid had rows, and after the inner catch has already
                // reported any import error.
                MessageBox.Show("Proceso Finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // When the wait form is visible, the outer catch only closes it and shows no
                // message. The error text appears only when the wait form was already hidden.
                if (SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.CloseWaitForm();
                }
                else
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs the full download and import. The order matters: downloadComprobantes fills
        /// ComprobantesSAT and returns the folder, import fills the catalog datasets the prompts
        /// read, and showErrors shows the marks both left. If import throws, for example on an
        /// empty grid that returns "", the remaining steps are skipped and the catch shows the
        /// message.
        /// </summary>
        private void DescargarbarButtonItem_ItemClickV2(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                string folder = "";
                downloadComprobantes(out folder);
                import(folder);
                importClients();
                importSuppliers();
                importWorkers();
                importProducts();
                importSupplierProducts();
                importWorkerProducts();
                showErrors();
                // Returning to the portal can close this form through DocumentCompleted. The final
                // message box still appears, because this handler finishes first.
                SATwebBrowser.Navigate(portalSAT);
                // Reports the Fecha de Emisión of the last grid row in portal order, which may not
                // be the latest date. For example, with 3 rows it reads Rows[2].
                string msg = ComprobantesSAT != null && ComprobantesSAT.Rows.Count > 0 ?
                    $"Fecha del último comprobante importado: {Convert.ToDateTime(ComprobantesSAT.Rows[ComprobantesSAT.Rows.Count - 1]["Fecha de Emisión"])}" : "";
                MessageBox.Show($"Proceso Finalizado.{Environment.NewLine}{msg}", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                if (SplashScreenManager2.IsSplashFormVisible)
                {
                    SplashScreenManager2.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Runs once for each *.xml file that the watcher sees being created. It advances the
        /// counter, reopens the wait form if another step closed it, and marks the ComprobantesSAT
        /// row whose UUID equals the file name up to its first dot.
        /// </summary>
        private void onCreated(object sender, FileSystemEventArgs e)
        {
            rowIndex++;
            if (!SplashScreenManager2.IsSplashFormVisible)
            {
                SplashScreenManager2.ShowWaitForm();
            }
            SplashScreenManager2.SetWaitFormDescription($"{rowIndex} de {ArchivosDescargables} Comprobantes.");
            CLS_SATBot.ReportRowAsDownloaded(e.Name.Substring(0, e.Name.IndexOf('.')), ComprobantesSAT);
        }

        /// <summary>
        /// Reacts to each finished page load, including frames. It fills the login form, closes the
        /// form on the main portal address, and retries or reports known login error pages. Any
        /// exception becomes a warning in the program message bar, and the form stays open.
        /// </summary>
        void SATwebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                if (SATwebBrowser.Document == null)
                {
                    return;
                }

                // Condición para la segunda pantalla de inicio de sesion del SAT, hubo cambios en la forma
                // de acceder al portal y ya no funcionaba la primera version
                const string loginRegexPattern2 = @"cfdiau\.sat\.gob\.mx\/nidp\/wsfed\/ep\?id=SATUPCFDiCon&sid=\d+&option=credential&sid=\d+";
                // The pattern is matched against the raw URL, and the fields are filled only once
                // the page reports Complete and its body has text. The values come from
                // CompanyInfo and generalConfig loaded in Shown; the form is filled but not
                // submitted.
                Regex loginRegex2 = new Regex(loginRegexPattern2);
                Match loginMatch2 = loginRegex2.Match(SATwebBrowser.Url.ToString());
                if (loginMatch2.Success && SATwebBrowser.ReadyState == WebBrowserReadyState.Complete && string.IsNullOrEmpty(SATwebBrowser.Document.Body.InnerText) == false)
                {
                    SATwebBrowser.Document?.GetElementById("rfc").SetAttribute("value", CompanyInfo.Rfc);
                    SATwebBrowser.Document?.GetElementById("password").SetAttribute("value", generalConfig.ContrasenaSAT);
                }

                // Se cierra la ventana web cuando se vuelve a la pantalla del menu principal del sat
                var url = new Uri(portalSAT);
                // Reaching the portal's main address means the session is established: the retry
                // counter is cleared, the browser is published through WebSAT, and the form
                // closes.
                if (SATwebBrowser.Url == url)
                {
                    redirectAttempts = 0;
                    WebSAT = SATwebBrowser;
                    this.Close();
                }

                const string patronListaDocumentosConError = @"cfdiau\.sat\.gob\.mx\/nidp\/wsfed_portalCFDI\.jsp\?wa=[^&]+&wtrealm=[^&]+&wctx=[^&]+&id=[^&]+&ru=[^&]+&wct=[^&]+&wreply=[^&]+";
                Regex lstProductsAndServicesRegex = new Regex(patronListaDocumentosConError);
                // The URL is decoded before matching, so the fixed parameter names in the pattern
                // match even when the portal sends them percent-encoded.
                Match lstProductsAndServicesMatch = lstProductsAndServicesRegex.Match(HttpUtility.UrlDecode(SATwebBrowser.Url.ToString()));

                if (lstProductsAndServicesMatch.Success == true && string.IsNullOrEmpty(SATwebBrowser.Document.Body.InnerText))
                {
                    // Retries are limited by the shared counter. Attempts 0 to 4 each reload the
                    // portal, and a sixth empty page throws. After 3 empty-page retries, a "cerrar
                    // tu explorador" page throws at once, because that case allows only 3.
                    if(redirectAttempts >= 5)
                    {
                        throw new Exception("No se logro iniciar sesión, el portal del sat no responde.");
                    }
                    redirectAttempts++;
                    SATwebBrowser.Navigate(portalSAT);
                }

                if (lstProductsAndServicesMatch.Success == true && SATwebBrowser.Document.Body.InnerText.ToString().ToLower().Contains("cerrar tu explorador"))
                {
                    if(redirectAttempts >= 3)
                    {
                        throw new Exception("No se logro iniciar sesión, el portal del sat no responde.");
                    }
                    redirectAttempts++;
                    SATwebBrowser.Navigate(portalSAT);
                }

                // The session-limit page is not retried. Its full text is surfaced as the warning,
                // so the user sees the portal's own explanation.
                if (lstProductsAndServicesMatch.Success == true && SATwebBrowser.Document.Body.InnerText.ToString().ToLower().Contains("sesiones permitidas"))
                {
                    throw new Exception(SATwebBrowser.Document.Body.InnerText.ToString());
                }
            }
            catch (System.Exception ex)
            {
                SetProgramMessage("Advertencia: " + ex.Message);
            }

        }
        /// <summary>
        /// Loads CompanyInfo and generalConfig before attaching DocumentCompleted and navigating,
        /// so the login fill has its values when the first page arrives. Error messages longer than
        /// 100 characters are cut to their first 100.
        /// </summary>
        private void xANC490010_Shown(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.GetType().Name;
                CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                CompanyInfo = companiaBAL.GetCompaniaInfo();
                CLS_GeneralConfig_BAL generalConfigBal = new CLS_GeneralConfig_BAL();
                generalConfig = generalConfigBal.GetGeneralConfigInfo();

                SATwebBrowser.DocumentCompleted += SATwebBrowser_DocumentCompleted;
                SATwebBrowser.Navigate(portalSAT);
            }
            catch (Exception ex)
            {
                MessageBox.Show("xANC490010_Shown: ha ocurrido un error, por favor intente mas tarde" + Environment.NewLine + (ex.Message.Length > 100 ? ex.Message.Substring(0, 100) : ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarButtonItem VolverbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DescargarbarButtonItem;
        private DevExpress.Utils.ImageCollection LargeImage;
        private DevExpress.XtraBars.Ribbon.RibbonPage OperacioribbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup NavegacionPageGroup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ProcesosPageGroup;
        private System.Windows.Forms.WebBrowser SATwebBrowser;
        private DevExpress.XtraBars.BarButtonItem HomebarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ActualizrButtonItem;
        /// <summary>
        /// One wait form serves every long step, and steps nest. downloadComprobantes calls
        /// downloadParallel, whose onCreated reopens the form, and importFaltantes closes it
        /// mid-run. For this reason every show and close is guarded by IsSplashFormVisible.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager SplashScreenManager2;

        /// <summary>
        /// Disposes the components container, which owns LargeImage, before the base form releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the ribbon and the docked browser and binds the handlers. Descargar goes to
        /// DescargarbarButtonItem_ItemClickV2, and Volver, Inicio and Actualizar go to their
        /// navigation handlers. The form opens maximized, and the Operación ribbon page starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC490010));
            this.SplashScreenManager2 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), true, true);
            this.OperacioribbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.NavegacionPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.VolverbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.HomebarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ActualizrButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ProcesosPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DescargarbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.SATwebBrowser = new System.Windows.Forms.WebBrowser();
            this.LargeImage = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LargeImage)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.VolverbarButtonItem,
            this.DescargarbarButtonItem,
            this.HomebarButtonItem,
            this.ActualizrButtonItem});
            this.RibbonControl.LargeImages = this.LargeImage;
            this.RibbonControl.MaxItemId = 13;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.OperacioribbonPage});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(780, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.SATwebBrowser);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(780, 418);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(5, "Save-icon.png");
            // 
            // OperacioribbonPage
            // 
            this.OperacioribbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.NavegacionPageGroup,
            this.ProcesosPageGroup});
            this.OperacioribbonPage.Name = "OperacioribbonPage";
            this.OperacioribbonPage.Text = "A. Operación";
            this.OperacioribbonPage.Visible = false;
            // 
            // NavegacionPageGroup
            // 
            this.NavegacionPageGroup.ItemLinks.Add(this.VolverbarButtonItem);
            this.NavegacionPageGroup.ItemLinks.Add(this.HomebarButtonItem);
            this.NavegacionPageGroup.ItemLinks.Add(this.ActualizrButtonItem);
            this.NavegacionPageGroup.Name = "NavegacionPageGroup";
            this.NavegacionPageGroup.Text = "Navegación";
            // 
            // VolverbarButtonItem
            // 
            this.VolverbarButtonItem.Caption = "Volver";
            this.VolverbarButtonItem.Id = 9;
            this.VolverbarButtonItem.ImageOptions.LargeImageIndex = 0;
            this.VolverbarButtonItem.Name = "VolverbarButtonItem";
            this.VolverbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.VolverbarButtonItem_ItemClick);
            // 
            // HomebarButtonItem
            // 
            this.HomebarButtonItem.Caption = "Inicio";
            this.HomebarButtonItem.Id = 11;
            this.HomebarButtonItem.ImageOptions.LargeImageIndex = 2;
            this.HomebarButtonItem.Name = "HomebarButtonItem";
            this.HomebarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HomebarButtonItem_ItemClick);
            // 
            // ActualizrButtonItem
            // 
            this.ActualizrButtonItem.Caption = "Actualizar";
            this.ActualizrButtonItem.Id = 12;
            this.ActualizrButtonItem.ImageOptions.LargeImageIndex = 4;
            this.ActualizrButtonItem.Name = "ActualizrButtonItem";
            this.ActualizrButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActualizrButtonItem_ItemClick);
            // 
            // ProcesosPageGroup
            // 
            this.ProcesosPageGroup.ItemLinks.Add(this.DescargarbarButtonItem);
            this.ProcesosPageGroup.Name = "ProcesosPageGroup";
            this.ProcesosPageGroup.Text = "Procesos";
            // 
            // DescargarbarButtonItem
            // 
            this.DescargarbarButtonItem.Caption = "Descargar";
            this.DescargarbarButtonItem.Id = 10;
            this.DescargarbarButtonItem.ImageOptions.LargeImageIndex = 3;
            this.DescargarbarButtonItem.Name = "DescargarbarButtonItem";
            this.DescargarbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DescargarbarButtonItem_ItemClickV2);
            // 
            // SATwebBrowser
            // 
            this.SATwebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SATwebBrowser.Location = new System.Drawing.Point(0, 0);
            this.SATwebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.SATwebBrowser.Name = "SATwebBrowser";
            this.SATwebBrowser.Size = new System.Drawing.Size(780, 418);
            this.SATwebBrowser.TabIndex = 0;
            // 
            // LargeImage
            // 
            this.LargeImage.ImageSize = new System.Drawing.Size(32, 32);
            this.LargeImage.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("LargeImage.ImageStream")));
            this.LargeImage.Images.SetKeyName(0, "back.png");
            this.LargeImage.Images.SetKeyName(1, "browser.png");
            this.LargeImage.Images.SetKeyName(2, "home.png");
            this.LargeImage.Images.SetKeyName(3, "Save-icon.png");
            this.LargeImage.Images.SetKeyName(4, "update.png");
            // 
            // xANC490010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 579);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC490010.IconOptions.Icon")));
            this.Name = "xANC490010";
            this.Text = "SATBrowser";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.xANC100010_Load);
            this.Shown += new System.EventHandler(this.xANC490010_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LargeImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
