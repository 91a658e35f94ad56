/*
 * Shows a stored, grouped VAT (IVA) summary for one year and month in a DevExpress dashboard
 * viewer, runs the yearly calculation, and opens a per-month detail form. When the form is shown
 * it fills the year and month combos and loads a dashboard layout whose SQL source has been
 * swapped for an object source. If both Year and Month were set before showing, it loads the data
 * at once and locks the period selectors. Slow work runs inside Task.Run and reaches the viewer
 * through Invoke. Step codes sent through the callback (LOADING, DONE, MSG_OK, MSG_ERR) drive
 * control locking, the splash and error messages. A click on a dashboard item keeps its underlying
 * rows for the detail button, and a double-click opens the detail directly.
 */
#region Using directives

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Declaracion;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.WinForms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;
using LORVAVEX.PROCNASA;
using System.Windows.Forms;
using DevExpress.DashboardWin;
using DevExpress.DashboardCommon;
using System.Xml.Linq;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.IO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;
using System.Text.RegularExpressions;

#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    public partial class xANR160010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Shared channel for progress and errors: the handlers send step codes here and
        /// Callback_GralCallBack turns them into locking, splash and message-box actions.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        protected CLS_IVA_BAL IVA_BAL;
        protected PROCNASA.Controls.CTRL_LoadingSplash splash;
        /// <summary>
        /// First year offered in the year combo, so a year's index there is year minus YEAR_MIN;
        /// for example, 2026 is at index 2.
        /// </summary>
        private const int YEAR_MIN = 2024;
        /// <summary>
        /// Key passed to GetDashboardXML to fetch the stored dashboard layout.
        /// </summary>
        private const string DASHBOARD_NAME = "Dashboard_IVA_Calculo_Detalle_Impuestos_Group";
        /// <summary>
        /// Stays null until a dashboard item is clicked or double-clicked; the detail button
        /// refuses to go on while it is null.
        /// </summary>
        private DashboardUnderlyingDataSet currentUnderlying;
        /// <summary>
        /// Zero means no preset. When Year and Month are both above zero, Shown switches the form
        /// into external-call mode.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Set to true in Shown when both Year and Month are preset, and reset by the search
        /// button. It selects how LoadData refreshes the viewer and whether UnlockControlsForm
        /// re-enables the period combos.
        /// </summary>
        private bool isExternalCall;
        /// <summary>
        /// Built by LoadDesign and assigned to the viewer again by LoadData in external-call mode.
        /// </summary>
        private Dashboard dashboard;

        public xANR160010()
        {
            InitializeComponent();

            try
            {
                ///Inicialización
                splash = new PROCNASA.Controls.CTRL_LoadingSplash(this);
                //REGISTRO PARA EL CALLBACK
                callback = new CLS_BackgroundCallBack();
                // Subscribed before any step code is fired, so LOADING and DONE from the first
                // load reach the handler.
                callback.GralCallBack += Callback_GralCallBack;
                IVA_BAL = new CLS_IVA_BAL();
                //SI SE CAMBIA EL NOMBRE DEL FORMULARIO NO ES NECESARIO SINO NO NO QUEDA DISTRIBUIDO EN EL MENÚ
                FormNameBarStaticItem.Caption = this.Name;
                SummaryDashboardViewer.DataSourceOptions.ObjectDataSourceLoadingBehavior = DevExpress.DataAccess.DocumentLoadingBehavior.LoadAsIs;
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        public CLS_CompaniaInfo GetCompanyInfo()
        {
            try
            {
                var _result = new CLS_CompaniaBAL().GetCompaniaInfo();
                // A missing company record is turned into an exception. Shown catches it and
                // reports it through MSG_ERR.
                if (_result == null) throw new Exception("No existe información de la empresa, por favor configure...");
                return _result;
            }
            catch (Exception ex) { throw new Exception($"GetCompanyInfo: {ex.Message}"); }
        }

        public DateTime LastUpdateOfVisores()
        {
            try
            {
                return new CLS_VisoresSATBAL().GetVarEnvLastUpdate();
            }
            catch (Exception ex) { throw new Exception($"LastUpdateOfVisores: {ex.Message}"); }
        }

        /// <summary>
        /// Fetches the stored layout XML and replaces its SQL source dashboardSqlDataSource1 with
        /// an object source backed by an empty DataTable, so the rows are supplied later by
        /// LoadData's DataLoading handler. The try block covers only the creation of the task, so
        /// errors raised inside it surface where the task is awaited.
        /// </summary>
        private Task LoadDesign()
        {
            try
            {
                return Task.Run(() =>
                {
                    dashboard = new Dashboard();

                    string xmlDesign = new CLS_IVA_DAL().GetDashboardXML(DASHBOARD_NAME);

                    xmlDesign = new CLS_IVA_DAL().UpdateDashboardDataSources(
                        dashboardXML: xmlDesign,
                        replaceDataSources: new List<ReplaceDataSource>()
                        {
                            new ReplaceDataSource { OldDataSource = "dashboardSqlDataSource1", NewDataSource = "dashboardObjectDataSource1" }
                        },
                        newDataSourcesXML: new List<XElement>()
                        {
                            new DashboardObjectDataSource(
                                "Data Source 1",
                                new DataTable())
                            {
                                // This name must match NewDataSource above and the name tested in
                                // LoadData's DataLoading handler, or the viewer gets no rows.
                                ComponentName = "dashboardObjectDataSource1"
                            }.SaveToXml()
                        });

                    dashboard.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(xmlDesign)));

                    // The task runs on a pool thread, so the viewer, which belongs to the UI
                    // thread, is updated through Invoke.
                    SummaryDashboardViewer.Invoke(new Action(() =>
                    {
                        SummaryDashboardViewer.Dashboard = dashboard;
                    }));
                });
            }
            catch (Exception ex) { throw new Exception($"LoadDesign: {ex.Message}"); }
        }

        /// <summary>
        /// Reads the selected period, fetches the grouped figures, and hands them to the viewer.
        /// Normal mode reloads the viewer's data. External-call mode reassigns the dashboard and
        /// reloads it from its own XML.
        /// </summary>
        private Task LoadData()
        {
            try
            {
                return Task.Run(() =>
                {
                    ///Consultar los datos
                    int _ano = int.Parse(YearsComboBoxEdit.Text);
                    // The month number is the position of the month name in the combo plus one, so
                    // the third name gives 3. A text not found in the list gives -1 + 1 = 0.
                    int _mes = MonthsComboBoxEdit.Properties.Items.IndexOf(MonthsComboBoxEdit.Text) + 1;
                    var dt = IVA_BAL.GetStoredDetailPerTaxesGrouped(year: _ano, month: _mes);

                    if (isExternalCall)
                    {
                        SummaryDashboardViewer.Invoke(new Action(() =>
                        {
                            SummaryDashboardViewer.Dashboard = dashboard;
                        }));
                    }
                
                    SummaryDashboardViewer.Invoke(new Action(() =>
                    {
                        // Supplies this call's table whenever the viewer asks for data from
                        // dashboardObjectDataSource1.
                        SummaryDashboardViewer.DataLoading += (s, ev) =>
                        {
                            if (ev.DataSourceComponentName == "dashboardObjectDataSource1")
                                ev.Data = dt;
                        };

                        // In normal mode ReloadData makes the viewer request its data again, which
                        // raises DataLoading with the new table.
                        if (!isExternalCall) SummaryDashboardViewer.ReloadData();

                        if ((Year > 0 && Month > 0) && isExternalCall)
                        {
                            // Saves the current dashboard to XML and loads it back, so the viewer
                            // builds its data sources again and raises DataLoading.
                            SummaryDashboardViewer.LoadDashboard(new MemoryStream(Encoding.UTF8.GetBytes(SummaryDashboardViewer.Dashboard.SaveToXDocument().ToString())));
                        }
                    }));
                });
            }
            catch (Exception ex) { throw new Exception($"LoadData: {ex.Message}"); }
        }

        /// <summary>
        /// Always calculates the whole selected year, whatever month is chosen; for example, 2025
        /// runs from 2025-01-01 to 2025-12-31. It fires LOADING before the calculation and DONE
        /// after it.
        /// </summary>
        private Task RunCalc()
        {
            try
            {
                return Task.Run(() =>
                {
                    int ano = int.Parse(YearsComboBoxEdit.Text);

                    SetProgramMessage(string.Empty);
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = "Calculando y almacenando IVA ...", MssgGral = "Por favor espere..." });

                    IVA_BAL.TimeoutQuery = 9999;
                    int n = IVA_BAL.StartProcessIVA(fechaInicial: new DateTime(ano, 1, 1), fechaFinal: new DateTime(ano, 12, 31));

                    // Zero or a negative count reports failure, and one or more reports that the
                    // calculation finished. DONE fires in both cases.
                    if (n <= 0) SetProgramMessage("No se ha podido realizar el cálculo...");
                    if (n >= 1) SetProgramMessage($"Cálculo finalizado...");
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                });
            }
            catch (Exception ex) { throw new Exception($"RunCalc: {ex.Message}"); }
        }

        /// <summary>
        /// Takes the first underlying row. It reads ANIO as the year and the first run of two
        /// digits in MES as the month; for example, a MES containing "03" gives 3. Without such a
        /// run the match is empty, int.Parse throws, and the error is rethrown with this method's
        /// name. It opens xANR170010 as a non-modal window.
        /// </summary>
        public void PerformNextLevel(DashboardUnderlyingDataSet underlying)
        {
            try
            {
                var _mesString = underlying[0]["MES"].ToString();
                _mesString = new Regex(@"\d{2}").Match(_mesString).Value;
                new xANR170010 {
                    Year = int.Parse(underlying[0]["ANIO"].ToString()),
                    Month = int.Parse(_mesString)
                }.Show();
            }
            catch (Exception ex) { throw new Exception($"PerformNextLevel: {ex.Message}"); }
        }

        /// <summary>
        /// Disables the period selectors, the search button and all three ribbon actions while
        /// LOADING is active.
        /// </summary>
        public void LockControlsForm()
        {
            try
            {
                YearsComboBoxEdit.Enabled = false;
                MonthsComboBoxEdit.Enabled = false;
                CalculateSimpleButton.Enabled = false;
                SyncPortalBarButtonItem.Enabled = false;
                RunCalcBarButtonItem.Enabled = false;
                DetailPerCFDIBarButtonItem.Enabled = false;
            }
            catch (Exception ex) { throw new Exception($"LockControlsForm: {ex.Message}"); }
        }

        /// <summary>
        /// The period combos stay disabled in external-call mode, so a form opened for a fixed
        /// period cannot change it.
        /// </summary>
        public void UnlockControlsForm()
        {
            try
            {
                if (!isExternalCall)
                {
                    YearsComboBoxEdit.Enabled = true;
                    MonthsComboBoxEdit.Enabled = true;
                }
                CalculateSimpleButton.Enabled = true;
                SyncPortalBarButtonItem.Enabled = true;
                RunCalcBarButtonItem.Enabled = true;
                DetailPerCFDIBarButtonItem.Enabled = true;
            }
            catch (Exception ex) { throw new Exception($"UnlockControlsForm: {ex.Message}"); }
        }

        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                // Step codes that are not listed here are ignored.
                switch (e.Response.StepCustom)
                {
                    case "MSG_OK":
                        MessageBox.Show(e.Response.MssgDet, e.Response.MssgGral, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;

                    case "MSG_ERR":
                        // Controls are unlocked first, so that an error raised while LOADING is
                        // active does not leave the form locked. The splash is hidden and events
                        // are enabled again as well.
                        UnlockControlsForm();
                        bEnableEvents = true;
                        splash.Hide();
                        if (!string.IsNullOrWhiteSpace(e.Response.MssgError)) SetProgramMessage(e.Response.MssgError);
                        MessageBox.Show(e.Response.MssgDet, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;

                    // Locks the form and shows the splash with the caption and description carried
                    // by the response.
                    case "LOADING":
                        LockControlsForm();
                        bEnableEvents = false;
                        // Show Progress Bar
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
                // If handling a step fails, the controls are unlocked again before the error is
                // shown.
                UnlockControlsForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void xANR150010_Load(object sender, EventArgs e)
        {
        }

        private async void xANR150010_Shown(object sender, EventArgs e)
        {
            try
            {
                ///Poblamos los controles
                YearsComboBoxEdit.Properties.Items.AddRange(Enumerable.Range(YEAR_MIN, Math.Max(5, DateTime.Now.Year - YEAR_MIN + 1)).ToArray());

                var _mesesBAL = new CLS_MesesBAL();
                // The month names keep the row order of the help table, and LoadData turns their
                // positions into month numbers.
                MonthsComboBoxEdit.Properties.Items.AddRange(_mesesBAL.GetSimpleHelpTable().Rows
                    .OfType<DataRow>().Select(m => m["NombreMes"].ToString()).ToArray());

                CompanyNameComboBoxEdit.Text = GetCompanyInfo().RazonSocial;
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");

                ///Si el constructo pasa parámetros, seleccionar el año y mes en el combo
                if (Year == 0) YearsComboBoxEdit.SelectedIndex = DateTime.Now.Year - YEAR_MIN;
                if (Month == 0) MonthsComboBoxEdit.SelectedIndex = DateTime.Now.Month - 1;

                // EditValue is set to an int, so it matches the int items added above.
                if (Year > 0) YearsComboBoxEdit.EditValue = Year;
                if (Month > 0) MonthsComboBoxEdit.SelectedIndex = Month - 1;

                // Only loads the layout here when nothing is preset. If exactly one of Year and
                // Month is set, neither branch runs, so no layout is loaded.
                if (Year == 0 && Month == 0) 
                    await LoadDesign();

                if (Year > 0 && Month > 0)
                {
                    ///Llamada externa
                    isExternalCall = true;

                    SetProgramMessage(string.Empty);
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = $"Consultando IVA del año {int.Parse(YearsComboBoxEdit.Text)} ...", MssgGral = "Por favor espere..." });

                    // LoadData starts after the design has loaded, and "DONE" fires only after
                    // the data has loaded. Errors from either task are caught below.
                    await LoadDesign();
                    await LoadData();

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                    SetProgramMessage($"Se ha consultado el IVA del año {int.Parse(YearsComboBoxEdit.Text)} ...");
                }

                // A form opened for a fixed period also hides the search button and the
                // calculation action.
                if (isExternalCall)
                {
                    YearsComboBoxEdit.Enabled = false;
                    MonthsComboBoxEdit.Enabled = false;
                    CalculateSimpleButton.Enabled = false;
                    CalculateSimpleButton.Visible = false;

                    RunCalcBarButtonItem.Enabled = false;
                    RunCalcBarButtonItem.Visibility = BarItemVisibility.Never;
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Resets external-call mode, so LoadData uses ReloadData and UnlockControlsForm re-enables
        /// the period combos. It loads data only and relies on the layout set in Shown.
        /// </summary>
        private async void CalculateSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                isExternalCall = false;

                SetProgramMessage(string.Empty);
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = $"Consultando IVA del año {int.Parse(YearsComboBoxEdit.Text)} ...", MssgGral = "Por favor espere..." });

                await LoadData();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                SetProgramMessage($"Se ha consultado el IVA del año {int.Parse(YearsComboBoxEdit.Text)} ...");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void SyncPortalBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens the dialog modally, with the selected year as its lower year. The label is
                // refreshed only after the dialog closes.
                new xANC130010()
                {
                    EjercicioMinYear = int.Parse(YearsComboBoxEdit.Text)
                }.ShowDialog();

                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void DetailPerCFDIBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The detail needs a prior click on a month in the dashboard, which fills
                // currentUnderlying.
                if (this.currentUnderlying == null)
                {
                    MessageBox.Show("Para ver el detalle da clic en el mes...", "Información");
                    return;
                }

                PerformNextLevel(currentUnderlying);
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// If RunCalc throws, DONE is not fired there. The MSG_ERR branch then unlocks the controls
        /// and hides the splash instead.
        /// </summary>
        private async void RunCalcBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // RunCalc and LoadData run one after the other. LoadData therefore reads the
                // stored figures only after the yearly calculation has finished writing them.
                await RunCalc();
                await LoadData();
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void SummaryDashboardViewer_DashboardItemDoubleClick(object sender, DashboardItemMouseActionEventArgs e)
        {
            try
            {
                // Also stored here so the detail button can reopen the same month later. Errors
                // are swallowed, so a failed drill-down shows nothing.
                currentUnderlying = e.GetUnderlyingData();
                PerformNextLevel(currentUnderlying);
            }
            catch (Exception)
            {
            }
        }

        private void SummaryDashboardViewer_DashboardItemClick(object sender, DashboardItemMouseActionEventArgs e)
        {
            try
            {
                currentUnderlying = e.GetUnderlyingData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When the dashboard asks for a SQL Server connection, the database, user, password and
        /// server are replaced with the global configuration values. Other connection types are
        /// left unchanged, and errors are ignored.
        /// </summary>
        private void SummaryDashboardViewer_ConfigureDataConnection(object sender, DashboardConfigureDataConnectionEventArgs e)
        {
            try
            {
                var _sqlServerConnectionParameters = e.ConnectionParameters as DevExpress.DataAccess.ConnectionParameters.SqlServerConnectionParametersBase;

                if (_sqlServerConnectionParameters != null)
                {
                    _sqlServerConnectionParameters.DatabaseName = GLOBAL.CONFIG.DbSystem;
                    _sqlServerConnectionParameters.UserName = GLOBAL.CONFIG.Username;
                    _sqlServerConnectionParameters.Password = GLOBAL.CONFIG.Password;
                    _sqlServerConnectionParameters.ServerName = GLOBAL.CONFIG.Server;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
