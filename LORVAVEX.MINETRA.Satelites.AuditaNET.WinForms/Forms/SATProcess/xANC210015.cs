/*
 * Collects the search parameters, signs in to the SAT portal and then runs a CFDI search with a
 * hidden WebBrowser whose page loads drive the search. All state is shared through static members
 * of CLS_SATProcess: CurrentStep and CurrentLink steer the browser, CurrentSettings holds the
 * process row, and GeneralConfig holds the general options. Start inserts the process row, queues
 * the chosen types and navigates. Each completed page is dispatched on CurrentStep until the
 * search ends. ShowResults then starts ResultTimer, which polls download and import, reloads the
 * portal meanwhile, and closes the form when all stages are done. Retry mode skips sign-in and
 * search and only relaunches the imports of a saved process.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// Shows search, sign-in and progress for one process row at a time. The caller sets IsAuto or
    /// RetryProcess, and CLS_SATProcess.CurrentSettings for those modes, before the form loads.
    /// </summary>
    public class xANC210015 : MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Set by the Stop button and read when the search finishes, so that the process row
        /// records the user stop as its comment.
        /// </summary>
        private bool IsCancelledByUser;

        /// <summary>
        /// When true, Load signs in through the small login form and, after copying CurrentSettings
        /// into the controls, presses Start by code.
        /// </summary>
        public bool IsAuto { get; set; }
        /// <summary>
        /// When true, Load keeps the existing tables and skips sign-in. It reloads the parameters
        /// of CurrentSettings into locked controls and shows only the Retry button.
        /// </summary>
        public bool RetryProcess { get; set; }
        /// <summary>
        /// Created in Load and not added to any control of the form. Its DocumentCompleted handler
        /// advances the search one step per page.
        /// </summary>
        public WebBrowser SatBrowserHide;
        //Procesamiento
        public ctrlProgress SATProgress;

        /// <summary>
        /// Designer container that owns ResultTimer; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private BarButtonItem StartBarButtonItem;
        private RibbonPage GeneralRibbonPage;
        private RibbonPageGroup ProcessPageGroup;
        private DevExpress.XtraEditors.PanelControl ProgressPanelControl;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private DevExpress.XtraEditors.PanelControl panelControl6;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        /// <summary>
        /// Filled by VerifyComplementsTable on Load. Start reads it back through GetValueFromCombo,
        /// where "-1" stops the start and "0" becomes an empty complement.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit ComplementsComboBoxEdit;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.DateEdit FinalDateEdit;
        private DevExpress.XtraEditors.DateEdit InitialDateEdit;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit ReceivedCheckEdit;
        private DevExpress.XtraEditors.CheckEdit InvoicesCheckEdit;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        /// <summary>
        /// Copied into GeneralConfig.TryMonth on Start.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit TryMounthCheckEdit;
        /// <summary>
        /// Its decimal value is cast to int into GeneralConfig.IntervalDays on Start.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit DaysSpinEdit;
        private DevExpress.XtraEditors.CheckEdit ProEmpCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ProSupCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ProductsCheckEdit;
        private DevExpress.XtraEditors.CheckEdit EmployeesCheckEdit;
        private DevExpress.XtraEditors.CheckEdit SuppliersCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ClientsCheckEdit;
        private DevExpress.XtraEditors.LabelControl CompanyLabelControl;
        /// <summary>
        /// Ticks every 5000 ms once ShowResults or Retry starts it, and stops itself only when
        /// every stage reports done.
        /// </summary>
        private System.Windows.Forms.Timer ResultTimer;
        /// <summary>
        /// Division count for received vouchers, chosen from the fixed list, copied to
        /// GeneralConfig.PartDay2 on Start.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit PartDayReComboBoxEdit;
        /// <summary>
        /// Division count for issued vouchers, copied to GeneralConfig.PartDay1 on Start.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit PartDayInComboBoxEdit;
        /// <summary>
        /// Copied into CurrentSettings.Overwrite on Start.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit OverwriteCheckEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private BarButtonItem StopBarButtonItem;
        /// <summary>
        /// When unchecked, the finished process deletes its per-process XML folders, but only once
        /// the process can no longer be retried.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit KeepFilescheckEdit;
        /// <summary>
        /// Hidden by the designer and made visible only in retry mode.
        /// </summary>
        private BarButtonItem RetryBarButtonItem;
        /// <summary>
        /// Holds all three parameter pages. It is disabled once a run or a retry begins, so the
        /// parameters cannot change under a running process.
        /// </summary>
        private DevExpress.XtraBars.Navigation.NavigationPane ParamsNavigationPane;
        private DevExpress.XtraBars.Navigation.NavigationPage BasicNavigationPage;
        private DevExpress.XtraBars.Navigation.NavigationPage XtrasNavigationPage;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private DevExpress.XtraBars.Navigation.NavigationPage AdvancedNavigationPage;
        private DevExpress.XtraEditors.GroupControl groupControl7;
        private DevExpress.XtraEditors.GroupControl groupControl6;
        /// <summary>
        /// Hidden until a voucher status other than the first item is chosen.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl CancellationStatusLabelControl;
        /// <summary>
        /// Its list depends on the chosen voucher status and is refilled each time that status
        /// changes.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit CancellationStatusComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        /// <summary>
        /// Filled by VerifyCFDIStatusTable. Its first item leaves the cancellation filter hidden,
        /// and any later item loads the cancellation list.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit VoucherStatusComboBoxEdit;

        /// <summary>
        /// InitializeComponent builds the controls and wires Load, FormClosing, the timer tick, the
        /// three ribbon buttons and the voucher status change.
        /// </summary>
        public xANC210015()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the form in this order: tables, company and configuration checks, defaults,
        /// combo lists, sign-in, hidden browser, then the automatic or retry parameters. Any
        /// exception in these steps closes the form without a message.
        /// </summary>
        private void xANC210015_Load(object sender, EventArgs e)
        {
            try
            {
                #region Inicializar Base de datos
                // Data-access object used only to create the tables for a new run.
                CLS_SATProcess_BAL InitalizeDataBase = new CLS_SATProcess_BAL();
                // A retry reuses the tables of the interrupted process, so they are created only
                // for a new run.
                if (!RetryProcess)
                {
                    InitalizeDataBase.CreateTablesSATProcess();
                }
            
                #endregion Inicializar Base de datos

                // The caption shows the form Name set by InitializeComponent.
                FormNameBarStaticItem.Caption = Name;

                //El paso actual se establece a ninguno ya que aun no iniciar nada
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;

                // Read only for the null check and for the company label below.
                CLS_CompaniaInfo CompanyInfo= (new CLS_CompaniaBAL()).GetCompaniaInfo();
                // With no company data there is no RFC to show, so the form closes before anything
                // else is set up.
                if (CompanyInfo == null)
                {
                    MessageBox.Show("Falta configurar datos de la Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // The return after Close keeps the rest of Load from running on a form that is
                    // closing.
                    Close();
                    return;
                }

                //Cargar las configuraciones por default
                CLS_GeneralConfig_BAL GeneralConfig_BAL = new CLS_GeneralConfig_BAL();
                // Stored in the shared GeneralConfig. Start later writes the advanced options into
                // this object, and ResultTimer reads the XML folder paths from it.
                CLS_SATProcess.GeneralConfig = GeneralConfig_BAL.GetGeneralConfigInfo();

                //Verificar si la configuración ya se guardo
                bool IsSaved = true;
                // A null configuration would make the next check throw a NullReferenceException,
                // which the outer catch turns into a silent Close.
                if (CLS_SATProcess.GeneralConfig == null)
                {
                    IsSaved = false;
                }

                // An Id of zero or less means the general configuration row has not been saved
                // yet.
                if (CLS_SATProcess.GeneralConfig.Id <= 0)
                {
                    IsSaved = false;
                }

                // Without the SAT password the portal sign-in cannot be filled in, so the run is
                // refused here as well.
                if (string.IsNullOrEmpty(CLS_SATProcess.GeneralConfig.ContrasenaSAT))
                {
                    IsSaved = false;
                }
                //si las configuraciones no estan guardadas no podras iniciar el proceso, debes de guardarlas
                if (!IsSaved)
                {
                    // Any of the three failed checks ends up here with the same message.
                    MessageBox.Show("Falta guardar la configuración general", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Close();
                    return;
                }
                //Mostrar la información de la empresa actual
                CompanyLabelControl.Text = string.Format(CompanyLabelControl.Text, CompanyInfo.Rfc, CompanyInfo.RazonSocial);

                //Desplegar las configuraciones generales por default
                ClientsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportClient;
                // These defaults come from the general configuration. In retry mode the import
                // flags are overwritten below with the values saved on the process.
                SuppliersCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportSupplier;
                EmployeesCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportTrabajador;
                ProductsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportProduct;
                ProSupCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportSupplierProduct;
                ProEmpCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportTrabajadorProduct;
                // The integer IntervalDays is shown in the spin editor as a decimal, and Start
                // casts it back to int.
                DaysSpinEdit.Value = CLS_SATProcess.GeneralConfig.IntervalDays;
                TryMounthCheckEdit.Checked = CLS_SATProcess.GeneralConfig.TryMonth;
                // The saved division counts are shown as text, which Start reads back with
                // Convert.ToInt32.
                PartDayInComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay1.ToString();
                PartDayReComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay2.ToString();

                // Both dates start on today, so a run with no changes covers one whole day.
                InitialDateEdit.EditValue = DateTime.Today;
                // Start extends the final date to 23:59:59, so the default Today-to-Today range
                // covers the whole current day.
                FinalDateEdit.EditValue = DateTime.Today;

                // Loads the complement list that Start and GetTextFromCombo work with.
                CLS_SATProcess.VerifyComplementsTable(ComplementsComboBoxEdit);
                // Loads the voucher status list. Its SelectedIndexChanged handler decides whether
                // the cancellation controls appear.
                CLS_SATProcess.VerifyCFDIStatusTable(VoucherStatusComboBoxEdit);

                // Index 0 is the first complement entry and is kept unless the automatic or retry
                // settings choose another.
                ComplementsComboBoxEdit.SelectedIndex = 0;
                // Index 0 is the one voucher status for which SelectedIndexChanged keeps the
                // cancellation controls hidden.
                VoucherStatusComboBoxEdit.SelectedIndex = 0;

                #region INICIAR SESION
                // A retry does not sign in again; it only relaunches the import of the saved
                // process.
                if (!RetryProcess)
                {
                    // The automatic path uses the login form that fills in and submits the access
                    // page by itself. The interactive path opens xANC490010 for the user.
                    if (IsAuto)
                    {
                        // Automatic sign-in is tried up to three times; the third failure throws,
                        // and the catch block below closes the form.
                        int AttemptLogin = 0;
                        // Stays true until one attempt passes all the checks below.
                        bool IsLoginAttempt = true;
                        while (IsLoginAttempt)
                        {     
                            // Numbers the attempts 1, 2 and 3. The login form shows the number and
                            // includes it in its timeout message.
                            AttemptLogin++;
                            //Iniciar sesion en el SAT
                            bool IsSuccessful = true;
                            //Cargar y Autentificarse en pagina web de SAT
                            //Mostrar ventana de login cat
                            xANC100013 SATLogin = new xANC100013();
                            // The login window is shrunk to 5x5 so the automatic sign-in runs in a
                            // window the user practically cannot see.
                            SATLogin.Size = new Size(5, 5);
                            // Must be set before ShowDialog, because the login form shows it in
                            // its Load handler.
                            SATLogin.AttemptLogin = AttemptLogin;
                            // Blocks until the login form closes. The shown login forms close when
                            // the portal's query page appears or as soon as any step of the
                            // sign-in fails.
                            SATLogin.ShowDialog();
                            //En dado caso de que el login haya salido mal
                            if (!string.IsNullOrEmpty(SATLogin.ErrorMessage))
                            {
                                // Any reason left in ErrorMessage, including a captcha or a
                                // timeout, counts as a failed attempt.
                                IsSuccessful = false;
                            }
                            else
                            {
                                if (SATLogin.WebBrowserSAT == null)
                                {
                                    // Without a browser there is no session to check, so the
                                    // attempt fails.
                                    IsSuccessful = false;
                                }
                                else
                                {
                                    // Sign-in counts as successful only when the browser ends up
                                    // on the portal home and that page contains the search panel
                                    // element.
                                    if (SATLogin.WebBrowserSAT.Url.ToString() != CLS_SATProcess.PortalAddress)
                                    {
                                        // Exact, case-sensitive string comparison of
                                        // Url.ToString() with PortalAddress, so any difference in
                                        // the printed address counts as a failure.
                                        IsSuccessful = false;
                                    }
                                    else
                                    {
                                        // Only a loaded document lacking the search panel marks
                                        // the attempt as failed; a null Document leaves it counted
                                        // as successful.
                                        if (SATLogin.WebBrowserSAT != null)
                                        {
                                            if (SATLogin.WebBrowserSAT.Document != null)
                                            {
                                                // Same element id that the login form waits for
                                                // before it closes with a browser.
                                                if (SATLogin.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_UpnlBusqueda") == null)
                                                {
                                                    IsSuccessful = false;
                                                }
                                            }
                                        }
                                    }
                                }

                             
                            }
                            // Example: attempts 1 and 2 fail and loop back with IsLoginAttempt
                            // still true, so a new login form is created each time. Attempt 3
                            // fails and throws.
                            if (IsSuccessful == false)
                            {
                                if (AttemptLogin == 3)
                                {
                                    // Caught by the catch at the end of Load, which closes this
                                    // form.
                                    throw new Exception("No se pudo iniciar sesión en SAT");
                                }

                            }

                            if (IsSuccessful)
                            {
                                // Ends the loop on the first successful attempt, whatever its
                                // number.
                                IsLoginAttempt = false;
                            }
                        }

                    }
                    else
                    {
                        // Interactive sign-in; this form's code waits on ShowDialog until the
                        // dialog closes.
                        xANC490010 xanc490010 = new xANC490010();
                        // The session this dialog reports is checked below through the static
                        // WebSAT.
                        xanc490010.ShowDialog();

                        // WebSAT is read from the class rather than from the dialog instance; null
                        // means the user did not sign in, so the form closes.
                        if (xANC490010.WebSAT == null)
                        {
                            // Triggered only when the dialog left no signed-in browser.
                            Close();
                        }
                    }
                }

                #endregion

                //Navegador oculto invocando a hilos atraves de este navegador
                Control.CheckForIllegalCrossThreadCalls = false;
                // Created after sign-in and before the automatic Start, because Start navigates
                // this browser straight away.
                SatBrowserHide = new WebBrowser();
                // Keeps script error dialogs of the portal pages from stopping the unattended
                // search.
                SatBrowserHide.ScriptErrorsSuppressed = true;
                // Every page this browser completes goes through the step handler, including the
                // keep-alive reloads of ResultTimer.
                SatBrowserHide.DocumentCompleted += SATWebBrowser_DocumentCompleted2;

                // Si es automatico, inicia el proceso de manera automatica.
                if (IsAuto == true)
                {
                    //Obten los valores a usar
                    InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                    // In automatic mode the caller's CurrentSettings must already exist; a null
                    // here throws, and the catch closes the form.
                    ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
                    // These dates are written into the editors and read back by Start. Start then
                    // extends the final date to 23:59:59 again.
                    InitialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                    FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                    // Copied so the Start that follows rebuilds the same options from the
                    // controls.
                    OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
                    KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;
                    if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Complement))
                    {
                        // Turns the stored complement code back into the combo's display text,
                        // which Start converts to a code again.
                        ComplementsComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromCombo(ComplementsComboBoxEdit, CLS_SATProcess.CurrentSettings.Complement);
                    }

                    if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CFDIStatus))
                    {
                        // Selecting the status raises SelectedIndexChanged, which may load and
                        // show the cancellation list before the steps below run.
                        VoucherStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCFDIStatus(VoucherStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CFDIStatus);
                    }

                    // Reads the code back from the shown text. That code, not the saved one,
                    // decides whether the cancellation list is loaded.
                    string Value = CLS_SATProcess.GetValueFromComboCFDIStatus(VoucherStatusComboBoxEdit, VoucherStatusComboBoxEdit.Text);
                    // "-1" means no voucher status; only a real status loads the cancellation
                    // list, which depends on it.
                    if (Value != "-1")
                    {
                        // Loads the cancellation entries that belong to the chosen voucher status.
                        CLS_SATProcess.VerifyCancellationStatusTable(CancellationStatusComboBoxEdit, Value);
                        // Selects the first cancellation entry before the saved one is applied.
                        CancellationStatusComboBoxEdit.SelectedIndex = 0;
                        if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CancellationStatus))
                        {
                            // Only a saved non-empty cancellation status replaces the first entry.
                            CancellationStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCancellationStatus(CancellationStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CancellationStatus);
                        }
                    }

                    // Raises ItemClick, so StartBarButtonItem_ItemClick builds fresh
                    // CurrentSettings from the controls filled in above. That is why every control
                    // is set before this call.
                    StartBarButtonItem.PerformClick();
                }

                // In retry mode only the import is restarted: start and stop are hidden, the
                // parameters are locked, and progress is rebuilt from the saved process.
                if (this.RetryProcess)
                {
                    // Start and Stop are of no use here, because no search runs in retry mode.
                    StartBarButtonItem.Visibility = BarItemVisibility.Never;
                    StopBarButtonItem.Visibility = BarItemVisibility.Never;
                    
                    // The only action left to the user in retry mode.
                    RetryBarButtonItem.Visibility = BarItemVisibility.Always;

                    //Obten los valores a usar
                    InitialDateEdit.EditValue = CLS_SATProcess.CurrentSettings.InitialDate;
                    // The dates come straight from the saved process, whose final date already
                    // carries the 23:59:59 end.
                    FinalDateEdit.EditValue = CLS_SATProcess.CurrentSettings.FinalDate;
                    // These flags decide which import types Retry relaunches and which progress
                    // bars are drawn below.
                    InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                    ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;

                    if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Complement))
                    {
                        ComplementsComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromCombo(ComplementsComboBoxEdit, CLS_SATProcess.CurrentSettings.Complement);
                    }

                    if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CFDIStatus))
                    {
                        VoucherStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCFDIStatus(VoucherStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CFDIStatus);
                    }

                    // Same code lookup as in automatic mode; "-1" means no voucher status was
                    // restored.
                    string Value = CLS_SATProcess.GetValueFromComboCFDIStatus(VoucherStatusComboBoxEdit, VoucherStatusComboBoxEdit.Text);
                    if (Value != "-1")
                    {
                        // Loads the cancellation list for the restored status.
                        CLS_SATProcess.VerifyCancellationStatusTable(CancellationStatusComboBoxEdit, Value);
                        // First entry first, then the saved one if there is one.
                        CancellationStatusComboBoxEdit.SelectedIndex = 0;
                        if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CancellationStatus))
                        {
                            // Maps the stored cancellation code back to its text in the list.
                            CancellationStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCancellationStatus(CancellationStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CancellationStatus);
                        }
                    }

                    // Shown for reference only, since the parameter pane is disabled in this mode.
                    OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
                    KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;

                    // Overrides the general-configuration defaults set earlier with the flags
                    // saved on the process.
                    ClientsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportClients;
                    SuppliersCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuppliers;
                    EmployeesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployes;
                    ProductsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportProducts;
                    ProSupCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuplierProduct;
                    ProEmpCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployesProduct;

                    // Locks all three parameter pages for the whole retry.
                    ParamsNavigationPane.Enabled = false;
                    
                    // Moves the step off Quiet, so FormClosing refuses to close until the retry
                    // finishes and the timer sets it back to Quiet.
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.None;

                    #region Inicializar objetos de control y mostrarlo en el panel
                    //Completar restantes
                    SATProgress = new ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
                    // Docked at the top of the otherwise empty progress panel.
                    SATProgress.Dock = DockStyle.Top;
                    // Retry clears this panel before adding its own control, so a single progress
                    // control is shown.
                    ProgressPanelControl.Controls.Add(SATProgress);
                    // No search runs in retry mode, so the wait panel is hidden.
                    SATProgress.HideWaitPanel();

                    // Draws the saved progress of issued vouchers across the process dates.
                    if (CLS_SATProcess.CurrentSettings.SaveInvoice == true)
                    {
                        //Actualizar la barra de progreso
                        SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, (int)CLS_SATProcess.CFDIType.Invoice);
                    }

                    // Same for received vouchers, only when they were part of the process.
                    if (CLS_SATProcess.CurrentSettings.SaveReceived == true)
                    {
                        //Actualizar la barra de progreso
                        SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, (int)CLS_SATProcess.CFDIType.Received);
                    }
                    #endregion Inicializar objetos de control y mostrarlo en el panel
                }
            }
            catch (Exception)
            {
                // Any failure while loading closes the form without a message.
                Close();
            }
        }
        /// <summary>
        /// Starts a new process. It validates the parameters, inserts the process row, prepares
        /// columns and progress, queues the chosen CFDI types, and then navigates the hidden
        /// browser to the portal, which begins the step machine.
        /// </summary>
        private void StartBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
             // A fresh settings object replaces the previous one on every start, so nothing from
             // an earlier run carries over, not even when validation below returns early.
             CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
            //Obtener las configuraciones para esta búsqueda
            CLS_SATProcess.CurrentSettings.SaveInvoice = InvoicesCheckEdit.Checked;
            // Each flag later queues its type with AddCFDIType.
            CLS_SATProcess.CurrentSettings.SaveReceived = ReceivedCheckEdit.Checked;
            // The initial date is stored as the editor gives it, with no change to its time.
            CLS_SATProcess.CurrentSettings.InitialDate = InitialDateEdit.DateTime;
            // Widens the final date to the last second of that day, so the range covers the whole
            // day. Example: a final date of 2024-03-10 00:00:00 becomes 2024-03-10 23:59:59 (one
            // day added, one second taken away).
            CLS_SATProcess.CurrentSettings.FinalDate = FinalDateEdit.DateTime.AddDays(1.00).AddSeconds(-1);
            // Start and end are both set to now. The real end time is written to the database by
            // ResultTimer when every stage is done.
            CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
            // Placeholder end time until SetEndTimeToProcces writes the real one.
            CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
            // An empty comment lets ResultTimer add the over-500 note later; a stop or an error
            // fills it first.
            CLS_SATProcess.CurrentSettings.Comments = string.Empty;
            // Filled later from the voucher status combo, after validation.
            CLS_SATProcess.CurrentSettings.CFDIStatus = string.Empty;
            CLS_SATProcess.CurrentSettings.CancellationStatus = string.Empty;
            // Records the initials of the user signed in to the application.
            CLS_SATProcess.CurrentSettings.ProcessUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales;
            // The options below are taken from the Extras page as shown at this moment.
            CLS_SATProcess.CurrentSettings.Overwrite = OverwriteCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.KeepFiles = KeepFilescheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportClients = ClientsCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportSuppliers = SuppliersCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportEmployes = EmployeesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportProducts = ProductsCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportSuplierProduct = ProSupCheckEdit.Checked;
            // Last of the automatic import flags copied from the Extras page.
            CLS_SATProcess.CurrentSettings.ImportEmployesProduct = ProEmpCheckEdit.Checked;

            // The advanced options are written into the shared GeneralConfig for this run only;
            // nothing on this form saves them back to the database.
            CLS_SATProcess.GeneralConfig.IntervalDays = (int)DaysSpinEdit.Value;
            // Applies to received vouchers, as the group caption of this option shows.
            CLS_SATProcess.GeneralConfig.TryMonth = TryMounthCheckEdit.Checked;
            // PartDay texts come from fixed lists (1 to 96) with a disabled text editor, so
            // Convert.ToInt32 receives one of those digits or the "1" null text.
            CLS_SATProcess.GeneralConfig.PartDay1 = Convert.ToInt32(PartDayInComboBoxEdit.Text);
            // Convert.ToInt32 with the "1" null text gives 1 division when nothing is selected.
            CLS_SATProcess.GeneralConfig.PartDay2 = Convert.ToInt32(PartDayReComboBoxEdit.Text);

            // Both retry counters start at 1 on every new start; the retry path reuses these
            // settings from CurrentSettings instead of rebuilding them.
            CLS_SATProcess.CurrentSettings.RetryImport = 1;
            // Same starting value for the received-side counter.
            CLS_SATProcess.CurrentSettings.RetryImportReceived = 1;

            // Validation runs after CurrentSettings has been filled in, so an early return leaves
            // a half-checked settings object in place until the next start.
            if (!InvoicesCheckEdit.Checked && !ReceivedCheckEdit.Checked)
            {
                // At least one type must be chosen, or the search would have nothing to queue.
                MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Compares the editor dates before the end-of-day widening, so equal dates are
            // accepted and search one full day.
            if (InitialDateEdit.DateTime > FinalDateEdit.DateTime)
            {
                MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Looks the complement code up from the text shown in the combo.
            CLS_SATProcess.CurrentSettings.Complement = CLS_SATProcess.GetValueFromCombo(ComplementsComboBoxEdit, ComplementsComboBoxEdit.Text);
            // "-1" means no complement was chosen; "0" stands for NO APLICA and is turned into an
            // empty string below, which means no complement filter.
            if (CLS_SATProcess.CurrentSettings.Complement == "-1")
            {
                // Stops the start while no complement entry is chosen.
                MessageBox.Show("Seleccione el complemento a buscar o seleccione NO APLICA para encontrar todos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (CLS_SATProcess.CurrentSettings.Complement == "0")
            {
                // An empty complement means the search does not filter by complement.
                CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            }

            // Code of the chosen voucher status, where "-1" stands for none.
            CLS_SATProcess.CurrentSettings.CFDIStatus = CLS_SATProcess.GetValueFromComboCFDIStatus(VoucherStatusComboBoxEdit, VoucherStatusComboBoxEdit.Text);

            // For the voucher status, "-1" means no filter, and an empty CFDIStatus also clears
            // CancellationStatus, because the cancellation status depends on the voucher status.
            if (CLS_SATProcess.CurrentSettings.CFDIStatus == "-1")
            {
                // Stored as empty, which the check below treats as no status filter.
                CLS_SATProcess.CurrentSettings.CFDIStatus = string.Empty;
            }

            if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CFDIStatus))
            {
                // Read only when a voucher status is set, because the cancellation list exists
                // only then.
                CLS_SATProcess.CurrentSettings.CancellationStatus = CLS_SATProcess.GetValueFromComboCancellationStatus(CancellationStatusComboBoxEdit, CancellationStatusComboBoxEdit.Text);
                // "0" in the cancellation list means no cancellation filter and is stored as an
                // empty string.
                if (CLS_SATProcess.CurrentSettings.CancellationStatus == "0")
                {
                    // An empty cancellation status means no filter.
                    CLS_SATProcess.CurrentSettings.CancellationStatus = string.Empty;
                }
            }
            else
            {
                // Without a voucher status, any cancellation selection left in the hidden combo is
                // ignored.
                CLS_SATProcess.CurrentSettings.CancellationStatus = string.Empty;
            }

            // The process row must be inserted before anything else, because its Id keys the
            // progress control, the cookie and status updates, and the folders that hold the
            // downloaded XML.
            CLS_SATProcess.CurrentSettings.Id = CLS_SATProcess_DAL.InsertProcess(CLS_SATProcess.CurrentSettings);
            //Verificar que el Id no sea 0
            

            if (CLS_SATProcess.CurrentSettings.Id == 0) 
            {
                // An Id of 0 means no process row was created. The buttons and the pane stay as
                // they were, so the user can press Start again.
                MessageBox.Show("El proceso no puede inciar.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //Guardar proceso en la base de datos
            CLS_ResultSATProcess_BAL.SaveFomSATProcess(CLS_SATProcess.CurrentSettings);
            //Crear columnas de pago si no existe en SATFacturaRecibida o en SATFacturaEmitida
            CLS_SATProcess.VerifySATProcessCFDIColumns();
            //Crear columnas de status de cancelación si no existe en sat_processcfdisat
            CLS_SATProcess.VerifySATProcessCANCColumns();
            // These hold the periods that went over 500 results, one entry per period followed by
            // a separator; the timer trims the last character before building the message.
            CLS_SATProcess.Times500Invoices = string.Empty;
            // Cleared so this run's message lists only the periods it found over the limit.
            CLS_SATProcess.Times500Received = string.Empty;
            #region Inicializar objetos de control y mostrarlo en el panel
            //Completar restantes
            this.SATProgress = new ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
            // A new progress control for this process Id, docked at the top of the progress panel.
            this.SATProgress.Dock = DockStyle.Top;
            // Added to the progress panel below the parameters.
            this.ProgressPanelControl.Controls.Add(this.SATProgress);
            #endregion Inicializar objetos de control y mostrarlo en el panel

            // Start stays disabled until ResultTimer sees every stage done.
            StartBarButtonItem.Enabled = false;
            // Stop becomes available only while a search is under way.
            StopBarButtonItem.Enabled = true;
            // Locks the parameters for the running search.
            ParamsNavigationPane.Enabled = false;

            //Marcar que se procesará cada uno de los elementos marcados
            if (InvoicesCheckEdit.Checked)
            {
                // Queues issued vouchers; the step handler takes queued types through GetNextType.
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);
            }
            if (ReceivedCheckEdit.Checked)
            {
                // Queues received vouchers after issued ones when both are chosen.
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);
            }
            //Iniciar proceso             
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
            // Setting CurrentLink to the portal address before navigating makes the first
            // completed page meet the link check of GoToSelectCFDIType.
            CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
            // From here on the search advances only through page loads of the hidden browser.
            SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);

        }
        /// <summary>
        /// Relaunches the import of a saved process. It resets the import flag of each saved type,
        /// starts that type's import, then starts ResultTimer and rebuilds the progress display. No
        /// search or sign-in takes place.
        /// </summary>
        private void RetryBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Resets the import status of each saved type (0 is issued, 1 is received) before
            // starting its import again.
            if (CLS_SATProcess.CurrentSettings.SaveInvoice == true)
            {
                // Clears the stored import status of issued vouchers before their import starts
                // again.
                CLS_SATProcess_DAL.SetStatusImport(0, CLS_SATProcess.CurrentSettings.Id, false);

                // Starts the import of issued vouchers again.
                CLS_SATProcess.LaunchImport();
            }
            if (CLS_SATProcess.CurrentSettings.SaveReceived == true)
            {
                // Same reset for received vouchers.
                CLS_SATProcess_DAL.SetStatusImport(1, CLS_SATProcess.CurrentSettings.Id, false);

                // Starts the import of received vouchers again.
                CLS_SATProcess.LaunchImportReceived();
            }           

            #region Actualizar Relancear Timer
            // Disabled so a second click cannot launch the imports twice while the timer runs.
            RetryBarButtonItem.Enabled = false;
            // The timer closes the form once download and both imports report done.
            ResultTimer.Enabled = true;
            ResultTimer.Start();
            #endregion Actualizar Relancear Timer

            #region Inicializar objetos de control y mostrarlo en el panel
            //Completar restantes
            
            SATProgress = null;
            // Removes the previous progress control so only the rebuilt one is shown.
            ProgressPanelControl.Controls.Clear();
            // Rebuilt with the same process Id and dates.
            SATProgress = new ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
            // Docked at the top like the control built on Start.
            SATProgress.Dock = DockStyle.Top;
            // Shown in the cleared progress panel.
            ProgressPanelControl.Controls.Add(SATProgress);

            // Redraws the progress of each relaunched type.
            if (CLS_SATProcess.CurrentSettings.SaveInvoice == true)
            {
                //Actualizar la barra de progreso
                SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, (int)CLS_SATProcess.CFDIType.Invoice);

            }
            if (CLS_SATProcess.CurrentSettings.SaveReceived == true)
            {
                //Actualizar la barra de progreso
                SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, (int)CLS_SATProcess.CFDIType.Received);
            }


            #endregion Inicializar objetos de control y mostrarlo en el panel
        }

        /// <summary>
        /// Shows the cancellation filter only for a real voucher status and loads the list that
        /// belongs to it.
        /// </summary>
        private void VoucherStatusComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Hidden first, so choosing the first entry leaves the filter hidden.
            CancellationStatusComboBoxEdit.Visible = false;
            CancellationStatusLabelControl.Visible = false;
            // Index 0 means no status; the cancellation list is loaded with the status index minus
            // one, so the second item maps to "0".
            if (VoucherStatusComboBoxEdit.SelectedIndex > 0)
            {
                // Example: SelectedIndex 2 loads the cancellation list with "1"; SelectedIndex 1
                // loads it with "0".
                CLS_SATProcess.VerifyCancellationStatusTable(CancellationStatusComboBoxEdit, (VoucherStatusComboBoxEdit.SelectedIndex - 1).ToString());
                // Shown only after its list is loaded for the new status.
                CancellationStatusComboBoxEdit.Visible = true;
                CancellationStatusLabelControl.Visible = true;
                // When loading leaves nothing selected, the first entry is taken so Start always
                // reads some text.
                if (CancellationStatusComboBoxEdit.SelectedIndex < 0)
                {
                    CancellationStatusComboBoxEdit.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Drives the hidden browser as a state machine: each completed page is handled according
        /// to CurrentStep and CurrentLink, and each handler sets the next step before it navigates
        /// again.
        /// </summary>
        private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Pages with no document are skipped; the step stays as it is for the next load.
                if (SatBrowserHide.Document == null)
                {
                    return;
                }

                // Landing on either sign-in page means the portal session is gone, so the search
                // is marked as failed in the catch block.
                if (SatBrowserHide.Url.ToString().Contains(@"https://cfdiau.sat.gob.mx/nidp/lofc.jsp") ||
                    SatBrowserHide.Url.ToString().Contains(@"https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon"))
                {
                    // Thrown before the switch, so no step handler runs on a sign-in page. The
                    // catch records this message as the reason.
                    throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
                }

                // Only the two search steps act here. OnlyRefresh, SearchFinished and SearchFailed
                // are handled in the finally block, and other steps do nothing.
                switch (CLS_SATProcess.CurrentStep)
                {
                        #region Paso 1: Ir a seleccionar tipo de CFDI
                    // Entered after Start and after each finished type, both of which navigate to
                    // the portal home with CurrentLink set to that address.
                    case CLS_SATProcess.SATStep.GoToSelectCFDIType:
                        // When no CFDI type is left to search, the search is marked finished and
                        // the finally block saves the results.
                        if ((CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress) && CLS_SATProcess.CanFindCFDIType())
                        {
                            // SearchCFDI switches the step to IntoSelectCFDIType and navigates to
                            // the query page of the next type.
                            SearchCFDI();
                            
                        }
                        else
                        {
                            // Handled in the finally block of this same call, which saves the end
                            // of the search.
                            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                        }
                        // Leaves the switch; the finally block then checks the new step.
                        break;
                    #endregion
                        #region Paso 2: Ya esta dentro de la página de CFDI
                    // A query page has loaded; the link and the current type must both match
                    // before the search runs.
                    case CLS_SATProcess.SATStep.IntoSelectCFDIType:
                        //Si es el tipo "Emitidos" ha invocado a la página https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx
                        if ((CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/") &&
                            (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice))
                        {
                            // May navigate back to the portal home, which brings the next load to
                            // GoToSelectCFDIType.
                            GetInvoices();
                        }
                        //Si es de tipo "Recibidos"
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                        {
                            // Same for the received query page.
                            GetReceived();
                        }
                        // A page that matches neither condition is ignored, and the step stays
                        // IntoSelectCFDIType for the next load.
                        break;
                        #endregion
                }

            }
            catch (Exception ex)
            {
                // Any error in a step, including an expired session, ends the search. The vouchers
                // found so far still go to download and import.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
                // The message is saved on the process row by ShowResults.
                CLS_SATProcess.CurrentSettings.Comments = ex.Message;
            }
            finally
            {
                #region Paso FINAL: Terminar proceso
                // ResultTimer moves the step to OnlyRefresh before each reload, so later page
                // loads do not run this block again.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
                {
                    //Guardar esta información en el proceso
                    CLS_SATProcess.CurrentSettings.Comments = string.Empty;

                    // A user stop is recorded in Comments so that the timer does not overwrite it
                    // with the over-500 message.
                    if (this.IsCancelledByUser)
                    {
                        // Replaces the empty comment, which keeps ResultTimer from adding the
                        // over-500 note.
                        CLS_SATProcess.CurrentSettings.Comments = "Proceso detenido por el usuario";
                    }

                    // Saves the end of the search and starts ResultTimer.
                    ShowResults();
                }
                #endregion

                #region Error: Interrupción inesperada
                // Runs after the catch has set this step.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                {
                    // Placeholder {1} is filled with a line break, so the error text appears on
                    // its own line.
                    MessageBox.Show(string.Format("Error durante la búsqueda, el proceso se detendrá después de descargar e importar los encontrados.{1}Error: {0}", CLS_SATProcess.CurrentSettings.Comments, "\n"),
                        "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // A failed search also hands off to download and import through ResultTimer.
                    ShowResults();
                }
                #endregion

                #region Actualizar progresos

                //Paso: Solo refrescar para actualizar estado de descarga e importación
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh)
                {
                    //Analizar solo si se trata de la pagína SAT que buscamos
                    if (SatBrowserHide.Document.Url.ToString() == CLS_SATProcess.PortalAddress)
                    {
                        // Each keep-alive reload of the portal home reads the current cookie for
                        // that address. The cookie is stored on the process row under the same Id.
                        string Cookie = XMLSATHandler.getCookie(SatBrowserHide.Document.Url.ToString());
                        // Stores the cookie read above on the process row.
                        CLS_SATProcess_DAL.SetCookieToProcces(CLS_SATProcess.CurrentSettings.Id, Cookie);
                    }
                }
                
                #endregion
            }
        }

        /// <summary>
        /// Searches issued invoices for the selected date range. While ExpiredNumClickSearch is
        /// true the type stays open and the ranges are not reset, so the next page load goes on
        /// where it stopped.
        /// </summary>
        private void GetInvoices()
        {
            // Set again here so later shared helpers see issued vouchers as the current type.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;
            // Instance needed only for the instance method NextRankInvoice.
            CLS_SATProcess currentInstance = new CLS_SATProcess();
            // An empty result means the date selection worked; otherwise it holds the error text.
            string DateRankError = CLS_SATProcess.SelectByDate(SatBrowserHide);

            //En el caso de que hubiese un error con las fechas, termina
            if (!string.IsNullOrEmpty(DateRankError))
            {
                // Returns without changing the step or navigating.
                return;
            }

            #region Definir rangos de busqueda
            // The initial ranges are set only when the previous pass did not run out of clicks;
            // otherwise they would overwrite ranges still waiting to be searched.
            if (CLS_SATProcess.ExpiredNumClickSearch == false)
            {
                //Establecer los rangos a Buscar
                CLS_SATProcess.SetInitialsRanksInvoice(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Invoice);
            }
            #endregion

            //Continuar con el proceso de búsqueda
            currentInstance.NextRankInvoice(SatBrowserHide, SATProgress);

            //Verificar si ha terminado el CFDI de tipo Invoice
            if (CLS_SATProcess.ExpiredNumClickSearch == false)
            {
                // Reached once ExpiredNumClickSearch is false again after the ranges are walked.
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
                // Sets the step before navigating, so the home page that loads is handled as
                // GoToSelectCFDIType.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                // CurrentLink must equal the portal address for the next step's check to pass.
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                // The next load either opens the next queued type or ends the search.
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }

        }

        /// <summary>
        /// Same flow as GetInvoices, for received invoices, using the Received flags and ranges.
        /// </summary>
        private void GetReceived()
        {
            // Marks received vouchers as the type being searched.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;
            // Instance for NextRankReceived.
            CLS_SATProcess currentInstance = new CLS_SATProcess();
            // Same date selection check as for issued vouchers.
            string DateRankError = CLS_SATProcess.SelectByDate(SatBrowserHide);

            //En el caso de que hubiese un error con las fechas, termina
            if (!string.IsNullOrEmpty(DateRankError))
            {
                // Leaves the step unchanged on a date error.
                return;
            }

            #region Definir rangos de busqueda
            // Uses the received-side flag, so the issued and received searches keep separate range
            // state.
            if (CLS_SATProcess.ExpiredNumClickSearchReceived == false)
            {
                //Establecer los rangos a Buscar
                CLS_SATProcess.SetInitialsRanksReceived(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Received);
            }
            #endregion

            //Continuar con el proceso de búsqueda
            currentInstance.NextRankReceived(SatBrowserHide, SATProgress);

            //Verificar si ha terminado el CFDI de tipo Received
            if (CLS_SATProcess.ExpiredNumClickSearchReceived == false)
            {
                // Ends the received type and returns to the portal home.
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
                // Next load goes back to type selection.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                // Keeps the link check of GoToSelectCFDIType true.
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                // The next completed page decides whether another type follows.
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }

        /// <summary>
        /// Picks the next queued type and navigates to its query page. The step is set before
        /// Navigate so the page that loads is handled as IntoSelectCFDIType.
        /// </summary>
        private void SearchCFDI()
        {
            // The type chosen here decides the link and is checked again when the query page
            // loads.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.GetNextType();

            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
            {
                // The trailing slash matters: the IntoSelectCFDIType case compares against this
                // exact text.
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/";
            }
            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
            {
                // Must match the received-page comparison in the step handler character for
                // character.
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/";
            }

            // Set before Navigate, because DocumentCompleted may run as soon as the page loads.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
            // The page loaded here is handled by the IntoSelectCFDIType case.
            SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
        }

        /// <summary>
        /// Saves the end of the search and the totals, then starts the timer that polls download
        /// and import until they finish.
        /// </summary>
        private void ShowResults()
        {
            //Guardar en la base de datos el término de la búsqueda
            CLS_SATProcess_DAL.SetFinishSearchToProcces(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.Comments);
            // Recomputes the stored totals of the process after the search.
            CLS_ResultSATProcess_BAL.UpdateAmounts(CLS_SATProcess.CurrentSettings.Id);

            //Reactivar el timer
            ResultTimer.Enabled = true;
            // The first tick comes after the timer's 5000 ms interval.
            ResultTimer.Start();
        }

        /// <summary>
        /// The form may close only in an idle, finished, failed or refresh-only step; closing
        /// during an active search would leave the hidden browser in the middle of a step.
        /// </summary>
        private void xANC210015_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Checked on every close, including the Close calls made by code.
            bool CanClose = false;

            // Quiet covers the idle form and the end of a retry, SearchFinished and SearchFailed
            // cover a finished search, and OnlyRefresh covers the wait for download and import.
            if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh)
            {
                // Any other step means a search or retry is still running.
                CanClose = true;
            }

            if (CanClose == false)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling keeps the form and the hidden browser alive.
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Called every 5000 ms. Each stage counts as done when its database flag says so or when
        /// its worker is no longer running. Only when all three are done is the process closed, its
        /// files removed and the report shown; until then the portal is reloaded to keep the
        /// session alive.
        /// </summary>
        private void ResultTimer_Tick(object sender, EventArgs e)
        {
            //Definir flags de actividad del proceso
            bool HasFinishedDownload = false;
            // Stays false only while the import of issued vouchers is unfinished and still
            // running.
            bool HasFinishedImport = false;
            // The same rule for received vouchers.
            bool HasFinishedImportReceived = false;

            // Example: a process that saved no downloads counts as done as soon as DownloadRunning
            // is false, even though the database flag was never set.
            if (CLS_SATProcess_DAL.IsDownloadFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.DownloadRunning)
            {
                HasFinishedDownload = true;
            }
            // An import that was never started counts as done once ImportRunning reads false.
            if (CLS_SATProcess_DAL.IsImportFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportRunning)
            {
                HasFinishedImport = true;
            }
            // Same test for the import of received vouchers.
            if (CLS_SATProcess_DAL.IsImportReceivedFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportReceivedRunning)
            {
                HasFinishedImportReceived = true;
            }


            //Si el proceso ha sido como terminado
            if (HasFinishedDownload & HasFinishedImport & HasFinishedImportReceived)
            {
                // A new search may start now that every stage is done.
                StartBarButtonItem.Enabled = true;
                //Establecer hora de término en base de datos
                CLS_SATProcess_DAL.SetEndTimeToProcces(CLS_SATProcess.CurrentSettings.Id, DateTime.Now);

                #region Si el proceso no puede seguir concluido dentro de un mismo día

                // Built from the two lists of periods that went over the limit.
                string Msg = String.Empty;

                // Substring drops the trailing separator, so this string must never be a single
                // empty entry; IsNullOrEmpty guards against a zero length.
                if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Invoices))
                {             
                    // The issued-voucher part of the note starts the message.
                    Msg = Msg + "Mas de 500 comprobantes emitidos en " + CLS_SATProcess.Times500Invoices.Substring(0, CLS_SATProcess.Times500Invoices.Length - 1) + ". No se pueden importar.";
                }

                if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Received))
                {                  
                    // The leading space separates this part when both parts are present.
                    Msg = Msg + " Mas de 500 comprobantes recibidos en " + CLS_SATProcess.Times500Received.Substring(0, CLS_SATProcess.Times500Received.Length - 1) + ". No se pueden importar.";
                }

                if (!string.IsNullOrEmpty(Msg))
                {
                    // The over-500 note is added only when no other comment, such as an error or a
                    // user stop, was already saved.
                    if (string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Comments))
                    {
                        // Saved only when the process has no comment yet, so an error or a stop
                        // stays as the saved reason.
                        CLS_SATProcess_DAL.AddMssgToProcess(CLS_SATProcess.CurrentSettings.Id, Msg);
                    }                    
                }                
                #endregion

                #region Eliminar XML descargados
                // Folders are left in place when the user asked to keep the XML files.
                if (CLS_SATProcess.CurrentSettings.KeepFiles == false)
                {
                    try
                    {
                        // GetFullPath resolves a relative configured folder against the current
                        // working directory.
                        string FolderBasePathIn = Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasEmitidas.ToString());
                        // Each process downloads into a subfolder named after its Id.
                        string FolderFullPathIn = Path.Combine(FolderBasePathIn, CLS_SATProcess.CurrentSettings.Id.ToString());

                        // Base folder of received vouchers, resolved the same way.
                        string FolderBasePathRe = Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasRecibidas.ToString());
                        // Per-process subfolder of received vouchers.
                        string FolderFullPathRe = Path.Combine(FolderBasePathRe, CLS_SATProcess.CurrentSettings.Id.ToString());

                        // Folders are deleted only when the process can no longer be retried,
                        // because a retry needs the downloaded XML.
                        if (!CLS_SATProcess_DAL.CanRetryProcess(CLS_SATProcess.CurrentSettings.Id))
                        {
                            // Each folder is checked on its own, so a run with only one type still
                            // deletes that type's folder.
                            if (Directory.Exists(FolderFullPathIn))
                            {
                                // Recursive delete of the folder and everything in it; a failure
                                // is swallowed by the catch.
                                Directory.Delete(FolderFullPathIn, true);
                            }

                            if (Directory.Exists(FolderFullPathRe))
                            {
                                // Same recursive delete for received vouchers.
                                Directory.Delete(FolderFullPathRe, true);
                            }
                        }
                    }
                    catch
                    {
                        //No se puede eliminar
                    }
                }

                #endregion
                          
                #region Ver y mostrar los resultados
                // Shown after the folders are handled and before the timer stops.
                CLS_SATProcess.LaunchReport();
                #endregion

                // Stopped before Close so no further tick runs on a closing form.
                ResultTimer.Stop();

                // In retry mode the step is put back to Quiet so that the FormClosing check lets
                // the form close.
                if (this.RetryProcess)
                {
                    // Without this the retry step, None, would make FormClosing refuse to close.
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                }

                // Allowed by FormClosing, because the step here is Quiet, SearchFinished,
                // SearchFailed or OnlyRefresh.
                Close();
            }
            else
            {
                // In retry mode there is no signed-in hidden session, so the keep-alive navigation
                // is skipped.
                if (!this.RetryProcess)
                {
                    // Set before navigating, so the loaded page only saves the cookie and does not
                    // re-enter a search step.
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.OnlyRefresh;
                    // Each reload also keeps the portal session in use while download and import
                    // continue.
                    SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
                }
            }
        }

        /// <summary>
        /// Stopping marks every range and type as finished, so the next page load ends the search
        /// while the download and import of what was already found keep going.
        /// </summary>
        private void StopBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Any answer other than Yes leaves the search running.
            if (MessageBox.Show("Al detener el proceso, se cancelará la búsqueda, sin embargo la descarga e importación continuará con los comprobantes encontrados hasta el momento.\n¿Realmente desea detenerlo?", "Confirmar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            //Marcar como si se hubiese acabado en cada uno para que no busque más días
            CLS_SATProcess.SetAllRanksAsProcessed();
            // With no type left, the next GoToSelectCFDIType load sets SearchFinished.
            CLS_SATProcess.SetAllCFDITypeAsFinished();
            
            //Hacer que se cierre en el proceso normal, si no está en descargando o en importando
            StopBarButtonItem.Enabled = false;
            // Read in the finally block of the step handler when the search ends.
            this.IsCancelledByUser = true;

        }

        /// <summary>
        /// Releases the designer container and then the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tooltip used by every control in InitializeComponent: a title, indented
        /// content, a separator and a fixed footer line.
        /// </summary>
        private static SuperToolTip CreateSuperTip(string title, string content)
        {
            SuperToolTip superToolTip = new SuperToolTip();
            ToolTipTitleItem titleItem = new ToolTipTitleItem();
            ToolTipItem contentItem = new ToolTipItem();
            ToolTipSeparatorItem separatorItem = new ToolTipSeparatorItem();
            ToolTipTitleItem footerItem = new ToolTipTitleItem();
            titleItem.Text = title;
            contentItem.LeftIndent = 6;
            contentItem.Text = content;
            footerItem.LeftIndent = 6;
            // Same footer text on every tooltip this method builds.
            footerItem.Text = "RalleNia";
            superToolTip.Items.Add(titleItem);
            superToolTip.Items.Add(contentItem);
            superToolTip.Items.Add(separatorItem);
            superToolTip.Items.Add(footerItem);
            return superToolTip;
        }

        /// <summary>
        /// Designer layout. Besides placing the controls, it sets ResultTimer to 5000 ms, disables
        /// Stop, hides Retry, fills both division lists and wires every event handler.
        /// CompanyLabelControl is given the format text that Load fills with the RFC and company
        /// name.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC210015));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
            this.ParamsNavigationPane = new DevExpress.XtraBars.Navigation.NavigationPane();
            this.BasicNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.CancellationStatusLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.CancellationStatusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.VoucherStatusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.ComplementsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ReceivedCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.InvoicesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.FinalDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.InitialDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.XtrasNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
            this.KeepFilescheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.OverwriteCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.ProEmpCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ClientsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ProSupCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SuppliersCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ProductsCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.EmployeesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.AdvancedNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.groupControl7 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.TryMounthCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.PartDayReComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.DaysSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.PartDayInComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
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
            ((System.ComponentModel.ISupportInitialize)(this.CancellationStatusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VoucherStatusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReceivedCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FinalDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitialDateEdit.Properties)).BeginInit();
            this.XtrasNavigationPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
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
            this.AdvancedNavigationPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl7)).BeginInit();
            this.groupControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TryMounthCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayReComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
            this.groupControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayInComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).BeginInit();
            this.panelControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).BeginInit();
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
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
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
            this.panelControl1.Size = new System.Drawing.Size(790, 230);
            this.panelControl1.TabIndex = 0;
            // 
            // panelControl7
            // 
            this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl7.Controls.Add(this.ParamsNavigationPane);
            this.panelControl7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl7.Location = new System.Drawing.Point(0, 24);
            this.panelControl7.Name = "panelControl7";
            this.panelControl7.Size = new System.Drawing.Size(790, 206);
            this.panelControl7.TabIndex = 1;
            // 
            // ParamsNavigationPane
            // 
            this.ParamsNavigationPane.Controls.Add(this.BasicNavigationPage);
            this.ParamsNavigationPane.Controls.Add(this.XtrasNavigationPage);
            this.ParamsNavigationPane.Controls.Add(this.AdvancedNavigationPage);
            this.ParamsNavigationPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ParamsNavigationPane.Location = new System.Drawing.Point(0, 0);
            this.ParamsNavigationPane.Name = "ParamsNavigationPane";
            this.ParamsNavigationPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.BasicNavigationPage,
            this.XtrasNavigationPage,
            this.AdvancedNavigationPage});
            this.ParamsNavigationPane.RegularSize = new System.Drawing.Size(790, 206);
            this.ParamsNavigationPane.SelectedPage = this.BasicNavigationPage;
            this.ParamsNavigationPane.Size = new System.Drawing.Size(790, 206);
            this.ParamsNavigationPane.TabIndex = 0;
            this.ParamsNavigationPane.Text = "navigationPane1";
            // 
            // BasicNavigationPage
            // 
            this.BasicNavigationPage.Caption = "Básico";
            this.BasicNavigationPage.Controls.Add(this.groupControl1);
            this.BasicNavigationPage.Controls.Add(this.groupControl2);
            this.BasicNavigationPage.Name = "BasicNavigationPage";
            this.BasicNavigationPage.Size = new System.Drawing.Size(703, 146);
            this.BasicNavigationPage.SuperTip = CreateSuperTip("Básico", "Parámetros para la descarga de comprobantes.");
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.CancellationStatusLabelControl);
            this.groupControl1.Controls.Add(this.CancellationStatusComboBoxEdit);
            this.groupControl1.Controls.Add(this.labelControl5);
            this.groupControl1.Controls.Add(this.VoucherStatusComboBoxEdit);
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.ComplementsComboBoxEdit);
            this.groupControl1.Controls.Add(this.ReceivedCheckEdit);
            this.groupControl1.Controls.Add(this.InvoicesCheckEdit);
            this.groupControl1.Location = new System.Drawing.Point(3, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(328, 135);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Tipo de Comprobante";
            // 
            // CancellationStatusLabelControl
            // 
            this.CancellationStatusLabelControl.Location = new System.Drawing.Point(9, 105);
            this.CancellationStatusLabelControl.Name = "CancellationStatusLabelControl";
            this.CancellationStatusLabelControl.Size = new System.Drawing.Size(98, 13);
            this.CancellationStatusLabelControl.TabIndex = 7;
            this.CancellationStatusLabelControl.Text = "Estatus cancelación:";
            this.CancellationStatusLabelControl.Visible = false;
            // 
            // CancellationStatusComboBoxEdit
            // 
            this.CancellationStatusComboBoxEdit.Location = new System.Drawing.Point(131, 105);
            this.CancellationStatusComboBoxEdit.MenuManager = this.RibbonControl;
            this.CancellationStatusComboBoxEdit.Name = "CancellationStatusComboBoxEdit";
            this.CancellationStatusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CancellationStatusComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.CancellationStatusComboBoxEdit.Size = new System.Drawing.Size(192, 20);
            this.CancellationStatusComboBoxEdit.SuperTip = CreateSuperTip("Complemento", "Especifique en caso de que requiera buscar comprobantes con algún complemento en específico.");
            this.CancellationStatusComboBoxEdit.TabIndex = 6;
            this.CancellationStatusComboBoxEdit.Visible = false;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(7, 77);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(120, 13);
            this.labelControl5.TabIndex = 5;
            this.labelControl5.Text = "Estado del comprobante:";
            // 
            // VoucherStatusComboBoxEdit
            // 
            this.VoucherStatusComboBoxEdit.Location = new System.Drawing.Point(131, 79);
            this.VoucherStatusComboBoxEdit.MenuManager = this.RibbonControl;
            this.VoucherStatusComboBoxEdit.Name = "VoucherStatusComboBoxEdit";
            this.VoucherStatusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.VoucherStatusComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.VoucherStatusComboBoxEdit.Size = new System.Drawing.Size(192, 20);
            this.VoucherStatusComboBoxEdit.SuperTip = CreateSuperTip("Complemento", "Especifique en caso de que requiera buscar comprobantes con algún complemento en específico.");
            this.VoucherStatusComboBoxEdit.TabIndex = 4;
            this.VoucherStatusComboBoxEdit.SelectedIndexChanged += new System.EventHandler(this.VoucherStatusComboBoxEdit_SelectedIndexChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(7, 50);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(69, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Complemento:";
            // 
            // ComplementsComboBoxEdit
            // 
            this.ComplementsComboBoxEdit.Location = new System.Drawing.Point(131, 51);
            this.ComplementsComboBoxEdit.MenuManager = this.RibbonControl;
            this.ComplementsComboBoxEdit.Name = "ComplementsComboBoxEdit";
            this.ComplementsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ComplementsComboBoxEdit.Size = new System.Drawing.Size(192, 20);
            this.ComplementsComboBoxEdit.SuperTip = CreateSuperTip("Complemento", "Especifique en caso de que requiera buscar comprobantes con algún complemento en específico.");
            this.ComplementsComboBoxEdit.TabIndex = 2;
            // 
            // ReceivedCheckEdit
            // 
            this.ReceivedCheckEdit.Location = new System.Drawing.Point(86, 25);
            this.ReceivedCheckEdit.MenuManager = this.RibbonControl;
            this.ReceivedCheckEdit.Name = "ReceivedCheckEdit";
            this.ReceivedCheckEdit.Properties.Caption = "Recibidos";
            this.ReceivedCheckEdit.Size = new System.Drawing.Size(75, 19);
            this.ReceivedCheckEdit.SuperTip = CreateSuperTip("Recibidos", "Seleccione esta opción para buscar comprobantes recibidos.");
            this.ReceivedCheckEdit.TabIndex = 1;
            // 
            // InvoicesCheckEdit
            // 
            this.InvoicesCheckEdit.Location = new System.Drawing.Point(5, 25);
            this.InvoicesCheckEdit.MenuManager = this.RibbonControl;
            this.InvoicesCheckEdit.Name = "InvoicesCheckEdit";
            this.InvoicesCheckEdit.Properties.Caption = "Emitidos";
            this.InvoicesCheckEdit.Size = new System.Drawing.Size(75, 19);
            this.InvoicesCheckEdit.SuperTip = CreateSuperTip("Emitidos", "Seleccione esta opción para buscar comprobantes emitidos.");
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
            this.groupControl2.Size = new System.Drawing.Size(328, 135);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Período";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 54);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(54, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Fecha Final";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(5, 28);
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
            this.FinalDateEdit.SuperTip = CreateSuperTip("Fecha Final", "Establezca la fecha final a buscar.");
            this.FinalDateEdit.TabIndex = 1;
            // 
            // InitialDateEdit
            // 
            this.InitialDateEdit.EditValue = null;
            this.InitialDateEdit.Location = new System.Drawing.Point(70, 26);
            this.InitialDateEdit.MenuManager = this.RibbonControl;
            this.InitialDateEdit.Name = "InitialDateEdit";
            this.InitialDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.InitialDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.InitialDateEdit.Size = new System.Drawing.Size(177, 20);
            this.InitialDateEdit.SuperTip = CreateSuperTip("Fecha Inicial", "Establezca la fecha inicial a buscar.");
            this.InitialDateEdit.TabIndex = 0;
            // 
            // XtrasNavigationPage
            // 
            this.XtrasNavigationPage.Caption = "Extras";
            this.XtrasNavigationPage.Controls.Add(this.groupControl5);
            this.XtrasNavigationPage.Controls.Add(this.groupControl4);
            this.XtrasNavigationPage.Name = "XtrasNavigationPage";
            this.XtrasNavigationPage.Size = new System.Drawing.Size(703, 196);
            this.XtrasNavigationPage.SuperTip = CreateSuperTip("Extras", "Opciones de importación adicionales (Preconfigurados).");
            // 
            // groupControl5
            // 
            this.groupControl5.Controls.Add(this.KeepFilescheckEdit);
            this.groupControl5.Controls.Add(this.OverwriteCheckEdit);
            this.groupControl5.Location = new System.Drawing.Point(3, 3);
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.Size = new System.Drawing.Size(328, 103);
            this.groupControl5.TabIndex = 0;
            this.groupControl5.Text = "Opciones";
            // 
            // KeepFilescheckEdit
            // 
            this.KeepFilescheckEdit.Location = new System.Drawing.Point(11, 48);
            this.KeepFilescheckEdit.MenuManager = this.RibbonControl;
            this.KeepFilescheckEdit.Name = "KeepFilescheckEdit";
            this.KeepFilescheckEdit.Properties.Caption = "Mantener XML's descargados";
            this.KeepFilescheckEdit.Size = new System.Drawing.Size(173, 19);
            this.KeepFilescheckEdit.SuperTip = CreateSuperTip("Mantener XML's", "Seleccione para guardar en el directorio configurado todos los XML descargados, además de guardarlo en el sistema.");
            this.KeepFilescheckEdit.TabIndex = 2;
            // 
            // OverwriteCheckEdit
            // 
            this.OverwriteCheckEdit.Location = new System.Drawing.Point(11, 23);
            this.OverwriteCheckEdit.MenuManager = this.RibbonControl;
            this.OverwriteCheckEdit.Name = "OverwriteCheckEdit";
            this.OverwriteCheckEdit.Properties.Caption = "Sobrescribir Comprobantes Existentes";
            this.OverwriteCheckEdit.Size = new System.Drawing.Size(231, 19);
            this.OverwriteCheckEdit.SuperTip = CreateSuperTip("Sobreescribir", "Seleccione esta opción para actualizar en el sistema los comprobantes que se descargarán.");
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
            this.ProEmpCheckEdit.Properties.Caption = "Trabajador - Conceptos";
            this.ProEmpCheckEdit.Size = new System.Drawing.Size(138, 19);
            this.ProEmpCheckEdit.SuperTip = CreateSuperTip("Trabajadores - Conceptos", "Seleccione esta opción para llenar el catálogo de percepciones y deducciones del sistema con la información de los comprobantes descargados.");
            this.ProEmpCheckEdit.TabIndex = 5;
            // 
            // ClientsCheckEdit
            // 
            this.ClientsCheckEdit.Location = new System.Drawing.Point(5, 24);
            this.ClientsCheckEdit.MenuManager = this.RibbonControl;
            this.ClientsCheckEdit.Name = "ClientsCheckEdit";
            this.ClientsCheckEdit.Properties.Caption = "Clientes";
            this.ClientsCheckEdit.Size = new System.Drawing.Size(75, 19);
            this.ClientsCheckEdit.SuperTip = CreateSuperTip("Clientes", "Seleccione esta opción para llenar el catálogo de clientes del sistema con la información de los comprobantes descargados.");
            this.ClientsCheckEdit.TabIndex = 0;
            // 
            // ProSupCheckEdit
            // 
            this.ProSupCheckEdit.Location = new System.Drawing.Point(177, 24);
            this.ProSupCheckEdit.MenuManager = this.RibbonControl;
            this.ProSupCheckEdit.Name = "ProSupCheckEdit";
            this.ProSupCheckEdit.Properties.Caption = "Proveedor - Producto";
            this.ProSupCheckEdit.Size = new System.Drawing.Size(127, 19);
            this.ProSupCheckEdit.SuperTip = CreateSuperTip("Proveedor - Producto", "Seleccione esta opción para llenar el catálogo de Proveedor - Producto del sistema con la información de los comprobantes descargados.");
            this.ProSupCheckEdit.TabIndex = 2;
            // 
            // SuppliersCheckEdit
            // 
            this.SuppliersCheckEdit.Location = new System.Drawing.Point(86, 25);
            this.SuppliersCheckEdit.MenuManager = this.RibbonControl;
            this.SuppliersCheckEdit.Name = "SuppliersCheckEdit";
            this.SuppliersCheckEdit.Properties.Caption = "Proveedores";
            this.SuppliersCheckEdit.Size = new System.Drawing.Size(85, 19);
            this.SuppliersCheckEdit.SuperTip = CreateSuperTip("Proveedores", "Seleccione esta opción para llenar el catálogo de proveedores del sistema con la información de los comprobantes descargados.");
            this.SuppliersCheckEdit.TabIndex = 1;
            // 
            // ProductsCheckEdit
            // 
            this.ProductsCheckEdit.Location = new System.Drawing.Point(5, 49);
            this.ProductsCheckEdit.MenuManager = this.RibbonControl;
            this.ProductsCheckEdit.Name = "ProductsCheckEdit";
            this.ProductsCheckEdit.Properties.Caption = "Productos";
            this.ProductsCheckEdit.Size = new System.Drawing.Size(75, 19);
            this.ProductsCheckEdit.SuperTip = CreateSuperTip("Productos", "Seleccione esta opción para llenar el catálogo de productos del sistema con la información de los comprobantes descargados.");
            this.ProductsCheckEdit.TabIndex = 3;
            // 
            // EmployeesCheckEdit
            // 
            this.EmployeesCheckEdit.Location = new System.Drawing.Point(86, 49);
            this.EmployeesCheckEdit.MenuManager = this.RibbonControl;
            this.EmployeesCheckEdit.Name = "EmployeesCheckEdit";
            this.EmployeesCheckEdit.Properties.Caption = "Trabajadores";
            this.EmployeesCheckEdit.Size = new System.Drawing.Size(92, 19);
            this.EmployeesCheckEdit.SuperTip = CreateSuperTip("Trabajadores", "Seleccione esta opción para llenar el catálogo de trabajadores del sistema con la información de los comprobantes descargados.");
            this.EmployeesCheckEdit.TabIndex = 4;
            // 
            // AdvancedNavigationPage
            // 
            this.AdvancedNavigationPage.Caption = "Avanzados";
            this.AdvancedNavigationPage.Controls.Add(this.groupControl7);
            this.AdvancedNavigationPage.Controls.Add(this.groupControl6);
            this.AdvancedNavigationPage.Name = "AdvancedNavigationPage";
            this.AdvancedNavigationPage.Size = new System.Drawing.Size(703, 196);
            this.AdvancedNavigationPage.SuperTip = CreateSuperTip("Avanzados", "Opciones de optimización de búsqueda (Preconfigurado).");
            // 
            // groupControl7
            // 
            this.groupControl7.Controls.Add(this.labelControl8);
            this.groupControl7.Controls.Add(this.TryMounthCheckEdit);
            this.groupControl7.Controls.Add(this.PartDayReComboBoxEdit);
            this.groupControl7.Location = new System.Drawing.Point(337, 3);
            this.groupControl7.Name = "groupControl7";
            this.groupControl7.Size = new System.Drawing.Size(328, 103);
            this.groupControl7.TabIndex = 1;
            this.groupControl7.Text = "Optimización para recibidos";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(22, 53);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(141, 13);
            this.labelControl8.TabIndex = 5;
            this.labelControl8.Text = "Número de divisiones por día:";
            // 
            // TryMounthCheckEdit
            // 
            this.TryMounthCheckEdit.Location = new System.Drawing.Point(20, 27);
            this.TryMounthCheckEdit.MenuManager = this.RibbonControl;
            this.TryMounthCheckEdit.Name = "TryMounthCheckEdit";
            this.TryMounthCheckEdit.Properties.Caption = "Intentar buscar meses completos";
            this.TryMounthCheckEdit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.TryMounthCheckEdit.Size = new System.Drawing.Size(202, 19);
            this.TryMounthCheckEdit.SuperTip = CreateSuperTip("Buscar meses completos", "Intentará buscar comprobantes recibidos por meses completos.");
            this.TryMounthCheckEdit.TabIndex = 0;
            // 
            // PartDayReComboBoxEdit
            // 
            this.PartDayReComboBoxEdit.Location = new System.Drawing.Point(169, 50);
            this.PartDayReComboBoxEdit.MenuManager = this.RibbonControl;
            this.PartDayReComboBoxEdit.Name = "PartDayReComboBoxEdit";
            this.PartDayReComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.PartDayReComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.PartDayReComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PartDayReComboBoxEdit.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "6",
            "8",
            "12",
            "24",
            "48",
            "96"});
            this.PartDayReComboBoxEdit.Properties.NullText = "1";
            this.PartDayReComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.PartDayReComboBoxEdit.Size = new System.Drawing.Size(53, 20);
            this.PartDayReComboBoxEdit.SuperTip = CreateSuperTip("Diviones del día", "Número de divisiones por un día.");
            this.PartDayReComboBoxEdit.TabIndex = 1;
            // 
            // groupControl6
            // 
            this.groupControl6.Controls.Add(this.labelControl7);
            this.groupControl6.Controls.Add(this.labelControl3);
            this.groupControl6.Controls.Add(this.DaysSpinEdit);
            this.groupControl6.Controls.Add(this.PartDayInComboBoxEdit);
            this.groupControl6.Location = new System.Drawing.Point(3, 3);
            this.groupControl6.Name = "groupControl6";
            this.groupControl6.Size = new System.Drawing.Size(328, 103);
            this.groupControl6.TabIndex = 0;
            this.groupControl6.Text = "Optimización para emitidos";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(28, 55);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(141, 13);
            this.labelControl7.TabIndex = 1;
            this.labelControl7.Text = "Número de divisiones por día:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(28, 29);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(176, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Número de días de división de fecha:";
            // 
            // DaysSpinEdit
            // 
            this.DaysSpinEdit.EditValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.DaysSpinEdit.Location = new System.Drawing.Point(210, 26);
            this.DaysSpinEdit.MenuManager = this.RibbonControl;
            this.DaysSpinEdit.Name = "DaysSpinEdit";
            this.DaysSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DaysSpinEdit.Properties.IsFloatValue = false;
            this.DaysSpinEdit.Properties.Mask.EditMask = "N00";
            this.DaysSpinEdit.Size = new System.Drawing.Size(55, 20);
            this.DaysSpinEdit.SuperTip = CreateSuperTip("Número de Días", "Rango de divisiones en días.");
            this.DaysSpinEdit.TabIndex = 0;
            // 
            // PartDayInComboBoxEdit
            // 
            this.PartDayInComboBoxEdit.Location = new System.Drawing.Point(210, 52);
            this.PartDayInComboBoxEdit.MenuManager = this.RibbonControl;
            this.PartDayInComboBoxEdit.Name = "PartDayInComboBoxEdit";
            this.PartDayInComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.PartDayInComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.PartDayInComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PartDayInComboBoxEdit.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "6",
            "8",
            "12",
            "24",
            "48",
            "96"});
            this.PartDayInComboBoxEdit.Properties.NullText = "1";
            this.PartDayInComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.PartDayInComboBoxEdit.Size = new System.Drawing.Size(55, 20);
            this.PartDayInComboBoxEdit.SuperTip = CreateSuperTip("Divisiones del día", "Número de divisiones por día.");
            this.PartDayInComboBoxEdit.TabIndex = 1;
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
            this.StartBarButtonItem.SuperTip = CreateSuperTip("Iniciar", "Pulse para empezar el proceso de búsqueda, descarga e importación de comprobantes.");
            this.StartBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StartBarButtonItem_ItemClick);
            // 
            // StopBarButtonItem
            // 
            this.StopBarButtonItem.Caption = "Detener";
            this.StopBarButtonItem.Enabled = false;
            this.StopBarButtonItem.Id = 10;
            this.StopBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("StopBarButtonItem.ImageOptions.LargeImage")));
            this.StopBarButtonItem.Name = "StopBarButtonItem";
            this.StopBarButtonItem.SuperTip = CreateSuperTip("Detener", "Pulse para detener el proceso de búsqueda, descarga e importación de comprobantes.");
            this.StopBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StopBarButtonItem_ItemClick);
            // 
            // RetryBarButtonItem
            // 
            this.RetryBarButtonItem.Caption = "Reanudar";
            this.RetryBarButtonItem.Id = 11;
            this.RetryBarButtonItem.ImageOptions.LargeImage = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.StartProcess;
            this.RetryBarButtonItem.Name = "RetryBarButtonItem";
            this.RetryBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.RetryBarButtonItem.SuperTip = CreateSuperTip("Reanudar", "Pulse para reanudar el proceso de importación de comprobantes.");
            this.RetryBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.RetryBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RetryBarButtonItem_ItemClick);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControl3.Location = new System.Drawing.Point(746, 230);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(44, 208);
            this.panelControl3.TabIndex = 2;
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl4.Location = new System.Drawing.Point(0, 230);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(10, 208);
            this.panelControl4.TabIndex = 3;
            // 
            // ProgressPanelControl
            // 
            this.ProgressPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ProgressPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressPanelControl.Location = new System.Drawing.Point(10, 230);
            this.ProgressPanelControl.Name = "ProgressPanelControl";
            this.ProgressPanelControl.Size = new System.Drawing.Size(736, 208);
            this.ProgressPanelControl.TabIndex = 4;
            // 
            // ResultTimer
            // 
            this.ResultTimer.Interval = 5000;
            this.ResultTimer.Tick += new System.EventHandler(this.ResultTimer_Tick);
            // 
            // xANC210015
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 599);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC210015.IconOptions.Icon")));
            this.Name = "xANC210015";
            this.Text = "Descargar Comprobantes";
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
            ((System.ComponentModel.ISupportInitialize)(this.CancellationStatusComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VoucherStatusComboBoxEdit.Properties)).EndInit();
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
            this.XtrasNavigationPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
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
            this.AdvancedNavigationPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl7)).EndInit();
            this.groupControl7.ResumeLayout(false);
            this.groupControl7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TryMounthCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayReComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
            this.groupControl6.ResumeLayout(false);
            this.groupControl6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PartDayInComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).EndInit();
            this.panelControl6.ResumeLayout(false);
            this.panelControl6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanelControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
