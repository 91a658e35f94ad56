/*
 * Searches the tax portal for cancelled issued and received invoices by steering a hidden
 * WebBrowser through a chain of page loads. Load checks the company and the general configuration,
 * signs in either unattended or through a sign-in window, creates the hidden browser and, in
 * automatic mode, clicks Start itself. Start copies the editors into the static CLS_SATProcess
 * settings, queues the chosen types and navigates to the portal home. From then on, each
 * DocumentCompleted does the work for CurrentStep, sets the next step and link, and navigates
 * again: home, a query page for each queued type, home again, and finally sign-out. At the end the
 * form shows results, starts another process for a request, or exits the application, and
 * FormClosing refuses to close while a step is active.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Web;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// Form that checks issued and received invoices for cancellations through a hidden browser.
    /// The search state lives in static members of CLS_SATProcess, and CurrentStep decides what
    /// each page load does.
    /// </summary>
    public class xANC240010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region Propiedades
        /// <summary>
        /// Loaded only when SolicitudId is positive; otherwise it stays null.
        /// </summary>
        private LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo Solicitud;
        /// <summary>
        /// When true, Load signs in without the user, copies the saved CurrentSettings into the
        /// editors and clicks Start. ShowResults then closes the form without opening the
        /// cancellation report.
        /// </summary>
        public bool IsAuto { get; set; }
        /// <summary>
        /// Created in Load and never added to the form's controls. Its DocumentCompleted handler
        /// moves the search forward, and GetInvoices, GetReceived and the CLS_SATProcess helpers
        /// all work on the page it holds.
        /// </summary>
        public System.Windows.Forms.WebBrowser SatBrowserHide;
        /// <summary>
        /// Created by the first Start of a run and docked in ProgressPanelControl. The rank
        /// routines receive it to report progress, and the second pass reuses the same instance.
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls.ctrlProgress SATProgress;
        /// <summary>
        /// Created lazily by MessageToSplash and disposed by CloseSplash. It stays null until the
        /// in-process check first shows a message.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager splash;
        /// <summary>
        /// Set to true by the constructor. When false, what happens to the results depends on
        /// Solicitud.
        /// </summary>
        public bool showResult { get; set; }
        /// <summary>
        /// Request number. When it is positive, Start loads Solicitud for it and
        /// ShowResultsByDownload hands it to the launched process.
        /// </summary>
        public int SolicitudId { get; set; }
        /// <summary>
        /// Only changes the size of the unattended sign-in window, to 800 by 600 instead of 5 by 5,
        /// so the attempt can be watched.
        /// </summary>
        public bool TestMode { get; set; }
        /// <summary>
        /// Requests a second pass for in-process cancellations after the main search.
        /// </summary>
        public bool SearchCancelledInProcess { get; set; }
        /// <summary>
        /// True while that second pass runs. It makes Start reuse the progress control instead of
        /// adding a new one.
        /// </summary>
        public bool SearchingCancelledInProcess { get; set; }
        #endregion 

        #region Ciclo de Vida
        /// <summary>
        /// This constructor turns showResult on, so callers that want the request-based outcome set
        /// it to false after construction.
        /// </summary>
        public xANC240010()
        {
            InitializeComponent();
            showResult = true;
        }
        /// <summary>
        /// Load handler wired in InitializeComponent. Every exception raised here, including the
        /// throw after a third failed unattended sign-in, ends in the catch at the bottom, which
        /// closes the form without a message.
        /// </summary>
        private void xANC210015_Load(object sender, EventArgs e)
        {
            try
            {
                this.FormNameBarStaticItem.Caption = this.Name;
                // Quiet is set first so the closing guard lets the Close calls in this method
                // through.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                // The company must exist and have a positive Id. A null result, or an Id of 0 or
                // less, shows the notice and closes the form before anything else is prepared.
                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo TheCompany = CompaniaBAL.GetCompaniaInfo();
                bool IsValid = true;
                if ((TheCompany == null)) IsValid = false;
                else if (TheCompany.Id <= 0) IsValid = false;
                if (!IsValid)
                {
                    MessageBox.Show("Falta configurar datos de esta Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                // The designer text holds {0} and {1} for the company RFC and name.
                CompanyLabelControl.Text = string.Format(
                                            CompanyLabelControl.Text, TheCompany.Rfc, TheCompany.RazonSocial);

                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_GeneralConfig_BAL GeneralConfigBAL = new Core.BusinessLayer.CLS_GeneralConfig_BAL();
                // Stored on the shared class before Start runs, because Start overwrites four of
                // its fields on every click and the search helpers read it from there.
                CLS_SATProcess.GeneralConfig = GeneralConfigBAL.GetGeneralConfigInfo();

                // Both dates default to today, so a run with no edits covers today from 00:00:00
                // to 23:59:59 once Start widens the final date.
                this.InitialDateEdit.EditValue = DateTime.Today;
                this.FinalDateEdit.EditValue = DateTime.Today;

                // The combo is filled before index 0 is selected. Start later turns the chosen
                // text back into a code through GetValueFromCombo.
                CLS_SATProcess.VerifyComplementsTable(this.ComplementsComboBoxEdit);
                this.ComplementsComboBoxEdit.SelectedIndex = 0;

                // Unattended sign-in allows up to three attempts. An attempt counts only with no
                // error message, a browser, the portal home as the exact URL and the search panel
                // element present. The third failure mails a notice and throws, and the catch
                // below turns that into closing the form.
                if (this.IsAuto)
                {
                    // Attempts are numbered from 1, and each sign-in window receives the current
                    // number.
                    int AttemptLogin = 0;
                    bool Intentar = true;
                    while (Intentar)
                    {
                        AttemptLogin += 1;
                        // LogFile starts true and the checks below run in order, so the first one
                        // that fails marks the attempt as failed.
                        bool LogFile = true;
                        // Each attempt gets a new sign-in window. Its ErrorMessage and
                        // WebBrowserSAT are read only after ShowDialog returns.
                        xANC100013 ANC10013 = new xANC100013();
                        if (this.TestMode)
                            ANC10013.Size = new Size(800, 600);
                        else
                            ANC10013.Size = new Size(5, 5);
                        ANC10013.AttemptLogin = AttemptLogin;
                        ANC10013.ShowDialog();
                        if (!string.IsNullOrEmpty(ANC10013.ErrorMessage)) LogFile = false;
                        else if (ANC10013.WebBrowserSAT == null) LogFile = false;
                        else if (ANC10013.WebBrowserSAT != null)
                        {
                            // The URL is compared as a string, so it must equal PortalAddress
                            // exactly; a different path or an added query fails the attempt.
                            if (ANC10013.WebBrowserSAT.Url.ToString() != CLS_SATProcess.PortalAddress) LogFile = false;
                            else if (ANC10013.WebBrowserSAT != null && ANC10013.WebBrowserSAT.Document != null && ANC10013.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_UpnlBusqueda") == null) LogFile = false;
                        }
                        // Only the third failure throws. The first two failures go round the loop
                        // again with a new window.
                        if (!LogFile && AttemptLogin == 3)
                        {
                            SendMailLoginFail(ANC10013.ErrorMessage);
                            throw new Exception("No se pudo iniciar sesión en SAT");
                        }
                        if (LogFile) Intentar = false;

                    }
                }
                else
                {
                    // Manual mode signs in through this window. The form closes when that window
                    // leaves no portal browser.
                    xANC490010 ANC49010 = new xANC490010();
                    ANC49010.ShowDialog();
                    if (LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC490010.WebSAT == null)
                        this.Close();
                }

                Control.CheckForIllegalCrossThreadCalls = false;
                SatBrowserHide = new System.Windows.Forms.WebBrowser();
                // A script error dialog would stall a browser nobody sees, so such dialogs are
                // suppressed.
                SatBrowserHide.ScriptErrorsSuppressed = true;
                // The handler is attached once per Load, so every later Navigate on this browser
                // ends in SATWebBrowser_DocumentCompleted2.
                SatBrowserHide.DocumentCompleted +=
                    new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(
                        this.SATWebBrowser_DocumentCompleted2);

                // Saved settings go through the editors because the start handler rebuilds
                // CurrentSettings from them.
                if (IsAuto)
                {
                    this.InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                    this.ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
                    this.InitialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                    this.FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                    // PerformClick raises the Start handler's ItemClick, so an automatic run
                    // passes the same checks as a manual one.
                    this.StartBarButtonItem.PerformClick();
                }
            }
            catch (Exception)
            {
                // Closing is the only reaction to a failure in Load; nothing is shown to the user
                // here.
                this.Close();
            }
        }
        /// <summary>
        /// Start handler, raised by the user, by Load in automatic mode and by the page-load
        /// handler's finally block for the second pass. It rebuilds the settings, validates the
        /// editors, prepares progress, queues the types and begins the chain of page loads.
        /// </summary>
        private void StartBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Each click gets a fresh settings object, so nothing from an earlier run, such as
            // Comments, carries over.
            CLS_SATProcess.CurrentSettings = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess.CLS_SATProcess_Info();

            CLS_SATProcess.CurrentSettings.SaveInvoice = this.InvoicesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.SaveReceived = this.ReceivedCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.InitialDate = this.InitialDateEdit.DateTime;
            // Widens the last day to its final second: a final date at 00:00:00 becomes 23:59:59
            // of the same day, so that whole day is searched.
            CLS_SATProcess.CurrentSettings.FinalDate = this.FinalDateEdit.DateTime.AddDays(1).AddSeconds(-1);
            // StartOn and EndOn both get the click time. ShowResults reports StartOn but passes
            // DateTime.Now, not EndOn, as the end time.
            CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            // The process user is stored as the initials of the signed-in application user.
            CLS_SATProcess.CurrentSettings.ProcessUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales;
            // These general settings are forced on every run, whatever was loaded from the
            // configuration.
            CLS_SATProcess.GeneralConfig.IntervalDays = 31;
            CLS_SATProcess.GeneralConfig.TryMonth = true;
            CLS_SATProcess.GeneralConfig.PartDay1 = 1;
            CLS_SATProcess.GeneralConfig.PartDay2 = 1;

            // CurrentSettings and GeneralConfig have already been replaced when these checks
            // reject the click.
            if (!this.InvoicesCheckEdit.Checked && !this.ReceivedCheckEdit.Checked)
            {
                MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Compares the editor values, not the widened final date, so equal days pass: the 5th
            // to the 5th is allowed, the 6th to the 5th is refused.
            if (this.InitialDateEdit.DateTime > this.FinalDateEdit.DateTime)
            {
                MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CLS_SATProcess.CurrentSettings.Complement =
                CLS_SATProcess.GetValueFromCombo(this.ComplementsComboBoxEdit, this.ComplementsComboBoxEdit.Text);

            // "-1" means no choice was made. "0" is NO APLICA and becomes an empty filter that
            // matches all complements.
            if (CLS_SATProcess.CurrentSettings.Complement == "-1")
            {
                MessageBox.Show("Seleccione el complemento a buscar o seleccione NO APLICA para encontrar todos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (CLS_SATProcess.CurrentSettings.Complement == "0")
                CLS_SATProcess.CurrentSettings.Complement = string.Empty;

            // The shared flag here and the progress control below both get SearchCancelled set to
            // true on every run.
            CLS_SATProcess.SearchCancelled = true;

            // The three column checks run on every click, including the second pass, before any
            // rows are gathered.
            CLS_SATProcess.VerifySATProcessCFDIColumns();
            CLS_SATProcess.VerifySATProcessCANCColumns();
            CLS_SATProcess.VerifyCANCEnProcesoColumns();
            // Reset on every run. ShowResults drops the final character of each non-empty value.
            CLS_SATProcess.Times500Invoices = string.Empty;
            CLS_SATProcess.Times500Received = string.Empty;

            // The second pass keeps the existing progress control. It only clears the type queue,
            // the ranks and the months table, which may be null.
            if (!SearchingCancelledInProcess)
            {
                // The control is built with the widened dates, so its range ends at 23:59:59 of
                // the final day.
                this.SATProgress = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls.ctrlProgress(
                    CLS_SATProcess.CurrentSettings.Id,
                    CLS_SATProcess.CurrentSettings.InitialDate,
                    CLS_SATProcess.CurrentSettings.FinalDate);
                this.SATProgress.SearchCancelled = true;
                // Both boxes unchecked was rejected above, so equality here means both are
                // checked.
                this.SATProgress.SearchBothCFDIType = this.InvoicesCheckEdit.Checked == this.ReceivedCheckEdit.Checked;
                this.SATProgress.SearchCancelledInProcess = SearchCancelledInProcess;
                this.SATProgress.Dock = System.Windows.Forms.DockStyle.Top;
                this.ProgressPanelControl.Controls.Add(SATProgress);
            }
            else
            {
                // Emptying the queue lets the AddCFDIType calls below queue the same types again
                // for the second pass.
                CLS_SATProcess.CFDITypeSelected.Rows.Clear();
                CLS_SATProcess.AllRanks.Rows.Clear();
                if ((CLS_SATProcess.MonthsOfReceived != null) && (CLS_SATProcess.MonthsOfReceived.Rows.Count > 0))
                    CLS_SATProcess.MonthsOfReceived.Rows.Clear();
            }

            // Start and the parameters stay disabled for the run so the search is not restarted or
            // changed midway.
            this.StartBarButtonItem.Enabled = false;
            this.ParamsNavigationPane.Enabled = false;

            // Types are queued issued first, then received.
            if (this.InvoicesCheckEdit.Checked)
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);
            if (this.ReceivedCheckEdit.Checked)
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);

            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
            // The first load after this reaches the GoToSelectCFDIType case with CurrentLink equal
            // to PortalAddress, so SearchCFDI opens the first queued type.
            CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
            // Navigate returns before the page loads, and DocumentCompleted is raised later on
            // this thread, so Solicitud is loaded before the handler reads it.
            SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);

            try
            {
                // A failed load is ignored and leaves Solicitud null, which skips the
                // request-based result paths.
                if (SolicitudId > 0)
                {
                    SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL Solicitud_BAL = new SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL();
                    Solicitud = Solicitud_BAL.GetEntityObject(SolicitudId);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Drives the whole search. Each page load of the hidden browser is routed by CurrentStep.
        /// CurrentStep and CurrentLink must both be set before every Navigate, because this handler
        /// compares against CurrentLink, not the loaded URL.
        /// </summary>
        private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // An exception from any step becomes SearchFailed with its message in Comments, and
            // the finally block reports it on this same call.
            try
            {
                // Loads with no document are ignored.
                if (SatBrowserHide.Document == null) return;

                switch (CLS_SATProcess.CurrentStep)
                {
                    // Back on the portal home, the next queued type is fetched if there is one.
                    // Otherwise, if a second pass for in-process cancellations was requested and
                    // has not run, the step is marked finished so the finally block restarts
                    // Start. Failing both, the session is signed out.
                    case CLS_SATProcess.SATStep.GoToSelectCFDIType:
                        #region CUANDO SE IR AL PORTAL
                        // Every path into this step sets CurrentLink to PortalAddress first, so in
                        // practice CanFindCFDIType decides between fetching another type and the
                        // branches below.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress && CLS_SATProcess.CanFindCFDIType())
                        {
                            SearchCFDI();
                        }
                        else if (SearchCancelledInProcess && !SearchingCancelledInProcess)
                        {
                            // SearchingCancelledInProcess is now true and CurrentLink is still the
                            // portal home, so the finally block of this same call takes its
                            // restart branch instead of showing results.
                            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                            SearchingCancelledInProcess = true;
                        }
                        else
                        {
                            // Signing out sets the Logout step, so the load of the sign-out page
                            // lands in the Logout case.
                            CloseSessionSAT();
                        }

                        #endregion
                        break;
                    case CLS_SATProcess.SATStep.IntoSelectCFDIType:
                        #region CUANDO SOLO ENTRAMOS A BUSCAR
                        // Both the link and the current type must match, and the link carries the
                        // trailing slash that SearchCFDI set, so one type's page never runs the
                        // other type's routine.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/" &&
                            CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                        {
                            GetInvoices();
                        }
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/" &&
                            CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                        {
                            GetReceived();
                        }
                        #endregion
                        break;
                    case CLS_SATProcess.SATStep.Logout:
                        #region CUANDO CERREMOS SESION
                        if (CLS_SATProcess.CurrentLink == "https://cfdiau.sat.gob.mx/nidp/lofc.jsp")
                        {
                            // The finally block of this same call sees SearchFinished together
                            // with the sign-out link and moves on to the result handling.
                            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                        }
                        #endregion
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, and the finally block shows it in the error
                // box.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
                CLS_SATProcess.CurrentSettings.Comments = ex.Message;
            }
            finally
            {
                #region CUANDO TERMINA EL PROCESO
                // A finish on the sign-out link shows the results. A finish on any other link,
                // with the second pass pending, restarts the search by clicking Start again.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
                {
                    CLS_SATProcess.CurrentSettings.Comments = string.Empty;

                    // Only CloseSessionSAT stores the sign-out link, so this branch means the
                    // Logout case has just completed.
                    if (CLS_SATProcess.CurrentLink == "https://cfdiau.sat.gob.mx/nidp/lofc.jsp")
                    {
                        // showResult is true unless a caller turns it off. When it is off, the
                        // report opens for a request that asks for one, or the application exits
                        // for a request with a positive Id.
                        if (this.showResult)
                            ShowResults();
                        else if (this.Solicitud != null && this.Solicitud.VerReporte)
                            ShowResultsByDownload(SolicitudId);
                        else if (this.Solicitud != null && this.Solicitud.Id > 0)
                            Application.Exit();
                    }
                    else if (SearchingCancelledInProcess)
                    {
                        // Sets the flag on CLS_SATProcess, which is separate from this form's
                        // property of the same name, before the second Start runs.
                        CLS_SATProcess.SearchCancelledInProcess = true;
                        // The start handler disabled this button, so it is enabled again before
                        // the programmatic click starts the second pass.
                        this.StartBarButtonItem.Enabled = true;
                        this.StartBarButtonItem.PerformClick();
                    }
                }
                // A failure shows the message and then the results gathered so far, but never
                // exits the application.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                {
                    // The {1} argument is a line break, so the error message starts on its own
                    // line.
                    MessageBox.Show(
                        string.Format(
                        "Error durante la búsqueda, el proceso se detendrá.{1}Error: {0}",
                        CLS_SATProcess.CurrentSettings.Comments,
                        "\n"),
                        "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // With showResult off and no request report, nothing more happens and the form
                    // stays open. It can still be closed because the step is SearchFailed.
                    if (this.showResult)
                        ShowResults();
                    else if (this.Solicitud != null && this.Solicitud.VerReporte)
                        ShowResultsByDownload(SolicitudId);
                }
                #endregion
            }
        }
        /// <summary>
        /// Runs on each load of the issued-query page. The static helpers do the page work, and an
        /// instance of CLS_SATProcess is created only to call NextRankInvoice.
        /// </summary>
        private void GetInvoices()
        {
            // Set again here, though SearchCFDI already chose it, so the helpers below always see
            // the issued type.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;
            CLS_SATProcess SAT = new CLS_SATProcess();
            // Any non-empty result from SelectByDate stops here without changing the step, so the
            // next page load calls this again.
            if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide))) return;

            // While ExpiredNumClickSearch is set, the ranks are not reset and the search resumes
            // from the pending range. The type is marked finished and the portal reloaded only
            // once the flag is clear.
            if (!CLS_SATProcess.ExpiredNumClickSearch)
                CLS_SATProcess.SetInitialsRanksInvoice(
                    CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate,
                    CLS_SATProcess.CFDIType.Invoice);

            // Receives the browser and the progress control. Whether the issued type is done is
            // read afterwards from ExpiredNumClickSearch.
            SAT.NextRankInvoice(SatBrowserHide, SATProgress);
            if (!CLS_SATProcess.ExpiredNumClickSearch)
            {
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                // The next load then reaches the GoToSelectCFDIType case, which opens the next
                // queued type or signs out.
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }
        /// <summary>
        /// Runs on each load of the received-query page and has the same structure as GetInvoices.
        /// </summary>
        private void GetReceived()
        {
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;
            CLS_SATProcess SAT = new CLS_SATProcess();

            if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide))) return;

            // Same flow as GetInvoices, using the received-side flag and ranks.
            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                CLS_SATProcess.SetInitialsRanksReceived(
                    CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate,
                    CLS_SATProcess.CFDIType.Received);

            // Like NextRankInvoice, this is the only instance call, and
            // ExpiredNumClickSearchReceived is read after it.
            SAT.NextRankReceived(SatBrowserHide, SATProgress);
            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
            {
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }
        /// <summary>
        /// Picks the next queued type and opens its query page. The IntoSelectCFDIType step then
        /// sends that page's load to GetInvoices or GetReceived.
        /// </summary>
        private void SearchCFDI()
        {
            // GetNextType draws from the queue that Start filled, and the type it returns decides
            // which query page is opened.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.GetNextType();

            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/";
            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/";

            // The step is set before Navigate because the handler reads it on the load this
            // navigation causes.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
            SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
        }
        /// <summary>
        /// The Logout step waits for the sign-out page link and then marks the search finished.
        /// </summary>
        private void CloseSessionSAT()
        {
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Logout;
            CLS_SATProcess.CurrentLink = "https://cfdiau.sat.gob.mx/nidp/lofc.jsp";

            // The request goes to the portal's logout page, while CurrentLink holds the sign-out
            // page expected to follow it. The Logout case compares against that stored link.
            SatBrowserHide.Navigate(string.Format("{0}{1}", CLS_SATProcess.PortalAddress, "/logout.aspx?salir=y"));
        }
        /// <summary>
        /// Runs from the finally block once the search finishes or fails, so the step allows the
        /// Close at its end.
        /// </summary>
        private void ShowResults()
        {
            string OmitidosNoPosible = string.Empty;
            // Each part is added only when its list holds text. The received part starts with a
            // space so the two read as separate sentences.
            if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Invoices))
            {
                OmitidosNoPosible += (
                    "Mas de 500 comprobantes emitidos en " +
                    CLS_SATProcess.Times500Invoices.Substring(0, CLS_SATProcess.Times500Invoices.Length - 1) +
                    " .No se pueden verificar.");
            }
            if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Received))
            {
                OmitidosNoPosible += (
                    " Mas de 500 comprobantes recibidos en " +
                    CLS_SATProcess.Times500Received.Substring(0, CLS_SATProcess.Times500Received.Length - 1) +
                    " .No se pueden verificar.");
            }

            // Runs before the report and the Close, so the status updates finish while the form is
            // still open.
            if (SearchCancelledInProcess) CancellValidInProcess();

            // Automatic runs skip the report and go straight to closing.
            if (!IsAuto)
            {
                // The report gets the run statistics as one string, and the three counts come from
                // the totals gathered on CLS_SATProcess.
                CLS_SATProcess.LaunchReportCancelled(
                    StadisticsString(
                        CLS_SATProcess.CurrentSettings.InitialDate,
                        CLS_SATProcess.CurrentSettings.FinalDate,
                        CLS_SATProcess.CurrentSettings.StartOn,
                        DateTime.Now,
                        CLS_SATProcess.AmountUUIDsCancelled,
                        CLS_SATProcess.AmountUUIDsInvoicesCancelled,
                        CLS_SATProcess.AmountUUIDsReceivedCancelled));
            }

            this.Close();
        }
        /// <summary>
        /// Runs when results are shown with a second pass requested. Errors are swallowed, and the
        /// wait form is always closed.
        /// </summary>
        private void CancellValidInProcess()
        {
            try
            {
                // When the in-process table is null or empty, nothing runs and no wait form is
                // shown.
                if (CLS_SATProcess.CANCEnProceso != null)
                {
                    if (CLS_SATProcess.CANCEnProceso.Rows.Count > 0)
                    {
                        // The caption stays the same for the whole loop, while the description
                        // changes for each row.
                        MessageToSplash("Vigentes-EnProceso...", "");
                        Satelites.Guardata.Core.BusinessLayer.CLS_ComprobanteBAL NewComprobanteBAL = new Satelites.Guardata.Core.BusinessLayer.CLS_ComprobanteBAL();
                        List<string[]> UUIDList = new List<string[]>();
                        string Estatus = "";
                        int thisCFDI = 0;
                        foreach (DataRow dr in CLS_SATProcess.CANCEnProceso.Rows)
                        {
                            // ++thisCFDI counts from 1, so the third of ten rows shows
                            // "Comprobante 3 de 10".
                            MessageToSplash("Vigentes-EnProceso...", string.Format("Comprobante {0} de {1}", ++thisCFDI, CLS_SATProcess.CANCEnProceso.Rows.Count));
                            // Lets the wait form repaint during the loop.
                            System.Windows.Forms.Application.DoEvents();
                            if (Estatus == "CANCELADO")
                            {
                                UUIDList.Add(new string[] { (dr["UUID"].ToString()), Estatus });
                            }
                        }
                        MessageToSplash("Actualizando Estatus...", "Espere un momento...");
                        // One call after the loop updates every collected UUID with the same fixed
                        // note.
                        LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess.CLS_SATProcess_DAL.SetStatusByUUIDs(UUIDList, "Estatus inconsistente por SAT");
                    }
                }
            }
            catch
            {

            }
            finally
            {
                CloseSplash();
            }
        }

        /// <summary>
        /// Creates the wait form on first use and shows it if hidden. Later calls only change its
        /// texts.
        /// </summary>
        private void MessageToSplash(string _caption, string _description)
        {
            if (splash == null)
            {
                splash = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), false, false);
            }
            if (!splash.IsSplashFormVisible)
            {
                splash.ShowWaitForm();
            }
            // Both texts are set on every call, including the call that first shows the form.
            splash.SetWaitFormCaption(_caption);
            splash.SetWaitFormDescription(_description);
        }
        /// <summary>
        /// Closes the wait form if it is visible and disposes the manager. Nothing happens when no
        /// wait form was ever created.
        /// </summary>
        private void CloseSplash()
        {
            if (splash != null)
            {
                if (splash.IsSplashFormVisible)
                {
                    splash.CloseWaitForm();
                }
                splash.Dispose();
            }
        }

        /// <summary>
        /// Runs only for a positive request number. It starts AuditaNET.exe from the startup folder
        /// with the quoted user login, an empty password (the password goes through its
        /// environment), the "ANCP" mode and the number, then closes this form.
        /// </summary>
        private void ShowResultsByDownload(int num_doc)
        {
            if (num_doc > 0)
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = System.IO.Path.Combine(Application.StartupPath, "AuditaNET.exe");
                string sFormat = "{0} {1} {2} {3}";
                // With login user and request 42 the arguments read "user" "" ANCP 42. Only the
                // first two values go through QuoteArgument.
                string args = string.Format(sFormat, QuoteArgument(PROCNASA.GLOBAL.gUsuario.Login), QuoteArgument(""), "ANCP", num_doc);
                p.StartInfo.Arguments = args;
                // The working directory is this process's current directory, which need not be the
                // startup folder that holds the executable.
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                p.Start();
                // Reached from the finally block with SearchFinished or SearchFailed set, so
                // FormClosing lets this Close through.
                this.Close();
            }
        }
        /// <summary>
        /// Quotes one argument by the Windows command-line rules: backslashes are doubled only
        /// before a quote, and each embedded quote gets one more. For a\"b the result is "a\\\"b",
        /// for C:\dir\ it is "C:\dir\\", and null gives "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // The opening quote is written first, so every result, even for empty input, is
            // wrapped in quotes.
            StringBuilder sb = new StringBuilder("\"");
            int slashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\') { slashes++; continue; }
                // Backslashes are held back until the next character shows whether they precede a
                // quote. Before a quote, n of them become 2n+1; elsewhere they stay n.
                sb.Append('\\', c == '"' ? slashes * 2 + 1 : slashes);
                sb.Append(c);
                // The count resets after each ordinary character, so only a run of backslashes
                // right before a quote or at the end is doubled.
                slashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped.
            sb.Append('\\', slashes * 2).Append('"');
            return sb.ToString();
        }
        /// <summary>
        /// Builds one '*'-separated string for the report. Spaces become '_' and '/' becomes '-',
        /// so the result has no spaces. Counts 12, 7 and 5 end it as "*12*7*5". Times use 24-hour
        /// H:mm:ss, and short dates follow the current culture.
        /// </summary>
        private string StadisticsString(DateTime StartDate, DateTime EndDate, DateTime StartTime, DateTime EndTime, int FoundTotal, int FoundIssued, int FoundReceived)
        {
            try
            {
                // The Replace calls act on the whole joined string, so the space inside each time
                // field also becomes '_', giving the form yyyy-MM-dd_H:mm:ss.
                return string.Format("{0}*{1}*{2}*{3}*{4}*{5}*{6}",
                    StartDate.ToShortDateString(),
                    EndDate.ToShortDateString(),
                    StartTime.ToString("yyyy-MM-dd H:mm:ss"),
                    EndTime.ToString("yyyy-MM-dd H:mm:ss"),
                    FoundTotal.ToString(),
                    FoundIssued.ToString(),
                    FoundReceived.ToString()).Replace(" ", "_").Replace("/", "-").Trim();
            }
            catch (Exception ex)
            {
                // Any formatting exception is rethrown with the method name in front of its
                // message.
                throw new Exception(string.Format("StadisticsString: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Closing is refused while a search step is active. Only Quiet, SearchFinished and
        /// SearchFailed let the form close, and that includes Close calls made by this code.
        /// </summary>
        private void xANC210015_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool TerminoProceso = false;
            if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                TerminoProceso = true;

            if (!TerminoProceso)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Cancelling keeps the form and the hidden browser alive, so the chain of page
                // loads can still reach an end step.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Sends the login-failure notice only when an SMTP login is configured and differs from
        /// one fixed excluded address.
        /// </summary>
        private void SendMailLoginFail(string msg)
        {
            try
            {
                LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo Configuration = new CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo();
                LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration config = new CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();

                // GetConfig replaces the empty configuration object created above.
                Configuration = config.GetConfig();
                if (Configuration.SmtpLogin != "rallenia@gmail.com" && !string.IsNullOrEmpty(Configuration.SmtpLogin))
                {
                    char[] Separators = { ',', ';' };
                    List<string> CCList = new List<string>();
                    // The SMTP login is both the sender and the first recipient. It is followed by
                    // each administrator address split on ',' or ';'.
                    CCList.Add(Configuration.SmtpLogin);
                    if (!(Configuration.AdministratorEmail.Split(Separators).Length == 0))
                    {
                        foreach (string email in Configuration.AdministratorEmail.Split(Separators))
                        {
                            CCList.Add(email);
                        }
                    }

                    // The subject is a fixed prefix followed by the configured project name. The
                    // body is msg, the error from the last sign-in window.
                    PROCNASA.BusinessLayer.CLS_Email.SendEmailMessage(
                        Configuration.SmtpServer,
                        Configuration.SmtpPort,
                        Configuration.SmtpLogin,
                        Configuration.SmtpPass,
                        Configuration.SmtpLogin,
                        String.Format("AuditaNet - {0}", PROCNASA.GLOBAL.CONFIG.ProjectName),
                        CCList, "Proceso Automático", msg, false, true, null, Configuration.SmtpSSL);
                }
            }
            catch (Exception ex)
            {
                // An exception here replaces the login-failure exception in Load, whose catch
                // closes the form either way.
                throw new Exception(string.Format("SendMailLoginFail: {0}", ex.Message));
            }
        }
        #endregion

        #region Diseñador
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraBars.BarButtonItem StartBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPage GeneralRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ProcessPageGroup;
        private DevExpress.XtraEditors.PanelControl ProgressPanelControl;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private DevExpress.XtraEditors.PanelControl panelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit ComplementsComboBoxEdit;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.DateEdit FinalDateEdit;
        private DevExpress.XtraEditors.DateEdit InitialDateEdit;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit ReceivedCheckEdit;
        private DevExpress.XtraEditors.CheckEdit InvoicesCheckEdit;
        private DevExpress.XtraEditors.LabelControl CompanyLabelControl;
        private System.Windows.Forms.Timer ResultTimer;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckEdit CancelledCheckEdit;
        private DevExpress.XtraBars.Navigation.NavigationPane ParamsNavigationPane;
        private DevExpress.XtraBars.Navigation.NavigationPage BasicNavigationPage;

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release the
        /// rest.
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
        /// Designer layout: the parameters (type checks, complement, dates) sit on top, the
        /// progress panel fills the rest, and Start is the only item in the Proceso group of the
        /// General ribbon page. It also wires the Start click, Load and FormClosing handlers used
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC240010));
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem8 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
            this.ParamsNavigationPane = new DevExpress.XtraBars.Navigation.NavigationPane();
            this.BasicNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.CancelledCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.ComplementsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ReceivedCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.InvoicesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.FinalDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.InitialDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.panelControl6 = new DevExpress.XtraEditors.PanelControl();
            this.CompanyLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.GeneralRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ProcessPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.StartBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.ProgressPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.ResultTimer = new System.Windows.Forms.Timer();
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
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CancelledCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).BeginInit();
            this.panelControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.StartBarButtonItem
            });
            this.RibbonControl.MaxItemId = 10;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
                this.GeneralRibbonPage});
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
            this.ClientPanel.Size = new System.Drawing.Size(790, 438);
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
            this.panelControl1.Size = new System.Drawing.Size(790, 214);
            this.panelControl1.TabIndex = 0;
            // 
            // panelControl7
            // 
            this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl7.Controls.Add(this.ParamsNavigationPane);
            this.panelControl7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl7.Location = new System.Drawing.Point(0, 24);
            this.panelControl7.Name = "panelControl7";
            this.panelControl7.Size = new System.Drawing.Size(790, 190);
            this.panelControl7.TabIndex = 1;
            // 
            // ParamsNavigationPane
            // 
            this.ParamsNavigationPane.Controls.Add(this.BasicNavigationPage);
            this.ParamsNavigationPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParamsNavigationPane.Location = new System.Drawing.Point(0, 0);
            this.ParamsNavigationPane.Name = "ParamsNavigationPane";
            this.ParamsNavigationPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
                    this.BasicNavigationPage});
            this.ParamsNavigationPane.RegularSize = new System.Drawing.Size(790, 190);
            this.ParamsNavigationPane.SelectedPage = this.BasicNavigationPage;
            this.ParamsNavigationPane.Size = new System.Drawing.Size(790, 190);
            this.ParamsNavigationPane.TabIndex = 2;
            this.ParamsNavigationPane.Text = "navigationPane1";
            // 
            // BasicNavigationPage
            // 
            this.BasicNavigationPage.Caption = "Básico";
            this.BasicNavigationPage.Controls.Add(this.groupControl1);
            this.BasicNavigationPage.Controls.Add(this.groupControl2);
            this.BasicNavigationPage.Name = "BasicNavigationPage";
            this.BasicNavigationPage.Size = new System.Drawing.Size(726, 130);
            toolTipTitleItem1.Text = "Básico";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Parámetros para la búsqueda de comprobantes.";
            toolTipTitleItem2.LeftIndent = 6;
            toolTipTitleItem2.Text = "RalleNia";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);
            this.BasicNavigationPage.SuperTip = superToolTip1;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.CancelledCheckEdit);
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.ComplementsComboBoxEdit);
            this.groupControl1.Controls.Add(this.ReceivedCheckEdit);
            this.groupControl1.Controls.Add(this.InvoicesCheckEdit);
            this.groupControl1.Location = new System.Drawing.Point(3, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(328, 103);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Tipo de Comprobante";
            // 
            // CancelledCheckEdit
            // 
            this.CancelledCheckEdit.EditValue = true;
            this.CancelledCheckEdit.Location = new System.Drawing.Point(208, 25);
            this.CancelledCheckEdit.MenuManager = this.RibbonControl;
            this.CancelledCheckEdit.Name = "CancelledCheckEdit";
            this.CancelledCheckEdit.Properties.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.CancelledCheckEdit.Properties.Appearance.Options.UseForeColor = true;
            this.CancelledCheckEdit.Properties.Caption = "Buscar cancelados";
            this.CancelledCheckEdit.Properties.ReadOnly = true;
            this.CancelledCheckEdit.Size = new System.Drawing.Size(115, 19);
            toolTipTitleItem3.Text = "Buscar cancelados";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Seleccione esta opción para buscar solamente los comprobantes cancelados.";
            toolTipTitleItem4.LeftIndent = 6;
            toolTipTitleItem4.Text = "RalleNia";
            superToolTip2.Items.Add(toolTipTitleItem3);
            superToolTip2.Items.Add(toolTipItem2);
            superToolTip2.Items.Add(toolTipSeparatorItem2);
            superToolTip2.Items.Add(toolTipTitleItem4);
            this.CancelledCheckEdit.SuperTip = superToolTip2;
            this.CancelledCheckEdit.TabIndex = 2;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(7, 53);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(69, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Complemento:";
            // 
            // ComplementsComboBoxEdit
            // 
            this.ComplementsComboBoxEdit.Location = new System.Drawing.Point(7, 72);
            this.ComplementsComboBoxEdit.MenuManager = this.RibbonControl;
            this.ComplementsComboBoxEdit.Name = "ComplementsComboBoxEdit";
            this.ComplementsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ComplementsComboBoxEdit.Size = new System.Drawing.Size(317, 20);
            toolTipTitleItem5.Text = "Complemento";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Especifique en caso de que requiera buscar comprobantes con algún complemento en " +
                "específico.";
            toolTipTitleItem6.LeftIndent = 6;
            toolTipTitleItem6.Text = "RalleNia";
            superToolTip3.Items.Add(toolTipTitleItem5);
            superToolTip3.Items.Add(toolTipItem3);
            superToolTip3.Items.Add(toolTipSeparatorItem3);
            superToolTip3.Items.Add(toolTipTitleItem6);
            this.ComplementsComboBoxEdit.SuperTip = superToolTip3;
            this.ComplementsComboBoxEdit.TabIndex = 2;
            // 
            // ReceivedCheckEdit
            // 
            this.ReceivedCheckEdit.Location = new System.Drawing.Point(86, 25);
            this.ReceivedCheckEdit.MenuManager = this.RibbonControl;
            this.ReceivedCheckEdit.Name = "ReceivedCheckEdit";
            this.ReceivedCheckEdit.Properties.Caption = "Recibidos";
            this.ReceivedCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem7.Text = "Recibidos";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Seleccione esta opción para buscar comprobantes recibidos.";
            toolTipTitleItem8.LeftIndent = 6;
            toolTipTitleItem8.Text = "RalleNia";
            superToolTip4.Items.Add(toolTipTitleItem7);
            superToolTip4.Items.Add(toolTipItem4);
            superToolTip4.Items.Add(toolTipSeparatorItem4);
            superToolTip4.Items.Add(toolTipTitleItem8);
            this.ReceivedCheckEdit.SuperTip = superToolTip4;
            this.ReceivedCheckEdit.TabIndex = 1;
            // 
            // InvoicesCheckEdit
            // 
            this.InvoicesCheckEdit.Location = new System.Drawing.Point(5, 25);
            this.InvoicesCheckEdit.MenuManager = this.RibbonControl;
            this.InvoicesCheckEdit.Name = "InvoicesCheckEdit";
            this.InvoicesCheckEdit.Properties.Caption = "Emitidos";
            this.InvoicesCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem9.Text = "Emitidos";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Seleccione esta opción para buscar comprobantes emitidos.";
            toolTipTitleItem10.LeftIndent = 6;
            toolTipTitleItem10.Text = "RalleNia";
            superToolTip5.Items.Add(toolTipTitleItem9);
            superToolTip5.Items.Add(toolTipItem5);
            superToolTip5.Items.Add(toolTipSeparatorItem5);
            superToolTip5.Items.Add(toolTipTitleItem10);
            this.InvoicesCheckEdit.SuperTip = superToolTip5;
            this.InvoicesCheckEdit.TabIndex = 0;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.labelControl2);
            this.groupControl2.Controls.Add(this.labelControl1);
            this.groupControl2.Controls.Add(this.FinalDateEdit);
            this.groupControl2.Controls.Add(this.InitialDateEdit);
            this.groupControl2.Location = new System.Drawing.Point(337, 3);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(328, 103);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Período";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 53);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(54, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Fecha Final";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(5, 27);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(59, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Fecha Inicial";
            // 
            // FinalDateEdit
            // 
            this.FinalDateEdit.EditValue = null;
            this.FinalDateEdit.Location = new System.Drawing.Point(70, 51);
            this.FinalDateEdit.MenuManager = this.RibbonControl;
            this.FinalDateEdit.Name = "FinalDateEdit";
            this.FinalDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FinalDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.FinalDateEdit.Size = new System.Drawing.Size(177, 20);
            toolTipTitleItem11.Text = "Fecha Final";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Establezca la fecha final a buscar.";
            toolTipTitleItem12.LeftIndent = 6;
            toolTipTitleItem12.Text = "RalleNia";
            superToolTip6.Items.Add(toolTipTitleItem11);
            superToolTip6.Items.Add(toolTipItem6);
            superToolTip6.Items.Add(toolTipSeparatorItem6);
            superToolTip6.Items.Add(toolTipTitleItem12);
            this.FinalDateEdit.SuperTip = superToolTip6;
            this.FinalDateEdit.TabIndex = 1;
            // 
            // InitialDateEdit
            // 
            this.InitialDateEdit.EditValue = null;
            this.InitialDateEdit.Location = new System.Drawing.Point(70, 25);
            this.InitialDateEdit.MenuManager = this.RibbonControl;
            this.InitialDateEdit.Name = "InitialDateEdit";
            this.InitialDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.InitialDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.InitialDateEdit.Size = new System.Drawing.Size(177, 20);
            toolTipTitleItem13.Text = "Fecha Inicial";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Establezca la fecha inicial a buscar.";
            toolTipTitleItem14.LeftIndent = 6;
            toolTipTitleItem14.Text = "RalleNia";
            superToolTip7.Items.Add(toolTipTitleItem13);
            superToolTip7.Items.Add(toolTipItem7);
            superToolTip7.Items.Add(toolTipSeparatorItem7);
            superToolTip7.Items.Add(toolTipTitleItem14);
            this.InitialDateEdit.SuperTip = superToolTip7;
            this.InitialDateEdit.TabIndex = 0;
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
            toolTipTitleItem15.Text = "Iniciar";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Pulse para iniciar la búsqueda y cambio de estatus de los comprobantes cancelados.";
            toolTipTitleItem16.LeftIndent = 6;
            toolTipTitleItem16.Text = "RalleNia";
            superToolTip8.Items.Add(toolTipTitleItem15);
            superToolTip8.Items.Add(toolTipItem8);
            superToolTip8.Items.Add(toolTipSeparatorItem8);
            superToolTip8.Items.Add(toolTipTitleItem16);
            this.StartBarButtonItem.SuperTip = superToolTip8;
            this.StartBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StartBarButtonItem_ItemClick);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControl3.Location = new System.Drawing.Point(778, 214);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(12, 224);
            this.panelControl3.TabIndex = 2;
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl4.Location = new System.Drawing.Point(0, 214);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(10, 224);
            this.panelControl4.TabIndex = 3;
            // 
            // ProgressPanelControl
            // 
            this.ProgressPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ProgressPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressPanelControl.Location = new System.Drawing.Point(10, 214);
            this.ProgressPanelControl.Name = "ProgressPanelControl";
            this.ProgressPanelControl.Size = new System.Drawing.Size(768, 224);
            this.ProgressPanelControl.TabIndex = 4;
            // 
            // ResultTimer
            // 
            this.ResultTimer.Interval = 5000;
            // 
            // xANC240010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 599);
            this.Name = "xANC240010";
            this.Text = "Verificar Comprobantes Cancelados SAT";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xANC210015_FormClosing);
            this.Load += new System.EventHandler(this.xANC210015_Load);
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
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CancelledCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).EndInit();
            this.panelControl6.ResumeLayout(false);
            this.panelControl6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
