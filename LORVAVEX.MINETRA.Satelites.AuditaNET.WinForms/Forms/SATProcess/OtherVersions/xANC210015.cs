/*
 * Runs the download of CFDI vouchers from the SAT portal as a chain driven by a hidden WebBrowser.
 * Load checks company and general configuration, fills the controls, and logs in either through a
 * repeated hidden login dialog (auto mode) or an interactive one. Start records a process row,
 * then each DocumentCompleted event reads the shared CLS_SATProcess.CurrentStep to decide what to
 * do next, moving from the portal home to the issued or received search pages and back. Once
 * searching ends, ResultTimer polls download and import status until all are done, then writes the
 * end time, may delete files, launches the report and closes the form. Retry mode skips the search
 * and only relaunches imports for an existing process.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using System.Web;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    public partial class xANC210015 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Set by the Stop button; when the search then reaches SearchFinished, it makes the saved
        /// comment say the user stopped the process instead of leaving it empty.
        /// </summary>
        private bool IsCancelledByUser = false;
        /// <summary>
        /// When true, Load logs in without user input, copies CLS_SATProcess.CurrentSettings into
        /// the controls and clicks Start itself. The caller must set it before the form loads.
        /// </summary>
        public bool IsAuto { get; set; }
        /// <summary>
        /// Hidden browser that carries the SAT session through the whole search; every navigation
        /// it makes returns through SATWebBrowser_DocumentCompleted2.
        /// </summary>
        public System.Windows.Forms.WebBrowser SatBrowserHide;
        /// <summary>
        /// Progress view for the current process id and date range, rebuilt and docked in
        /// ProgressPanelControl by Start, by Retry and by Load in retry mode; the search methods
        /// pass it on to the range readers.
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls.ctrlProgress SATProgress; 
        /// <summary>
        /// When true, Load keeps the existing tables, skips login, restores the last settings
        /// read-only and shows only the Reanudar button. The caller must set it before the form
        /// loads.
        /// </summary>
        public bool RetryProcess { get; set; }

        public xANC210015()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Validates prerequisites, fills the editors and sets up the hidden browser. Any exception
        /// thrown here, including the failed-login one, ends in the catch block, which closes the
        /// form without a message.
        /// </summary>
        private void xANC210015_Load(object sender, EventArgs e)
        {
            try
            {
                CLS_SATProcess_BAL mBal = new CLS_SATProcess_BAL();
                // Tables are only created for a new run; a retry reuses the data already stored
                // for the existing process.
                if (!RetryProcess)
                {
                    mBal.CreateTablesSATProcess();
                }

                FormNameBarStaticItem.Caption = this.Name;
                // Quiet is one of the steps that xANC210015_FormClosing accepts, so the Close
                // calls on the failed checks below are not blocked.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                CLS_CompaniaBAL cBal = new CLS_CompaniaBAL();
                CLS_CompaniaInfo cInfo = cBal.GetCompaniaInfo();
                bool valid = true;
                if(cInfo == null) { valid = false; }
                if(!valid)
                {
                    MessageBox.Show("Falta configurar datos de la Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                CLS_GeneralConfig_BAL mGeneralConfig_BAL = new CLS_GeneralConfig_BAL();
                CLS_SATProcess.GeneralConfig = mGeneralConfig_BAL.GetGeneralConfigInfo();
                valid = true;
                // The configuration counts as missing when it is null, has an Id of zero or less,
                // or has an empty ContrasenaSAT; any one of these stops the form.
                if (CLS_SATProcess.GeneralConfig == null) { valid = false; }
                else if (CLS_SATProcess.GeneralConfig.Id <= 0) { valid = false; }
                else if (string.IsNullOrEmpty(CLS_SATProcess.GeneralConfig.ContrasenaSAT)) { valid = false; }


                if (!valid)
                {
                    MessageBox.Show("Falta guardar la configuración general", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                // The designer text holds the {0} and {1} placeholders, so this formatting works
                // only once per form instance: RFC goes into {0} and business name into {1}.
                CompanyLabelControl.Text = string.Format(CompanyLabelControl.Text, cInfo.Rfc, cInfo.RazonSocial);

                ClientsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportClient;
                SuppliersCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportSupplier;
                EmployeesCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportTrabajador;
                ProductsCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImmportProduct;
                ProSupCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportSupplierProduct;
                ProEmpCheckEdit.Checked = CLS_SATProcess.GeneralConfig.AutoImportTrabajadorProduct;

                // The optimisation values come from the stored configuration; Start writes the
                // edited values back into CLS_SATProcess.GeneralConfig, so changes on the
                // Avanzados page last for the session.
                DaysSpinEdit.Value = CLS_SATProcess.GeneralConfig.IntervalDays;
                TryMounthCheckEdit.Checked = CLS_SATProcess.GeneralConfig.TryMonth;
                // PartDay1 and PartDay2 are shown as text because both combos hold string items
                // ("1" to "96"); Start turns them back into integers with Convert.ToInt32.
                PartDayInComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay1.ToString();
                PartDayReComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay2.ToString();

                InitialDateEdit.EditValue = DateTime.Today;
                FinalDateEdit.EditValue = DateTime.Today;

                // Both combos are filled first and only then set to their first item; if a fill
                // left a combo empty, setting SelectedIndex to 0 would fail and the catch would
                // close the form.
                CLS_SATProcess.VerifyComplementsTable(ComplementsComboBoxEdit);

                CLS_SATProcess.VerifyCFDIStatusTable(VoucherStatusComboBoxEdit);
                ComplementsComboBoxEdit.SelectedIndex = 0;
                // Setting this index also raises VoucherStatusComboBoxEdit_SelectedIndexChanged,
                // which hides the cancellation status editor for index 0.
                VoucherStatusComboBoxEdit.SelectedIndex = 0;

                if (!RetryProcess)
                {
                    if (IsAuto)
                    {
                        // Counts login attempts; each attempt opens a new, tiny login dialog that
                        // is told its attempt number.
                        int attemptLogin = 0;
                        bool retry = true;
                        while (retry)
                        {
                            attemptLogin++;
                            bool success = true;

                            xANC100013 mFrmLoginSAT = new xANC100013();
                            mFrmLoginSAT.Size = new System.Drawing.Size(5, 5);
                            mFrmLoginSAT.AttemptLogin = attemptLogin;
                            mFrmLoginSAT.ShowDialog();

                            // An attempt fails on an error message, a missing browser, a URL other
                            // than the portal home, or a loaded page without the search panel
                            // element. After the third failure the exception below ends the load.
                            if (!string.IsNullOrEmpty(mFrmLoginSAT.ErrorMessage))
                            {
                                success = false;
                            }
                            else if (mFrmLoginSAT.WebBrowserSAT == null)
                            {
                                success = false;
                            }
                            else if (mFrmLoginSAT.WebBrowserSAT != null)
                            {
                                if (mFrmLoginSAT.WebBrowserSAT.Url.ToString() != "https://portalcfdi.facturaelectronica.sat.gob.mx/")
                                {
                                    success = false;
                                }
                                else if (mFrmLoginSAT.WebBrowserSAT != null
                                    && mFrmLoginSAT.WebBrowserSAT.Document != null
                                    && mFrmLoginSAT.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_UpnlBusqueda") == null)
                                {
                                    success = false;
                                }
                            }

                            if (!success)
                            {
                                //if failed after 3 attempts.
                                if (attemptLogin == 3)
                                {
                                    throw new Exception("No se pudo iniciar sesión en SAT");
                                }
                            }

                            // A success ends the loop; a failure on attempt 1 or 2 simply goes
                            // around again. For example, failures on attempts 1 and 2 and a
                            // success on attempt 3 continue normally.
                            if (success)
                            {
                                retry = false;
                            }
                        }
                    }
                    else
                    {
                        // Interactive login; the form closes when the dialog leaves the static
                        // xANC490010.WebSAT null.
                        xANC490010 mLogin = new xANC490010();
                        mLogin.ShowDialog();

                        if (xANC490010.WebSAT == null)
                        {
                            this.Close();
                        }
                    }
                }

                Control.CheckForIllegalCrossThreadCalls = false;
                SatBrowserHide = new WebBrowser();
                SatBrowserHide.ScriptErrorsSuppressed = true;
                // From here on the search is event driven: each page this browser finishes loading
                // calls SATWebBrowser_DocumentCompleted2.
                SatBrowserHide.DocumentCompleted += SATWebBrowser_DocumentCompleted2;
                if (IsAuto)
                {
                    // The controls are filled from the saved settings before the automatic click
                    // because Start builds a new CurrentSettings from the controls and would
                    // otherwise drop these values.
                    InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                    ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
                    InitialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                    FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                    OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
                    KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;
                    if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Complement))
                    {
                        ComplementsComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromCombo(ComplementsComboBoxEdit, CLS_SATProcess.CurrentSettings.Complement);
                    }
                    if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CFDIStatus))
                    {
                        VoucherStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCFDIStatus(VoucherStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CFDIStatus);
                    }
                    // "-1" means no voucher status was resolved from the combo text; otherwise
                    // that status value selects which cancellation states are loaded.
                    string lValue = CLS_SATProcess.GetValueFromComboCFDIStatus(VoucherStatusComboBoxEdit, VoucherStatusComboBoxEdit.Text);
                    if (lValue != "-1")
                    {
                        CLS_SATProcess.VerifyCancellationStatusTable(CancellationStatusComboBoxEdit, lValue);
                        CancellationStatusComboBoxEdit.SelectedIndex = 0;
                        if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CancellationStatus))
                        {
                            CancellationStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCancellationStatus(CancellationStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CancellationStatus); ;
                        }
                    }

                    // Starts the same path as a user click, including its validation messages.
                    StartBarButtonItem.PerformClick();
                }
                if (RetryProcess)
                {
                    // A retry cannot run a new search, so Start and Stop are hidden and only
                    // Reanudar remains.
                    StartBarButtonItem.Visibility = BarItemVisibility.Never;
                    StopBarButtonItem.Visibility = BarItemVisibility.Never;
                    RetryBarButtonItem.Visibility = BarItemVisibility.Always;
                    InitialDateEdit.EditValue = CLS_SATProcess.CurrentSettings.InitialDate;
                    FinalDateEdit.EditValue = CLS_SATProcess.CurrentSettings.FinalDate;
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
                    string lValue = CLS_SATProcess.GetValueFromComboCFDIStatus(VoucherStatusComboBoxEdit, VoucherStatusComboBoxEdit.Text);
                    if (lValue != "-1")
                    {
                        CLS_SATProcess.VerifyCancellationStatusTable(CancellationStatusComboBoxEdit, lValue);
                        CancellationStatusComboBoxEdit.SelectedIndex = 0;
                        if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CancellationStatus))
                        {
                            CancellationStatusComboBoxEdit.EditValue = CLS_SATProcess.GetTextFromComboCancellationStatus(CancellationStatusComboBoxEdit, CLS_SATProcess.CurrentSettings.CancellationStatus);
                        }
                    }
                    OverwriteCheckEdit.Checked = CLS_SATProcess.CurrentSettings.Overwrite;
                    KeepFilescheckEdit.Checked = CLS_SATProcess.CurrentSettings.KeepFiles;
                    ClientsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportClients;
                    SuppliersCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuppliers;
                    EmployeesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployes;
                    ProductsCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportProducts;
                    ProSupCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportSuplierProduct;
                    ProEmpCheckEdit.Checked = CLS_SATProcess.CurrentSettings.ImportEmployesProduct;
                    // The parameters are shown for reference only; RetryBarButtonItem_ItemClick
                    // reads CurrentSettings, not the controls.
                    ParamsNavigationPane.Enabled = false;

                    // None is not among the steps that xANC210015_FormClosing accepts, so the form
                    // cannot be closed until ResultTimer_Tick sets Quiet at the end of the retry.
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.None;
                    SATProgress = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls.ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
                    SATProgress.Dock = DockStyle.Top;
                    ProgressPanelControl.Controls.Add(SATProgress);
                    SATProgress.HideWaitPanel();
                    // The last argument selects the voucher kind on the progress view: 0 for
                    // issued and 1 for received, the same codes passed to SetStatusImport.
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
            catch (Exception ex)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Builds a new CurrentSettings from the controls, validates it, stores the process and
        /// starts the browser chain. The settings object is replaced and filled before validation,
        /// so a rejected start still leaves CurrentSettings and GeneralConfig holding the edited
        /// values.
        /// </summary>
        private void StartBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            CLS_SATProcess.CurrentSettings = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess.CLS_SATProcess_Info();
            CLS_SATProcess.CurrentSettings.SaveInvoice = InvoicesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.SaveReceived = ReceivedCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.InitialDate = InitialDateEdit.DateTime;
            // Makes the final date inclusive: a day picked at midnight becomes 23:59:59 of that
            // same day, one day forward and then one second back.
            CLS_SATProcess.CurrentSettings.FinalDate = FinalDateEdit.DateTime.AddDays(1).AddSeconds(-1);
            CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
            CLS_SATProcess.CurrentSettings.Comments = string.Empty;
            CLS_SATProcess.CurrentSettings.CFDIStatus = string.Empty;
            CLS_SATProcess.CurrentSettings.CancellationStatus = string.Empty;
            // The process is recorded under the logged-in user's initials.
            CLS_SATProcess.CurrentSettings.ProcessUser = gUsuario.Iniciales;
            CLS_SATProcess.CurrentSettings.Overwrite = OverwriteCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.KeepFiles = KeepFilescheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportClients = ClientsCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportSuppliers = SuppliersCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportEmployes = EmployeesCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportProducts = ProductsCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportSuplierProduct = ProSupCheckEdit.Checked;
            CLS_SATProcess.CurrentSettings.ImportEmployesProduct = ProEmpCheckEdit.Checked;

            CLS_SATProcess.GeneralConfig.IntervalDays = (int) DaysSpinEdit.Value;
            CLS_SATProcess.GeneralConfig.TryMonth = TryMounthCheckEdit.Checked;
            CLS_SATProcess.GeneralConfig.PartDay1 = Convert.ToInt32(PartDayInComboBoxEdit.Text);
            CLS_SATProcess.GeneralConfig.PartDay2 = Convert.ToInt32(PartDayReComboBoxEdit.Text);

            CLS_SATProcess.CurrentSettings.RetryImport = 1;
            CLS_SATProcess.CurrentSettings.RetryImportReceived = 1;

            // At least one voucher kind must be checked, and the compared dates are the editor
            // values, before the end of day is added.
            if (!InvoicesCheckEdit.Checked && !ReceivedCheckEdit.Checked)
            {
                MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (InitialDateEdit.DateTime > FinalDateEdit.DateTime)
            {
                MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The complement code "-1" means nothing could be resolved from the text and blocks
            // the start. "0" is the no-filter choice and is stored as an empty string.
            CLS_SATProcess.CurrentSettings.Complement = CLS_SATProcess.GetValueFromCombo(ComplementsComboBoxEdit, ComplementsComboBoxEdit.Text);
            if (CLS_SATProcess.CurrentSettings.Complement == "-1")
            {
                MessageBox.Show("Seleccione el complemento a buscar o seleccione NO APLICA para encontrar todos", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (CLS_SATProcess.CurrentSettings.Complement == "0")
            {
                CLS_SATProcess.CurrentSettings.Complement = string.Empty;
            }

            CLS_SATProcess.CurrentSettings.CFDIStatus = CLS_SATProcess.GetValueFromComboCFDIStatus(VoucherStatusComboBoxEdit, VoucherStatusComboBoxEdit.Text);
            if (CLS_SATProcess.CurrentSettings.CFDIStatus == "-1")
            {
                CLS_SATProcess.CurrentSettings.CFDIStatus = string.Empty;
            }
            // The cancellation filter is only read when a voucher status is chosen; a cancellation
            // value of "0" is stored as empty, meaning no filter.
            if (!string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.CFDIStatus))
            {
                CLS_SATProcess.CurrentSettings.CancellationStatus = CLS_SATProcess.GetValueFromComboCancellationStatus(CancellationStatusComboBoxEdit, CancellationStatusComboBoxEdit.Text);
                if (CLS_SATProcess.CurrentSettings.CancellationStatus == "0")
                {
                    CLS_SATProcess.CurrentSettings.CancellationStatus = string.Empty;
                }
            }
            else
            {
                CLS_SATProcess.CurrentSettings.CancellationStatus = string.Empty;
            }

            // InsertProcess returns the new process id; 0 is treated as a failed insert, and
            // nothing else is started.
            CLS_SATProcess.CurrentSettings.Id = CLS_SATProcess_DAL.InsertProcess(CLS_SATProcess.CurrentSettings);
            if (CLS_SATProcess.CurrentSettings.Id == 0)
            {
                MessageBox.Show("El proceso no puede inciar.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CLS_ResultSATProcess_BAL.SaveFomSATProcess(CLS_SATProcess.CurrentSettings);
            CLS_SATProcess.VerifySATProcessCFDIColumns();
            CLS_SATProcess.VerifySATProcessCANCColumns();

            // These strings gather the places where the portal reported more than 500 vouchers;
            // ResultTimer_Tick turns them into a process message at the end.
            CLS_SATProcess.Times500Invoices = string.Empty;
            CLS_SATProcess.Times500Received = string.Empty;

            SATProgress = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls.ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
            SATProgress.Dock = DockStyle.Top;
            ProgressPanelControl.Controls.Add(SATProgress);

            // While the search runs, only Stop is available and the parameters are locked.
            StartBarButtonItem.Enabled = false;
            StopBarButtonItem.Enabled = true;
            ParamsNavigationPane.Enabled = false;

            // The order of these calls queues the kinds that SearchCFDI later takes one at a time
            // through GetNextType.
            if (InvoicesCheckEdit.Checked)
            {
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);
            }
            if (ReceivedCheckEdit.Checked)
            {
                CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);
            }
            // The step and link are set before navigating so that the DocumentCompleted handler
            // for the home page knows it must choose the next voucher kind.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
            CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
            SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
        }
        /// <summary>
        /// Resets the import status of each kind the process holds (0 issued, 1 received) and
        /// relaunches its import. The timer then polls until the imports finish, as in a normal
        /// run.
        /// </summary>
        private void RetryBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CLS_SATProcess.CurrentSettings.SaveInvoice)
            {
                CLS_SATProcess_DAL.SetStatusImport(0, CLS_SATProcess.CurrentSettings.Id, false);
                CLS_SATProcess.LaunchImport();
            }
            if (CLS_SATProcess.CurrentSettings.SaveReceived)
            {
                CLS_SATProcess_DAL.SetStatusImport(1, CLS_SATProcess.CurrentSettings.Id, false);
                CLS_SATProcess.LaunchImportReceived();
            }
            RetryBarButtonItem.Enabled = false;
            ResultTimer.Enabled = true;
            ResultTimer.Start();

            // The old progress control is removed and replaced so the view starts again from the
            // stored state of this process id.
            SATProgress = null;
            ProgressPanelControl.Controls.Clear();
            SATProgress = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls.ctrlProgress(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate);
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
        /// <summary>
        /// Shows the cancellation status editor only when a real voucher status is chosen. The
        /// status value passed on is the combo index minus one, so index 1 loads the list for "0"
        /// and index 2 for "1".
        /// </summary>
        private void VoucherStatusComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            CancellationStatusComboBoxEdit.Visible = false;
            CancellationStatusLabelControl.Visible = false;
            if (VoucherStatusComboBoxEdit.SelectedIndex > 0)
            {
                CLS_SATProcess.VerifyCancellationStatusTable(CancellationStatusComboBoxEdit, (VoucherStatusComboBoxEdit.SelectedIndex - 1).ToString());
                CancellationStatusComboBoxEdit.Visible = true;
                CancellationStatusLabelControl.Visible = true;
                // A freshly filled list may have nothing selected; the first entry is then chosen
                // so Start can read its text.
                if (CancellationStatusComboBoxEdit.SelectedIndex < 0)
                {
                    CancellationStatusComboBoxEdit.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// State machine for the hidden browser. Each finished page is handled according to
        /// CurrentStep, and the finally block reacts to the step that results, showing results,
        /// reporting a failure or saving the session cookie.
        /// </summary>
        private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Returns early when no document is loaded; the finally block still runs.
                if (SatBrowserHide.Document == null)
                    return;

                // Landing on either SAT authentication page means the session was lost, so the
                // search is turned into a failure with this message.
                if (SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/lofc.jsp")
                    || SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon"))
                {
                    throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
                }

                switch (CLS_SATProcess.CurrentStep)
                {
                    case CLS_SATProcess.SATStep.GoToSelectCFDIType:
                        // From the home page, either another voucher kind is still pending and its
                        // search page is opened, or none is left and the search is marked
                        // finished.
                        if (CLS_SATProcess.CurrentLink == "https://portalcfdi.facturaelectronica.sat.gob.mx/" && CLS_SATProcess.CanFindCFDIType())
                        {
                            SearchCFDI();
                            break;
                        }
                        CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                        break;
                    case CLS_SATProcess.SATStep.IntoSelectCFDIType:
                        // The page is processed only when both the expected link and the current
                        // kind agree, so a page loaded for one kind never triggers the reader of
                        // the other.
                        if (CLS_SATProcess.CurrentLink == "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx/"
                            && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                        {
                            GetInvoices();
                        }
                        if (CLS_SATProcess.CurrentLink == "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx/"
                            && CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                        {
                            GetReceived();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any error stops the search; its message becomes the process comment shown to the
                // user and saved by ShowResults.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
                CLS_SATProcess.CurrentSettings.Comments = ex.Message;
            }
            finally
            {
                // On a normal finish the comment is cleared unless the user pressed Stop, then
                // results are written and polling begins.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
                {
                    CLS_SATProcess.CurrentSettings.Comments = string.Empty;
                    if (IsCancelledByUser)
                    {
                        CLS_SATProcess.CurrentSettings.Comments = "Proceso detenido por el usuario";
                    }
                    ShowResults();
                }
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                {
                    // Placeholder {1} receives a newline, so the error text appears on its own
                    // line after the explanation.
                    MessageBox.Show(string.Format("Error durante la búsqueda, el proceso se detendrá después de descargar e importar los encontrados.{1}Error: {0}", CLS_SATProcess.CurrentSettings.Comments, "\n")
                        , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ShowResults();
                }

                // During result polling the timer reloads the home page; once it loads, the
                // browser cookie for that URL is stored on the process row.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh
                    && SatBrowserHide.Document.Url.ToString() == "https://portalcfdi.facturaelectronica.sat.gob.mx/")
                {
                    string cookie = XMLSATHandler.getCookie(SatBrowserHide.Document.Url.ToString());
                    CLS_SATProcess_DAL.SetCookieToProcces(CLS_SATProcess.CurrentSettings.Id, cookie);
                }
            }
        }

        /// <summary>
        /// Reads issued vouchers on the search page just loaded. A non-empty result from
        /// SelectByDate ends the method with no step change and no navigation.
        /// </summary>
        private void GetInvoices()
        {
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;

            CLS_SATProcess mClasesSat = new CLS_SATProcess();

            string starterr = CLS_SATProcess.SelectByDate(SatBrowserHide);
            if (!string.IsNullOrEmpty(starterr))
            {
                return;
            }

            // Initial date ranges are only set when the click limit flag is clear; when it is set,
            // the ranges already stored are kept.
            if (!CLS_SATProcess.ExpiredNumClickSearch)
            {
                CLS_SATProcess.SetInitialsRanksInvoice(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Invoice);
            }

            // Walks the stored date ranges on the page, reporting to SATProgress.
            mClasesSat.NextRankInvoice(SatBrowserHide, SATProgress);

            // With the flag still clear, the issued kind is marked done and the browser goes back
            // home, where the handler picks the next kind or ends the search. With the flag set,
            // this method leaves the step and page as they are.
            if (!CLS_SATProcess.ExpiredNumClickSearch)
            {
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
                SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
            }
        }
        /// <summary>
        /// Same flow as GetInvoices for received vouchers, using the received-side flag and range
        /// methods.
        /// </summary>
        private void GetReceived()
        {
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;

            CLS_SATProcess mClasesSat = new CLS_SATProcess();

            string starterr = CLS_SATProcess.SelectByDate(SatBrowserHide);
           if (!string.IsNullOrEmpty(starterr))
            {
                return;
            }

            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
            {
                CLS_SATProcess.SetInitialsRanksReceived(CLS_SATProcess.CurrentSettings.InitialDate, CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Received);
            }

            mClasesSat.NextRankReceived(SatBrowserHide, SATProgress);

            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
            {
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
                SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
            }
        }
        /// <summary>
        /// Takes the next pending kind, sets the matching search page as CurrentLink, and moves to
        /// IntoSelectCFDIType before navigating so the loaded page reaches GetInvoices or
        /// GetReceived.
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
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
            SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
        }
        /// <summary>
        /// Marks the search finished on the process row with the current comment, updates the
        /// stored amounts, and starts the timer that waits for downloads and imports.
        /// </summary>
        private void ShowResults()
        {
            CLS_SATProcess_DAL.SetFinishSearchToProcces(CLS_SATProcess.CurrentSettings.Id, CLS_SATProcess.CurrentSettings.Comments);
            CLS_ResultSATProcess_BAL.UpdateAmounts(CLS_SATProcess.CurrentSettings.Id);
            ResultTimer.Enabled = true;
            ResultTimer.Start();
        }

        /// <summary>
        /// Closing is allowed only while idle, after the search has ended or failed, or while
        /// polling results; any other step, such as an active search or None during a retry,
        /// cancels the close.
        /// </summary>
        private void xANC210015_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool valid = false;
            if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet
                || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished
                || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed
                || CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh)
            {
                valid = true;
            }

            if (!valid)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Polled every five seconds by ResultTimer. Each of download, issued import and received
        /// import counts as done when the data layer reports it finished or its in-memory running
        /// flag is false.
        /// </summary>
        private void ResultTimer_Tick(object sender, EventArgs e)
        {
            bool download = false;
            bool import = false;
            bool importrecived = false;

            if (CLS_SATProcess_DAL.IsDownloadFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.DownloadRunning)
            {
                download = true;
            }

            if (CLS_SATProcess_DAL.IsImportFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportRunning)
            {
                import = true;
            }

            if (CLS_SATProcess_DAL.IsImportReceivedFinished(CLS_SATProcess.CurrentSettings.Id) || !CLS_SATProcess.ImportReceivedRunning)
            {
                importrecived = true;
            }

            // All three are done: the end time is stored and the form is wrapped up.
            if (download && import && importrecived)
            {
                StartBarButtonItem.Enabled = true;
                CLS_SATProcess_DAL.SetEndTimeToProcces(CLS_SATProcess.CurrentSettings.Id, DateTime.Now);

                string ContainsErrorMssg = string.Empty;
                if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Invoices))
                {
                    // The last character of each collected string is dropped before it is added,
                    // so a 10 character list contributes its first 9 characters.
                    ContainsErrorMssg = ContainsErrorMssg + "Mas de 500 comprobantes emitidos en " + CLS_SATProcess.Times500Invoices.Substring(0, CLS_SATProcess.Times500Invoices.Length - 1) + ". No se pueden importar.";
                }
                if (!string.IsNullOrEmpty(CLS_SATProcess.Times500Received))
                {
                    ContainsErrorMssg = ContainsErrorMssg + " Mas de 500 comprobantes recibidos en " + CLS_SATProcess.Times500Received.Substring(0, CLS_SATProcess.Times500Received.Length - 1) + ". No se pueden importar.";
                }
                // The over-500 note is saved only when the process has no other comment, so a stop
                // or failure message is never joined with it.
                if (!string.IsNullOrEmpty(ContainsErrorMssg) && string.IsNullOrEmpty(CLS_SATProcess.CurrentSettings.Comments))
                {
                    CLS_SATProcess_DAL.AddMssgToProcess(CLS_SATProcess.CurrentSettings.Id, ContainsErrorMssg);
                }

                if (!CLS_SATProcess.CurrentSettings.KeepFiles)
                {
                    try
                    {
                        // Downloaded XML is kept in per-process folders named after the process id
                        // under the configured issued and received folders.
                        string mPathInvoice = System.IO.Path.Combine(System.IO.Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasEmitidas), CLS_SATProcess.CurrentSettings.Id.ToString());
                        string mPathReceived = System.IO.Path.Combine(System.IO.Path.GetFullPath(CLS_SATProcess.GeneralConfig.FolderFacturasRecibidas), CLS_SATProcess.CurrentSettings.Id.ToString());
                        // Folders are kept while the process can still be retried.
                        // Each folder is deleted with its files.
                        if (!CLS_SATProcess_DAL.CanRetryProcess(CLS_SATProcess.CurrentSettings.Id))
                        {
                            // Errors while deleting are ignored, so the report and closing still
                            // go ahead.
                            if (System.IO.Directory.Exists(mPathInvoice))
                            {
                                System.IO.Directory.Delete(mPathInvoice, true);
                            }
                            if (System.IO.Directory.Exists(mPathReceived))
                            {
                                System.IO.Directory.Delete(mPathReceived, true);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // The timer is stopped after the report launch so later ticks do not repeat the
                // wrap-up.
                CLS_SATProcess.LaunchReport();
                ResultTimer.Stop();
                // In retry mode the step is still None, which xANC210015_FormClosing rejects;
                // setting Quiet lets the Close below succeed.
                if (RetryProcess)
                {
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                }
                this.Close();
            }
            else
            {
                // Still waiting: a normal run reloads the portal home so the finally block of the
                // DocumentCompleted handler stores the current cookie. A retry never navigates.
                if (!RetryProcess)
                {
                    CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.OnlyRefresh;
                    SatBrowserHide.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/");
                }
            }
        }

        /// <summary>
        /// After confirmation, marks every pending range and voucher kind as done so the search
        /// stops at its next step, while downloads and imports of what was already found go on.
        /// Stop is disabled to prevent a second request.
        /// </summary>
        private void StopBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("Al detener el proceso, se cancelará la búsqueda, sin embargo la descarga e importación continuará con los comprobantes encontrados hasta el momento.\n¿Realmente desea detenerlo?", "Confirmar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            CLS_SATProcess.SetAllRanksAsProcessed();
            CLS_SATProcess.SetAllCFDITypeAsFinished();
            StopBarButtonItem.Enabled = false;
            IsCancelledByUser = true;
        }
    }
}
