/*
 * Shows a month-grouped VAT summary for one year in a dashboard viewer, and starts the yearly
 * calculation, a portal sync and per-month detail forms. On Shown it fills the year list and reads
 * the company name and last portal update off the UI thread. It then loads the dashboard layout,
 * and also the data when Year was preset. The layout comes from stored XML with its SQL source
 * swapped for an object data source, which LoadData fills through DataLoading. Long operations are
 * bracketed by LOADING and DONE callback steps that lock the controls and show the splash.
 * Clicking a dashboard item stores the rows the detail buttons need.
 */
#region Librarys

using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.DataAccess;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using SATProcessCore.BusinessLayer.Procesos;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data.Common;

#endregion Librarys

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    public partial class xANR150010 : eBookGeneralRibbonForm
    {
        #region Variables

        //Callback
        protected CLS_BackgroundCallBack callback;

        /// <summary>
        /// Business layer for the VAT process: it runs the yearly calculation, returns the stored
        /// monthly summary the dashboard shows and clears a previous portal sync.
        /// </summary>
        protected CLS_IVA_BAL IVA_BAL;

        /// <summary>
        /// Splash drawn over the form while a LOADING step is active, and hidden again on DONE or
        /// MSG_ERR.
        /// </summary>
        protected CTRL_LoadingSplash splash;
        /// <summary>
        /// Runs the portal sync. It is built with a null argument and reports through a handler
        /// named Callback_GralCallBack, like callback.
        /// </summary>
        private CLS_RPTVisor_BAL RPTVisorBAL;
        /// <summary>
        /// First year offered in YearsComboBoxEdit; the Shown handler also computes the current
        /// year's index from it.
        /// </summary>
        private const int YEAR_MIN = 2024;
        /// <summary>
        /// Name under which LoadDesign fetches the dashboard layout XML.
        /// </summary>
        private const string DASHBOARD_NAME = "Dashboard_IVA_Calculo_Resumen_Mensual_Group";
        /// <summary>
        /// Days of delay allowed in LoadPortal: a sync runs only when the last update is older than
        /// today minus this many days.
        /// </summary>
        private const int DELAY_DAYS_SAT = 1;
        /// <summary>
        /// Underlying rows of the last clicked dashboard item. It stays null until a click, and
        /// while it is null the detail buttons refuse to open.
        /// </summary>
        private DashboardUnderlyingDataSet currentUnderlying;
        /// <summary>
        /// True only after the Shown handler opened the form for a preset Year; it makes LoadData
        /// load the whole dashboard again instead of only its data. The Buscar button sets it back
        /// to false.
        /// </summary>
        private bool isExternalCall;
        /// <summary>
        /// Dashboard built by LoadDesign and handed to the viewer on the UI thread.
        /// </summary>
        private Dashboard dashboard;
        /// <summary>
        /// Layout XML after the data source swap in LoadDesign.
        /// </summary>
        private string xmlDashboard = string.Empty;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Year to open with, set before the form is shown. Zero selects the current year and loads
        /// only the layout; a positive value loads that year's data at once.
        /// </summary>
        public int Year { get; set; }

        #endregion Properties



        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public xANR150010(
            ) : base()
        {
            // The controls must exist before the splash, the viewer options and the tab header
            // setting below are applied.
            InitializeComponent();

            try
            {
                //Si se utiliza la propiedad DockStyle con un valor que no sea DockStyle.Fill, entonces se debe fijar el tamaño de la imagen.
                splash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.Dots, DevExpress.Utils.HorzAlignment.Default);

                //Se crea la instancia del Callback
                callback = new CLS_BackgroundCallBack();

                //Se configura el manejador de eventos
                callback.GralCallBack += Callback_GralCallBack;

                //Se inicializa la capa de negocio
                IVA_BAL = new CLS_IVA_BAL();

                //Se pone el nombre del formulario
                FormNameBarStaticItem.Caption = this.Name;

                //Se crea el enlace a la capa de negocio
                RPTVisorBAL = new CLS_RPTVisor_BAL(null);

                //Se configura el manejador de eventos
                RPTVisorBAL.OnCallback += Callback_GralCallBack;

                //Se especifica si los elementos del dashboard pueden cargar sus datos directamente cuando se construye el visor.
                SummaryDashboardViewer.DataSourceOptions.ObjectDataSourceLoadingBehavior = DevExpress.DataAccess.DocumentLoadingBehavior.LoadAsIs;

                // Only one tab page exists, so its header is hidden; SummaryXtraTabControl_Click
                // still checks which page is selected.
                SummaryXtraTabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            }
            catch (Exception ex)
            {
                //Se ejecuta el evento Callback
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        #endregion Constructors

        #region Methods

        #region STAThreadUI

        #region Validations

        #region Catalog

        /// <summary>
        /// Obtiene la información de la empresa
        /// </summary>
        /// <returns>Información de la empresa</returns>
        public CLS_CompaniaInfo GetCompanyInfo()
        {
            try
            {
                var result = new CLS_CompaniaBAL().GetCompaniaInfo();

                // A null result becomes an exception inside the try, so the catch below prefixes
                // it and the caller sees "GetCompanyInfo: No existe información de la empresa...".
                if (result == null)
                {
                    throw new Exception("No existe información de la empresa, por favor configure...");
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("GetCompanyInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the last portal update as reported by CLS_VisoresSATBAL. Callers show it in the
        /// date editor and the dd/MM/yyyy label, and any error comes back prefixed with the method
        /// name.
        /// </summary>
        public DateTime LastUpdateOfVisores()
        {
            try
            {
                return new CLS_VisoresSATBAL().GetVarEnvLastUpdate();
            }
            catch(Exception ex)
            {
                throw new Exception("LastUpdateOfVisores: " + ex.Message);
            }
        }

        #endregion Catalog

        #region Documents

        /// <summary>
        /// Builds the dashboard off the UI thread and assigns it to the viewer through Invoke.
        /// Exceptions thrown inside the task reach the caller's await, not this catch, which only
        /// sees failures in starting the task.
        /// </summary>
        private Task LoadDesign()
        {
            try
            {
                return Task.Run(() =>
                {
                    dashboard = new Dashboard();

                    xmlDashboard = new CLS_IVA_DAL().GetDashboardXML(DASHBOARD_NAME);

                    // The stored layout refers to dashboardSqlDataSource1. It is redirected to an
                    // object data source named dashboardObjectDataSource1 that holds an empty
                    // DataTable; the rows arrive later through the DataLoading handler in
                    // LoadData, which matches on that same component name.
                    xmlDashboard = new CLS_IVA_DAL().UpdateDashboardDataSources(xmlDashboard, new List<ReplaceDataSource> {
                        new ReplaceDataSource {
                            OldDataSource = "dashboardSqlDataSource1",
                            NewDataSource = "dashboardObjectDataSource1"
                        }
                    }, new List<XElement> { new DashboardObjectDataSource("Data Source 1", new DataTable()) { ComponentName = "dashboardObjectDataSource1" }.SaveToXml() });

                    // The edited XML is turned back into UTF-8 bytes and read into the new
                    // Dashboard.
                    dashboard.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(xmlDashboard)));

                    // The viewer belongs to the UI thread, so the assignment is marshalled with
                    // Invoke.
                    SummaryDashboardViewer.Invoke(new Action(() =>
                    {
                        SummaryDashboardViewer.Dashboard = dashboard;
                    }));
                });
            }
            catch(Exception ex)
            {
                throw new Exception("LoadDesign: " + ex.Message);
            }
        }

        /// <summary>
        /// Fetches the month-grouped summary for the selected year off the UI thread, then feeds it
        /// to the viewer. LoadDesign must have run first: the handler below answers only for
        /// dashboardObjectDataSource1, and the external-call branch serializes the viewer's current
        /// Dashboard.
        /// </summary>
        private Task LoadData()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);

                    DataTable dt = IVA_BAL.GetStoredSummaryPerMonthGrouped(year);

                    SummaryDashboardViewer.Invoke(new Action(() =>
                    {
                        // Each call subscribes one more handler. The handlers run in subscription
                        // order and each assigns ev.Data, so the table from the latest call is the
                        // one the viewer receives.
                        SummaryDashboardViewer.DataLoading += (s, ev) =>
                        {
                            // The name matches the object data source inserted by LoadDesign;
                            // other data sources get nothing from this handler.
                            if (ev.DataSourceComponentName == "dashboardObjectDataSource1")
                            {
                                ev.Data = dt;
                            }
                        };

                        // For a normal search the design already in the viewer is kept, and only
                        // its data is reloaded, which raises DataLoading.
                        if (!isExternalCall)
                        {
                            SummaryDashboardViewer.ReloadData();
                        }

                        // For a form opened with a preset Year, the dashboard is saved to XML and
                        // loaded again, which also raises DataLoading and refreshes every item.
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
        /// Runs the VAT calculation over the whole selected year, from the first of January through
        /// the thirty-first of December, off the UI thread, bracketed by LOADING and DONE.
        /// </summary>
        private Task RunCalc()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);

                    SetProgramMessage("");

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADING", MssgDet = "Calculando y almacenando IVA ...", MssgGral = "Por favor espere..." });

                    // A long query timeout is set before the yearly calculation starts.
                    IVA_BAL.TimeoutQuery = 9999;

                    int result = IVA_BAL.StartProcessIVA(new DateTime(year, 1, 1), new DateTime(year, 12, 31));

                    // A result of zero or less reports failure and one or more reports completion,
                    // so every result gets exactly one of the two messages.
                    if (result <= 0)
                    {
                        SetProgramMessage("No se ha podido realizar el cálculo...");
                    }

                    if (result >= 1)
                    {
                        SetProgramMessage("Cálculo finalizado...");
                    }

                    // DONE is raised only when StartProcessIVA returns. An exception skips it and
                    // travels to the caller's await.
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DONE" });
                });
            }
            catch (Exception ex)
            {
                throw new Exception("RunCalc: " + ex.Message);
            }
        }

        /// <summary>
        /// Syncs the portal only when the last update held in GenerateAtDateEdit is older than
        /// DELAY_DAYS_SAT days before today.
        /// </summary>
        private void LoadPortal()
        {
            try
            {
                DateTime now = DateTime.Now;
                // Formatting the date and parsing it back drops the time of day, so the comparison
                // starts from today's midnight.
                now = DateTime.Parse(now.ToString("yyyy-MM-dd"));

                // With DELAY_DAYS_SAT at 1, date_from is yesterday at midnight. If today is the
                // 10th, a last update on the 8th triggers a sync, while one on the 9th at any hour
                // does not.
                DateTime date_from = now.AddDays(-1 * DELAY_DAYS_SAT);

                if (GenerateAtDateEdit.DateTime < date_from)
                {
                    SetProgramMessage("");

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADING", MssgDet = "Sincronizando información del Portal ...", MssgGral = "Por favor espere..." });

                    // The three flags are set to false before each sync, the same way
                    // SyncPortalBarButtonItem_ItemClick sets them.
                    RPTVisorBAL.SetIsAuto(false);
                    RPTVisorBAL.SetWithForm(false);
                    RPTVisorBAL.SetWithServer0(false);
                    RPTVisorBAL.StartSyncVisoresSAT();

                    SetProgramMessage("Sincronización finalizada ...");

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DONE" });
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LoadPortal: " + ex.Message);
            }
        }

        #endregion Documents

        #endregion Validations

        #region User interface

        /// <summary>
        /// Realiza la operación del siguiente nivel
        /// </summary>
        /// <param name="underlying">Información del renglón</param>
        public void PerformNextLevel(DashboardUnderlyingDataSet underlying)
        {
            try
            {
                // Only the first underlying row is read. The first run of two digits in MES
                // becomes the month, so a value such as "Mes 03" gives 3. With no such run the
                // match is empty, int.Parse throws and the message comes back prefixed with
                // PerformNextLevel.
                string month = underlying[0]["MES"].ToString();
                var match = new Regex(@"\d{2}").Match(month);

                month = match.Value;

                // Opens xANR160010 non-modally for that year and month, so this form stays usable.
                new xANR160010
                {
                    Year = int.Parse(underlying[0]["ANIO"].ToString()),
                    Month = int.Parse(month)
                }.Show();
            }
            catch (Exception ex)
            {
                throw new Exception("PerformNextLevel: " + ex.Message);
            }
        }

        public void PerformLastLevel(DashboardUnderlyingDataSet underlying)
        {
            try
            {
                // Same month and year extraction as PerformNextLevel, but this one opens
                // xANR170010; the CFDI detail button routes here.
                string month = underlying[0]["MES"].ToString();
                var match = new Regex(@"\d{2}").Match(month);

                month = match.Value;

                new xANR170010
                {
                    Year = int.Parse(underlying[0]["ANIO"].ToString()),
                    Month = int.Parse(month)
                }.Show();
            }
            catch (Exception ex)
            {
                throw new Exception("PerformLastLevel: " + ex.Message);
            }
        }

        /// <summary>
        /// Llama a los controles del formulario y actualiza el estado a bloqueado
        /// </summary>
        public void LockControlsForm()
        {
            try
            {
                // Disables the year selector, the search button and all four ribbon actions while
                // a LOADING step runs; UnlockControlsForm re-enables the same six controls.
                YearsComboBoxEdit.Enabled = false;

                CalculateSimpleButton.Enabled = false;

                RunCalcBarButtonItem.Enabled = false;

                SyncPortalBarButtonItem.Enabled = false;

                DetailPerTaxesBarButtonItem.Enabled = false;
                DetailPerCFDIBarButtonItem.Enabled = false;
            }
            catch (Exception ex)
            {
                throw new Exception("LockControlsForm: " + ex.Message);
            }
        }

        /// <summary>
        /// Llama a los controles del formulario y actualiza el estado a desbloqueado
        /// </summary>
        public void UnlockControlsForm()
        {
            try
            {
                // Mirror of LockControlsForm. It is called on DONE, on MSG_ERR and when a callback
                // handler fails.
                YearsComboBoxEdit.Enabled = true;

                CalculateSimpleButton.Enabled = true;

                RunCalcBarButtonItem.Enabled = true;

                SyncPortalBarButtonItem.Enabled = true;

                DetailPerTaxesBarButtonItem.Enabled = true;
                DetailPerCFDIBarButtonItem.Enabled = true;
            }
            catch (Exception ex)
            {
                throw new Exception("UnlockControlsForm: " + ex.Message);
            }
        }

        #endregion User interface

        #endregion STAThreadUI

        #region STAThreads

        /// <summary>
        /// Manejador del Callback
        /// </summary>
        /// <param name="sender">Contenedor de la respues general</param>
        /// <param name="e">Información de la respuesta general</param>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                // Dispatches on Response.StepCustom; any other step name is ignored.
                switch (e.Response.StepCustom)
                {
                    case "MSG_OK":
                        MessageBox.Show(e.Response.MssgDet, e.Response.MssgGral, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    case "MSG_ERR":
                        UnlockControlsForm();
                        // bEnableEvents is turned back on together with the controls, undoing what
                        // LOADING turned off.
                        bEnableEvents = true;
                        splash.Hide();

                        // MssgError, when present, goes to the program message line, while the
                        // dialog shows MssgDet.
                        if (!string.IsNullOrWhiteSpace(e.Response.MssgError))
                        {
                            SetProgramMessage(e.Response.MssgError);
                        }

                        MessageBox.Show(e.Response.MssgDet, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;

                    case "LOADING":
                        // LOADING can arrive several times in a row, as in the portal sync; each
                        // time it just refreshes the splash caption and description.
                        LockControlsForm();
                        bEnableEvents = false;
                        splash.SetCaption(e.Response.MssgGral);
                        splash.SetDescription(e.Response.MssgDet);
                        splash.Show();
                        break;

                    case "DONE":
                        UnlockControlsForm();
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                }
            }
            catch (Exception ex)
            {
                UnlockControlsForm();

                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Callback_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                // Handles only SHOWLOADING and HIDELOADING. It toggles bEnableEvents and the
                // splash without locking or unlocking the controls.
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        bEnableEvents = false;
                        splash.SetCaption(e.MssgGral);
                        splash.SetDescription(e.MssgDet);
                        splash.Show();
                        break;

                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                }
            }
            catch (Exception ex)
            {
                UnlockControlsForm();

                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion STAThreads

        #region STATaskThreads

        #region Event handlers

        /// <summary>
        /// Evento load del formulario
        /// </summary>
        /// <param name="sender">Formulario</param>
        /// <param name="e">Parámetros del evento load</param>
        private void xANR150010_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Evento que ocurre cuando el formulario es mostrado
        /// </summary>
        /// <param name="sender">Formulario mostrado</param>
        /// <param name="e">Parámetros del evento Shown</param>
        private async void xANR150010_Shown(object sender, EventArgs e)
        {
            try
            {
                // This fills the list with YEAR_MIN through the current year, at least 2024..2028.
                // The SelectedIndex arithmetic below relies on the list starting at YEAR_MIN with a
                // step of one.
                YearsComboBoxEdit.Properties.Items.AddRange(Enumerable.Range(YEAR_MIN, Math.Max(5, DateTime.Now.Year - YEAR_MIN + 1)).ToArray());

                // Errors from the background work are carried out through msg_error and rethrown
                // on the UI thread, so the catch below can show them.
                string msg_error = "";

                await Task.Run(() =>
                {
                    try
                    {
                        // Both lookups run off the UI thread, and each result is written to its
                        // control through Invoke.
                        var company_info = GetCompanyInfo();
                        var last_update_of_viewers = LastUpdateOfVisores();

                        CompanyNameComboBoxEdit.Invoke(new Action(() =>
                        {
                            CompanyNameComboBoxEdit.Text = company_info.RazonSocial;
                        }));

                        GenerateAtDateEdit.Invoke(new Action(() =>
                        {
                            GenerateAtDateEdit.DateTime = last_update_of_viewers;
                        }));

                        LastUpdateLabelControl.Invoke(new Action(() =>
                        {
                            LastUpdateLabelControl.Text = last_update_of_viewers.ToString("dd/MM/yyyy");
                        }));
                    }
                    catch(Exception ex)
                    {
                        msg_error = ex.Message;
                    }
                });

                if (!string.IsNullOrWhiteSpace(msg_error))
                {
                    throw new Exception(msg_error);
                }

                //Preguntar si tiene año, si no lo tiene se le pone fecha actual
                if (Year > 0)
                {
                    // The year is selected by its value, so a year the list does not offer is
                    // still the one shown and loaded.
                    YearsComboBoxEdit.EditValue = Year;
                }

                if (Year == 0)
                {
                    // With no preset Year, the current year, which the list always holds, is
                    // selected by its offset from YEAR_MIN. For example, 2025 gives index 1.
                    YearsComboBoxEdit.SelectedIndex = (DateTime.Now.Year - YEAR_MIN);

                    // Only the layout is loaded here. Data for the selected year comes when the
                    // user presses Buscar or runs the calculation.
                    await LoadDesign();
                }

                if (Year > 0)
                {
                    // Set before LoadData so that it loads the whole dashboard again rather than
                    // calling ReloadData.
                    isExternalCall = true;
                    SetProgramMessage("");

                    // The year in the message is read back from the combo text after EditValue was
                    // set above.
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADING", MssgDet = string.Format("Consultando IVA del año {0} ...", int.Parse(YearsComboBoxEdit.Text)), MssgGral = "Por favor espere..." });

                    // LoadData starts after the design has loaded, and DONE fires only after the
                    // data has loaded. A failure in either reaches the catch below.
                    await LoadDesign();
                    await LoadData();

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DONE" });

                    SetProgramMessage(string.Format("Se ha consultado el IVA del año {0} ...", int.Parse(YearsComboBoxEdit.Text)));
                }

                // This DONE runs in both branches. For Year 0 no LOADING was raised, so here it
                // only unlocks the controls and hides the splash.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DONE" });
            }
            catch(Exception ex)
            {
                // Startup errors are shown directly as a warning dialog, not through MSG_ERR.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private async void CalculateSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing isExternalCall makes LoadData call ReloadData on the current design
                // instead of loading the dashboard again.
                isExternalCall = false;

                SetProgramMessage("");

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADING", MssgDet = string.Format("Consultando IVA del año {0} ...", int.Parse(YearsComboBoxEdit.Text)), MssgGral = "Por favor espere..." });

                // Needs a design already in the viewer, which the Shown handler loads in both of
                // its branches.
                await LoadData();

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DONE" });

                SetProgramMessage(string.Format("Se ha consultado el IVA del año {0} ...", int.Parse(YearsComboBoxEdit.Text)));
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void SyncPortalBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Every step runs directly in the click handler, not inside Task.Run.
                SetProgramMessage("");

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADING", MssgDet = "Limpiando sincronización previa ...", MssgGral = "Por favor espere..." });

                // The previous sync is cleared before a new one starts; the second LOADING only
                // changes the splash text.
                IVA_BAL.CleanPortalSync();

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADING", MssgDet = "Sincronizando información del Portal ...", MssgGral = "Por favor espere..." });

                RPTVisorBAL.SetIsAuto(false);
                RPTVisorBAL.SetWithForm(false);
                RPTVisorBAL.SetWithServer0(false);
                RPTVisorBAL.StartSyncVisoresSAT();

                SetProgramMessage("Sincronización finalizada ...");

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DONE" });

                // The last-update date is read again after the sync, so the label and the hidden
                // date editor show the new value.
                GenerateAtDateEdit.DateTime = LastUpdateOfVisores();
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void DetailPerCFDIBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A dashboard item must have been clicked first; otherwise the user is told to
                // click a month.
                if (currentUnderlying == null)
                {
                    MessageBox.Show("Para ver el detalle da clic en el mes...", "Información");
                    return;
                }

                // The CFDI detail opens the last level, xANR170010.
                PerformLastLevel(currentUnderlying);
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void DetailPerTaxesBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (currentUnderlying == null)
                {
                    MessageBox.Show("Para ver el detalle da clic en el mes...", "Información");
                    return;
                }

                // The tax summary opens the next level, xANR160010.
                PerformNextLevel(currentUnderlying);
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private async void RunCalcBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // RunCalc finishes before LoadData starts, so LoadData reads the stored summary
                // after the calculation has written it.
                await RunCalc();
                // If the calculation fails, its exception skips LoadData and is reported through
                // MSG_ERR.
                await LoadData();
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void SummaryDashboardViewer_DashboardItemDoubleClick(object sender, DevExpress.DashboardWin.DashboardItemMouseActionEventArgs e)
        {
            try
            {
                // A double click both remembers the rows for the detail buttons and opens the tax
                // summary; errors here are swallowed.
                currentUnderlying = e.GetUnderlyingData();
                PerformNextLevel(currentUnderlying);
            }
            catch (Exception)
            {
            }
        }

        private void SummaryDashboardViewer_DashboardItemClick(object sender, DevExpress.DashboardWin.DashboardItemMouseActionEventArgs e)
        {
            try
            {
                // A single click only remembers the clicked item's rows for the detail buttons.
                currentUnderlying = e.GetUnderlyingData();
            }
            catch (Exception)
            {
            }
        }

        private void SummaryDashboardViewer_ConfigureDataConnection(object sender, DashboardConfigureDataConnectionEventArgs e)
        {
            try
            {
                // Only connection parameters derived from SqlServerConnectionParametersBase get
                // the configured database, user, password and server; any other kind is left as it
                // is.
                var parameters = e.ConnectionParameters as SqlServerConnectionParametersBase;

                if (parameters != null)
                {
                    parameters.DatabaseName = GLOBAL.CONFIG.DbSystem;
                    parameters.UserName = GLOBAL.CONFIG.Username;
                    parameters.Password = GLOBAL.CONFIG.Password;
                    parameters.ServerName = GLOBAL.CONFIG.Server;
                }
            }
            catch (Exception)
            {
            }
        }

        private void SummaryXtraTabControl_Click(object sender, EventArgs e)
        {
            try
            {
                // A tab click refreshes the last portal update before adjusting the ribbon.
                GenerateAtDateEdit.DateTime = LastUpdateOfVisores();
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");

                // With the calculation page selected, the sync button is hidden and both detail
                // buttons are shown.
                if (SummaryXtraTabControl.SelectedTabPage.Name == CalcXtraTabPage.Name)
                {
                    SyncPortalBarButtonItem.Visibility = BarItemVisibility.Never;

                    DetailPerCFDIBarButtonItem.Visibility = BarItemVisibility.Always;
                    DetailPerTaxesBarButtonItem.Visibility = BarItemVisibility.Always;
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        #endregion Event handlers

        #endregion STATaskThreads
        #endregion Methods

    }
}
