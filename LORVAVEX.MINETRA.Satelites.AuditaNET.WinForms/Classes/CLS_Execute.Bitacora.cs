/*
 * Holds handlers of the partial CLS_Execute class that open AuditaNET screens and run
 * log-maintenance jobs. Many handlers read positional string parameters (flags as "1"/"0", dates,
 * day counts, ids), copy them onto a form, and open it either modally with ShowDialog or through
 * the base class's performForm. The metadata analysis and UUID search handlers write static state
 * on CLS_SATProcess (CurrentSettings and IsAutoImport) before their form is opened. Log cleaning
 * works in two steps: performBitacoraCleaningAlert registers a cleaning process and an alert
 * titled "Limpieza de Bitácora" when old log rows exist, and performCleanBitacora deletes those
 * rows and switches the same alert off. The remaining members build dashboard and subset requests,
 * open invoice views by UUID, and call the web services as connectivity checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using System.Windows.Forms;

#region Proyectos
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks; 
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using CLS_Solicitud_BAL = SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.FenreVik;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using System.Xml.Serialization;
using System.Xml.Linq;
using LORVAVEX.MINETRA;
#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
  public partial class CLS_Execute : LORVAVEX.MINETRA.Satelites.Guardata.WinForms.CLS_BaseWinFormsExecute
  {
    #region "Variables"

    /// <summary>
    /// Ventana principal, necesario para que el SplashScreen se muestre correctamente en el centro
    /// </summary>
    public Form ParentForm { get; set; }

    #endregion

    #region "Performs"

    /// <summary>
    /// Indexes 0 to 3 are required: a null list or fewer than four entries throws before the form
    /// is shown. Only the exact string "1" turns a flag on, so "1" gives true and "0", "true" or ""
    /// give false.
    /// </summary>
    private void performImportacionIndividualSATWS(System.Collections.Generic.List<string> ParameterList)
    {
      xANC480010 Obj = new xANC480010();
      Obj.LoadByUser = (ParameterList[0].ToString() == "1" ? true : false);
      Obj.AutoStart = (ParameterList[1].ToString() == "1" ? true : false);
      Obj.ImportAll = (ParameterList[2].ToString() == "1" ? true : false);
      // Convert.ToInt32 throws a FormatException for a non-numeric request number, so nothing is
      // opened in that case.
      Obj.NumDoc_Solicitud = System.Convert.ToInt32(ParameterList[3].ToString());

      // The fifth entry is optional. When it is absent, BusquedaCancelado keeps whatever value the
      // form sets itself.
      if (ParameterList.Count > 4)
      {
        if (ParameterList[4].ToString() == "1")
        {
          Obj.BusquedaCancelado = true;
        }
        else
        {
          Obj.BusquedaCancelado = false;
        }
      }

      // The form opens modally, so this handler returns only after the user closes it.
      Obj.ShowDialog();
    }

    /// <summary>
    /// Entry 0 is the request id. The result data is loaded here and assigned to dtResult before
    /// the form opens. The null check covers only a missing list: an empty list still throws at
    /// index 0.
    /// </summary>
    private void performResumenSATWS(System.Collections.Generic.List<string> ParameterList)
    {
      if (ParameterList != null)
      {
        xANC370010 Obj = new xANC370010();
        Obj.IdSolicitud = System.Convert.ToInt32(ParameterList[0].ToString());
        CLS_Solicitud_BAL oSBAL = new CLS_Solicitud_BAL();
        CLS_SolicitudInfo oSInfo = new CLS_SolicitudInfo();
        // GetResultBySolicitud receives a fresh CLS_SolicitudInfo that carries only the Id. Any
        // other fields are left at their defaults.
        oSInfo.Id = Obj.IdSolicitud;
        Obj.dtResult = oSBAL.GetResultBySolicitud(oSInfo);
        Obj.ShowDialog();
      }
      else
      {
        System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// Entry 0 chooses the article: "0" means Articulo69 and "1" means Articulo69B. Any other value
    /// skips both branches, and the form still opens with its default article and title.
    /// </summary>
    private void performArticulo69And69BHistorial(System.Collections.Generic.List<string> ParameterList)
    {
      if (ParameterList != null)
      {
        xANP200116 Obj = new xANP200116();

        if (ParameterList[0].ToString() == "0")
        {
          Obj.CurrentArticle = xANP200116.ArticleType.Articulo69;
          Obj.Text = "Bitacora Articulo 69 Concentrado";          
        }
        if (ParameterList[0].ToString() == "1")
        {
          Obj.CurrentArticle = xANP200116.ArticleType.Articulo69B;
          Obj.Text = "Bitacora Articulo 69-B Concentrado";          
        }

        // Unlike the modal handlers, this form is handed to the base class's performForm.
        this.performForm(Obj);
      }
      else
      {
        System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// Takes no parameters and always opens xANC390010 through performForm.
    /// </summary>
    private void performImportaMetadata()
    {
      this.performForm(new xANC390010());
    }

    /// <summary>
    /// A null or empty list opens xANC400010 in its default mode and leaves CLS_SATProcess
    /// untouched. A non-empty list needs at least five entries: initial date, final date, invoice
    /// flag, received flag and a day count. A sixth entry is optional.
    /// </summary>
    private void performAnalysisMetadata(System.Collections.Generic.List<string> ParameterList)
    {
      #region "Código para obtener los parámetros por medio del Codebook"
      xANC400010 Obj390 = new xANC400010();

      if (ParameterList != null && ParameterList.Count > 0)
      {
        if (ParameterList.Count < 5)
        {
          System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
          // Returning here means the form is not opened at all when the parameters are incomplete.
          return;
        }
        else
        {
          // A new settings object replaces any earlier one, so values from a previous run do not
          // carry over into this one.
          CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
          CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
          CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
          CLS_SATProcess.CurrentSettings.SaveInvoice = (ParameterList[2] == "1" ? true : false);
          CLS_SATProcess.CurrentSettings.SaveReceived = (ParameterList[3] == "1" ? true : false);

          //dias previos
          if (Convert.ToInt32(ParameterList[4]) > 0)
          {
            // A positive day count overrides both explicit dates. With 7 on today's date,
            // FinalDate becomes yesterday and InitialDate becomes today minus 7 days, so entries 0
            // and 1 only have to parse. Zero or a negative count keeps them.
            CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
            CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays((Convert.ToInt32(ParameterList[4]) * -1));
          }

          //solo dia previo
          if(ParameterList.Count >= 6 && ParameterList[5] == "1")
          {
            // Collapses the range to its first day. With a day count of 1 and this flag set, both
            // dates are yesterday. Without a positive day count, both become the date from entry
            // 0.
            CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
          }

          Obj390.IsAuto = true;

          // The static flag is set to true and this method does not clear it. Later readers of
          // CLS_SATProcess will see auto-import mode until other code resets it.
          CLS_SATProcess.IsAutoImport = true;
        }
      }
      #endregion

      this.performForm(Obj390);
    }

    /// <summary>
    /// Uses the same parameter rules and the same CLS_SATProcess writes as performAnalysisMetadata,
    /// but opens xANC400011.
    /// </summary>
    private void performAnalysisMetadataTEST(System.Collections.Generic.List<string> ParameterList)
    {
      #region "Código para obtener los parámetros por medio del Codebook"
      xANC400011 Obj390 = new xANC400011();

      if (ParameterList != null && ParameterList.Count > 0)
      {
        if (ParameterList.Count < 5)
        {
          System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
          return;
        }
        else
        {
          CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
          CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
          CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
          CLS_SATProcess.CurrentSettings.SaveInvoice = (ParameterList[2] == "1" ? true : false);
          CLS_SATProcess.CurrentSettings.SaveReceived = (ParameterList[3] == "1" ? true : false);

          //dias previos
          if (Convert.ToInt32(ParameterList[4]) > 0)
          {
            CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
            CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays((Convert.ToInt32(ParameterList[4]) * -1));
          }

          //solo dia previo
          if (ParameterList.Count >= 6 && ParameterList[5] == "1")
          {
            CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
          }

          Obj390.IsAuto = true;

          CLS_SATProcess.IsAutoImport = true;
        }
      }
      #endregion

      // Runs only when the parameter check passed or no parameters were given.
      performForm(Obj390);
    }

    /// <summary>
    /// Permission flags 0, 1 and 2 select the voucher kinds, which are joined with commas. For
    /// example, [true, false, true] gives "Clientes,Recibos de Nómina". A null permission object
    /// yields an empty list, and then the dashboard is refused.
    /// </summary>
    private void performDashBoardEmpresaVsSATAnual()
    {
      string Permisos = string.Empty;
      //Obtener los permisos para el Dashboard
      CLS_PermissionBAL oPermissionBAL = new CLS_PermissionBAL();
      CLS_PERMISOS Permisos_Usuario = oPermissionBAL.GetUserPermissionsOverAuditaNet();
      if (Permisos_Usuario != null)
      {
        if (Permisos_Usuario[0] == true)
        {
          Permisos += (!string.IsNullOrEmpty(Permisos) ? ",Clientes" : "Clientes");
        }
        if (Permisos_Usuario[1] == true)
        {
          Permisos += (!string.IsNullOrEmpty(Permisos) ? ",Proveedores" : "Proveedores");
        }
        if (Permisos_Usuario[2] == true)
        {
          Permisos += (!string.IsNullOrEmpty(Permisos) ? ",Recibos de Nómina" : "Recibos de Nómina");
        }
      }

      if (string.IsNullOrEmpty(Permisos))
      {
        System.Windows.Forms.MessageBox.Show("No tiene permisos para ver algún tipo de comprobante.", "Inforamción", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        return;
      }

      // The input box uses a DateEdit with a year-only mask and the years calendar view, so the
      // user picks a year rather than a specific day.
      XtraInputBoxArgs InputBoxArgs = new DevExpress.XtraEditors.XtraInputBoxArgs();
      // set required Input Box options
      InputBoxArgs.Caption = "Parámetros";
      InputBoxArgs.Prompt = "Seleccione el año a mostrar";

      DateEdit EdiDate = new DevExpress.XtraEditors.DateEdit();
      EdiDate.Properties.Mask.EditMask = "yyyy";
      EdiDate.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView;

      // initialize a DevExpress.XtraEditors.DateEdit that will be used as an Input Box editor
      InputBoxArgs.Editor = EdiDate;
      // display an Input Box with the specified options
      object result = DevExpress.XtraEditors.XtraInputBox.Show(InputBoxArgs);

      // XtraInputBox returns null when the dialog is cancelled, and nothing else happens in that
      // case.
      if (result != null)
      {

        // Only the year of the chosen date is used, so any month and day are ignored.
        int idyear = Convert.ToDateTime(result).Year;
        // The dashboard receives its parameters by position: the year as a string, the
        // comma-separated permission list, then the current user's initials.
        ArrayList Parameters = new ArrayList();

        Parameters.Add(idyear.ToString());
        Parameters.Add(Permisos);
        Parameters.Add(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);

        CLS_DashboardBAL oDashBoardBAL = new CLS_DashboardBAL();        
        LORVAVEX.MINETRA.WinForms.eBook.CLS_DashboardReal oDashBoardReal = new LORVAVEX.MINETRA.WinForms.eBook.CLS_DashboardReal();
        // The dashboard is looked up by its key "eDash_EmpresaVsSATAnual" and run with the
        // positional parameters.
        oDashBoardReal.PerformDashboard(oDashBoardBAL.GetId("eDash_EmpresaVsSATAnual"), Parameters);
      }
    }

    /// <summary>
    /// Does work only when the general configuration enables log cleaning and rows older than the
    /// retention cutoff exist. It then saves a cleaning process button, measures the log size, and
    /// saves an alert that points at that process.
    /// </summary>
    private void performBitacoraCleaningAlert()
    {
      // The wait form is tied to ParentForm so that it appears over that window. It is created up
      // front so that the finally block can always dispose it.
      SplashScreenManager ce = new SplashScreenManager(this.ParentForm, typeof(MINETRA.WinForms.WaitForm1), false, false);
      try
      {
        CLS_GeneralConfig_Info ConfigInfo = null;
        // A failure while reading the configuration is swallowed, and ConfigInfo stays null. The
        // whole check is then skipped silently rather than shown as an error.
        try
        {
          CLS_GeneralConfig_BAL ConfigBAL = new CLS_GeneralConfig_BAL();
          ConfigInfo = ConfigBAL.GetGeneralConfigInfo();
        }
        catch
        {

        }

        if (ConfigInfo != null && ConfigInfo.LimpiarBitacora)
        {
          ce.ShowWaitForm();
          ce.SetWaitFormCaption("Espere un momento");
          ce.SetWaitFormDescription("Verificando Bitácora SAT.");

          // Math.Abs makes a stored 30 and a stored -30 give the same cutoff: midnight today minus
          // 30 days.
          DateTime ToDate = DateTime.Now.Date.AddDays(-Math.Abs(ConfigInfo.DiasAntiguedad));
          CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL();
          if (BitacoraBAL.CountOldRegisters(ToDate) > 0)
          {
            // ---- CREAMOS PROCESO ----
            string ProgramName = CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo.eProgramName.AuditaNET.ToString();
            string ProgramSection = CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo.eSectionProgramName.SecAuditaNET.ToString();
            string Name = "Limpiar Bitácora";

            CLS_Button ButtonBAL = new CLS_Button();
            // The button is looked up by program, section and prompt. A missing record is replaced
            // by a new object, so the same save both creates and updates it.
            CLS_ButtonInfo oButtonInfo = ButtonBAL.GetEntityObject(ProgramName, ProgramSection, Name);

            if (oButtonInfo == null)
            {
              oButtonInfo = new CLS_ButtonInfo();
            }

            oButtonInfo.ProgramName = ProgramName;
            oButtonInfo.ProgramSectionName = ProgramSection;
            oButtonInfo.Prompt = Name;

            oButtonInfo.Description = "Proceso para limpiar la Bitácora SAT";
            oButtonInfo.ProcessType = CLS_ButtonInfo.eType.Ejecutable;
            oButtonInfo.ExeFullPath = "AuditaNET.exe";
            oButtonInfo.ExeParameters = "&USR &PASS ANDF";

            // The id returned by Save is stored back on the button, because the alert below links
            // to the process by that id.
            oButtonInfo.Id = ButtonBAL.Save(oButtonInfo);

            // ---- BUSCAMOS EL TAMAÑO DE LA BITACORA ----
            string Size = BitacoraBAL.SpaceUsed().Rows[0]["data"].ToString();

            // Strips every non-digit from the reported size, and the code treats the remaining
            // digits as kilobytes. An empty result makes int.Parse throw, which the outer catch
            // reports in a message box.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]");
            Size = regex.Replace(Size, string.Empty);

            // Values above 1024 are shown in megabytes with two decimals. For example, "2048 KB"
            // becomes "2048", and 2048 / 1024 gives "2.00 MB". A value of 1024 or less stays as
            // "1024 KB".
            if (int.Parse(Size) > 1024)
            {
              Size = string.Format("{0} MB", (float.Parse(Size) / 1024f).ToString("n2"));
            }
            else
            {
              Size = string.Format("{0} KB", Size);
            }

            // ---- CREAMOS ALERTA ----
            CLS_AlertasConfigBAL AlertaBAL = new CLS_AlertasConfigBAL();
            CLS_AlertasConfigInfo AlertaInfo = new CLS_AlertasConfigInfo();

            AlertaInfo.Titulo = "Limpieza de Bitácora";
            AlertaInfo.Valor = string.Format("Bitácora AuditaNET: {0}", Size, Environment.NewLine);
            AlertaInfo.Instrucciones = "Limpiar Ahora";
            AlertaInfo.IdProceso = oButtonInfo.Id;
            // The alert defaults to inactive. It is turned on only by a numeric first entry in the
            // class's own ParameterList.
            AlertaInfo.Activo = 0;

            if (this.ParameterList != null && this.ParameterList.Count > 0)
            {
              try
              {
                // Normalises the entry to 0 or 1: "5" gives 1, while "0" or "-2" give 0. A
                // non-numeric entry throws, the empty catch swallows it, and Activo stays 0.
                AlertaInfo.Activo = Convert.ToInt32(this.ParameterList[0]);

                if (AlertaInfo.Activo > 0)
                {
                  AlertaInfo.Activo = 1;
                }
                else
                {
                  AlertaInfo.Activo = 0;
                }
              }
              catch
              {

              }
            }

            // The alert id is looked up by its title, so the save targets the alert with that
            // title. performCleanBitacora finds the same alert by the same title.
            AlertaInfo.Id = AlertaBAL.GetId(AlertaInfo.Titulo);
            AlertaBAL.Save(AlertaInfo);
          }
        }//Fin configuracion de bitacora
      }
      catch (Exception ex)
      {
        // Closes the wait form before showing the error, so the message box does not appear under
        // it. The finally block checks visibility again, so closing twice is avoided.
        if (ce.IsSplashFormVisible) { ce.CloseWaitForm(); }

        System.Windows.Forms.MessageBox.Show(ex.Message, "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
      }
      finally
      {
        if (ce != null)
        {
          if (ce.IsSplashFormVisible) { ce.CloseWaitForm(); }
          ce.Dispose();
        }
      }
    }

    /// <summary>
    /// Requires permission flag 4 before doing anything. When cleaning is enabled, it deletes log
    /// rows older than the retention cutoff and deactivates the cleaning alert. It then shows a
    /// tray balloon to confirm completion.
    /// </summary>
    private void performCleanBitacora()
    {
      SplashScreenManager ce = new SplashScreenManager(this.ParentForm, typeof(MINETRA.WinForms.WaitForm1), false, false);
      System.Windows.Forms.NotifyIcon ni = null;

      try
      {
        //Obtenemos permisos generales
        CLS_PermissionBAL PermissionBAL = new CLS_PermissionBAL();

        CLS_PERMISOS Perms = PermissionBAL.GetUserPermissionsOverAuditaNet();

        if (Perms == null || !Perms[4])
        {
          System.Windows.Forms.MessageBox.Show("No tiene los permisos necesarios para realizar esta acción. Favor de notificar al administrador.", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
          return;
        }

        CLS_GeneralConfig_BAL ConfigBAL = new CLS_GeneralConfig_BAL();
        // This handler does not guard this call, so a configuration read failure goes to the catch
        // below and is shown as a message.
        CLS_GeneralConfig_Info ConfigInfo = ConfigBAL.GetGeneralConfigInfo();

        if (ConfigInfo.LimpiarBitacora)
        {
          ce.ShowWaitForm();
          ce.SetWaitFormCaption("Espere un momento");
          ce.SetWaitFormDescription("Limpiando Bitácora SAT...");

          CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL();
          // Uses the same cutoff formula as performBitacoraCleaningAlert, so both methods agree on
          // which rows count as old.
          BitacoraBAL.CleanOldFromDate(DateTime.Now.Date.AddDays(-Math.Abs(ConfigInfo.DiasAntiguedad)));

          CLS_AlertasConfigBAL AlertaBAL = new CLS_AlertasConfigBAL();
          // Deactivating the alert by the title that performBitacoraCleaningAlert saves lets that
          // alert clear once the cleanup is done. If no such alert exists, this step is skipped.
          CLS_AlertasConfigInfo AlertaInfo = AlertaBAL.GetEntityObject("Limpieza de Bitácora");
          if (AlertaInfo != null)
          {
            AlertaInfo.Activo = 0;
            AlertaBAL.Save(AlertaInfo);
          }

          //Mostramos notificación en la bandeja
          ni = new System.Windows.Forms.NotifyIcon();
          ni.Icon = System.Drawing.SystemIcons.Information;
          ni.Visible = true;
          ni.BalloonTipTitle = "AuditaNET";
          ni.BalloonTipText = "Limpieza de Bitácora SAT completa.";
          ni.ShowBalloonTip(1000);

          // The thread sleeps long enough for the balloon to appear. Without the pause, the
          // finally block would hide and dispose the icon at once.
          System.Threading.Thread.Sleep(1500);
        }
      }
      catch (Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message, "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
      }
      finally
      {
        if (ce != null)
        {
          if (ce.IsSplashFormVisible) { ce.CloseWaitForm(); }
          ce.Dispose();
        }

        // The tray icon is hidden before disposal so that no orphan icon stays in the notification
        // area.
        if (ni != null)
        {
          ni.Visible = false;
          ni.Dispose();
        }
      }
    }

    /// <summary>
    /// Obtains or creates the PFX file and stores its path in the static FileNamePfX, then requests
    /// a token with that file and PasswordPfx. Any failure is shown with its message and stack
    /// trace instead of being rethrown.
    /// </summary>
    private void TestWSSAT()
    {
      try
      {
        //Trabajamos sobre el archivo PFX
        CLS_SATWSProcess.FileNamePfX = CLS_SATWSProcess.GetOrCreatePFX();
        CLS_SATWSProcess.GetToken(CLS_SATWSProcess.FileNamePfX, CLS_SATWSProcess.PasswordPfx);
        MessageBox.Show("Prueba finalizada correctamente [TestWSLorvavex]");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error en la prueba TestWSSAT:" + ex.Message + "\n" + ex.StackTrace);
      }
    }

    /// <summary>
    /// Sends a sample request through CLS_RequestService and reads the Value, Message and Comments
    /// attributes under Response/Answer/Result in the reply.
    /// </summary>
    private void TestWSLorvavex()
    {
      try
      {
        //Cargamos la solicitud para mandar a generar la petición solicitud.
        CLS_SolicitudInfo Info = new CLS_SolicitudInfo();
        // The range uses the current time for both ends, and RFCReceptor is not set, so whatever
        // default the info object holds is sent as RFCReceiver.
        Info.FechaInicial = DateTime.Now;
        Info.FechaFinal = DateTime.Now;
        Info.RFCSolicitante = "AAA010101AAA";
        Info.RFCEmisor = "AAA010101AAA";
        Info.TipoSolicitud = "CFDI";

        //Generamos la petición solicitud en un XML
        System.Collections.Generic.Dictionary<string, string> Elements = new System.Collections.Generic.Dictionary<string, string>();
        // Dates are written with the format "yyyy-MM-dd H:mm:ss", which uses an hour without a
        // leading zero.
        Elements.Add("InitialDate", Info.FechaInicial.ToString("yyyy-MM-dd H:mm:ss"));
        Elements.Add("FinalDate", Info.FechaFinal.ToString("yyyy-MM-dd H:mm:ss"));
        Elements.Add("RFCRequest", Info.RFCSolicitante);
        Elements.Add("RFCSender", Info.RFCEmisor);
        Elements.Add("RFCReceiver", Info.RFCReceptor);
        Elements.Add("RequestType", Info.TipoSolicitud);

        CLS_RequestService oTest = new CLS_RequestService();

        XDocument docCreated = oTest.CreateXML_Call("Solicitud", Elements);
        XDocument docResponse = oTest.GetRequestSAT(docCreated);

        string Estado = oTest.GetValueAttrib(docResponse, new string[] { "Response", "Answer", "Result", "Value" });
        string Mensaje = oTest.GetValueAttrib(docResponse, new string[] { "Response", "Answer", "Result", "Message" });
        string Comentarios = oTest.GetValueAttrib(docResponse, new string[] { "Response", "Answer", "Result", "Comments" });

        // Any non-empty Comments value is treated as a failure and rethrown into the catch. As a
        // result, the success message below always appends an empty string.
        if (!string.IsNullOrEmpty(Comentarios))
        {
          throw new Exception(Comentarios);
        }

        MessageBox.Show("Prueba finalizada correctamente [TestWSLorvavex]" + Comentarios);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error en la prueba TestWSLorvavex:" + ex.Message + "\n" + ex.StackTrace);
      }
    }

    /// <summary>
    /// Splits the UUID string on commas, and opens the invoice view only when exactly one non-empty
    /// UUID remains.
    /// </summary>
    private void VerFacturas(string UUID, int satellite)
    {
      /**parse uuid**/
      string[] multiUUID = null;

      // Any comma produces at least two entries, so "a,b" and even "a," both fail the single-UUID
      // check. A null UUID throws here instead of reaching the message.
      if (UUID.Contains(","))
      {
        char delimiterChar = ',';
        string currUUID = UUID;
        string[] words = currUUID.Split(delimiterChar);

        multiUUID = new string[words.Length];
        for (int i = 0; i < words.Length; i++)
        {
          multiUUID[i] = words[i];
        }
      }
      else
      {
        multiUUID = new string[1];
        multiUUID[0] = UUID;
      }

      if (multiUUID.Length == 1 && !String.IsNullOrEmpty(UUID))
      {
        xANC500010 Obj380 = new xANC500010();
        // The satellite number is compared with the Guardata enum value. Any other number, not
        // just the AuditaNET value, opens the AuditaNET view.
        if (satellite == Convert.ToInt32(xANC500010.SatelliteType.Guardata))
        {
          Obj380.UUID = UUID;
          Obj380.CurrentSatellite = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC500010.SatelliteType.Guardata;
          Obj380.Text += " Guardata";
          Obj380.ShowDialog();
        }
        else
        {
          Obj380.UUID = UUID;
          Obj380.CurrentSatellite = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC500010.SatelliteType.AuditaNET;
          Obj380.Text += " AuditaNET";
          Obj380.ShowDialog();
        }
      }
      else
      {
        MessageBox.Show("solo se puede seleccionar un pago para visualizar sus facturas", "Visualizar", MessageBoxButtons.OK);
      }
    }

    /// <summary>
    /// Gets the subset definition from the paper business layer and reloads its process list when
    /// one is present. It then runs the subset by id with an empty parameter table.
    /// </summary>
    private void performSubsetBitacoraModificaciones()
    {
      CLS_SubsetInfo Info = new CLS_Bitacora_UpdateAndExclude_PaperBAL().GetSubsetBitacoraModificaciones();

      CLS_SubSet SubsetBAL = new CLS_SubSet();

      if (Info.Processes != null)
      {
        Info.Processes = SubsetBAL.GetSubsetProcessList(Info.Id);
      }

      Hashtable Params = new Hashtable();
      // Only Info.Id is passed on, so the reloaded Processes list stays on the local object.
      new LORVAVEX.MINETRA.WinForms.eBook.CLS_Subset().PerformSubSet(Info.Id, Params, true);
    }

    /// <summary>
    /// Same flow as performSubsetBitacoraModificaciones, but for the exclusions subset.
    /// </summary>
    private void performSubsetBitacoraExclusiones()
    {
      CLS_SubsetInfo Info = new CLS_Bitacora_UpdateAndExclude_PaperBAL().GetSubsetBitacoraExclusiones();

      CLS_SubSet SubsetBAL = new CLS_SubSet();

      if (Info.Processes != null)
      {
        Info.Processes = SubsetBAL.GetSubsetProcessList(Info.Id);
      }

      Hashtable Params = new Hashtable();
      new LORVAVEX.MINETRA.WinForms.eBook.CLS_Subset().PerformSubSet(Info.Id, Params, true);
    }

    /// <summary>
    /// Entry 0 chooses the satellite: "1" means AuditaNET and "0" means Guardata. Other values keep
    /// the form's default and still open it. A null list throws at the Count check.
    /// </summary>
    private void performUtileriaIndices(System.Collections.Generic.List<string> ParameterList)
    {
      if (ParameterList.Count > 0)
      {
        xANU200010 Obj380 = new xANU200010();

        if (ParameterList[0] == "1") //AuditaNET
        {
          Obj380.CurrentSatellite = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias.xANU200010.SatelliteType.AuditaNET;
        }
        else if (ParameterList[0] == "0") //Guardata
        {
          Obj380.CurrentSatellite = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias.xANU200010.SatelliteType.Guardata;
        }

        performForm(Obj380);
      }
      else
      {
        // The message lists the expected values, because an empty list is the only case this
        // method refuses.
        System.Windows.Forms.MessageBox.Show("Faltan parámetros (0=Guardata, 1=AuditaNET)", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// Same subset flow as the log subsets, but for the suppliers subset.
    /// </summary>
    private void performSubsetProveedores()
    {
      CLS_SubsetInfo Info = new CLS_Bitacora_UpdateAndExclude_PaperBAL().GetSubsetProveedoresPaper();

      CLS_SubSet SubsetBAL = new CLS_SubSet();

      if (Info.Processes != null)
      {
        Info.Processes = SubsetBAL.GetSubsetProcessList(Info.Id);
      }

      Hashtable Params = new Hashtable();
      new LORVAVEX.MINETRA.WinForms.eBook.CLS_Subset().PerformSubSet(Info.Id, Params, true);
    }

    /// <summary>
    /// Same subset flow again, but for the contacts subset.
    /// </summary>
    private void performSubsetContactos()
    {
      CLS_SubsetInfo Info = new CLS_Bitacora_UpdateAndExclude_PaperBAL().GetSubsetContactosPaper();

      CLS_SubSet SubsetBAL = new CLS_SubSet();

      if (Info.Processes != null)
      {
        Info.Processes = SubsetBAL.GetSubsetProcessList(Info.Id);
      }

      Hashtable Params = new Hashtable();
      new LORVAVEX.MINETRA.WinForms.eBook.CLS_Subset().PerformSubSet(Info.Id, Params, true);
    }

    /// <summary>
    /// The company-mode value is copied as is onto the form field before the form opens modally.
    /// </summary>
    private void PerforImport_FenreVik(int MultiEmpresa)
    {
      xANC540010 objForm = new xANC540010();
      objForm.m_MultiEmpresa = MultiEmpresa;
        objForm.ShowDialog();

    }

    /// <summary>
    /// Opens xANC570010 modally with no setup.
    /// </summary>
    private void PerformSolicitudesAutomaticas()
    {
      xANC570010 objForm = new xANC570010();
      objForm.ShowDialog();
    }

    /// <summary>
    /// Opens xANC640010 modally with no setup.
    /// </summary>
    private void PerformSolicitudesAutomaticasWS()
    {
      xANC640010 objForm = new xANC640010();
      objForm.ShowDialog();
    }

    /// <summary>
    /// Opens xANC590010 modally with no setup.
    /// </summary>
    private void PerformComprobantesAutoTimbrados()
    {
      xANC590010 objForm = new xANC590010();
      objForm.ShowDialog();
    }

    /// <summary>
    /// Follows the same rules as performAnalysisMetadata but needs only four entries: dates and the
    /// two flags. There is no day-count override, so entries 0 and 1 set the range directly. A null
    /// or empty list opens the form in its default mode.
    /// </summary>
    private void performFindUUID(System.Collections.Generic.List<string> ParameterList)
    {
      xANC560010 Obj390 = new xANC560010();

      if (ParameterList != null && ParameterList.Count > 0)
      {
        if (ParameterList.Count < 4)
        {
          System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
          return;
        }
        else
        {
          CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
          CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
          CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
          CLS_SATProcess.CurrentSettings.SaveInvoice = (ParameterList[2] == "1" ? true : false);
          CLS_SATProcess.CurrentSettings.SaveReceived = (ParameterList[3] == "1" ? true : false);

          Obj390.IsAuto = true;

          CLS_SATProcess.IsAutoImport = true;
        }
      }

      // Reached both in default mode and after the settings above were written, but not after the
      // incomplete-parameter return.
      performForm(Obj390);
    }
    #endregion
  }
}
