/*
 * Drives a hidden WebBrowser through the SAT portal to collect CFDI metadata for a date range,
 * then saves each collected row and shows the outcome. Load checks the stored company data and
 * configuration, then logs in: silently in automatic mode through xANC100013, or through the
 * xANC490010 dialog otherwise. It also creates the hidden browser. The Start click copies the
 * controls into the static CLS_SATProcess state and opens the portal. From then on, each page load
 * in SATWebBrowser_DocumentCompleted2 moves CurrentStep forward through SearchCFDI, GetInvoices
 * and GetReceived. Once a terminal step is reached, ResultTimer runs ImportCFDIs, shows xANC370010
 * and closes the form, while FormClosing refuses to close during the search.
 */
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// The process state lives in static members of CLS_SATProcess, so two open instances of this
    /// form would read and write the same CurrentStep, CurrentSettings and dtMetadata.
    /// </summary>
    public class xANC390010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// This is set only by the Stop button and read once, when the search reaches
        /// SearchFinished, to write the stop note into CurrentSettings.Comments.
        /// </summary>
        private bool IsCancelledByUser = false;
        /// <summary>
        /// The caller must set this before the form loads. When true, Load logs in without showing
        /// the login dialog, copies CurrentSettings into the controls and clicks Start by itself.
        /// </summary>
        public bool IsAuto { get; set; }
        /// <summary>
        /// When true, Load skips both the automatic and the manual login and goes straight to
        /// creating the hidden browser.
        /// </summary>
        public bool RetryProcess { get; set; }
        /// <summary>
        /// Load creates this browser, and it is not added to any control collection in this form,
        /// so it navigates without being displayed. Its DocumentCompleted event is what moves the
        /// search forward.
        /// </summary>
        public WebBrowser SatBrowserHide;
        /// <summary>
        /// This is handed unchanged to NextRankInvoice and NextRankReceived.
        /// </summary>
        public ctrlProgress SATProgress;
        /// <summary>
        /// This is the share of the 0–100 import bar that one metadata row is worth, computed at
        /// the start of ImportCFDIs.
        /// </summary>
        private double ProgressAmount;
        /// <summary>
        /// This running percentage is reset to zero at the start of each import and rounded before
        /// it is shown.
        /// </summary>
        private double ProgressCounter;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        /// <summary>
        /// Start is disabled once a search begins. In automatic mode, Load clicks it in code.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem StartBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPage GeneralRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ProcessPageGroup;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.PanelControl panelControl6;
        /// <summary>
        /// VerifyComplementsTable fills this list in Load. At Start, GetValueFromCombo turns the
        /// shown text into the value that is checked for "-1" and "0".
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit ComplementsComboBoxEdit;
        private DevExpress.XtraEditors.GroupControl ProgresoGroupControl;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Load sets this to today. The date chosen here is stretched to the end of its day when it
        /// is copied into CurrentSettings.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit FinalDateEdit;
        private DevExpress.XtraEditors.DateEdit InitialDateEdit;
        private DevExpress.XtraEditors.CheckEdit ReceivedCheckEdit;
        private DevExpress.XtraEditors.CheckEdit InvoicesCheckEdit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        /// <summary>
        /// This mirrors GeneralConfig.TryMonth: Load reads it in, and Start writes it back.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit TryMounthCheckEdit;
        /// <summary>
        /// Its default of 30 is replaced in Load by GeneralConfig.IntervalDays. The editor takes
        /// whole numbers only, and Start casts its value to int for IntervalDays.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit DaysSpinEdit;
        /// <summary>
        /// The label text is a format template with {0} for the RFC and {1} for the company name.
        /// Load fills it once; formatting it again would find no placeholders left.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl CompanyLabelControl;
        /// <summary>
        /// The timer has a 5000 ms interval and is started only by ExecuteImport.
        /// </summary>
        private System.Windows.Forms.Timer ResultTimer;
        /// <summary>
        /// This holds the day divisions for received documents (PartDay2), chosen from 1, 2, 3, 4,
        /// 6, 8, 12, 24, 48 or 96. Start parses its text with Convert.ToInt32.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit PartDayReComboBoxEdit;
        /// <summary>
        /// This is the issued-side counterpart of PartDayReComboBoxEdit and is stored as PartDay1.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit PartDayInComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        /// <summary>
        /// Stop is disabled at design time. It is enabled by Start and disabled again by Stop
        /// itself or by the result timer.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem StopBarButtonItem;
        /// <summary>
        /// This bar shows import progress from 0 to 100 and is driven by IncrementProgress.
        /// </summary>
        private DevExpress.XtraEditors.ProgressBarControl GralProgressBarControl;
        /// <summary>
        /// This bar only marks the place on the form. At Start, a new ProgressMetadata bar with its
        /// size and location is added, and this one is hidden.
        /// </summary>
        private DevExpress.XtraEditors.ProgressBarControl BusqProgressBarControl;
        /// <summary>
        /// IncrementProgress rewrites this label for each row with its position, the row count and
        /// the UUID.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl ImportLabelControl;
        private DevExpress.XtraEditors.LabelControl BusquedaLabelControl;
        /// <summary>
        /// The three count labels are refreshed by ProgressMetadata_EditValueChanged from
        /// dtMetadata.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl TotalLabelControl;
        private DevExpress.XtraEditors.LabelControl ReceivedLabelControl;
        private DevExpress.XtraEditors.LabelControl InvoicesLabelControl;
        /// <summary>
        /// Start disables the pane so the parameters cannot change mid-search. The form closes
        /// after the import rather than enabling it again.
        /// </summary>
        private DevExpress.XtraBars.Navigation.NavigationPane ParamsNavigationPane;
        private DevExpress.XtraBars.Navigation.NavigationPage BasicNavigationPage;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraBars.Navigation.NavigationPage AdvancedNavigationPage;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.GroupControl groupControl6;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        /// <summary>
        /// The constructor only builds the controls. All data loading waits for Load, so IsAuto and
        /// RetryProcess set after construction but before showing still take effect.
        /// </summary>
        public xANC390010() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On load, the form checks that company data and a general configuration with a portal
        /// password exist, closing otherwise. It then fills the advanced options from the
        /// configuration and logs in unless this is a retry. In automatic mode, it starts the
        /// search by itself.
        /// </summary>
        private void xANC210015_Load(object sender, EventArgs e)
        {
            // Any exception here, including the one thrown on the third failed automatic login,
            // ends in the catch below, which closes the form.
            try
            {
                FormNameBarStaticItem.Caption = Name;
                // CurrentStep is static and may hold a state left from an earlier run. Setting
                // Quiet first lets the early Close calls in this method pass the FormClosing
                // check.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                CLS_CompaniaBAL CompaniaBAL = new CLS_CompaniaBAL();
                // CompanyInfo stays in static state. Its RFC is later used to split the issued and
                // received counts in ProgressMetadata_EditValueChanged.
                CLS_SATProcess.CompanyInfo = CompaniaBAL.GetCompaniaInfo();
                if (CLS_SATProcess.CompanyInfo == null)
                {
                    MessageBox.Show("Falta configurar datos de la Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                    return;
                }
                CLS_GeneralConfig_BAL GeneralBAL = new CLS_GeneralConfig_BAL();
                CLS_SATProcess.GeneralConfig = GeneralBAL.GetGeneralConfigInfo();
                // An Id of zero or below, or an empty portal password, is treated the same as
                // having no configuration.
                if (CLS_SATProcess.GeneralConfig == null || CLS_SATProcess.GeneralConfig.Id <= 0 || string.IsNullOrEmpty(CLS_SATProcess.GeneralConfig.ContrasenaSAT))
                {
                    MessageBox.Show("Falta guardar la configuración general", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                    return;
                }
                // Example: with the template "Datos de la Empresa:   {0} - {1}", the RFC replaces
                // {0} and the company name replaces {1}.
                CompanyLabelControl.Text = string.Format(CompanyLabelControl.Text, CLS_SATProcess.CompanyInfo.Rfc, CLS_SATProcess.CompanyInfo.RazonSocial);
                // These four values copy the saved advanced options into the Advanced page. Start
                // later writes them back to GeneralConfig.
                DaysSpinEdit.Value = CLS_SATProcess.GeneralConfig.IntervalDays;
                TryMounthCheckEdit.Checked = CLS_SATProcess.GeneralConfig.TryMonth;
                PartDayInComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay1.ToString();
                PartDayReComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay2.ToString();
                InitialDateEdit.EditValue = DateTime.Today;
                FinalDateEdit.EditValue = DateTime.Today;
                // VerifyComplementsTable fills the combo, and index 0 makes its first entry the
                // default choice.
                CLS_SATProcess.VerifyComplementsTable(ComplementsComboBoxEdit);
                ComplementsComboBoxEdit.SelectedIndex = 0;
                if (!RetryProcess)
                {
                    if (IsAuto)
                    {
                        // Automatic login makes up to three attempts through a form shown at 5×5
                        // pixels. An attempt counts as good only when there is no error, the
                        // browser ended on the portal home page, and the issuer search option is
                        // present. On the third failed attempt, the exception closes the form.
                        var AttemptLogin = 0;
                        var AttemptContinue = true;
                        while (AttemptContinue)
                        {
                            AttemptLogin++;
                            var IsLogiError = true;
                            // A fresh login form is made for each attempt, and it is told the
                            // attempt number through AttemptLogin.
                            xANC100013 frmWeb = new xANC100013();
                            frmWeb.Size = new Size(5, 5);
                            frmWeb.AttemptLogin = AttemptLogin;
                            frmWeb.ShowDialog();
                            if (!string.IsNullOrEmpty(frmWeb.ErrorMessage))
                            {
                                IsLogiError = false;
                            }
                            else if (frmWeb.WebBrowserSAT == null)
                            {
                                IsLogiError = false;
                            }
                            else if (frmWeb.WebBrowserSAT != null)
                            {
                                // The URL string must equal PortalAddress exactly; any other
                                // landing page counts as a failed attempt.
                                if (frmWeb.WebBrowserSAT.Url.ToString() != CLS_SATProcess.PortalAddress)
                                {
                                    IsLogiError = false;
                                }
                                else if (frmWeb.WebBrowserSAT != null && frmWeb.WebBrowserSAT.Document != null && frmWeb.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_RdoTipoBusquedaEmisor") == null)
                                {
                                    IsLogiError = false;
                                }
                            }
                            // Example: if attempts 1 and 2 fail, the loop runs again. If attempt 3
                            // succeeds, IsLogiError is true, the throw is skipped and the loop
                            // stops.
                            if (!IsLogiError && AttemptLogin == 3)
                            {
                                throw new Exception("No se pudo iniciar sesión en SAT");
                            }
                            else if (IsLogiError == true)
                            {
                                AttemptContinue = false;
                            }
                        }
                    }
                    else
                    {
                        // The manual login is modal. Its outcome is read afterwards from the
                        // static xANC490010.WebSAT.
                        xANC490010 FormSAT = new xANC490010();
                        FormSAT.ShowDialog();
                        // In manual mode, the form closes when the login dialog leaves no browser
                        // session.
                        if (xANC490010.WebSAT == null)
                        {
                            Close();
                        }
                    }
                }
                // Cross-thread checks are turned off for the whole process here, not only for this
                // form.
                Control.CheckForIllegalCrossThreadCalls = false;
                // Suppressing script errors keeps pages from the portal from opening error dialogs
                // that would stop a search nobody sees.
                SatBrowserHide = new WebBrowser
                {
                    ScriptErrorsSuppressed = true
                };
                // The handler is attached once here and detached by the handler itself when the
                // search reaches a terminal step.
                SatBrowserHide.DocumentCompleted += SATWebBrowser_DocumentCompleted2;
                // Automatic runs take their parameters from the previously stored CurrentSettings.
                // Those settings must be filled before the form loads, and the click below then
                // rebuilds them from these controls.
                if (IsAuto)
                {
                    InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                    ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
                    InitialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                    FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                    // PerformClick runs StartBarButtonItem_ItemClick synchronously, still inside
                    // Load.
                    StartBarButtonItem.PerformClick();
                }
            }
            catch (Exception)
            {
                Close();
                return;
            }
        }

        /// <summary>
        /// This begins the search. It fills the settings, validates them, resets the per-run state,
        /// locks the UI, registers the chosen types, builds the search bar and opens the portal.
        /// The rest happens in SATWebBrowser_DocumentCompleted2 as pages load.
        /// </summary>
        private void StartBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The settings and configuration are written from the controls before validation. So a
            // start rejected by validation still changes the shared state.
            CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
            CLS_SATProcess.CurrentSettings.SaveInvoice = InvoicesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.SaveReceived = ReceivedCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.InitialDate = InitialDateEdit.DateTime;
            // The final date is pushed to the last second of the chosen day, so a single day runs
            // from 00:00:00 to 23:59:59. Without this, a search where the initial and final dates
            // are equal would cover an empty range.
            CLS_SATProcess.CurrentSettings.FinalDate = FinalDateEdit.DateTime.AddDays(1).AddSeconds(-1);
            // StartOn and EndOn are both stamped with the start time here.
            CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            // The same user initials are also written into every log entry by ImportCFDIs.
            CLS_SATProcess.CurrentSettings.ProcessUser = gUsuario.Iniciales;
            CLS_SATProcess.GeneralConfig.IntervalDays = (int)DaysSpinEdit.Value;
            CLS_SATProcess.GeneralConfig.TryMonth = TryMounthCheckEdit.Checked;
            CLS_SATProcess.GeneralConfig.PartDay1 = Convert.ToInt32(PartDayInComboBoxEdit.Text);
            CLS_SATProcess.GeneralConfig.PartDay2 = Convert.ToInt32(PartDayReComboBoxEdit.Text);
            // Both import retry counters start at 3 for each run.
            CLS_SATProcess.CurrentSettings.RetryImport = 3;
            CLS_SATProcess.CurrentSettings.RetryImportReceived = 3;
            if (!InvoicesCheckEdit.Checked && !ReceivedCheckEdit.Checked)
            {
                MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else if (InitialDateEdit.DateTime > FinalDateEdit.DateTime)
            {
                MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            CLS_SATProcess.CurrentSettings.Complement = CLS_SATProcess.GetValueFromCombo(ComplementsComboBoxEdit, ComplementsComboBoxEdit.Text);
            // In the complement combo, "-1" means nothing chosen and "0" means all. "0" is turned
            // into an empty filter.
            if (CLS_SATProcess.CurrentSettings.Complement == "-1")
            {
                MessageBox.Show("Seleccione el complemento a buscar o seleccione NO APLICA para encontrar todos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (CLS_SATProcess.CurrentSettings.Complement == "0")
            {
                CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            }
            // These checks run only after validation has passed, before any search state is reset.
            CLS_SATProcess.VerifySATProcessCFDIColumns();
            CLS_SATProcess.VerifySATProcessCANCColumns();
            CLS_SATProcess.VerifyMetadataColumns();
            // The per-run values are cleared so that a new search does not carry over values from
            // the previous run in static state.
            CLS_SATProcess.Times500Invoices = string.Empty;
            CLS_SATProcess.Times500Received = string.Empty;
            CLS_SATProcess.IsMetadata = true;
            // Start and the parameters are locked, and Stop is enabled, for the whole search.
            StartBarButtonItem.Enabled = false;
            StopBarButtonItem.Enabled = true;
            ParamsNavigationPane.Enabled = false;
            if (InvoicesCheckEdit.Checked)
            {
                // Each checked box registers its type. With both checked, two types take part in
                // the search and in the TotalCount below.
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);
            }
            if (ReceivedCheckEdit.Checked)
            {
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);
            }
            // Search progress is measured in seconds of the requested range times the number of
            // document types chosen. Example: one full day with both types gives 86399 * 2 =
            // 172798 units.
            double TotalCount = (CLS_SATProcess.CurrentSettings.FinalDate - CLS_SATProcess.CurrentSettings.InitialDate).TotalSeconds * CLS_SATProcess.CFDITypeSelected.Rows.Count;
            // The new bar copies the placeholder's size and position so it appears in the same
            // spot.
            CLS_SATProcess.ProgressMetadata = new ProgressBarControl();
            CLS_SATProcess.ProgressMetadata.Size = new Size(BusqProgressBarControl.Size.Width, BusqProgressBarControl.Size.Height);
            CLS_SATProcess.ProgressMetadata.Location = new Point(BusqProgressBarControl.Location.X, BusqProgressBarControl.Location.Y);
            CLS_SATProcess.ProgressMetadata.Properties.ShowTitle = true;
            // The tag holds "total|done" and is read back by ProgressMetadata_EditValueChanged.
            // That handler reads a third segment, so whatever updates the bar is expected to
            // append one. Until then, the exception that follows is swallowed there.
            CLS_SATProcess.ProgressMetadata.Tag = string.Format("{0}|{1}", TotalCount, 0);
            CLS_SATProcess.ProgressMetadata.EditValueChanged += ProgressMetadata_EditValueChanged;
            this.ProgresoGroupControl.Controls.Add(CLS_SATProcess.ProgressMetadata);
            BusqProgressBarControl.Visible = false;
            // The step and the link are set before Navigate, because the DocumentCompleted handler
            // compares both as soon as the home page loads.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
            CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
            SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
        }

        /// <summary>
        /// This handler drives the hidden browser as a state machine keyed on
        /// CLS_SATProcess.CurrentStep. Every page load moves the process forward one step. Once the
        /// step ends as SearchFinished or SearchFailed, the handler unhooks itself and hands off to
        /// the import. It unhooks first so that later navigations cannot start a second import.
        /// </summary>
        private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Every return inside this try still passes through the finally, which acts only when
            // the step is SearchFinished or SearchFailed.
            try
            {
                // Loads with no document are skipped without changing the step.
                if (SatBrowserHide.Document == null)
                {
                    return;
                }
                // Landing on these login pages means the portal dropped the session mid-search.
                // The exception routes the process into SearchFailed, and the metadata gathered so
                // far is still imported.
                if (SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/lofc.jsp") || SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon"))
                {
                    throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
                }
                // Steps other than these two (Quiet, OnlyRefresh and the terminal ones) do nothing
                // in the switch.
                switch (CLS_SATProcess.CurrentStep)
                {
                    case CLS_SATProcess.SATStep.GoToSelectCFDIType:
                        // Example: after both types have been marked finished, reloading the
                        // portal home lands here, CanFindCFDIType fails and the search ends.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress && CLS_SATProcess.CanFindCFDIType())
                        {
                            SearchCFDI();
                        }
                        else
                        {
                            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                        }
                        break;
                    case CLS_SATProcess.SATStep.IntoSelectCFDIType:
                        // The navigated link and the current type must both match before a page is
                        // processed. A load for the other query page, or a repeated load, is
                        // therefore ignored.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                        {
                            GetInvoices();
                        }
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                        {
                            GetReceived();
                        }
                        break;
                }
                return;
            }
            catch (Exception Ex)
            {
                // The message is kept in Comments so that the finally block can show it and the
                // run's settings keep it.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
                CLS_SATProcess.CurrentSettings.Comments = Ex.Message;
                return;
            }
            finally
            {
                // The finished and failed branches cannot both run, because CurrentStep holds one
                // value.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
                {
                    // A normal finish clears any earlier message. A user stop then replaces it
                    // with the stop note.
                    CLS_SATProcess.CurrentSettings.Comments = string.Empty;
                    if (IsCancelledByUser)
                    {
                        CLS_SATProcess.CurrentSettings.Comments = "Proceso detenido por el usuario";
                    }
                    SatBrowserHide.DocumentCompleted -= SATWebBrowser_DocumentCompleted2;
                    ExecuteImport();
                }
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                {
                    // Even after a failure, the import still runs over whatever rows are already
                    // in dtMetadata.
                    MessageBox.Show(string.Format("Error en la conexión.{1}Error: {0}", CLS_SATProcess.CurrentSettings.Comments, "\n"), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SatBrowserHide.DocumentCompleted -= SATWebBrowser_DocumentCompleted2;
                    ExecuteImport();
                }
            }
        }

        /// <summary>
        /// This processes one issued-invoice query page. When SelectByDate reports a message, the
        /// method waits for the next page load rather than continuing. ExpiredNumClickSearch set
        /// means the ranges are mid-way and must not be reset. Only when it is clear is the type
        /// marked finished and the portal home reloaded, so the next type can be picked.
        /// </summary>
        private void GetInvoices()
        {
            // The current type is set again here, in case a later page load for this type arrives
            // after SearchCFDI.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;
            // Only NextRankInvoice is an instance call; the other calls in this method use static
            // state.
            CLS_SATProcess CLS = new CLS_SATProcess();
            // A non-empty message from SelectByDate leaves the step unchanged, so the next load of
            // this page enters the method again.
            if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide)))
            {
                return;
            }
            if (!CLS_SATProcess.ExpiredNumClickSearch)
            {
                CLS_SATProcess.SetInitialsRanksInvoice(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Invoice);
            }
            // The flag is read again after this call, because NextRankInvoice can change it.
            CLS.NextRankInvoice(SatBrowserHide, SATProgress);
            if (!CLS_SATProcess.ExpiredNumClickSearch)
            {
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                // Going back to the home page with step GoToSelectCFDIType lets SearchCFDI pick
                // the next type, or lets the search end.
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }

        /// <summary>
        /// This mirrors GetInvoices for received documents, using the separate received-side expiry
        /// flag and range set.
        /// </summary>
        private void GetReceived()
        {
            // The received side reads ExpiredNumClickSearchReceived, so the issued-side flag does
            // not affect it.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;
            CLS_SATProcess CLS = new CLS_SATProcess();
            if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide)))
            {
                return;
            }
            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
            {
                CLS_SATProcess.SetInitialsRanksReceived(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Received);
            }
            // The flag is read again after this call, because NextRankReceived can change it.
            CLS.NextRankReceived(SatBrowserHide, SATProgress);
            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
            {
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }

        /// <summary>
        /// This picks the next unfinished type and opens its query page. The step is set before
        /// Navigate, because DocumentCompleted may read it as soon as the page loads.
        /// </summary>
        private void SearchCFDI()
        {
            // GetNextType decides which of the registered types is searched next.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.GetNextType();
            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
            {
                // The links, including the trailing slash, must match the exact strings compared
                // in the IntoSelectCFDIType case, or the loaded page is ignored.
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/";
            }
            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
            {
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/";
            }
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
            SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
        }

        /// <summary>
        /// The import is deferred to the timer tick instead of being run here. That keeps it out of
        /// the browser's DocumentCompleted call stack, and the tick follows the timer's interval of
        /// 5000 ms.
        /// </summary>
        private void ExecuteImport()
        {
            ResultTimer.Enabled = true;
            ResultTimer.Start();
        }

        /// <summary>
        /// This walks every row gathered in dtMetadata. For each row it saves the master record and
        /// its comprobante, logs the outcome, and returns the table of per-row results shown by
        /// xANC370010.
        /// </summary>
        public DataTable ImportCFDIs()
        {
            // Only the log repository is given CONFIG.CONN_STRING_BOOK here; the other
            // repositories are created with their defaults.
            CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL()
            {
                ConnectionString = CONFIG.CONN_STRING_BOOK
            };
            CLS_gMaestraSAT_BAL gMaestraRepo = new CLS_gMaestraSAT_BAL();
            CLS_gComproanteSAT_BAL gComponenteRepo = new CLS_gComproanteSAT_BAL();
            CLS_SATProcess SATProcess = new CLS_SATProcess();
            // Each row advances the import bar by an equal share of 100. Example: 400 rows give
            // 0.25 per row. With zero rows, the divisor becomes 1 so that no division by zero
            // occurs, and the loop does not run.
            ProgressAmount = 100.0 / (CLS_SATProcess.dtMetadata.Rows.Count > 0 ? CLS_SATProcess.dtMetadata.Rows.Count : 1);
            ProgressCounter = 0;
            // Counter is 1-based, so the first row shows "1 de N".
            int Counter = 0;
            CLS_ImportarCFDISAT ImportarCFDISAT = new CLS_ImportarCFDISAT();
            // A failing row does not stop the loop. Its message, cut to 1000 characters, becomes
            // the result, and the finally block logs every row as either OK or that message.
            foreach (DataRow dr in CLS_SATProcess.dtMetadata.Rows)
            {
                // Progress moves before the row is processed, so the label names the row currently
                // being worked on.
                IncrementProgress(++Counter, dr["UUID"].ToString());
                string ProcessResult = string.Empty;
                // A default object is created first, so the finally block has something to log
                // even if GetMaestraFromMetadata throws.
                var gMaestraInfo = new CLS_gMaestraInfo();
                try
                {
                    gMaestraInfo = SATProcess.GetMaestraFromMetadata(dr);
                    // The row enters the result table before any save. SetResultToImported in the
                    // finally block then fills in its outcome by UUID, whether the save worked or
                    // failed.
                    ImportarCFDISAT.AddRowToImported(gMaestraInfo);
                    // The returned ID is stored before the comprobante and the log entry are
                    // written, because both depend on it. If the save throws, the log records the
                    // ID the object held before the save.
                    gMaestraInfo.ID = gMaestraRepo.SaveMetadata(gMaestraInfo);
                    gComponenteRepo.SaveMetadata(SATProcess.GetComprobanteFromMaestra(gMaestraInfo));
                    // Cancelled documents get an extra status-date update after both saves.
                    if (gMaestraInfo.Cancelado)
                    {
                        gMaestraRepo.ActualizarFechaEstatusSAT(gMaestraInfo);
                    }
                    // Both continue statements still run the finally block before the next row.
                    continue;
                }
                catch (Exception ex)
                {
                    // A long message is cut to 1000 characters, and "..." is passed to StringLimit
                    // for the cut.
                    ProcessResult = Funciones.StringLimit(ex.Message, 1000, "...");
                    continue;
                }
                finally
                {
                    BitacoraBAL.Save(new CLS_BitacoraInfo()
                    {
                        IdgMaestra = gMaestraInfo.ID,
                        Origen = gMaestraInfo.Origen,
                        Message = !string.IsNullOrEmpty(ProcessResult) ? ProcessResult : "OK",
                        Evento = "Importación",
                        FechaImportacion = DateTime.Now,
                        FechaDeEvento = DateTime.Now,
                        Usuario = gUsuario.Iniciales,
                        FileName = string.Empty,
                        FullFileName = string.Empty,
                        XML = string.Empty,
                        Id = 0
                    });
                    // A row counts as successful only when no message was captured.
                    ImportarCFDISAT.SetResultToImported(gMaestraInfo.uuid, !string.IsNullOrEmpty(ProcessResult) ? ProcessResult : "OK", string.IsNullOrEmpty(ProcessResult));
                }
            }
            // dtImported holds one row for each metadata row processed.
            return ImportarCFDISAT.dtImported;
        }

        /// <summary>
        /// Example: with 3 rows, ProgressAmount is 33.33. After row 2, the counter is 66.67 and the
        /// bar shows 67; after row 3, it shows 100.
        /// </summary>
        private void IncrementProgress(int i, string uuid)
        {
            ProgressCounter += ProgressAmount;
            var MyInt = (int)Math.Round(ProgressCounter);
            GralProgressBarControl.EditValue = MyInt;
            ImportLabelControl.Text = string.Format("Progreso de Importación {0} de {1} [{2}]", i, CLS_SATProcess.dtMetadata.Rows.Count, uuid);
            // The import runs on the UI thread. DoEvents lets the bar and the label repaint
            // between rows.
            Application.DoEvents();
        }

        private void ShowResult()
        {
        }

        /// <summary>
        /// The timer is stopped first so the tick fires only once. After the result dialog closes,
        /// the form closes itself. That close is allowed because the step is already terminal.
        /// </summary>
        private void ResultTimer_Tick(object sender, EventArgs e)
        {
            ResultTimer.Stop();
            // Stop is disabled before the import starts, since the search is already over.
            StopBarButtonItem.Enabled = false;
            // The import runs on the UI thread from the timer tick, and the label and bar stay
            // painted through the DoEvents calls in IncrementProgress.
            var ImportCFDIsResult = ImportCFDIs();
            // The result form receives the run's dates, so its final date is the stretched value
            // ending at 23:59:59.
            new xANC370010() { dtResult = ImportCFDIsResult, FechaInicial = CLS_SATProcess.CurrentSettings.InitialDate, FechaFinal = CLS_SATProcess.CurrentSettings.FinalDate }.ShowDialog();
            // Close succeeds here because the step is already SearchFinished or SearchFailed.
            Close();
        }

        private void xANC210015_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While a search step is in progress, closing the form is refused, since the hidden
            // browser is still driving the portal. Only the idle state and the terminal or refresh
            // states let the window close.
            bool Continue = false;
            if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet |
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished |
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed |
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh)
            {
                Continue = true;
            }
            if (!Continue)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Cancelling the close keeps the form, and its hidden browser, alive until the
                // search ends.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Stopping takes effect only when the user confirms.
        /// </summary>
        private void StopBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MessageBox.Show("¿Realmente desea detener la búsqueda?", "Confirmar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Stopping does not abort the page in flight. It marks all ranges and types as
                // done, so the next page load finds nothing left to search and finishes as a
                // user-stopped search.
                CLS_SATProcess.SetAllRanksAsProcessed();
                CLS_SATProcess.SetAllCFDITypeAsFinished();
                // Disabling Stop prevents a second request. Start stays disabled, because the run
                // continues to the import.
                StopBarButtonItem.Enabled = false;
                IsCancelledByUser = true;
            }
        }

        /// <summary>
        /// This refreshes the search label and the per-side counts whenever the search bar moves.
        /// Issued and received rows are told apart by whether the company RFC is the issuer or the
        /// receiver. Errors are ignored so that a label update never breaks the search.
        /// </summary>
        private void ProgressMetadata_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Example: a Tag of "172798|0" splits into only two parts. Reading index 2 then
                // throws, and the empty catch swallows it, so no label changes.
                var VarMetadata = CLS_SATProcess.ProgressMetadata.Tag.ToString().Split('|');
                // The dates shown are CurrentInitialDate and CurrentFinalDate, formatted as
                // day-month-year with the hour in 24-hour time.
                BusquedaLabelControl.Text = string.Format("Progreso de Búsqueda de {0} ({1} a {2})", VarMetadata[2].ToString(), CLS_SATProcess.CurrentInitialDate.ToString("dd-MM-yyyy H:mm:ss"), CLS_SATProcess.CurrentFinalDate.ToString("dd-MM-yyyy H:mm:ss"));
                if (CLS_SATProcess.dtMetadata.Rows != null)
                {
                    // Example: for RFC AAA010101AAA, the filters are RFCEmisor='AAA010101AAA' and
                    // RFCReceptor='AAA010101AAA', evaluated by DataTable.Select.
                    var EmitidosText = string.Format("{0}='{1}'", "RFCEmisor", CLS_SATProcess.CompanyInfo.Rfc);
                    var RecibidosText = string.Format("{0}='{1}'", "RFCReceptor", CLS_SATProcess.CompanyInfo.Rfc);
                    InvoicesLabelControl.Text = string.Format("Emitidos: {0}", CLS_SATProcess.dtMetadata.Select(EmitidosText).Length);
                    ReceivedLabelControl.Text = string.Format("Recibidos: {0}", CLS_SATProcess.dtMetadata.Select(RecibidosText).Length);
                    // The total counts every row, so it can exceed the sum of the issued and
                    // received counts when a row matches neither filter.
                    TotalLabelControl.Text = string.Format("Total: {0}", CLS_SATProcess.dtMetadata.Rows.Count);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// components is disposed only when it is not null; the base form then releases the rest.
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
        /// This builds and places the ribbon, the parameter pages, the progress group and the
        /// result timer. It wires Load, FormClosing, the Start and Stop clicks and the timer tick
        /// to the handlers above. The values it sets, such as 30 days and empty dates, are defaults
        /// that Load replaces.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem3 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem4 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem5 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem6 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem7 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC390010));
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem8 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem9 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem22 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem23 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem10 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem24 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem25 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem11 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem26 = new DevExpress.Utils.ToolTipTitleItem();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            panelControl7 = new DevExpress.XtraEditors.PanelControl();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            ProgresoGroupControl = new DevExpress.XtraEditors.GroupControl();
            TotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            ReceivedLabelControl = new DevExpress.XtraEditors.LabelControl();
            InvoicesLabelControl = new DevExpress.XtraEditors.LabelControl();
            ImportLabelControl = new DevExpress.XtraEditors.LabelControl();
            BusquedaLabelControl = new DevExpress.XtraEditors.LabelControl();
            GralProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            BusqProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            PartDayReComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            TryMounthCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            PartDayInComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            DaysSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            FinalDateEdit = new DevExpress.XtraEditors.DateEdit();
            ComplementsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            InitialDateEdit = new DevExpress.XtraEditors.DateEdit();
            ReceivedCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            InvoicesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            panelControl6 = new DevExpress.XtraEditors.PanelControl();
            CompanyLabelControl = new DevExpress.XtraEditors.LabelControl();
            GeneralRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ProcessPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            StartBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            StopBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            ResultTimer = new System.Windows.Forms.Timer();
            ParamsNavigationPane = new DevExpress.XtraBars.Navigation.NavigationPane();
            BasicNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            AdvancedNavigationPage = new DevExpress.XtraBars.Navigation.NavigationPage();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            groupControl3 = new DevExpress.XtraEditors.GroupControl();
            groupControl4 = new DevExpress.XtraEditors.GroupControl();
            groupControl5 = new DevExpress.XtraEditors.GroupControl();
            groupControl6 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)RibbonControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ClientPanel).BeginInit();
            ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GeneralSmallImageCollection).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemProgressBar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl7).BeginInit();
            panelControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ProgresoGroupControl).BeginInit();
            ProgresoGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GralProgressBarControl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BusqProgressBarControl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PartDayReComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TryMounthCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PartDayInComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DaysSpinEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)FinalDateEdit.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)FinalDateEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ComplementsComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)InitialDateEdit.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)InitialDateEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ReceivedCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)InvoicesCheckEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControl6).BeginInit();
            panelControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ParamsNavigationPane).BeginInit();
            ParamsNavigationPane.SuspendLayout();
            BasicNavigationPage.SuspendLayout();
            AdvancedNavigationPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupControl3).BeginInit();
            groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl4).BeginInit();
            groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl5).BeginInit();
            groupControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl6).BeginInit();
            groupControl6.SuspendLayout();
            SuspendLayout();
            // 
            // RibbonControl
            // 
            RibbonControl.ExpandCollapseItem.Id = 0;
            RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] { StartBarButtonItem, StopBarButtonItem });
            RibbonControl.MaxItemId = 12;
            RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { GeneralRibbonPage });
            RibbonControl.Size = new System.Drawing.Size(790, 130);
            RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            ClientPanel.Controls.Add(panelControl1);
            ClientPanel.Location = new System.Drawing.Point(0, 130);
            ClientPanel.Size = new System.Drawing.Size(790, 438);
            // 
            // GeneralSmallImageCollection
            // 
            GeneralSmallImageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("GeneralSmallImageCollection.ImageStream");
            GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(panelControl7);
            panelControl1.Controls.Add(panelControl6);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl1.Location = new System.Drawing.Point(0, 0);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(790, 438);
            panelControl1.TabIndex = 0;
            // 
            // panelControl7
            // 
            panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl7.Controls.Add(layoutControl1);
            panelControl7.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControl7.Location = new System.Drawing.Point(0, 24);
            panelControl7.Name = "panelControl7";
            panelControl7.Size = new System.Drawing.Size(790, 414);
            panelControl7.TabIndex = 1;
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(ParamsNavigationPane);
            layoutControl1.Controls.Add(ProgresoGroupControl);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1008, 203, 250, 350);
            layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            layoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new System.Drawing.Size(790, 414);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // ProgresoGroupControl
            // 
            ProgresoGroupControl.Controls.Add(TotalLabelControl);
            ProgresoGroupControl.Controls.Add(ReceivedLabelControl);
            ProgresoGroupControl.Controls.Add(InvoicesLabelControl);
            ProgresoGroupControl.Controls.Add(ImportLabelControl);
            ProgresoGroupControl.Controls.Add(BusquedaLabelControl);
            ProgresoGroupControl.Controls.Add(GralProgressBarControl);
            ProgresoGroupControl.Controls.Add(BusqProgressBarControl);
            ProgresoGroupControl.Location = new System.Drawing.Point(12, 205);
            ProgresoGroupControl.Name = "ProgresoGroupControl";
            ProgresoGroupControl.Size = new System.Drawing.Size(766, 197);
            ProgresoGroupControl.TabIndex = 2;
            ProgresoGroupControl.Text = "Progreso";
            // 
            // TotalLabelControl
            // 
            TotalLabelControl.Location = new System.Drawing.Point(16, 90);
            TotalLabelControl.Name = "TotalLabelControl";
            TotalLabelControl.Size = new System.Drawing.Size(37, 13);
            TotalLabelControl.TabIndex = 6;
            TotalLabelControl.Text = "Total: 0";
            // 
            // ReceivedLabelControl
            // 
            ReceivedLabelControl.Location = new System.Drawing.Point(16, 71);
            ReceivedLabelControl.Name = "ReceivedLabelControl";
            ReceivedLabelControl.Size = new System.Drawing.Size(61, 13);
            ReceivedLabelControl.TabIndex = 5;
            ReceivedLabelControl.Text = "Recibidos : 0";
            // 
            // InvoicesLabelControl
            // 
            InvoicesLabelControl.Location = new System.Drawing.Point(16, 52);
            InvoicesLabelControl.Name = "InvoicesLabelControl";
            InvoicesLabelControl.Size = new System.Drawing.Size(52, 13);
            InvoicesLabelControl.TabIndex = 4;
            InvoicesLabelControl.Text = "Emitidos: 0";
            // 
            // ImportLabelControl
            // 
            ImportLabelControl.Location = new System.Drawing.Point(5, 144);
            ImportLabelControl.Name = "ImportLabelControl";
            ImportLabelControl.Size = new System.Drawing.Size(118, 13);
            ImportLabelControl.TabIndex = 3;
            ImportLabelControl.Text = "Progreso de Importación";
            // 
            // BusquedaLabelControl
            // 
            BusquedaLabelControl.Location = new System.Drawing.Point(7, 33);
            BusquedaLabelControl.Name = "BusquedaLabelControl";
            BusquedaLabelControl.Size = new System.Drawing.Size(108, 13);
            BusquedaLabelControl.TabIndex = 2;
            BusquedaLabelControl.Text = "Progreso de Búsqueda";
            // 
            // GralProgressBarControl
            // 
            GralProgressBarControl.Location = new System.Drawing.Point(5, 163);
            GralProgressBarControl.MenuManager = RibbonControl;
            GralProgressBarControl.Name = "GralProgressBarControl";
            GralProgressBarControl.Properties.ShowTitle = true;
            GralProgressBarControl.Size = new System.Drawing.Size(742, 18);
            GralProgressBarControl.TabIndex = 0;
            // 
            // BusqProgressBarControl
            // 
            BusqProgressBarControl.Location = new System.Drawing.Point(5, 109);
            BusqProgressBarControl.MenuManager = RibbonControl;
            BusqProgressBarControl.Name = "BusqProgressBarControl";
            BusqProgressBarControl.Properties.ShowTitle = true;
            BusqProgressBarControl.Size = new System.Drawing.Size(742, 18);
            BusqProgressBarControl.TabIndex = 1;
            // 
            // PartDayReComboBoxEdit
            // 
            PartDayReComboBoxEdit.Location = new System.Drawing.Point(192, 49);
            PartDayReComboBoxEdit.MenuManager = RibbonControl;
            PartDayReComboBoxEdit.Name = "PartDayReComboBoxEdit";
            PartDayReComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            PartDayReComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            PartDayReComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            PartDayReComboBoxEdit.Properties.Items.AddRange(new object[] { "1", "2", "3", "4", "6", "8", "12", "24", "48", "96" });
            PartDayReComboBoxEdit.Properties.NullText = "1";
            PartDayReComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            PartDayReComboBoxEdit.Size = new System.Drawing.Size(55, 20);
            toolTipTitleItem1.Text = "Divisiones del día de Recibidos";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Seleccione las divisiones del día de Recibidos.\r\nCuando la búsqueda se realice por día (Rango de días=1) entonces se podrá establecer divisiones del mismo.";
            toolTipTitleItem2.LeftIndent = 6;
            toolTipTitleItem2.Text = "Contoso";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);
            PartDayReComboBoxEdit.SuperTip = superToolTip1;
            PartDayReComboBoxEdit.TabIndex = 3;
            // 
            // labelControl8
            // 
            labelControl8.Location = new System.Drawing.Point(25, 52);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new System.Drawing.Size(141, 13);
            labelControl8.TabIndex = 5;
            labelControl8.Text = "Número de divisiones por día:";
            // 
            // TryMounthCheckEdit
            // 
            TryMounthCheckEdit.Location = new System.Drawing.Point(25, 27);
            TryMounthCheckEdit.MenuManager = RibbonControl;
            TryMounthCheckEdit.Name = "TryMounthCheckEdit";
            TryMounthCheckEdit.Properties.Caption = "Intentar buscar meses completos";
            TryMounthCheckEdit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            TryMounthCheckEdit.Size = new System.Drawing.Size(222, 19);
            toolTipTitleItem3.Text = "¿Meses Completos?";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = resources.GetString("toolTipItem10.Text");
            toolTipTitleItem4.LeftIndent = 6;
            toolTipTitleItem4.Text = "Contoso";
            superToolTip2.Items.Add(toolTipTitleItem3);
            superToolTip2.Items.Add(toolTipItem2);
            superToolTip2.Items.Add(toolTipSeparatorItem1);
            superToolTip2.Items.Add(toolTipTitleItem4);
            TryMounthCheckEdit.SuperTip = superToolTip2;
            TryMounthCheckEdit.TabIndex = 2;
            // 
            // labelControl7
            // 
            labelControl7.Location = new System.Drawing.Point(25, 56);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new System.Drawing.Size(141, 13);
            labelControl7.TabIndex = 1;
            labelControl7.Text = "Número de divisiones por día:";
            // 
            // labelControl3
            // 
            labelControl3.Location = new System.Drawing.Point(25, 30);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new System.Drawing.Size(176, 13);
            labelControl3.TabIndex = 2;
            labelControl3.Text = "Número de días de división de fecha:";
            // 
            // PartDayInComboBoxEdit
            // 
            PartDayInComboBoxEdit.Location = new System.Drawing.Point(207, 53);
            PartDayInComboBoxEdit.MenuManager = RibbonControl;
            PartDayInComboBoxEdit.Name = "PartDayInComboBoxEdit";
            PartDayInComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            PartDayInComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            PartDayInComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            PartDayInComboBoxEdit.Properties.Items.AddRange(new object[] { "1", "2", "3", "4", "6", "8", "12", "24", "48", "96" });
            PartDayInComboBoxEdit.Properties.NullText = "1";
            PartDayInComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            PartDayInComboBoxEdit.Size = new System.Drawing.Size(55, 20);
            toolTipTitleItem5.Text = "Divisiones del día de Emitidos";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Seleccione las divisiones del día de Emitidos.\r\nCuando la búsqueda se realice por día (Rango de días=1) entonces se podrá establecer divisiones del mismo.";
            toolTipTitleItem6.LeftIndent = 6;
            toolTipTitleItem6.Text = "Contoso";
            superToolTip3.Items.Add(toolTipTitleItem5);
            superToolTip3.Items.Add(toolTipItem3);
            superToolTip3.Items.Add(toolTipSeparatorItem2);
            superToolTip3.Items.Add(toolTipTitleItem6);
            PartDayInComboBoxEdit.SuperTip = superToolTip3;
            PartDayInComboBoxEdit.TabIndex = 1;
            // 
            // DaysSpinEdit
            // 
            DaysSpinEdit.EditValue = new decimal(new int[] { 30, 0, 0, 0 });
            DaysSpinEdit.Location = new System.Drawing.Point(207, 27);
            DaysSpinEdit.MenuManager = RibbonControl;
            DaysSpinEdit.Name = "DaysSpinEdit";
            DaysSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            DaysSpinEdit.Properties.IsFloatValue = false;
            DaysSpinEdit.Properties.Mask.EditMask = "N00";
            DaysSpinEdit.Size = new System.Drawing.Size(55, 20);
            toolTipTitleItem7.Text = "Rango de Días de Emitidos";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = resources.GetString("toolTipItem11.Text");
            toolTipTitleItem8.LeftIndent = 6;
            toolTipTitleItem8.Text = "Contoso";
            superToolTip4.Items.Add(toolTipTitleItem7);
            superToolTip4.Items.Add(toolTipItem4);
            superToolTip4.Items.Add(toolTipSeparatorItem3);
            superToolTip4.Items.Add(toolTipTitleItem8);
            DaysSpinEdit.SuperTip = superToolTip4;
            DaysSpinEdit.TabIndex = 0;
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(5, 55);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(58, 13);
            labelControl2.TabIndex = 5;
            labelControl2.Text = "Fecha Final:";
            // 
            // labelControl4
            // 
            labelControl4.Location = new System.Drawing.Point(11, 48);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new System.Drawing.Size(69, 13);
            labelControl4.TabIndex = 3;
            labelControl4.Text = "Complemento:";
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(5, 29);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(63, 13);
            labelControl1.TabIndex = 4;
            labelControl1.Text = "Fecha Inicial:";
            // 
            // FinalDateEdit
            // 
            FinalDateEdit.EditValue = null;
            FinalDateEdit.Location = new System.Drawing.Point(80, 52);
            FinalDateEdit.MenuManager = RibbonControl;
            FinalDateEdit.Name = "FinalDateEdit";
            FinalDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            FinalDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            FinalDateEdit.Size = new System.Drawing.Size(177, 20);
            toolTipTitleItem9.Text = "Fecha Final";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Establezca la fecha final a buscar.";
            toolTipTitleItem10.LeftIndent = 6;
            toolTipTitleItem10.Text = "Contoso";
            superToolTip5.Items.Add(toolTipTitleItem9);
            superToolTip5.Items.Add(toolTipItem5);
            superToolTip5.Items.Add(toolTipSeparatorItem4);
            superToolTip5.Items.Add(toolTipTitleItem10);
            FinalDateEdit.SuperTip = superToolTip5;
            FinalDateEdit.TabIndex = 3;
            // 
            // ComplementsComboBoxEdit
            // 
            ComplementsComboBoxEdit.Location = new System.Drawing.Point(6, 67);
            ComplementsComboBoxEdit.MenuManager = RibbonControl;
            ComplementsComboBoxEdit.Name = "ComplementsComboBoxEdit";
            ComplementsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ComplementsComboBoxEdit.Size = new System.Drawing.Size(317, 20);
            toolTipTitleItem11.Text = "Complemento";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Especifique en caso de que requiera buscar comprobantes con algún complemento en específico.";
            toolTipTitleItem12.LeftIndent = 6;
            toolTipTitleItem12.Text = "Contoso";
            superToolTip6.Items.Add(toolTipTitleItem11);
            superToolTip6.Items.Add(toolTipItem6);
            superToolTip6.Items.Add(toolTipTitleItem12);
            ComplementsComboBoxEdit.SuperTip = superToolTip6;
            ComplementsComboBoxEdit.TabIndex = 4;
            // 
            // InitialDateEdit
            // 
            InitialDateEdit.EditValue = null;
            InitialDateEdit.Location = new System.Drawing.Point(80, 26);
            InitialDateEdit.MenuManager = RibbonControl;
            InitialDateEdit.Name = "InitialDateEdit";
            InitialDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            InitialDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            InitialDateEdit.Size = new System.Drawing.Size(177, 20);
            toolTipTitleItem13.Text = "Fecha Inicial";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Establezca la fecha inicial a buscar.";
            toolTipTitleItem14.LeftIndent = 6;
            toolTipTitleItem14.Text = "Contoso";
            superToolTip7.Items.Add(toolTipTitleItem13);
            superToolTip7.Items.Add(toolTipItem7);
            superToolTip7.Items.Add(toolTipSeparatorItem5);
            superToolTip7.Items.Add(toolTipTitleItem14);
            InitialDateEdit.SuperTip = superToolTip7;
            InitialDateEdit.TabIndex = 2;
            // 
            // ReceivedCheckEdit
            // 
            ReceivedCheckEdit.Location = new System.Drawing.Point(92, 23);
            ReceivedCheckEdit.MenuManager = RibbonControl;
            ReceivedCheckEdit.Name = "ReceivedCheckEdit";
            ReceivedCheckEdit.Properties.Caption = "Recibidos";
            ReceivedCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem15.Text = "Recibidos";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Seleccione esta opción para buscar comprobantes recibidos.";
            toolTipTitleItem16.LeftIndent = 6;
            toolTipTitleItem16.Text = "Contoso";
            superToolTip8.Items.Add(toolTipTitleItem15);
            superToolTip8.Items.Add(toolTipItem8);
            superToolTip8.Items.Add(toolTipSeparatorItem6);
            superToolTip8.Items.Add(toolTipTitleItem16);
            ReceivedCheckEdit.SuperTip = superToolTip8;
            ReceivedCheckEdit.TabIndex = 1;
            // 
            // InvoicesCheckEdit
            // 
            InvoicesCheckEdit.Location = new System.Drawing.Point(11, 23);
            InvoicesCheckEdit.MenuManager = RibbonControl;
            InvoicesCheckEdit.Name = "InvoicesCheckEdit";
            InvoicesCheckEdit.Properties.Caption = "Emitidos";
            InvoicesCheckEdit.Size = new System.Drawing.Size(75, 19);
            toolTipTitleItem17.Text = "Emitidos";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Seleccione esta opción para buscar comprobantes emitidos.";
            toolTipTitleItem18.LeftIndent = 6;
            toolTipTitleItem18.Text = "Contoso";
            superToolTip9.Items.Add(toolTipTitleItem17);
            superToolTip9.Items.Add(toolTipItem9);
            superToolTip9.Items.Add(toolTipSeparatorItem7);
            superToolTip9.Items.Add(toolTipTitleItem18);
            InvoicesCheckEdit.SuperTip = superToolTip9;
            InvoicesCheckEdit.TabIndex = 0;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.CustomizationFormText = "Root";
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem3, layoutControlItem4 });
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Size = new System.Drawing.Size(790, 414);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = ProgresoGroupControl;
            layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            layoutControlItem3.Location = new System.Drawing.Point(0, 193);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(770, 201);
            layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // panelControl6
            // 
            panelControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl6.Controls.Add(CompanyLabelControl);
            panelControl6.Dock = System.Windows.Forms.DockStyle.Top;
            panelControl6.Location = new System.Drawing.Point(0, 0);
            panelControl6.Name = "panelControl6";
            panelControl6.Size = new System.Drawing.Size(790, 24);
            panelControl6.TabIndex = 0;
            // 
            // CompanyLabelControl
            // 
            CompanyLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            CompanyLabelControl.Appearance.Options.UseFont = true;
            CompanyLabelControl.Location = new System.Drawing.Point(19, 6);
            CompanyLabelControl.Name = "CompanyLabelControl";
            CompanyLabelControl.Size = new System.Drawing.Size(207, 16);
            CompanyLabelControl.TabIndex = 0;
            CompanyLabelControl.Text = "Datos de la Empresa:   {0} - {1}";
            // 
            // GeneralRibbonPage
            // 
            GeneralRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { ProcessPageGroup });
            GeneralRibbonPage.Name = "GeneralRibbonPage";
            GeneralRibbonPage.Text = "General";
            // 
            // ProcessPageGroup
            // 
            ProcessPageGroup.ItemLinks.Add(StartBarButtonItem);
            ProcessPageGroup.ItemLinks.Add(StopBarButtonItem);
            ProcessPageGroup.Name = "ProcessPageGroup";
            ProcessPageGroup.Text = "Proceso";
            // 
            // StartBarButtonItem
            // 
            StartBarButtonItem.Caption = "Iniciar";
            StartBarButtonItem.Id = 9;
            StartBarButtonItem.ImageOptions.LargeImage = (System.Drawing.Image)resources.GetObject("StartBarButtonItem.ImageOptions.LargeImage");
            StartBarButtonItem.Name = "StartBarButtonItem";
            StartBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipTitleItem19.Text = "Iniciar";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Pulse para iniciar el proceso de búsqueda e importación.";
            toolTipTitleItem20.LeftIndent = 6;
            toolTipTitleItem20.Text = "Contoso";
            superToolTip10.Items.Add(toolTipTitleItem19);
            superToolTip10.Items.Add(toolTipItem10);
            superToolTip10.Items.Add(toolTipSeparatorItem8);
            superToolTip10.Items.Add(toolTipTitleItem20);
            StartBarButtonItem.SuperTip = superToolTip10;
            StartBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(StartBarButtonItem_ItemClick);
            // 
            // StopBarButtonItem
            // 
            StopBarButtonItem.Caption = "Detener";
            StopBarButtonItem.Enabled = false;
            StopBarButtonItem.Id = 10;
            StopBarButtonItem.ImageOptions.LargeImage = (System.Drawing.Image)resources.GetObject("StopBarButtonItem.ImageOptions.LargeImage");
            StopBarButtonItem.Name = "StopBarButtonItem";
            toolTipTitleItem21.Text = "Detener";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "Pulse para detener el proceso de búsqueda.";
            toolTipTitleItem22.LeftIndent = 6;
            toolTipTitleItem22.Text = "Contoso";
            superToolTip11.Items.Add(toolTipTitleItem21);
            superToolTip11.Items.Add(toolTipItem11);
            superToolTip11.Items.Add(toolTipSeparatorItem9);
            superToolTip11.Items.Add(toolTipTitleItem22);
            StopBarButtonItem.SuperTip = superToolTip11;
            StopBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(StopBarButtonItem_ItemClick);
            // 
            // ResultTimer
            // 
            ResultTimer.Interval = 5000;
            ResultTimer.Tick += new System.EventHandler(ResultTimer_Tick);
            // 
            // ParamsNavigationPane
            // 
            ParamsNavigationPane.Controls.Add(BasicNavigationPage);
            ParamsNavigationPane.Controls.Add(AdvancedNavigationPage);
            ParamsNavigationPane.Location = new System.Drawing.Point(12, 12);
            ParamsNavigationPane.Name = "ParamsNavigationPane";
            ParamsNavigationPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] { BasicNavigationPage, AdvancedNavigationPage });
            ParamsNavigationPane.RegularSize = new System.Drawing.Size(766, 189);
            ParamsNavigationPane.SelectedPage = BasicNavigationPage;
            ParamsNavigationPane.Size = new System.Drawing.Size(766, 189);
            ParamsNavigationPane.TabIndex = 7;
            ParamsNavigationPane.Text = "navigationPane1";
            // 
            // BasicNavigationPage
            // 
            BasicNavigationPage.Caption = "Básico";
            BasicNavigationPage.Controls.Add(groupControl4);
            BasicNavigationPage.Controls.Add(groupControl3);
            BasicNavigationPage.Name = "BasicNavigationPage";
            BasicNavigationPage.Size = new System.Drawing.Size(679, 129);
            toolTipTitleItem23.Text = "Básico";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "Parámetros para la búsqueda de comprobantes.";
            toolTipTitleItem24.LeftIndent = 6;
            toolTipTitleItem24.Text = "Contoso";
            superToolTip12.Items.Add(toolTipTitleItem23);
            superToolTip12.Items.Add(toolTipItem12);
            superToolTip12.Items.Add(toolTipSeparatorItem10);
            superToolTip12.Items.Add(toolTipTitleItem24);
            BasicNavigationPage.SuperTip = superToolTip12;
            // 
            // AdvancedNavigationPage
            // 
            AdvancedNavigationPage.Caption = "Avanzados";
            AdvancedNavigationPage.Controls.Add(groupControl6);
            AdvancedNavigationPage.Controls.Add(groupControl5);
            AdvancedNavigationPage.Name = "AdvancedNavigationPage";
            AdvancedNavigationPage.Size = new System.Drawing.Size(679, 129);
            toolTipTitleItem25.Text = "Avanzados";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = "Opciones de optimización de búsqueda (Preconfigurado).";
            toolTipTitleItem26.LeftIndent = 6;
            toolTipTitleItem26.Text = "Contoso";
            superToolTip13.Items.Add(toolTipTitleItem25);
            superToolTip13.Items.Add(toolTipItem13);
            superToolTip13.Items.Add(toolTipSeparatorItem11);
            superToolTip13.Items.Add(toolTipTitleItem26);
            AdvancedNavigationPage.SuperTip = superToolTip13;
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = ParamsNavigationPane;
            layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(770, 193);
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // groupControl3
            // 
            groupControl3.Controls.Add(InvoicesCheckEdit);
            groupControl3.Controls.Add(labelControl4);
            groupControl3.Controls.Add(ReceivedCheckEdit);
            groupControl3.Controls.Add(ComplementsComboBoxEdit);
            groupControl3.Location = new System.Drawing.Point(3, 3);
            groupControl3.Name = "groupControl3";
            groupControl3.Size = new System.Drawing.Size(328, 103);
            groupControl3.TabIndex = 0;
            groupControl3.Text = "Tipo de Comprobante";
            // 
            // groupControl4
            // 
            groupControl4.Controls.Add(labelControl2);
            groupControl4.Controls.Add(labelControl1);
            groupControl4.Controls.Add(InitialDateEdit);
            groupControl4.Controls.Add(FinalDateEdit);
            groupControl4.Location = new System.Drawing.Point(337, 3);
            groupControl4.Name = "groupControl4";
            groupControl4.Size = new System.Drawing.Size(328, 103);
            groupControl4.TabIndex = 1;
            groupControl4.Text = "Período";
            // 
            // groupControl5
            // 
            groupControl5.Controls.Add(labelControl3);
            groupControl5.Controls.Add(DaysSpinEdit);
            groupControl5.Controls.Add(PartDayInComboBoxEdit);
            groupControl5.Controls.Add(labelControl7);
            groupControl5.Location = new System.Drawing.Point(3, 3);
            groupControl5.Name = "groupControl5";
            groupControl5.Size = new System.Drawing.Size(328, 103);
            groupControl5.TabIndex = 0;
            groupControl5.Text = "Optimización para emitidos";
            // 
            // groupControl6
            // 
            groupControl6.Controls.Add(PartDayReComboBoxEdit);
            groupControl6.Controls.Add(TryMounthCheckEdit);
            groupControl6.Controls.Add(labelControl8);
            groupControl6.Location = new System.Drawing.Point(337, 3);
            groupControl6.Name = "groupControl6";
            groupControl6.Size = new System.Drawing.Size(328, 103);
            groupControl6.TabIndex = 1;
            groupControl6.Text = "Optimización para recibidos";
            // 
            // xANC390010
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(790, 599);
            Name = "xANC390010";
            this.Text = "Importación de Metadatos SAT";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xANC210015_FormClosing);
            this.Load += new System.EventHandler(this.xANC210015_Load);
            ((System.ComponentModel.ISupportInitialize)RibbonControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)ClientPanel).EndInit();
            ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)GeneralSmallImageCollection).EndInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemProgressBar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl7).EndInit();
            panelControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ProgresoGroupControl).EndInit();
            ProgresoGroupControl.ResumeLayout(false);
            ProgresoGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)GralProgressBarControl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)BusqProgressBarControl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PartDayReComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)TryMounthCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)PartDayInComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)DaysSpinEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)FinalDateEdit.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)FinalDateEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ComplementsComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)InitialDateEdit.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)InitialDateEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ReceivedCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)InvoicesCheckEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControl6).EndInit();
            panelControl6.ResumeLayout(false);
            panelControl6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ParamsNavigationPane).EndInit();
            ParamsNavigationPane.ResumeLayout(false);
            BasicNavigationPage.ResumeLayout(false);
            AdvancedNavigationPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupControl3).EndInit();
            groupControl3.ResumeLayout(false);
            groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl4).EndInit();
            groupControl4.ResumeLayout(false);
            groupControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl5).EndInit();
            groupControl5.ResumeLayout(false);
            groupControl5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl6).EndInit();
            groupControl6.ResumeLayout(false);
            groupControl6.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
