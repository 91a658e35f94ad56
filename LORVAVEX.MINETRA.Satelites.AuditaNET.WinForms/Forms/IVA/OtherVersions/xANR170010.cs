/*
 * Shows the stored per-CFDI VAT detail for a chosen year and month in a DevExpress grid, with
 * currency totals and document counters, and lets the user recalculate the year's VAT, open or
 * export documents, and sync with the portal. Each long action fires a LOADING step through the
 * callback, runs its database work inside Task.Run, and marshals results back to the controls with
 * Invoke. It then fires DONE, and Callback_GralCallBack locks or unlocks the controls and shows or
 * hides the splash for those steps. LoadCFDIToGrid fills the counter fields before it assigns the
 * data source, and CFDIGridView_CustomSummaryCalculate prints them into the footer. When Year and
 * Month are both set before the form is shown, it queries at once and keeps the period controls
 * locked.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BackgroundTask2;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.VisoresSAT;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    public partial class xANR170010 : eBookGeneralRibbonForm
    {
        #region Variables
        /// <summary>
        /// Carries the LOADING, DONE, MSG_OK and MSG_ERR steps that Callback_GralCallBack reacts
        /// to. The same instance is handed to CLS_IVA_DAL during XML export.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        /// <summary>
        /// One business-layer instance, shared by the grid load, the global summary and the yearly
        /// calculation.
        /// </summary>
        protected CLS_IVA_BAL IVA_BAL;
        /// <summary>
        /// Written by LoadCFDIToGrid inside its background task and read by
        /// CFDIGridView_CustomSummaryCalculate when the footer summary is finalized.
        /// </summary>
        private int countUniqueID, countAcreditableIngreso, countAcreditablePago, countAcargoIngreso, countAcargoPago;
        private CTRL_LoadingSplash splash;
        /// <summary>
        /// When set above zero before the form is shown, it preselects the year; together with a
        /// Month above zero, it triggers the automatic query.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Set in the Shown handler when both Year and Month are given. UnlockControlsForm reads it
        /// to keep the period combos disabled.
        /// </summary>
        private bool isExternalCall = false;
        /// <summary>
        /// First year offered in the years combo. The Shown handler also subtracts it from the
        /// current year to find the default selected index.
        /// </summary>
        private int YEAR_MIN = 2024;
        /// <summary>
        /// Preferred column for counting distinct documents. LoadCFDIToGrid falls back to UUID when
        /// the loaded table lacks it.
        /// </summary>
        private string fieldNameCounter = "ID_MAESTRA";
        #endregion

        #region Constructor
        public xANR170010()
        {
            InitializeComponent();
            try
            {
                splash = new CTRL_LoadingSplash(this);
                callback = new CLS_BackgroundCallBack();
                // Subscribed once here, so every FireEvent call in this form is handled by
                // Callback_GralCallBack.
                callback.GralCallBack += Callback_GralCallBack;
                IVA_BAL = new CLS_IVA_BAL();

                FormNameBarStaticItem.Caption = this.Name;
                // UnlockControlsForm only changes Enabled, so this item stays out of the ribbon
                // after later lock and unlock cycles.
                ExportPDFBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            catch (Exception ex)
            {
                // Errors go out as an MSG_ERR step, which shows the message in a box and restores
                // the controls.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Throws when no company record exists. Every failure is rethrown with the method name as
        /// prefix, so callers see text such as "GetCompanyInfo: No existe información...".
        /// </summary>
        public CLS_CompaniaInfo GetCompanyInfo()
        {
            try
            {
                CLS_CompaniaInfo compania = new CLS_CompaniaBAL().GetCompaniaInfo();
                if (compania is null) throw new Exception("No existe información de la empresa, por favor configure...");

                return compania;
            }
            catch (Exception ex)
            {
                throw new Exception("GetCompanyInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the date of the last viewer update. The Shown handler and the portal sync
        /// handler use it to refresh both the date editor and the label.
        /// </summary>
        public DateTime LastUpdateOfVisores()
        {
            try
            {
                return new CLS_VisoresSATBAL().GetVarEnvLastUpdate();
            }
            catch (Exception ex)
            {
                throw new Exception("LastUpdateOfVisores: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the period from the combos, loads the stored per-CFDI detail, computes the
        /// counters, and then assigns the table to the grid on the UI thread. The returned task
        /// must be awaited for the grid to be filled.
        /// </summary>
        public Task LoadCFDIToGrid()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    int month = MonthsComboBoxEdit.Properties.Items.IndexOf(MonthsComboBoxEdit.Text);
                    DataTable dtCFDI = null;
                    if (month > 0)
                    {
                        // Covers the whole month; for example, year 2024 and month 2 query
                        // 2024-02-01 through 2024-02-29.
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, month, 1), new DateTime(year, month, DateTime.DaysInMonth(year, month)));
                    }

                    if (month == 0)
                    {
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                    }

                    // Reset first, so counts from a previously loaded period do not survive when
                    // the new table lacks the needed columns.
                    countUniqueID = countAcreditablePago = countAcreditableIngreso = countAcargoPago = countAcargoIngreso = 0;
                    // Uses ID_MAESTRA when the table has it and UUID otherwise. The Contains check
                    // on the next line guards the case where neither column exists.
                    string counterField = dtCFDI.Columns.Contains(fieldNameCounter) ? fieldNameCounter : "UUID";
                    // Counts distinct identifiers rather than rows, because one document can span
                    // several detail rows; for example, rows with IDs 5, 5 and 7 give 2.
                    if (dtCFDI.Columns.Contains(counterField)) countUniqueID = dtCFDI.AsEnumerable().Select(r => r[counterField]).Distinct().Count();

                    // The four split counters need the identifier, origin and type columns; if any
                    // is missing, they stay at zero.
                    if (dtCFDI.Columns.Contains(counterField) && dtCFDI.Columns.Contains("CFDI_ORIGEN") && dtCFDI.Columns.Contains("CFDI_TIPO"))
                    {
                        // Supplier ("proveedores") documents feed the creditable counters and
                        // client ("clientes") documents feed the charged ones, each split into
                        // "ingreso" and "pago". Comparisons are lowercased, so differences in
                        // letter case still match.
                        countAcreditableIngreso = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "proveedores" && r.Field<string>("CFDI_TIPO").ToLower() == "ingreso").Select(r => r[counterField]).Distinct().Count();
                        countAcreditablePago = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "proveedores" && r.Field<string>("CFDI_TIPO").ToLower() == "pago").Select(r => r[counterField]).Distinct().Count();
                        countAcargoIngreso = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "clientes" && r.Field<string>("CFDI_TIPO").ToLower() == "ingreso").Select(r => r[counterField]).Distinct().Count();
                        countAcargoPago = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "clientes" && r.Field<string>("CFDI_TIPO").ToLower() == "pago").Select(r => r[counterField]).Distinct().Count();
                    }

                    // Control access has to happen on the UI thread, hence Invoke.
                    // BuildGridStructure skips fields that already exist, so repeated loads do not
                    // duplicate columns.
                    CFDIGridControl.Invoke(new Action(() =>
                    {
                        BuildGridStructure(IVA_BAL.GetStructureDetailPerCFDI());
                        CFDIGridControl.DataSource = dtCFDI;
                    }));
                });
            }
            catch (Exception ex)
            {
                throw new Exception("LoadCFDIToGrid: " + ex.Message);
            }
        }

        /// <summary>
        /// Queries the same period again and writes the charged, creditable and retained VAT totals
        /// into the three labels on the UI thread.
        /// </summary>
        public Task LoadGlobalSummary()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    int month = MonthsComboBoxEdit.Properties.Items.IndexOf(MonthsComboBoxEdit.Text);
                    DataTable dtCFDI = null;
                    if (month > 0)
                    {
                        // Same period rule as in LoadCFDIToGrid: an index from 1 to 12 is a single
                        // month.
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, month, 1), new DateTime(year, month, DateTime.DaysInMonth(year, month)));
                    }

                    if (month == 0)
                    {
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                    }

                    // The charged total adds the 16% and 8% VAT columns of "a cargo" rows and
                    // skips null cells; a row with 160 in the 16% column and null in the 8% column
                    // adds 160.
                    decimal sumTotalAcargo = dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "a cargo" && !x.IsNull("IVA_IMPUESTO_16")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_16"]));
                    sumTotalAcargo += dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "a cargo" && !x.IsNull("IVA_IMPUESTO_8")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_8"]));

                    // The creditable total adds the same two columns, but for rows whose aspect is
                    // "acreditable".
                    decimal sumTotalAcreditable = dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "acreditable" && !x.IsNull("IVA_IMPUESTO_16")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_16"]));
                    sumTotalAcreditable += dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "acreditable" && !x.IsNull("IVA_IMPUESTO_8")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_8"]));

                    // Retained VAT is summed only from "a cargo" rows.
                    decimal sumTotalRetenido = dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "a cargo" && !x.IsNull("IVA_RETENIDO")).Sum(x => Convert.ToDecimal(x["IVA_RETENIDO"]));

                    // The {0:C} format uses the current culture's currency format.
                    SumAcargoLabelControl.Invoke(new Action(() => { SumAcargoLabelControl.Text = string.Format("{0:C}", sumTotalAcargo); }));
                    SumAcreditableLabelControl.Invoke(new Action(() => { SumAcreditableLabelControl.Text = string.Format("{0:C}", sumTotalAcreditable); }));
                    SumRetenidoLabelControl.Invoke(new Action(() => { SumRetenidoLabelControl.Text = string.Format("{0:C}", (sumTotalRetenido)); }));
                });
            }
            catch (Exception ex)
            {
                throw new Exception("LoadGlobalSummary: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the VAT calculation for the whole selected year, whatever month is chosen, and
        /// reports progress through LOADING and DONE.
        /// </summary>
        private Task RunCalc()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);

                    SetProgramMessage("");
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "LOADING",
                        MssgDet = "Calculando y almacenando IVA ...",
                        MssgGral = "Por favor espere..."
                    });

                    // Raises the business layer's query timeout before the long-running process
                    // starts.
                    IVA_BAL.TimeoutQuery = 9999;
                    // The result is read only by sign: zero or less reports failure, and one or
                    // more reports completion.
                    int result = IVA_BAL.StartProcessIVA(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                    if (result <= 0)
                        SetProgramMessage("No se ha podido realizar el cálculo...");

                    if (result >= 1)
                        SetProgramMessage("Cálculo finalizado...");

                    // DONE unlocks the controls and hides the splash that the LOADING step above
                    // showed.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                });
            }
            catch (Exception ex)
            {
                throw new Exception("RunCalc: " + ex.Message);
            }
        }

        /// <summary>
        /// Each row of dtStructure describes one grid column: field, caption, visibility, order,
        /// formats, summary and grouping. Fields already in the view are skipped. A null or empty
        /// structure throws.
        /// </summary>
        public void BuildGridStructure(DataTable dtStructure)
        {
            try
            {
                if (dtStructure is null) throw new Exception("Estructura a generar nula...");
                if (dtStructure.Rows.Count == 0) throw new Exception("No hay registros de la estructura a generar...");

                GridColumn gridColumn = null;
                GridColumnSummaryItem gridColumnSummaryItem = null;
                GridGroupSummaryItem gridGroupSummaryItem = null;

                foreach (DataRow row in dtStructure.Rows)
                {
                    // Verificamos que no exista la columna en la grilla
                    if (this.CFDIGridView.Columns.ColumnByFieldName(row["FIELD_NAME"].ToString()) is null)
                    {
                        // Construimos la columna
                        gridColumn = new GridColumn()
                        {
                            FieldName = row["FIELD_NAME"].ToString(),
                            Caption = row["DISPLAY_NAME"].ToString(),
                            Visible = bool.Parse(row["VISIBLE"].ToString()),
                        };
                        // Sets a position only for visible columns that have an index value.
                        if (!string.IsNullOrEmpty(row["_INDEX"].ToString()) && gridColumn.Visible) gridColumn.VisibleIndex = int.Parse(row["_INDEX"].ToString());

                        gridColumn.OptionsColumn.AllowEdit = false;
                        gridColumn.OptionsColumn.ShowInExpressionEditor = false;

                        // Construimos el summary de la columna
                        gridColumnSummaryItem = new GridColumnSummaryItem();
                        // Each summary property is set only when its cell is non-empty, so blank
                        // structure cells keep the defaults of GridColumnSummaryItem.
                        if (!string.IsNullOrEmpty(row["SUMMARY_FIELD_NAME"].ToString())) gridColumnSummaryItem.FieldName = row["SUMMARY_FIELD_NAME"].ToString();
                        if (!string.IsNullOrEmpty(row["SUMMARY_FORMAT_STRING"].ToString())) gridColumnSummaryItem.DisplayFormat = row["SUMMARY_FORMAT_STRING"].ToString();
                        // Parsed with ignoreCase true, so "sum" and "Sum" both match; a name that
                        // is not in the enum throws, and the catch below rethrows it with this
                        // method's prefix.
                        if (!string.IsNullOrEmpty(row["SUMMARY_TYPE"].ToString())) gridColumnSummaryItem.SummaryType = (DevExpress.Data.SummaryItemType)Enum.Parse(typeof(DevExpress.Data.SummaryItemType), row["SUMMARY_TYPE"].ToString(), true);
                        if (!string.IsNullOrEmpty(row["FIELD_TYPE"].ToString())) gridColumn.DisplayFormat.FormatType = (FormatType)Enum.Parse(typeof(FormatType), row["FIELD_TYPE"].ToString(), true);
                        if (!string.IsNullOrEmpty(row["FORMAT_STRING"].ToString())) gridColumn.DisplayFormat.FormatString = row["FORMAT_STRING"].ToString();
                        gridColumn.Summary.Add(gridColumnSummaryItem);

                        // Agregamos en la grilla
                        this.CFDIGridView.Columns.Add(gridColumn);

                        // Agrupamiento para footer
                        if (!string.IsNullOrEmpty(row["GROUP_INDEX"].ToString())) this.CFDIGridView.Columns[gridColumn.FieldName].GroupIndex = int.Parse(row["GROUP_INDEX"].ToString());
                        // Group summaries copy the column's summary type and format and show under
                        // this column in the group footer.
                        if (!string.IsNullOrEmpty(row["GROUP_ALLOW_SUMMARY"].ToString()) && bool.Parse(row["GROUP_ALLOW_SUMMARY"].ToString()))
                        {
                            gridGroupSummaryItem = new GridGroupSummaryItem()
                            {
                                FieldName = gridColumn.FieldName,
                                SummaryType = gridColumnSummaryItem.SummaryType,
                                DisplayFormat = gridColumnSummaryItem.DisplayFormat,
                                ShowInGroupColumnFooter = gridColumn
                            };
                            this.CFDIGridView.GroupSummary.Add(gridGroupSummaryItem);
                        }
                    }
                }

                // Shows group summaries aligned inside the group row.
                this.CFDIGridView.OptionsBehavior.AlignGroupSummaryInGroupRow = DefaultBoolean.True;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildGridStructure: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs an external option command. bEnableEvents works as a re-entrancy guard: a second
        /// call returns at once until the finally block has set it back. Failures are rethrown with
        /// the method prefix after the cursor and the guard are restored.
        /// </summary>
        private void ExecuteOption(string option, string path = "")
        {
            if (!bEnableEvents) return;
            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;

            try
            {
                // With no path given, the current directory with a trailing backslash is used.
                if (string.IsNullOrEmpty(path)) path = Environment.CurrentDirectory + @"\";

                // Antes de iniciar agregamos el usuario del sistema; la contraseña va vacía
                // (va por el entorno del proceso desde el inicio de sesión)
                option = gUsuario.Login + " \"\" " + option;

                // For example, "VERXML abc" leaves as the login, then "", then VERXML abc,
                // separated by spaces.
                new CLS_Execute().ExecuteOption(option: option, path: path);
            }
            catch (Exception ex)
            {
                throw new Exception("ExecuteOption: " + ex.Message);
            }
            finally
            {
                SetProgramMessage("");

                bEnableEvents = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the distinct values of one column across the selected grid rows; two selected
        /// rows with the same UUID give one entry. Throws when nothing is selected.
        /// </summary>
        public List<string> GetListOfColumn(string columnName)
        {
            try
            {
                int[] selectedRows = this.CFDIGridView.GetSelectedRows();
                if (selectedRows == null || selectedRows.Length == 0) throw new Exception("Marca uno o más comprobantes para iniciar el proceso de exportación...");

                var res = new List<string>();
                foreach (var row in selectedRows)
                {
                    // GetDataRow maps the view's row handle to the underlying DataRow, so grouping
                    // and sorting in the view do not change which row is read.
                    DataRow fila = this.CFDIGridView.GetDataRow(row);
                    res.Add(fila[columnName].ToString());
                }

                return res.Distinct().ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("GetListOfColumn: " + ex.Message);
            }
        }

        /// <summary>
        /// Disables the period combos and every action so that no second operation starts while one
        /// is running.
        /// </summary>
        public void LockControlsForm()
        {
            try
            {
                YearsComboBoxEdit.Enabled = false;
                MonthsComboBoxEdit.Enabled = false;

                CalculateSimpleButton.Enabled = false;
                ExportXMLBarButtonItem.Enabled = false;
                ExportPDFBarButtonItem.Enabled = false;
                OpenPDFBarButtonItem.Enabled = false;
                OpenXMLBarButtonItem.Enabled = false;
                RunCalcBarButtonItem.Enabled = false;
                SyncPortalBarButtonItem.Enabled = false;
            }
            catch (Exception ex)
            {
                throw new Exception("LockControlsForm: " + ex.Message);
            }
        }

        /// <summary>
        /// Re-enables the actions. The year and month combos stay disabled for a form opened with a
        /// preset period.
        /// </summary>
        public void UnlockControlsForm()
        {
            try
            {
                if (!this.isExternalCall)
                {
                    YearsComboBoxEdit.Enabled = true;
                    MonthsComboBoxEdit.Enabled = true;
                }

                CalculateSimpleButton.Enabled = true;
                ExportXMLBarButtonItem.Enabled = true;
                ExportPDFBarButtonItem.Enabled = true;
                OpenPDFBarButtonItem.Enabled = true;
                OpenXMLBarButtonItem.Enabled = true;
                RunCalcBarButtonItem.Enabled = true;
                SyncPortalBarButtonItem.Enabled = true;
            }
            catch (Exception ex)
            {
                throw new Exception("UnlockControlsForm: " + ex.Message);
            }
        }
        #endregion

        #region Callback
        /// <summary>
        /// Maps each step name to UI effects. MSG_ERR and DONE also restore bEnableEvents, which
        /// LOADING clears.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "MSG_OK":
                        MessageBox.Show(e.Response.MssgDet, e.Response.MssgGral, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    // Restores the form before showing the error, so it stays usable after a
                    // failure. MssgError goes to the status message and MssgDet into the box.
                    case "MSG_ERR":
                        UnlockControlsForm();
                        bEnableEvents = true;
                        splash.Hide();

                        if (!string.IsNullOrWhiteSpace(e.Response.MssgError)) SetProgramMessage(e.Response.MssgError);
                        MessageBox.Show(e.Response.MssgDet, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    // LOADING locks the controls and shows the splash with the given caption and
                    // description.
                    case "LOADING":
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
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // If handling a step fails, the controls are still unlocked and the exception text
                // is shown.
                UnlockControlsForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Eventos
        private void xANR170010_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the year and month combos, picks the default or preset period, and loads the
        /// company name and the last update date. With a preset period it runs the query and hides
        /// the calculation controls.
        /// </summary>
        private void xANR170010_Shown(object sender, EventArgs e)
        {
            try
            {
                // Offers at least five years from YEAR_MIN; in 2025, Math.Max(5, 2) gives 2024
                // through 2028.
                YearsComboBoxEdit.Properties.Items.AddRange(Enumerable.Range(YEAR_MIN, Math.Max(5, DateTime.Now.Year - YEAR_MIN + 1)).ToArray());

                CLS_MesesBAL BAL = new CLS_MesesBAL();
                MonthsComboBoxEdit.Properties.Items.Add("Todos");
                // Month names come from the months table, sorted by NumeroMes.
                MonthsComboBoxEdit.Properties.Items.AddRange(BAL.GetSimpleHelpTable().Rows
                .OfType<DataRow>()
                .OrderBy(m => m["NumeroMes"])
                .Select(m => m["NombreMes"].ToString())
                .ToArray());

                // Defaults to the current year, whose index is its offset from YEAR_MIN (in 2026
                // that is index 2), and to the current month's index.
                if (this.Year == 0) YearsComboBoxEdit.SelectedIndex = DateTime.Now.Year - YEAR_MIN;
                if (this.Month == 0) MonthsComboBoxEdit.SelectedIndex = DateTime.Now.Month;

                // The combo items are ints, so the preset year is selected by value.
                if (this.Year > 0) YearsComboBoxEdit.EditValue = this.Year;
                if (this.Month > 0) MonthsComboBoxEdit.SelectedIndex = this.Month;

                CompanyNameComboBoxEdit.Text = GetCompanyInfo().RazonSocial;
                GenerateAtDateEdit.DateTime = LastUpdateOfVisores();
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");

                // Both values preset means an external caller; the query runs through the button's
                // click handler.
                if (this.Year > 0 && this.Month > 0)
                {
                    this.isExternalCall = true;
                    CalculateSimpleButton.PerformClick();
                }

                // Hides and disables the period and calculation controls, so the preset period
                // cannot be changed.
                if (this.isExternalCall)
                {
                    YearsComboBoxEdit.Enabled = false;
                    MonthsComboBoxEdit.Enabled = false;
                    CalculateSimpleButton.Enabled = false;
                    CalculateSimpleButton.Visible = false;
                    RunCalcBarButtonItem.Enabled = false;
                    RunCalcBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Mostrar " + nameof(xANR170010) + " ", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Loads the grid first and the summary second, one after the other, between LOADING and
        /// DONE. Any failure becomes MSG_ERR, which unlocks the form.
        /// </summary>
        private async void CalculateSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                SetProgramMessage("");
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADING",
                    MssgDet = $"Consultando IVA del año {int.Parse(YearsComboBoxEdit.Text)} y mes {MonthsComboBoxEdit.Text} ...",
                    MssgGral = "Por favor espere..."
                });

                await LoadCFDIToGrid();
                await LoadGlobalSummary();
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });

                SetProgramMessage($"Se ha consultado el IVA del año {int.Parse(YearsComboBoxEdit.Text)} y mes {MonthsComboBoxEdit.Text} ...");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Calcular", MssgDet = ex.Message });
            }
        }

        private void SyncPortalBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Opens the sync dialog modally with the selected year as its minimum. Afterwards
                // the last update date is read again, since syncing can change it.
                var f = new xANC130010() { EjercicioMinYear = int.Parse(YearsComboBoxEdit.Text) };
                f.ShowDialog();

                GenerateAtDateEdit.DateTime = LastUpdateOfVisores();
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Sincronizar", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Recalculates the year, then reloads the grid; RunCalc fires its own LOADING and DONE
        /// steps.
        /// </summary>
        private async void RunCalcBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                await RunCalc();
                await LoadCFDIToGrid();
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// On the Finalize stage it replaces the custom summary with a multi-line text built from
        /// the counters of the last LoadCFDIToGrid.
        /// </summary>
        private void CFDIGridView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            try
            {
                if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                {
                    e.TotalValue = $"Total: {countUniqueID} ...{Environment.NewLine}" +
                    $"Acreditable Pago: {countAcreditablePago}{Environment.NewLine}" +
                    $"Acreditable Ingreso: {countAcreditableIngreso}{Environment.NewLine}" +
                    $"Cargo Pago: {countAcargoPago}{Environment.NewLine}" +
                    $"Cargo Ingreso: {countAcargoIngreso}";
                }
            }
            catch (Exception)
            {
                // A failure here is not reported; the controls are only unlocked.
                UnlockControlsForm();
            }
        }

        /// <summary>
        /// Opens the XML of the focused row by its UUID through ExecuteOption. A table without a
        /// UUID column returns silently.
        /// </summary>
        private void OpenXMLBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            try
            {
                DataRow selectedRow = CFDIGridView.GetDataRow(CFDIGridView.FocusedRowHandle);
                if (selectedRow is null) throw new Exception("Selecciona un comprobante...");
                if (!selectedRow.Table.Columns.Contains("UUID")) return;

                ExecuteOption($"VERXML {selectedRow["UUID"]}");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Abrir XML", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Opens the PDF of the focused row in the same way, with the VERPDF option.
        /// </summary>
        private void OpenPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DataRow selectedRow = CFDIGridView.GetDataRow(CFDIGridView.FocusedRowHandle);
                if (selectedRow is null) throw new Exception("Selecciona un comprobante...");
                if (!selectedRow.Table.Columns.Contains("UUID")) return;

                ExecuteOption($"VERPDF {selectedRow["UUID"]}");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Abrir PDF", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Asks for a folder and exports the XML of every selected row's distinct UUID. A cancelled
        /// dialog leaves SelectedPath empty and is reported as an error.
        /// </summary>
        private async void ExportXMLBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                var f = new FolderBrowserDialog();
                f.ShowDialog();
                if (string.IsNullOrEmpty(f.SelectedPath)) throw new Exception("Selecciona una ubicación valida");

                SetProgramMessage("");
                await new CLS_IVA_DAL() { Callback = callback }.ExportXML(GetListOfColumn("UUID"), f.SelectedPath, CLS_IVA_DAL.ColumnBy.UUID);
                SetProgramMessage("Se ha exportado los XML's");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Exportar XML", MssgDet = ex.Message });
            }
        }

        private void ExportPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                var f = new FolderBrowserDialog();
                f.ShowDialog();
                if (string.IsNullOrEmpty(f.SelectedPath)) throw new Exception("Selecciona una ubicación valida");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Exportar PDF", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Writes the grid to the chosen .xlsx file only when the dialog returns OK.
        /// </summary>
        private void ExportarExcelButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var savefile = new SaveFileDialog();
            savefile.Filter = "Excel|*.xlsx";
            if (savefile.ShowDialog() == DialogResult.OK)
            {
                CFDIGridControl.ExportToXlsx(savefile.FileName);
            }
        }
        #endregion
    }
}
