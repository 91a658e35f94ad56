/*
 * Runs a yearly IVA summary screen. It can run the IVA calculation for a chosen year, sync portal
 * data, and open per-month detail forms. When the form is shown, a background task fills the
 * company name and last portal update. The dashboard layout is then loaded from stored XML, and
 * when the caller preset Year, that year's data is loaded too. Data reaches the viewer through a
 * DataLoading handler keyed to dashboardObjectDataSource1, followed by ReloadData or LoadDashboard
 * depending on isExternalCall. Long operations report through callback with LOADING, DONE or
 * MSG_ERR steps, which lock or unlock the controls and show or hide the splash.
 */
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BackgroundTask2;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Procesos;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    public partial class xANR150010 :
        eBookGeneralRibbonForm
    {
        #region Variables a nivel de clase
        /// <summary>
        /// Status channel for every long operation here; the step names fired through it are the
        /// cases handled by the CLS_BackgroundResponse overload of Callback_GralCallBack.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        /// <summary>
        /// Business object used for the stored monthly summary, the yearly calculation and clearing
        /// the previous portal sync.
        /// </summary>
        protected CLS_IVA_BAL IVA_BAL;
        /// <summary>
        /// Splash shown on LOADING and hidden on DONE or MSG_ERR.
        /// </summary>
        protected CTRL_LoadingSplash splash;
        /// <summary>
        /// Runs the portal synchronization; its OnCallback is wired in the constructor.
        /// </summary>
        private CLS_RPTVisor_BAL RPTVisorBAL;

        /// <summary>
        /// First year offered in YearsComboBoxEdit; Shown turns a year into an item index by
        /// subtracting this value, so both must change together.
        /// </summary>
        private const int YEAR_MIN = 2024;
        /// <summary>
        /// Name passed to GetDashboardXML to fetch the stored dashboard layout.
        /// </summary>
        private const string DASHBOARD_NAME = "Dashboard_IVA_Calculo_Resumen_Mensual_Group";
        /// <summary>
        /// LoadPortal syncs only when the last portal update is older than today minus this many
        /// days.
        /// </summary>
        private const int DELAY_DAYS_SAT = 1;
        /// <summary>
        /// Underlying rows of the last clicked dashboard item; null until the first click, and the
        /// detail buttons refuse to open a form while it is null.
        /// </summary>
        private DevExpress.DashboardCommon.DashboardUnderlyingDataSet currentUnderlying;
        /// <summary>
        /// Dashboard XML after the SQL data source has been swapped for the object data source;
        /// written by LoadDesign.
        /// </summary>
        private string xmlDashboard = string.Empty;
        /// <summary>
        /// True after Shown loaded a preset Year and false after Buscar; LoadData uses it to choose
        /// LoadDashboard or ReloadData, and the Calcular IVA button inherits whichever value was
        /// set last.
        /// </summary>
        private bool isExternalCall;

        /// <summary>
        /// Dashboard built by LoadDesign on a worker thread and handed to the viewer on the UI
        /// thread.
        /// </summary>
        private DevExpress.DashboardCommon.Dashboard dashboard;
        #endregion

        #region Propiedades

        /// <summary>
        /// Year to open with, set by the caller before the form is shown; 0 means the current year
        /// with no data loaded until Buscar is pressed.
        /// </summary>
        public int Year { get; set; }
        #endregion

        public xANR150010()
        {
            InitializeComponent();
            try
            {
                // Each step after InitializeComponent sits in the try, so a failure here is
                // reported through the MSG_ERR handler instead of escaping the constructor.
                this.splash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.Loading, DevExpress.Utils.HorzAlignment.Default);

                this.callback = new CLS_BackgroundCallBack();
                this.callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(this.Callback_GralCallBack);

                this.IVA_BAL = new CLS_IVA_BAL();

                this.FormNameBarStaticItem.Caption = this.Name;
                // Built with no form and an empty string; its callbacks go to the
                // Callback_GralCallBack overload whose signature matches
                // CLS_RPTVisor_BAL.Callback.
                this.RPTVisorBAL = new CLS_RPTVisor_BAL(null, string.Empty);
                this.RPTVisorBAL.OnCallback += new CLS_RPTVisor_BAL.Callback(Callback_GralCallBack);

                // Keeps the object data source that LoadDesign writes into the dashboard XML as
                // loaded, so DataLoading can supply its table.
                this.SummaryDashboardViewer.DataSourceOptions.ObjectDataSourceLoadingBehavior = DevExpress.DataAccess.DocumentLoadingBehavior.LoadAsIs;
                // The control holds only CalcXtraTabPage, so the headers are hidden and the page
                // fills the area.
                this.SummaryXtraTabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            }
            catch (Exception ex)
            {
                // MSG_ERR unlocks the controls, hides the splash and shows the message in an error
                // box.
                callback.FireEvent(new CLS_BackgroundResponseInfo() {StepCustom  = "MSG_ERR" , MssgDet = ex.Message});
            }
        }

        #region Métodos

        /// <summary>
        /// Returns the company record or throws; a missing record becomes "GetCompanyInfo: No
        /// existe información de la empresa…" because the catch below adds the prefix to every
        /// message.
        /// </summary>
        public CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo GetCompanyInfo()
        {
            try
            {
                var Mensaje = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL().GetCompaniaInfo();

                if (Mensaje == null)
                {
                    throw new Exception("No existe información de la empresa, por favor configure...");
                }
                return Mensaje;
            }
            catch (Exception ex)
            {
                throw new Exception("GetCompanyInfo: " + ex.Message);

            }
        }

        /// <summary>
        /// Reads the last portal update date; failures are rethrown with the "LastUpdateOfVisores:
        /// " prefix, and Shown turns them into a warning box.
        /// </summary>
        public DateTime LastUpdateOfVisores()
        {
            try
            {
                return new Guardata.Core.BusinessLayer.CLS_VisoresSATBAL().GetVarEnvLastUpdate();
            }
            catch (Exception ex)
            {
                throw new Exception("LastUpdateOfVisores: " + ex.Message);

            }
        }

        /// <summary>
        /// Builds the dashboard off the UI thread and assigns it to the viewer; it must finish
        /// before LoadData, which reads SummaryDashboardViewer.Dashboard.
        /// </summary>
        private Task LoadDesign()
        {
            try
            {
                // The catch below only sees errors raised while starting the task; errors inside
                // the lambda reach the awaiting caller without the prefix.
                return Task.Run(() =>
                {
                    dashboard = new DevExpress.DashboardCommon.Dashboard();
                    xmlDashboard = new CLS_IVA_DAL().GetDashboardXML(DASHBOARD_NAME);

                    // Replaces dashboardSqlDataSource1 in the stored XML with an object data
                    // source named dashboardObjectDataSource1 that holds an empty DataTable, so
                    // rows come only from the DataLoading handler in LoadData, which checks that
                    // same name.
                    xmlDashboard = new CLS_IVA_DAL().UpdateDashboardDataSources(xmlDashboard, new System.Collections.Generic.List<ReplaceDataSource>
                    {
                    new ReplaceDataSource(){OldDataSource = "dashboardSqlDataSource1", NewDataSource = "dashboardObjectDataSource1"}
                    }, new System.Collections.Generic.List<XElement> { new DevExpress.DashboardCommon.DashboardObjectDataSource("Data Source 1", new System.Data.DataTable() { }) { ComponentName = "dashboardObjectDataSource1" }.SaveToXml() });

                    // The XML string is encoded as UTF-8 bytes because LoadFromXml reads a stream.
                    dashboard.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(xmlDashboard)));

                    // The lambda runs on a thread-pool thread, so the viewer is updated through
                    // Invoke on its own thread.
                    SummaryDashboardViewer.Invoke(new Action(() =>
                    {
                        SummaryDashboardViewer.Dashboard = dashboard;
                    }));
                });
            }
            catch (Exception ex)
            {
                throw new Exception("LoadDesign: " + ex.Message);

            }
        }

        /// <summary>
        /// Fetches the grouped monthly summary for the selected year on a worker thread, then feeds
        /// it to the viewer on the UI thread.
        /// </summary>
        private Task LoadData()
        {
            try
            {
                return Task.Run(() =>
                {
                    // Throws FormatException when no year is selected; callers turn that into
                    // MSG_ERR or a warning.
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    var dt = IVA_BAL.GetStoredSummaryPerMonthGrouped(year);
                    SummaryDashboardViewer.Invoke(new Action(() =>
                    {
                        // Each call subscribes one more handler, and all of them run in
                        // subscription order, so the table from the latest call is the one
                        // assigned last.
                        SummaryDashboardViewer.DataLoading += new DevExpress.DashboardCommon.DataLoadingEventHandler((s, ev) =>
                        {
                            if (ev.DataSourceComponentName == "dashboardObjectDataSource1")
                            {
                                ev.Data = dt;
                            }
                        });

                        // Buscar and Calcular IVA after Buscar take this path: ReloadData raises
                        // DataLoading on the dashboard already loaded.
                        if (!isExternalCall)
                        {
                            SummaryDashboardViewer.ReloadData();
                        }

                        // The preset-year path reloads the dashboard from its own serialized XML;
                        // loading it again raises DataLoading and picks up the table.
                        if (Year > 0 && isExternalCall)
                        {
                            SummaryDashboardViewer.LoadDashboard(new MemoryStream(Encoding.UTF8.GetBytes(SummaryDashboardViewer.Dashboard.SaveToXDocument().ToString())));
                        }
                    }));
                });
            }
            catch (Exception ex)
            {
                throw new Exception("LoadData: " + ex.Message);

            }
        }

        /// <summary>
        /// Calculates and stores IVA for the whole selected year on a worker thread;
        /// RunCalcBarButtonItem_ItemClick then reloads the dashboard data.
        /// </summary>
        private Task RunCalc()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    this.SetProgramMessage(string.Empty);
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = $@"Calculando y almacenando IVA ...", MssgGral = "Por favor espere..." });
                    // The timeout is raised before the long calculation query.
                    IVA_BAL.TimeoutQuery = 9999;
                    // The range covers the full calendar year; for 2025 it runs from 2025-01-01 to
                    // 2025-12-31.
                    int IvaId = IVA_BAL.StartProcessIVA(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                    // Zero or a negative id means the calculation failed, and 1 or more means it
                    // finished; both paths still reach DONE.
                    if (IvaId <= 0)
                    {
                        this.SetProgramMessage("No se ha podido realizar el cálculo...");
                    }
                    if (IvaId >= 1)
                    {
                        this.SetProgramMessage("Cálculo finalizado...");
                    }
                    // If StartProcessIVA throws, this line is skipped, and the MSG_ERR fired by
                    // the click handler hides the splash instead.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                });
            }
            catch (Exception ex)
            {
                throw new Exception("RunCalc: " + ex.Message);

            }
        }
        #endregion

        #region Métodos Reporte
        /// <summary>
        /// Syncs the portal only when its last update, shown in GenerateAtDateEdit, is older than
        /// the start of yesterday.
        /// </summary>
        private void LoadPortal()
        {
            try
            {
                var day_sat = DateTime.Now;
                // Formatting as yyyy-MM-dd and parsing back drops the time, leaving today at
                // 00:00.
                day_sat = DateTime.Parse(day_sat.ToString("yyyy-MM-dd"));
                var minus_day = day_sat.AddDays(-DELAY_DAYS_SAT);
                // With DELAY_DAYS_SAT = 1, the limit is yesterday at 00:00: an update from two
                // days ago triggers a sync, while one from yesterday at midnight or later does
                // not.
                if (GenerateAtDateEdit.DateTime < minus_day)
                {
                    this.SetProgramMessage(string.Empty);
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = @"Sincronizando información del Portal ...", MssgGral = "Por favor espere..." });
                    // Same flag sequence and sync call as SyncPortalBarButtonItem_ItemClick,
                    // without clearing the previous sync first.
                    RPTVisorBAL.SetIsAuto(false);
                    RPTVisorBAL.SetWithForm(false);
                    RPTVisorBAL.SetWithServer0(false);
                    RPTVisorBAL.StartSyncVisoresSAT(0, false);
                    this.SetProgramMessage("Sincronización finalizada ...");
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LoadPortal: " + ex.Message);
            }
        }
        #endregion

        #region PerformNextLevel

        /// <summary>
        /// Opens xANR160010 for the year and month of the first underlying row; an empty set or
        /// unparsable fields throw, and the message is rethrown with the method name as prefix.
        /// </summary>
        public void PerformNextLevel(DevExpress.DashboardCommon.DashboardUnderlyingDataSet underlying)
        {
            try
            {
                // Only the first row is used, so every row of the clicked item is assumed to share
                // one month.
                string MesCaseAlterno = ((DevExpress.DashboardCommon.DashboardDataRow)underlying[0])["MES"].ToString();
                // Keeps the first run of two digits, so a value such as "07 Julio" gives 7; a
                // value with no two consecutive digits makes int.Parse below fail.
                MesCaseAlterno = Regex.Match(MesCaseAlterno, @"\d{2}").Value;

                xANR160010 _fwdfrm = new xANR160010();
                // ANIO must be a plain integer string, or int.Parse throws.
                _fwdfrm.Year = int.Parse(((DevExpress.DashboardCommon.DashboardDataRow)underlying[0])["ANIO"].ToString());
                _fwdfrm.Month = int.Parse(MesCaseAlterno);
                _fwdfrm.Show();
            }
            catch (Exception ex)
            {
                throw new Exception("PerformNextLevel: " + ex.Message);

            }
        }

        /// <summary>
        /// Same year and month extraction as PerformNextLevel, but opens xANR170010 (per-CFDI
        /// detail) instead.
        /// </summary>
        public void PerformLastLevel(DevExpress.DashboardCommon.DashboardUnderlyingDataSet underlying)
        {
            try
            {
                string MesCaseAlterno = ((DevExpress.DashboardCommon.DashboardDataRow)underlying[0])["MES"].ToString();
                MesCaseAlterno = Regex.Match(MesCaseAlterno, @"\d{2}").Value;
                xANR170010 _fwdfrm = new xANR170010();
                _fwdfrm.Year = int.Parse(((DevExpress.DashboardCommon.DashboardDataRow)underlying[0])["ANIO"].ToString());
                _fwdfrm.Month = int.Parse(MesCaseAlterno);
                _fwdfrm.Show();
            }
            catch (Exception ex)
            {
                throw new Exception("PerformLastLevel: " + ex.Message);

            }
        }
        #endregion

        /// <summary>
        /// Disables the year selector, Buscar and the four ribbon actions while an operation runs;
        /// UnlockControlsForm re-enables the same six controls.
        /// </summary>
        public void LockControlsForm()
        {
            try
            {
                this.YearsComboBoxEdit.Enabled = false;
                this.CalculateSimpleButton.Enabled = false;
                this.RunCalcBarButtonItem.Enabled = false;
                this.SyncPortalBarButtonItem.Enabled = false;
                this.DetailPerTaxesBarButtonItem.Enabled = false;
                this.DetailPerCFDIBarButtonItem.Enabled = false;
            }
            catch (Exception ex)
            {
                throw new Exception("LockControlsForm: " + ex.Message);
            }
        }

        public void UnlockControlsForm()
        {
            try
            {
                this.YearsComboBoxEdit.Enabled = true;
                this.CalculateSimpleButton.Enabled = true;
                this.RunCalcBarButtonItem.Enabled = true;
                this.SyncPortalBarButtonItem.Enabled = true;
                this.DetailPerTaxesBarButtonItem.Enabled = true;
                this.DetailPerCFDIBarButtonItem.Enabled = true;
            }
            catch (Exception ex)
            {
                throw new Exception("UnlockControlsForm: " + ex.Message);
            }
        }

        #region Eventos personalizados
        /// <summary>
        /// Permite controlar los procesos que se ejecutan en BackGround, este evento controla lo siguiente:
        /// 1. Resetea los procesos para que el usuario pueda volver a ejecutar otro
        /// 2. Controla y estrúctura los mensajes
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                // The step names are case-sensitive literals; any name not listed here is ignored.
                switch (e.Response.StepCustom)
                {
                    // Informational box only; it leaves the lock state and the splash unchanged.
                    case "MSG_OK":
                        {
                            MessageBox.Show(e.Response.MssgDet, e.Response.MssgGral, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                    // Restores the form fully before the box, so the user can retry once it is
                    // closed.
                    case "MSG_ERR":
                        {
                            UnlockControlsForm();
                            this.bEnableEvents = true;
                            this.splash.Hide();
                            if (!String.IsNullOrWhiteSpace(e.Response.MssgError))
                            {
                                this.SetProgramMessage(e.Response.MssgError);
                            }
                            MessageBox.Show(e.Response.MssgDet, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                    // Locks controls and turns off bEnableEvents before showing the splash, so no
                    // other action can start while work runs.
                    case "LOADING":
                        {
                            this.LockControlsForm();
                            this.bEnableEvents = false;
                            this.splash.SetCaption(e.Response.MssgGral);
                            this.splash.SetDescription(e.Response.MssgDet);
                            this.splash.Show();
                            break;
                        }
                    // Reverses LOADING; it is also fired where no LOADING preceded it, and then it
                    // only re-enables what is already enabled.
                    case "DONE":
                        {
                            this.UnlockControlsForm();
                            this.bEnableEvents = true;
                            this.splash.Hide();
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // If the handler itself fails, the controls are still unlocked so the form does
                // not stay frozen.
                this.UnlockControlsForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the SHOWLOADING and HIDELOADING steps; unlike LOADING and DONE, it toggles only
        /// bEnableEvents and the splash and never locks or unlocks controls.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        {
                            this.bEnableEvents = false;
                            this.splash.SetCaption(e.MssgGral);
                            this.splash.SetDescription(e.MssgDet);
                            this.splash.Show();
                            break;
                        }
                    case "HIDELOADING":
                        {
                            this.bEnableEvents = true;
                            this.splash.Hide();
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                this.UnlockControlsForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Empty; all startup work runs in the Shown handler, once the form is visible.
        /// </summary>
        private void xANR150010_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Startup order: fill the years, read the company and last update in the background, pick
        /// the year, load the design, and load data only when Year was preset.
        /// </summary>
        private async void xANR150010_Shown(object sender, EventArgs e)
        {
            try
            {
                // The combo offers consecutive years from YEAR_MIN through the current year (at
                // least five), so item index = year - YEAR_MIN.
                YearsComboBoxEdit.Properties.Items.AddRange(Enumerable.Range(YEAR_MIN, Math.Max(5, DateTime.Now.Year - YEAR_MIN + 1)).ToArray());
                // Filled inside the background task so its errors can be rethrown here on the UI
                // thread and reach the warning box.
                string msg_error = string.Empty;
                // Both lookups can hit the database, so they run off the UI thread, and each
                // control is set through its own Invoke.
                await Task.Run(() =>
                {
                    try
                    {
                        var company_info = this.GetCompanyInfo();
                        var last_update_of_viewers = this.LastUpdateOfVisores();
                        this.CompanyNameComboBoxEdit.Invoke(new Action(() =>
                        {
                            CompanyNameComboBoxEdit.Text = company_info.RazonSocial;
                        }));
                        this.GenerateAtDateEdit.Invoke(new Action(() =>
                        {
                            GenerateAtDateEdit.DateTime = last_update_of_viewers;
                        }));
                        this.LastUpdateLabelControl.Invoke(new Action(() =>
                        {
                            LastUpdateLabelControl.Text = last_update_of_viewers.ToString("dd/MM/yyyy");
                        }));
                    }
                    catch (Exception ex)
                    {
                        msg_error = ex.Message;
                    }
                });
                // Nothing below runs when a lookup failed: no year is selected and no design is
                // loaded.
                if (!String.IsNullOrWhiteSpace(msg_error))
                {
                    throw new Exception(msg_error);
                }

                if (Year > 0)
                {
                    // Year is set by the caller before the form is shown. It is selected by its
                    // value, so a year the list does not offer is still the one shown and loaded.
                    YearsComboBoxEdit.EditValue = Year;
                }
                if (Year == 0)
                {
                    // This picks the current year, which the list always holds.
                    YearsComboBoxEdit.SelectedIndex = YearsComboBoxEdit.SelectedIndex = (DateTime.Now.Year - YEAR_MIN);
                    // Only the layout is loaded here; the dashboard stays empty until Buscar runs
                    // LoadData.
                    await LoadDesign();
                }
                // A negative Year matches none of these branches, leaving no year selected and no
                // design loaded.
                if (Year > 0)
                {
                    // Set before LoadData so the fresh dashboard is reloaded through LoadDashboard
                    // rather than ReloadData.
                    isExternalCall = true;
                    this.SetProgramMessage(string.Empty);
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = $@"Consultando IVA del año {int.Parse(this.YearsComboBoxEdit.Text)} ...", MssgGral = "Por favor espere..." });
                    await LoadDesign();
                    await LoadData();
                    
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                    this.SetProgramMessage($@"Se ha consultado el IVA del año {int.Parse(this.YearsComboBoxEdit.Text)} ...");
                }
                // Reached by every path without an exception, so the splash is hidden and the
                // controls are unlocked after either branch.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
            }
            catch (Exception ex)
            {
                // Startup failures are shown as a warning box instead of going through MSG_ERR.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reloads data for the selected year into the dashboard that Shown already loaded.
        /// </summary>
        private async void CalculateSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Switches LoadData to ReloadData for every later load, including the one after
                // Calcular IVA.
                isExternalCall = false;
                this.SetProgramMessage(string.Empty);
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = $@"Consultando IVA del año {int.Parse(this.YearsComboBoxEdit.Text)} ...", MssgGral = "Por favor espere..." });
                // A missing year or a failed query lands in the catch, where MSG_ERR unlocks the
                // form.
                await LoadData();
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                this.SetProgramMessage($@"Se ha consultado el IVA del año {int.Parse(this.YearsComboBoxEdit.Text)} ...");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Runs on the UI thread: clears the previous sync, runs a full portal sync, then refreshes
        /// the displayed last-update date.
        /// </summary>
        private void SyncPortalBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                this.SetProgramMessage(string.Empty);
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = @"Limpiando sincronización previa ...", MssgGral = "Por favor espere..." });
                // The previous sync is cleared before the new one starts, so a failure from here
                // on leaves neither in place.
                IVA_BAL.CleanPortalSync();
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = @"Sincronizando información del Portal ...", MssgGral = "Por favor espere..." });
                RPTVisorBAL.SetIsAuto(false);
                RPTVisorBAL.SetWithForm(false);
                RPTVisorBAL.SetWithServer0(false);
                RPTVisorBAL.StartSyncVisoresSAT(0, false);
                this.SetProgramMessage("Sincronización finalizada ...");
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                // Read after DONE, so the date shown reflects the sync just made; the value is
                // fetched separately for each of the two controls.
                GenerateAtDateEdit.DateTime = this.LastUpdateOfVisores();
                this.LastUpdateLabelControl.Text = this.LastUpdateOfVisores().ToString("dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Needs a dashboard item clicked first to set currentUnderlying; opens the per-CFDI form
        /// for that month.
        /// </summary>
        private void DetailPerCFDIBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Asks the user to click a month instead of opening a form with no data.
                if (currentUnderlying == null)
                {
                    MessageBox.Show("Para ver el detalle da clic en el mes...", "Información");
                    return;
                }
                this.PerformLastLevel(currentUnderlying);
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Same check as the CFDI button, but opens the per-tax form through PerformNextLevel.
        /// </summary>
        private void DetailPerTaxesBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (currentUnderlying == null)
                {
                    MessageBox.Show("Para ver el detalle da clic en el mes...", "Información");
                    return;
                }
                this.PerformNextLevel(currentUnderlying);
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Runs the yearly calculation, then reloads the dashboard; any failure in either step goes
        /// to MSG_ERR.
        /// </summary>
        private async void RunCalcBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                await RunCalc();
                // Uses whichever isExternalCall was set last, so after a preset-year start it
                // reloads through LoadDashboard, and after Buscar through ReloadData.
                await LoadData();
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// A double click both stores the clicked rows and opens the per-tax form; errors are
        /// swallowed so a click on an empty area does nothing.
        /// </summary>
        private void SummaryDashboardViewer_DashboardItemDoubleClick(object sender, DevExpress.DashboardWin.DashboardItemMouseActionEventArgs e)
        {
            try
            {
                // Stored before opening, so the ribbon detail buttons later reuse the same month.
                currentUnderlying = e.GetUnderlyingData();
                this.PerformNextLevel(currentUnderlying);
            }
            catch (Exception)
            {
                // No acciones
            }
        }
        /// <summary>
        /// A single click only records the clicked rows for the ribbon detail buttons.
        /// </summary>
        private void SummaryDashboardViewer_DashboardItemClick(object sender, DevExpress.DashboardWin.DashboardItemMouseActionEventArgs e)
        {
            try
            {
                currentUnderlying = e.GetUnderlyingData();
            }
            catch (Exception)
            {
                // No acciones
            }
        }

        /// <summary>
        /// Applies the application's SQL Server settings to any SQL connection the dashboard asks
        /// for; errors are ignored.
        /// </summary>
        private void SummaryDashboardViewer_ConfigureDataConnection(object sender, DevExpress.DashboardCommon.DashboardConfigureDataConnectionEventArgs e)
        {
            try
            {
                // Object data sources and non-SQL Server connections give null here and are left
                // unchanged.
                var SourceCast = e.ConnectionParameters as DevExpress.DataAccess.ConnectionParameters.SqlServerConnectionParametersBase;
                if (SourceCast != null)
                {
                    SourceCast.DatabaseName = CONFIG.DbSystem;
                    SourceCast.UserName = CONFIG.Username;
                    SourceCast.Password = CONFIG.Password;
                    SourceCast.ServerName = CONFIG.Server;
                }
            }
            catch (Exception)
            {
                // No acciones
            }
        }

        /// <summary>
        /// Refreshes the last-update date, then adjusts the ribbon: with the calculation page
        /// selected, sync is hidden and both detail buttons are shown.
        /// </summary>
        private void SummaryXtraTabControl_Click(object sender, EventArgs e)
        {
            try
            {
                GenerateAtDateEdit.DateTime = this.LastUpdateOfVisores();
                this.LastUpdateLabelControl.Text = this.LastUpdateOfVisores().ToString("dd/MM/yyyy");
                // CalcXtraTabPage is the only page, so this holds whenever a page is selected.
                if (SummaryXtraTabControl.SelectedTabPage.Name == this.CalcXtraTabPage.Name)
                {
                    this.SyncPortalBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    this.DetailPerCFDIBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    this.DetailPerTaxesBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }
        #endregion

    }
}
