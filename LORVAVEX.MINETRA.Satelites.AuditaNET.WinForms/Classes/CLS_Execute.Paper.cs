/*
 * Menu handlers for the paper and SAT import area, each building its own business or form objects
 * on every call. Most handlers open a form modally. The subset handlers look up or create a subset
 * and pass its Id to CLS_Subset.PerformSubSet. The SAT download, retry and cancellation handlers
 * turn a list of strings into the static CLS_SATProcess.CurrentSettings (and sometimes
 * IsAutoImport) and then open the process form through performForm, so those settings must be
 * filled before performForm is called. Other handlers export a Crystal report to PDF, switch the
 * active project, or show the download summary or delete its temporary tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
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

using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.Classes;

using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Estuder.Forms;
using LORVAVEX.MINETRA.WinForms.eBook;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DevExpress.XtraSplashScreen;

using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        #region ContextMenu variables
        #endregion // ContextMenu variables

        #region ContextMenu Functions

        #region Btn174

        /// <summary>
        /// Gets or creates the client-product subset and opens it. The process list is reloaded
        /// only when Processes is already non-null, and only the subset Id and an empty parameter
        /// table reach PerformSubSet.
        /// </summary>
        private void performClientProductSubset()
        {
            CLS_SubsetInfo SubsetInfo = new CLS_Clientes_BAL().getOrCreateProductClientSubset();
            CLS_SubSet _subSet = new CLS_SubSet();
            Hashtable _parameters = new Hashtable();

            if (SubsetInfo.Processes != null)
            {
                SubsetInfo.Processes = _subSet.GetSubsetProcessList(SubsetInfo.Id);
            }

            CLS_Subset gss = new CLS_Subset();
            gss.PerformSubSet(SubsetInfo.Id, _parameters, true);
        }

        #endregion Btn174

        #region Btn188

        /// <summary>
        /// Does the same as the client-product handler, using the supplier-product subset from
        /// CLS_Proveedores_BAL. Processes is reloaded only when it is non-null.
        /// </summary>
        private void performSupplierProductSubset()
        {
            CLS_SubsetInfo SubsetInfo = new CLS_Proveedores_BAL().getOrCreateProductSupplierSubset();
            CLS_SubSet _subSet = new CLS_SubSet();
            Hashtable _parameters = new Hashtable();

            if (SubsetInfo.Processes != null)
            {
                SubsetInfo.Processes = _subSet.GetSubsetProcessList(SubsetInfo.Id);
            }

            CLS_Subset gss = new CLS_Subset();
            gss.PerformSubSet(SubsetInfo.Id, _parameters, true);
        }

        #endregion Btn188

        #region Importacion Polizas
        /// <summary>
        /// Abre la importación de polizas
        /// </summary>

        private void performImportarPolizas()
        {
            // Opens modally, so control returns only after the policy import form closes.
            xANC210013 frmANC210013 = new xANC210013();
            frmANC210013.ShowDialog();
        }

        #endregion Importacion Polizas

        #region Restricciones
        /// <summary>
        /// Abre el reporte de restricciones
        /// </summary>
        private void PerformMenuRestricciones()
        {
            // Modal dialog, so nothing else in this handler runs until the restrictions form
            // closes.
            xANC220010 fm = new xANC220010();
            fm.ShowDialog();


        }

        #endregion Restricciones

        #region Guardar PDF

        /// <summary>
        /// Hace los procesos correspondientes para general el guardado en PDF de los reportes
        /// </summary>
        /// <param name="Origen">Indica si es el reporte de recibos o compobantes</param>
        public void PerformSavePDF(string Id, string SelectedPath, string fileName, string Origen)
        {
            // The report folder is resolved against the executable folder.
            SavePDF(Application.StartupPath, SelectedPath, fileName, Id, Origen);

        }

        /// <summary>
        /// Picks the receipts or vouchers report by name, binds Id to the report parameter, and
        /// exports the loaded Crystal report as a PDF named fileName inside SelectedPath. The
        /// report files are looked for under StartupPath\RPT\.
        /// </summary>
        public void SavePDF(String StartupPath, String SelectedPath, String fileName,string Id, string Origen)
        {
            CLS_gMaestraSAT_BAL _gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();

            CLS_ReportInfo _reportInfo;


            CLS_ReportBAL reportBAL = new CLS_ReportBAL();

            String paramTable1 = "";

            // The match is case-sensitive and matches anywhere in the text, so "RecibosSAT" takes
            // the receipts report and any value without "Recibos" takes the vouchers report. A
            // null Origen throws here, outside the try block.
            if (Origen.Contains("Recibos"))
            {
              
                _reportInfo = reportBAL.GetReport("GetRecibosSAT");
                paramTable1 = "@gMaestraIds";
            }
            else
            {
                _reportInfo = reportBAL.GetReport("GetComprobantesSAT");
                // Both report variants take the same parameter name, so only the report differs
                // between branches.
                paramTable1 = "@gMaestraIds";
            }

            // This check runs before the try, so a missing report reaches the caller as an
            // exception instead of a message box.
            if (_reportInfo == null)
            {
                throw new Exception("No se ha encontrado el reporte.");
            }


            try
            {

                Hashtable parameters = new Hashtable();

                // The whole Id text goes into a single parameter, for example "12" with
                // @gMaestraIds -> "12".
                parameters.Add(paramTable1, Id.ToString());
               
                // Creates StartupPath\RPT\ when it is absent, because GetRPTFilePath is given that
                // folder for the report file.
                if (!Directory.Exists(string.Format(@"{0}\RPT\", StartupPath)))
                {
                    Directory.CreateDirectory(string.Format(@"{0}\RPT\", StartupPath));
                }

                // The using block disposes the ReportDocument after export. The output path is
                // SelectedPath and fileName joined with a backslash, for example folder D and name
                // "a.pdf" give "D\a.pdf".
                using (ReportDocument rd = CLS_Report.LoadRPT(reportBAL.GetRPTFilePath(string.Format(@"{0}\RPT\", StartupPath), _reportInfo.Id), parameters))
                {
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, string.Format(@"{0}\{1}", SelectedPath, fileName));
                }
            }
            catch (Exception ex)
            {
                // Load and export errors only show their message, so the caller cannot tell
                // whether the PDF was written.
                MessageBox.Show(ex.Message);
            }
        }

        #endregion Guardar PDF

        #region Importação Paper SAT

        /// <summary>
        /// Only the exact string "1" starts the import automatically and shows the form modeless,
        /// so this method returns at once. Any other value, null included, opens it modally with
        /// automatic start off.
        /// </summary>
        private void PerformMenuImportacionPaper(string Automatico)
        {

            xANP100010 pformANP100010 = new xANP100010();

            if (Automatico == "1")
            {
                pformANP100010.InicioAutomatico = true;

                pformANP100010.Show();
            }
            else
            {
                pformANP100010.InicioAutomatico = false;
                pformANP100010.ShowDialog();
            }
        }
        #endregion

        #region Importação Paper B2B SAT

        /// <summary>
        /// Same switch as the paper import, for the B2B form: "1" means automatic start and a
        /// modeless window, and anything else means a modal window.
        /// </summary>
        private void PerformMenuImportacionB2BPaper(string ImportacionAutomatica)
        {

            xANP100014 pformANP100014 = new xANP100014();

            if (ImportacionAutomatica == "1")
            {
                pformANP100014.InicioAutomatico = true;

                pformANP100014.Show();
            }
            else
            {
                pformANP100014.InicioAutomatico = false;
                pformANP100014.ShowDialog();
            }
        }
        #endregion

        #region Configuración Paper Importacion SAT

        /// <summary>
        /// Opens the paper import configuration modally.
        /// </summary>
        private void PerformMenuConfPaper()
        {

            xANP100011 pformANP100011 = new xANP100011();

            pformANP100011.ShowDialog();
        }
        #endregion

        #region Asistente de Re-Etiquetado de Facturas 
        /// <summary>
        /// Opens the invoice re-labelling assistant modally.
        /// </summary>
        private void PerformMenuReportesPaper()
        {
            xANP100012 xanp100012 = new xANP100012();
            xanp100012.ShowDialog();
        }
        #endregion

        #region Configuración Filtros de Paper Importacion SAT

        /// <summary>
        /// Opens the paper import filter configuration modally.
        /// </summary>
        private void PerformMenuFiltrosPaper()
        {

            xANP100013 filtrosPaper = new xANP100013();

            filtrosPaper.ShowDialog();
        }
        #endregion

        #region Verificación Tabla de Chk-Net para Paper

        /// <summary>
        /// Runs the Chk-Net table structure check for paper. An empty header table name for
        /// "gMaestraSAT" is treated as AuditaNET not being installed, and the method stops there.
        /// </summary>
        public void PerformBookVerificationPaper()
        {

            CLS_MAESTRA Mbal = new CLS_MAESTRA();
            string Control = null;
            Control = Mbal.GetHeaderTableName("gMaestraSAT");
            if (string.IsNullOrEmpty(Control))
            {
                MessageBox.Show("No se Encuentra Auditanet Instalado", "Auditanet", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Only an explicit Yes starts the check. No shows nothing further.
            if (MessageBox.Show("¿Confirma que desea ejecutar el proceso de verificación de tabla?", "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ChkPaper ecp = new ChkPaper() ;
                // The progress window is built on the ChkPaper progress table so it can follow the
                // check. It is shown modeless, and ExecuteAssemblyBookStructure is then called
                // directly on this thread.
                using (xFrmProgress frmProgress = new xFrmProgress(ecp.ProgressTable ))
                {
                    frmProgress.Show();
                    ecp.ExecuteAssemblyBookStructure();
                    frmProgress.Close();

                    // The success message is reached only when ExecuteAssemblyBookStructure
                    // returns without throwing. An exception leaves the method, and the using
                    // block still disposes the progress form.
                    System.Windows.Forms.MessageBox.Show("Proceso de verificación terminado correctamente.", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
        }

        #endregion Verificación Tabla de Chk-Net para Paper

        #region Configuracion Automatica de Paper

        /// <summary>
        /// Ejecuta la ventana que llena la tabla gRELACIONAR
        /// </summary>
        public void PerformConfAutomatica()
        {
            // Opens the automatic configuration window modally.
            xANP100015 ConfAuto = new xANP100015();
            ConfAuto.ShowDialog();
        }
        #endregion Configuracion Automatica de Paper

        #region Seleccionar  y ver Filtros para Paper

        public void PerformFitrosNuevos()
        {
            // Opens the new filter selection window modally.
            xANP100016 frmFilterNew = new xANP100016();
            frmFilterNew.ShowDialog();
        }


        #endregion

        #region Carga de Excel de Paper

        public void PerformMenuImportarExcelPaper()
        {
            // Opens the paper Excel load window modally.
            xANP100018 frmxANP100018 = new xANP100018();
            frmxANP100018.ShowDialog();
        }
        #endregion

        #region Abrir Nomina X Trabajador

        /// <summary>
        /// Opens the payroll-by-worker subset for RFC only when the AuditaNET permission set grants
        /// both entries 2 and 3. A null permission set ends the method silently.
        /// </summary>
        public void PerformNominaXTrabajador(string RFC)
        {
            try
            {
               
                CLS_PermissionBAL permissionBal = new CLS_PermissionBAL();
                CLS_PERMISOS userPermissions = permissionBal.GetUserPermissionsOverAuditaNet();
                if(userPermissions!=null)
                {
                    if (userPermissions[2] && userPermissions[3])
                    {
                        PerformSubset(RFC);
                    }
                    else
                    {
                        MessageBox.Show("No tiene los permisos para visualizar las nóminas de los trabajadores.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                // Errors from the permission lookup or the subset are shown prefixed with the
                // method name, so this method never throws.
                MessageBox.Show(string.Format("PerformNominaXTrabajador: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Función que hace todos los procesos necesarios para abrir el subconjunto de Nominas X Trabajador
        /// </summary>
        private void PerformSubset(string rfc)
        {
            // First prepares the payroll report for this RFC, then opens the default payroll
            // subset. Once PerformSubSet returns, the same call is repeated with an empty string,
            // so the report is only bound to the RFC while the subset call runs.
            CLS_EmployeeSAT_BAL emp = new CLS_EmployeeSAT_BAL();
            emp.GetOrCreateReportNominaXTrabajador(rfc);

            CLS_Subset _subSet = new CLS_Subset();
            _subSet.PerformSubSet(emp.GetOrCreateDefaultSubsetNominaXTrabajador().Id, new Hashtable(), true);

            emp.GetOrCreateReportNominaXTrabajador("");
        }
        #endregion Abrir Nomina X Trabajador

        #region Productos

        /// <summary>
        /// Asks for confirmation, because automatic codes are written to unclassified products and
        /// to the voucher concepts linked to them.
        /// </summary>
        private void PerformAsignarClavesProductosSinClasificar()
        {
            CLS_gMaestraSAT_BAL _gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
            if (MessageBox.Show("Este proceso asignará claves automáticas a los productos sin clasificar, por lo tanto también los conceptos de los comprobantes serán afectados. ¿Desea Continuar?","Confirmar",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // SetCodesToProducts reports success as true. The early return skips the error
                // message, and false falls through to it.
                if(_gMaestraSAT_BAL.SetCodesToProducts())
                {
                    MessageBox.Show("Proceso terminado correctamente", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                MessageBox.Show("Proceso con errores", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion Productos

        #region Seleccionar Proyecto

        /// <summary>
        /// Media el comportamiento del formulario para la selección de proyectos.
        /// </summary>
        private void ExecuteProjectSwitchForm()
        {
            // Shows the list of licensed projects. After OK with a project chosen, it checks that
            // project's databases, rewrites and reloads the connection configuration, and then
            // refreshes the license.
            xESP110011 frmESP110011 = new xESP110011();
            CLS_Project _bal = new CLS_Project();
            CLS_LicenseServiceProxy serv = new CLS_LicenseServiceProxy();
            CLS_ProjectInfo _pi = new CLS_ProjectInfo();

            try
            {
                #region Cargando los Proyectos con Licencias

                // The projects are loaded into the form before it is shown, so the dialog starts
                // with the full list.
                frmESP110011.Projects = _bal.DeserializeProjects();

                #endregion

                if (frmESP110011.ShowDialog() == DialogResult.OK)
                {
                    #region Verificando que se ha seleccionado algún proyecto

                    if (frmESP110011.SelectedProject != null)
                    {
                        //Precargando las cadenas de conexión de los Proyectos seleccionados
                        CLS_Config99 nConf = _bal.GetConnectionStringsObject(frmESP110011.SelectedProject);
                        // When the connection check fails, nothing is saved and no message is
                        // shown.
                        if (_bal.VerifyConnectionToProjectDatabases(frmESP110011.SelectedProject))
                        {
                            //Obteniendo los datos del producto actual
                            CLS_ProductInfo pInfo = new CLS_ProductInfo() { ConnectionString = nConf.EstuderConnectionString }.GetEntityObject();
                            int count = frmESP110011.SelectedProject.Id;
                            //Guardando los Esquemas XML en la cache
                            nConf.LoadXMLSchema();
                            nConf.Save();
                            nConf.Read();
                            nConf.CONN_STRING_BOOK = nConf.SystemConnectionString;
                            nConf.CONN_STRING_PASS = nConf.PassConnectionString;
                            nConf.CONN_STRING_SIST = nConf.EstuderConnectionString;

                            CLS_ProjectInfo SolutionInfo = frmESP110011.SelectedProject;

                            MessageBox.Show("Proyecto seleccionado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

                            //Actualizando Licencia del Cliente
                            serv.GetLicense(GLOBAL.CONFIG.LicenseSerial);
                        }
                    }

                    #endregion
                }
            }
            catch
            {
                // Any failure, while loading projects or while switching, ends with this generic
                // message. Exception details are not shown.
                MessageBox.Show("error");
            }
        }

        #endregion

        /// <summary>
        /// Validates SAT XML for the given year and month, where mes defaults to 0 when left out.
        /// The validation gets a wait-screen manager attached to ParentForm through LoadingSplash
        /// instead of showing it here.
        /// </summary>
        public void PerformSATProcessValidarSAT(int anio, int mes = 0)
        {
            SplashScreenManager p = new SplashScreenManager(ParentForm,typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), false, false);

            CLS_SATProcess_BAL sat = new CLS_SATProcess_BAL();
            sat.LoadingSplash = p;

            sat.ValidarXMLSAT(anio, mes);
        }

        #region Reprocesos

        /// <summary>
        /// Opens the paper templates reprocess window modally.
        /// </summary>
        public void PerformPlantillasPaper()
        {
            xANP100019 pformANP100019 = new xANP100019();

            pformANP100019.ShowDialog();
        }


        #endregion

        #region PerformUpdatePaymentId
        /// <summary>
        /// Runs the eBook report named "AuditaNet_ActualizarIdPago" against the system connection
        /// string. It returns silently when the report is missing or its Id is below 1.
        /// </summary>
        public void PerformUpdatePaymentId()
        {
            try
            {
                CLS_ReportBAL eBookReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo eBookReportInfo = eBookReportBAL.GetReport("AuditaNet_ActualizarIdPago");
                if (eBookReportInfo == null)
                {
                    return;
                };
                if (eBookReportInfo.Id < 1)
                {
                    return;
                };
                CLS_Report eBookReport = new CLS_Report();
                eBookReport.connectionString = GLOBAL.CONFIG.SystemConnectionString;
                // The second argument is passed as 0, and the report runs with the connection
                // string set just above.
                eBookReport.PerformReport(eBookReportInfo.Id, 0);
                return;
            }
            catch(Exception ex)
            {
               // Errors are shown with the method name and never rethrown.
               MessageBox.Show(string.Format("PerformUpdatePaymentId:{0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #region PerformReporteResultados
        public void PerformReporteResultados()
        { 
            xANR130010 xanr130010 = new xANR130010();
            xanr130010.ShowDialog();
        }


        #endregion

        #region Mostrar Resultados de La descarga

        /// <summary>
        /// When the general configuration allows the summary, it is loaded for SessionId and shown
        /// only for manual imports (IsAutoImport 0). When it is not allowed, the session's
        /// temporary tables may be deleted instead.
        /// </summary>
        public void PerformShowImportResults(int SessionId,int IsAutoImport)
        {
            if (AllowShowReport())
            {
                using (xANR120011 frmxANR120011 = new xANR120011())
                {
                    frmxANR120011.Text = "RESUMEN DE LA DESCARGA";
                    frmxANR120011.ShowImportedResults(SessionId);

                    // With any non-zero IsAutoImport the results are loaded but the form is
                    // disposed unseen, and this branch deletes no tables.
                    if(IsAutoImport == 0)
                    {
                        frmxANR120011.ShowDialog();
                    }

                }
            }
            else
            {
                ResumenDescargaDisposeTables(SessionId);
            }
        }

        /// <summary>
        /// Función que indica si se puede mostrar la ventana de resumen de descarga o no.
        /// </summary>
        private bool AllowShowReport()
        {
            // A missing configuration or any exception means the summary is not shown, which sends
            // the caller to the table cleanup path.
            try
            {
                CLS_GeneralConfig_BAL generalConfig_BAL = new CLS_GeneralConfig_BAL();
                CLS_GeneralConfig_Info generalConfig_Info = generalConfig_BAL.GetGeneralConfigInfo();

                if (generalConfig_Info == null)
                {
                    return false;
                }
                return generalConfig_Info.VisualizarResumen;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Función que borra las tablas temporales
        /// </summary>
        private void ResumenDescargaDisposeTables(int SessionId)
        {
            try
            {
                
                // Reads the session's download results so the first row can decide whether the
                // temporary tables must be kept for a retry.
                CLS_RegistroComprobantesDescargados_DAL _loadCFDIInvoice_DAL = new CLS_RegistroComprobantesDescargados_DAL();
                DataTable dt = _loadCFDIInvoice_DAL.GetReportResults(SessionId);

                bool bExistError = false;
                //Realizar los cambios oportunos si el reporte contiene algún tipo de error:
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        try
                        {
                            // The retry flags are checked only when the first row has a non-empty
                            // Comments value. Without comments, or with no rows, the tables are
                            // always deleted.
                            if (!string.IsNullOrEmpty(dt.Rows[0]["Comments"].ToString()))
                            {
                                //Solo si tiene habilitada la Importación de CFDI por definir Facturas emitidas o recibidas. Se pueden erigir erroes subsanables en el proceso de importación tales como Cancelados
                                int nGuardarFactura = dt.Rows[0]["SaveInvoice"].Equals(true) ? 1 : 0;
                                bool bGuardarRecibos = dt.Rows[0]["SaveReceived"].Equals(true) ? true : false;

                                // Convert.ToInt32 throws on DBNull. The empty catch below then
                                // leaves bExistError false, so the tables are deleted.
                                int nReintentoFactura = Convert.ToInt32(dt.Rows[0]["RetryImport"]);
                                int nReintentoRecibos = Convert.ToInt32(dt.Rows[0]["RetryImportReceived"]);

                                // This is the same retry condition that PerformRetryImport checks.
                                // For example, SaveInvoice true with RetryImport 2 keeps the
                                // tables so the download can be retried.
                                if (nGuardarFactura == 1 && nReintentoFactura > 0)
                                {
                                    bExistError = true;
                                }
                                if (bGuardarRecibos && nReintentoRecibos > 0)
                                {
                                    bExistError = true;
                                }
                            }
                        }
                        catch { }
                    }
                }

                // Tables are deleted only when no retryable error was found. Any outer failure is
                // swallowed, so the caller is never interrupted.
                if(!bExistError)
                {
                    CLS_RegistroComprobantesDescargados_DAL importCFDIInvoice_DAL = new CLS_RegistroComprobantesDescargados_DAL();
                    importCFDIInvoice_DAL.DisposeTables(SessionId);
                }

            }
            catch { }
        }
        #endregion Mostrar Resultados de La descarga

        #region Mostrar Resultados de La descarga
        /// <summary>
        /// Shows the summary from a statistics string instead of a session Id, always modally.
        /// </summary>
        public void PerformShowCancelledResults(string Stadistics)
        {
            using (xANR120011 frmxANR120011 = new xANR120011())
            {
                frmxANR120011.Text = "RESUMEN DE LA DESCARGA";
                frmxANR120011.ShowResults(Stadistics);
                frmxANR120011.ShowDialog();
            }
        }
        #endregion Mostrar Resultados de La descarga

        #region Mostrar Resultados directo de Tabla de Factura
        /// <summary>
        /// Shows the summary built from the invoice table for the given folio, always modally.
        /// </summary>
        public void PerformShowImportResultsFromBook(int folio)
        {
            using (xANR120011 frmxANR120011 = new xANR120011())
            {
                frmxANR120011.Text = "RESUMEN DE LA DESCARGA";
                frmxANR120011.ShowImportedResultsFromBook(folio);
                frmxANR120011.ShowDialog();
            }
        }
        #endregion Mostrar Resultados directo de Tabla de Factura

        #region Mostrar Bitácora de descargas

        /// <summary>
        /// Opens the download log subset. Unlike the product subsets, the process list here is
        /// loaded only when Processes is null.
        /// </summary>
        private void PerformBitacoraDescargas()
        {
            CLS_SubsetInfo SubsetInfo = new CLS_ResultSATProcess_BAL().GetOrCreateDefaultSubset();
            CLS_SubSet _subSet = new CLS_SubSet();
            Hashtable _parameters = new Hashtable();

            if (SubsetInfo.Processes == null)
            {
                SubsetInfo.Processes = _subSet.GetSubsetProcessList(SubsetInfo.Id);
            }

            CLS_Subset gss = new CLS_Subset();
            gss.PerformSubSet(SubsetInfo.Id, _parameters, true);
        }

        #endregion Mostrar Bitácora de descargas


        #region Paper Envío de Correos
        /// <summary>
        /// Ventana de envío de correos automatico
        /// </summary>
        public void PerformBandejaCorreosPaper()
        {
            // Opens the automatic mail tray modally.
            xANP100022 xANP100022 = new xANP100022();
            xANP100022.ShowDialog();
        }

        #endregion  Paper Envío de Correos

        #region ImportacionXMLFromSAT

        /// <summary>
        /// Opens the SAT XML download form. A non-empty parameter list switches it to automatic
        /// mode and replaces CurrentSettings. A null or empty list opens the form with
        /// CurrentSettings and IsAutoImport left as they were.
        /// </summary>
        public void PerformSATProcess(List<String> ParameterList)
        {
            xANC210015 funds = new xANC210015();

            if(ParameterList!=null && ParameterList.Count>0)
            {
                /* Parametros
                 1.-FechaInicial
                 2.-Fecha Final
                 3.-Guardar Facturas
                 4.-Guardar Recibidos
                 5.-Sobreescribir Datos
                 6.-Diferencia de dias apartir de...
                 7.-Mantener los archívos descargados
                 8.-Complemento
                 9.-Solo la fecha inicial
                 10.-EdoComprobante
                 */

                if(ParameterList.Count<6)
                {
                    // At least six values are required. The comment above numbers them from 1,
                    // while the list indexes start at 0.
                    MessageBox.Show("No se recibieron todos los parámetros necesarios","Información",MessageBoxButtons.OK,MessageBoxIcon.Information);
                    return;
                }

                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();

                // Convert.ToDateTime uses the current culture, so the date text must match the
                // machine's format or a FormatException is thrown.
                CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
                CLS_SATProcess.CurrentSettings.SaveInvoice = ((ParameterList[2] == "1") ? true : false);
                CLS_SATProcess.CurrentSettings.SaveReceived = ((ParameterList[3] == "1") ? true : false);
                CLS_SATProcess.CurrentSettings.Overwrite = ((ParameterList[4] == "1") ? true : false);
                // A positive day difference N replaces both dates. Today minus N becomes the start
                // and yesterday becomes the end, so N = 7 covers the seven days before today. Zero
                // or less keeps the given dates.
                if(Convert.ToInt32(ParameterList[5]) >0)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                    CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays((Convert.ToInt32(ParameterList[5])*-1));
                }
                funds.IsAuto = true;


                // Static flags such as IsAutoImport stay set after this call and are not reset
                // here.
                CLS_SATProcess.IsAutoImport = true;


                if (ParameterList.Count >= 7)
                {
                    // Files are kept for any value above 0.
                    CLS_SATProcess.CurrentSettings.KeepFiles = (Convert.ToInt32(ParameterList[6]) > 0);
                }

                if(ParameterList.Count >=8)
                {
                    CLS_SATProcess.CurrentSettings.Complement = ParameterList[7].ToString();
                }

                // When index 8 is "1", the range collapses to its start day. This runs after the
                // day-difference override, so with N = 7 only the day seven days ago is
                // downloaded.
                if(ParameterList.Count >= 9)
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

            // The form is opened only after every setting is filled, because the settings are read
            // through static members.
            performForm(funds);

        }

        /// <summary>
        /// Opens the RFC download form. The parameter list is not read, so CurrentSettings stays as
        /// it was.
        /// </summary>
        public void PerformSATProcessWithRFC(List<String> ParameterList)
        {
            xANC210016 funds = new xANC210016();

            performForm(funds);

        }

        /// <summary>
        /// Función que se encarga de reintentar la descarga si es que existe la condición necesaria para hacerlo.
        /// </summary>
        public void PerformRetryImport(List<String> ParameterList)
        {
            // The first value is a download log Id. Its session leads to the stored process
            // settings that are reused for the retry.
            if (ParameterList != null && ParameterList.Count > 0)
            {
                CLS_ResultSATProcess_BAL result_BAL = new CLS_ResultSATProcess_BAL();
                CLS_ResultSATProcess_Info result_Info = result_BAL.GetEntityObject(Convert.ToInt32(ParameterList[0]));
                CLS_SATProcess_Info info = CLS_SATProcess_DAL.GetEntiyObject(result_Info.SessionId);

                if (info == null)
                {
                    MessageBox.Show("El proceso seleccionado ya no se encuentra disponible, no se puede reintentar el proceso.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                bool CondicionReintento = false;


                // A retry needs either saved invoices with RetryImport above 0, or saved received
                // vouchers with RetryImportReceived above 0.
                if (info.SaveInvoice && info.RetryImport > 0)
                {
                    CondicionReintento = true;
                }

                if (info.SaveReceived && info.RetryImportReceived > 0)
                {
                    CondicionReintento = true;
                }

                if (CondicionReintento == false)
                {
                    MessageBox.Show("No se puede reintentar el proceso.\nCondiciones: La búsqueda y descarga deben haber concluido correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The stored settings become the current ones before a form opens, so the retry
                // uses the original dates and flags.
                CLS_SATProcess.CurrentSettings = info;

                // Value 1 retries with the XML download form and value 2 with the RFC form. With
                // RetryImport 1 and RetryImportReceived 2 both forms run in sequence. Other
                // positive values pass the condition above but open no form.
                if(info.RetryImport == 1 || info.RetryImportReceived == 1)
                {
                    xANC210015 funds = new xANC210015();
                    funds.RetryProcess = true;
                    performForm(funds);
                }

                if (info.RetryImport == 2 || info.RetryImportReceived == 2)
                {
                    xANC210016 funds2 = new xANC210016();
                    funds2.RetryProcess = true;
                    performForm(funds2);
                }

            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region ProcesoCancelados

        /// <summary>
        /// Opens the cancelled-voucher search form with its test and in-process-search flags. The
        /// optional parameter list works as in PerformSATProcess, and a log entry is written
        /// afterwards.
        /// </summary>
        public void PerformSATProcessCancelled(List<String> ParameterList,bool TestMode, bool SearchInconsistent)
        {
            xANC240010 funds = new xANC240010();
            funds.TestMode = TestMode;
            funds.SearchCancelledInProcess = SearchInconsistent;

            if (ParameterList != null && ParameterList.Count > 0)
            {
                /* Parametros
                 1.-FechaInicial
                 2.-Fecha Final
                 3.-Guardar Facturas
                 4.-Guardar Recibidos
                 5.-Diferencia de dias apartir de...
                 */

                if (ParameterList.Count < 5)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();

                CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
                CLS_SATProcess.CurrentSettings.SaveInvoice = ((ParameterList[2] == "1") ? true : false);
                CLS_SATProcess.CurrentSettings.SaveReceived = ((ParameterList[3] == "1") ? true : false);

                // Here 0 also triggers the override. The range runs to yesterday and starts on the
                // first day of yesterday's month moved back N months, so N = 0 covers yesterday's
                // month up to yesterday, and N = 2 starts two months earlier.
                if (Convert.ToInt32(ParameterList[4]) > -1)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                    DateTime FirstDate = new DateTime(CLS_SATProcess.CurrentSettings.FinalDate.Year, CLS_SATProcess.CurrentSettings.FinalDate.Month, 01);
                    CLS_SATProcess.CurrentSettings.InitialDate = FirstDate.AddMonths((Convert.ToInt32(ParameterList[4]) * -1));
                }
                funds.IsAuto = true;
            }

            // The log entry is written after the form call returns. Both branches below make the
            // same call, and any error is ignored.
            performForm(funds);

            try
            {
                CLS_gComprobanteSAT_DAL _bal = new CLS_gComprobanteSAT_DAL();

                if (ParameterList != null && ParameterList.Count > 0)
                {
                    _bal.insertaBitacora();
                }
                else
                {
                    _bal.insertaBitacora();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ejecuta el proceso de búsqueda de cancelados de una descarga, haciendo la búsqueda sólo a los CFDI de esa descarga.
        /// </summary>
        /// <param name="ParameterList">Parámetros que recibe desde el EBook para identificar la descarga sobre la que se realizarán las operaciones.</param>
        public void PerformSATProcessCancelledByDownload(List<String> ParameterList)
        {
            // Runs the cancelled-voucher search limited to the download named by index 5. The
            // result display is turned off, and the form runs automatically when parameters are
            // given.
            xANC240010 funds = new xANC240010();

            if (ParameterList != null && ParameterList.Count > 0)
            {
                /* Parametros
                 1.-FechaInicial
                 2.-Fecha Final
                 3.-Guardar Facturas
                 4.-Guardar Recibidos
                 5.-Diferencia de dias apartir de...
                 6.-SolicitudId
                 */

                if (ParameterList.Count < 6)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();

                // Unlike PerformSATProcess, dates must be two-digit day, two-digit month and
                // four-digit year separated by hyphens, parsed with the invariant culture. Any
                // other shape throws here without a catch.
                CLS_SATProcess.CurrentSettings.InitialDate = DateTime.ParseExact(ParameterList[0], "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                CLS_SATProcess.CurrentSettings.FinalDate = DateTime.ParseExact(ParameterList[1], "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                CLS_SATProcess.CurrentSettings.SaveInvoice = ((ParameterList[2] == "1") ? true : false);
                CLS_SATProcess.CurrentSettings.SaveReceived = ((ParameterList[3] == "1") ? true : false);

                // The same month-based override as PerformSATProcessCancelled: a value of 0 or
                // more replaces the parsed dates.
                if (Convert.ToInt32(ParameterList[4]) > -1)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                    DateTime FirstDate = new DateTime(CLS_SATProcess.CurrentSettings.FinalDate.Year, CLS_SATProcess.CurrentSettings.FinalDate.Month, 01);
                    CLS_SATProcess.CurrentSettings.InitialDate = FirstDate.AddMonths((Convert.ToInt32(ParameterList[4]) * -1));
                }
                funds.IsAuto = true;
                funds.showResult = false;
                // int.Parse throws on non-numeric text, before the form is opened.
                funds.SolicitudId = int.Parse(ParameterList[5]);
            }

            performForm(funds);
        }

        #endregion

        #region Bitacora Paper SAT  
        /// <summary>
        /// Abre la consulta la bitacora paper de los recibos emitidos
        /// </summary>
        public void PerformBitacoraPaper()
        {
            // Opens the paper log of issued receipts modally.
            xANP100024 xANP100024 = new xANP100024();
            xANP100024.ShowDialog();
        }
        #endregion

        #endregion //ContextMenu Functions

    }

}
