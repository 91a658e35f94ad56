/*
 * Lists documents of a date range from customers, suppliers and payroll receipts, keeps only the
 * origins the user may see, and shows them in a grid with fixed columns plus one column per tax
 * name returned by two stored procedures. Load prepares the splash, business object, check-mark
 * selection, dates and permission label. Search fetches the list on a worker task and awaits
 * lsttogrid, which builds the table off the UI thread and binds it through Invoke.
 * m_gMaestraListAux keeps cancelled documents too, so toggles rebuild the grid without refetching
 * the list. The bEnableEvents flag keeps guarded handlers from overlapping.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraRichEdit;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using static LORVAVEX.PROCNASA.GLOBAL;
using CrystalDecisions;
using CrystalDecisions.Shared;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.Classes;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110011 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// The documents lsttogrid turns into rows. After a search it holds the permitted origins,
        /// without cancelled ones unless m_IsCancelledVisible is true. It stays null until the
        /// first search returns data, and GetMaestraInfo, UpdateGMaestraList and ValidatedInSAT
        /// walk it directly, so they throw if called before that.
        /// </summary>
        private List<CLS_gMaestraInfo> m_gMaestraList;
        /// <summary>
        /// Created in Load and replaced at the start of each search and of the XML viewer action.
        /// The print, PDF, grouping, year-change and cancel actions use it to reload a stored
        /// record by the ID held in a checked row.
        /// </summary>
        private CLS_gMaestraSAT_BAL m_gMaestraBAL;
        /// <summary>
        /// Check-mark selection over ImportGrid1View, rebuilt on every Load, so checks are lost
        /// whenever Load runs again. Each GetSelectedRow result is a DataRowView of the bound
        /// table, and its ID cell is what links a checked row back to a stored record.
        /// </summary>
        private GridCheckBoxRowSelector TempGridCheckMarkSelection;
        /// <summary>
        /// Start date of the last search, set before the query runs. Together with LastDateEnd it
        /// tells the show-cancelled toggle whether the cached lists still belong to the dates in
        /// the controls.
        /// </summary>
        private DateTime? LastDateInit;
        /// <summary>
        /// End date of the last search; null until a search has passed validation.
        /// </summary>
        private DateTime? LastDateEnd;
        /// <summary>
        /// All permitted documents of the last search, cancelled ones included, copied before the
        /// cancelled filter runs. The show-cancelled toggle rebuilds m_gMaestraList from it, and
        /// UpdateGMaestraList keeps its SAT status in step with the visible list.
        /// </summary>
        private List<CLS_gMaestraInfo> m_gMaestraListAux;
        /// <summary>
        /// Created in Load; until then the splash helpers would dereference null, so Load has to
        /// run before any search, validation or export.
        /// </summary>
        private CTRL_LoadingSplash Splash;

        public int SesionId { get; set; }
        /// <summary>
        /// False after Load. While false, both the search and the show-cancelled toggle drop
        /// documents whose Cancelado flag is set.
        /// </summary>
        public Boolean m_IsCancelledVisible { get; set; }
        /// <summary>
        /// Set true in Load; together with a non-null list it lets the currency toggle show the
        /// splash while the grid is rebuilt.
        /// </summary>
        public Boolean IsSplashVisible { get; set; }
        /// <summary>
        /// Mirrors the national-currency check edit. lsttogrid multiplies amounts by the exchange
        /// rate only while it is true, and passes it as the currency flag to both tax procedures,
        /// so fixed and per-tax columns follow the same choice.
        /// </summary>
        private Boolean IsShowingInMXN { get; set; }
        /// <summary>
        /// Field names of the SAT tax grid columns added by the last lsttogrid run. The worker
        /// thread clears it before the tax queries, and the UI-thread Invoke calls add to it
        /// afterwards.
        /// </summary>
        List<String> columnasNuevas = new List<String>();
        /// <summary>
        /// Field names of the local tax grid columns added by the last lsttogrid run, cleared and
        /// filled the same way as columnasNuevas.
        /// </summary>
        List<String> columnasLocales = new List<String>();
        /// <summary>
        /// Currency codes ToCurrency treats as national, forcing the rate to 1. Values are compared
        /// after Trim and ToUpper, so a currency written as ' pesos ' still matches.
        /// </summary>
        private string[] MonedasList = { "MXN", "PESOS"};

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public xANC110011()
        {
            // The designer controls exist only after this call, so every following line depends on
            // it running first.
            InitializeComponent();
            // National-currency display starts on; the CheckedChanged handler reads this value
            // into IsShowingInMXN.
            IsConvertMXNCheckEdit.EditValue = true;
            MonedaGridColumn.Visible = true;
            // The exchange-rate column starts hidden, matching the rule in CheckedChanged that
            // shows it only when amounts stay in their original currency.
            ParidadgridColumn.Visible = false;
            // An empty label lets LoadUserPermissions write its first origin name without a
            // leading comma.
            OrigenlabelControl.Text = "";
        }

        /// <summary>
        /// Función para consultar impuestos locales de comprobantes 
        /// </summary>
        /// <returns></returns>
        private System.Data.DataTable GetImpuestosLocales(DateTime FechaInicial, DateTime FechaFinal, bool EnMonedaNacional)
        {
            try
            {
                int GetCurrencyMXN;
                // This yields 1 for national currency and 0 otherwise, which the procedure
                // receives as its first argument.
                int.TryParse(EnMonedaNacional ? "1" : "0", out GetCurrencyMXN);
                // Dates are sent as yyyy-MM-dd text so the SQL side parses them the same way
                // regardless of the client culture.
                string Query = string.Format("EXEC usp_RPT_{0} {1}, '{2}', '{3}'",
                            "GET_IMPUESTOS_LOCALES",
                            GetCurrencyMXN,
                            FechaInicial.ToString("yyyy-MM-dd"),
                            FechaFinal.ToString("yyyy-MM-dd")
                            );
                // Runs on the system connection and returns the whole result set. lsttogrid takes
                // the distinct ALIAS values from it as column names and merges its rows into the
                // table it later matches by ID.
                return SqlHelper.ExecuteDatatable(Query, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
            }
            catch (Exception _e)
            {
                // The caught exception is thrown again with throw _e, so callers receive the same
                // exception object, but its stack trace now starts in this method.
                throw _e;
            }
        }

        /// <summary>
        /// Función para consultar impuestos SAT de comprobantes 
        /// </summary>
        /// <returns></returns>
        private System.Data.DataTable GetImpuestosSAT(DateTime FechaInicial, DateTime FechaFinal, bool EnMonedaNacional)
        {
            try
            {
                int GetCurrencyMXN;
                // Same 1 or 0 currency flag as in GetImpuestosLocales: true gives 1, false gives
                // 0.
                int.TryParse(EnMonedaNacional ? "1" : "0", out GetCurrencyMXN);
                // lsttogrid uses the IMP column of this result for the column names, and IMP,
                // IMPORTE and ID for the amounts it writes into each row of the bound table.
                string Query = string.Format("EXEC usp_RPT_{0} {1}, '{2}', '{3}'",
                            "GET_IMPUESTOS_SAT",
                            GetCurrencyMXN,
                            FechaInicial.ToString("yyyy-MM-dd"),
                            FechaFinal.ToString("yyyy-MM-dd")
                            );
                return SqlHelper.ExecuteDatatable(Query, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
            }
            catch (Exception _e)
            {
                // As in GetImpuestosLocales, the exception is rethrown and its stack trace
                // restarts here.
                throw _e;
            }
        }

        /// <summary>
        /// sets actual date
        /// </summary>
        private void loadActualDate()
        {
            // The start date defaults to the first day of the current month and the end date to
            // today.
            AnioSpinEdit.DateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // MonthComboBoxEdit holds the end of the range and AnioSpinEdit the start; every
            // query, the validation in Search and the cache check in the show-cancelled toggle
            // read the range from these two controls.
            MonthComboBoxEdit.DateTime = DateTime.Now;
            // Both assignments run back to back, so the method always leaves bEnableEvents false;
            // callers must set it again.
            bEnableEvents = true;
            bEnableEvents = false;
        }
        private void reloadData()
        {
            // Load and Search both return at once while bEnableEvents is false, so it is raised
            // here to let them run, then lowered again.
            bEnableEvents = true;
            // Load builds a new splash, business object and check-mark selection, so any checked
            // rows are lost, and it appends the permission names to the origin label once more.
            xANC110010_Load(this, new EventArgs());
            // PerformClick returns as soon as the search reaches its first await, so the next line
            // runs while the search is still working; the search's own finally raises the flag
            // again when it ends.
            SearchSimpleButton.PerformClick();
            bEnableEvents = false;
        }
        private void verifyGridLayout(String origen, String tipoComprobante)
        {
            // Layout files live in the process's current directory and are written from embedded
            // resources only when missing, so an existing file on disk takes precedence over the
            // resource.
            String PathToxml = Environment.CurrentDirectory;
            // Payroll receipts of both voucher types read and write this one file.
            String MariaReciboXMLPath = System.IO.Path.Combine(PathToxml, "Recibo1.xml");
            String MariaFacturaXMLPath_11 = System.IO.Path.Combine(PathToxml, "Factura11.xml");

            String FacturaXMLPathEgreso = System.IO.Path.Combine(PathToxml, "Factura11.xml");

            // One XmlDocument serves whichever resource is needed, and it is only loaded when the
            // target file does not exist yet.
            XmlDocument dom = new XmlDocument();
            // Both branches for payroll receipts write the same Recibo resource to the same file,
            // so the voucher type makes no difference here.
            if (String.Equals(origen.Trim(), ("Recibos de Nómina".Trim())))
            {
                if (String.Equals(tipoComprobante,"INGRESO"))
                {
                    if (!File.Exists(MariaReciboXMLPath)){
                        dom.LoadXml(Properties.Resources.Recibo);
                        dom.Save(MariaReciboXMLPath);
                    }
                } else
                {
                    if (!File.Exists(MariaReciboXMLPath))
                    {
                        dom.LoadXml(Properties.Resources.Recibo);
                        dom.Save(MariaReciboXMLPath);
                    }
                }


                // The view's column layout is replaced by the one stored in the file, whether the
                // file was just written or already on disk.
                ImportGrid1View.RestoreLayoutFromXml(MariaReciboXMLPath);
            } else
            {
                // An INGRESO invoice loads the FacturaEgreso resource and any other type loads
                // FacturaIngreso, but both are saved to the same Factura11.xml path. Whichever
                // type runs first decides the file contents from then on.
                if (String.Equals(tipoComprobante, "INGRESO"))
                {
                    if (!File.Exists(MariaFacturaXMLPath_11))
                    {
                        dom.LoadXml(Properties.Resources.FacturaEgreso);
                        dom.Save(MariaFacturaXMLPath_11);
                    }
                    ImportGrid1View.RestoreLayoutFromXml(MariaFacturaXMLPath_11);
                }
                else
                {
                    if (!File.Exists(FacturaXMLPathEgreso))
                    {
                        dom.LoadXml(Properties.Resources.FacturaIngreso);
                        dom.Save(FacturaXMLPathEgreso);
                    }
                    ImportGrid1View.RestoreLayoutFromXml(FacturaXMLPathEgreso);
                }
            }
        }

        /// <summary>
        /// Unlike the two-argument overload, origen is not trimmed before comparing, so a value
        /// with trailing spaces matches no branch and the grid is left as it was.
        /// </summary>
        private void verifyGridLayout(String origen)
        {
            // Payroll receipts take their whole layout from the embedded resource. Customer and
            // supplier rows only toggle the counterparty columns: customers show the receiver and
            // suppliers show the issuer.
            if (String.Equals(origen , ("Recibos de Nómina".Trim())))
            {
                // The resource string is encoded as UTF-8 bytes so the layout is read from memory
                // and no file on disk is involved.
                Stream xmlStream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.Recibo));
                // Seek puts the position at the first byte before the grid reads the stream.
                xmlStream.Seek(0, SeekOrigin.Begin);

                ImportGrid1View.RestoreLayoutFromStream(xmlStream);

            }else if (String.Equals(origen, ("Clientes".Trim())))
            {
                RFCEmisorGridColumn.Visible = false;
                RazonSocialEmisorGridColumn.Visible = false;
                RFCReceptorGridColumn.Visible = true;
                RazonSocialReceptorGridColumn.Visible = true;
            }else if (String.Equals(origen, ("Proveedores".Trim())))
            {
                RFCEmisorGridColumn.Visible = true;
                RazonSocialEmisorGridColumn.Visible = true;
                RFCReceptorGridColumn.Visible = false;
                RazonSocialReceptorGridColumn.Visible = false;
            }
        }
        /// <summary>
        /// Each splash helper marshals onto the splash's own thread when needed, so it can be
        /// called from the background work in lsttogrid.
        /// </summary>
        private void ShowSplash() {
             if (this.Splash.InvokeRequired)
            {
                // Invoke waits until the UI thread has run the action, so the splash is already
                // visible when the calling worker continues.
                this.Splash.Invoke(new Action(() => {
                    this.Splash.Show();
                }));

            }
            else {
                this.Splash.Show();
            }
        }

        private void HideSplash()
        {
            // Same marshalling as ShowSplash; Hide keeps the splash object so later calls can show
            // it again.
            if (this.Splash.InvokeRequired)
            {
                this.Splash.Invoke(new Action(() => {
                    this.Splash.Hide();
                }));

            }
            else
            {
                this.Splash.Hide();
            }
        }

        private void LoadUserPermissions()
        {
            try
            {
                CLS_PermissionBAL Bal = new CLS_PermissionBAL();
                // Permission flags are read by position: 0 is customers, 1 is suppliers, 2 is
                // payroll receipts.
                CLS_PERMISOS user_permissions = Bal.GetUserPermissionsOverAuditaNet();

                if (user_permissions != null)
                {

                    // Load runs again on every reloadData and this text is not cleared first, so
                    // names are appended a second time; the search only tests membership, so the
                    // duplicates give the same filter.
                    if (user_permissions[0] == true)
                    {
                        // The label text becomes a comma-separated list of quoted origin names,
                        // for example 'Clientes','Recibos de Nómina'. The search later strips the
                        // quotes and splits on commas, so the spelling of each name must match
                        // CLS_gMaestraInfo.Origen exactly. With no permission, the list is empty
                        // and the search shows nothing.
                        OrigenlabelControl.Text = OrigenlabelControl.Text == string.Empty ? "'Clientes'" : OrigenlabelControl.Text + ",'Clientes'";
                    }
                    // Each flag is tested on its own, so any combination of the three origins can
                    // end up in the label, in the fixed order customers, suppliers, payroll.
                    if (user_permissions[1] == true)
                    {
                        OrigenlabelControl.Text = OrigenlabelControl.Text == string.Empty ? "'Proveedores'" : OrigenlabelControl.Text + ",'Proveedores'";
                    }
                    if (user_permissions[2] == true)
                    {
                        OrigenlabelControl.Text = OrigenlabelControl.Text == string.Empty ? "'Recibos de Nómina'" : OrigenlabelControl.Text + ",'Recibos de Nómina'";
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure only shows a message; names appended before the error stay in the
                // label and Load carries on.
                MessageBox.Show(string.Format("LoadUserPermissions: {0}", ex.Message));
            }

        }
        private void SetSplashCaption(string caption)
        {
            // Invoke is synchronous, so the caption is set before the calling thread moves on.
            if (this.Splash.InvokeRequired)
            {
                this.Splash.Invoke(new Action(() => {
                    Splash.SetCaption(caption);
                }));

            }
            else
            {
                Splash.SetCaption(caption);
            }
        }

        private void SetSplashDescription(string description)
        {
            // lsttogrid and the PDF task call this from pool threads for each progress step, so
            // the marshalled path is the usual one there.
            if (this.Splash.InvokeRequired)
            {
                this.Splash.Invoke(new Action(() => {
                    Splash.SetDescription(description);
                }));

            }
            else
            {
                Splash.SetDescription(description);
            }
        }

        /// <summary>
        /// Search calls this with false before fetching and with true in its finally, so every
        /// ribbon group and the date and currency editors stay locked for the whole fetch and
        /// build.
        /// </summary>
        private void EnableButtons(bool enabled) {
            foreach (RibbonPage page in RibbonControl.Pages)
            {
                foreach (RibbonPageGroup group in page.Groups)
                {
                    // Disabling whole groups covers every ribbon button without naming them one by
                    // one.
                    group.Enabled = enabled;
                }
            }
            
            SearchSimpleButton.Enabled = enabled;
            AnioSpinEdit.Enabled = enabled;
            MonthComboBoxEdit.Enabled = enabled;
            IsConvertMXNCheckEdit.Enabled = enabled;
        }

        #region Events


        private void ctrL_GeneralAgrupaciones1_FocuserRowChanged(object sender, EventArgs e)
        {
        }

        private void ImportGrid1View_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // CurrencyNegativePattern 14 writes negatives in parentheses with a space after the
            // symbol, so -1234.5 is shown as "($ 1,234.50)". Only Total, Subtotal and Iva use this
            // text; the other columns keep their designer format.
            var nFormatInfo = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
            // A clone is changed so the number format of the created culture is left as it was.
            nFormatInfo.CurrencyNegativePattern = 14;  
            // The text is built for every cell but used only for the three money columns; a null
            // value formats as an empty string.
            String result = String.Format(nFormatInfo, "{0:c2}", e.Value);
            if (e.Column.FieldName == "Total" || e.Column.FieldName == "Subtotal" || e.Column.FieldName == "Iva")
            {
                e.DisplayText = result;
            }
        }

        private void xANC110010_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While any guarded action runs, bEnableEvents is false and this handler does nothing.
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    SetProgramMessage("Guardando el layout del grid principal...");
                    CLS_xtraGridControl _gComprobantes = new CLS_xtraGridControl();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                    SetProgramMessage("");
                }
            }
        }
        private void xANC110010_Load(object sender, EventArgs e)
        {
            // Load is guarded by bEnableEvents, which reloadData sets before calling it again.
            // Each call builds a new splash, business object and check-mark selection.
            if (this.bEnableEvents)
            {
                // Lowered so guarded handlers fired while the form initialises return at once; the
                // finally raises it again.
                this.bEnableEvents = false;
                try
                {
                    // The splash is tied to this form; every splash helper in the class needs this
                    // instance.
                    Splash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.SplashScreen);
                    // This business object serves the row actions until a search replaces it.
                    m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    // Cancelled documents start hidden.
                    m_IsCancelledVisible = false;
                    IsSplashVisible = true;

                    SetProgramMessage("Cargando información");

                    // Check-mark selection is bound to ImportGrid1View. Every action that reads
                    // selected rows expects this to exist, so it is created before anything else
                    // can run.
                    this.TempGridCheckMarkSelection = new GridCheckBoxRowSelector(this.ImportGrid1View);

                    // The status bar shows the form's Name property.
                    FormNameBarStaticItem.Caption = this.Name;

                    // loadActualDate ends with bEnableEvents false, which is the state Load
                    // already holds here; the finally restores it.
                    loadActualDate();

                    CLS_xtraGridControl _gComprobantes = new CLS_xtraGridControl();

                    // Column widths are fitted to the designer columns before any data is bound.
                    ImportGrid1View.BestFitColumns();
                    // Permissions are read last, after the constructor emptied the label.
                    LoadUserPermissions();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // Raised even after an error, so the form stays usable.
                    this.bEnableEvents = true;

                    SetProgramMessage("");
                }
            }

        }

        private void xANC110010_Activated(object sender, EventArgs e)
        {
            // bStart is cleared on the first activation, so later activations skip the whole
            // block.
            if (this.bStart)
            {
                this.bStart = false;
                if (this.bEnableEvents)
                {
                    this.bEnableEvents = false;
                    try
                    {
                    }
                    finally
                    {
                        this.bStart = false;
                        this.bEnableEvents = true;
                    }
                }
            }
        }

        /// <summary>
        /// The search is async. bEnableEvents, the disabled ribbon and the splash keep a second
        /// search or another action from starting while this one is in progress.
        /// </summary>
        private async void SearchSimpleButton_Click(object sender, EventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                try
                {
                    // Locks the ribbon and date editors so the user cannot start another action
                    // while the fetch is awaited.
                    EnableButtons(false);
                    this.Cursor = Cursors.WaitCursor;
                    ShowSplash();
                    // DoEvents lets the splash paint before the validation and the query start on
                    // this thread.
                    Application.DoEvents();
                    // Validation rules: both dates are required, the start year must be 2011 or
                    // later, and the start date cannot be after the end date.
                    if (this.AnioSpinEdit.EditValue == null || this.MonthComboBoxEdit.EditValue == null)
                    {
                        // Validation errors are thrown so the catch shows them and the finally
                        // unlocks the form again.
                        throw new Exception("Debe establecer un rango de fecha");
                    }
                    else if (this.AnioSpinEdit.DateTime.Year < 2011)
                    {
                        // Only the start year is checked; for example a range starting 2010-12-01
                        // fails even if it ends in 2011.
                        throw new Exception("Debe establecer un año superior al 2010");
                    }
                    else if (this.AnioSpinEdit.DateTime > this.MonthComboBoxEdit.DateTime)
                    {
                        throw new Exception("Fecha inicial no puede ser mayor a la final");
                    }
                    // Old lists and the bound table are cleared before fetching, so a failed
                    // search leaves an empty grid rather than stale rows.
                    if (m_gMaestraList!= null) m_gMaestraList.Clear();
                    if (m_gMaestraListAux!= null) m_gMaestraListAux.Clear();
                    // The grid control's source is the dt built by the previous lsttogrid. The
                    // cast gives null before the first search, and ClearData skips null entries.
                    System.Data.DataTable mygrid = this.ImportGrid2Control1.DataSource as System.Data.DataTable;
                    ClearData(new System.Data.DataTable[] { mygrid });
                    // Unbound before refreshing, so the grid no longer points at the table just
                    // cleared.
                    this.ImportGrid2Control1.DataSource = null;
                    this.ImportGrid2Control1.RefreshDataSource();
                    // The searched range is remembered so the show-cancelled toggle can reuse the
                    // cached lists when the dates are unchanged.
                    LastDateInit = this.AnioSpinEdit.DateTime;
                    LastDateEnd = this.MonthComboBoxEdit.DateTime;
                    SetSplashDescription("Obtener información del rango seleccionado...");
                    // A fresh business object per search; the row actions reuse this instance
                    // afterwards.
                    this.m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    Task<List<CLS_gMaestraInfo>> taskGetFacturas = Task<List<CLS_gMaestraInfo>>.Factory.StartNew(() => {
                        // All three origins are always requested. The permission filter below
                        // narrows them.
                        return m_gMaestraBAL.GetEntityObjectsByFechas2(this.AnioSpinEdit.DateTime, this.MonthComboBoxEdit.DateTime, new CLS_gMaestraSATFieldNames(), "Clientes,Proveedores,Recibos de Nómina");
                    });
                    // The await resumes on the UI thread, so the lines after it can read the
                    // origin label and the controls directly.
                    await taskGetFacturas;
                    // Result does not block here because the task has already completed.
                    m_gMaestraList = taskGetFacturas.Result;
                    CLS_GeneralConfig_BAL cLS_GeneralConfig = new CLS_GeneralConfig_BAL();

                    CLS_GeneralConfig_Info Config = cLS_GeneralConfig.GetGeneralConfigInfo();
                    String MoedasImpuestosLocales = "";
                    // MostrarImpuestosSum is read only when the configuration exists and
                    // MostrarImpuestos is true; otherwise the string stays empty.
                    if (Config != null && Config.MostrarImpuestos == true) {
                        MoedasImpuestosLocales = Config.MostrarImpuestosSum.ToString();
                    }
                    // A null or empty result skips the filters and lsttogrid, so the grid stays
                    // unbound after the clear above.
                    if (m_gMaestraList != null && m_gMaestraList.Count > 0)
                    {
                        List<String> perms = new List<string>();
                        String PermisosList = OrigenlabelControl.Text;
                        // Example: the label 'Clientes','Proveedores' becomes the list Clientes,
                        // Proveedores; an empty label becomes a single empty string, which no
                        // origin equals.
                        perms = (PermisosList.Replace("'", "").Split(',')).ToList();
                        // Only origins the user may see are kept. An origin name missing from the
                        // label list drops all of its rows.
                        m_gMaestraList = m_gMaestraList.FindAll(x => perms.Contains(x.Origen));
                        // The auxiliary list keeps cancelled documents as well, so the
                        // show-cancelled toggle can rebuild the visible list without another
                        // query.
                        m_gMaestraListAux = new List<CLS_gMaestraInfo>(m_gMaestraList);
                        if (!m_IsCancelledVisible)
                        {
                            // Only documents whose Cancelado flag is true are dropped from the
                            // visible list.
                            m_gMaestraList = m_gMaestraList.FindAll(x => x.Cancelado == false);
                        }
                        // Awaited, so the finally below waits until the table is built and bound
                        // before unlocking the form.
                        await lsttogrid();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // Runs after success and failure alike; this also covers the error path, where
                    // lsttogrid does not hide the splash itself.
                    EnableButtons(true);
                    HideSplash();
                    this.bEnableEvents = true;
                    SetProgramMessage("");
                    this.Cursor = Cursors.Default;
                }
            }
        }



        /// <summary>
        /// Builds the grid table on a worker thread. Every grid and column change is marshalled
        /// back through Invoke. When loadTaxes is false, no per-tax columns are built and mygrid
        /// stays empty, so only the fixed columns are filled.
        /// </summary>
        private Task lsttogrid( Boolean loadTaxes = true )
        {
            // Task.Run puts the whole build on a pool thread; the caller either awaits it or lets
            // it run on.
            return Task.Run(() =>
            {
                // mygrid collects the tax rows of both procedures, merged, so amounts can later be
                // found by document ID.
                DataTable mygrid = new System.Data.DataTable();
                DataTable ImpuestosSAData = null;
                DataTable ImpuestosSAData_nomina = null;
                DataTable TableImpuestos = null;
                DataTable TableImpuestos_nomina = null;
                DataTable recibosSindicalizado = null;
                DataTable TableImpuestosLocales = null;
                try
                {
                    #region GetBalTable

                    // dt is the table that ends up bound to the grid; a new one is built on every
                    // call.
                    System.Data.DataTable dt = new System.Data.DataTable();

                    dt.Columns.Add("Origen", typeof(System.String));
                    dt.Columns.Add("ID", typeof(System.Double));
                    dt.Columns.Add("RFCReceptor", typeof(System.String));
                    dt.Columns.Add("RazonSocialReceptor", typeof(System.String));
                    dt.Columns.Add("RFCEmisor", typeof(System.String));
                    dt.Columns.Add("RazonSocialEmisor", typeof(System.String));
                    dt.Columns.Add("FechaFacturacion", typeof(System.String));
                    dt.Columns.Add("FechaTimbrado", typeof(System.String));
                    dt.Columns.Add("UUID", typeof(System.String));
                    dt.Columns.Add("Serie", typeof(System.String));
                    dt.Columns.Add("Folio", typeof(System.String));
                    dt.Columns.Add("TipoComprobante", typeof(System.String));
                    dt.Columns.Add("Iva", typeof(System.Double));
                    dt.Columns.Add("Subtotal", typeof(System.Double));
                    dt.Columns.Add("Descuento", typeof(System.Double));
                    dt.Columns.Add("ImporteBase", typeof(System.Double));
                    dt.Columns.Add("TotalImpuestosTrasladados", typeof(System.Double));
                    dt.Columns.Add("TotalImpuestosRetenidos", typeof(System.Double));
                    dt.Columns.Add("Total", typeof(System.Double));
                    dt.Columns.Add("Moneda", typeof(System.String));
                    dt.Columns.Add("TipoCambio", typeof(System.Double));
                    dt.Columns.Add("EstatusSAT", typeof(System.String));
                    dt.Columns.Add("FechaIniSAT", typeof(System.String));
                    dt.Columns.Add("FechaUltSAT", typeof(System.String));
                    dt.Columns.Add("MetodoDePago", typeof(System.String));
                    dt.Columns.Add("FormaDePago", typeof(System.String));
                    dt.Columns.Add("CondicionesDePago", typeof(System.String));
                    dt.Columns.Add("VersionCFDI", typeof(System.String));
                    dt.Columns.Add("IsValid", typeof(System.Boolean));
                    dt.Columns.Add("Cancelado", typeof(System.Boolean));
                    dt.Columns.Add("Sindicalizado", typeof(System.String));
                    dt.Columns.Add("TotalImpuestosTrasladadosLocales", typeof(System.Double));
                    dt.Columns.Add("TotalImpuestosRetenidosLocales", typeof(System.Double));

                    string Sindicalizado = string.Empty;
                    // get comprobante sindicalizado of recibo.
                    recibosSindicalizado = new CLS_ReciboSAT_BAL().GetSindicalizado(AnioSpinEdit.DateTime, MonthComboBoxEdit.DateTime);
                    // Totals per UUID are fetched once for the whole range and looked up per row,
                    // not queried per document.
                    TableImpuestos = m_gMaestraBAL.GetTotalImpuestos(AnioSpinEdit.DateTime, MonthComboBoxEdit.DateTime);
                    // Each visible document becomes one row, in list order. A null list throws
                    // here and the whole load ends in the catch with a message.
                    foreach (CLS_gMaestraInfo Recibo in m_gMaestraList)
                    {
                        DataRow Row = dt.NewRow();
                        // An exception while filling one row is swallowed and the partly filled
                        // row is still added, so a bad document shows with blank cells instead of
                        // stopping the load.
                        try
                        {

                            Row["Origen"] = Recibo.Origen;
                            Row["ID"] = Recibo.ID;
                            Row["RFCReceptor"] = Recibo.RFCReceptor;
                            Row["RazonSocialReceptor"] = Recibo.RazonSocialReceptor;
                            Row["RFCEmisor"] = Recibo.RFCEmisor;
                            Row["RazonSocialEmisor"] = Recibo.RazonSocialEmisor;
                            Row["FechaFacturacion"] = Recibo.FechaFacturacion;
                            Row["FechaTimbrado"] = Recibo.FechaTimbrado;
                            // The document's uuid is both the grid's UUID cell and the key into
                            // the totals table.
                            Row["UUID"] = Recibo.uuid;
                            Row["Serie"] = Recibo.Serie;
                            Row["Folio"] = Recibo.Folio;
                            Row["TipoComprobante"] = Recibo.TipoComprobante;
                            Row["Moneda"] = Recibo.Moneda;
                            // A zero exchange rate becomes 1 so later multiplications keep the
                            // original amount. This changes the shared object in m_gMaestraList,
                            // not only the row.
                            if (Recibo.TipoDeCambio == 0) Recibo.TipoDeCambio = 1;
                            // The rate stored in the row is the value after the zero-to-one rule
                            // above.
                            Row["TipoCambio"] = Recibo.TipoDeCambio;

                            decimal ImportImpuestoTrasladado = 0;
                            decimal ImportImpuestoRetenido = 0;
                            decimal ImportImpuestoTrasladadoLocal = 0;
                            decimal ImportImpuestoRetenidoLocal = 0;
                            // A UUID with no totals row leaves all four tax totals at zero.
                            DataRow[] Rows = TableImpuestos.Select("[UUID] = '" + Recibo.uuid + "'");
                            // Only the first matching totals row is used.
                            if (Rows != null && Rows.Length > 0)
                            {
                                // Convert.ToDecimal throws on a DBNull total; the row catch
                                // swallows it, leaving that row's later cells blank.
                                ImportImpuestoTrasladado = Convert.ToDecimal(Rows[0]["TotalTraslados"]);
                                ImportImpuestoRetenido = Convert.ToDecimal(Rows[0]["TotalRetenciones"]);
                                ImportImpuestoTrasladadoLocal = Convert.ToDecimal(Rows[0]["TotalTrasladosLocales"]);
                                ImportImpuestoRetenidoLocal = Convert.ToDecimal(Rows[0]["TotalRetencionesLocales"]);
                            }

                            Row["TotalImpuestosTrasladados"] = ImportImpuestoTrasladado;
                            // Conversion applies only when the rate is above 1, the currency is
                            // not MXN, and national-currency display is on. For example, 100 USD
                            // of taxes at 17.5 becomes 1750. A rate of exactly 1 is left
                            // untouched.
                            if (Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN)
                            {
                                // The decimal is written as text and parsed back as double, both
                                // under the current culture, then multiplied by the rate.
                                Row["TotalImpuestosTrasladados"] = double.Parse(Row["TotalImpuestosTrasladados"].ToString()) * Recibo.TipoDeCambio;
                            }

                            Row["TotalImpuestosRetenidos"] = ImportImpuestoRetenido;
                            // Moneda.ToUpper is only reached when the rate is above 1; a null
                            // Moneda then throws, and the rest of that row stays blank.
                            if (Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN)
                            {
                                Row["TotalImpuestosRetenidos"] = double.Parse(Row["TotalImpuestosRetenidos"].ToString()) * Recibo.TipoDeCambio;
                            }

                            Row["TotalImpuestosTrasladadosLocales"] = ImportImpuestoTrasladadoLocal;
                            if (Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN)
                            {
                                Row["TotalImpuestosTrasladadosLocales"] = double.Parse(Row["TotalImpuestosTrasladadosLocales"].ToString()) * Recibo.TipoDeCambio;
                            }

                            Row["TotalImpuestosRetenidosLocales"] = ImportImpuestoRetenidoLocal;
                            if (Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN)
                            {
                                Row["TotalImpuestosRetenidosLocales"] = double.Parse(Row["TotalImpuestosRetenidosLocales"].ToString()) * Recibo.TipoDeCambio;
                            }

                            // Same conversion rule for the four amounts taken from the document
                            // itself. Example: Total 200 USD at rate 18 with national display on
                            // becomes 3600; with display off it stays 200.
                            Row["Iva"] = Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN ? Recibo.Iva * Recibo.TipoDeCambio : Recibo.Iva;
                            Row["Subtotal"] = Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN ? Recibo.Subtotal * Recibo.TipoDeCambio : Recibo.Subtotal;
                            Row["Descuento"] = Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN ? Recibo.Descuento * Recibo.TipoDeCambio : Recibo.Descuento;
                            Row["Total"] = Recibo.TipoDeCambio > 1 && Recibo.Moneda.ToUpper() != "MXN" && IsShowingInMXN ? Recibo.Total * Recibo.TipoDeCambio : Recibo.Total;

                            // Base amount is taken after any conversion, so both terms use the
                            // same currency. Example: subtotal 1750 minus discount 175 gives 1575.
                            Row["ImporteBase"] = double.Parse(Row["Subtotal"].ToString()) - double.Parse(Row["Descuento"].ToString());

                            // A blank SAT status is filled from the local cancelled flag. A
                            // non-blank status is shown as stored, even if it disagrees with that
                            // flag.
                            Row["EstatusSAT"] = string.IsNullOrWhiteSpace(Recibo.EstatusSAT) ? Recibo.Cancelado ? "CANCELADO" : "VIGENTE" : Recibo.EstatusSAT;
                            Row["FechaIniSAT"] = Recibo.FechaIniSAT;
                            Row["FechaUltSAT"] = Recibo.FechaUltSAT;
                            Row["MetodoDePago"] = Recibo.MetodoDePago;
                            Row["FormaDePago"] = Recibo.FormaDePago;
                            Row["VersionCFDI"] = Recibo.VersionCFDI;
                            Row["IsValid"] = Recibo.IsValid;
                            Row["Cancelado"] = Recibo.Cancelado;

                            // stabled sindicalizado column
                            Sindicalizado = "NO";
                            // Rows without a payroll key keep NO, so invoices always show NO.
                            if (!string.IsNullOrWhiteSpace(Recibo.ClaveNomina))
                            {
                                // Only the first row with the same key is used, and its
                                // SINDICALIZADOSAT value is taken as text.
                                DataRow[] sindicalizadoRows = recibosSindicalizado.Select("[CLAVENOMINASAT] = '" + Recibo.ClaveNomina + "'");
                                if (sindicalizadoRows != null && sindicalizadoRows.Length > 0)
                                {
                                    Sindicalizado = sindicalizadoRows[0]["SINDICALIZADOSAT"].ToString();
                                }
                                // A matching but blank value also falls back to NO.
                                if (string.IsNullOrWhiteSpace(Sindicalizado)) Sindicalizado = "NO";
                            }
                            // Upper-cased so values such as si and SI show alike.
                            Row["Sindicalizado"] = Sindicalizado.ToUpper();
                        }
                        catch (Exception) { }

                        // Added even when the fill threw, so the table keeps one row per visible
                        // document.
                        dt.Rows.Add(Row);
                    }
                    #endregion
                    // With loadTaxes false, dt gets no dynamic columns and the grid keeps whatever
                    // dynamic columns it already had.
                    if (loadTaxes)
                    {
                        // Shown again because a caller may already have hidden the splash while
                        // this task was still running.
                        ShowSplash();
                        SetSplashDescription("Consultando impuestos..");
                        TableImpuestos_nomina = new DataTable();
                        // Tax tables are always queried with the current currency choice, so
                        // amounts in the per-tax columns follow the same conversion toggle as the
                        // fixed columns.
                        TableImpuestosLocales = new DataTable();
                        CLS_gMaestraBAL _gMaestraBAL = new CLS_gMaestraBAL();
                        // The SAT tax rows for the same date range as the document list.
                        ImpuestosSAData_nomina = GetImpuestosSAT(this.AnioSpinEdit.DateTime, this.MonthComboBoxEdit.DateTime, IsShowingInMXN);
                        // mygrid and the two name lists start empty for this run.
                        mygrid.Columns.Clear();
                        mygrid.Rows.Clear();
                        columnasNuevas.Clear();
                        columnasLocales.Clear();
                        if (ImpuestosSAData_nomina != null && ImpuestosSAData_nomina.Rows.Count > 0)
                        {
                            // Distinct IMP values become one column each. The full rows are merged
                            // into mygrid so amounts can be matched by ID afterwards.
                            using (System.Data.DataTable ImpuestosColumnas = ImpuestosSAData_nomina.DefaultView.ToTable(true, new string[] { "IMP" }))
                            {
                                if (ImpuestosColumnas != null)
                                    TableImpuestos_nomina.Merge(ImpuestosColumnas);

                                // Merging into an empty table copies both the schema and the rows.
                                mygrid.Merge(ImpuestosSAData_nomina);
                            }
                        }

                        SetSplashDescription("Consultando impuestos locales...");
                        // The local tax rows, queried with the same range and currency flag.
                        ImpuestosSAData = GetImpuestosLocales(this.AnioSpinEdit.DateTime, this.MonthComboBoxEdit.DateTime, IsShowingInMXN);
                        if (ImpuestosSAData != null && ImpuestosSAData.Rows.Count > 0)
                        {
                            using (System.Data.DataTable ImpuestosColumnas = ImpuestosSAData.DefaultView.ToTable(true, new string[] { "ALIAS" }))
                            {
                                if (ImpuestosColumnas != null)
                                    TableImpuestosLocales.Merge(ImpuestosColumnas);

                                // Local rows join the SAT rows in mygrid; columns missing on one
                                // side are added by the merge.
                                mygrid.Merge(ImpuestosSAData);
                            }
                        }
                        SetSplashDescription("Generando columnas de impuestos...");
                        // Generar columnas dinámicas
                        if (TableImpuestos_nomina != null && TableImpuestos_nomina.Rows.Count > 0)
                        {
                            // One double column is added to dt per distinct tax name, in the order
                            // the distinct table returns them.
                            foreach (DataRow impuestos_row in TableImpuestos_nomina.Rows)
                            {
                                string nombreImpuesto = impuestos_row["IMP"].ToString();
                                // DataTable column names must be unique. A tax name that repeats a
                                // fixed column, or a name present in both the SAT and the local
                                // list, throws and ends the whole load in the catch below.
                                dt.Columns.Add(nombreImpuesto, typeof(System.Double));

                                int index = 0;
                                // An existing grid column with the same field name is looked up
                                // from the end, so the dynamic column is replaced rather than
                                // duplicated on reload. An index of 0 means not found, which also
                                // means column 0 is never removed.
                                foreach (GridColumn grid in ImportGrid1View.Columns.Reverse())
                                {
                                    // Field names are compared exactly, including case.
                                    if (nombreImpuesto == grid.FieldName)
                                    {
                                        // AbsoluteIndex is the column's place in the Columns
                                        // collection, which RemoveAt uses below.
                                        index = grid.AbsoluteIndex;
                                        break;
                                    }
                                }

                                // Grid columns can only be touched on the UI thread.
                                ImportGrid1View.GridControl.Invoke(new Action(() => {
                                    if (index != 0)
                                    {
                                        ImportGrid1View.Columns.RemoveAt(index);
                                    }
                                    // AddField creates a grid column bound to the dt column of the
                                    // same name, so the amounts written later appear in it.
                                    var columnError = ImportGrid1View.Columns.AddField(nombreImpuesto);
                                    columnError.Name = nombreImpuesto;

                                    columnError.Caption = nombreImpuesto;
                                    columnError.Visible = true;
                                    columnError.FieldName = nombreImpuesto;
                                    columnError.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                                    columnError.DisplayFormat.FormatType = FormatType.Numeric;
                                    // c2 shows the amount as currency with two decimals, following
                                    // the current culture.
                                    columnError.DisplayFormat.FormatString = "c2";
                                    columnError.SummaryItem.FieldName = columnError.FieldName;
                                    columnError.SummaryItem.DisplayFormat = "{0:C}";
                                    // Sum puts the column total in the footer, formatted with the
                                    // culture's currency format.
                                    columnError.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                    // Recorded on the UI thread inside Invoke, after the worker
                                    // cleared the list.
                                    columnasNuevas.Add(columnError.FieldName);
                                }));

                            }
                        }
                        SetSplashDescription("Generando columnas de impuestos locales...");
                        // Generar Columnas dinámicas Locales
                        if (TableImpuestosLocales != null && TableImpuestosLocales.Rows.Count > 0)
                        {
                            foreach (DataRow impuestos_row in TableImpuestosLocales.Rows)
                            {
                                // Local names are trimmed, unlike SAT names, so a name with
                                // surrounding spaces yields the trimmed column name.
                                string nombreImpuesto = impuestos_row["ALIAS"].ToString().Trim();
                                dt.Columns.Add(nombreImpuesto, typeof(System.Double));

                                int index = 0;
                                foreach (GridColumn grid in ImportGrid1View.Columns.Reverse())
                                {
                                    if (nombreImpuesto == grid.FieldName)
                                    {
                                        index = grid.AbsoluteIndex;
                                        break;
                                    }
                                }

                                ImportGrid1View.GridControl.Invoke(new Action(() => {
                                    if (index != 0)
                                    {
                                        ImportGrid1View.Columns.RemoveAt(index);
                                    }
                                    var columnError = ImportGrid1View.Columns.AddField(nombreImpuesto);
                                    columnError.Name = nombreImpuesto;

                                    columnError.Caption = nombreImpuesto;
                                    columnError.Visible = true;
                                    columnError.FieldName = nombreImpuesto;
                                    columnError.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                                    columnError.DisplayFormat.FormatType = FormatType.Numeric;
                                    columnError.DisplayFormat.FormatString = "c2";
                                    columnError.SummaryItem.FieldName = nombreImpuesto;
                                    columnError.SummaryItem.DisplayFormat = "{0:C}";
                                    columnError.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                    columnasLocales.Add(columnError.FieldName);
                                }));
                            }
                        }
                        SetSplashDescription("Organizando columnas...");
                        // organizar columnas
                        ImportGrid1View.GridControl.Invoke(new Action(() => {
                            // Reordering runs only when the view has at least 40 columns. The
                            // designer declares 41, so this holds unless a restored layout removes
                            // columns.
                            if ((ImportGrid1View.Columns.Count - 1) >= 39)
                            {
                                // Two counters per kind: one for transferred and one for withheld
                                // taxes, kept apart for federal and local columns.
                                int ivaTrasladoPos_1 = 0;
                                int ivaTrasladoPos_2 = 0;
                                int etiRTrasladoPos_1 = 0;
                                int etiRTrasladoPos_2 = 0;
                                int indexJump = 0;
                                // Transferred IVA and IEPS columns are placed right after
                                // ImporteBase, withheld IVA and ISR after
                                // TotalImpuestosTrasladados, and local taxes after their
                                // respective local totals. Each group counts its own offset, so
                                // columns keep their discovery order within the group.
                                indexJump = ImportGrid1View.Columns["ImporteBase"].VisibleIndex;
                                // Columns are visited in collection order, not visible order.
                                // Example: with ImporteBase at visible index 15, the first +IVA
                                // column found goes to 16 and a following +IEPS column to 17.
                                foreach (GridColumn col in ImportGrid1View.Columns)
                                {
                                    //Impuestos Trasladados
                                    if (col.FieldName.Contains("+IVA") || col.FieldName.Contains("+IEPS"))
                                    {
                                        // A name containing both +IVA and +IEPS passes both tests,
                                        // moves twice and takes two counter steps.
                                        if (col.FieldName.Contains("+IVA"))
                                        {
                                            ivaTrasladoPos_1 += 1;
                                            ImportGrid1View.Columns[col.FieldName].VisibleIndex = indexJump + ivaTrasladoPos_1;
                                        }
                                        if (col.FieldName.Contains("+IEPS"))
                                        {
                                            ivaTrasladoPos_1 += 1;
                                            ImportGrid1View.Columns[col.FieldName].VisibleIndex = indexJump + ivaTrasladoPos_1;
                                        }
                                    }
                                    // Impuestos Retenidos
                                    else if (col.FieldName.Contains("-IVA") || col.FieldName.Contains("-ISR"))
                                    {
                                        // The anchor is reread each time because moving earlier
                                        // columns can shift visible indexes.
                                        indexJump = ImportGrid1View.Columns["TotalImpuestosTrasladados"].VisibleIndex;
                                        // -IVA and -ISR columns share one counter, so they follow
                                        // TotalImpuestosTrasladados in discovery order.
                                        if (col.FieldName.Contains("-IVA"))
                                        {
                                            ivaTrasladoPos_2 += 1;
                                            ImportGrid1View.Columns[col.FieldName].VisibleIndex = indexJump + ivaTrasladoPos_2;
                                        }
                                        if (col.FieldName.Contains("-ISR"))
                                        {
                                            ivaTrasladoPos_2 += 1;
                                            ImportGrid1View.Columns[col.FieldName].VisibleIndex = indexJump + ivaTrasladoPos_2;
                                        }
                                    }
                                    // impuestos locales
                                    else if (col.FieldName.StartsWith("+") && col.FieldName.EndsWith("Local"))
                                    {
                                        // Because the +IVA and +IEPS tests come first, a local
                                        // name containing +IVA is placed with the federal
                                        // transfers instead of here.
                                        indexJump = ImportGrid1View.Columns["TotalImpuestosTrasladadosLocales"].VisibleIndex;
                                        etiRTrasladoPos_1 += 1;
                                        ImportGrid1View.Columns[col.FieldName].VisibleIndex = indexJump + etiRTrasladoPos_1;
                                    }
                                    else if (col.FieldName.StartsWith("-") && col.FieldName.EndsWith("Local"))
                                    {
                                        // Withheld local columns follow
                                        // TotalImpuestosRetenidosLocales with their own counter.
                                        indexJump = ImportGrid1View.Columns["TotalImpuestosRetenidosLocales"].VisibleIndex;
                                        etiRTrasladoPos_2 += 1;
                                        ImportGrid1View.Columns[col.FieldName].VisibleIndex = indexJump + etiRTrasladoPos_2;
                                    }
                                }
                            }
                        }));
                    }
                    // Añadir valores a columnas
                    if (mygrid != null && mygrid.Rows.Count > 0)
                    {
                        // Every row of dt is matched against the merged tax rows through its ID.
                        foreach (DataRow rows in dt.Rows)
                        {
                            // rows[1] is the ID column added second in the table definition, so
                            // reordering those Add calls would break this match.
                            System.Data.DataRow[] impuestos_rows = mygrid.Select(string.Format("ID={0}", (rows[1].ToString())));
                            if (impuestos_rows != null && impuestos_rows.Length > 0)
                            {
                                foreach (System.Data.DataRow impuestos in impuestos_rows)
                                {
                                    // A tax row whose IMP is null gives an empty name, which no
                                    // column has, so that row is skipped.
                                    string nombreImpuesto = impuestos["IMP"].ToString();
                                    // An amount is written only if a column with that tax name was
                                    // created. Rows for other names are skipped.
                                    if (rows.Table.Columns.Contains(nombreImpuesto))
                                    {
                                        // When several tax rows share an ID and tax name, each
                                        // overwrites the one before, so the last one wins.
                                        rows[nombreImpuesto] = Convert.ToDouble(impuestos["IMPORTE"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    SetSplashDescription("Mostrando resultados...");
                    // An empty result unbinds the grid instead of binding an empty table.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Binding must run on the UI thread; the grid then shows dt's fixed and
                        // dynamic columns.
                        ImportGrid2Control1.Invoke(new Action(() =>
                        {
                            this.ImportGrid2Control1.DataSource = dt;
                        }));
                    }
                    else
                    {
                        ImportGrid2Control1.Invoke(new Action(() =>
                        {
                            this.ImportGrid2Control1.DataSource = null;
                        }));
                    }
                    // Reached only when nothing above threw.
                    HideSplash();
                }
                catch (Exception ex)
                {
                    // The build runs on a pool thread, so the message is normally sent over to the
                    // UI thread.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() => {
                            MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }));
                    }else
                    {
                        MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                finally
                {
                    // Temporary tables are disposed whether or not the load succeeded. dt is not
                    // in the list because it stays bound to the grid.
                    ClearData(new DataTable[] { mygrid, TableImpuestos_nomina, TableImpuestosLocales, ImpuestosSAData_nomina, ImpuestosSAData, recibosSindicalizado, TableImpuestos });
                }
            });
        }

        /// <summary>
        /// Each table has its rows and columns cleared and is then disposed, followed by a forced
        /// collection. Null entries are skipped.
        /// </summary>
        private void ClearData(System.Data.DataTable[] tables) {
            if (tables != null && tables.Length > 0)
            {
                foreach (System.Data.DataTable table in tables)
                {
                    if (table != null)
                    {
                        // Rows are cleared before the columns are disposed and removed.
                        table.Rows.Clear();
                        foreach (System.Data.DataColumn col in table.Columns)
                        {
                            col.Dispose();
                        }
                        table.Columns.Clear();
                        table.Dispose();
                    }
                }
            }
            // A full collection is forced on every call, even when the array was null or empty.
            GC.Collect();
        }

        /// <summary>
        /// Validates every document in the current list. Documents already marked CANCELADO are not
        /// sent to SAT again and count as cancelled. Any answer other than VIGENTE or CANCELADO
        /// counts as not found. Each status and today's date are saved to the database one by one,
        /// so an error partway keeps the earlier updates. An empty list only shows a message; a
        /// null list throws.
        /// </summary>
        public void ValidatedInSAT()
        {
            CLS_gMaestraSAT_DAL cpb = new CLS_gMaestraSAT_DAL();
            CLS_ComprobanteBAL bal = new CLS_ComprobanteBAL();

            int ContVigentes = 0;
            int ContCancelados = 0;
            int ContNoEncontrados = 0;
            try
            {
                if (this.m_gMaestraList.Count == 0)
                {
                    MessageBox.Show("No se encontraron facturas para validar.");
                    return;
                }
                else if (m_gMaestraList.Count > 0)
                {

                    // Only the visible list is walked, so documents hidden by the cancelled filter
                    // are not validated.
                    for (int i = 0; i <= this.m_gMaestraList.Count - 1; i++)
                    {
                        // This runs on the UI thread; ShowSplash and DoEvents on each pass keep
                        // the progress text painted between SAT calls.
                        ShowSplash();
                        SetSplashDescription(string.Format("Validando: {0} de {1}", (i+1).ToString(), m_gMaestraList.Count.ToString()));
                        Application.DoEvents();
                        String ValidateResult = this.m_gMaestraList[i].EstatusSAT;
                        // A stored CANCELADO status is kept without calling SAT; any other status,
                        // blank included, is checked with issuer, receiver, total and uuid.
                        if (this.m_gMaestraList[i].EstatusSAT != "CANCELADO")
                            ValidateResult = bal.EstatusAnteSAT(this.m_gMaestraList[i].RFCEmisor, this.m_gMaestraList[i].RFCReceptor, Convert.ToDouble(this.m_gMaestraList[i].Total), this.m_gMaestraList[i].uuid);

                        if (ValidateResult == "VIGENTE")
                        {
                            ContVigentes++;
                        }
                        else if (ValidateResult == "CANCELADO")
                        {
                            ContCancelados++;
                        }
                        else
                        {
                            ContNoEncontrados++;
                        }
                        // The answer is written back even when it is neither VIGENTE nor
                        // CANCELADO.
                        this.m_gMaestraList[i].EstatusSAT = ValidateResult;
                        // The date is stored as short-date text in the current culture.
                        this.m_gMaestraList[i].FechaUltSAT = System.DateTime.Now.ToShortDateString();
                        cpb.UpdateStatus(this.m_gMaestraList[i]);

                    }
                    HideSplash();
                    // The cancelled count is used for both the SAT line and the system line of the
                    // message.
                    MessageBox.Show("El proceso de valicación ha finalizado, se encontraron: " + Environment.NewLine +
                        ContVigentes.ToString() + " comprobantes vigentes en SAT." + Environment.NewLine + ContCancelados.ToString() + " comprobantes cancelados en SAT." + Environment.NewLine + ContNoEncontrados.ToString() + " comprobantes NO encontrados en el SAT." + Environment.NewLine +
                        "Los comprobantes han sido actualizados en base a la información del SAT, de la siguiente manera: " + Environment.NewLine + ContCancelados.ToString() + " comprobantes cancelados en SAT." + Environment.NewLine + ContCancelados.ToString() + " comprobantes cancelados en el Sistema." + Environment.NewLine, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception; the original is not attached
                // as its inner exception.
                throw new Exception(string.Format("ValidatedInSAT: {0}", ex.Message));
            }
        }
        private void VerXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // A fresh business object is made here, replacing the one from the search for
                    // later actions too.
                    this.m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    // Exactly one row must be checked, and select-all is rejected even when it
                    // covers a single row.
                    if (this.TempGridCheckMarkSelection != null && this.TempGridCheckMarkSelection.SelectedCount == 1 && this.TempGridCheckMarkSelection.IsSelectedAll == false)
                    {
                        // The viewer dialog is disposed when ShowDialog returns and the using
                        // block ends.
                        using (xANV100010 _xACN070016 = new xANV100010())
                        {
                            // The record is reloaded by the checked row's ID instead of taken from
                            // the list; a null result makes the next line throw into the catch.
                            CLS_gMaestraInfo gMaestraInfo = this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(0))).Row["ID"]));
                            gMaestraInfo.XML = this.m_gMaestraBAL.GetXML(gMaestraInfo.ID);
                            // A null, empty or whitespace-only XML is reported as missing instead
                            // of opening an empty viewer.
                            if (gMaestraInfo.XML == null || string.IsNullOrEmpty(gMaestraInfo.XML) || string.Compare(gMaestraInfo.XML.Trim(), string.Empty, true) == 0)
                            {
                                throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                            }
                            else
                            {
                                _xACN070016.gMaestraInfo = gMaestraInfo;
                                _xACN070016.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }

        }



        private void ctrL_GeneralAgrupacion1_FocuserRowChanged(object sender, EventArgs e)
        {
            try
            {
                // Unbinds the grid whenever the focused row of that control changes.
                ImportGrid2Control1.DataSource = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ImportGrid1View_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
        }

        private void ImportGrid1View_CustomUnboundColumnDataLocales(object sender, CustomColumnDataEventArgs e)
        {
        }

        /// <summary>
        /// Returns the value unchanged once the document is already converted. Rates of 0, 1, 10,
        /// 100 or 1000, and MXN or PESOS currencies, are forced to 1 on the object itself.
        /// </summary>
        private double ToCurrency(double _value, CLS_gMaestraInfo _gInfo)
        {
            // SeConvirtioMXN marks a value already converted; neither the rate nor the sign is
            // changed then.
            if (_gInfo.SeConvirtioMXN) return _value;
            // The rate is written back to the object before use. Example: rate 10 becomes 1, rate
            // 18.5 stays, and Moneda ' pesos ' becomes PESOS after Trim and ToUpper and forces 1.
            _gInfo.TipoDeCambio = _gInfo.TipoDeCambio == 0 || _gInfo.TipoDeCambio == 1 ||  _gInfo.TipoDeCambio == 10 || 
                                  _gInfo.TipoDeCambio == 100 ||  _gInfo.TipoDeCambio == 1000 || 
                                (_gInfo.Moneda != null && MonedasList.Contains(_gInfo.Moneda.Trim().ToUpper()))
                                ? 1 : _gInfo.TipoDeCambio;
            // Sign rules: customer income and supplier expense keep their sign. Payroll expense is
            // always negated. Every other case ends negative. For example, 50 at rate 20 for a
            // customer expense gives -1000, and -50 stays -1000.
            if ((String.Equals(_gInfo.Origen.Trim(), ("Clientes".Trim())) && String.Equals(_gInfo.TipoComprobante,"ingreso")) || (String.Equals(_gInfo.Origen.Trim(), ("Proveedores".Trim())) && String.Equals(_gInfo.TipoComprobante, "egreso")))
            {
                // Origin and type are compared case-sensitively here, so only lowercase ingreso or
                // egreso match; INGRESO goes to the last branch.
                _value = _value * _gInfo.TipoDeCambio;
            } else if (String.Equals(_gInfo.Origen.Trim(), ("Recibos de Nómina".Trim()),StringComparison.OrdinalIgnoreCase) && String.Equals(_gInfo.TipoComprobante, "egreso", StringComparison.OrdinalIgnoreCase)){
                 // Payroll compares case-insensitively. Example: 200 at rate 1 gives -200, and
                 // -200 gives 200.
                 _value = ((_value * _gInfo.TipoDeCambio) * (-1));
            }else
            {
                // Example: 50 at rate 1 gives -50, and -50 stays -50.
                _value = _value < 0 ? _value * _gInfo.TipoDeCambio : (_value * _gInfo.TipoDeCambio) * (-1);
            }
          
            return _value;
        }
        private void VerPrintFormatBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                Cursor = Cursors.WaitCursor;
                // Clears any earlier status text so only this action's message shows.
                SetProgramMessage("");
                try
                {

                    // The format view needs exactly one checked row; zero or several only set a
                    // status message.
                    if (this.TempGridCheckMarkSelection == null || this.TempGridCheckMarkSelection.SelectedCount == 0)
                    {
                        SetProgramMessage("Sin UUID para visualizar...");
                        return;
                    }
                    else if (this.TempGridCheckMarkSelection.SelectedCount >= 2)
                    {
                        SetProgramMessage("Demasiados UUID's para visualizar...");
                        return;
                    }
                    // Select-all with a single checked row passes these checks, unlike the XML
                    // viewer. The record is reloaded by ID with the business object from Load or
                    // the last search.
                    CLS_gMaestraInfo gMaestraInfo = this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(0))).Row["ID"]));
                    if (gMaestraInfo == null)
                    {
                        SetProgramMessage("Comprobante no encontrado...");
                        return;
                    }
                    // The second lookup supplies the SelloCFD value for the QR code.
                    CLS_gComprobanteInfo gComprobanteInfo = new CLS_gComproanteSAT_BAL().GetEntityObject(gMaestraInfo.ID);
                    if (gComprobanteInfo == null)
                    {
                        SetProgramMessage("Comprobante no encontrado...");
                        return;
                    }
                    CLS_ReportBAL _bal = new CLS_ReportBAL();

                    CLS_ReportInfo ReportInfo = null;
                    // Payroll receipts use the recibos report and everything else uses the
                    // comprobantes report.
                    if (String.Equals(gMaestraInfo.Origen.Trim(), ("Recibos de Nómina".Trim())))
                    {
                        ReportInfo = _bal.GetReport("GetRecibosSAT");
                    }
                    else
                    {
                        ReportInfo = _bal.GetReport("GetComprobantesSAT");
                    }
                    // A missing report definition only sets a status message.
                    if (ReportInfo == null)
                    {
                        SetProgramMessage("No se ha encontrado el reporte...");
                        return;
                    }

                    // The report receives the document IDs as text in an ArrayList.
                    System.Collections.ArrayList GMaestraSATIds = new System.Collections.ArrayList();

                    GMaestraSATIds.Add(gMaestraInfo.ID.ToString());

                    // The same book ID is passed to the insert and the delete, so both address the
                    // same QR row.
                    int cfdiBookID = 99;
                    CLS_QRCodeBAL _qrCode = new CLS_QRCodeBAL();

                    // The QR row is inserted before the report runs and deleted right after, so
                    // the report can read it while it prints.
                    _qrCode.BuildAndInsertQRCode(cfdiBookID, gMaestraInfo.ID, gMaestraInfo.Total, gMaestraInfo.TipoDeCambio,
                         gMaestraInfo.VersionCFDI, gComprobanteInfo.SelloCFD, gMaestraInfo.RFCEmisor, gMaestraInfo.RFCReceptor,
                         gMaestraInfo.uuid, 2);


                    // The report runs with its stored ID, the ID list and 0 on the system
                    // connection.
                    new CLS_Report { connectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString }.PerformReport(ReportInfo.Id, GMaestraSATIds, 0);

                    // The delete key is the first and only ID in the list, the same document just
                    // printed.
                    _qrCode.DeleteQRCode(cfdiBookID, GMaestraSATIds.ToArray().First().ToString());

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        private void DownloadXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                Cursor = Cursors.WaitCursor;
                try
                {
                    String errorMsg = "";
                    CLS_gMaestraSAT_BAL m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    if (this.TempGridCheckMarkSelection != null)
                    {
                        // With nothing checked, no dialog opens and no message is shown.
                        if (this.TempGridCheckMarkSelection.SelectedCount > 0)
                        {
                            // A cancelled folder dialog leaves SelectedPath empty, and nothing is
                            // written.
                            FolderBrowserDialog fol = new FolderBrowserDialog();
                            fol.ShowDialog();
                            if (!string.IsNullOrEmpty(fol.SelectedPath))
                            {
                                for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                                {

                                    // A record that cannot be loaded is skipped without a message.
                                    CLS_gMaestraInfo gMaestraInfo = this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"]));
                                    if (gMaestraInfo != null)
                                    {
                                        try
                                        {
                                            gMaestraInfo.XML = this.m_gMaestraBAL.GetXML(gMaestraInfo.ID);
                                            XmlDocument document = new XmlDocument();
                                            // A null XML throws here; the inner catch records the
                                            // message with the uuid and the loop goes on.
                                            string newContent = gMaestraInfo.XML.Trim();
                                            // Whitespace between tags is removed before saving.
                                            // Files are named by UUID, so the same document
                                            // downloaded twice overwrites its earlier file.
                                            newContent = Regex.Replace(newContent, @">\s+<", "><");
                                            // StreamWriter with a path creates or overwrites the
                                            // file and writes UTF-8 without a byte-order mark.
                                            StreamWriter writter = new StreamWriter(Path.Combine(fol.SelectedPath, string.Format("{0}.xml", gMaestraInfo.uuid)));
                                            writter.Write(newContent);
                                            writter.Close();
                                            // A log entry named serie-folio is pushed after each
                                            // successful save.
                                            CLS_Bitacora_BAL.pushBitacoraSAT("Descargas de XML", string.Format("{0}-{1}.xml", gMaestraInfo.Serie, gMaestraInfo.Folio), "", 0, "Descarga OK", gMaestraInfo.Origen, "");
                                        }
                                        catch(Exception ex)
                                        {
                                            // Only the last failure's message is kept and shown.
                                            // The loop continues after a failed document.
                                            errorMsg = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1}", gMaestraInfo.uuid, ex.Message);
                                        }
                                        

                                    }
                                }

                                // Thrown after the loop, so documents saved earlier stay on disk
                                // and the success message is not shown.
                                if (!String.IsNullOrEmpty(errorMsg))
                                {
                                    throw new Exception(errorMsg);
                                }

                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }
        
        private async void DownLoadPDFbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                // Cursor.Current sets the wait cursor for this thread; the finally sets the form's
                // Cursor back to default.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Unlike the print action, several checked rows are allowed here.
                    if (this.TempGridCheckMarkSelection == null || this.TempGridCheckMarkSelection.SelectedCount == 0)
                    {
                        SetProgramMessage("Sin UUID para visualizar...");
                        return;
                    }

                    FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
                    folderBrowser.ShowDialog();
                    // A cancelled dialog leaves the path empty and only sets a status message.
                    if (string.IsNullOrEmpty(folderBrowser.SelectedPath))
                    {
                        SetProgramMessage("Ruta para almacenar incorrecta...");
                        return;
                    }

                    // Reasons for skipped documents are collected here and later written to a log
                    // file.
                    StringBuilder ErrorMessage = new StringBuilder();
                    CLS_ReportBAL _bal = new CLS_ReportBAL();
                    CLS_QRCodeBAL _qrCode = new CLS_QRCodeBAL();
                    CLS_ReportInfo ReportInfo = null;
                    CLS_gMaestraInfo gMaestraInfo = null;
                    CLS_gComprobanteInfo gComprobanteInfo = null;
                    // Same book ID for insert and delete as in the print action.
                    int cfdiBookID = 99;
                    ShowSplash();
                    SetSplashCaption("Exportando PDF");
                    SetSplashDescription("...");
                    // Report definitions are read from an RPT folder under the current directory,
                    // which is created if missing.
                    if (!Directory.Exists(String.Format("{0}\\RPT\\", Environment.CurrentDirectory)))
                    {
                        Directory.CreateDirectory(String.Format("{0}\\RPT\\", Environment.CurrentDirectory));
                    }

                    // Declared outside the task so one report object is reused and closed between
                    // iterations.
                    System.Collections.Hashtable reportAnswers = null;
                    CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = null;
                    DiskFileDestinationOptions objOptions = null;

                    // The task is created here and started below; its body runs on a pool thread
                    // and reaches the splash only through the marshalling helpers.
                    Task task = new Task(() => { 

                    // The loop skips documents that cannot be loaded and collects the reasons
                    // instead of stopping. Each PDF is named serie plus folio, so two documents
                    // sharing them overwrite each other.
                    for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                    {
                        SetSplashDescription(string.Format("{0} de {1}", i + 1, this.TempGridCheckMarkSelection.SelectedCount));

                        // The checked row's ID reloads the record; the UUID cell of the same row
                        // names it in the log when the lookup fails.
                        gMaestraInfo = this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"]));
                        if (gMaestraInfo == null)
                        {
                            ErrorMessage.AppendLine(string.Format("La factura con UUID [{0}] no pudo encontrarse.", ((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["UUID"]));
                            continue;
                        }
                        // The report is chosen per document because one selection can mix payroll
                        // receipts and invoices.
                        if (String.Equals(gMaestraInfo.Origen.Trim(), ("Recibos de Nómina".Trim())))
                        {
                            ReportInfo = _bal.GetReport("GetRecibosSAT");
                        }
                        else
                        {
                            ReportInfo = _bal.GetReport("GetComprobantesSAT");
                        }
                        gComprobanteInfo = new CLS_gComproanteSAT_BAL().GetEntityObject(gMaestraInfo.ID);
                        if (gComprobanteInfo == null)
                        {
                            ErrorMessage.AppendLine(string.Format("La factura con UUID [{0}] no pudo encontrarse.", ((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["UUID"]));
                            continue;
                        }

                        // This insert sits outside the inner try, so an exception here ends the
                        // whole loop and reaches the outer catch through the await, without a log
                        // file.
                        _qrCode.BuildAndInsertQRCode(cfdiBookID, gMaestraInfo.ID, gMaestraInfo.Total, gMaestraInfo.TipoDeCambio,
                             gMaestraInfo.VersionCFDI, gComprobanteInfo.SelloCFD, gMaestraInfo.RFCEmisor, gMaestraInfo.RFCReceptor,
                             gMaestraInfo.uuid, 2);
                        try
                        {
                            reportAnswers = new Hashtable();
                            reportAnswers.Add("@gMaestraIds", gMaestraInfo.ID.ToString());
                            objOptions = new DiskFileDestinationOptions();
                            // Example: serie A and folio 15 give A15.pdf in the chosen folder; an
                            // empty serie leaves only the folio.
                            objOptions.DiskFileName = string.Format("{0}\\{1}{2}.pdf", folderBrowser.SelectedPath, gMaestraInfo.Serie, gMaestraInfo.Folio);
                            // The report of the previous document is closed and disposed before
                            // the next one is loaded.
                            if (rpt != null)
                            {
                                rpt.Close();
                                rpt.Dispose();
                                rpt = null;
                            }
                            // The report file is located under the RPT folder by report ID, and
                            // @gMaestraIds carries this document's ID.
                            rpt = CLS_Report.LoadRPT(_bal.GetRPTFilePath(String.Format("{0}\\RPT\\", Environment.CurrentDirectory), ReportInfo.Id), reportAnswers, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                            rpt.ExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Only the last format assignment counts, so the output is PDF.
                            rpt.ExportOptions.ExportFormatType = ExportFormatType.WordForWindows;
                            rpt.ExportOptions.ExportFormatOptions = new PdfRtfWordFormatOptions();
                            rpt.ExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;
                            rpt.ExportOptions.DestinationOptions = objOptions;
                            rpt.Export();
                            objOptions = null;
                        }
                        catch (Exception)
                        {
                            ErrorMessage.AppendLine(string.Format("La factura con UUID [{0}] no pudo exportarse.", ((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["UUID"]));
                        }
                        // The QR row is removed even when the export failed.
                        _qrCode.DeleteQRCode(cfdiBookID, gMaestraInfo.ID);
                    }
                    // Only the last loaded report is closed here.
                    if (rpt != null)
                    {
                        rpt.Close();
                        rpt.Dispose();
                    }
                    });
                    task.Start();
                    // Awaiting returns to the UI thread before the log is written and the message
                    // boxes appear.
                    await task;
                    HideSplash();
                    if (!string.IsNullOrEmpty(ErrorMessage.ToString()))
                    {
                        // When any document was skipped, a timestamped log is written into the
                        // chosen folder and its name is reported to the user.
                        String logName = "LOG_xANC110011_EXPORT_" + DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss") + ".txt";
                        CLS_FileAccess.WriteTextFile(folderBrowser.SelectedPath + "\\" + logName, ErrorMessage.ToString());
                        // Thrown so the outer catch shows which log file lists the skipped
                        // documents; the PDFs that worked stay in the folder.
                        throw new Exception("Se ha omitidos algunos UUID's: " + logName);
                    }
                    
                    MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                    // This covers the error path, where the splash is still shown.
                    HideSplash();
                }
            }

        }
        private void ExpandbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ImportGrid1View.ExpandAllGroups();
        }

        private void ColapsebarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ImportGrid1View.CollapseAllGroups();
        }

        private void FilterbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Toggles the filter row above the columns.
            this.ImportGrid1View.OptionsView.ShowAutoFilterRow = !this.ImportGrid1View.OptionsView.ShowAutoFilterRow;
        }

        private void SearchbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void ExportExcelbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Exports the bound grid control, so the file follows the table of the last load.
            CLS_Excel.ExportAndOpenExcelFile(this.ImportGrid2Control1);
        }

        private void PrintPreviewbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ImportGrid1View.ShowPrintPreview();
        }

        private void AgrupacionBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                // Inside this branch the negation always yields false.
                this.bEnableEvents = !this.bEnableEvents;
                Cursor = Cursors.WaitCursor;
                try
                {
                    if (this.TempGridCheckMarkSelection != null)
                    {
                        if (this.TempGridCheckMarkSelection.SelectedCount > 0)
                        {
                            List<CLS_gMaestraInfo> gMaestraInfoList = new List<CLS_gMaestraInfo>();
                            for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                // Every checked row is reloaded from storage; a null result is
                                // added to the list as it is.
                                gMaestraInfoList.Add(this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"])));
                            }
                            if (gMaestraInfoList.Count > 0)
                            {
                                // The dialog gets the list and is disposed after it closes.
                                using (xANC140010 _xANC140010 = new xANC140010())
                                {
                                    _xANC140010.gMaestraInfoList = gMaestraInfoList;
                                    _xANC140010.ShowDialog();
                                }
                                // The data is reloaded after the dialog closes, whatever its
                                // result; reloadData rebuilds the selection, so checked rows are
                                // cleared.
                                reloadData();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        private void CambiarañoBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = !this.bEnableEvents;
                Cursor = Cursors.WaitCursor;
                try
                {
                    if (this.TempGridCheckMarkSelection != null)
                    {
                        if (this.TempGridCheckMarkSelection.SelectedCount > 0)
                        {
                            // Nothing is loaded or shown unless the user confirms.
                            DialogResult _DialogResult = MessageBox.Show("Confirma que desea mover los registros seleccionados a otro ejercicio?",
                                "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (_DialogResult == DialogResult.Yes)
                            {
                                List<CLS_gMaestraInfo> gMaestraInfoList = new List<CLS_gMaestraInfo>();
                                for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                                {
                                    gMaestraInfoList.Add(this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"])));
                                }
                                if (gMaestraInfoList.Count > 0)
                                {
                                    using (xANC150010 _xANC150010 = new xANC150010())
                                    {
                                        _xANC150010.gMaestraInfoList = gMaestraInfoList;
                                        _xANC150010.ShowDialog();
                                    }
                                    // Reloads after the dialog in the same way as the grouping
                                    // action.
                                    reloadData();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        private void ShowInfobarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Toggles the preview section under each row.
            if (this.ImportGrid1View.OptionsView.ShowPreview)
            {
                this.ImportGrid1View.OptionsView.ShowPreview = false; ;
            }
            else
            {
                this.ImportGrid1View.OptionsView.ShowPreview = true;
            }
        }

        private void CancelarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = !this.bEnableEvents;
                Cursor = Cursors.WaitCursor;
                try
                {
                    if (this.TempGridCheckMarkSelection != null)
                    {
                        // Cancelling is refused when select-all is active, even with rows checked.
                        // It marks documents as invalid and cancelled locally; it does not contact
                        // SAT.
                        if (this.TempGridCheckMarkSelection.SelectedCount > 0 && !this.TempGridCheckMarkSelection.IsSelectedAll)
                        {
                            CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
                            DialogResult _DialogResult = MessageBox.Show("Confirma que desea cancelar los documentos seleccionados?",
                                "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (_DialogResult == DialogResult.Yes)
                            {
                                for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                                {
                                    // The record is reloaded from storage, so changes held in the
                                    // cached lists play no part here.
                                    CLS_gMaestraInfo gMaestraInfo = this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"]));
                                    if (gMaestraInfo != null)
                                    {
                                        gMaestraInfo.IsValid = false;
                                        // Three fields change together: IsValid false, Cancelado
                                        // true and Informacion set to Cancelado.
                                        gMaestraInfo.Cancelado = true;
                                        gMaestraInfo.Informacion = "Cancelado";
                                        // Saved one by one; an error stops the loop, and documents
                                        // saved before it stay cancelled.
                                        this.m_gMaestraBAL.Save(gMaestraInfo, null, null);
                                        // The log name is serie and folio without a separator.
                                        CLS_BitacoraBAL.PushBitacora("Canceladas", string.Format("{0}{1}.xml", gMaestraInfo.Serie, gMaestraInfo.Folio), "", 0, "Cancelada OK", gMaestraInfo.Origen, "");
                                    }
                                }
                                // Search is guarded by bEnableEvents, so the flag is raised just
                                // for the refresh and lowered again before the finally block.
                                this.bEnableEvents = true;
                                this.SearchSimpleButton.PerformClick();
                                this.bEnableEvents = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }




        private void ShowCancelledbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (m_IsCancelledVisible)
            {
                m_IsCancelledVisible = false;
                // The caption names what the next click will do.
                ShowCancelledbarButtonItem.Caption = "Mostrar canceladas";

            }
            else
            {
                m_IsCancelledVisible = true;
                ShowCancelledbarButtonItem.Caption = "Ocultar canceladas";
            }

            // If the dates still match the last search and there is data, the visible list is
            // rebuilt from the cached auxiliary list. Otherwise a full search runs.
            if (this.LastDateEnd.HasValue && this.LastDateInit.HasValue)
            {
                // The nullable dates compare equal only when they hold the same values as the
                // controls.
                if (this.LastDateInit == this.AnioSpinEdit.DateTime && this.LastDateEnd == this.MonthComboBoxEdit.DateTime)
                {
                    // An empty visible list falls through to a full search, even when the cached
                    // list has cancelled rows to show.
                    if (m_gMaestraList != null && m_gMaestraList.Count > 0)
                    {
                        if (m_IsCancelledVisible)
                        {
                            // A new list built from the cache, so later filters do not change
                            // m_gMaestraListAux.
                            m_gMaestraList = new List<CLS_gMaestraInfo>(m_gMaestraListAux);
                        }
                        else
                        {
                            m_gMaestraList = m_gMaestraListAux.FindAll(x => x.Cancelado == false);
                        }
                        // replace by copy from gmaestra aux
                        lsttogrid();
                        return;
                    }
                }
            }

            // Dates changed or no data: a full search runs and applies the new cancelled setting.
            this.SearchSimpleButton.PerformClick();
        }

        private void ImportGrid1View_RowStyle(object sender, RowStyleEventArgs e)
        {
            try
            {
                // Negative handles belong to group and special rows, which carry no Cancelado
                // value.
                if (e.RowHandle >= 0)
                {
                    // A null cell converts to false and keeps the default colours.
                    bool status = Convert.ToBoolean(this.ImportGrid1View.GetRowCellValue(e.RowHandle, this.ImportGrid1View.Columns["Cancelado"]));
                    if (status)
                    {
                        // Cancelled rows get a salmon to seashell colouring; other rows keep the
                        // view's default.
                        e.Appearance.BackColor = System.Drawing.Color.Salmon;
                        e.Appearance.BackColor2 = System.Drawing.Color.SeaShell;
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        private void RibbonControl_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Not guarded by bEnableEvents, so it can run while another action holds the flag.
        /// </summary>
        private void btnValidarSat_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CLS_gMaestraSAT_DAL cpb = new CLS_gMaestraSAT_DAL();
            CLS_ComprobanteBAL bal = new CLS_ComprobanteBAL();

            int ContVigentes = 0;
            int ContCancelados = 0;
            int ContNoEncontrados = 0;

            try
            {
                // A null selection throws here and the catch shows the message.
                if (this.TempGridCheckMarkSelection.SelectedCount == 0)
                {
                    MessageBox.Show("No se ha seleccionado ninguna Factura para Validar.");
                    return;
                }
                else if (this.TempGridCheckMarkSelection.SelectedCount > 0)
                {
                    for (int i = 0; i <= this.TempGridCheckMarkSelection.SelectedCount - 1; i++)
                    {
                    // This runs on the UI thread, so DoEvents lets the splash repaint between SAT
                    // calls.
                    ShowSplash();
                    SetSplashDescription(string.Format("Validando: {0} de {1}", (i+1).ToString(), this.TempGridCheckMarkSelection.SelectedCount.ToString()));
                    Application.DoEvents();
                        // The in-memory object is preferred so the status change also shows in the
                        // current list. If that lookup fails, the record is loaded from the
                        // database.
                        CLS_gMaestraInfo _gInfo = GetMaestraInfo(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"]));

                        if (_gInfo == null)
                        {
                            _gInfo = this.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(this.TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"]));
                        }
                        String ValidateResult = _gInfo.EstatusSAT;
                        // As in ValidatedInSAT, a stored CANCELADO is not checked again.
                        if (_gInfo.EstatusSAT != "CANCELADO")
                            ValidateResult = bal.EstatusAnteSAT(_gInfo.RFCEmisor, _gInfo.RFCReceptor, Convert.ToDouble(_gInfo.Total), _gInfo.uuid);

                        if (ValidateResult == "VIGENTE")
                        {
                            ContVigentes++;
                        }
                        else if (ValidateResult == "CANCELADO")
                        {
                            ContCancelados++;
                        }
                        else
                        {
                            ContNoEncontrados++;
                        }
                        _gInfo.EstatusSAT = ValidateResult;
                        _gInfo.FechaUltSAT = System.DateTime.Now.ToShortDateString();
                        // Saved per document, so an error partway leaves earlier updates stored.
                        cpb.UpdateStatus(_gInfo);
                        // Keeps both cached lists in step, so toggling cancelled rows does not
                        // bring back the old status.
                        UpdateGMaestraList(_gInfo);
                    }
                    HideSplash();
                    MessageBox.Show("El proceso de valicación ha finalizado, se encontraron: " + Environment.NewLine + 
                        ContVigentes.ToString() + " comprobantes vigentes en SAT." + Environment.NewLine + ContCancelados.ToString() + " comprobantes cancelados en SAT."+ Environment.NewLine + ContNoEncontrados.ToString() + " comprobantes NO encontrados en el SAT." + Environment.NewLine +
                        "Los comprobantes han sido actualizados en base a la información del SAT, de la siguiente manera: "+ Environment.NewLine +ContCancelados.ToString() +" comprobantes cancelados en SAT." + Environment.NewLine + ContCancelados.ToString() + " comprobantes cancelados en el Sistema." + Environment.NewLine, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Checks are cleared once every selected document has been processed.
                    this.TempGridCheckMarkSelection.ClearSelection();
                    // The grid is rebuilt from the updated list without waiting, so the new
                    // statuses show.
                    this.lsttogrid();
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Copies only the SAT status and the last-check date to the matching entry in each list.
        /// Unknown IDs are ignored.
        /// </summary>
        public void UpdateGMaestraList(CLS_gMaestraInfo gMaestraInfo)
        {
            // A null m_gMaestraList throws here, which is the state before any search returned
            // data.
            for (int i = 0; i < m_gMaestraList.Count; i++)
            {
                if (m_gMaestraList[i].ID == gMaestraInfo.ID)
                {
                    m_gMaestraList[i].EstatusSAT = gMaestraInfo.EstatusSAT;
                    m_gMaestraList[i].FechaUltSAT = gMaestraInfo.FechaUltSAT;
                    if (m_gMaestraListAux != null)
                    {
                        CLS_gMaestraInfo auxInfo = m_gMaestraListAux.Find(x => x != null && x.ID == gMaestraInfo.ID);
                        if (auxInfo != null)
                        {
                            auxInfo.EstatusSAT = gMaestraInfo.EstatusSAT;
                            auxInfo.FechaUltSAT = gMaestraInfo.FechaUltSAT;
                        }
                    }
                    // Stops at the first entry with the ID.
                    break;
                }
            }
        }

        #endregion

        private void IsConvertMXNCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The constructor sets EditValue before Load runs, when Splash is still null. The
                // null list check comes first and short-circuits, so Splash is not touched on that
                // first call.
                IsShowingInMXN = Boolean.Parse(IsConvertMXNCheckEdit.EditValue.ToString());
                // The rate column shows only when amounts stay in their original currency.
                ParidadgridColumn.Visible = !IsShowingInMXN;
                if (m_gMaestraList != null &&  IsSplashVisible && !Splash.Visible)
                {
                    ShowSplash();
                    SetSplashDescription("Ajustando moneda y tipo de cambio");
                    // The task is not awaited, so the splash is hidden right away while lsttogrid
                    // keeps working and manages its own splash.
                    lsttogrid();
                    HideSplash();
                }

            }
            catch (Exception)
            {

            }
        }

        private void ClientPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void ImportGrid2Control1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns null when the ID is not in the visible list, for example a cancelled document
        /// hidden by the filter.
        /// </summary>
        public CLS_gMaestraInfo GetMaestraInfo(int id)
        {
            // A null list throws here; in btnValidarSat the catch shows the message.
            foreach (CLS_gMaestraInfo _gInfo in m_gMaestraList)
            {
                // The first entry with the ID is returned, the very object the list holds, so
                // changes to it show on the next grid build.
                if (_gInfo.ID == id) return _gInfo;
            }
            return null;
        }
    }
}
