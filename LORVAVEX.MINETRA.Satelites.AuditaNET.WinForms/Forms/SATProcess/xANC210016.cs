/*
 * Searches the tax portal for issued and received CFDIs over a date range by driving a hidden
 * WebBrowser, then waits for the download and import stages and closes itself. Start reads every
 * editor into a new CLS_SATProcess.CurrentSettings, inserts a process row whose Id keys all later
 * database calls, and navigates the hidden browser. Each DocumentCompleted reads the shared static
 * CurrentStep and CurrentLink to decide what the page is for, so every step sets both before it
 * calls Navigate. GetInvoices and GetReceived walk the queued RFCs and date ranges for one type,
 * then send the browser back to the portal home, where the next type is picked or the search ends.
 * When the search ends, ShowResults starts ResultTimer, which polls the stages, records the end,
 * may delete the per-process folders, launches the report and closes the form, while a retry run
 * skips the portal and only relaunches the imports.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Web.Services;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using XtraBarsLibrary = DevExpress.XtraBars;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// Form that searches the tax portal for issued and/or received CFDIs in a date range, then
    /// waits for the download and import to finish. The search is a state machine kept in
    /// CLS_SATProcess.CurrentStep. Each step is advanced by the DocumentCompleted event of a hidden
    /// WebBrowser, so every step ends by calling Navigate and the next step runs only when that
    /// page has loaded.
    /// </summary>
    public class xANC210016 : eBookGeneralRibbonForm
    {
        #region Propiedades
        /// <summary>
        /// Indica si la búsqueda inició automáticamente
        /// </summary>
        public bool IsAuto { get; set; }
        /// <summary>
        /// Indica si se reanuda la búsqueda
        /// </summary>
        public bool RetryProcess { get; set; }
        #endregion


        /// <summary>
        /// Indica si el Proceso de búsqueda fue detenido por el usuario.
        /// </summary>
        bool IsCancelledByUser = false;
        List<string> RFCReceptorList = new List<string>();
        List<string> RFCEmisorList = new List<string>();

        /// <summary>
        /// Created in Load rather than in InitializeComponent, so it exists only after Load has
        /// passed both validations and the login. Start, the page handlers and ResultTimer all
        /// navigate through this one instance, and its single DocumentCompleted subscription is
        /// what advances the search.
        /// </summary>
        public WebBrowser SatBrowserHide;
        /// <summary>
        /// Never reused: Start, the retry branch of Load and Retry each build a new ctrlProgress
        /// for the current process Id and dates and dock it into ProgressPanelControl. GetInvoices
        /// and GetReceived pass it to the range methods and refresh it once per finished RFC.
        /// </summary>
        public Controls.ctrlProgress SATProgress;

        #region Controles
        private IContainer components = null;
        private PanelControl panelControl1;
        private XtraBarsLibrary.BarButtonItem StartBarButtonItem;
        private XtraBarsLibrary.Ribbon.RibbonPage GeneralRibbonPage;
        private XtraBarsLibrary.Ribbon.RibbonPageGroup ProcessPageGroup;
        private PanelControl ProgressPanelControl;
        private PanelControl panelControl4;
        private PanelControl panelControl3;
        private PanelControl panelControl7;
        private PanelControl panelControl6;
        private GroupControl groupControl4;
        /// <summary>
        /// Filled at Load by CLS_SATProcess.VerifyComplementsTable. Its display text is mapped to a
        /// stored value with GetValueFromCombo when the process starts and when the receptor RFC
        /// picker opens, and mapped back with GetTextFromCombo on a retry.
        /// </summary>
        private ComboBoxEdit ComplementsComboBoxEdit;
        private GroupControl groupControl2;
        private LabelControl labelControl2;
        private LabelControl labelControl1;
        /// <summary>
        /// Holds the last day to search. Start reads its DateTime twice: once unchanged for the
        /// date-order check and once stretched to the end of the day for CurrentSettings.FinalDate.
        /// </summary>
        private DateEdit FinalDateEdit;
        private DateEdit InitialDateEdit;
        private GroupControl groupControl1;
        private CheckEdit ReceivedCheckEdit;
        private CheckEdit InvoicesCheckEdit;
        private LabelControl labelControl3;
        private CheckEdit TryMounthCheckEdit;
        /// <summary>
        /// Integer only (IsFloatValue is false, mask N00). Its designer value of 30 is replaced at
        /// Load by GeneralConfig.IntervalDays and copied back to GeneralConfig on Start.
        /// </summary>
        private SpinEdit DaysSpinEdit;
        private CheckEdit ProEmpCheckEdit;
        private CheckEdit ProSupCheckEdit;
        private CheckEdit ProductsCheckEdit;
        private CheckEdit EmployeesCheckEdit;
        private CheckEdit SuppliersCheckEdit;
        private CheckEdit ClientsCheckEdit;
        /// <summary>
        /// Its designer text is a format string with {0} and {1} placeholders, which Load fills
        /// once with the company Rfc and RazonSocial.
        /// </summary>
        private LabelControl CompanyLabelControl;
        /// <summary>
        /// Ticks every 5000 ms. ShowResults and Retry start it, and only the branch that finds all
        /// three stages done stops it.
        /// </summary>
        private System.Windows.Forms.Timer ResultTimer;
        /// <summary>
        /// Shown under the received-optimisation group and copied into GeneralConfig.PartDay2 on
        /// Start. Its companion PartDayInComboBoxEdit feeds PartDay1 for issued CFDIs.
        /// </summary>
        private ComboBoxEdit PartDayReComboBoxEdit;
        private ComboBoxEdit PartDayInComboBoxEdit;
        private CheckEdit OverwriteCheckEdit;
        private LabelControl labelControl4;
        private LabelControl labelControl7;
        private LabelControl labelControl8;
        /// <summary>
        /// Disabled in the designer, enabled by Start, and disabled again after a confirmed stop,
        /// so a run can be stopped only once.
        /// </summary>
        private XtraBarsLibrary.BarButtonItem StopBarButtonItem;
        private GroupControl groupControl5;
        private SplitContainerControl splitContainerControl1;
        private LabelControl labelControl10;
        private LabelControl labelControl9;
        /// <summary>
        /// Read-only in the designer. Its comma-separated text changes only through the picker
        /// opened by its button, and Start splits that text into invoice RFC filters.
        /// </summary>
        private ButtonEdit RFCReceptorTextEdit;
        private CheckEdit KeepFilescheckEdit;
        private ButtonEdit RFCEmisorTextEdit;
        /// <summary>
        /// Hidden in the designer and made visible only when Load runs with RetryProcess set.
        /// </summary>
        private XtraBarsLibrary.BarButtonItem RetryBarButtonItem;
        /// <summary>
        /// Holds every search parameter. Start and the retry branch of Load disable it, so the
        /// editors that Start reads cannot change while a process runs.
        /// </summary>
        private XtraBarsLibrary.Navigation.NavigationPane ParamsNavigationPane;
        private XtraBarsLibrary.Navigation.NavigationPage BasicNavigationPage;
        private XtraBarsLibrary.Navigation.NavigationPage XtrasNavigationPage;
        private XtraBarsLibrary.Navigation.NavigationPage AdvancedNavigationPage;
        private GroupControl groupControl6;
        private GroupControl groupControl8;
        private GroupControl groupControl7;
        #endregion

        /// <summary>
        /// Inicializa una nueva instancia de la clase.
        /// </summary>
        public xANC210016()
        {
            // Builds the controls only. No database, login or portal work happens until the Load
            // event.
            InitializeComponent();
        }

        /// <summary>
        /// Load validates the company data and general config, restores defaults from the config,
        /// and then branches. A fresh run logs in and may auto-start. A retry restores the last
        /// settings and only allows Reanudar.
        /// </summary>
        private void xANC210015_Load(object sender, EventArgs e)
        {
            // Created before any validation, so on a new run the process tables are created even
            // when the form then closes for missing company or configuration data.
            CLS_SATProcess_BAL sATProcess_BAL = new CLS_SATProcess_BAL();
            // The process tables are created only for a new run, so a retry keeps the rows it
            // resumes from.
            if (!RetryProcess)
            {
                sATProcess_BAL.CreateTablesSATProcess();
            }
            // Shows the form Name that InitializeComponent assigns.
            this.FormNameBarStaticItem.Caption = this.Name;
            // Quiet is the idle state that FormClosing accepts, so the form can still close if
            // validation fails below.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
            CLS_CompaniaBAL sMP_CompaniaBAL = new CLS_CompaniaBAL();
            // A null result is the only case treated as missing company data. The Rfc and
            // RazonSocial of this object are used later for the caption.
            CLS_CompaniaInfo sMP_CompaniaInfo = sMP_CompaniaBAL.GetCompaniaInfo();
            bool IsValid = true;
            if (sMP_CompaniaInfo == null)
            {
                IsValid = false;
            }
            if (!IsValid)
            {
                MessageBox.Show("Falta configurar datos de la Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                base.Close();
                return;
            }

            CLS_GeneralConfig_BAL generalconfig_bal = new CLS_GeneralConfig_BAL();
            // Stored on the shared CLS_SATProcess instead of in a local, because Start writes the
            // interval and part-day values back into it and ResultTimer later reads the download
            // folders from it.
            CLS_SATProcess.GeneralConfig = generalconfig_bal.GetGeneralConfigInfo();
            bool IsValidGeneralConfig = true;
            if (CLS_SATProcess.GeneralConfig == null)
            {
                IsValidGeneralConfig = false;
            }
            else if (CLS_SATProcess.GeneralConfig.Id <= 0)
            {
                // An Id of zero or less is treated as configuration that was never saved.
                IsValidGeneralConfig = false;
            }
            else if (string.IsNullOrEmpty(CLS_SATProcess.GeneralConfig.ContrasenaSAT))
            {
                // A saved configuration with no stored password is rejected too, because the
                // portal login needs it.
                IsValidGeneralConfig = false;
            }
            if (!IsValidGeneralConfig)
            {
                MessageBox.Show("Falta guardar la configuración general", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                base.Close();
                return;
            }

            // Replaces the {0} and {1} placeholders of the designer text with the company Rfc and
            // company name.
            CompanyLabelControl.Text = string.Format(CompanyLabelControl.Text, sMP_CompaniaInfo.Rfc, sMP_CompaniaInfo.RazonSocial);
            ClientsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportClient;
            SuppliersCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportSupplier;
            EmployeesCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportTrabajador;
            ProductsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportProduct;
            ProSupCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportSupplierProduct;
            ProEmpCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportTrabajadorProduct;
            this.DaysSpinEdit.Value = CLS_SATProcess.GeneralConfig.IntervalDays;
            this.TryMounthCheckEdit.Checked = CLS_SATProcess.GeneralConfig.TryMonth;
            // The stored integer is shown as text. The combo cannot be typed into, so Start later
            // parses this text back with Convert.ToInt32.
            this.PartDayInComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay1.ToString();
            this.PartDayReComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay2.ToString();
            // Both dates default to today, so a plain start searches a single day unless the user
            // changes them.
            this.InitialDateEdit.EditValue = DateTime.Today;
            this.FinalDateEdit.EditValue = DateTime.Today;
            CLS_SATProcess.VerifyComplementsTable(ComplementsComboBoxEdit);
            // Selects the first entry loaded by VerifyComplementsTable, so the combo never starts
            // empty.
            ComplementsComboBoxEdit.SelectedIndex = 0;
            if (!RetryProcess)
            {
                if (IsAuto)
                {
                    // In auto mode a separate login dialog is used. A null browser from it means
                    // no session, and the form closes.
                    xANC100012 xANC100012 = new xANC100012();
                    xANC100012.ShowDialog();
                    if (!string.IsNullOrEmpty(xANC100012.ErrorMessage))
                    {
                        MessageBox.Show(xANC100012.ErrorMessage);
                    }
                    if (xANC100012.WebBrowserSAT == null)
                    {
                        base.Close();
                        return;
                    }
                }
                else
                {
                    // Unlike the auto path, success here is read from the static WebSAT of the
                    // login form class, not from the dialog instance. A null value closes this
                    // form.
                    xANC490010 loginForm = new xANC490010();
                    loginForm.ShowDialog();
                    if (xANC490010.WebSAT == null)
                    {
                        base.Close();
                        return;
                    }
                }
            }
            // This is a static switch on Control, so it turns off cross-thread checks for every
            // control in the process, not only for this form.
            Control.CheckForIllegalCrossThreadCalls = false;
            // This browser is never added to the form. It exists only to drive the portal pages
            // and raise DocumentCompleted.
            this.SatBrowserHide = new WebBrowser();
            // Keeps script errors on portal pages from raising dialogs from a browser the user
            // never sees.
            this.SatBrowserHide.ScriptErrorsSuppressed = true;
            // Subscribed once, here. Every Navigate call made anywhere in this form comes back
            // through this handler when the page loads.
            this.SatBrowserHide.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(SATWebBrowser_DocumentCompleted2);
            // The auto path copies the saved settings into the editors before PerformClick,
            // because the start handler reads everything from the editors.
            if (IsAuto)
            {
                InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;

                this.InitialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                this.FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;

                // PerformClick runs the start handler synchronously inside Load, so an auto run
                // has already navigated the hidden browser before the form is first shown.
                StartBarButtonItem.PerformClick();
            }
            // A retry hides Start and Stop, so the only action is Reanudar. The parameters are
            // disabled because the process row already fixes them.
            if (RetryProcess)
            {
                StartBarButtonItem.Visibility = XtraBarsLibrary.BarItemVisibility.Never;
                StopBarButtonItem.Visibility = XtraBarsLibrary.BarItemVisibility.Never;
                RetryBarButtonItem.Visibility = XtraBarsLibrary.BarItemVisibility.Always;
                //Actualizar la información
                InitialDateEdit.EditValue = CLS_SATProcess.CurrentSettings.InitialDate;
                FinalDateEdit.EditValue = CLS_SATProcess.CurrentSettings.FinalDate;
                InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
                if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Complement))
                {
                    // The saved setting holds the stored complement value, and GetTextFromCombo
                    // turns it back into the display text the combo shows.
                    ComplementsComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromCombo(ComplementsComboBoxEdit, CLS_SATProcess.CurrentSettings.Complement);
                }
                OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
                //Opciones Avanzadas
                KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;

                //Alta automatica
                ClientsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportClients;
                SuppliersCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuppliers;
                EmployeesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployes;
                ProductsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportProducts;
                ProSupCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuplierProduct;
                ProEmpCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployesProduct;
                ParamsNavigationPane.Enabled = false;
                //Valores para Procesar
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.None;
                SATProgress = new Controls.ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
                SATProgress.Dock = DockStyle.Top;
                ProgressPanelControl.Controls.Add(SATProgress);
                // No portal search runs on a retry, so the wait panel is hidden and only the
                // stored progress for the chosen types is shown.
                SATProgress.HideWaitPanel();
                // Index 0 refreshes the issued progress and index 1 the received progress,
                // matching the CFDIType casts used elsewhere.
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

        private void StartBarButtonItem_ItemClick(object sender, XtraBarsLibrary.ItemClickEventArgs e)
        {
            // A fresh settings object is built on every start, and the Load handler's auto path
            // fills the editors before it calls PerformClick. Anything set on CurrentSettings
            // before this point is lost unless it is also in the editors.
            CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
            CLS_SATProcess.CurrentSettings.SaveInvoice = InvoicesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.SaveReceived = ReceivedCheckEdit.Checked;
            // The initial date is taken as the editor holds it. Only the final date is extended to
            // the end of its day.
            CLS_SATProcess.CurrentSettings.InitialDate = InitialDateEdit.DateTime;
            // The end date is pushed to the last second of the chosen day, so that whole day is
            // included. For example, a day picked as 00:00:00 becomes 23:59:59 of that same day.
            CLS_SATProcess.CurrentSettings.FinalDate = FinalDateEdit.DateTime.AddDays(1).AddSeconds(-1);
            // StartOn and EndOn both start as now. The real end time is written later by
            // ResultTimer through SetEndTimeToProcces.
            CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
            // Cleared here and set again only after the date checks pass, from the combo value.
            CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            // The process is stamped with the Iniciales of the logged-in GLOBAL.gUsuario.
            CLS_SATProcess.CurrentSettings.ProcessUser = GLOBAL.gUsuario.Iniciales;
            CLS_SATProcess.CurrentSettings.Overwrite = OverwriteCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.KeepFiles = KeepFilescheckEdit.Checked;
            //Alta automatica
            CLS_SATProcess.CurrentSettings.ImportClients = ClientsCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportSuppliers = SuppliersCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportEmployes = EmployeesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportProducts = ProductsCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportSuplierProduct = ProSupCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportEmployesProduct = ProEmpCheckEdit.Checked;
            // Each new process starts with a value of 2 for both import retry counters.
            CLS_SATProcess.CurrentSettings.RetryImport = 2;
            CLS_SATProcess.CurrentSettings.RetryImportReceived = 2;

            // These GeneralConfig values are written before the validations below. A start that is
            // then rejected still leaves them changed for the session.
            CLS_SATProcess.GeneralConfig.IntervalDays = (int)this.DaysSpinEdit.Value;
            CLS_SATProcess.GeneralConfig.TryMonth = this.TryMounthCheckEdit.Checked;
            // The combo disables free typing and only lists numeric items, with NullText "1", so
            // the text is expected to parse as an integer.
            CLS_SATProcess.GeneralConfig.PartDay1 = Convert.ToInt32(PartDayInComboBoxEdit.Text);
            CLS_SATProcess.GeneralConfig.PartDay2 = Convert.ToInt32(PartDayReComboBoxEdit.Text);


            // Each rejected start returns before InsertProcess, so no process row is created and
            // the editors stay enabled.
            if (!InvoicesCheckEdit.Checked && !ReceivedCheckEdit.Checked)
            {
                MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // This compares the editor values, not the adjusted FinalDate, so picking the same day
            // for both dates is allowed.
            if (InitialDateEdit.DateTime > FinalDateEdit.DateTime)
            {
                MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // "-1" means no complement was chosen and stops the start. "0" is the "no filter"
            // entry and is stored as an empty string.
            CLS_SATProcess.CurrentSettings.Complement = CLS_SATProcess.GetValueFromCombo(ComplementsComboBoxEdit, ComplementsComboBoxEdit.Text);
            if (CLS_SATProcess.CurrentSettings.Complement == "-1")
            {
                MessageBox.Show("Seleccione el complemento a buscar o seleccione NO APLICA para encontrar todos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (CLS_SATProcess.CurrentSettings.Complement == "0")
            {
                CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            }
            // The Id returned here keys everything that follows: progress, retry status, cookies,
            // the end time and the per-process folders. 0 means the process row was not created,
            // so nothing else may run.
            CLS_SATProcess.CurrentSettings.Id = CLS_SATProcess_DAL.InsertProcess(CLS_SATProcess.CurrentSettings);
            if (CLS_SATProcess.CurrentSettings.Id == 0)
            {
                MessageBox.Show("El proceso no puede inciar.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Runs only after InsertProcess has returned a nonzero Id, because the saved results
            // are tied to that Id.
            CLS_ResultSATProcess_BAL.SaveFomSATProcess(CLS_SATProcess.CurrentSettings);
            // These checks run on every start, after the process row exists and before any page is
            // loaded.
            CLS_SATProcess.VerifySATProcessCFDIColumns();
            CLS_SATProcess.VerifySATProcessCANCColumns();
            CLS_SATProcess.VerifyRFCsColumns();
            // Clearing both over-500 lists makes the message that ResultTimer builds at the end
            // list only the ranges of this run.
            CLS_SATProcess.Times500Invoices = string.Empty;
            CLS_SATProcess.Times500Received = string.Empty;

            // Start is disabled until ResultTimer finds all stages done, so a second process
            // cannot begin on the same form while one runs.
            StartBarButtonItem.Enabled = false;
            StopBarButtonItem.Enabled = true;
            ParamsNavigationPane.Enabled = false;
            if (InvoicesCheckEdit.Checked)
            {
                // Only the checked types are queued. GoToSelectCFDIType takes them one at a time
                // through CanFindCFDIType and GetNextType.
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);
            }
            if (ReceivedCheckEdit.Checked)
            {
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);
            }

            // Only entries of 12 or 13 characters are queued as RFC filters. Anything else is
            // dropped without a message, including the single empty entry produced when the box is
            // empty.
            foreach (string rfc in RFCReceptorTextEdit.Text.Split(','))
            {
                if (rfc.Length == 12 || rfc.Length == 13) 
                    CLS_SATProcess.AddRFC(rfc, CLS_SATProcess.CFDIType.Invoice);
            }
            foreach (string rfc in RFCEmisorTextEdit.Text.Split(','))
            {
                if (rfc.Length == 12 || rfc.Length == 13)
                    CLS_SATProcess.AddRFC(rfc, CLS_SATProcess.CFDIType.Received);
            }

            //Valores para Procesar
            SATProgress = new Controls.ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
            // Docked at the top of ProgressPanelControl, which the designer docks to fill the area
            // below the parameters.
            SATProgress.Dock = DockStyle.Top;
            // The number of queued RFC rows tells the progress control how many per-RFC passes to
            // expect. Zero means a search by date only.
            SATProgress.SearchByRFC = CLS_SATProcess.RFCs.Rows.Count;
            ProgressPanelControl.Controls.Add(SATProgress);

            // The state is set before Navigate because the DocumentCompleted handler reads
            // CurrentStep and CurrentLink to decide what the loaded page is for.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;

            // The link is set to the portal home so that the first page load matches the
            // GoToSelectCFDIType condition, which compares CurrentLink with PortalAddress.
            CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
            SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
        }

        /// <summary>
        /// A retry skips the portal. It resets the import status of unprocessed rows for each
        /// chosen type, relaunches those imports, and lets ResultTimer wait for them.
        /// </summary>
        private void RetryBarButtonItem_ItemClick(object sender, XtraBarsLibrary.ItemClickEventArgs e)
        {
            //Actualizar los estatus que no fueron procesados CFDIs
            if (CLS_SATProcess.CurrentSettings.SaveInvoice)
            {
                // Passes false as the status for rows of this type and process Id, then relaunches
                // the import worker for that type. Received rows are handled the same way below.
                CLS_SATProcess_DAL.SetStatusImport((int)CLS_SATProcess.CFDIType.Invoice, CLS_SATProcess.CurrentSettings.Id, false);
                CLS_SATProcess.LaunchImport();
            }
            //Actualizar los estatus que no fueron procesados CFDIRecibidos
            if (CLS_SATProcess.CurrentSettings.SaveReceived)
            {
                CLS_SATProcess_DAL.SetStatusImport((int)CLS_SATProcess.CFDIType.Received, CLS_SATProcess.CurrentSettings.Id, false);
                CLS_SATProcess.LaunchImportReceived();
            }
            // Disabled at once so the imports are relaunched only once. ResultTimer then closes
            // the form when the stages end.
            this.RetryBarButtonItem.Enabled = false;
            ResultTimer.Enabled = true;
            ResultTimer.Start();
            // The old progress control is discarded and a new one is built for the same process Id
            // and dates.
            SATProgress = null;
            // Clearing the panel removes the progress control that Load added before the new one
            // is docked in its place.
            ProgressPanelControl.Controls.Clear();
            SATProgress = new Controls.ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
            SATProgress.Dock = DockStyle.Top;
            ProgressPanelControl.Controls.Add(SATProgress);
            if (CLS_SATProcess.CurrentSettings.SaveInvoice)
            {
                SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, 0);
            }
            if (CLS_SATProcess.CurrentSettings.SaveReceived)
            {
                SATProgress.Refresh(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, 1);
            }
        }

        private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Returning here still runs the finally block below.
                if (this.SatBrowserHide.Document == null)
                {
                    return;
                }
                // Landing on either login URL means the portal session is gone. Throwing sends
                // control to the catch block, which marks the search as failed.
                if (SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/lofc.jsp") || SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon"))
                {
                    throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
                }
                // Only the two selection steps act on the page here. Any other step, such as
                // OnlyRefresh, None or a finished state, falls to default and is handled only by
                // the finally block.
                switch (CLS_SATProcess.CurrentStep)
                {
                    case CLS_SATProcess.SATStep.GoToSelectCFDIType:
                        // When no CFDI type is left to search, the search is marked finished, and
                        // the finally block then records the results.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress && CLS_SATProcess.CanFindCFDIType())
                        {
                            // SearchCFDI picks the next type, sets its link and step, and
                            // navigates, so this load ends with another page on the way.
                            SearchCFDI();
                        }
                        else
                        {
                            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                        }
                        break;
                    case CLS_SATProcess.SATStep.IntoSelectCFDIType:
                        // A page is only acted on when both the expected link and the expected
                        // type match. Any other load in this step, such as a postback, is ignored.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                        {
                            // The two checks are separate ifs, but a page can satisfy at most one
                            // of them because the expected type differs.
                            GetInvoices();
                        }
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/" && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                        {
                            GetReceived();
                        }
                        break;
                    // A load in any other step, including an unplanned postback, leaves the state
                    // unchanged.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // There is no rethrow here. The return still runs the finally block, which reports
                // the failure and starts the results timer.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
                // The exception text becomes the process comment, which the finally block shows in
                // its error dialog and ShowResults stores with the end of the search.
                CLS_SATProcess.CurrentSettings.Comments = ex.Message;
                return;
            }
            finally
            {
                // The finally block runs after every page load, so a search that finished or
                // failed is closed out on the first load that sees that state.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
                {
                    // A normal finish clears any earlier comment, unless the user stopped the run,
                    // in which case the stop note is stored instead.
                    CLS_SATProcess.CurrentSettings.Comments = string.Empty;
                    if (IsCancelledByUser)
                    {
                        CLS_SATProcess.CurrentSettings.Comments = "Proceso detenido por el usuario";
                    }
                    ShowResults();
                }
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                {
                    // Argument {1} is a newline character, so the error text appears on its own
                    // line. For example, a session timeout shows the fixed first sentence, a line
                    // break, then "Error: " followed by the exception message.
                    MessageBox.Show(string.Format("Error durante la búsqueda, el proceso se detendrá después de descargar e importar los encontrados.{1}Error: {0}", CLS_SATProcess.CurrentSettings.Comments, '\n'), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    ShowResults();
                }
                // In OnlyRefresh, the timer reloads the portal home page only to keep the session
                // alive, and the current cookie is stored against the process. Nothing else
                // happens on these loads.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh && this.SatBrowserHide.Document.Url.ToString() == CLS_SATProcess.PortalAddress)
                {
                    //Coookies
                    string cookie = XMLSATHandler.getCookie(this.SatBrowserHide.Document.Url.ToString());
                    CLS_SATProcess_DAL.SetCookieToProcces(CLS_SATProcess.CurrentSettings.Id, cookie);
                }
            }
        }

        #region Busqueda Navegador SAT
        /// <summary>
        /// Método para iniciar la búsqueda de CFDIs.
        /// </summary>
        void GetInvoices()
        {
            // The type is set here as well as in SearchCFDI because this method calls itself for
            // each RFC.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;
            // An instance is created only for NextRankInvoice. Every other call in this method is
            // static and works on the shared CLS_SATProcess state.
            CLS_SATProcess satProcess = new CLS_SATProcess();
            // With no RFC queued for this process, the search runs by date ranges only.
            if (!CLS_SATProcess.HasRFC())
            {
                // A non-empty result from SelectByDate ends this load without navigating. Without
                // RFCs, nothing restarts the search here.
                if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide)))
                {
                    return;
                }
                if (!CLS_SATProcess.ExpiredNumClickSearch)
                {
                    // The date ranges are rebuilt only on a fresh pass. When the click limit was
                    // reached, the remaining ranges are kept so the search resumes where it
                    // stopped.
                    CLS_SATProcess.SetInitialsRanksInvoice(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Invoice);
                }
                // The date-range work for this page is handed to NextRankInvoice with the hidden
                // browser and progress control. This branch does not set a new step or navigate by
                // itself.
                satProcess.NextRankInvoice(SatBrowserHide, SATProgress);
            }
            else if (CLS_SATProcess.CanGetNextRFC())
            {
                // For the first RFC, or after the click limit, the date search is set up first. If
                // SelectByDate returns text, the page is reloaded with the same step, and this
                // method runs again once the page has loaded.
                if (CLS_SATProcess.IsFirstRFC() || CLS_SATProcess.ExpiredNumClickSearch)
                {
                    if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide)))
                    {
                        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
                        SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
                        return;
                    }
                }
                

                // Ranges left from the previous RFC are cleared before the ranges for the next RFC
                // are built, unless a click-limit resume still needs them.
                if (CLS_SATProcess.AllRanks != null)
                {
                    if (CLS_SATProcess.AllRanks.Rows.Count > 0)
                    {
                        if (!CLS_SATProcess.ExpiredNumClickSearch)
                        {
                            CLS_SATProcess.AllRanks.Rows.Clear();
                        }
                    }
                }
                if (!CLS_SATProcess.ExpiredNumClickSearch)
                {
                    CLS_SATProcess.SetInitialsRanksInvoice(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Invoice);
                }
                // The RFC is taken only after the ranges exist, so the ranges built above are the
                // ones used for this RFC.
                CLS_SATProcess.CurrentRFC = CLS_SATProcess.GetNextRFC();
                satProcess.NextRankInvoice(SatBrowserHide, SATProgress);
                // When the click limit was hit, the RFC is not marked as processed and there is no
                // recursion. It is picked up again on a later page load.
                if (!CLS_SATProcess.ExpiredNumClickSearch)
                {
                    SATProgress.Refresh(CLS_SATProcess.CurrentRFC, (int)CLS_SATProcess.CurrentCFDIType);
                    // Marking the RFC here is what lets CanGetNextRFC eventually return false and
                    // end the recursion.
                    CLS_SATProcess.SetRFCAsProcessed(CLS_SATProcess.CurrentRFC);
                    // The recursion moves to the next RFC. It stops when CanGetNextRFC is false,
                    // which falls into the branch that finishes this type.
                    GetInvoices();
                }
            }
            else
            {
                // After all RFCs or ranges of this type are done, the process returns to the
                // portal home page, where GoToSelectCFDIType picks the next type or ends the
                // search.
                if (!CLS_SATProcess.ExpiredNumClickSearch)
                {
                    // Marking Invoice done comes before the return to the home page, where
                    // GoToSelectCFDIType asks CanFindCFDIType whether any type remains.
                    CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;

                    CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                    // This Navigate is what ends the Invoice pass. Its page load reaches the
                    // GoToSelectCFDIType case.
                    SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
                }
            }
        }

        /// <summary>
        /// Método para iniciar la búsqueda de CFDIs.
        /// </summary>
        void GetReceived()
        {
            // This method follows the same flow as GetInvoices but uses the Received counters and
            // ranges. It also clears MonthsOfReceived between RFCs.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;
            // Like GetInvoices, an instance is needed only for NextRankReceived.
            CLS_SATProcess satProcess = new CLS_SATProcess();
            if (!CLS_SATProcess.HasRFC())
            {
                if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide)))
                {
                    return;
                }
                // Received keeps its own click-limit flag, so a limit reached on one type does not
                // change how the other resumes.
                if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                {
                    CLS_SATProcess.SetInitialsRanksReceived(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Received);
                }
                satProcess.NextRankReceived(SatBrowserHide, SATProgress);
            }
            else if (CLS_SATProcess.CanGetNextRFC())
            {
                // The date search is set up again for the first RFC or after the click limit. If
                // SelectByDate returns text, the same link is reloaded and this method runs again
                // on that load.
                if (CLS_SATProcess.IsFirstRFC() || CLS_SATProcess.ExpiredNumClickSearchReceived)
                {
                    if (!string.IsNullOrEmpty(CLS_SATProcess.SelectByDate(SatBrowserHide)))
                    {
                        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
                        SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
                        return;
                    }
                }
                if (CLS_SATProcess.AllRanks != null)
                {
                    if (CLS_SATProcess.AllRanks.Rows.Count > 0)
                    {
                        if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                        {
                            CLS_SATProcess.AllRanks.Rows.Clear();
                        }
                    }
                }
                // Month rows are rebuilt for each RFC, like AllRanks, and are kept only when
                // resuming after the click limit.
                if (CLS_SATProcess.MonthsOfReceived != null)
                {
                    if (CLS_SATProcess.MonthsOfReceived.Rows.Count > 0)
                    {
                        if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                        {
                            CLS_SATProcess.MonthsOfReceived.Rows.Clear();
                        }
                    }
                }
                if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                {
                    CLS_SATProcess.SetInitialsRanksReceived(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Received);
                }
                // Taken after the ranges and months are ready for this RFC.
                CLS_SATProcess.CurrentRFC = CLS_SATProcess.GetNextRFC();
                satProcess.NextRankReceived(SatBrowserHide, SATProgress);
                if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                {
                    SATProgress.Refresh(CLS_SATProcess.CurrentRFC, (int)CLS_SATProcess.CurrentCFDIType);
                    CLS_SATProcess.SetRFCAsProcessed(CLS_SATProcess.CurrentRFC);
                    // Recurses to the next RFC until CanGetNextRFC is false.
                    GetReceived();
                }

            }
            else
            {
                if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                {
                    // Received is marked done, and the return to the home page lets
                    // GoToSelectCFDIType pick another type or finish.
                    CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;

                    CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                    SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
                }
            }
        }

        /// <summary>
        /// Método para iniciar la búsqueda de CFDIs.
        /// </summary>
        void SearchCFDI()
        {
            // The link is set only for Invoice and Received. Any other type keeps the previous
            // link, so the next IntoSelectCFDIType load would not match either branch.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.GetNextType();
            // CurrentLink selects the portal page, and the IntoSelectCFDIType case compares it
            // again on load.
            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
            {
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/";
            }
            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
            {
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/";
            }

            // Set before Navigate, because DocumentCompleted reads it as soon as the page loads.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
            SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
        }

        /// <summary>
        /// This closes the search side. It stores the end of the search and the comments, refreshes
        /// the totals, then lets ResultTimer poll until download and import end.
        /// </summary>
        void ShowResults()
        {
            // Comments is empty after a normal finish, holds the stop note after a user stop, or
            // holds the exception text after a failure.
            CLS_SATProcess_DAL.SetFinishSearchToProcces(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.Comments);
            // Totals are refreshed right away, even though the download and import may still be
            // running. ResultTimer waits for those.
            CLS_ResultSATProcess_BAL.UpdateAmounts(CLS_SATProcess.CurrentSettings.Id);
            // Both Enabled and Start are set, so the first tick comes 5000 ms later.
            ResultTimer.Enabled = true;
            ResultTimer.Start();
        }
        #endregion

        /// <summary>
        /// The form may only close while no search is running. A retry starts in SATStep.None, so
        /// it cannot close until the timer sets Quiet.
        /// </summary>
        private void xANC210015_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Denial is the default, and only the listed idle or finished states turn it into
            // permission.
            bool HasPermission = false;

            // OnlyRefresh counts as closable, so once ResultTimer has taken over, the user can
            // close the form while the download or import continues.
            if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh)
                HasPermission = true;

            if (!HasPermission)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling keeps the form open, and with it the hidden browser and the timer.
                e.Cancel = true;
            }
        }

        private void ResultTimer_Tick(object sender, EventArgs e)
        {
            // A stage counts as done when the database reports it finished for this process Id, or
            // when its running flag is false.
            bool downloadStatus = false;
            // Each stage counts as done when the database says it finished or when its worker is
            // no longer running. All three stages must be done before the form finalizes.
            if (CLS_SATProcess_DAL.IsDownloadFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.DownloadRunning)
                downloadStatus = true;

            bool importStatus = false;
            if (CLS_SATProcess_DAL.IsImportFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportRunning)
                importStatus = true;

            bool importReceivedStatus = false;
            if (CLS_SATProcess_DAL.IsImportReceivedFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportReceivedRunning)
                importReceivedStatus = true;

            // All three flags must be true. A type that was never chosen is expected to report
            // done through one of its two checks.
            if (downloadStatus && importStatus && importReceivedStatus)
            {
                StartBarButtonItem.Enabled = true;
                // This overwrites the EndOn value that Start set to the start time.
                CLS_SATProcess_DAL.SetEndTimeToProcces(CLS_SATProcess.CurrentSettings.Id, DateTime.Now);
                // Built from up to two parts. The received part starts with a space so both can be
                // joined.
                string Message500 = string.Empty;
                if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Invoices))
                {
                    // Substring drops the last character of the accumulated list, which is a
                    // trailing separator. For example, "a,b," becomes "a,b". The IsNullOrEmpty
                    // guard keeps Length - 1 from going negative.
                    Message500 += "Mas de 500 comprobantes emitidos en " + CLS_SATProcess.Times500Invoices.Substring(0, CLS_SATProcess.Times500Invoices.Length - 1) + ". No se pueden importar.";
                }
                if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Received))
                {
                    Message500 += " Mas de 500 comprobantes recibidos en " + CLS_SATProcess.Times500Received.Substring(0, CLS_SATProcess.Times500Received.Length - 1) + ". No se pueden importar.";
                }
                // The over-500 note is only added when the search left no comment, so an error or
                // stop message is not mixed with it.
                if ((!string.IsNullOrEmpty(Message500)) && (string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Comments)))
                {
                    CLS_SATProcess_DAL.AddMssgToProcess(CLS_SATProcess.CurrentSettings.Id, Message500);
                }
                if (!CLS_SATProcess.CurrentSettings.KeepFiles)
                {
                    try
                    {
                        // GetFullPath resolves the configured folder, and the process Id becomes a
                        // subfolder. For example, process 42 uses the subfolder "42" under the
                        // issued folder.
                        string sem1 = System.IO.Path.Combine(System.IO.Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasEmitidas), CLS_SATProcess.CurrentSettings.Id.ToString());
                        string sem2 = System.IO.Path.Combine(System.IO.Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasRecibidas), CLS_SATProcess.CurrentSettings.Id.ToString());
                        // The per-process folders are removed only when the process cannot be
                        // retried, because a retry relies on the files already downloaded.
                        if (!CLS_SATProcess_DAL.CanRetryProcess(CLS_SATProcess.CurrentSettings.Id))
                        {
                            if (System.IO.Directory.Exists(sem1))
                            {
                                // The true argument deletes the folder with all of its files and
                                // subfolders.
                                System.IO.Directory.Delete(sem1, true);
                            }
                            if (System.IO.Directory.Exists(sem2))
                            {
                                System.IO.Directory.Delete(sem2, true);
                            }
                        }
                    }
                    catch
                    {
                    }
                    
                }
                // The report is launched once, on the tick that finds every stage done.
                CLS_SATProcess.LaunchReport();
                // The timer is stopped before Close so that no further tick can navigate the
                // browser or run this block again.
                ResultTimer.Stop();
                // In retry mode the step is still None. It must become Quiet first, or FormClosing
                // would cancel the Close below.
                if (this.RetryProcess)
                {
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                }
                // In a fresh run the step is already OnlyRefresh, SearchFinished or SearchFailed
                // here, all of which FormClosing accepts.
                this.Close();
                return;
            }
            else
            {
                // While the search runs in a fresh process, each tick reloads the portal to keep
                // the session alive. A retry has no portal session, so it only polls.
                if (!RetryProcess)
                {
                    // OnlyRefresh stops the page handler from treating the reload as a search
                    // step. Its finally block only stores the cookie.
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.OnlyRefresh;
                    this.SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
                }            
            }
        }

        private void StopBarButtonItem_ItemClick(object sender, XtraBarsLibrary.ItemClickEventArgs e)
        {
            // Any answer other than Yes leaves the search running untouched.
            if (MessageBox.Show("Al detener el proceso, se cancelará la búsqueda, sin embargo la descarga e importación continuará con los comprobantes encontrados hasta el momento.\n¿Realmente desea detenerlo?", "Confirmar", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            // Stop does not abort the running page. It marks every RFC, range and type as done, so
            // the state machine reaches SearchFinished on the next load while the download and
            // import continue.
            CLS_SATProcess.SetAllRFCsAsProcessed();
            CLS_SATProcess.SetAllRanksAsProcessed();
            CLS_SATProcess.SetAllCFDITypeAsFinished();
            // Stop is disabled right away so it cannot be confirmed twice. Start stays disabled
            // until ResultTimer finishes.
            this.StopBarButtonItem.Enabled = false;
            // Read by the finally block of the page handler when SearchFinished is reached, to
            // store the stop note.
            IsCancelledByUser = true;
        }

        private void RFCReceptorTextEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            xANC250010 xANC250010 = new xANC250010();
            // The complement is read before the type check, so the picker source follows whatever
            // complement is selected at the time of the click.
            string complement = CLS_SATProcess.GetValueFromCombo(ComplementsComboBoxEdit, ComplementsComboBoxEdit.Text);
            // Receptor RFCs apply only to issued CFDIs, so the picker opens only while Emitidos is
            // checked.
            if (!InvoicesCheckEdit.Checked)
            {
                MessageBox.Show("Solo aplica para comprobantes Emitidos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // These two complement values make the picker list payroll receipts. Every other value
            // lists clients.
            if (complement == "137438953472" || complement == "1048576")
            {
                xANC250010.SourceType = "Recibos de Nómina";
            }
            else
            {
                xANC250010.SourceType = "Clientes";
            }
            // The current comma-separated list is handed to the picker, and whatever it returns
            // replaces the box text, even when unchanged.
            xANC250010.CurrentRFCs = this.RFCReceptorTextEdit.Text;
            xANC250010.ShowDialog();
            this.RFCReceptorTextEdit.Text = xANC250010.CurrentRFCs;
        }

        private void RFCEmisorTextEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Emisor RFCs apply only to received CFDIs, so this picker opens only while Recibidos
            // is checked.
            if (!ReceivedCheckEdit.Checked)
            {
                MessageBox.Show("Solo aplica para comprobantes Recibidos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            xANC250010 xANC250010 = new xANC250010();
            // The emisor picker always lists suppliers, whatever complement is selected.
            xANC250010.SourceType = "Proveedores";
            xANC250010.CurrentRFCs = this.RFCEmisorTextEdit.Text;
            xANC250010.ShowDialog();
            this.RFCEmisorTextEdit.Text = xANC250010.CurrentRFCs;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when it exists. The base form then
            // disposes its own controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Diseño
        /// <summary>
        /// Builds the tooltip used by every editor: title, indented text, separator and a fixed
        /// footer.
        /// </summary>
        private static DevExpress.Utils.SuperToolTip CreateSuperToolTip(string title, string text)
        {
            DevExpress.Utils.SuperToolTip superToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem titleItem = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem textItem = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem separatorItem = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem footerItem = new DevExpress.Utils.ToolTipTitleItem();
            // The title item holds the tooltip heading. The text item and the footer share a left
            // indent of 6.
            titleItem.Text = title;
            textItem.LeftIndent = 6;
            textItem.Text = text;
            footerItem.LeftIndent = 6;
            footerItem.Text = "RalleNia";
            // Items are shown in the order they are added: title, text, separator line, then the
            // fixed footer.
            superToolTip.Items.Add(titleItem);
            superToolTip.Items.Add(textItem);
            superToolTip.Items.Add(separatorItem);
            superToolTip.Items.Add(footerItem);
            return superToolTip;
        }

        /// <summary>
        /// Designer layout. Besides placement, it sets behaviour the code depends on: a 5000 ms
        /// ResultTimer interval, Stop disabled and Retry hidden at first, read-only RFC boxes,
        /// part-day combos limited to their listed values, and the wiring of Load, FormClosing, the
        /// ribbon buttons and the RFC pickers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(xANC210016));
            this.panelControl1 = new PanelControl();
            this.panelControl7 = new PanelControl();
            this.groupControl5 = new GroupControl();
            this.splitContainerControl1 = new SplitContainerControl();
            this.InvoicesCheckEdit = new CheckEdit();
            this.ReceivedCheckEdit = new CheckEdit();
            this.RFCEmisorTextEdit = new ButtonEdit();
            this.RFCReceptorTextEdit = new ButtonEdit();
            this.labelControl10 = new LabelControl();
            this.labelControl9 = new LabelControl();
            this.groupControl4 = new GroupControl();
            this.ProEmpCheckEdit = new CheckEdit();
            this.ClientsCheckEdit = new CheckEdit();
            this.ProSupCheckEdit = new CheckEdit();
            this.SuppliersCheckEdit = new CheckEdit();
            this.ProductsCheckEdit = new CheckEdit();
            this.EmployeesCheckEdit = new CheckEdit();
            this.KeepFilescheckEdit = new CheckEdit();
            this.labelControl8 = new LabelControl();
            this.PartDayReComboBoxEdit = new ComboBoxEdit();
            this.TryMounthCheckEdit = new CheckEdit();
            this.OverwriteCheckEdit = new CheckEdit();
            this.labelControl7 = new LabelControl();
            this.DaysSpinEdit = new SpinEdit();
            this.labelControl3 = new LabelControl();
            this.PartDayInComboBoxEdit = new ComboBoxEdit();
            this.groupControl2 = new GroupControl();
            this.labelControl2 = new LabelControl();
            this.labelControl1 = new LabelControl();
            this.FinalDateEdit = new DateEdit();
            this.InitialDateEdit = new DateEdit();
            this.groupControl1 = new GroupControl();
            this.labelControl4 = new LabelControl();
            this.ComplementsComboBoxEdit = new ComboBoxEdit();
            this.panelControl6 = new PanelControl();
            this.CompanyLabelControl = new LabelControl();
            this.GeneralRibbonPage = new XtraBarsLibrary.Ribbon.RibbonPage();
            this.ProcessPageGroup = new XtraBarsLibrary.Ribbon.RibbonPageGroup();
            this.StartBarButtonItem = new XtraBarsLibrary.BarButtonItem();
            this.StopBarButtonItem = new XtraBarsLibrary.BarButtonItem();
            this.RetryBarButtonItem = new XtraBarsLibrary.BarButtonItem();
            this.panelControl3 = new PanelControl();
            this.panelControl4 = new PanelControl();
            this.ProgressPanelControl = new PanelControl();
            this.ResultTimer = new System.Windows.Forms.Timer();
            this.ParamsNavigationPane = new XtraBarsLibrary.Navigation.NavigationPane();
            this.BasicNavigationPage = new XtraBarsLibrary.Navigation.NavigationPage();
            this.XtrasNavigationPage = new XtraBarsLibrary.Navigation.NavigationPage();
            this.AdvancedNavigationPage = new XtraBarsLibrary.Navigation.NavigationPage();
            this.groupControl6 = new GroupControl();
            this.groupControl7 = new GroupControl();
            this.groupControl8 = new GroupControl();
            ((ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.panelControl7)).BeginInit();
            this.panelControl7.SuspendLayout();
            ((ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
            ((ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((ISupportInitialize)(this.InvoicesCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.ReceivedCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.RFCEmisorTextEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.RFCReceptorTextEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((ISupportInitialize)(this.ProEmpCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.ClientsCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.ProSupCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.SuppliersCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.ProductsCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.EmployeesCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.KeepFilescheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.PartDayReComboBoxEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.TryMounthCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.OverwriteCheckEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.DaysSpinEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.PartDayInComboBoxEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.FinalDateEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.InitialDateEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.panelControl6)).BeginInit();
            this.panelControl6.SuspendLayout();
            ((ISupportInitialize)(this.panelControl3)).BeginInit();
            ((ISupportInitialize)(this.panelControl4)).BeginInit();
            ((ISupportInitialize)(this.ProgressPanelControl)).BeginInit();
            ((ISupportInitialize)(this.ParamsNavigationPane)).BeginInit();
            this.ParamsNavigationPane.SuspendLayout();
            this.BasicNavigationPage.SuspendLayout();
            this.XtrasNavigationPage.SuspendLayout();
            this.AdvancedNavigationPage.SuspendLayout();
            ((ISupportInitialize)(this.groupControl6)).BeginInit();
            this.groupControl6.SuspendLayout();
            ((ISupportInitialize)(this.groupControl7)).BeginInit();
            this.groupControl7.SuspendLayout();
            ((ISupportInitialize)(this.groupControl8)).BeginInit();
            this.groupControl8.SuspendLayout();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new XtraBarsLibrary.BarItem[] {
            this.StartBarButtonItem,
            this.StopBarButtonItem,
            this.RetryBarButtonItem});
            this.RibbonControl.MaxItemId = 12;
            this.RibbonControl.Pages.AddRange(new XtraBarsLibrary.Ribbon.RibbonPage[] {
            this.GeneralRibbonPage});
            this.RibbonControl.Size = new Size(790, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.ProgressPanelControl);
            this.ClientPanel.Controls.Add(this.panelControl4);
            this.ClientPanel.Controls.Add(this.panelControl3);
            this.ClientPanel.Controls.Add(this.panelControl1);
            this.ClientPanel.Location = new Point(0, 130);
            this.ClientPanel.Size = new Size(790, 438);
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
            this.panelControl1.Dock = DockStyle.Top;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(790, 251);
            this.panelControl1.TabIndex = 0;
            // 
            // panelControl7
            // 
            this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl7.Controls.Add(this.ParamsNavigationPane);
            this.panelControl7.Dock = DockStyle.Fill;
            this.panelControl7.Location = new Point(0, 24);
            this.panelControl7.Name = "panelControl7";
            this.panelControl7.Size = new Size(790, 227);
            this.panelControl7.TabIndex = 1;
            // 
            // groupControl5
            // 
            this.groupControl5.Controls.Add(this.splitContainerControl1);
            this.groupControl5.Location = new Point(3, 86);
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.Size = new Size(662, 77);
            this.groupControl5.TabIndex = 4;
            this.groupControl5.Text = "Tipo de Comprobante";
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.Location = new Point(2, 20);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.InvoicesCheckEdit);
            this.splitContainerControl1.Panel1.Controls.Add(this.ReceivedCheckEdit);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.RFCEmisorTextEdit);
            this.splitContainerControl1.Panel2.Controls.Add(this.RFCReceptorTextEdit);
            this.splitContainerControl1.Panel2.Controls.Add(this.labelControl10);
            this.splitContainerControl1.Panel2.Controls.Add(this.labelControl9);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new Size(658, 55);
            this.splitContainerControl1.SplitterPosition = 89;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // InvoicesCheckEdit
            // 
            this.InvoicesCheckEdit.Location = new Point(7, 3);
            this.InvoicesCheckEdit.MenuManager = this.RibbonControl;
            this.InvoicesCheckEdit.Name = "InvoicesCheckEdit";
            this.InvoicesCheckEdit.Properties.Caption = "Emitidos";
            this.InvoicesCheckEdit.Size = new Size(75, 19);
            this.InvoicesCheckEdit.SuperTip = CreateSuperToolTip("Emitidos", "Seleccione esta opción para buscar comprobantes emitidos.");
            this.InvoicesCheckEdit.TabIndex = 0;
            // 
            // ReceivedCheckEdit
            // 
            this.ReceivedCheckEdit.Location = new Point(7, 28);
            this.ReceivedCheckEdit.MenuManager = this.RibbonControl;
            this.ReceivedCheckEdit.Name = "ReceivedCheckEdit";
            this.ReceivedCheckEdit.Properties.Caption = "Recibidos";
            this.ReceivedCheckEdit.Size = new Size(71, 19);
            this.ReceivedCheckEdit.SuperTip = CreateSuperToolTip("Recibidos", "Seleccione esta opción para buscar comprobantes recibidos.");
            this.ReceivedCheckEdit.TabIndex = 1;
            // 
            // RFCEmisorTextEdit
            // 
            this.RFCEmisorTextEdit.EditValue = "";
            this.RFCEmisorTextEdit.Location = new Point(89, 28);
            this.RFCEmisorTextEdit.MenuManager = this.RibbonControl;
            this.RFCEmisorTextEdit.Name = "RFCEmisorTextEdit";
            this.RFCEmisorTextEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.RFCEmisorTextEdit.Properties.NullText = "RFC de Trabajadores (RFC1,RFC2...n)";
            this.RFCEmisorTextEdit.Properties.ReadOnly = true;
            this.RFCEmisorTextEdit.Size = new Size(472, 20);
            this.RFCEmisorTextEdit.SuperTip = CreateSuperToolTip("RFC Emisor", "Seleccione los RFCs a filtrar.");
            this.RFCEmisorTextEdit.TabIndex = 6;
            this.RFCEmisorTextEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.RFCEmisorTextEdit_ButtonClick);
            // 
            // RFCReceptorTextEdit
            // 
            this.RFCReceptorTextEdit.EditValue = "";
            this.RFCReceptorTextEdit.Location = new Point(89, 3);
            this.RFCReceptorTextEdit.MenuManager = this.RibbonControl;
            this.RFCReceptorTextEdit.Name = "RFCReceptorTextEdit";
            this.RFCReceptorTextEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.RFCReceptorTextEdit.Properties.NullText = "RFC de Trabajadores (RFC1,RFC2...n)";
            this.RFCReceptorTextEdit.Properties.ReadOnly = true;
            this.RFCReceptorTextEdit.Size = new Size(472, 20);
            this.RFCReceptorTextEdit.SuperTip = CreateSuperToolTip("RFC Receptor", "Seleccione los RFCs a filtrar.");
            this.RFCReceptorTextEdit.TabIndex = 0;
            this.RFCReceptorTextEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.RFCReceptorTextEdit_ButtonClick);
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new Point(9, 31);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new Size(54, 13);
            this.labelControl10.TabIndex = 5;
            this.labelControl10.Text = "RFC Emisor";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new Point(9, 6);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new Size(67, 13);
            this.labelControl9.TabIndex = 4;
            this.labelControl9.Text = "RFC Receptor";
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.ProEmpCheckEdit);
            this.groupControl4.Controls.Add(this.ClientsCheckEdit);
            this.groupControl4.Controls.Add(this.ProSupCheckEdit);
            this.groupControl4.Controls.Add(this.SuppliersCheckEdit);
            this.groupControl4.Controls.Add(this.ProductsCheckEdit);
            this.groupControl4.Controls.Add(this.EmployeesCheckEdit);
            this.groupControl4.Location = new Point(337, 3);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new Size(328, 103);
            this.groupControl4.TabIndex = 2;
            this.groupControl4.Text = "Alta automática";
            // 
            // ProEmpCheckEdit
            // 
            this.ProEmpCheckEdit.Location = new Point(177, 50);
            this.ProEmpCheckEdit.MenuManager = this.RibbonControl;
            this.ProEmpCheckEdit.Name = "ProEmpCheckEdit";
            this.ProEmpCheckEdit.Properties.Caption = "Trabajador - Concepto";
            this.ProEmpCheckEdit.Size = new Size(146, 19);
            this.ProEmpCheckEdit.SuperTip = CreateSuperToolTip("Trabajador - Concepto", "Seleccione esta opción para llenar el catálogo de percepciones y deducciones del sistema con la información de los comprobantes descargados.");
            this.ProEmpCheckEdit.TabIndex = 5;
            // 
            // ClientsCheckEdit
            // 
            this.ClientsCheckEdit.Location = new Point(5, 24);
            this.ClientsCheckEdit.MenuManager = this.RibbonControl;
            this.ClientsCheckEdit.Name = "ClientsCheckEdit";
            this.ClientsCheckEdit.Properties.Caption = "Clientes";
            this.ClientsCheckEdit.Size = new Size(75, 19);
            this.ClientsCheckEdit.SuperTip = CreateSuperToolTip("Clientes", "Seleccione esta opción para llenar el catálogo de clientes del sistema con la información de los comprobantes descargados.");
            this.ClientsCheckEdit.TabIndex = 0;
            // 
            // ProSupCheckEdit
            // 
            this.ProSupCheckEdit.Location = new Point(177, 24);
            this.ProSupCheckEdit.MenuManager = this.RibbonControl;
            this.ProSupCheckEdit.Name = "ProSupCheckEdit";
            this.ProSupCheckEdit.Properties.Caption = "Proveedor - Producto";
            this.ProSupCheckEdit.Size = new Size(127, 19);
            this.ProSupCheckEdit.SuperTip = CreateSuperToolTip("Proveedor - Producto", "Seleccione esta opción para llenar el catálogo de Proveedor - Producto del sistema con la información de los comprobantes descargados.");
            this.ProSupCheckEdit.TabIndex = 2;
            // 
            // SuppliersCheckEdit
            // 
            this.SuppliersCheckEdit.Location = new Point(86, 25);
            this.SuppliersCheckEdit.MenuManager = this.RibbonControl;
            this.SuppliersCheckEdit.Name = "SuppliersCheckEdit";
            this.SuppliersCheckEdit.Properties.Caption = "Proveedores";
            this.SuppliersCheckEdit.Size = new Size(92, 19);
            this.SuppliersCheckEdit.SuperTip = CreateSuperToolTip("Proveedores", "Seleccione esta opción para llenar el catálogo de proveedores del sistema con la información de los comprobantes descargados.");
            this.SuppliersCheckEdit.TabIndex = 1;
            // 
            // ProductsCheckEdit
            // 
            this.ProductsCheckEdit.Location = new Point(5, 49);
            this.ProductsCheckEdit.MenuManager = this.RibbonControl;
            this.ProductsCheckEdit.Name = "ProductsCheckEdit";
            this.ProductsCheckEdit.Properties.Caption = "Productos";
            this.ProductsCheckEdit.Size = new Size(75, 19);
            this.ProductsCheckEdit.SuperTip = CreateSuperToolTip("Productos", "Seleccione esta opción para llenar el catálogo de productos del sistema con la información de los comprobantes descargados.");
            this.ProductsCheckEdit.TabIndex = 3;
            // 
            // EmployeesCheckEdit
            // 
            this.EmployeesCheckEdit.Location = new Point(86, 49);
            this.EmployeesCheckEdit.MenuManager = this.RibbonControl;
            this.EmployeesCheckEdit.Name = "EmployeesCheckEdit";
            this.EmployeesCheckEdit.Properties.Caption = "Trabajadores";
            this.EmployeesCheckEdit.Size = new Size(92, 19);
            this.EmployeesCheckEdit.SuperTip = CreateSuperToolTip("Trabajadores", "Seleccione esta opción para llenar el catálogo de trabajadores del sistema con la información de los comprobantes descargados.");
            this.EmployeesCheckEdit.TabIndex = 4;
            // 
            // KeepFilescheckEdit
            // 
            this.KeepFilescheckEdit.Location = new Point(10, 48);
            this.KeepFilescheckEdit.MenuManager = this.RibbonControl;
            this.KeepFilescheckEdit.Name = "KeepFilescheckEdit";
            this.KeepFilescheckEdit.Properties.Caption = "Mantener XML's descargados";
            this.KeepFilescheckEdit.Size = new Size(173, 19);
            this.KeepFilescheckEdit.SuperTip = CreateSuperToolTip("Mantener XML's", "Seleccione para guardar en el directorio configurado todos los XML descargados, además de guardarlo en el sistema.");
            this.KeepFilescheckEdit.TabIndex = 2;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new Point(38, 52);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new Size(141, 13);
            this.labelControl8.TabIndex = 5;
            this.labelControl8.Text = "Número de divisiones por día:";
            // 
            // PartDayReComboBoxEdit
            // 
            this.PartDayReComboBoxEdit.Location = new Point(183, 49);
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
            this.PartDayReComboBoxEdit.Size = new Size(55, 20);
            this.PartDayReComboBoxEdit.SuperTip = CreateSuperToolTip("Divisiones por día", "Número de divisiones por día.");
            this.PartDayReComboBoxEdit.TabIndex = 1;
            // 
            // TryMounthCheckEdit
            // 
            this.TryMounthCheckEdit.Location = new Point(36, 26);
            this.TryMounthCheckEdit.MenuManager = this.RibbonControl;
            this.TryMounthCheckEdit.Name = "TryMounthCheckEdit";
            this.TryMounthCheckEdit.Properties.Caption = "Intentar buscar meses completos";
            this.TryMounthCheckEdit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.TryMounthCheckEdit.Size = new Size(202, 19);
            this.TryMounthCheckEdit.SuperTip = CreateSuperToolTip("Buscar por meses", "Seleccione ésta opción para intentar buscar comprobantes recibidos por meses completos.");
            this.TryMounthCheckEdit.TabIndex = 0;
            // 
            // OverwriteCheckEdit
            // 
            this.OverwriteCheckEdit.Location = new Point(10, 23);
            this.OverwriteCheckEdit.MenuManager = this.RibbonControl;
            this.OverwriteCheckEdit.Name = "OverwriteCheckEdit";
            this.OverwriteCheckEdit.Properties.Caption = "Sobrescribir Comprobantes Existentes";
            this.OverwriteCheckEdit.Size = new Size(231, 19);
            this.OverwriteCheckEdit.SuperTip = CreateSuperToolTip("Sobreescribir", "Seleccione esta opción para actualizar en el sistema los comprobantes que se descargarán.");
            this.OverwriteCheckEdit.TabIndex = 0;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new Point(33, 54);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new Size(141, 13);
            this.labelControl7.TabIndex = 1;
            this.labelControl7.Text = "Número de divisiones por día:";
            // 
            // DaysSpinEdit
            // 
            this.DaysSpinEdit.EditValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.DaysSpinEdit.Location = new Point(215, 25);
            this.DaysSpinEdit.MenuManager = this.RibbonControl;
            this.DaysSpinEdit.Name = "DaysSpinEdit";
            this.DaysSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DaysSpinEdit.Properties.IsFloatValue = false;
            this.DaysSpinEdit.Properties.Mask.EditMask = "N00";
            this.DaysSpinEdit.Size = new Size(55, 20);
            this.DaysSpinEdit.SuperTip = CreateSuperToolTip("Número de días", "Rango de divisiones en días.");
            this.DaysSpinEdit.TabIndex = 0;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new Point(33, 28);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new Size(176, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Número de días de división de fecha:";
            // 
            // PartDayInComboBoxEdit
            // 
            this.PartDayInComboBoxEdit.Location = new Point(215, 51);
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
            this.PartDayInComboBoxEdit.Size = new Size(55, 20);
            this.PartDayInComboBoxEdit.SuperTip = CreateSuperToolTip("Divisiones del día", "Número de divisiones por día.");
            this.PartDayInComboBoxEdit.TabIndex = 1;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.labelControl2);
            this.groupControl2.Controls.Add(this.labelControl1);
            this.groupControl2.Controls.Add(this.FinalDateEdit);
            this.groupControl2.Controls.Add(this.InitialDateEdit);
            this.groupControl2.Location = new Point(337, 3);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new Size(328, 77);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Período";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new Point(5, 50);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(54, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Fecha Final";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(5, 27);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(59, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Fecha Inicial";
            // 
            // FinalDateEdit
            // 
            this.FinalDateEdit.EditValue = null;
            this.FinalDateEdit.Location = new Point(70, 47);
            this.FinalDateEdit.MenuManager = this.RibbonControl;
            this.FinalDateEdit.Name = "FinalDateEdit";
            this.FinalDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FinalDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.FinalDateEdit.Size = new Size(177, 20);
            this.FinalDateEdit.SuperTip = CreateSuperToolTip("Fecha Final", "Establezca la fecha final a buscar.");
            this.FinalDateEdit.TabIndex = 1;
            // 
            // InitialDateEdit
            // 
            this.InitialDateEdit.EditValue = null;
            this.InitialDateEdit.Location = new Point(70, 24);
            this.InitialDateEdit.MenuManager = this.RibbonControl;
            this.InitialDateEdit.Name = "InitialDateEdit";
            this.InitialDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.InitialDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.InitialDateEdit.Size = new Size(177, 20);
            this.InitialDateEdit.SuperTip = CreateSuperToolTip("Fecha Inicial", "Establezca la fecha inicial a buscar.");
            this.InitialDateEdit.TabIndex = 0;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.ComplementsComboBoxEdit);
            this.groupControl1.Location = new Point(3, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new Size(328, 77);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Complemento";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new Point(7, 27);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new Size(107, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Tipo de Complemento:";
            // 
            // ComplementsComboBoxEdit
            // 
            this.ComplementsComboBoxEdit.Location = new Point(7, 47);
            this.ComplementsComboBoxEdit.MenuManager = this.RibbonControl;
            this.ComplementsComboBoxEdit.Name = "ComplementsComboBoxEdit";
            this.ComplementsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ComplementsComboBoxEdit.Size = new Size(316, 20);
            this.ComplementsComboBoxEdit.SuperTip = CreateSuperToolTip("Tipo de Complemento", "Especifique en caso de que requiera buscar comprobantes con algún complemento en específico.");
            this.ComplementsComboBoxEdit.TabIndex = 2;
            // 
            // panelControl6
            // 
            this.panelControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl6.Controls.Add(this.CompanyLabelControl);
            this.panelControl6.Dock = DockStyle.Top;
            this.panelControl6.Location = new Point(0, 0);
            this.panelControl6.Name = "panelControl6";
            this.panelControl6.Size = new Size(790, 24);
            this.panelControl6.TabIndex = 0;
            // 
            // CompanyLabelControl
            // 
            this.CompanyLabelControl.Appearance.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.CompanyLabelControl.Appearance.Options.UseFont = true;
            this.CompanyLabelControl.Location = new Point(19, 6);
            this.CompanyLabelControl.Name = "CompanyLabelControl";
            this.CompanyLabelControl.Size = new Size(207, 16);
            this.CompanyLabelControl.TabIndex = 0;
            this.CompanyLabelControl.Text = "Datos de la Empresa:   {0} - {1}";
            // 
            // GeneralRibbonPage
            // 
            this.GeneralRibbonPage.Groups.AddRange(new XtraBarsLibrary.Ribbon.RibbonPageGroup[] {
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
            this.StartBarButtonItem.ImageOptions.LargeImage = ((Image)(resources.GetObject("StartBarButtonItem.ImageOptions.LargeImage")));
            this.StartBarButtonItem.Name = "StartBarButtonItem";
            this.StartBarButtonItem.RibbonStyle = XtraBarsLibrary.Ribbon.RibbonItemStyles.Large;
            this.StartBarButtonItem.SuperTip = CreateSuperToolTip("Iniciar", "Pulse para iniciar el proceso de búsqueda, descarga e importación de comprobantes.");
            this.StartBarButtonItem.ItemClick += new XtraBarsLibrary.ItemClickEventHandler(this.StartBarButtonItem_ItemClick);
            // 
            // StopBarButtonItem
            // 
            this.StopBarButtonItem.Caption = "Detener";
            this.StopBarButtonItem.Enabled = false;
            this.StopBarButtonItem.Id = 10;
            this.StopBarButtonItem.ImageOptions.LargeImage = ((Image)(resources.GetObject("StopBarButtonItem.ImageOptions.LargeImage")));
            this.StopBarButtonItem.Name = "StopBarButtonItem";
            this.StopBarButtonItem.SuperTip = CreateSuperToolTip("Detener", "Pulse para detener el proceso de búsqueda, descarga e importación de comprobantes.");
            this.StopBarButtonItem.ItemClick += new XtraBarsLibrary.ItemClickEventHandler(this.StopBarButtonItem_ItemClick);
            // 
            // RetryBarButtonItem
            // 
            this.RetryBarButtonItem.Caption = "Reanudar";
            this.RetryBarButtonItem.Id = 11;
            this.RetryBarButtonItem.ImageOptions.LargeImage = ((Image)(resources.GetObject("RetryBarButtonItem.ImageOptions.LargeImage")));
            this.RetryBarButtonItem.Name = "RetryBarButtonItem";
            this.RetryBarButtonItem.RibbonStyle = XtraBarsLibrary.Ribbon.RibbonItemStyles.Large;
            this.RetryBarButtonItem.SuperTip = CreateSuperToolTip("Reanudar", "Pulse para reanudar el proceso de importación de comprobantes.");
            this.RetryBarButtonItem.Visibility = XtraBarsLibrary.BarItemVisibility.Never;
            this.RetryBarButtonItem.ItemClick += new XtraBarsLibrary.ItemClickEventHandler(this.RetryBarButtonItem_ItemClick);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Dock = DockStyle.Right;
            this.panelControl3.Location = new Point(779, 251);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new Size(11, 187);
            this.panelControl3.TabIndex = 2;
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl4.Dock = DockStyle.Left;
            this.panelControl4.Location = new Point(0, 251);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new Size(10, 187);
            this.panelControl4.TabIndex = 3;
            // 
            // ProgressPanelControl
            // 
            this.ProgressPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ProgressPanelControl.Dock = DockStyle.Fill;
            this.ProgressPanelControl.Location = new Point(10, 251);
            this.ProgressPanelControl.Name = "ProgressPanelControl";
            this.ProgressPanelControl.Size = new Size(769, 187);
            this.ProgressPanelControl.TabIndex = 4;
            // 
            // ResultTimer
            // 
            this.ResultTimer.Interval = 5000;
            this.ResultTimer.Tick += new EventHandler(this.ResultTimer_Tick);
            // 
            // ParamsNavigationPane
            // 
            this.ParamsNavigationPane.Controls.Add(this.BasicNavigationPage);
            this.ParamsNavigationPane.Controls.Add(this.XtrasNavigationPage);
            this.ParamsNavigationPane.Controls.Add(this.AdvancedNavigationPage);
            this.ParamsNavigationPane.Dock = DockStyle.Fill;
            this.ParamsNavigationPane.Location = new Point(0, 0);
            this.ParamsNavigationPane.Name = "ParamsNavigationPane";
            this.ParamsNavigationPane.Pages.AddRange(new XtraBarsLibrary.Navigation.NavigationPageBase[] {
            this.BasicNavigationPage,
            this.XtrasNavigationPage,
            this.AdvancedNavigationPage});
            this.ParamsNavigationPane.RegularSize = new Size(790, 227);
            this.ParamsNavigationPane.SelectedPage = this.BasicNavigationPage;
            this.ParamsNavigationPane.Size = new Size(790, 227);
            this.ParamsNavigationPane.TabIndex = 2;
            this.ParamsNavigationPane.Text = "navigationPane1";
            // 
            // BasicNavigationPage
            // 
            this.BasicNavigationPage.Caption = "Básico";
            this.BasicNavigationPage.Controls.Add(this.groupControl1);
            this.BasicNavigationPage.Controls.Add(this.groupControl2);
            this.BasicNavigationPage.Controls.Add(this.groupControl5);
            this.BasicNavigationPage.Name = "BasicNavigationPage";
            this.BasicNavigationPage.Size = new Size(703, 167);
            this.BasicNavigationPage.SuperTip = CreateSuperToolTip("Básico", "Parámetros para la descarga de comprobantes.");
            // 
            // XtrasNavigationPage
            // 
            this.XtrasNavigationPage.Caption = "Extras";
            this.XtrasNavigationPage.Controls.Add(this.groupControl6);
            this.XtrasNavigationPage.Controls.Add(this.groupControl4);
            this.XtrasNavigationPage.Name = "XtrasNavigationPage";
            this.XtrasNavigationPage.Size = new Size(703, 167);
            this.XtrasNavigationPage.SuperTip = CreateSuperToolTip("Extras", "Opciones de importación adicionales (Preconfigurados).");
            // 
            // AdvancedNavigationPage
            // 
            this.AdvancedNavigationPage.Caption = "Avanzados";
            this.AdvancedNavigationPage.Controls.Add(this.groupControl8);
            this.AdvancedNavigationPage.Controls.Add(this.groupControl7);
            this.AdvancedNavigationPage.Name = "AdvancedNavigationPage";
            this.AdvancedNavigationPage.Size = new Size(703, 167);
            this.AdvancedNavigationPage.SuperTip = CreateSuperToolTip("Avanzados", "Opciones de optimización de búsqueda (Preconfigurado).");
            // 
            // groupControl6
            // 
            this.groupControl6.Controls.Add(this.KeepFilescheckEdit);
            this.groupControl6.Controls.Add(this.OverwriteCheckEdit);
            this.groupControl6.Location = new Point(3, 3);
            this.groupControl6.Name = "groupControl6";
            this.groupControl6.Size = new Size(328, 103);
            this.groupControl6.TabIndex = 0;
            this.groupControl6.Text = "Opciones";
            // 
            // groupControl7
            // 
            this.groupControl7.Controls.Add(this.labelControl7);
            this.groupControl7.Controls.Add(this.labelControl3);
            this.groupControl7.Controls.Add(this.DaysSpinEdit);
            this.groupControl7.Controls.Add(this.PartDayInComboBoxEdit);
            this.groupControl7.Location = new Point(3, 3);
            this.groupControl7.Name = "groupControl7";
            this.groupControl7.Size = new Size(328, 103);
            this.groupControl7.TabIndex = 0;
            this.groupControl7.Text = "Optimización para Emitidos";
            // 
            // groupControl8
            // 
            this.groupControl8.Controls.Add(this.labelControl8);
            this.groupControl8.Controls.Add(this.TryMounthCheckEdit);
            this.groupControl8.Controls.Add(this.PartDayReComboBoxEdit);
            this.groupControl8.Location = new Point(337, 3);
            this.groupControl8.Name = "groupControl8";
            this.groupControl8.Size = new Size(328, 103);
            this.groupControl8.TabIndex = 1;
            this.groupControl8.Text = "Optimización para Recibidos";
            // 
            // xANC210016
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(790, 599);
            this.Name = "xANC210016";
            this.Text = "Descargar Comprobantes [Filtro RFC]";
            this.FormClosing += new FormClosingEventHandler(this.xANC210015_FormClosing);
            this.Load += new EventHandler(this.xANC210015_Load);
            ((ISupportInitialize)(this.RibbonControl)).EndInit();
            ((ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.panelControl7)).EndInit();
            this.panelControl7.ResumeLayout(false);
            ((ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.InvoicesCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.ReceivedCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.RFCEmisorTextEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.RFCReceptorTextEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((ISupportInitialize)(this.ProEmpCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.ClientsCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.ProSupCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.SuppliersCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.ProductsCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.EmployeesCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.KeepFilescheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.PartDayReComboBoxEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.TryMounthCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.OverwriteCheckEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.DaysSpinEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.PartDayInComboBoxEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((ISupportInitialize)(this.FinalDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((ISupportInitialize)(this.FinalDateEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.InitialDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((ISupportInitialize)(this.InitialDateEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((ISupportInitialize)(this.ComplementsComboBoxEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.panelControl6)).EndInit();
            this.panelControl6.ResumeLayout(false);
            this.panelControl6.PerformLayout();
            ((ISupportInitialize)(this.panelControl3)).EndInit();
            ((ISupportInitialize)(this.panelControl4)).EndInit();
            ((ISupportInitialize)(this.ProgressPanelControl)).EndInit();
            ((ISupportInitialize)(this.ParamsNavigationPane)).EndInit();
            this.ParamsNavigationPane.ResumeLayout(false);
            this.BasicNavigationPage.ResumeLayout(false);
            this.XtrasNavigationPage.ResumeLayout(false);
            this.AdvancedNavigationPage.ResumeLayout(false);
            ((ISupportInitialize)(this.groupControl6)).EndInit();
            this.groupControl6.ResumeLayout(false);
            ((ISupportInitialize)(this.groupControl7)).EndInit();
            this.groupControl7.ResumeLayout(false);
            this.groupControl7.PerformLayout();
            ((ISupportInitialize)(this.groupControl8)).EndInit();
            this.groupControl8.ResumeLayout(false);
            this.groupControl8.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
