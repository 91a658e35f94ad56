/*
 * Opens AuditaNet forms and reports and starts the SAT download, validation and cancellation
 * processes. Most methods build a form and either show it modally or pass it to performForm,
 * sometimes after a confirmation, installation or permission check. The SAT process methods read
 * positional string lists into the static CLS_SATProcess.CurrentSettings before the form opens, so
 * the form sees those values. The settings must be filled first because the form is created and
 * shown only afterwards. After a download, the summary is either shown or its session tables are
 * disposed, depending on the general configuration.
 */
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.Estuder.Forms;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        private CTRL_LoadingSplash LoadingSplash;

        /// <summary>
        /// Owner passed to the splash-screen manager in PerformSATProcessValidarSAT, so it must be
        /// assigned before that method runs.
        /// </summary>
        public Form ParentForm { get; set; }


        public void PerformBookVerificationPaper()
        {
            // A null or empty header table name for "gMaestraSAT" is taken to mean AuditaNet is
            // not installed, and the method stops before asking anything.
            var Maestra = new CLS_MAESTRA();
            if (String.IsNullOrEmpty(Maestra.GetHeaderTableName("gMaestraSAT")))
            {
                MessageBox.Show("No se Encuentra Auditanet Instalado", "Auditanet", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show("¿Confirma que desea ejecutar el proceso de verificación de tabla?", "Pregunta",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                var check = new Core.BusinessLayer.Paper.ChkPaper();
                // The progress form is shown without blocking, and ExecuteAssemblyBookStructure
                // then runs on the same thread. If that call throws, the using block still
                // disposes the form, but the success message is never shown.
                using (var pf = new LORVAVEX.MINETRA.WinForms.xFrmProgress(check.ProgressTable))
                {
                    pf.Show();
                    check.ExecuteAssemblyBookStructure();
                    // The progress form is closed before the success message so the message box
                    // does not sit on top of a finished progress window.
                    pf.Close();
                    MessageBox.Show("Proceso de verificación terminado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        public void PerformConfAutomatica()
        {
            xANP100015 ff11 = new xANP100015();
            ff11.ShowDialog();
        }
        public void PerformFitrosNuevos()
        {
            xANP100016 ff11 = new xANP100016();
            ff11.ShowDialog();
        }
        public void PerformMenuImportarExcelPaper()
        {
            xANP100018 ff = new xANP100018();
            ff.ShowDialog();
        }
        public void PerformNominaXTrabajador(string RFC)
        {
            try
            {
                // The user's permissions are read fresh on each call. A null result ends the
                // method with no message.
                CLS_PermissionBAL permBAL = new CLS_PermissionBAL();
                CLS_PERMISOS permisos = permBAL.GetUserPermissionsOverAuditaNet();
                if (permisos == null)
                {
                    return;
                }
                // Both permission slots 2 and 3 must be set. performReporteRecibosDuplicados and
                // performReporteNomiExcel need only slot 2.
                if (permisos[2] && permisos[3])
                {
                    PerformSubset(RFC);
                }
                else
                {
                    MessageBox.Show("No tiene los permisos para visualizar las nóminas de los trabajadores.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"PerformNominaXTrabajador: {ex.Message}");
            }
        }
        /// <summary>
        /// Prepares the per-worker payroll report for the given RFC, gets or creates its default
        /// subset, and runs that subset with an empty parameter table.
        /// </summary>
        void PerformSubset(String rfc)
        {
            CLS_EmployeeSAT_BAL empBAL = new CLS_EmployeeSAT_BAL();
            CLS_ReportInfo report = empBAL.GetOrCreateReportNominaXTrabajador(rfc);
            CLS_SubsetInfo subsetInfo = empBAL.GetOrCreateDefaultSubsetNominaXTrabajador();
            CLS_Subset subset = new CLS_Subset();
            subset.PerformSubSet(subsetInfo.Id, new Hashtable(), true);
            // Runs after PerformSubSet returns, with an empty RFC in place of the one used at the
            // start.
            empBAL.GetOrCreateReportNominaXTrabajador("");
        }
        void PerformAsignarClavesProductosSinClasificar()
        {
            var msg = "Este proceso asignará claves automáticas a los productos sin clasificar, por lo tanto también los conceptos de los comprobantes serán afectados. ¿Desea Continuar?";
            if (MessageBox.Show(msg, "Confirmar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The boolean result only chooses which message is shown. Both outcomes use the
                // Information icon.
                bool res = new CLS_gMaestraSAT_BAL().SetCodesToProducts();
                if (res)
                {
                    MessageBox.Show("Proceso terminado correctamente", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Proceso con errores", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a project, checks that its databases can be reached, and then
        /// rewrites the local connection configuration and refreshes the license.
        /// </summary>
        void ExecuteProjectSwitchForm()
        {
            xESP110011 frm = new xESP110011();
            CLS_Project projectBAL = new CLS_Project();
            CLS_LicenseServiceProxy licenseServiceProxy = new CLS_LicenseServiceProxy();
            CLS_ProjectInfo selectedProject = new CLS_ProjectInfo();
            try
            {
                // The project list comes from DeserializeProjects before the picker is shown. Any
                // exception along the whole path, including this call, ends in the generic "error"
                // message.
                frm.Projects = projectBAL.DeserializeProjects();
                if (frm.ShowDialog() == DialogResult.OK && frm.SelectedProject != null)
                {
                    CLS_Config99 config = projectBAL.GetConnectionStringsObject(frm.SelectedProject);
                    // If the connection check fails, nothing is saved and no message is shown.
                    if (projectBAL.VerifyConnectionToProjectDatabases(frm.SelectedProject))
                    {
                        CLS_ProductInfo productBAL = new CLS_ProductInfo
                        {
                            ConnectionString = config.EstuderConnectionString
                        };
                        productBAL.GetEntityObject();
                        // The schema is loaded, the settings saved and then read back, and only
                        // then are the CONN_STRING fields copied from the re-read values. Copying
                        // earlier would take the values as they were before the save.
                        config.LoadXMLSchema();
                        config.Save();
                        config.Read();
                        config.CONN_STRING_BOOK = config.SystemConnectionString;
                        config.CONN_STRING_PASS = config.PassConnectionString;
                        config.CONN_STRING_SIST = config.EstuderConnectionString;
                        MessageBox.Show("Proyecto seleccionado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The license is requested only after the new configuration is in place
                        // and the confirmation has been shown, using the serial held in
                        // GLOBAL.CONFIG.
                        licenseServiceProxy.GetLicense(GLOBAL.CONFIG.LicenseSerial);
                    }
                    
                }
            }
            catch
            {
                MessageBox.Show("error", "", MessageBoxButtons.OK);
            }


        }

        /// <summary>
        /// mes defaults to 0 when only the year is given. The splash manager is built on ParentForm
        /// and handed to the business layer, which uses it while ValidarXMLSAT runs.
        /// </summary>
        public void PerformSATProcessValidarSAT(int anio, int mes=0 )
        {
            SplashScreenManager frmLoadSplash = new SplashScreenManager(ParentForm, typeof(WaitForm1), false, false);
            CLS_SATProcess_BAL FacBal = new CLS_SATProcess_BAL();
            FacBal.LoadingSplash = frmLoadSplash;
            FacBal.ValidarXMLSAT(anio,mes);
        }
        public void PerformPlantillasPaper()
        {
            xANP100019 ff = new xANP100019();
            ff.ShowDialog();
        }
        public void PerformUpdatePaymentId()
        {
            try
            {
                // The update runs as a stored report found by name. A missing report or one with
                // an Id of zero or less ends the method silently.
                CLS_ReportInfo report = new CLS_ReportBAL().GetReport("AuditaNet_ActualizarIdPago");
                if (report == null)
                {
                    return;
                }
                if (report.Id <= 0)
                {
                    return;
                }
                // The report runs against the system connection string, with 0 as the second
                // argument to PerformReport.
                CLS_Report uiReport = new CLS_Report
                {           
                    connectionString = GLOBAL.CONFIG.SystemConnectionString
                };
                uiReport.PerformReport(report.Id, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"PerformUpdatePaymentId:{ex.Message}", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }
        public void PerformReporteResultados()
        {
            xANR130010 ff = new xANR130010();
            ff.ShowDialog();
        }
        /// <summary>
        /// If the configuration does not allow showing the summary, the session tables are cleaned
        /// up instead and no form opens. Otherwise the form is filled, but it is shown only when
        /// IsAutoImport is 0. For an automatic import it is built and disposed without ever
        /// appearing, and the tables are left in place.
        /// </summary>
        public void PerformShowImportResults(int SessionId, int IsAutoImport)
        {
            if (!AllowShowReport())
            {
                ResumenDescargaDisposeTables(SessionId);
                return;
            }
            using (xANR120011 frm = new xANR120011())
            {
                frm.Text = "RESUMEN DE LA DESCARGA";
                frm.ShowImportedResults(SessionId);
                if (IsAutoImport == 0)
                {
                    frm.ShowDialog();

                }
                
            }
        }

        /// <summary>
        /// A null configuration or any exception while reading it counts as "do not show". A failed
        /// read therefore also leads PerformShowImportResults to dispose the session tables.
        /// </summary>
        private bool AllowShowReport()
        {
            try
            {
                CLS_GeneralConfig_BAL configBAL = new CLS_GeneralConfig_BAL();
                CLS_GeneralConfig_Info config = configBAL.GetGeneralConfigInfo();

                return (config != null) && config.VisualizarResumen;
            }
            catch 
            {
                return false;
            }
        }
        /// <summary>
        /// Disposes the session's download tables unless the first result row marks the import as
        /// retryable. Rows with an empty Comments value are never checked and their tables are
        /// always disposed.
        /// </summary>
        private void ResumenDescargaDisposeTables(int SessionId)
        {
            try
            {
                CLS_RegistroComprobantesDescargados_DAL dataLayer = new CLS_RegistroComprobantesDescargados_DAL();
                DataTable dt = dataLayer.GetReportResults(SessionId);
                bool EmitidosInconsistentes = false;

                if (dt != null && dt.Rows.Count > 0)
                {
                    try
                    {
                        if (!String.IsNullOrEmpty(dt.Rows[0]["Comments"].ToString()))
                        {
                            // Equals(true) is false for a database null, so a missing flag counts
                            // as not saved.
                            bool Emitidos = dt.Rows[0]["SaveInvoice"].Equals(true);
                            bool Recibidos = dt.Rows[0]["SaveReceived"].Equals(true);
                            int noEmitidosInconsistentes = Convert.ToInt32(dt.Rows[0]["RetryImport"]);
                            int noRecibidosInconsistentes = Convert.ToInt32(dt.Rows[0]["RetryImportReceived"]);

                            // The flag is set if either saved side still has a pending retry
                            // count, which is the same test PerformRetryImport uses before
                            // allowing a retry. For example, SaveInvoice true with RetryImport 2
                            // keeps the tables, while SaveInvoice false with RetryImport 2 does
                            // not.
                            if (Emitidos && noEmitidosInconsistentes > 0)
                            {
                                EmitidosInconsistentes = true;
                            }
                            if (Recibidos && noRecibidosInconsistentes > 0)
                            {
                                EmitidosInconsistentes = true;
                            }
                        }
                    }
                    catch 
                    {

                    }
                }

                // The outer catch also swallows errors from the lookup and the dispose, so a
                // failed cleanup is silent.
                if (!EmitidosInconsistentes)
                    dataLayer.DisposeTables(SessionId);
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Shows the summary from a statistics string instead of a session. It is always modal,
        /// with no configuration check.
        /// </summary>
        public void PerformShowCancelledResults(string Stadistics)
        {
            using (xANR120011 frm = new xANR120011())
            {
                frm.Text = "RESUMEN DE LA DESCARGA";
                frm.ShowResults(Stadistics);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Shows the summary for a book folio. This path also skips the configuration check and the
        /// table cleanup.
        /// </summary>
        public void PerformShowImportResultsFromBook(int folio)
        {
            using (xANR120011 frm = new xANR120011())
            {
                frm.Text = "RESUMEN DE LA DESCARGA";
                frm.ShowImportedResultsFromBook(folio);
                frm.ShowDialog();
            }
        }
        void PerformBitacoraDescargas()
        {
            CLS_ResultSATProcess_BAL BAL = new CLS_ResultSATProcess_BAL();
            CLS_SubsetInfo info = BAL.GetOrCreateDefaultSubset();
            // The process list is loaded only when the subset info arrives without it, using
            // CLS_SubSet. The subset itself is then run through CLS_Subset.
            if (info.Processes == null)
            {
                info.Processes = new CLS_SubSet().GetSubsetProcessList(info.Id);
            }
            new CLS_Subset().PerformSubSet(info.Id, new Hashtable(), true);
        }
        public void PerformBandejaCorreosPaper()
        {
            xANP100022 FF = new xANP100022();
            FF.ShowDialog();
        }
        /// <summary>
        /// With a null or empty list the form opens interactively and CurrentSettings is left
        /// untouched. Otherwise positions 0 to 5 are required: initial date, final date,
        /// save-invoice flag, save-received flag, overwrite flag and a day count. Positions 6 to 9
        /// are optional.
        /// </summary>
        public void PerformSATProcess(List<String> ParameterList)
        {
            xANC210015 frm = new xANC210015();
            if (ParameterList != null && ParameterList.Count > 0)
            {
                if (ParameterList.Count < 6)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Dates go through Convert.ToDateTime, which uses the current culture. A flag is
                // true only for the exact string "1". A value that cannot be parsed throws, and
                // nothing here catches it.
                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info
                {
                    InitialDate = Convert.ToDateTime(ParameterList[0]),
                    FinalDate = Convert.ToDateTime(ParameterList[1]),
                    SaveInvoice = ParameterList[2] == "1" ? true : false,
                    SaveReceived = ParameterList[3] == "1" ? true : false,
                    Overwrite = ParameterList[4] == "1" ? true : false
                };
                // A day count N above zero replaces the given dates with a rolling window that
                // ends yesterday. For example, N = 7 gives today minus 7 through today minus 1.
                // With N = 0 or less, positions 0 and 1 are used as given.
                if (Convert.ToInt32(ParameterList[5]) > 0)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                    CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays(Convert.ToInt32(ParameterList[5]) * -1);
                }

                frm.IsAuto = true;
                // IsAutoImport is static and is set to true here. Nothing in this method sets it
                // back.
                CLS_SATProcess.IsAutoImport = true;
                if (ParameterList.Count >= 7)
                {
                    CLS_SATProcess.CurrentSettings.KeepFiles = (Convert.ToInt32(ParameterList[6]) > 0);
                }
                if (ParameterList.Count >= 8)
                {
                    CLS_SATProcess.CurrentSettings.Complement = ParameterList[7].ToString();
                }
                // Position 8 equal to "1" collapses the range to a single day. Because this runs
                // after the rolling window, N = 7 with this flag leaves only today minus 7.
                if (ParameterList.Count >= 9)
                {
                    if (ParameterList[8] == "1")
                    {
                        CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
                    }
                }
                if (ParameterList.Count >= 10)
                {
                    CLS_SATProcess.CurrentSettings.CFDIStatus = ParameterList[9].ToString();
                }
            }
            performForm(frm);
        }
        /// <summary>
        /// The parameter list is ignored. The RFC form opens with whatever CurrentSettings already
        /// holds.
        /// </summary>
        public void PerformSATProcessWithRFC(List<String> ParameterList)
        {
            xANC210016 frm = new xANC210016();
            performForm(frm);
        }
        public void PerformRetryImport(List<String> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                CLS_ResultSATProcess_BAL satProcessBAL = new CLS_ResultSATProcess_BAL();
                // Position 0 is the id of a stored result. Its SessionId is then used to load the
                // original process settings.
                var serviceEntityObjectResult = satProcessBAL.GetEntityObject(Convert.ToInt32(ParameterList[0]));

                var lastProcess = CLS_SATProcess_DAL.GetEntiyObject(serviceEntityObjectResult.SessionId);

                if (lastProcess == null)
                {
                    MessageBox.Show("El proceso seleccionado ya no se encuentra disponible, no se puede reintentar el proceso.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);                    
                    return;
                }

                bool canRetry = false;
                // A retry is allowed only when a saved side still has a positive retry count. A
                // side whose save flag is false does not count, whatever its retry count.
                if (lastProcess.SaveInvoice && (lastProcess.RetryImport > 0))
                {
                    canRetry = true;
                }

                if (lastProcess.SaveReceived && (lastProcess.RetryImportReceived > 0))
                {
                    canRetry = true;
                }

                if (!canRetry)
                {
                    MessageBox.Show("No se puede reintentar el proceso.\nCondiciones: La búsqueda y descarga deben haber concluido correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The stored process record becomes the current settings, so the retry form starts
                // from the original dates and flags.
                CLS_SATProcess.CurrentSettings = lastProcess;
                // Retry code 1 opens the standard download form and code 2 the RFC form. The two
                // checks are independent, so RetryImport 1 with RetryImportReceived 2 opens both
                // forms one after the other. A code above 2 passes the canRetry check but opens no
                // form.
                if (lastProcess.RetryImport == 1 || lastProcess.RetryImportReceived == 1)
                {
                    xANC210015 frm = new xANC210015();
                    frm.RetryProcess = true;
                    performForm(frm);
                }
                if (lastProcess.RetryImport == 2 || lastProcess.RetryImportReceived == 2)
                {
                    xANC210016 frm = new xANC210016();
                    frm.RetryProcess = true;
                    performForm(frm);
                }
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public void PerformSATProcessCancelled(List<String> ParameterList, bool TestMode, bool SearchInconsistent)
        {
            xANC240010 frm = new xANC240010();
            frm.TestMode = TestMode;
            frm.SearchCancelledInProcess = SearchInconsistent;
            // Positions 0 to 4 are required: dates, the two save flags and a month count. A null
            // or empty list opens the form interactively, still carrying the two mode flags set
            // above.
            if (ParameterList != null && ParameterList.Count > 0)
            {
                if (ParameterList.Count < 5)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info
                {
                    InitialDate = Convert.ToDateTime(ParameterList[0]),
                    FinalDate = Convert.ToDateTime(ParameterList[1]),
                    SaveInvoice = ParameterList[2] == "1" ? true : false,
                    SaveReceived = ParameterList[3] == "1" ? true : false
                };
                
                // Any month count N of 0 or more replaces the dates. The range ends yesterday and
                // starts on the first day of yesterday's month, moved back N months. On the 1st of
                // a month, yesterday is in the previous month, so N = 0 covers that whole previous
                // month. On the 16th, N = 2 starts on the 1st of the month two months back and
                // ends on the 15th. Only a negative N keeps positions 0 and 1.
                if (Convert.ToInt32(ParameterList[4]) > -1)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                    var firstDayOfMonth = new DateTime(CLS_SATProcess.CurrentSettings.FinalDate.Year, CLS_SATProcess.CurrentSettings.FinalDate.Month, 1);
                    CLS_SATProcess.CurrentSettings.InitialDate = firstDayOfMonth.AddMonths(Convert.ToInt32(ParameterList[4]) * -1);
                }
                frm.IsAuto = true;

            }
            // The log entry is written after performForm returns. Both branches make the same
            // call, so the entry is written whether or not parameters were given, and any failure
            // is ignored.
            performForm(frm);
            try
            {
                CLS_gComprobanteSAT_DAL comprobanteSAT_DAL = new CLS_gComprobanteSAT_DAL();
                if (ParameterList != null && ParameterList.Count > 0)
                {
                    comprobanteSAT_DAL.insertaBitacora();
                }else
                {
                    comprobanteSAT_DAL.insertaBitacora();
                }
                
            }
            catch (Exception)
            {
            }
        }
        public void PerformSATProcessCancelledByDownload(List<String> ParameterList)
        {
            xANC240010 frm = new xANC240010();
            if (ParameterList != null && ParameterList.Count > 0)
            {
                if (ParameterList.Count < 6)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Unlike the other SAT methods, the dates must match "dd-MM-yyyy" exactly under
                // the invariant culture. Any other format makes ParseExact throw.
                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info
                {
                    InitialDate = DateTime.ParseExact(ParameterList[0], "dd-MM-yyyy", CultureInfo.InvariantCulture),
                    FinalDate = DateTime.ParseExact(ParameterList[1], "dd-MM-yyyy", CultureInfo.InvariantCulture),
                    SaveInvoice = ParameterList[2] == "1" ? true : false,
                    SaveReceived = ParameterList[3] == "1" ? true : false,
                };

                // The same month-count rule as PerformSATProcessCancelled: a value of 0 or more
                // makes the range run from the first of yesterday's month, moved back N months, to
                // yesterday.
                if (Convert.ToInt32(ParameterList[4]) > -1)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                    var firstDayOfMonth = new DateTime(CLS_SATProcess.CurrentSettings.FinalDate.Year, CLS_SATProcess.CurrentSettings.FinalDate.Month, 1);
                    CLS_SATProcess.CurrentSettings.InitialDate = firstDayOfMonth.AddMonths(Convert.ToInt32(ParameterList[4]) * -1);
                }
                frm.IsAuto = true;
                // Results are not shown, and position 5 must parse as an integer request id, or
                // int.Parse throws before the form opens.
                frm.showResult = false;
                frm.SolicitudId = int.Parse(ParameterList[5]);
            }
            performForm(frm);
        }
        public void PerformBitacoraPaper()

        {
            xANP100024 ff = new xANP100024();
            ff.ShowDialog();
        }
        void performComprobantesImportadosConPagos(List<String> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xANC250010 frm = new xANC250010();

                // Values other than "1" or "0" leave the form's default satellite. An empty
                // list shows the missing-parameters message.
                if (ParameterList[0].ToString() == "1")
                {
                    frm.CurrentSatellite = xANC250010.SatelliteType.AuditaNET;
                }

                if (ParameterList[0].ToString() == "0")
                {
                    frm.CurrentSatellite = xANC250010.SatelliteType.Guardata;
                }

                performForm(frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public void PerformEliminarRegSAP()
        {
            xANP100026 ff = new xANP100026();
            ff.ShowDialog();
        }
        void performComprobantesImportadosConEstatus(List<String> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xANC260011 frm = new xANC260011();

                // Position 0 picks the satellite in the same way as
                // performComprobantesImportadosConPagos.
                if (ParameterList[0].ToString() == "0")
                {
                    frm.CurrentSatellite = xANC260011.SatelliteType.Guardata;
                }
                if (ParameterList[0].ToString() == "1")
                {
                    frm.CurrentSatellite = xANC260011.SatelliteType.AuditaNET;
                }
                // Position 1 is optional. The date filter is turned on only by "1", and any other
                // value turns it off.
                if (ParameterList.Count >= 2)
                {
                    frm.FiltroFechas = ParameterList[1].ToString() == "1";
                }
                performForm(frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        void performComprobantesImportadosConEstatusSIBSA(List<String> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xANC260012 frm = new xANC260012();

                if (ParameterList[0].ToString() == "1")
                {
                    frm.CurrentSatellite = xANC260012.SatelliteType.AuditaNET;
                }

                if (ParameterList[0].ToString() == "0")
                {
                    frm.CurrentSatellite = xANC260012.SatelliteType.Guardata;
                }

                performForm(frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        void performComprobantesCancelados(List<String> ParameterList)
        {
            // Only a null list is checked here. A null list does nothing and, unlike the sibling
            // methods, shows no message.
            if (ParameterList != null)
            {
                xANC280010 frm = new xANC280010();

                if (ParameterList[0].ToString() == "1")
                {
                    frm.CurrentSatellite = xANC280010.SatelliteType.AuditaNET;
                }

                if (ParameterList[0].ToString() == "0")
                {
                    frm.CurrentSatellite = xANC280010.SatelliteType.Guardata;
                }

                performForm(frm);
            }
        }
        /// <summary>
        /// Needs only permission slot 2. A null permission object ends the method with no message.
        /// </summary>
        void performReporteRecibosDuplicados()
        {
            CLS_PermissionBAL permBAL = new CLS_PermissionBAL();
            CLS_PERMISOS permisos = permBAL.GetUserPermissionsOverAuditaNet();
            if (permisos == null)
            {
                return;
            }
            if (permisos[2])
            {                    
                performReport("AuditaNET_RecibosDuplicados");
            }
            else
            {
                MessageBox.Show("No tiene los permisos para visualizar los recibos de nómina.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Uses the same slot 2 check and denial message as performReporteRecibosDuplicados, but
        /// runs the AuditaNET_NomiExcel report instead.
        /// </summary>
        void performReporteNomiExcel()
        {
            CLS_PermissionBAL permBAL = new CLS_PermissionBAL();
            CLS_PERMISOS permisos = permBAL.GetUserPermissionsOverAuditaNet();
            if (permisos == null)
            {
                return;
            }
            if (permisos[2])
            {
                performReport("AuditaNET_NomiExcel");
            }
            else
            {
                MessageBox.Show("No tiene los permisos para visualizar los recibos de nómina.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
