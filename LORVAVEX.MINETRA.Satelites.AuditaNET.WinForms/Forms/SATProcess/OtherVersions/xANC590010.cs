/*
 * Downloads SAT comprobantes for a list of UUIDs typed by the user or passed in by a caller. Load
 * checks company data and the general configuration, then opens a login dialog and closes the form
 * if no browser session comes back. Start saves a process row, records invalid UUIDs, queues the
 * valid ones and navigates a hidden WebBrowser. From then on, DocumentCompleted moves the run
 * through the static CurrentStep and CurrentLink of CLS_SATProcess: home page, query page for each
 * type, each UUID, back home, logout. When the search ends or fails, ShowResults starts a 5-second
 * timer that polls download and import, then launches the report and closes the form. In retry
 * mode the search is skipped and only the imports are launched again.
 */
using AuditaNETCore.WinForms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using GuardataWinForms.Framework;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
  /// <summary>
  /// Most run state is kept in static members of CLS_SATProcess rather than in this form, so the
  /// order of steps across handlers matters more than the fields below.
  /// </summary>
  public class xANC590010
  : eBookGeneralRibbonForm
  {
    #region Variables Locales

    /// <summary>
    /// Set only by Stop and read only in the finally block of DocumentCompleted, where it replaces
    /// the finish comment.
    /// </summary>
    private bool IsCancelledByUser = false;
    /// <summary>
    /// Created in Load after login and driven only from code. DocumentCompleted is its sole handler
    /// and is detached once the search finishes or fails.
    /// </summary>
    public WebBrowser SatBrowserHide;
    /// <summary>
    /// Rebuilt on each Start and in retry Load. Its Refresh overloads take a type code, 0 for
    /// emitted and 1 for received.
    /// </summary>
    public ctrlProgress SATProgress;

    #endregion

    #region Propiedades Públicas

    /// <summary>
    /// Read in Load to choose the login dialog and to start the run without a click. The caller
    /// must set it before the form loads.
    /// </summary>
    public bool IsAuto { get; set; }
    /// <summary>
    /// Skips table creation in Load, shows only Reanudar and keeps the saved settings. It also
    /// opens a closing case in FormClosing while the timer is off.
    /// </summary>
    public bool RetryProcess { get; set; }
    /// <summary>
    /// Comma-separated UUID list, used only when IsAuto is set. A null or empty value leaves the
    /// emitted type unchecked.
    /// </summary>
    public string UUIDEmitidos { get; set; }
    /// <summary>
    /// Same as UUIDEmitidos for received comprobantes.
    /// </summary>
    public string UUIDRecibidos { get; set; }

    #endregion

    #region Constructor

    public xANC590010()
    {
      InitializeComponent();
    }

    #endregion

    #region Events

    private void xANC590010_Load(object sender, EventArgs e)
    {
      // A retry keeps the tables of the earlier run, so they are created only for a new run.
      CLS_SATProcess_BAL SATProcessBAL = new CLS_SATProcess_BAL();
      if (RetryProcess == false)
      {
        SATProcessBAL.CreateTablesSATProcess();
      }

      // Quiet is set early because every Close call below passes through FormClosing, which lets
      // Quiet through. Otherwise a step left over from an earlier run could block these closes.
      FormNameBarStaticItem.Caption = Name;
      CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
      CLS_CompaniaBAL CompaniaBAL = new CLS_CompaniaBAL();
      // A null result is the only case that stops here. Its Rfc and RazonSocial fill the caption
      // below.
      LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompanyInfo = CompaniaBAL.GetCompaniaInfo();
      // Without company data or a saved SAT password the form closes before any browser work.
      if (!(CompanyInfo != null))
      {
        MessageBox.Show("Falta configurar datos de la Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
        Close(); return;
      }

      CLS_GeneralConfig_BAL GeneralConfigBAL = new CLS_GeneralConfig_BAL();
      // Kept in static state because ResultTimer_Tick later reads its folder paths. The form
      // closes unless it has a positive Id and a non-empty ContrasenaSAT.
      CLS_SATProcess.GeneralConfig = GeneralConfigBAL.GetGeneralConfigInfo();
      if (!(CLS_SATProcess.GeneralConfig != null && CLS_SATProcess.GeneralConfig.Id > 0 && !string.IsNullOrEmpty(CLS_SATProcess.GeneralConfig.ContrasenaSAT)))
      {
        MessageBox.Show("Falta guardar la configuración general", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
        Close(); return;
      }

      // The designer text holds {0} and {1}, so the label shows RFC then razón social.
      CompanyLabelControl.Text = string.Format(CompanyLabelControl.Text, CompanyInfo.Rfc, CompanyInfo.RazonSocial);
      // The import check boxes start from the saved general defaults. A retry overwrites them
      // further down with the settings of the earlier run.
      ClientsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportClient;
      SuppliersCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportSupplier;
      EmployeesCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportTrabajador;
      ProductsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportProduct;
      ProSupCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportSupplierProduct;
      ProEmpCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportTrabajadorProduct;
      // Both UUID editors start disabled. The CheckedChanged handlers enable each one when its
      // check box is ticked, and that includes the automatic ticks made in auto mode.
      UUIDEmitidostextEdit.Enabled = false;
      UUIDRecibidostextEdit.Enabled = false;
      // The login dialog must leave a browser session. If it does not, the form closes.
      if (IsAuto)
      {
        xANC100012 TempShow = new xANC100012();
        TempShow.ShowDialog();
        // A non-empty error message is shown but does not stop the form by itself. Only a null
        // WebBrowserSAT closes it.
        if (!string.IsNullOrEmpty(TempShow.ErrorMessage))
        {
          MessageBox.Show(TempShow.ErrorMessage);
        }

        if (TempShow.WebBrowserSAT == null)
        {
          Close(); return;
        }
      }
      else
      {
        xANC490010 TempShow1 = new xANC490010();
        TempShow1.ShowDialog();
        // The manual dialog reports its session through the static WebSAT, not through an instance
        // member.
        if (xANC490010.WebSAT == null)
        {
          Close(); return;
        }
      }

      // Cross-thread checks are turned off so that controls can be updated from outside the UI
      // thread.
      CheckForIllegalCrossThreadCalls = false;
      SatBrowserHide = new WebBrowser();
      SatBrowserHide.ScriptErrorsSuppressed = true;
      // The handler is attached once, before any navigation, so the first page load of a run
      // already reaches the step dispatch.
      SatBrowserHide.DocumentCompleted += SATWebBrowser_DocumentCompleted2;
      if (IsAuto)
      {
        // Identical emitted and received lists turn off overwrite and keep-files. Otherwise the
        // saved settings of the current process are reused.
        if (UUIDEmitidos == UUIDRecibidos)
        {
          OverwriteCheckEdit.Checked = false;
          KeepFilescheckEdit.Checked = false;
        }
        else
        {
          OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
          KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;
        }

        // A type is ticked only when its list has text. The editors are filled before PerformClick
        // because Start reads their Text.
        InvoicesCheckEdit.Checked = !string.IsNullOrEmpty(UUIDEmitidos);
        ReceivedCheckEdit.Checked = !string.IsNullOrEmpty(UUIDRecibidos);
        UUIDEmitidostextEdit.Text = UUIDEmitidos;
        UUIDRecibidostextEdit.Text = UUIDRecibidos;
        // In automatic mode the run starts at once with the given UUID lists.
        StartBarButtonItem.PerformClick();
      }

      // A retry shows only Reanudar, locks the parameters and restores the saved options. The
      // progress control is rebuilt for types 0 (emitted) and 1 (received) without starting a
      // search.
      if (RetryProcess)
      {
        StartBarButtonItem.Visibility = BarItemVisibility.Never;
        StopBarButtonItem.Visibility = BarItemVisibility.Never;
        RetryBarButtonItem.Visibility = BarItemVisibility.Always;

        OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
        KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;
        ClientsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportClients;
        SuppliersCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuppliers;
        EmployeesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployes;
        ProductsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportProducts;
        ProSupCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuplierProduct;
        ProEmpCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployesProduct;
        ParamsNavigationPane.Enabled = false;
        // None is not one of the steps FormClosing accepts, so in retry mode the form can close
        // only while ResultTimer is off.
        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.None;
        // The control is rebuilt from the saved process Id and date range, and its wait panel is
        // hidden because no search runs.
        SATProgress = new ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
        SATProgress.Dock = DockStyle.Top;
        ProgressPanelControl.Controls.Add(SATProgress);
        SATProgress.HideWaitPanel();
        if (CLS_SATProcess.CurrentSettings.SaveInvoice)
        {
          SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, 0);
        }

        if (CLS_SATProcess.CurrentSettings.SaveReceived)
        {
          SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, 1);
        }
      }
    }

    private void StartBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The settings are built before the type check. If neither type is chosen, the method
      // returns before anything is saved.
      CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
      CLS_SATProcess.CurrentSettings.SaveInvoice = InvoicesCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.SaveReceived = ReceivedCheckEdit.Checked;
      // The process row is always stamped with today's range and is not tied to any date entered
      // on the form.
      CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today;
      // The range covers the whole current day. For example, a run on 3 May gives 3 May 00:00:00
      // to 3 May 23:59:59.
      CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(1).AddSeconds(-1);
      // StartOn and EndOn both get the start time. SetEndTimeToProcces writes the real end in
      // ResultTimer_Tick.
      CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
      CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
      CLS_SATProcess.CurrentSettings.Complement = string.Empty;
      // The run is recorded under the initials of the global logged-in user.
      CLS_SATProcess.CurrentSettings.ProcessUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales;
      CLS_SATProcess.CurrentSettings.Overwrite = OverwriteCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.KeepFiles = KeepFilescheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.ImportClients = ClientsCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.ImportSuppliers = SuppliersCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.ImportEmployes = EmployeesCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.ImportProducts = ProductsCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.ImportSuplierProduct = ProSupCheckEdit.Checked;
      CLS_SATProcess.CurrentSettings.ImportEmployesProduct = ProEmpCheckEdit.Checked;
      if (!InvoicesCheckEdit.Checked && !ReceivedCheckEdit.Checked)
      {
        MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      if (CLS_SATProcess.CurrentSettings.Complement == "0")
      {
        CLS_SATProcess.CurrentSettings.Complement = string.Empty;
      }

      // An Id of 0 means the process row was not created, and nothing else is started.
      CLS_SATProcess.CurrentSettings.Id = CLS_SATProcess_DAL.InsertProcess(CLS_SATProcess.CurrentSettings);
      if (CLS_SATProcess.CurrentSettings.Id == 0)
      {
        MessageBox.Show("El proceso no puede inciar.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // Runs only after InsertProcess returned a nonzero Id, so the saved result refers to an
      // existing process row.
      CLS_ResultSATProcess_BAL.SaveFomSATProcess(CLS_SATProcess.CurrentSettings);
      // These run before AddUUID and before the bad-UUID rows are added to the shared tables
      // below.
      CLS_SATProcess.VerifySATProcessCFDIColumns();
      CLS_SATProcess.VerifySATProcessCANCColumns();
      CLS_SATProcess.VerifyUUIDsColumns();
      // The over-500 lists are emptied here because ResultTimer_Tick reads them at the end of this
      // run.
      CLS_SATProcess.Times500Invoices = string.Empty;
      CLS_SATProcess.Times500Received = string.Empty;
      // Start stays disabled until ResultTimer_Tick re-enables it. Locking the parameters keeps
      // the check boxes in line with the saved settings.
      StartBarButtonItem.Enabled = false;
      StopBarButtonItem.Enabled = true;
      ParamsNavigationPane.Enabled = false;
      // Bad entries from both types go into one list so they can be deduplicated together.
      List<string> BadUUIDs = new List<string>();
      List<string> UUIDsInvoice = new List<string>();
      List<string> UUIDsReceived = new List<string>();
      if (InvoicesCheckEdit.Checked)
      {
        // The type is registered before its UUIDs are queued. GetNextType in SearchCFDI later
        // chooses among the registered types.
        CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);
        // The list is split on commas and empty pieces are dropped. Whitespace is trimmed
        // before the length test, so "a, b" gives " b", which is tested as "b". A 36-character
        // UUID written that way is accepted.
        UUIDsInvoice.AddRange((from u in UUIDEmitidostextEdit.Text.Split(',').ToList().Where(delegate (string u)
        {
          return u.Length > 0;
        }).ToList()
                               select u).ToList());
        // An entry is valid only with exactly 36 characters and no inner space after Trim. Entries
        // that fail either test are recorded as bad, not searched.
        BadUUIDs.AddRange(from u in UUIDsInvoice
                          where u.Trim().Length != 36 || u.Trim().Contains(" ")
                          select u);
        // Valid entries are queued trimmed and tagged with their type. They are not deduplicated
        // here, so a UUID entered twice is queued twice.
        foreach (string TempUUID in from u in UUIDsInvoice
                                    where u.Trim().Length == 36 && !u.Trim().Contains(" ")
                                    select u)
        {
          CLS_SATProcess.AddUUID(TempUUID.Trim(), CLS_SATProcess.CFDIType.Invoice);
        }
      }

      if (ReceivedCheckEdit.Checked)
      {
        CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);
        UUIDsReceived.AddRange((from u in UUIDRecibidostextEdit.Text.Split(',').ToList().Where(delegate (string u)
        {
          return u.Length > 0;
        }).ToList()
                                select u).ToList());
        BadUUIDs.AddRange(from u in UUIDsReceived
                          where u.Trim().Length != 36 || u.Trim().Contains(" ")
                          select u);
        foreach (string TempUUID in from u in UUIDsReceived
                                    where u.Trim().Length == 36 && !u.Trim().Contains(" ")
                                    select u)
        {
          CLS_SATProcess.AddUUID(TempUUID.Trim(), CLS_SATProcess.CFDIType.Received);
        }
      }

      // A UUID listed twice, or in both lists, is recorded as bad only once.
      BadUUIDs = (from u in BadUUIDs.Distinct()
                  select u).ToList();
      // Each bad UUID is saved as a CFDI row marked "UUID no válido", with no type and not
      // downloaded. The shared table is then cleared so these rows are not inserted a second time.
      if (BadUUIDs.Count > 0)
      {
        // Columns are checked again before NewRow so each row has every field set below.
        DataRow CurrentRow = null;
        CLS_SATProcess.VerifySATProcessCFDIColumns();
        foreach (string TempUUID in BadUUIDs)
        {
          CurrentRow = CLS_SATProcess.SATProcessCFDI.NewRow();
          // For a bad UUID the URL column carries the message in place of an address.
          CurrentRow["URL"] = "UUID no válido";
          CurrentRow["UUID"] = TempUUID;
          CurrentRow["Cancelled"] = DBNull.Value;
          // SessionId ties each row to the process row created above.
          CurrentRow["SessionId"] = CLS_SATProcess.CurrentSettings.Id;
          CurrentRow["CFDIType"] = DBNull.Value;
          CurrentRow["Downloaded"] = 0;
          CurrentRow["Imported"] = 0;
          CurrentRow["DateCancellation"] = DBNull.Value;
          CurrentRow["Cancelled"] = DBNull.Value;
          CLS_SATProcess.SATProcessCFDI.Rows.Add(CurrentRow);
        }

        // All bad rows are inserted in one call, and the table is then emptied for the download
        // rows that follow.
        CLS_SATProcess_DAL.InsertCFDI(CLS_SATProcess.SATProcessCFDI);
        CLS_SATProcess.SATProcessCFDI.Rows.Clear();
      }

      // A new progress control is added on each Start, docked at the top of the progress panel.
      SATProgress = new ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
      SATProgress.Dock = DockStyle.Top;
      // The progress total is the number of valid UUIDs queued for both types.
      SATProgress.SearchByRFC = CLS_SATProcess.UUIDs.Rows.Count;
      ProgressPanelControl.Controls.Add(SATProgress);
      // Navigation starts the state machine. Each later step runs from DocumentCompleted.
      CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
      // CurrentLink must equal the address loaded, because the GoToSelectCFDIType case compares
      // them before it searches.
      CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
      SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
    }

    /// <summary>
    /// Every page load of the hidden browser dispatches on the shared CurrentStep. Any exception in
    /// the dispatch becomes SearchFailed, and the finally block then acts on whatever step the
    /// dispatch or the methods it called left behind.
    /// </summary>
    private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
      try
      {
        if (SatBrowserHide.Document == null)
        {
          // Returning here still runs the finally block, so a finished or refreshing step is still
          // handled.
          return;
        }

        // Both cfdiau.sat.gob.mx pages mean the portal dropped the session. They are expected only
        // while logging out, so on any other step they become a search failure through the catch
        // below.
        if ((SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/lofc.jsp") == true || SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon") == true) && CLS_SATProcess.CurrentStep != CLS_SATProcess.SATStep.Logout)
        {
          throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
        }

        switch (CLS_SATProcess.CurrentStep)
        {
          case CLS_SATProcess.SATStep.GoToSelectCFDIType:
            // The search runs only after the browser is back on the portal home page and
            // CanFindCFDIType still reports a pending type. Otherwise every type is done, or was
            // marked done by Stop, and the session is closed.
            if (CLS_SATProcess.CurrentLink == "https://portalcfdi.facturaelectronica.sat.gob.mx/" && CLS_SATProcess.CanFindCFDIType())
            {
              SearchCFDI();
            }
            else
            {
              CloseSessionSAT();
            }

            break;
          case CLS_SATProcess.SATStep.IntoSelectCFDIType:
            // CurrentLink and CurrentCFDIType must both match, because SearchCFDI sets them
            // together before navigating. A load of any other page for this step is ignored.
            if (CLS_SATProcess.CurrentLink == "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
            {
              // GetInvoices handles every pending UUID synchronously before it returns, and its
              // last step starts the next navigation.
              GetInvoices();
            }

            if (CLS_SATProcess.CurrentLink == "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
            {
              GetReceived();
            }

            break;
          case CLS_SATProcess.SATStep.Logout:
            // CloseSessionSAT stores this address as CurrentLink, and the Logout step turns into
            // SearchFinished only when the two agree.
            if (CLS_SATProcess.CurrentLink == "https://cfdiau.sat.gob.mx/nidp/lofc.jsp")
            {
              CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
            }

            break;
        }
      }
      catch (Exception ex)
      {
        // The exception text becomes the process comment. The finally block shows it and
        // ShowResults saves it.
        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
        CLS_SATProcess.CurrentSettings.Comments = ex.Message;
      }
      finally
      {
        if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
        {
          CLS_SATProcess.CurrentSettings.Comments = string.Empty;
          // Comments is cleared on a normal finish so that ResultTimer_Tick can append the
          // over-500 message. A user stop replaces it with its own text.
          if (IsCancelledByUser)
          {
            CLS_SATProcess.CurrentSettings.Comments = "Proceso detenido por el usuario";
          }

          // Detaching before ShowResults stops later page loads from finishing the run and
          // starting the timer a second time.
          SatBrowserHide.DocumentCompleted -= SATWebBrowser_DocumentCompleted2;
          ShowResults();
        }

        if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
        {
          // Argument {1} is a newline, so the error text appears on its own line under the notice.
          MessageBox.Show(string.Format("Error durante la búsqueda, el proceso se detendrá después de descargar e importar los encontrados.{1}Error: {0}", CLS_SATProcess.CurrentSettings.Comments, "\n"), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
          SatBrowserHide.DocumentCompleted -= SATWebBrowser_DocumentCompleted2;
          ShowResults();
        }

        // OnlyRefresh is set by ResultTimer_Tick between checks. Reloading the portal home page
        // stores the current cookie on the process, so the session stays usable while download and
        // import run.
        if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh)
        {
          if (SatBrowserHide.Document.Url.ToString() == "https://portalcfdi.facturaelectronica.sat.gob.mx/")
          {
            string CurrentCookie = XMLSATHandler.getCookie(SatBrowserHide.Document.Url.ToString());
            CLS_SATProcess_DAL.SetCookieToProcces(CLS_SATProcess.CurrentSettings.Id, CurrentCookie);
          }
        }
      }
    }

    private void xANC210015_FormClosing(object sender, FormClosingEventArgs e)
    {
      // e.Cancel is set only when none of the states below allows the close.
      bool CanClose = false;
      // Closing is allowed only in idle or finished states. While the hidden browser is
      // mid-search, closing is refused.
      if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh || (RetryProcess && !ResultTimer.Enabled))
      {
        CanClose = true;
      }

      if (!CanClose)
      {
        MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
        e.Cancel = true;
      }
    }

    /// <summary>
    /// This runs every 5000 ms after ShowResults. Each of the three stages counts as done when the
    /// database reports it finished or its worker is no longer running. The process closes only
    /// when all three are done.
    /// </summary>
    private void ResultTimer_Tick(object sender, EventArgs e)
    {
      bool IsDownloaded = false;
      bool IsImported = false;
      bool IsImportedReceived = false;
      // A stage counts as done when its running flag is false, even if the database does not
      // report it finished. For example, when no import of received comprobantes was started,
      // IsImportedReceived is true on the first tick.
      if (CLS_SATProcess_DAL.IsDownloadFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.DownloadRunning)
      {
        IsDownloaded = true;
      }

      if (CLS_SATProcess_DAL.IsImportFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportRunning)
      {
        IsImported = true;
      }

      if (CLS_SATProcess_DAL.IsImportReceivedFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportReceivedRunning)
      {
        IsImportedReceived = true;
      }

      if (IsDownloaded & IsImported & IsImportedReceived)
      {
        // The run is finished, so Start is enabled again and the end time is written to the
        // process row.
        StartBarButtonItem.Enabled = true;
        CLS_SATProcess_DAL.SetEndTimeToProcces(CLS_SATProcess.CurrentSettings.Id, DateTime.Now);
        string Complement = string.Empty;
        if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Invoices))
        {
          // Times500Invoices ends with one separator character, which Substring drops. For example
          // "a,b," becomes "a,b".
          Complement = Complement + "Mas de 500 comprobantes emitidos en " + CLS_SATProcess.Times500Invoices.Substring(0, CLS_SATProcess.Times500Invoices.Length - 1) + ". No se pueden importar.";
        }

        if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Received))
        {
          // The leading space separates the two sentences. With markers in both lists, the message
          // reads emitted first, then received.
          Complement = Complement + " Mas de 500 comprobantes recibidos en " + CLS_SATProcess.Times500Received.Substring(0, CLS_SATProcess.Times500Received.Length - 1) + ". No se pueden importar.";
        }

        // The over-500 message is stored only when the search left no comment, so an error or stop
        // message is not mixed with it.
        if (!string.IsNullOrEmpty(Complement) && string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Comments))
        {
          CLS_SATProcess_DAL.AddMssgToProcess(CLS_SATProcess.CurrentSettings.Id, Complement);
        }

        if (CLS_SATProcess.CurrentSettings.KeepFiles == false)
        {
          try
          {
            // Each folder is the configured folder plus the process Id. For example, Id 42 gives a
            // subfolder named 42. GetFullPath resolves a relative setting against the current
            // directory.
            string InvoicesFolder = System.IO.Path.Combine(System.IO.Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasEmitidas), CLS_SATProcess.CurrentSettings.Id.ToString());
            string ReceivedFolder = System.IO.Path.Combine(System.IO.Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasRecibidas), CLS_SATProcess.CurrentSettings.Id.ToString());
            // The per-process folders are removed only when the process cannot be retried, because
            // a retry needs the downloaded files. Each folder is deleted with its files. Any
            // exception is swallowed, so the report still launches.
            if (CLS_SATProcess_DAL.CanRetryProcess(CLS_SATProcess.CurrentSettings.Id) == false)
            {
              if (System.IO.Directory.Exists(InvoicesFolder))
              {
                System.IO.Directory.Delete(InvoicesFolder, true);
              }

              if (System.IO.Directory.Exists(ReceivedFolder))
              {
                System.IO.Directory.Delete(ReceivedFolder, true);
              }
            }
          }
          catch
          {
          }
        }

        // The report is launched before the timer stops and the form closes, so the process row
        // already has its end time and message.
        CLS_SATProcess.LaunchReport();
        // The timer is stopped before Close so no further tick can run the finish a second time.
        ResultTimer.Stop();
        // A retry resets the step to Quiet so the FormClosing check lets the close through.
        if (RetryProcess)
        {
          CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
        }

        // After a normal run the step is SearchFinished, SearchFailed or OnlyRefresh, and
        // FormClosing accepts all three.
        Close();
        return;
      }

      // The process has not finished yet, so the portal home page is reloaded to refresh the saved
      // cookie. In retry mode no search session is driven from this form.
      if (!RetryProcess)
      {
        // The step is set before Navigate so the reload is handled only by the OnlyRefresh branch
        // of the finally block.
        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.OnlyRefresh;
        SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
      }
    }

    private void StopBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Stop only marks all RFCs, ranks and types as processed. The running search then ends on
      // its next page load, while download and import continue with what was found.
      if (MessageBox.Show("Al detener el proceso, se cancelará la búsqueda, sin embargo la descarga e importación continuará con los comprobantes encontrados hasta el momento.\n¿Realmente desea detenerlo?", "Confirmar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        CLS_SATProcess.SetAllRFCsAsProcessed();
        CLS_SATProcess.SetAllRanksAsProcessed();
        CLS_SATProcess.SetAllCFDITypeAsFinished();
        // The button is disabled after confirmation so the processed marks and the flag are set
        // only once.
        StopBarButtonItem.Enabled = false;
        IsCancelledByUser = true;
      }
    }

    private void RetryBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // As in xANC210015, the import of each saved type is reset and launched again before the
      // timer waits for it.
      if (CLS_SATProcess.CurrentSettings.SaveInvoice)
      {
        // Type code 0 is emitted and 1 is received, the same codes Load passes to
        // SATProgress.Refresh.
        CLS_SATProcess_DAL.SetStatusImport(0, CLS_SATProcess.CurrentSettings.Id, false);
        CLS_SATProcess.LaunchImport();
      }

      if (CLS_SATProcess.CurrentSettings.SaveReceived)
      {
        CLS_SATProcess_DAL.SetStatusImport(1, CLS_SATProcess.CurrentSettings.Id, false);
        CLS_SATProcess.LaunchImportReceived();
      }

      // Reanudar is disabled so the imports cannot be launched twice. With the timer on,
      // FormClosing refuses to close in retry mode until the timer stops.
      RetryBarButtonItem.Enabled = false;
      ResultTimer.Enabled = true;
      ResultTimer.Start();
    }

    private void InvoicesCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      // Each UUID editor is enabled exactly when its type is ticked. Start reads the Text of an
      // editor only when its type is checked.
      UUIDEmitidostextEdit.Enabled = InvoicesCheckEdit.Checked;
    }

    private void ReceivedCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      UUIDRecibidostextEdit.Enabled = ReceivedCheckEdit.Checked;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Each pending UUID is handled and marked processed before the method calls itself again.
    /// Recursion depth therefore equals the number of UUIDs of this type. When none remain, the
    /// type is closed and the home page is loaded so the next type can start.
    /// </summary>
    private void GetInvoices()
    {
      // The type is set again on every recursive call, so the shared state stays correct for
      // NextUUIDInvoice.
      CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;
      CLS_SATProcess SATProcre = new CLS_SATProcess();
      if (CLS_SATProcess.CanGetNextUUID())
      {
        CLS_SATProcess.CurrentUUID = CLS_SATProcess.GetNextUUID();
        SATProgress.Refresh(CLS_SATProcess.CurrentUUID, (int)CLS_SATProcess.CurrentCFDIType);
        // The browser work for this UUID is done inside NextUUIDInvoice, with SatBrowserHide and
        // the progress control passed in. The UUID is marked processed only after that call
        // returns.
        SATProcre.NextUUIDInvoice(SatBrowserHide, SATProgress);
        CLS_SATProcess.SetUUIDAsProcessed(CLS_SATProcess.CurrentUUID);
        GetInvoices();
        return;
      }

      // When ExpiredNumClickSearch is set, there is no navigation and the step is not changed.
      if (!CLS_SATProcess.ExpiredNumClickSearch)
      {
        // Finishing the type and going home lets GoToSelectCFDIType pick the next type, or log out
        // when none is left.
        CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
        CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
        SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
      }
    }

    /// <summary>
    /// Does the same as GetInvoices for received comprobantes, using NextUUIDReceived and type code
    /// 1 for progress.
    /// </summary>
    private void GetReceived()
    {
      CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;
      CLS_SATProcess SATProcre = new CLS_SATProcess();
      if (CLS_SATProcess.CanGetNextUUID())
      {
        CLS_SATProcess.CurrentUUID = CLS_SATProcess.GetNextUUID();
        SATProgress.Refresh(CLS_SATProcess.CurrentUUID, (int)CLS_SATProcess.CurrentCFDIType);
        SATProcre.NextUUIDReceived(SatBrowserHide, SATProgress);
        CLS_SATProcess.SetUUIDAsProcessed(CLS_SATProcess.CurrentUUID);
        GetReceived();
        return;
      }

      if (!CLS_SATProcess.ExpiredNumClickSearch)
      {
        CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
        CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
        SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
      }
    }

    /// <summary>
    /// GetNextType picks the type, and its query page is stored in CurrentLink before navigating.
    /// The IntoSelectCFDIType case checks that same link when the page finishes loading.
    /// </summary>
    private void SearchCFDI()
    {
      CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.GetNextType();
      if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
      {
        CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx/";
      }

      if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
      {
        CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx/";
      }

      // The step is set before Navigate so the load of the query page falls into the
      // IntoSelectCFDIType case.
      CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
      SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
    }

    /// <summary>
    /// The search end and amounts are saved before the timer starts, because the timer decides when
    /// download and import are complete.
    /// </summary>
    private void ShowResults()
    {
      // Comments at this point holds an empty string, the user-stop text or the error message, and
      // it is stored with the search end.
      CLS_SATProcess_DAL.SetFinishSearchToProcces(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.Comments);
      CLS_ResultSATProcess_BAL.UpdateAmounts(CLS_SATProcess.CurrentSettings.Id);
      ResultTimer.Enabled = true;
      ResultTimer.Start();
    }

    /// <summary>
    /// CurrentLink holds the page expected after logout, not the address navigated to.
    /// </summary>
    private void CloseSessionSAT()
    {
      CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Logout;
      CLS_SATProcess.CurrentLink = "https://cfdiau.sat.gob.mx/nidp/lofc.jsp";
      // The step and the expected page are stored before Navigate, so the Logout case can
      // recognise the page when it finishes loading.
      SatBrowserHide.Navigate(string.Format("{0}{1}", "https://portalcfdi.facturaelectronica.sat.gob.mx/", "/logout.aspx?salir=y"));
    }

    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraBars.BarButtonItem StartBarButtonItem;
    private DevExpress.XtraBars.Ribbon.RibbonPage GeneralRibbonPage;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ProcessPageGroup;
    private DevExpress.XtraEditors.PanelControl ProgressPanelControl;
    private DevExpress.XtraEditors.PanelControl panelControl4;
    private DevExpress.XtraEditors.PanelControl panelControl3;
    private DevExpress.XtraEditors.PanelControl panelControl7;
    private DevExpress.XtraEditors.PanelControl panelControl6;
    private DevExpress.XtraEditors.GroupControl groupControl4;
    private DevExpress.XtraEditors.CheckEdit ProEmpCheckEdit;
    private DevExpress.XtraEditors.CheckEdit ProSupCheckEdit;
    private DevExpress.XtraEditors.CheckEdit ProductsCheckEdit;
    private DevExpress.XtraEditors.CheckEdit EmployeesCheckEdit;
    private DevExpress.XtraEditors.CheckEdit SuppliersCheckEdit;
    private DevExpress.XtraEditors.CheckEdit ClientsCheckEdit;
    private DevExpress.XtraEditors.LabelControl CompanyLabelControl;
    /// <summary>
    /// The designer gives the timer a 5000 ms interval. It is started only by ShowResults and by
    /// Reanudar.
    /// </summary>
    private System.Windows.Forms.Timer ResultTimer;
    private DevExpress.XtraEditors.CheckEdit OverwriteCheckEdit;
    private DevExpress.XtraBars.BarButtonItem StopBarButtonItem;
    private DevExpress.XtraEditors.CheckEdit KeepFilescheckEdit;
    private DevExpress.XtraBars.BarButtonItem RetryBarButtonItem;
    private DevExpress.XtraBars.Navigation.NavigationPane ParamsNavigationPane;
    private DevExpress.XtraBars.Navigation.NavigationPage BasicNavigationPage;
    private DevExpress.XtraBars.Navigation.NavigationPage XtrasNavigationPage;
    private DevExpress.XtraEditors.GroupControl groupControl6;
    private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
    private DevExpress.XtraEditors.GroupControl groupControl5;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private DevExpress.XtraEditors.CheckEdit InvoicesCheckEdit;
    private DevExpress.XtraEditors.CheckEdit ReceivedCheckEdit;
    /// <summary>
    /// Both UUID lists are rich-edit controls in simple view, with RTF paste turned off. Their
    /// plain Text is what Start splits on commas.
    /// </summary>
    private DevExpress.XtraRichEdit.RichEditControl UUIDEmitidostextEdit;
    private DevExpress.XtraRichEdit.RichEditControl UUIDRecibidostextEdit;

    /// <summary>
    /// Disposes the designer container that owns ResultTimer and behaviorManager1.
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
    /// Builds the layout and wires the handlers for Load, FormClosing, the ribbon buttons, the
    /// check boxes and the timer. Stop starts disabled and Reanudar starts hidden until Load
    /// changes them.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC590010));
      DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem3 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem4 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem5 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem6 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem7 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem8 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem9 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem10 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem11 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem22 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem23 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem12 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem24 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem25 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem13 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem26 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem27 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem14 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem28 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem29 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem15 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem30 = new DevExpress.Utils.ToolTipTitleItem();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
      this.ParamsNavigationPane = new DevExpress.XtraBars.Navigation.NavigationPane();
      this.BasicNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
      this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this.UUIDEmitidostextEdit = new DevExpress.XtraRichEdit.RichEditControl();
      this.InvoicesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.UUIDRecibidostextEdit = new DevExpress.XtraRichEdit.RichEditControl();
      this.ReceivedCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.XtrasNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
      this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
      this.KeepFilescheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.OverwriteCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
      this.ProEmpCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.ClientsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.ProSupCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.SuppliersCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.ProductsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.EmployeesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
      this.panelControl6 = new DevExpress.XtraEditors.PanelControl();
      this.CompanyLabelControl = new DevExpress.XtraEditors.LabelControl();
      this.GeneralRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.ProcessPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.StartBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.StopBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.RetryBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
      this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
      this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
      this.ProgressPanelControl = new DevExpress.XtraEditors.PanelControl();
      this.ResultTimer = new System.Windows.Forms.Timer(this.components);
      this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
      this.ClientPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).BeginInit();
      this.panelControl7.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ParamsNavigationPane)).BeginInit();
      this.ParamsNavigationPane.SuspendLayout();
      this.BasicNavigationPage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
      this.groupControl5.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).BeginInit();
      this.XtrasNavigationPage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
      this.groupControl6.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.KeepFilescheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.OverwriteCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
      this.groupControl4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ProEmpCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ClientsCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProSupCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.SuppliersCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProductsCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmployeesCheckEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).BeginInit();
      this.panelControl6.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
      this.SuspendLayout();
      // 
      // RibbonControl
      // 
      this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
      this.RibbonControl.ExpandCollapseItem.Id = 0;
      this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.StartBarButtonItem,
            this.StopBarButtonItem,
            this.RetryBarButtonItem});
      this.RibbonControl.MaxItemId = 12;
      this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.GeneralRibbonPage});
      this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
      this.RibbonControl.SearchEditItem.EditWidth = 150;
      this.RibbonControl.SearchEditItem.Id = -5000;
      this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
      this.RibbonControl.Size = new System.Drawing.Size(790, 130);
      this.RibbonControl.Toolbar.ShowCustomizeItem = false;
      // 
      // ClientPanel
      // 
      this.ClientPanel.Controls.Add(this.ProgressPanelControl);
      this.ClientPanel.Controls.Add(this.panelControl4);
      this.ClientPanel.Controls.Add(this.panelControl3);
      this.ClientPanel.Controls.Add(this.panelControl1);
      this.ClientPanel.Location = new System.Drawing.Point(0, 130);
      this.ClientPanel.Size = new System.Drawing.Size(790, 511);
      // 
      // GeneralSmallImageCollection
      // 
      this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
      this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
      this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
      this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
      this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
      this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
      // 
      // panelControl1
      // 
      this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl1.Controls.Add(this.panelControl7);
      this.panelControl1.Controls.Add(this.panelControl6);
      this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelControl1.Location = new System.Drawing.Point(0, 0);
      this.panelControl1.Name = "panelControl1";
      this.panelControl1.Size = new System.Drawing.Size(790, 286);
      this.panelControl1.TabIndex = 0;
      // 
      // panelControl7
      // 
      this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl7.Controls.Add(this.ParamsNavigationPane);
      this.panelControl7.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelControl7.Location = new System.Drawing.Point(0, 24);
      this.panelControl7.Name = "panelControl7";
      this.panelControl7.Size = new System.Drawing.Size(790, 262);
      this.panelControl7.TabIndex = 1;
      // 
      // ParamsNavigationPane
      // 
      this.ParamsNavigationPane.Controls.Add(this.BasicNavigationPage);
      this.ParamsNavigationPane.Controls.Add(this.XtrasNavigationPage);
      this.ParamsNavigationPane.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ParamsNavigationPane.Location = new System.Drawing.Point(0, 0);
      this.ParamsNavigationPane.Name = "ParamsNavigationPane";
      this.ParamsNavigationPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.BasicNavigationPage,
            this.XtrasNavigationPage});
      this.ParamsNavigationPane.RegularSize = new System.Drawing.Size(790, 262);
      this.ParamsNavigationPane.SelectedPage = this.BasicNavigationPage;
      this.ParamsNavigationPane.Size = new System.Drawing.Size(790, 262);
      this.ParamsNavigationPane.TabIndex = 2;
      this.ParamsNavigationPane.Text = "navigationPane1";
      // 
      // BasicNavigationPage
      // 
      this.BasicNavigationPage.Caption = "Básico";
      this.BasicNavigationPage.Controls.Add(this.groupControl5);
      this.BasicNavigationPage.Name = "BasicNavigationPage";
      this.BasicNavigationPage.Size = new System.Drawing.Size(725, 202);
      toolTipTitleItem1.Text = "Básico";
      toolTipItem1.LeftIndent = 6;
      toolTipItem1.Text = "Parámetros para la descarga de comprobantes.";
      toolTipTitleItem2.LeftIndent = 6;
      toolTipTitleItem2.Text = "RalleNia";
      superToolTip1.Items.Add(toolTipTitleItem1);
      superToolTip1.Items.Add(toolTipItem1);
      superToolTip1.Items.Add(toolTipSeparatorItem1);
      superToolTip1.Items.Add(toolTipTitleItem2);
      this.BasicNavigationPage.SuperTip = superToolTip1;
      // 
      // groupControl5
      // 
      this.groupControl5.Controls.Add(this.splitContainerControl1);
      this.groupControl5.Location = new System.Drawing.Point(15, 15);
      this.groupControl5.Name = "groupControl5";
      this.groupControl5.Size = new System.Drawing.Size(695, 184);
      this.groupControl5.TabIndex = 5;
      this.groupControl5.Text = "Tipo de Comprobante";
      // 
      // splitContainerControl1
      // 
      this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerControl1.Location = new System.Drawing.Point(2, 20);
      this.splitContainerControl1.Name = "splitContainerControl1";
      this.splitContainerControl1.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      this.splitContainerControl1.Panel1.Controls.Add(this.UUIDEmitidostextEdit);
      this.splitContainerControl1.Panel1.Controls.Add(this.InvoicesCheckEdit);
      this.splitContainerControl1.Panel1.Text = "Panel1";
      this.splitContainerControl1.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      this.splitContainerControl1.Panel2.Controls.Add(this.UUIDRecibidostextEdit);
      this.splitContainerControl1.Panel2.Controls.Add(this.ReceivedCheckEdit);
      this.splitContainerControl1.Panel2.Text = "Panel2";
      this.splitContainerControl1.Size = new System.Drawing.Size(691, 162);
      this.splitContainerControl1.SplitterPosition = 341;
      this.splitContainerControl1.TabIndex = 0;
      this.splitContainerControl1.Text = "splitContainerControl1";
      // 
      // UUIDEmitidostextEdit
      // 
      this.UUIDEmitidostextEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
      this.UUIDEmitidostextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.UUIDEmitidostextEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
      this.UUIDEmitidostextEdit.Location = new System.Drawing.Point(7, 28);
      this.UUIDEmitidostextEdit.MenuManager = this.RibbonControl;
      this.UUIDEmitidostextEdit.Name = "UUIDEmitidostextEdit";
      this.UUIDEmitidostextEdit.Options.ClipboardFormats.AllowRtf = false;
      this.UUIDEmitidostextEdit.Size = new System.Drawing.Size(319, 120);
      this.UUIDEmitidostextEdit.TabIndex = 7;
      this.UUIDEmitidostextEdit.Views.SimpleView.AllowDisplayLineNumbers = true;
      // 
      // InvoicesCheckEdit
      // 
      this.InvoicesCheckEdit.Location = new System.Drawing.Point(7, 3);
      this.InvoicesCheckEdit.Name = "InvoicesCheckEdit";
      this.InvoicesCheckEdit.Properties.Caption = "Emitidos";
      this.InvoicesCheckEdit.Size = new System.Drawing.Size(75, 19);
      toolTipTitleItem3.Text = "Emitidos";
      toolTipItem2.LeftIndent = 6;
      toolTipItem2.Text = "Seleccione esta opción para buscar comprobantes emitidos.";
      toolTipTitleItem4.LeftIndent = 6;
      toolTipTitleItem4.Text = "RalleNia";
      superToolTip2.Items.Add(toolTipTitleItem3);
      superToolTip2.Items.Add(toolTipItem2);
      superToolTip2.Items.Add(toolTipSeparatorItem2);
      superToolTip2.Items.Add(toolTipTitleItem4);
      this.InvoicesCheckEdit.SuperTip = superToolTip2;
      this.InvoicesCheckEdit.TabIndex = 0;
      this.InvoicesCheckEdit.CheckedChanged += new System.EventHandler(this.InvoicesCheckEdit_CheckedChanged);
      // 
      // UUIDRecibidostextEdit
      // 
      this.UUIDRecibidostextEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
      this.UUIDRecibidostextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.UUIDRecibidostextEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
      this.UUIDRecibidostextEdit.Location = new System.Drawing.Point(11, 28);
      this.UUIDRecibidostextEdit.MenuManager = this.RibbonControl;
      this.UUIDRecibidostextEdit.Name = "UUIDRecibidostextEdit";
      this.UUIDRecibidostextEdit.Options.ClipboardFormats.AllowRtf = false;
      this.UUIDRecibidostextEdit.Size = new System.Drawing.Size(319, 120);
      this.UUIDRecibidostextEdit.TabIndex = 8;
      this.UUIDRecibidostextEdit.Views.SimpleView.AllowDisplayLineNumbers = true;
      // 
      // ReceivedCheckEdit
      // 
      this.ReceivedCheckEdit.Location = new System.Drawing.Point(11, 3);
      this.ReceivedCheckEdit.Name = "ReceivedCheckEdit";
      this.ReceivedCheckEdit.Properties.Caption = "Recibidos";
      this.ReceivedCheckEdit.Size = new System.Drawing.Size(71, 19);
      toolTipTitleItem5.Text = "Recibidos";
      toolTipItem3.LeftIndent = 6;
      toolTipItem3.Text = "Seleccione esta opción para buscar comprobantes recibidos.";
      toolTipTitleItem6.LeftIndent = 6;
      toolTipTitleItem6.Text = "RalleNia";
      superToolTip3.Items.Add(toolTipTitleItem5);
      superToolTip3.Items.Add(toolTipItem3);
      superToolTip3.Items.Add(toolTipSeparatorItem3);
      superToolTip3.Items.Add(toolTipTitleItem6);
      this.ReceivedCheckEdit.SuperTip = superToolTip3;
      this.ReceivedCheckEdit.TabIndex = 1;
      this.ReceivedCheckEdit.CheckedChanged += new System.EventHandler(this.ReceivedCheckEdit_CheckedChanged);
      // 
      // XtrasNavigationPage
      // 
      this.XtrasNavigationPage.Caption = "Extras";
      this.XtrasNavigationPage.Controls.Add(this.groupControl6);
      this.XtrasNavigationPage.Controls.Add(this.groupControl4);
      this.XtrasNavigationPage.Name = "XtrasNavigationPage";
      this.XtrasNavigationPage.Size = new System.Drawing.Size(725, 167);
      toolTipTitleItem7.Text = "Extras";
      toolTipItem4.LeftIndent = 6;
      toolTipItem4.Text = "Opciones de importación adicionales (Preconfigurados).";
      toolTipTitleItem8.LeftIndent = 6;
      toolTipTitleItem8.Text = "RalleNia";
      superToolTip4.Items.Add(toolTipTitleItem7);
      superToolTip4.Items.Add(toolTipItem4);
      superToolTip4.Items.Add(toolTipSeparatorItem4);
      superToolTip4.Items.Add(toolTipTitleItem8);
      this.XtrasNavigationPage.SuperTip = superToolTip4;
      // 
      // groupControl6
      // 
      this.groupControl6.Controls.Add(this.KeepFilescheckEdit);
      this.groupControl6.Controls.Add(this.OverwriteCheckEdit);
      this.groupControl6.Location = new System.Drawing.Point(3, 3);
      this.groupControl6.Name = "groupControl6";
      this.groupControl6.Size = new System.Drawing.Size(328, 103);
      this.groupControl6.TabIndex = 0;
      this.groupControl6.Text = "Opciones";
      // 
      // KeepFilescheckEdit
      // 
      this.KeepFilescheckEdit.Location = new System.Drawing.Point(10, 48);
      this.KeepFilescheckEdit.MenuManager = this.RibbonControl;
      this.KeepFilescheckEdit.Name = "KeepFilescheckEdit";
      this.KeepFilescheckEdit.Properties.Caption = "Mantener XML's descargados";
      this.KeepFilescheckEdit.Size = new System.Drawing.Size(173, 19);
      toolTipTitleItem9.Text = "Mantener XML's";
      toolTipItem5.LeftIndent = 6;
      toolTipItem5.Text = "Seleccione para guardar en el directorio configurado todos los XML descargados, además de guardarlo en el sistema.";
      toolTipTitleItem10.LeftIndent = 6;
      toolTipTitleItem10.Text = "RalleNia";
      superToolTip5.Items.Add(toolTipTitleItem9);
      superToolTip5.Items.Add(toolTipItem5);
      superToolTip5.Items.Add(toolTipSeparatorItem5);
      superToolTip5.Items.Add(toolTipTitleItem10);
      this.KeepFilescheckEdit.SuperTip = superToolTip5;
      this.KeepFilescheckEdit.TabIndex = 2;
      // 
      // OverwriteCheckEdit
      // 
      this.OverwriteCheckEdit.Location = new System.Drawing.Point(10, 23);
      this.OverwriteCheckEdit.MenuManager = this.RibbonControl;
      this.OverwriteCheckEdit.Name = "OverwriteCheckEdit";
      this.OverwriteCheckEdit.Properties.Caption = "Sobrescribir Comprobantes Existentes";
      this.OverwriteCheckEdit.Size = new System.Drawing.Size(231, 19);
      toolTipTitleItem11.Text = "Sobreescribir";
      toolTipItem6.LeftIndent = 6;
      toolTipItem6.Text = "Seleccione esta opción para actualizar en el sistema los comprobantes que se descargarán.";
      toolTipTitleItem12.LeftIndent = 6;
      toolTipTitleItem12.Text = "RalleNia";
      superToolTip6.Items.Add(toolTipTitleItem11);
      superToolTip6.Items.Add(toolTipItem6);
      superToolTip6.Items.Add(toolTipSeparatorItem6);
      superToolTip6.Items.Add(toolTipTitleItem12);
      this.OverwriteCheckEdit.SuperTip = superToolTip6;
      this.OverwriteCheckEdit.TabIndex = 0;
      // 
      // groupControl4
      // 
      this.groupControl4.Controls.Add(this.ProEmpCheckEdit);
      this.groupControl4.Controls.Add(this.ClientsCheckEdit);
      this.groupControl4.Controls.Add(this.ProSupCheckEdit);
      this.groupControl4.Controls.Add(this.SuppliersCheckEdit);
      this.groupControl4.Controls.Add(this.ProductsCheckEdit);
      this.groupControl4.Controls.Add(this.EmployeesCheckEdit);
      this.groupControl4.Location = new System.Drawing.Point(337, 3);
      this.groupControl4.Name = "groupControl4";
      this.groupControl4.Size = new System.Drawing.Size(328, 103);
      this.groupControl4.TabIndex = 2;
      this.groupControl4.Text = "Alta automática";
      // 
      // ProEmpCheckEdit
      // 
      this.ProEmpCheckEdit.Location = new System.Drawing.Point(177, 50);
      this.ProEmpCheckEdit.MenuManager = this.RibbonControl;
      this.ProEmpCheckEdit.Name = "ProEmpCheckEdit";
      this.ProEmpCheckEdit.Properties.Caption = "Trabajador - Concepto";
      this.ProEmpCheckEdit.Size = new System.Drawing.Size(146, 19);
      toolTipTitleItem13.Text = "Trabajador - Concepto";
      toolTipItem7.LeftIndent = 6;
      toolTipItem7.Text = "Seleccione esta opción para llenar el catálogo de percepciones y deducciones del sistema con la información de los comprobantes descargados.";
      toolTipTitleItem14.LeftIndent = 6;
      toolTipTitleItem14.Text = "RalleNia";
      superToolTip7.Items.Add(toolTipTitleItem13);
      superToolTip7.Items.Add(toolTipItem7);
      superToolTip7.Items.Add(toolTipSeparatorItem7);
      superToolTip7.Items.Add(toolTipTitleItem14);
      this.ProEmpCheckEdit.SuperTip = superToolTip7;
      this.ProEmpCheckEdit.TabIndex = 5;
      // 
      // ClientsCheckEdit
      // 
      this.ClientsCheckEdit.Location = new System.Drawing.Point(5, 24);
      this.ClientsCheckEdit.MenuManager = this.RibbonControl;
      this.ClientsCheckEdit.Name = "ClientsCheckEdit";
      this.ClientsCheckEdit.Properties.Caption = "Clientes";
      this.ClientsCheckEdit.Size = new System.Drawing.Size(75, 19);
      toolTipTitleItem15.Text = "Clientes";
      toolTipItem8.LeftIndent = 6;
      toolTipItem8.Text = "Seleccione esta opción para llenar el catálogo de clientes del sistema con la información de los comprobantes descargados.";
      toolTipTitleItem16.LeftIndent = 6;
      toolTipTitleItem16.Text = "RalleNia";
      superToolTip8.Items.Add(toolTipTitleItem15);
      superToolTip8.Items.Add(toolTipItem8);
      superToolTip8.Items.Add(toolTipSeparatorItem8);
      superToolTip8.Items.Add(toolTipTitleItem16);
      this.ClientsCheckEdit.SuperTip = superToolTip8;
      this.ClientsCheckEdit.TabIndex = 0;
      // 
      // ProSupCheckEdit
      // 
      this.ProSupCheckEdit.Location = new System.Drawing.Point(177, 24);
      this.ProSupCheckEdit.MenuManager = this.RibbonControl;
      this.ProSupCheckEdit.Name = "ProSupCheckEdit";
      this.ProSupCheckEdit.Properties.Caption = "Proveedor - Producto";
      this.ProSupCheckEdit.Size = new System.Drawing.Size(127, 19);
      toolTipTitleItem17.Text = "Proveedor - Producto";
      toolTipItem9.LeftIndent = 6;
      toolTipItem9.Text = "Seleccione esta opción para llenar el catálogo de Proveedor - Producto del sistema con la información de los comprobantes descargados.";
      toolTipTitleItem18.LeftIndent = 6;
      toolTipTitleItem18.Text = "RalleNia";
      superToolTip9.Items.Add(toolTipTitleItem17);
      superToolTip9.Items.Add(toolTipItem9);
      superToolTip9.Items.Add(toolTipSeparatorItem9);
      superToolTip9.Items.Add(toolTipTitleItem18);
      this.ProSupCheckEdit.SuperTip = superToolTip9;
      this.ProSupCheckEdit.TabIndex = 2;
      // 
      // SuppliersCheckEdit
      // 
      this.SuppliersCheckEdit.Location = new System.Drawing.Point(86, 25);
      this.SuppliersCheckEdit.MenuManager = this.RibbonControl;
      this.SuppliersCheckEdit.Name = "SuppliersCheckEdit";
      this.SuppliersCheckEdit.Properties.Caption = "Proveedores";
      this.SuppliersCheckEdit.Size = new System.Drawing.Size(92, 19);
      toolTipTitleItem19.Text = "Proveedores";
      toolTipItem10.LeftIndent = 6;
      toolTipItem10.Text = "Seleccione esta opción para llenar el catálogo de proveedores del sistema con la información de los comprobantes descargados.";
      toolTipTitleItem20.LeftIndent = 6;
      toolTipTitleItem20.Text = "RalleNia";
      superToolTip10.Items.Add(toolTipTitleItem19);
      superToolTip10.Items.Add(toolTipItem10);
      superToolTip10.Items.Add(toolTipSeparatorItem10);
      superToolTip10.Items.Add(toolTipTitleItem20);
      this.SuppliersCheckEdit.SuperTip = superToolTip10;
      this.SuppliersCheckEdit.TabIndex = 1;
      // 
      // ProductsCheckEdit
      // 
      this.ProductsCheckEdit.Location = new System.Drawing.Point(5, 49);
      this.ProductsCheckEdit.MenuManager = this.RibbonControl;
      this.ProductsCheckEdit.Name = "ProductsCheckEdit";
      this.ProductsCheckEdit.Properties.Caption = "Productos";
      this.ProductsCheckEdit.Size = new System.Drawing.Size(75, 19);
      toolTipTitleItem21.Text = "Productos";
      toolTipItem11.LeftIndent = 6;
      toolTipItem11.Text = "Seleccione esta opción para llenar el catálogo de productos del sistema con la información de los comprobantes descargados.";
      toolTipTitleItem22.LeftIndent = 6;
      toolTipTitleItem22.Text = "RalleNia";
      superToolTip11.Items.Add(toolTipTitleItem21);
      superToolTip11.Items.Add(toolTipItem11);
      superToolTip11.Items.Add(toolTipSeparatorItem11);
      superToolTip11.Items.Add(toolTipTitleItem22);
      this.ProductsCheckEdit.SuperTip = superToolTip11;
      this.ProductsCheckEdit.TabIndex = 3;
      // 
      // EmployeesCheckEdit
      // 
      this.EmployeesCheckEdit.Location = new System.Drawing.Point(86, 49);
      this.EmployeesCheckEdit.MenuManager = this.RibbonControl;
      this.EmployeesCheckEdit.Name = "EmployeesCheckEdit";
      this.EmployeesCheckEdit.Properties.Caption = "Trabajadores";
      this.EmployeesCheckEdit.Size = new System.Drawing.Size(92, 19);
      toolTipTitleItem23.Text = "Trabajadores";
      toolTipItem12.LeftIndent = 6;
      toolTipItem12.Text = "Seleccione esta opción para llenar el catálogo de trabajadores del sistema con la información de los comprobantes descargados.";
      toolTipTitleItem24.LeftIndent = 6;
      toolTipTitleItem24.Text = "RalleNia";
      superToolTip12.Items.Add(toolTipTitleItem23);
      superToolTip12.Items.Add(toolTipItem12);
      superToolTip12.Items.Add(toolTipSeparatorItem12);
      superToolTip12.Items.Add(toolTipTitleItem24);
      this.EmployeesCheckEdit.SuperTip = superToolTip12;
      this.EmployeesCheckEdit.TabIndex = 4;
      // 
      // panelControl6
      // 
      this.panelControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl6.Controls.Add(this.CompanyLabelControl);
      this.panelControl6.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelControl6.Location = new System.Drawing.Point(0, 0);
      this.panelControl6.Name = "panelControl6";
      this.panelControl6.Size = new System.Drawing.Size(790, 24);
      this.panelControl6.TabIndex = 0;
      // 
      // CompanyLabelControl
      // 
      this.CompanyLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.CompanyLabelControl.Appearance.Options.UseFont = true;
      this.CompanyLabelControl.Location = new System.Drawing.Point(19, 6);
      this.CompanyLabelControl.Name = "CompanyLabelControl";
      this.CompanyLabelControl.Size = new System.Drawing.Size(207, 16);
      this.CompanyLabelControl.TabIndex = 0;
      this.CompanyLabelControl.Text = "Datos de la Empresa:   {0} - {1}";
      // 
      // GeneralRibbonPage
      // 
      this.GeneralRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ProcessPageGroup});
      this.GeneralRibbonPage.Name = "GeneralRibbonPage";
      this.GeneralRibbonPage.Text = "General";
      // 
      // ProcessPageGroup
      // 
      this.ProcessPageGroup.ItemLinks.Add(this.StartBarButtonItem);
      this.ProcessPageGroup.ItemLinks.Add(this.StopBarButtonItem);
      this.ProcessPageGroup.ItemLinks.Add(this.RetryBarButtonItem);
      this.ProcessPageGroup.Name = "ProcessPageGroup";
      this.ProcessPageGroup.Text = "Proceso";
      // 
      // StartBarButtonItem
      // 
      this.StartBarButtonItem.Caption = "Iniciar";
      this.StartBarButtonItem.Id = 9;
      this.StartBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("StartBarButtonItem.ImageOptions.LargeImage")));
      this.StartBarButtonItem.Name = "StartBarButtonItem";
      this.StartBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
      toolTipTitleItem25.Text = "Iniciar";
      toolTipItem13.LeftIndent = 6;
      toolTipItem13.Text = "Pulse para iniciar el proceso de búsqueda, descarga e importación de comprobantes.";
      toolTipTitleItem26.LeftIndent = 6;
      toolTipTitleItem26.Text = "RalleNia";
      superToolTip13.Items.Add(toolTipTitleItem25);
      superToolTip13.Items.Add(toolTipItem13);
      superToolTip13.Items.Add(toolTipSeparatorItem13);
      superToolTip13.Items.Add(toolTipTitleItem26);
      this.StartBarButtonItem.SuperTip = superToolTip13;
      this.StartBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StartBarButtonItem_ItemClick);
      // 
      // StopBarButtonItem
      // 
      this.StopBarButtonItem.Caption = "Detener";
      this.StopBarButtonItem.Enabled = false;
      this.StopBarButtonItem.Id = 10;
      this.StopBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("StopBarButtonItem.ImageOptions.LargeImage")));
      this.StopBarButtonItem.Name = "StopBarButtonItem";
      toolTipTitleItem27.Text = "Detener";
      toolTipItem14.LeftIndent = 6;
      toolTipItem14.Text = "Pulse para detener el proceso de búsqueda, descarga e importación de comprobantes.";
      toolTipTitleItem28.LeftIndent = 6;
      toolTipTitleItem28.Text = "RalleNia";
      superToolTip14.Items.Add(toolTipTitleItem27);
      superToolTip14.Items.Add(toolTipItem14);
      superToolTip14.Items.Add(toolTipSeparatorItem14);
      superToolTip14.Items.Add(toolTipTitleItem28);
      this.StopBarButtonItem.SuperTip = superToolTip14;
      this.StopBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StopBarButtonItem_ItemClick);
      // 
      // RetryBarButtonItem
      // 
      this.RetryBarButtonItem.Caption = "Reanudar";
      this.RetryBarButtonItem.Id = 11;
      this.RetryBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("RetryBarButtonItem.ImageOptions.LargeImage")));
      this.RetryBarButtonItem.Name = "RetryBarButtonItem";
      this.RetryBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
      toolTipTitleItem29.Text = "Reanudar";
      toolTipItem15.LeftIndent = 6;
      toolTipItem15.Text = "Pulse para reanudar el proceso de importación de comprobantes.";
      toolTipTitleItem30.LeftIndent = 6;
      toolTipTitleItem30.Text = "RalleNia";
      superToolTip15.Items.Add(toolTipTitleItem29);
      superToolTip15.Items.Add(toolTipItem15);
      superToolTip15.Items.Add(toolTipSeparatorItem15);
      superToolTip15.Items.Add(toolTipTitleItem30);
      this.RetryBarButtonItem.SuperTip = superToolTip15;
      this.RetryBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RetryBarButtonItem_ItemClick);
      this.RetryBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      // 
      // panelControl3
      // 
      this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl3.Dock = System.Windows.Forms.DockStyle.Right;
      this.panelControl3.Location = new System.Drawing.Point(779, 286);
      this.panelControl3.Name = "panelControl3";
      this.panelControl3.Size = new System.Drawing.Size(11, 225);
      this.panelControl3.TabIndex = 2;
      // 
      // panelControl4
      // 
      this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl4.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelControl4.Location = new System.Drawing.Point(0, 286);
      this.panelControl4.Name = "panelControl4";
      this.panelControl4.Size = new System.Drawing.Size(10, 225);
      this.panelControl4.TabIndex = 3;
      // 
      // ProgressPanelControl
      // 
      this.ProgressPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.ProgressPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ProgressPanelControl.Location = new System.Drawing.Point(10, 286);
      this.ProgressPanelControl.Name = "ProgressPanelControl";
      this.ProgressPanelControl.Size = new System.Drawing.Size(769, 225);
      this.ProgressPanelControl.TabIndex = 4;
      // 
      // ResultTimer
      // 
      this.ResultTimer.Interval = 5000;
      this.ResultTimer.Tick += new System.EventHandler(this.ResultTimer_Tick);
      // 
      // xANC590010
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(790, 672);
      this.DescripcionFormulario = "Descarga comprobantes segun los UUID especificados";
      this.FechaCreacionFormulario = new System.DateTime(2019, 6, 4, 11, 35, 58, 0);
      this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC590010.IconOptions.Icon")));
      this.KeyPreview = true;
      this.Name = "xANC590010";
      this.ProgramadorAutor = "Ing. Juan Pérez";
      this.Text = "Descargar Comprobantes [Filtro UUID]";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xANC210015_FormClosing);
      this.Load += new System.EventHandler(this.xANC590010_Load);
      ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
      this.ClientPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).EndInit();
      this.panelControl7.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ParamsNavigationPane)).EndInit();
      this.ParamsNavigationPane.ResumeLayout(false);
      this.BasicNavigationPage.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
      this.groupControl5.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).EndInit();
      this.XtrasNavigationPage.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
      this.groupControl6.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.KeepFilescheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.OverwriteCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
      this.groupControl4.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ProEmpCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ClientsCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProSupCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.SuppliersCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProductsCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmployeesCheckEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).EndInit();
      this.panelControl6.ResumeLayout(false);
      this.panelControl6.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
