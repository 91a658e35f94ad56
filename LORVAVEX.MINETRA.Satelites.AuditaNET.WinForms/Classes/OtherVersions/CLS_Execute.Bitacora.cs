/*
 * Private CLS_Execute handlers, each running one utility action. The actions are: raising and
 * acting on a bitácora cleanup alert, running stored subsets, opening forms for invoice viewing,
 * SAT downloads and payment complements, exporting article 69/69B lists to CSV, and emailing
 * article 69 results. Several handlers turn a list of string parameters into form properties or
 * static CLS_SATProcess settings, and they set those values before performForm or ShowDialog is
 * called. The two bitácora methods compute the same cutoff from the general configuration. The
 * alert that performBitacoraCleaningAlert writes is found by its title and deactivated by
 * performCleanBitacora. Long operations show a DevExpress wait form owned by ParentForm and close
 * it in catch or finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.LORVAVEXEncriptor;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.Utilities;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Logic;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ABCSAT;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        /// <summary>
        /// Owner passed to each SplashScreenManager created in these methods, so wait forms are
        /// shown relative to this form.
        /// </summary>
        public Form ParentForm { get; set; }

        #region Métodos Privados

        /// <summary>
        /// Checks whether the bitácora has records older than the configured age. If it does, it
        /// saves a "Limpiar Bitácora" program button and then saves an alert that points at that
        /// button and shows the space currently used. Errors are shown as warnings, and the wait
        /// form is closed and disposed in finally.
        /// </summary>
        private void performBitacoraCleaningAlert()
        {
            SplashScreenManager ssm = null;
            // Created before the try block so the finally block can always reach and dispose it.
            ssm = new SplashScreenManager(ParentForm, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), false, false);
            #region Bitácora
            try
            {
                CLS_GeneralConfig_Info generalConfigInfo = null;

                #region Verificar si esta configurado el limpiar registros
                // A failure reading the general configuration is swallowed here. generalConfigInfo
                // then stays null and the method exits quietly through the check below, whereas
                // performCleanBitacora lets the same failure reach its message box.
                try
                {
                    CLS_GeneralConfig_BAL gralSettingBAL = new CLS_GeneralConfig_BAL();
                    generalConfigInfo = gralSettingBAL.GetGeneralConfigInfo();
                }
                catch { }

                if (generalConfigInfo != null && generalConfigInfo.LimpiarBitacora)
                {
                    ssm.ShowWaitForm();
                    ssm.SetWaitFormCaption("Espere un momento");
                    ssm.SetWaitFormDescription("Verificando Bitácora SAT.");

                    #region Limpiar registros
                    // Math.Abs makes the sign of DiasAntiguedad irrelevant, and .Date drops the
                    // time of day. For example, 30 or -30 run on 31 March both give a cutoff of 1
                    // March at midnight.
                    DateTime fechaInicial = DateTime.Now.Date.AddDays(-Math.Abs(generalConfigInfo.DiasAntiguedad));
                    CLS_Bitacora_BAL invoiceBAL = new CLS_Bitacora_BAL();
                    // An alert is written only when at least one record is older than the cutoff.
                    // Otherwise nothing is saved and any stored alert keeps its current state.
                    if (invoiceBAL.CountOldRegisters(fechaInicial) > 0)
                    {
                        #region Crear Alerta
                        String programName = CLS_ButtonInfo.eProgramName.xANC.ToString();
                        String programSectionName = CLS_ButtonInfo.eSectionProgramName.Utilerias.ToString();
                        String prompt = "Limpiar Bitácora";

                        CLS_Button ButtonBAL = new CLS_Button();
                        // Looks up an existing button by program, section and prompt, and builds a
                        // new info object only when none is found. In both cases every field below
                        // is overwritten before saving.
                        CLS_ButtonInfo ButtonInfo = ButtonBAL.GetEntityObject(programName, programSectionName, prompt);
                        if (ButtonInfo == null)
                        {
                            ButtonInfo = new CLS_ButtonInfo();
                        }
                        ButtonInfo.ProgramName = programName;
                        ButtonInfo.ProgramSectionName = programSectionName;
                        ButtonInfo.Prompt = prompt;
                        ButtonInfo.Description = "Proceso para limpiar la Bitácora SAT";
                        ButtonInfo.ProcessType = CLS_ButtonInfo.eType.Ejecutara_programa;
                        ButtonInfo.ExeFullPath = "AuditaNET.exe";
                        ButtonInfo.ExeParameters = "&USR &PASS ANDF";
                        // The value returned by Save becomes the Id that the alert's IdProceso
                        // refers to, linking the alert to this button's process.
                        ButtonInfo.Id = ButtonBAL.Save(ButtonInfo);

                        // Reads the "data" column of the first row returned by SpaceUsed and
                        // strips every non-digit, so "2048 KB" becomes "2048". The digits are read
                        // as kilobytes: 2048 is above 1024 and is shown as 2048/1024 = "2.00 MB",
                        // while 512 stays "512 KB".
                        String varTam = invoiceBAL.SpaceUsed().Rows[0]["data"].ToString();
                        System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^0-9]");
                        varTam = rgx.Replace(varTam, string.Empty);
                        if (int.Parse(varTam) > 1024)
                            varTam = String.Format("{0} MB", (float.Parse(varTam) / 1024F).ToString("n2"));
                        else
                            varTam = String.Format("{0} KB", varTam);

                        CLS_AlertasConfigBAL alertaBAL = new CLS_AlertasConfigBAL();
                        CLS_AlertasConfigInfo alerta = new CLS_AlertasConfigInfo();
                        alerta.Titulo = "Limpieza de Bitácora";
                        alerta.Valor = String.Format("Bitácora AuditaNET: {0}", varTam, Environment.NewLine);
                        alerta.Instrucciones = "Limpiar Ahora";
                        alerta.IdProceso = ButtonInfo.Id;
                        // The alert defaults to inactive. A numeric first parameter switches it
                        // on: any positive value becomes 1, and zero or a negative value stays 0.
                        // A non-numeric value throws inside the try, is swallowed, and leaves 0.
                        alerta.Activo = 0;
                        if (ParameterList != null && ParameterList.Count > 0)
                        {

                            try
                            {
                                alerta.Activo = Convert.ToInt32(ParameterList[0]);
                                if (alerta.Activo > 0) alerta.Activo = 1; else alerta.Activo = 0;
                            }
                            catch { }
                        }
                        // The Id is looked up by title before saving. performCleanBitacora uses
                        // the same title to find and deactivate this alert, so the two title
                        // strings must stay identical.
                        alerta.Id = alertaBAL.GetId(alerta.Titulo);
                        alertaBAL.Save(alerta);
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Closes the wait form before the message box opens so the two are not shown
                // together. The finally block checks visibility again, so it does not close the
                // form a second time.
                if (ssm.IsSplashFormVisible)
                {
                    ssm.CloseWaitForm();
                }
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (ssm != null)
                {
                    if (ssm.IsSplashFormVisible)
                    {
                        ssm.CloseWaitForm();
                    }
                    ssm.Dispose();
                }
            }
            #endregion
        }

        /// <summary>
        /// After a permission check, deletes bitácora records older than the configured age,
        /// deactivates the cleanup alert and shows a tray balloon. Nothing is deleted when
        /// LimpiarBitacora is off.
        /// </summary>
        private void performCleanBitacora()
        {
            SplashScreenManager ssm = null;
            ssm = new SplashScreenManager(ParentForm, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), false, false);
            NotifyIcon notify = null;

            #region Bitácora
            try
            {
                CLS_PermissionBAL permissionsBAL = new CLS_PermissionBAL();
                LORVAVEX.PROCNASA.Classes.CLS_PERMISOS permisos = permissionsBAL.GetUserPermissionsOverAuditaNet();
                // A null permission object or a false entry at index 4 stops the method with an
                // informational message before any data is touched. The return still runs finally,
                // which disposes the unused splash manager.
                if (permisos == null || !permisos[4])
                {
                    MessageBox.Show("No tiene los permisos necesarios para realizar esta acción. Favor de notificar al administrador.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();
                // Unlike the alert check, a failed read or a null result is not swallowed here.
                // The exception, including a NullReferenceException from the property access, goes
                // to the catch and is shown as a warning.
                CLS_GeneralConfig_Info generalConfigInfo = generalConfigBAL.GetGeneralConfigInfo();
                if (generalConfigInfo.LimpiarBitacora)
                {
                    ssm.ShowWaitForm();
                    ssm.SetWaitFormCaption("Espere un momento");
                    ssm.SetWaitFormDescription("Limpiando Bitácora SAT...");
                    CLS_Bitacora_BAL bitacoraBAL = new CLS_Bitacora_BAL();
                    // This uses the same cutoff as the alert check, including Math.Abs.
                    bitacoraBAL.CleanOldFromDate(DateTime.Now.Date.AddDays(-Math.Abs(generalConfigInfo.DiasAntiguedad)));
                    CLS_AlertasConfigBAL alertBAL = new CLS_AlertasConfigBAL();
                    CLS_AlertasConfigInfo alertInfo = alertBAL.GetEntityObject("Limpieza de Bitácora");
                    // The alert is deactivated only when it exists. If no alert was ever saved,
                    // the cleaning still completes without one.
                    if (alertInfo != null)
                    {
                        alertInfo.Activo = 0;
                        alertBAL.Save(alertInfo);
                    }

                    notify = new NotifyIcon();
                    notify.Icon = System.Drawing.SystemIcons.Information;
                    notify.Visible = true;
                    notify.BalloonTipTitle = "AuditaNET";
                    notify.BalloonTipText = "Limpieza de Bitácora SAT completa.";
                    notify.ShowBalloonTip(1000);
                    // The balloon is asked to show for 1000 ms, and the thread then sleeps 1500 ms
                    // because finally hides and disposes the icon straight away, which would
                    // remove the balloon with it.
                    System.Threading.Thread.Sleep(1500);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (ssm != null)
                {
                    if (ssm.IsSplashFormVisible)
                    {
                        ssm.CloseWaitForm();
                    }
                    ssm.Dispose();
                }
                if (notify != null)
                {
                    notify.Visible = false;
                    notify.Dispose();
                }
            }
            #endregion
        }

        #region Pruebas

        /// <summary>
        /// Creates or reuses a PFX file, stores its name in the static FileNamePfX, and requests a
        /// token with that file and PasswordPfx. Both success and failure are reported in message
        /// boxes, and the failure also shows its stack trace.
        /// </summary>
        private void TestWSSAT() {
            try {
                CLS_SATWSProcess.FileNamePfX = CLS_SATWSProcess.GetOrCreatePFX();
                CLS_SATWSProcess.GetToken(CLS_SATWSProcess.FileNamePfX, CLS_SATWSProcess.PasswordPfx);
                MessageBox.Show("Prueba finalizada correctamente [TestWSLorvavex]");
            } catch (Exception ex) {
                MessageBox.Show("Error en la prueba TestWSSAT:"+ex.Message +"\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a request XML from a fixed sample request dated now and sends it. Any non-empty
        /// Comments value in the response is treated as an error.
        /// </summary>
        private void TestWSLorvavex() {
            try {
                //Solicitud
                CLS_SolicitudInfo solicitud = new CLS_SolicitudInfo {
                    FechaInicial = DateTime.Now,
                    FechaFinal = DateTime.Now,
                    RFCSolicitante = "AAA010101AAA",
                    RFCEmisor = "AAA010101AAA",
                    TipoSolicitud = "CFDI"
                };

                // Dates use the "yyyy-MM-dd H:mm:ss" format, whose hour is 24-hour and not
                // zero-padded. A time of 9:05 in the morning is written "9:05:00", and 21:05 is
                // written "21:05:00".
                Dictionary<string, string> VStrParameters = new Dictionary<string, string>();
                VStrParameters.Add("InitialDate", solicitud.FechaInicial.ToString("yyyy-MM-dd H:mm:ss"));
                VStrParameters.Add("FinalDate", solicitud.FechaFinal.ToString("yyyy-MM-dd H:mm:ss"));
                VStrParameters.Add("RFCRequest", solicitud.RFCSolicitante);
                VStrParameters.Add("RFCSender", solicitud.RFCEmisor);
                VStrParameters.Add("RFCReceiver", solicitud.RFCReceptor);
                VStrParameters.Add("RequestType", solicitud.TipoSolicitud);

                CLS_RequestService VObjClsRequestService = new CLS_RequestService();
                System.Xml.Linq.XDocument xmlSolicitud = VObjClsRequestService.CreateXML_Call("Solicitud", VStrParameters);

                //VALIDAR ERROR
                System.Xml.Linq.XDocument xmlRes = VObjClsRequestService.GetRequestSAT(xmlSolicitud);
                VObjClsRequestService.GetValueAttrib(xmlRes, "Response", "Answer", "Result", "Value");
                VObjClsRequestService.GetValueAttrib(xmlRes, "Response", "Answer", "Result", "Message");
                // Only the Comments value decides the outcome. A non-empty string is thrown so it
                // lands in the catch's error box, and an empty or null one counts as success.
                string res = VObjClsRequestService.GetValueAttrib(xmlRes, "Response", "Answer", "Result", "Comments");
                if (!string.IsNullOrEmpty(res)) {
                    throw new Exception(res);
                }
                MessageBox.Show("Prueba finalizada correctamente [TestWSLorvavex]" + res);
            } catch (Exception ex) {
                MessageBox.Show("Error en la prueba TestWSLorvavex:" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Opens the invoice viewer for exactly one UUID. It uses Guardata mode when satellite
        /// equals the integer value of the Guardata enum member, and AuditaNET mode for any other
        /// number. UUID must not be null, since Contains is called on it first.
        /// </summary>
        private void VerFacturas(String UUID, int satellite)
        {
            String[] UUIDs = null;
            // A trailing comma still counts as a separator: "A," splits into "A" and an empty
            // string, giving two parts, so the input is refused below.
            if (UUID.Contains(","))
            {
                char splitter = ',';
                String[] textUUID = UUID.Split(splitter);
                UUIDs = new String[textUUID.Length];
                for (Int32 i = 0; i < textUUID.Length; i++)
                {
                    UUIDs[i] = textUUID[i];
                }
            }
            else
            {
                UUIDs = new String[1];
                UUIDs[0] = UUID;
            }

            // An empty UUID has no comma and yields one element, but it is still refused here by
            // the IsNullOrEmpty check.
            if (UUIDs.Length == 1 && !String.IsNullOrEmpty(UUID))
            {
                Forms.xANC500010 fm = new Forms.xANC500010();
                if (satellite == Convert.ToInt32(Forms.xANC500010.SatelliteType.Guardata))
                {
                    fm.UUID = UUID;
                    fm.CurrentSatellite = Forms.xANC500010.SatelliteType.Guardata;
                    fm.Text = fm.Text + " Guardata";
                    fm.ShowDialog();
                }
                else
                {
                    fm.UUID = UUID;
                    fm.CurrentSatellite = Forms.xANC500010.SatelliteType.AuditaNET;
                    fm.Text = fm.Text + " AuditaNET";
                    fm.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("solo se puede seleccionar un pago para visualizar sus facturas", "Visualizar", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Loads the stored subset for bitácora modifications and runs it by Id, with an empty
        /// Hashtable of arguments and true as the last flag. When the subset already carries a
        /// process list, that list is replaced by the one loaded for its Id.
        /// </summary>
        private void performSubsetBitacoraModificaciones()
        {
            CLS_Bitacora_UpdateAndExclude_PaperBAL bal = new CLS_Bitacora_UpdateAndExclude_PaperBAL();
            CLS_SubsetInfo subsetInfo = bal.GetSubsetBitacoraModificaciones();
            CLS_SubSet subsetBAL = new CLS_SubSet();
            if (subsetInfo.Processes != null)
            {
                subsetInfo.Processes = subsetBAL.GetSubsetProcessList(subsetInfo.Id);
            }
            CLS_Subset objSubset = new CLS_Subset();
            objSubset.PerformSubSet(subsetInfo.Id, new System.Collections.Hashtable(), true);
        }

        /// <summary>
        /// Same sequence as the modifications subset, applied to the exclusions subset.
        /// </summary>
        private void performSubsetBitacoraExclusiones()
        {
            CLS_Bitacora_UpdateAndExclude_PaperBAL bal = new CLS_Bitacora_UpdateAndExclude_PaperBAL();
            CLS_SubsetInfo subsetInfo = bal.GetSubsetBitacoraExclusiones();
            CLS_SubSet subsetBAL = new CLS_SubSet();
            if (subsetInfo.Processes != null)
            {
                subsetInfo.Processes = subsetBAL.GetSubsetProcessList(subsetInfo.Id);
            }
            CLS_Subset objSubset = new CLS_Subset();
            objSubset.PerformSubSet(subsetInfo.Id, new System.Collections.Hashtable(), true);
        }

        /// <summary>
        /// Uses the method's own ParameterList argument, not the member of the same name read in
        /// performBitacoraCleaningAlert, so the argument must not be null. The first parameter
        /// selects the satellite: "1" means AuditaNET, "0" means Guardata, and any other value
        /// leaves the form's default CurrentSatellite. An empty list shows the usage message
        /// instead.
        /// </summary>
        private void performUtileriaIndices(List<String> ParameterList)
        {
            if (ParameterList.Count > 0)
            {
                xANU200010 fm = new xANU200010();
                if (ParameterList[0] == "1")
                {
                    fm.CurrentSatellite = xANU200010.SatelliteType.AuditaNET;
                }
                else if (ParameterList[0] == "0")
                {
                    fm.CurrentSatellite = xANU200010.SatelliteType.Guardata;
                }
                performForm(fm);
            }
            else
            {
                MessageBox.Show("Faltan parámetros (0=Guardata, 1=AuditaNET)", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same subset sequence, applied to the suppliers subset.
        /// </summary>
        private void performSubsetProveedores()
        {
            CLS_Bitacora_UpdateAndExclude_PaperBAL bal = new CLS_Bitacora_UpdateAndExclude_PaperBAL();
            CLS_SubsetInfo subsetInfo = bal.GetSubsetProveedoresPaper();
            CLS_SubSet subsetBAL = new CLS_SubSet();
            if (subsetInfo.Processes != null)
            {
                subsetInfo.Processes = subsetBAL.GetSubsetProcessList(subsetInfo.Id);
            }
            CLS_Subset objSubset = new CLS_Subset();
            objSubset.PerformSubSet(subsetInfo.Id, new System.Collections.Hashtable(), true);
        }

        /// <summary>
        /// Same subset sequence, applied to the contacts subset.
        /// </summary>
        private void performSubsetContactos()
        {
            CLS_Bitacora_UpdateAndExclude_PaperBAL bal = new CLS_Bitacora_UpdateAndExclude_PaperBAL();
            CLS_SubsetInfo subsetInfo = bal.GetSubsetContactosPaper();
            CLS_SubSet subsetBAL = new CLS_SubSet();
            if (subsetInfo.Processes != null)
            {
                subsetInfo.Processes = subsetBAL.GetSubsetProcessList(subsetInfo.Id);
            }
            CLS_Subset objSubset = new CLS_Subset();
            objSubset.PerformSubSet(subsetInfo.Id, new System.Collections.Hashtable(), true);
        }

        /// <summary>
        /// Sets m_MultiEmpresa from the argument before the import form is shown modally.
        /// </summary>
        private void PerforImport_FenreVik(int MultiEmpresa)
        {
            Forms.FenreVik.xANC540010 fm = new Forms.FenreVik.xANC540010
            {
                m_MultiEmpresa = MultiEmpresa
            };
            fm.ShowDialog();
        }

        private void PerformSolicitudesAutomaticas()
        {
            Forms.SATWSProcess.xANC570010 fm = new Forms.SATWSProcess.xANC570010();
            fm.ShowDialog();
        }

        private void PerformSolicitudesAutomaticasWS() {
            Forms.SATWSProcess.xANC640010 fm = new Forms.SATWSProcess.xANC640010();
            fm.ShowDialog();
        }

        private void PerformComprobantesAutoTimbrados()
        {
            Forms.SATProcess.xANC590010 fm = new Forms.SATProcess.xANC590010();
            fm.ShowDialog();
        }

        /// <summary>
        /// With no parameters the form opens for manual use. With four or more it runs
        /// automatically: [0] and [1] are start and end dates parsed by Convert.ToDateTime under
        /// the current culture, and [2] and [3] mean true only when exactly "1". One to three
        /// parameters abort with a message.
        /// </summary>
        private void performFindUUID(List<String> ParameterList)
        {
            Forms.SATWSProcess.xANC560010 fm = new Forms.SATWSProcess.xANC560010();

            if ((ParameterList != null) && (ParameterList.Count > 0))
            {
                if (ParameterList.Count < 4)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //El último parámetro ya no es la ruta, ahora es un indicador de si los paquetes descargados se guardarán o no.
                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();

                // Values go into static CLS_SATProcess settings, not onto the form. Each automatic
                // call first replaces CurrentSettings with a fresh object, so values from a
                // previous call are not reused.
                CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);

                CLS_SATProcess.CurrentSettings.SaveInvoice = (ParameterList[2] == "1");
                CLS_SATProcess.CurrentSettings.SaveReceived = (ParameterList[3] == "1");

                fm.IsAuto = true;
                // IsAutoImport is static, so the true value set here persists beyond this call.
                CLS_SATProcess.IsAutoImport = true;
            }
            
                performForm(fm);
            
        }

        /// <summary>
        /// Uses the same four-parameter layout as performFindUUID, but assigns the values to the
        /// form's own properties instead of static CLS_SATProcess settings.
        /// </summary>
        private void performFindUUIDWS(List<String> ParameterList)
        {
            Forms.SATWSProcess.xANC630010 fm = new Forms.SATWSProcess.xANC630010();

            if ((ParameterList != null) && (ParameterList.Count > 0))
            {
                if (ParameterList.Count < 4)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //El último parámetro ya no es la ruta, ahora es un indicador de si los paquetes descargados se guardarán o no.
                //[0] => Inicial [1] => Final [2] => Guardar Paquetes[3] => Guardar Recibidos[4] => Mostrar Validaciones
                fm.InitialDate = Convert.ToDateTime(ParameterList[0]);
                fm.FinalDate = Convert.ToDateTime(ParameterList[1]);

                fm.SaveInvoice = (ParameterList[2] == "1");
                fm.SaveReceived = (ParameterList[3] == "1");

                // showMesssages is set only when the count is exactly five. Six or more parameters
                // leave it at the form's default.
                if (ParameterList.Count == 5)
                {
                    fm.showMesssages = (ParameterList[4] == "1");
                }

                fm.IsAuto = true;
            }

            performForm(fm);
        }

        /// <summary>
        /// Payments variant of performFindUUID, with identical parameter checks and static
        /// CLS_SATProcess settings but a different form.
        /// </summary>
        private void performFindUUIDPagos(List<String> ParameterList) {
            Forms.SATWSProcess.xANC560110 fm = new Forms.SATWSProcess.xANC560110();

            if ((ParameterList != null) && (ParameterList.Count > 0)) {
                if (ParameterList.Count < 4) {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //El último parámetro ya no es la ruta, ahora es un indicador de si los paquetes descargados se guardarán o no.
                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();

                CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);

                CLS_SATProcess.CurrentSettings.SaveInvoice = (ParameterList[2] == "1");
                CLS_SATProcess.CurrentSettings.SaveReceived = (ParameterList[3] == "1");

                fm.IsAuto = true;
                CLS_SATProcess.IsAutoImport = true;
            }
                performForm(fm);
        }

        /// <summary>
        /// Asks for a folder, downloads the full article 69 and 69B tables from the web service,
        /// and writes them to Art69.csv and Art69B.csv in that folder. File.WriteAllText replaces
        /// any existing file.
        /// </summary>
        private void PerformLnFull()
        {
            try
            {
                FolderBrowserDialog fBrowserDialog = new FolderBrowserDialog();
                fBrowserDialog.ShowDialog();
                string filePath = fBrowserDialog.SelectedPath;

                // When the dialog returns no path, the download and the file writing are both
                // skipped.
                if (!string.IsNullOrEmpty(filePath))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Core.mx.com.facturak.www.FacturakService wsFacturak = new Core.mx.com.facturak.www.FacturakService();

                    DataTable art69 = wsFacturak.GetFull69();
                    DataTable art69B = wsFacturak.GetFull69B();

                    StringBuilder sb = new StringBuilder();

                    // The first CSV line lists the column names in table order, and every data row
                    // below follows the same order.
                    IEnumerable<string> columnNames69 = art69.Columns.Cast<DataColumn>().
                     Select(column => column.ColumnName);
                    sb.AppendLine(string.Join(",", columnNames69));

                    foreach (DataRow row in art69.Rows)
                    {
                        // Fields are joined with bare commas and never quoted, so commas are
                        // removed from Nombre to keep each row's column count. For example,
                        // "Grupo, S.A." is written as "Grupo S.A.". The change is made in the
                        // downloaded DataTable itself.
                        row["Nombre"] = row["Nombre"].ToString().Replace(",", "");
                        IEnumerable<string> fields = row.ItemArray.Select(field => field.ToString());
                        sb.AppendLine(string.Join(",", fields));
                    }

                    // The file path is built by appending a backslash and the file name. This
                    // WriteAllText overload writes UTF-8 without a byte order mark.
                    File.WriteAllText(filePath + "\\Art69.csv", sb.ToString());

                    StringBuilder sb2 = new StringBuilder();

                    IEnumerable<string> columnNames69B = art69B.Columns.Cast<DataColumn>().
                     Select(column => column.ColumnName);
                    sb2.AppendLine(string.Join(",", columnNames69B));

                    foreach (DataRow row in art69B.Rows)
                    {
                        row["Nombre"] = row["Nombre"].ToString().Replace(",", "");
                        IEnumerable<string> fields = row.ItemArray.Select(field => field.ToString());
                        sb2.AppendLine(string.Join(",", fields));
                    }

                    File.WriteAllText(filePath + "\\Art69B.csv", sb2.ToString());
                }


                MessageBox.Show("Proceso Completado", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception whose message is prefixed with the
                // method name. The original exception is not attached as InnerException, so the
                // caller only gets the message.
                throw new Exception("PerformLnFull: " + ex.Message);
            }
            finally
            {
                // Restores the default cursor on every path. The wait cursor is set only after a
                // folder has been chosen.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Passes the first parameter to Tipo without checking it. The message suggests "C" for
        /// clients and "P" for suppliers, and any further parameters are ignored.
        /// </summary>
        private void PerformComplementosPagos(List<String> ParameterList) {
            if ((ParameterList != null) && (ParameterList.Count > 0))
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP.xERP130010 fm = new Forms.ERP.xERP130010()
                {
                    Tipo = ParameterList[0]                    
                };

                performForm(fm);
            }
            else
            {
                MessageBox.Show("Hace falta un parámetro.\nConsidere agregar: C = Clientes P = Proveedores según el tipo de reporte que desea visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void PerformReporteComplementosPagos(List<String> ParameterList) {
            if ((ParameterList != null) && (ParameterList.Count > 0))
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP.xERP130011 fm = new Forms.ERP.xERP130011()
                {
                    Tipo = ParameterList[0]
                };
                if (ParameterList.Count > 1	)
                {
                    // AutoConciliacion turns on when any parameter, including the first, contains
                    // "AUTO" (case-sensitive), but only when there are at least two parameters.
                    // ["C","AUTO"] turns it on, while ["AUTO"] alone does not.
                    fm.AutoConciliacion = ParameterList.FindAll(x => x.Contains("AUTO")).Count > 0;
                }

                performForm(fm);
            }
            else
            {
                MessageBox.Show("Hace falta un parámetro.\nConsidere agregar: C = Clientes P = Proveedores según el tipo de reporte que desea visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Emails article 69 results when the first parameter is "0" and article 69B results when
        /// it is "1"; any other value sends nothing. An empty or null list throws into the catch,
        /// which shows the message as an error.
        /// </summary>
        private void performSendEmail(List<String> ParameterList) 
        {
            SplashScreenManager ssm = null;
            ssm = new SplashScreenManager(ParentForm, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), false, false);                
            try
            {
                if ((ParameterList != null) && (ParameterList.Count > 0))
                {
                    ssm.ShowWaitForm();
                    ssm.SetWaitFormCaption("Por favor espere un momento...");

                    if (ParameterList[0].ToString() == "0")
                    {
                        ssm.SetWaitFormDescription("Obteniendo información...");
                        Core.BusinessLayer.Articulo69.CLS_Articulo69BAL Articulo69Conf = new Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();
                        ssm.SetWaitFormDescription("Enviando Correo");

                        // A count above one reads indices 1 to 3, so callers pass either a single
                        // parameter or at least four. With a single parameter, each of the three
                        // values sent defaults to "1".
                        if (ParameterList.Count > 1)
                        {
                            Articulo69Conf.SendEmailResult(ParameterList[1].ToString(), ParameterList[2].ToString(), ParameterList[3].ToString());
                        }
                        else
                        {
                            Articulo69Conf.SendEmailResult("1", "1", "1");                        
                        }
                    }

                    if(ParameterList[0].ToString() == "1")
                    {
                        ssm.SetWaitFormDescription("Obteniendo información...");
                        Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL Articulo69BConf = new Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();
                        ssm.SetWaitFormDescription("Enviando Correo");

                        if (ParameterList.Count > 1)
                        {
                            Articulo69BConf.SendEmailResult(ParameterList[1].ToString(), ParameterList[2].ToString(), ParameterList[3].ToString());
                        }
                        else
                        {
                            Articulo69BConf.SendEmailResult("1", "1", "1");    
                        }  
                    }

                    // Closes the wait form on the success path. On failure, the catch block closes
                    // it instead when it is still visible.
                    ssm.CloseWaitForm();
                }
                else
                {
                    throw new Exception("No se recibieron todos los parámetros necesarios: 0 - Art 69 o 1 - Art 69B, 0 - Con detalle o 1 - Sin detalle");
                }
            }
            catch (Exception ex)
            {
                if (ssm.IsSplashFormVisible)
                {
                    ssm.CloseWaitForm();
                }
                MessageBox.Show(String.Format("performSendEmail: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}
