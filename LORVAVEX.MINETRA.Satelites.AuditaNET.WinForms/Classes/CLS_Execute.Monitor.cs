/*
 * Exports comprobantes as PDF files and opens the AuditaNET screens and processes, each from a
 * list of positional string parameters. The PDF export confirms with the user, reads a
 * comma-separated UUID list (from the argument or from a session variable) and picks a target
 * folder. It then loads one Crystal report and exports one file per UUID, in batches of 200, on
 * background tasks that the calling thread waits on. Most screen launchers turn "1" into true, set
 * the form's properties and check permission slot 6 before the monitors open. The chosen tab text
 * decides whether a form is shown at all, and LoadedFromApplicationEvents decides between
 * Application.Run and ShowDialog. The parameters XML is rewritten from the embedded resource on
 * every read, and the Guardata loads start an external process and block until it exits.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using CrystalDecisions.CrystalReports.Engine;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.WinForms.eBook;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.Classes;
using DevExpress.XtraSplashScreen;
using wsc = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        
        /// <summary>
        /// Exports one PDF per selected UUID into a folder the user picks. When SessionID is
        /// anything other than "" (null included), the UUID argument is replaced by the session
        /// variable "EXE.&amp;UUID". Every failure, including a missing report or a lookup error,
        /// ends in the single message box of the outer catch, so callers never see an exception.
        /// </summary>
        private void PeformDescargarPDFTask(string UUID, string SessionID)
        {
            try
            {
                // Only an explicit Yes continues; No returns at once with no message and no
                // splash.
                if (System.Windows.Forms.MessageBox.Show("¿Desea exportar los PDFs seleccionados?.", "", System.Windows.Forms.MessageBoxButtons.YesNo
                    , System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;

                CLS_gMaestraSAT_BAL m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                string[] UUIDs = null;
                string OutputNameFormat = string.Empty;

                // The configuration is read once, and its FormatOutputName is applied to every
                // exported file name through GetMaestraOutputFileName.
                CLS_GeneralConfig_Info Configs = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();

                OutputNameFormat = Configs.FormatOutputName;
                
                if (SessionID != "")
                {
                    bool exist = true;

                    // The exist flag goes in by reference but is not read afterwards; only the
                    // returned string is checked, on the next statement.
                    UUID = new LORVAVEX.MINETRA.CoreFoundation.eBook.CLS_SESS_VARS(SessionID).getVar("EXE.&UUID", ref exist);
                }

                // Split keeps every piece as it is, with no trimming, so "A,B" gives two lookups
                // and a trailing comma adds an empty last entry.
                if (string.IsNullOrEmpty(UUID)) throw new Exception("No se seleccionó ningún elemento a exportar");

                char splitter = ',';
                UUIDs = UUID.Split(splitter);
                string savePath = "";

                // The dialog only serves to choose a folder; the file name typed is thrown away
                // and just its directory is kept.
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.FileName = "Save Here";
               
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    savePath = System.IO.Path.GetDirectoryName(sfd.FileName);
                    // If no directory can be taken from the chosen path, the method returns
                    // silently, before the splash opens.
                    if (string.IsNullOrEmpty(savePath)) return;
                    try
                    {
                        SetMessageToSplash("EXPORTANDO PDF(s)", "Iniciando descarga...");

                        #region Secury & Performance
                        // The export runs on a thread-pool task while this thread blocks on
                        // task.Wait below. An exception thrown inside comes back wrapped in an
                        // AggregateException, whose message is what the catch underneath wraps
                        // again.
                        var task = Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                var range = 200;
                                // Batch arithmetic: m = Length / 200, and the loop makes m + 1
                                // passes over [lastSaveItems, temp). For 450 UUIDs: m = 2, passes
                                // [0,200), [200,400), [400,450). For exactly 400: passes [0,200),
                                // [200,400) and an empty third one. For 50: m = 0, temp starts at
                                // 50, one pass [0,50).
                                var m = UUIDs.Length / range;
                                int lastSaveItems = 0;
                                int temp = range;

                                // With fewer than 200 UUIDs the first window ends at the list
                                // length, so the index stays in range.
                                if (temp > UUIDs.Length) temp = UUIDs.Length;

                                CLS_gMaestraSATFieldNames FieldsMaestra = new CLS_gMaestraSATFieldNames();
                                // The first UUID is looked up only to choose the report. All items
                                // are then exported with that one report, whatever their own
                                // Origen.
                                LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo gMaestraInfo = m_gMaestraBAL.GetEntityObjectsByUUID(UUIDs[0].ToString(), FieldsMaestra);

                                #region Take the report
                                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL m_ReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();

                                CLS_ReportInfo ReportInfo;

                                // A trimmed Origen that exactly matches "Recibos de Nómina" (case
                                // and accent sensitive) selects GetRecibosSAT; any other value
                                // selects GetComprobantesSAT.
                                ReportInfo = String.Equals(gMaestraInfo.Origen.Trim(), "Recibos de Nómina".Trim()) ? m_ReportBAL.GetReport("GetRecibosSAT") : m_ReportBAL.GetReport("GetComprobantesSAT");


                                if (ReportInfo == null) throw new Exception("No se ha encontrado el reporte.");

                                // The .rpt file is resolved under the RPT folder next to the
                                // executable, from the report's Id.
                                string RPTFilePath = m_ReportBAL.GetRPTFilePath(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "RPT"), ReportInfo.Id);
                                
                                ReportDocument _rpt = null;

                                // With a blank UsernameEstuder the report is loaded without a
                                // connection string; otherwise SystemConnectionString is passed to
                                // LoadRPT.
                                if (string.IsNullOrWhiteSpace(LORVAVEX.PROCNASA.GLOBAL.CONFIG.UsernameEstuder))
                                    _rpt = CLS_Report.LoadRPT(RPTFilePath, null);
                                else
                                    _rpt = CLS_Report.LoadRPT(RPTFilePath, null, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                                #endregion

                                #region Loop

                                for (int i = 0; i < m + 1; i++)
                                {
                                    #region Performance & Secury
                                    // Each batch gets its own task, which is waited on at once, so
                                    // batches run one after another and never share the report
                                    // concurrently.
                                    var innerTask = Task.Factory.StartNew(() =>
                                    {
                                        try
                                        {

                                            for (int j = lastSaveItems; j < temp; j++)
                                            {
                                                // This overwrites the gMaestraInfo captured from the
                                                // outer scope on every item, so after the loop it
                                                // holds the last exported record.
                                                gMaestraInfo = m_gMaestraBAL.GetEntityObjectsByUUID(UUIDs[j], FieldsMaestra);

                                                // The file name comes from the configured format
                                                // plus ".PDF". Two records that give the same name
                                                // map to the same path in the chosen folder.
                                                string OutputFileName = $"{m_gMaestraBAL.GetMaestraOutputFileName(gMaestraInfo, OutputNameFormat)}.PDF";

                                                string savePathFile = System.IO.Path.Combine(savePath, OutputFileName);

                                                // rpt is a second reference to the one loaded
                                                // report, not a copy. Only the @gMaestraIds
                                                // parameter changes between exports, holding the
                                                // current record's ID as text.
                                                var rpt = _rpt;
                                                rpt.SetParameterValue("@gMaestraIds", gMaestraInfo.ID.ToString());
                                                rpt.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, savePathFile);

                                                // The progress text uses j + 1 against the full list
                                                // length, so item 201 of 450 reads "Descargando 201
                                                // de 450".
                                                SetMessageToSplash("EXPORTANDO PDF(s)", $"Descargando {j + 1} de {UUIDs.Length} elementos");
                                            }

                                        }
                                        catch (Exception ex3)
                                        {
                                            // The inner failure is rethrown with a prefix and
                                            // stack trace. Because innerTask.Wait rethrows it
                                            // wrapped, the outer task's catch receives an
                                            // AggregateException.
                                            throw new Exception("PeformDescargarPDFInnerSubTask : " + ex3.Message + System.Environment.NewLine + ex3.StackTrace);
                                        }
                                    });
                                    #endregion

                                    innerTask.Wait();
                                    // A full collection is forced after each batch of up to 200
                                    // exports, before the window moves on.
                                    System.GC.Collect();

                                    // The next window starts where this one ended and grows by
                                    // 200, capped at the list length; see the example above.
                                    lastSaveItems = temp;
                                    if (temp + range < UUIDs.Length)
                                        temp += range;
                                    else
                                        temp = UUIDs.Length;
                                }
                                #endregion
                            }
                            catch (Exception Ex)
                            {
                                throw new Exception("PeformDescargarPDFInnerMainTask : " + Ex.Message + System.Environment.NewLine + Ex.StackTrace);
                            }
                        });
                        #endregion
                        // Blocks the calling thread until every batch has finished or one has
                        // thrown.
                        task.Wait();
                    }
                    catch (Exception Ex)
                    {
                        // On failure the splash is closed here, before the rethrow reaches the
                        // outer message box; on success it is closed after the wait, further down.
                        CloseSplash();
                        throw new Exception("PeformDescargarPDFMainTask : " + Ex.Message + System.Environment.NewLine + Ex.StackTrace);
                    }
                    finally
                    {
                        // Runs on both success and failure, after the background task is done.
                        System.GC.Collect();
                    }
                    CloseSplash();
                    System.Windows.Forms.MessageBox.Show("Archivos descargados correctamente.", "Información",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                }
                else
                {
                    // Shown only when the save dialog is cancelled; nothing is exported and the
                    // splash was never opened.
                    System.Windows.Forms.MessageBox.Show("Descargar PDF Cancelado", "Información",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            catch (Exception Ex)
            {
                // Prefixes build up from the nested rethrows, so a batch error arrives as
                // "PeformDescargarPDFTask : PeformDescargarPDFMainTask : ..." followed by the
                // wrapped message.
                System.Windows.Forms.MessageBox.Show("PeformDescargarPDFTask : " + Ex.Message, "Información",
                     System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk,
                     System.Windows.Forms.MessageBoxDefaultButton.Button2, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>Abre la forma de Parámetros del AuditaNET</summary>
        /// <param name="Param">Parámetro</param>
        private void PerformParamAuditaNet(string Param)
        {
            // Exist is filled by GetParametrosAuditaNET but not used here. Any exception,
            // including one from the form, is swallowed and nothing is shown to the user.
            bool Exist = false;
            try
            {
                using (xANC270010 frmPADF = new xANC270010())
                {
                    // GetParametrosAuditaNET never throws and always returns a table, possibly
                    // empty, so the form is shown even when loading fails.
                    DataTable Source = GetParametrosAuditaNET(Param, ref Exist);

                    frmPADF.setDataSource(Source);
                    frmPADF.ShowDialog();
                }
            }
            catch (Exception) { }
        }

        /// <summary>Carga los datos del XML ParametrosAuditaNET</summary>
        /// <param name="Param">Parámetro</param>
        /// <param name="Exist">Indica si el parámetro solicitado existe en el XML</param>
        /// <returns>DataTable</returns>
        private DataTable GetParametrosAuditaNET(string Param, ref bool Exist)
        {
            // Source starts as an empty table, and that empty table is what callers get whenever
            // the XML cannot be read.
            DataSet DataSource = null;
            DataTable Source = new DataTable();
            Exist = false;
            string XMLPath = string.Empty;
            try
            {
                // The path depends on Environment.CurrentDirectory, not on the executable's
                // folder, so it changes with the working directory of the launch.
                XMLPath = $"{Environment.CurrentDirectory}\\ParametrosAuditaNET.xml";
                // Both branches end with the same file: it is always rewritten from the embedded
                // ParametrosAuditaNET resource. Edits made to the file on disk are therefore lost
                // on the next read.
                if (!System.IO.File.Exists(XMLPath))
                {
                    System.IO.StreamWriter stfile = new System.IO.StreamWriter(XMLPath);
                    stfile.Write(Properties.Resources.ParametrosAuditaNET);
                    stfile.Close();
                }
                else
                {
                    System.IO.File.Delete(XMLPath);
                    System.IO.StreamWriter stfile = new System.IO.StreamWriter(XMLPath);
                    stfile.Write(Properties.Resources.ParametrosAuditaNET);
                    stfile.Close();
                }

                DataSource = new DataSet();
                DataSource.ReadXml(XMLPath);

                // DataSource is always non-null at this point, so the check only depends on
                // ReadXml having produced at least one table.
                if (DataSource != null && DataSource.Tables.Count > 0)
                {
                    Source = DataSource.Tables[0];

                    foreach (DataRow row in Source.Rows)
                    {
                        // Param is compared case-sensitively with the trimmed Parameter column.
                        // Exist becomes true only for the first match that also has a non-blank
                        // Description, and the scan stops there. A null Param throws here; the
                        // catch below swallows it and the already loaded table is returned with
                        // Exist false.
                        if (Param.Equals(row["Parameter"].ToString().Trim()))
                        {
                            if (!string.IsNullOrEmpty(row["Description"].ToString().Trim()))
                            {
                                Exist = true;
                                break;
                            }
                        }
                    }
                    // The whole table is returned whether or not Param was found; Exist is the
                    // only signal of a match.
                    if (Source.Rows.Count > 0)
                        return Source;
                }
                else
                {
                    // This throw is caught by the empty catch just below, so an XML without tables
                    // yields an empty DataTable instead of an error.
                    throw new Exception("El archivo ParametrosAuditaNET.xml no tiene registros.");
                }
            }
            catch (Exception) { }
            return Source;
        }

        /// <summary>Realiza la carga del Guardata 'Pagos Emitidos'</summary>
        private void performPagosEmitidosGuardata()
        {
            // Guardata.exe runs from the application folder, receives the user's login as a quoted
            // argument and the password through its environment (an empty argument in its place),
            // and gets "GBB" as the load code for issued payments.
            // The caller blocks until the process exits.
            System.Diagnostics.Process ProcesoGuardata = new System.Diagnostics.Process();
            ProcesoGuardata.StartInfo.FileName = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Guardata.exe");
            ProcesoGuardata.StartInfo.Arguments = QuoteArgument(gUsuario.Login) + " \"\" GBB";
            ProcesoGuardata.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            ProcesoGuardata.StartInfo.WorkingDirectory = System.Environment.CurrentDirectory;
            ProcesoGuardata.Start();
            ProcesoGuardata.WaitForExit();
        }

        /// <summary>Realiza la carga del Guardata 'Pagos Recibidos'</summary>
        private void performPagosrecibidosGuardata()
        {
            // Same launch and blocking wait as performPagosEmitidosGuardata; only the load code
            // differs, "GBA" here.
            System.Diagnostics.Process ProcesoGuardata = new System.Diagnostics.Process();
            ProcesoGuardata.StartInfo.FileName = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Guardata.exe");
            ProcesoGuardata.StartInfo.Arguments = QuoteArgument(gUsuario.Login) + " \"\" GBA";
            ProcesoGuardata.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            ProcesoGuardata.StartInfo.WorkingDirectory = System.Environment.CurrentDirectory;
            ProcesoGuardata.Start();
            ProcesoGuardata.WaitForExit();
        }

        /// <summary>Realiza la corrección de DocRelacionados por Año y Mes</summary>
        /// <param name="yyyy">Año dentro de PAPER</param>
        /// <param name="mm">Mes dentro de PAPER</param>
        private void CorregirPaper(int yyyy, int mm)
        {
            // Year and month go straight to the data layer with no range check here.
            new CLS_Paper_DAL().CorregirDocumentosRelacionados(yyyy, mm);
        }

        /// <summary>
        /// Despliega el Gestor de Agrupaciones SAT
        /// </summary>
        private void performgAgrupacionesSAT()
        {
            performForm(new xANC290010());
        }

        /// <summary>
        /// Reads positional parameters: [0] "0" or "1" selects article and title, [1] "START" sets
        /// AutoVerify, [2] "0"/"1"/"2" sets Origin, [3] "0" turns VerRelacion off, [4] "1" keeps
        /// SendMail on, [5] picks the mail type. Example {"1","START","2","0","0","2"} gives 69-B
        /// with auto verify, Clients, no relation view, no mail and OnlyNewAndWithoutIncident. An
        /// empty list throws on [0], and nothing here catches it.
        /// </summary>
        private void performArticulo69Persolizado(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                xANP200111 _xANC280010 = new xANP200111();
             
                //Default
                _xANC280010.VerRelacion = xANP200111.VerRelacionType.Yes;
                // The defaults are set before parsing, so entries that are missing keep
                // VerRelacion Yes and SendMail true.
                _xANC280010.SendMail = true;
                
                // A first value other than "0" or "1" leaves CurrentArticle and Text at the form's
                // own defaults.
                if (ParameterList[0].ToString() == "0")
                {
                    _xANC280010.CurrentArticle = xANP200111.ArticleType.Articulo69;
                    _xANC280010.Text = "Articulo 69";
                }
                if (ParameterList[0].ToString() == "1")
                {
                    _xANC280010.CurrentArticle = xANP200111.ArticleType.Articulo69B;
                    _xANC280010.Text = "Articulo 69-B";
                }
                if (ParameterList.Count > 1)
                {
                    if (ParameterList[1] != null)
                    {
                        if (ParameterList[1].ToString() == "START")
                        {
                            _xANC280010.AutoVerify = xANP200111.AutoStart.Yes;
                        }
                    }
                }
                // Origin is forced to All only when the list has at most two entries. A null or
                // unknown third entry leaves Origin at the form's default.
                if (ParameterList.Count > 2)
                {
                    if (ParameterList[2] != null)
                    {
                        if (ParameterList[2].ToString() == "0")
                            _xANC280010.Origin = xANP200111.OriginType.All;

                        else if (ParameterList[2].ToString() == "1")
                            _xANC280010.Origin = xANP200111.OriginType.Suppliers;

                        else if (ParameterList[2].ToString() == "2")
                            _xANC280010.Origin = xANP200111.OriginType.Clients;
                    }
                }
                else
                {
                    _xANC280010.Origin = xANP200111.OriginType.All;
                }
                if (ParameterList.Count > 3)
                {
                    // There is no null check on [3], so a null fourth entry throws on ToString.
                    if (ParameterList[3].ToString() == "0")
                        _xANC280010.VerRelacion = xANP200111.VerRelacionType.No;
                }
                if (ParameterList.Count > 4)
                {
                    if (ParameterList[4] != null)
                    {
                        // Any value other than "1", including "0" or "", turns mail off once a
                        // fifth entry is present.
                        _xANC280010.SendMail = ParameterList[4].ToString() == "1" ? true : false;
                    }
                }
                if (ParameterList.Count > 5)
                {
                    if (ParameterList[5] != null)
                    {
                        // "1" and "2" select the restricted mail types; any other non-null sixth
                        // value falls back to All.
                        if (ParameterList[5].ToString() == "1")                       
                            _xANC280010.JustNew = xANP200111.TypeMail.JustNew;
                        
                        else if (ParameterList[5].ToString() == "2")                        
                            _xANC280010.JustNew = xANP200111.TypeMail.OnlyNewAndWithoutIncident;
                        
                        else                        
                            _xANC280010.JustNew = xANP200111.TypeMail.All;
                        
                    }
                }

                performForm(_xANC280010);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

        }
        /// <summary>
        /// Takes the same first three parameters as performArticulo69Persolizado for form
        /// xANP200211. It has no VerRelacion, SendMail or mail-type options, and any further
        /// entries are ignored.
        /// </summary>
        private void performArticulo69Persolizado2(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                xANP200211 _xANC280010 = new xANP200211();

                if (ParameterList[0].ToString() == "0")
                {
                    _xANC280010.CurrentArticle = xANP200211.ArticleType.Articulo69;
                    _xANC280010.Text = "Articulo 69";
                }
                if (ParameterList[0].ToString() == "1")
                {
                    _xANC280010.CurrentArticle = xANP200211.ArticleType.Articulo69B;
                    _xANC280010.Text = "Articulo 69-B";
                }
                if (ParameterList.Count > 1)
                {
                    if (ParameterList[1] != null)
                    {
                        if (ParameterList[1].ToString() == "START")
                        {
                            _xANC280010.AutoVerify = xANP200211.AutoStart.Yes;
                        }
                    }
                }
                if (ParameterList.Count > 2)
                {
                    if (ParameterList[2] != null)
                    {
                        if (ParameterList[2].ToString() == "0")
                            _xANC280010.Origin = xANP200211.OriginType.All;

                        else if (ParameterList[2].ToString() == "1")
                            _xANC280010.Origin = xANP200211.OriginType.Suppliers;

                        else if (ParameterList[2].ToString() == "2")
                            _xANC280010.Origin = xANP200211.OriginType.Clients;
                    }
                }
                else
                {
                    _xANC280010.Origin = xANP200211.OriginType.All;
                }
               
                performForm(_xANC280010);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

        }
        /// <summary>
        /// [1] is read only when the list has exactly two entries: "0" turns DetalladoFacturacion
        /// off and any other value turns it on. With one entry, or three or more, the form keeps
        /// its own default.
        /// </summary>
        private void performArticulo69And69BConcentrado(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                xANP200112 _xANP200110 = new xANP200112();

                if (ParameterList[0].ToString() == "0")
                {
                    _xANP200110.CurrentArticle = xANP200112.ArticleType.Articulo69;
                    _xANP200110.Text = "Articulo 69 Concentrado";
                }
                if (ParameterList[0].ToString() == "1")
                {
                    _xANP200110.CurrentArticle = xANP200112.ArticleType.Articulo69B;
                    _xANP200110.Text = "Articulo 69-B Concentrado";
                }

                if (ParameterList.Count == 2)
                {
                    if (ParameterList[1].ToString() == "0")
                    {
                        _xANP200110.DetalladoFacturacion = false;
                    }
                    else
                    {
                        _xANP200110.DetalladoFacturacion = true;
                    }
                }
                performForm(_xANP200110);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

        }

        private void performConfigurarXMLConcentrado()
        {
            xANP200113 _xANP200113 = new xANP200113();
            performForm(_xANP200113);
        }
        /// <summary>
        /// Despliega el Envío de Solicitudes SAT
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performEnvioSolicitud(List<string> ParameterList)
        {            
            xANC340010 ___xANC340010 = new xANC340010();
            
            // A non-empty list opens the form in automatic mode and hands the list over as is. A
            // null or empty list opens it manually with no parameters.
            if (ParameterList != null && ParameterList.Count > 0)
            {
                ___xANC340010.IsAuto = true;
                ___xANC340010.ParameterList = ParameterList;
                performForm(___xANC340010);
            }
            else
            {
                ___xANC340010.IsAuto = false;
                ___xANC340010.ParameterList = null;
                performForm(___xANC340010);
            }
        }
        /// <summary>
        /// Despliega el Envío de Solicitudes SAT (WS)
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performEnvioSolicitudWS(List<string> ParameterList)
        {
            xANC340012 ___xANC340012 = new xANC340012();
            // Same automatic/manual switch as performEnvioSolicitud, applied to form xANC340012.
            if (ParameterList != null && ParameterList.Count > 0)
            {
                ___xANC340012.IsAuto = true;
                ___xANC340012.ParameterList = ParameterList;
                performForm(___xANC340012);
            }
            else
            {
                ___xANC340012.IsAuto = false;
                ___xANC340012.ParameterList = null;
                performForm(___xANC340012);
            }
        }

        /// <summary>
        /// Ejecuta el proceso Monitor Solicitudes SAT
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performMonitorSAT(List<string> ParameterList)
        {
            // A null permission set ends the method silently. Otherwise slot 6 of the permission
            // set decides whether the monitor may open.
            CLS_PERMISOS _permissionPedimentos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

            if (_permissionPedimentos == null)
            {
                return;
            }
            if (_permissionPedimentos[6] == true)
            {
                if (ParameterList != null)
                {
                    xANC350010 _xANC350010 = new xANC350010();
                    // [0] and [1] are required; a list with fewer than two entries throws an index
                    // exception, which is not caught here.
                    _xANC350010.LoadByUser = ParameterList[0].ToString() == "1" ? true : false;
                    _xANC350010.AutoStart = ParameterList[1].ToString() == "1" ? true : false;
                    if (ParameterList.Count > 2)
                    {
                        // Convert.ToInt32 throws on a non-numeric third entry, so request numbers
                        // must be plain integers.
                        _xANC350010.NumDoc_Solicitud = Convert.ToInt32(ParameterList[2].ToString());
                    }
                    if (ParameterList.Count > 3)
                    {
                        _xANC350010.BusquedaCancelado = Convert.ToInt32(ParameterList[3].ToString());
                    }
                    else
                    {
                        // With no fourth entry, BusquedaCancelado defaults to 1.
                        _xANC350010.BusquedaCancelado = 1;
                    }

                    // Text and Tag are set before the check below. If CreateTagForm returns an
                    // empty string, the form is never shown.
                    string sTabText = new wsc.CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)", CONFIG.ProjectCode);
                    _xANC350010.Text = sTabText;
                    _xANC350010.Tag = sTabText;

                    if (!string.IsNullOrEmpty(sTabText))
                    {
                        // When launched from application events, Application.Run gives the form
                        // its own message loop and returns when it closes; otherwise it is shown
                        // modally.
                        if (LoadedFromApplicationEvents)
                        {
                            System.Windows.Forms.Application.Run(_xANC350010);
                        }
                        if (!LoadedFromApplicationEvents)
                        {
                            _xANC350010.ShowDialog();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Ejecuta el proceso Monitor Solicitudes SAT (WS)
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performMonitorSATWS(List<string> ParameterList)
        {
            // Same permission check, parameter layout and launch choice as performMonitorSAT,
            // applied to form xANC350011.
            CLS_PERMISOS _permissionPedimentos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

            if (_permissionPedimentos == null)
            {
                return;
            }
            if (_permissionPedimentos[6] == true)
            {
                if (ParameterList != null)
                {
                    xANC350011 _xANC350011 = new xANC350011();
                    _xANC350011.LoadByUser = ParameterList[0].ToString() == "1" ? true : false;
                    _xANC350011.AutoStart = ParameterList[1].ToString() == "1" ? true : false;
                    if (ParameterList.Count > 2)
                    {
                        _xANC350011.NumDoc_Solicitud = Convert.ToInt32(ParameterList[2].ToString());
                    }
                    if (ParameterList.Count > 3)
                    {
                        _xANC350011.BusquedaCancelado = Convert.ToInt32(ParameterList[3].ToString());
                    }
                    else
                    {
                        _xANC350011.BusquedaCancelado = 1;
                    }

                    string sTabText = new wsc.CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)", CONFIG.ProjectCode);
                    _xANC350011.Text = sTabText;
                    _xANC350011.Tag = sTabText;

                    if (!string.IsNullOrEmpty(sTabText))
                    {
                        if (LoadedFromApplicationEvents)
                        {
                            System.Windows.Forms.Application.Run(_xANC350011);
                        }
                        if (!LoadedFromApplicationEvents)
                        {
                            _xANC350011.ShowDialog();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Ejecuta el proceso Monitor Solicitudes SAT - Multiempresa
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performMonitorSATMultiempresa(List<string> ParameterList)
        {
            CLS_PERMISOS _permissionPedimentos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

            if (_permissionPedimentos == null)
            {
                return;
            }

            // This variant has no request number: [2] is BusquedaCancelado, defaulting to 1, and
            // the tag is built with "Multiempresa" instead of the project code.
            if (_permissionPedimentos[6] == true)
            {
                if (ParameterList != null)
                {
                    xANC450010 _xANC450010 = new xANC450010();
                    _xANC450010.LoadByUser = ParameterList[0].ToString() == "1" ? true : false;
                    _xANC450010.AutoStart = ParameterList[1].ToString() == "1" ? true : false;                    
                    if (ParameterList.Count > 2)
                    {
                        _xANC450010.BusquedaCancelado = Convert.ToInt32(ParameterList[2].ToString());
                    }
                    else
                    {
                        _xANC450010.BusquedaCancelado = 1;
                    }

                    string sTabText = new wsc.CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)", "Multiempresa");
                    if (!string.IsNullOrEmpty(sTabText))
                    {
                        _xANC450010.Text = sTabText;
                        _xANC450010.Tag = sTabText;
                        // Always modal here, whatever LoadedFromApplicationEvents says, and Text
                        // and Tag are set only when the tag text is non-empty.
                        _xANC450010.ShowDialog();
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Ejecuta el proceso Monitor Solicitudes SAT (WS) - Multiempresa
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performMonitorSATMultiempresaWS(List<string> ParameterList)
        {
            CLS_PERMISOS _permissionPedimentos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

            if (_permissionPedimentos == null)
            {
                return;
            }
            // Same layout as performMonitorSATMultiempresa, but it honours
            // LoadedFromApplicationEvents, choosing Application.Run or ShowDialog like
            // performMonitorSAT.
            if (_permissionPedimentos[6] == true)
            {
                if (ParameterList != null)
                {
                    xANC450011 _xANC450011 = new xANC450011();
                    _xANC450011.LoadByUser = ParameterList[0].ToString() == "1" ? true : false;
                    _xANC450011.AutoStart = ParameterList[1].ToString() == "1" ? true : false;
                    if (ParameterList.Count > 2)
                    {
                        _xANC450011.BusquedaCancelado = Convert.ToInt32(ParameterList[2].ToString());
                    }
                    else
                    {
                        _xANC450011.BusquedaCancelado = 1;
                    }

                    string sTabText = new wsc.CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)", "Multiempresa");
                    _xANC450011.Text = sTabText;
                    _xANC450011.Tag = sTabText;
                    if (!string.IsNullOrEmpty(sTabText))
                    {
                        if (LoadedFromApplicationEvents)
                        {
                            System.Windows.Forms.Application.Run(_xANC450011);
                        }
                        if (!LoadedFromApplicationEvents)
                        {
                            _xANC450011.ShowDialog();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Despliega el proceso de Descargas SAT (WS)
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performDecargaSATWS(List<string> ParameterList)
        {
            // There is no permission or null check: a null list, or one with fewer than two
            // entries, throws.
            xANC360010 _xANC360010 = new xANC360010();

            _xANC360010.LoadByUser = ParameterList[0].ToString() == "1" ? true : false;
            _xANC360010.AutoStart = ParameterList[1].ToString() == "1" ? true : false;

            if (ParameterList.Count > 2)
            {
                _xANC360010.NumDoc_Solicitud = Convert.ToInt32(ParameterList[2].ToString());
            }
            if (ParameterList.Count > 3)
            {
                // Here BusquedaCancelado is a bool: a fourth value of "1" is true, any other value
                // false, and the form's own default is kept when there is no fourth entry.
                if (ParameterList[3].ToString() == "1")
                {
                    _xANC360010.BusquedaCancelado = true;
                }
                else
                {
                    _xANC360010.BusquedaCancelado = false;
                }
            }

            string sTabText = new wsc.CLS_SATWSProcess().CreateTagForm("Descargas SAT (WS)", CONFIG.ProjectCode);
            // The form opens only when a tag text is produced for the project code.
            if (!string.IsNullOrEmpty(sTabText))
            {
                _xANC360010.Text = sTabText;
                _xANC360010.Tag = sTabText;
                _xANC360010.ShowDialog();
            }
        }

        /// <summary>
        /// Despliega el proceso de Descargas SAT (WS)
        /// </summary>
        /// <param name="ParameterList">Parámetro</param>
        private void performDecargaIndividualSATWS(List<string> ParameterList)
        {
            // All four entries are required, and the fourth must parse as an integer. The form is
            // shown modally with no tag text, permission check or null check.
            xANC470010 _xANC470010 = new xANC470010();

            _xANC470010.LoadByUser =  ParameterList[0].ToString() == "1" ;
            _xANC470010.AutoStart = ParameterList[1].ToString() == "1" ;
            _xANC470010.DownloadAll = ParameterList[2].ToString() == "1" ;
            _xANC470010.NumDoc_Solicitud = Convert.ToInt32(ParameterList[3].ToString());
            _xANC470010.ShowDialog();
        }
    }
}
