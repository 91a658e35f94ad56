/*
 * Searches imported invoices in two stages and lets the user view, print or export them. A search
 * runs a monthly summary on a worker task, and its callback loads that summary into the grouping
 * pivot. Focusing groupings there loads one page of invoices on another task, whose callback binds
 * the grid and restores checks. Checks are kept per page and grouping in
 * permanenteFilasSeleccionadas, which the view, print and download actions read instead of the
 * grid. bEnableEvents stops handlers from running twice at once, and
 * permitirEjecucionSelectionChanged keeps selection changes made in code out of the stored checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC780010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region "Estructuras"

        /// <summary>
        /// Date filters in the form the paged invoice query takes. Every property defaults to an
        /// empty string, so a filter the user did not choose is sent as empty text rather than
        /// null. Anio is text here, copied from the year editor as typed.
        /// </summary>
        public class DatosFechasBusqueda
        {
            public string FechaTipo { get; set; } = "";
            public string Anio { get; set; } = "";
            public string Mes { get; set; } = "";
            public string FechaInicial { get; set; } = "";
            public string FechaFinal { get; set; } = "";
        }

        /// <summary>
        /// Date filters in the form the monthly summary takes. Unlike DatosFechasBusqueda, Anio is
        /// an int, which stays 0 unless the year-and-month option is checked.
        /// </summary>
        public class DatosFechasResumen
        {
            public string FechaTipo { get; set; } = "";
            public int Anio { get; set; }
            public string Mes { get; set; } = "";
            public string FechaInicial { get; set; } = "";
            public string FechaFinal { get; set; } = "";
        }

        /// <summary>
        /// Lookup item for RFC suggestions. ToString returns the RFC, so the editor shows and
        /// inserts the RFC rather than the business name.
        /// </summary>
        public class Estructura
        {
            public string RAZONSOCIAL { get; set; }

            public string RFC { get; set; }

            public override string ToString()
            {
                return RFC;
            }
        }

        /// <summary>
        /// Records an origin that a page query has covered. AddOrigen adds each name with
        /// Consultado false and does not add a name that is already present.
        /// </summary>
        public struct OrigenStruct
        {
            public string Nombre;
            public bool Consultado;
        }

        #endregion

        #region Variables

        /// <summary>
        /// Monthly summary of the last search, written by SearchMonthlySummary on its worker task.
        /// FocuserRowChanged sums its "Comprobantes" column per grouping to size the pager, so it
        /// has to be filled before groupings are focused.
        /// </summary>
        private DataTable dtdataResumenMensual = null;
        /// <summary>
        /// Replaced with a fresh empty list each time a summary finishes. AddOrigen calls Exists
        /// and Add on it, so SearchData relies on a summary having finished first.
        /// </summary>
        public List<OrigenStruct> OrigenesConsultados { get; set; }
        private List<CLS_gMaestraInfo> m_gMaestraList;
        /// <summary>
        /// This list and the next one are replaced with new empty lists each time a summary
        /// finishes.
        /// </summary>
        private List<CLS_gMaestraInfo> m_gMaestraVigeList;
        private List<CLS_gMaestraInfo> m_gMaestraCancList;
        public bool m_IsCancelledVisible { get; set; }
        /// <summary>
        /// Groupings of the active satellite, loaded once in LoadSettingsSatellite and replaced by
        /// an empty list when the load returns null. SearchData matches the focused grouping ids
        /// against it to decide which origins and document types to query.
        /// </summary>
        private List<CLS_AgrupacionesInfo> AgrupacionesList = null;
        /// <summary>
        /// Created in Load. Shown and every search call it, so Load has to run first, which
        /// WinForms guarantees by raising Load before Shown.
        /// </summary>
        private CTRL_LoadingSplash Splash = null;
        /// <summary>
        /// Carries the monthly summary to Callback_GralCallBack. Its ThreadToRun is checked so that
        /// a new search is refused while a summary thread is still alive.
        /// </summary>
        private CLS_BackgroundCallBack callback = null;
        /// <summary>
        /// Carries one page of invoices to Callback_GralCallBack2. The search-and-export actions
        /// also send their errors through it as an ERROR step.
        /// </summary>
        private CLS_BackgroundCallBack callback2 = null;
        /// <summary>
        /// Both tables are replaced with new empty ones when a summary finishes.
        /// </summary>
        private DataTable dtFacturasImpuestos = null, dtNombresImpuestos = null;
        /// <summary>
        /// Set by the caller before the form is shown. Permissions, settings and every query branch
        /// on it. For a value that is neither AuditaNET nor Guardata no branch runs, and
        /// CurrentSettings keeps whatever was assigned before.
        /// </summary>
        public xANC110012.SatelliteType CurrentSatellite { get; set; }
        /// <summary>
        /// Replaced by LoadSettingsSatellite with the business objects and report names of the
        /// active satellite. Searches read m_gMaestraBAL from it, and printing and exports read the
        /// report names and the output file name format.
        /// </summary>
        public xANC110012.GeneralSettings CurrentSettings { get; set; }
        /// <summary>
        /// Holds the report chosen for the last row visited while printing. A null from GetReport
        /// there stops the whole print.
        /// </summary>
        private LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo ReportInfo = null;
        /// <summary>
        /// Stays 0 until LoadSettingsSatellite sets it for the active satellite.
        /// </summary>
        private int BookId = 0;
        /// <summary>
        /// Reads and saves the rows-per-page setting. FocuserRowChanged saves it from the combo,
        /// and the pager handler, the page count and the select-all restore read it back.
        /// </summary>
        private CLS_Funciones ElementosPorPagina = new CLS_Funciones();
        private string[] ListaValores;
        /// <summary>
        /// Current page of invoices. It starts as an empty table and is replaced by each page query
        /// in SearchData, or emptied in place when no origin is left. Callback_GralCallBack2 binds
        /// the grid to it.
        /// </summary>
        private DataTable dtComprobantesImp = new DataTable();
        private LORVAVEX.MINETRA.WinForms.Common.Classes.GridCheckBoxRowSelector TempGridCheckMarkSelection = null;
        /// <summary>
        /// Checked invoices across pages and groupings, one row each. It is created with no
        /// columns, and the first Merge with MissingSchemaAction.Add copies the four columns of
        /// FilasSeleccionadas into it. View, print and download read only its UUID column.
        /// </summary>
        private DataTable permanenteFilasSeleccionadas;

        private int Pagina;
        private int FIlaPorPagina;

        /// <summary>
        /// SelectionChanged sets this to true when a bulk selection is recorded and to false when
        /// the page's selection becomes empty.
        /// </summary>
        private bool SeleccionarTodo = false;
        private bool SeleccionarTodoGrupo = false;

        /// <summary>
        /// Scratch table holding the rows being added on each click or bulk change. It is merged
        /// into permanenteFilasSeleccionadas, which keeps the checks across pages and groupings.
        /// </summary>
        private DataTable FilasSeleccionadas = null;

        public string OrigenSeleccionado = "Clientes".Trim();

        /// <summary>
        /// False while the grid is repopulated or reselected in code. While it is false,
        /// SelectionChanged does not change the stored selection.
        /// </summary>
        private bool permitirEjecucionSelectionChanged = true;
        private List<int> seleccionAnterior = new List<int>();
        #endregion

        #region Eventos
        /// <summary>
        /// Builds the controls and subscribes the handlers below. No data is loaded until Shown
        /// runs.
        /// </summary>
        public xANC780010()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the objects the later handlers share: the splash, both callbacks and the two
        /// selection tables. Errors are shown as a warning and the form still opens.
        /// </summary>
        private void xANC780010_Load(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.Name;

                Splash = new CTRL_LoadingSplash(this);

                // Both callbacks are subscribed here, before any search can start, so every
                // summary and page result reaches its handler.
                callback = new CLS_BackgroundCallBack();
                callback.GralCallBack += Callback_GralCallBack;

                callback2 = new CLS_BackgroundCallBack();
                callback2.GralCallBack += Callback_GralCallBack2;

                // The columns are Lugar = grid row handle, NumPagina = page, UUID, and Agrupacion
                // = first focused grouping id. They are the key used to restore checks when a page
                // is shown again.
                FilasSeleccionadas = new DataTable();
                FilasSeleccionadas.Columns.Add("Lugar", typeof(string));
                FilasSeleccionadas.Columns.Add("NumPagina", typeof(int));
                FilasSeleccionadas.Columns.Add("UUID", typeof(string));
                FilasSeleccionadas.Columns.Add("Agrupacion", typeof(int));

                permanenteFilasSeleccionadas = new DataTable();

                // The editor buttons are removed so these fields act as free-text, comma-separated
                // lists.
                this.searchFilters1.UUIDLookUpEdit.Properties.Buttons.Clear();
                this.searchFilters1.RFCEmisorLookUpEdit.Properties.Buttons.Clear();
                this.searchFilters1.RFCReceptorLookUpEdit.Properties.Buttons.Clear();
                this.searchFilters1.SerieLookUpEdit.Properties.Buttons.Clear();
                this.searchFilters1.FolioLookUpEdit.Properties.Buttons.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show("xANC780010_Load: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Permissions and settings load off the UI thread. For that reason, every splash and
        /// message call inside goes through the Invoke wrappers.
        /// </summary>
        private async void xANC780010_Shown(object sender, EventArgs e)
        {
            try
            {
                // Buttons are disabled before the worker starts, so no search can begin while
                // CurrentSettings is still being loaded.
                EnableButtons(false);
                SplashShow("Espere un momento", "Cargando...");

                // The inner catch handles failures of the load itself, so the outer catch only
                // sees faults in starting or awaiting the task. Either way the finally enables the
                // buttons again, even when the settings did not load.
                await Task.Run(() =>
                {
                    try
                    {
                        // Each step updates the splash through the wrapper methods, because this
                        // code runs on a worker thread.
                        SplashSetDescription("Cargando permisos...");
                        LoadUserPermissions();

                        SplashSetDescription("Cargando configuración...");
                        LoadSettingsSatellite();
                    }
                    catch (Exception ex)
                    {
                        SplashHide();
                        MessageBoxShow(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                });
            }
            catch (Exception ex)
            {
                SplashHide();
                MessageBoxShow("xANC780010_Shown: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                EnableButtons(true);
                SplashHide();
            }
        }

        /// <summary>
        /// Handler for a button that the designer keeps hidden. It builds the same filters inline,
        /// but the RFC, series and folio items are not quoted here, unlike the Obtener helpers.
        /// </summary>
        private async void SearchSimpleButton_Click(object sender, EventArgs e)
        {
            // Same guard as every handler here. While another handler is running it holds
            // bEnableEvents false, so a second click returns at once.
            if (!bEnableEvents)
                return;

            bEnableEvents = false;

            try
            {
                EnableButtons(true);
                ComprobantesGridControl.DataSource = null;

                // A summary that is still running blocks a new search.
                if (callback.ThreadToRun != null && callback.ThreadToRun.IsAlive == true)
                {
                    // Returning inside the try still runs the finally below, which hides the
                    // splash, enables the buttons and releases the guard.
                    return;
                }

                int Anio = 0;
                string Mes = ""; string FechaTipo = ""; string FCHInicial = ""; string FCHFinal = "";

                // Year-and-month mode needs a year of 2010 or later and at least one checked
                // month. Either failure raises an exception that the catch shows as a warning.
                if (searchFilters1.AñoyMesRadioButton.Checked == true)
                {
                    if (searchFilters1.AñoSpinEdit.Value < 2010)
                    {
                        throw new Exception("El año no debe de ser menor a 2010");
                    }

                    if (searchFilters1.MesCheckedComboBoxEdit.Properties.GetItems().GetCheckedValues()?.Count == 0)
                    {
                        throw new Exception("Debe seleccionar por lo menos un Mes");
                    }

                    Anio = int.Parse(searchFilters1.AñoSpinEdit.Text.ToString());

                    // Item i of the month combo is taken as month i + 1, so the combo has to list
                    // the twelve months in order. With January and March checked, Mes becomes
                    // "'1', '3'".
                    String[] arrayMeses = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };

                    for (int i = 0; i < arrayMeses.Length; i++)
                    {
                        if (searchFilters1.MesCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                        {
                            if (!string.IsNullOrEmpty(Mes))
                            {
                                Mes = Mes + ", ";
                            }

                            Mes = Mes + "'" + arrayMeses[i] + "'";
                        }
                    }

                    FechaTipo = "AnioyMes";
                }
                else
                if (searchFilters1.FechasRadioButton.Checked == true)
                {
                    // Date-range mode needs both texts to parse as dates in the current culture.
                    // They are then sent as yyyy-MM-dd text.
                    if (!DateTime.TryParse(searchFilters1.FechaInicialDateEdit.Text, out DateTime FCHInicial2))
                    {
                        throw new Exception("La fecha inicial no tien un formato valido");
                    }

                    if (!DateTime.TryParse(searchFilters1.FechaFinalDateEdit.Text, out DateTime FCHFinal2))
                    {
                        throw new Exception("La fecha final no tien un formato valido");
                    }

                    FCHInicial = FCHInicial2.ToString("yyyy-MM-dd");
                    FCHFinal = FCHFinal2.ToString("yyyy-MM-dd");
                    FechaTipo = "Fechas";
                }
                else
                {
                    FechaTipo = "SinEspecificar";
                }

                StringBuilder sb = new StringBuilder();

                // Origins are joined with "," and no space, for example
                // "'Clientes','Proveedores'". Item i of the origin combo maps to nombreOrigen[i].
                string[] nombreOrigen = new string[] { "Clientes", "Proveedores", "Recibos de Nómina" };

                for (int i = 0; i < nombreOrigen.Length; i++)
                {
                    if (searchFilters1.OrigenCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(",");
                        }

                        sb.Append("'");
                        sb.Append(nombreOrigen[i]);
                        sb.Append("'");
                    }
                }

                var Origen = sb.ToString();

                String TipoComprobante = "";
                // Document types and statuses below are joined with ", " between quoted items.
                // Each combo item maps to the same position in its array.
                String[] arrayTiposCompro = new string[] { "ingreso", "egreso", "traslado", "pago" };

                for (int i = 0; i < arrayTiposCompro.Length; i++)
                {
                    if (searchFilters1.TipoCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    {
                        if (!string.IsNullOrEmpty(TipoComprobante))
                        {
                            TipoComprobante += ", ";
                        }

                        TipoComprobante = TipoComprobante + "'" + arrayTiposCompro[i] + "'";
                    }
                }

                String Estatus = "";
                String[] ArrEstatus = new string[] { "0", "1" };

                for (int i = 0; i < ArrEstatus.Length; i++)
                {
                    if (searchFilters1.EstatusCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    {
                        if (!string.IsNullOrEmpty(Estatus))
                        {
                            Estatus += ", ";
                        }

                        Estatus = Estatus + "'" + ArrEstatus[i] + "'";
                    }
                }

                // Each RFC is trimmed and escaped, so "AAA , BBB" becomes "AAA, BBB". An empty box
                // is passed through unchanged.
                string RFCEmisor;
                if (!string.IsNullOrEmpty(searchFilters1.RFCEmisorLookUpEdit.Text))
                {
                    string[] items = searchFilters1.RFCEmisorLookUpEdit.Text.ToString().Split(',');
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = PROCNASA.Funciones.sqlEscape(items[i].Trim());
                    }

                    RFCEmisor = String.Join(", ", items);
                }
                else
                {
                    RFCEmisor = searchFilters1.RFCEmisorLookUpEdit.Text.ToString();
                }

                string RFCReceptor;
                if (!string.IsNullOrEmpty(searchFilters1.RFCReceptorLookUpEdit.Text))
                {
                    string[] items = searchFilters1.RFCReceptorLookUpEdit.Text.ToString().Split(',');
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = PROCNASA.Funciones.sqlEscape(items[i].Trim());
                    }

                    RFCReceptor = String.Join(", ", items);
                }
                else
                {
                    RFCReceptor = searchFilters1.RFCReceptorLookUpEdit.Text.ToString();
                }

                // UUIDs are the one text filter that this handler quotes, so "x, y" becomes "'x',
                // 'y'".
                string UUID;
                if (!string.IsNullOrEmpty(searchFilters1.UUIDLookUpEdit.Text))
                {
                    string[] items = searchFilters1.UUIDLookUpEdit.Text.ToString().Split(',');

                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = "'" + PROCNASA.Funciones.sqlEscape(items[i].Trim()) + "'";
                    }

                    UUID = String.Join(", ", items);
                }
                else
                {
                    UUID = searchFilters1.UUIDLookUpEdit.Text.ToString();
                }

                string Serie;
                if (!string.IsNullOrEmpty(searchFilters1.SerieLookUpEdit.Text))
                {
                    string[] items = searchFilters1.SerieLookUpEdit.Text.ToString().Split(',');
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = PROCNASA.Funciones.sqlEscape(items[i].Trim());
                    }

                    Serie = String.Join(", ", items);
                }
                else
                {
                    Serie = searchFilters1.SerieLookUpEdit.Text.ToString();
                }

                string Folio;
                if (!string.IsNullOrEmpty(searchFilters1.FolioLookUpEdit.Text))
                {
                    string[] items = searchFilters1.FolioLookUpEdit.Text.ToString().Split(',');
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = PROCNASA.Funciones.sqlEscape(items[i].Trim());
                    }

                    Folio = String.Join(", ", items);
                }
                else
                {
                    Folio = searchFilters1.FolioLookUpEdit.Text.ToString();
                }

                // The old checks are dropped before the new summary, because their stored row
                // handles and page numbers belong to the previous result.
                permanenteFilasSeleccionadas.Clear();
                ComprobantesGridView.ClearSelection();

                this.bEnableEvents = false;
                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                var currentSatellite_ = CurrentSatellite;
                // Awaiting covers only the summary query. The grid is filled later, when the
                // summary callback leads to a page load.
                await SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, currentSatellite_,
                    Anio, Mes,
                    Origen, FechaTipo, FCHFinal, FCHInicial,
                    TipoComprobante, Estatus, RFCEmisor,
                    RFCReceptor, UUID, Serie, Folio);
            }
            catch (Exception ex)
            {
                Splash.Hide();
                MessageBox.Show("SearchSimpleButton_Click: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Splash.Hide();
                EnableButtons(true);
                bEnableEvents = true;
            }
        }

        /// <summary>
        /// Loads page 1 for the groupings now focused in the summary. The total page count comes
        /// from the "Comprobantes" counts of those groupings in the summary table.
        /// </summary>
        private async void ctrL_GeneralAgrupaciones1_FocuserRowChanged(object sender, EventArgs e)
        {
            try
            {
                // The guard sits inside the try, so a skipped call still reaches the finally. That
                // finally enables the buttons and sets bEnableEvents back to true.
                if (!this.bEnableEvents)
                    return;

                EnableButtons(false);
                this.bEnableEvents = false;

                // The grid is unbound at once, so rows of the previous grouping are neither shown
                // nor checked while the new page loads.
                ComprobantesGridControl.DataSource = null;

                // The paged query takes the Busqueda form of the dates, with the year as text and
                // upper-case type markers.
                var datosFechas = ObtenerTipoDefechaBusqueda();
                string FechaTipo = datosFechas.FechaTipo;
                string Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial;
                string FCHFinal = datosFechas.FechaFinal;

                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                int FilasPorPagina;
                // With nothing chosen in the combo, the saved rows-per-page setting is used. It is
                // written back formatted with n0, which adds the current culture's group
                // separators.
                if (TotalRowsComboBoxEdit.EditValue==null)
                {
                    FilasPorPagina = ElementosPorPagina.GetVarEnvRowsPerPage();
                    TotalRowsComboBoxEdit.EditValue = FilasPorPagina.ToString("n0");
                }
                else
                {
                    // The combo shows values with thousands separators. For example, "50,000" is
                    // parsed as 50000, and the value is saved as the rows-per-page setting.
                    FilasPorPagina = Convert.ToInt32(TotalRowsComboBoxEdit.EditValue.ToString().Replace(",", "").Replace(" ", ""));
                    ElementosPorPagina.SetVarEnvRowsPerPage(FilasPorPagina);
                }

                int TotalNumPaginas = 0;
                int Longitud = 0;
                // The pager is reset to page 1 on every grouping change, before its total is set,
                // so the query below always asks for the first page.
                ctrL_Paginacion1.SetPageNumber(1);

                // Counts are summed over every focused grouping. For two groupings with 12,000 and
                // 13,000 invoices, Longitud is 25,000.
                foreach (var item in ctrL_GeneralAgrupaciones1.AgrupacionIdList)
                {
                    var drs = dtdataResumenMensual.Select(String.Format("AgrupacionId={0}", item));
                    if (drs != null && drs.Count() > 0)
                    {
                        foreach (var dr in drs)
                        {
                            // A value that is blank once quotes are stripped is skipped rather
                            // than converted, so an empty count adds nothing.
                            if (!string.IsNullOrWhiteSpace(dr["Comprobantes"].ToString().Replace("'", "")))
                            {
                                Longitud += Convert.ToInt32(dr["Comprobantes"]);
                            }
                        }
                    }
                }

                double porValidar = Convert.ToDouble(Longitud);
                // The divisor is read back from the setting, which the branch above has just saved
                // from the combo.
                double elementosPorPagina = Convert.ToDouble(ElementosPorPagina.GetVarEnvRowsPerPage());
                // For example, 25,000 invoices at 10,000 per page gives 2.5, which rounds up to 3
                // pages.
                TotalNumPaginas = (int)(Math.Ceiling(porValidar / elementosPorPagina));

                // Zero results still leave one empty page, so the pager never shows zero pages.
                if (TotalNumPaginas==0)
                {
                    // There are no results
                    TotalNumPaginas = 1;
                }

                ctrL_Paginacion1.SetTotalPages(TotalNumPaginas);
                int numPagina = ctrL_Paginacion1.GetPageNumber();

                // Tracking is turned off so that rebinding the grid in Callback_GralCallBack2 does
                // not overwrite the stored checks. That callback turns it back on once the checks
                // are restored.
                this.permitirEjecucionSelectionChanged = false;

                var AgrupacionIdList = ctrL_GeneralAgrupaciones1.AgrupacionIdList;

                var currentSatellite_ = CurrentSatellite;
                await SearchData(currentSatellite_, AgrupacionIdList, AgrupacionesList,
                    FechaTipo, Mes, Anio,
                    FCHInicial, FCHFinal, Origen,
                    TipoComprobante, Estatus, UUID,
                    RFCEmisor, RFCReceptor, Serie, Folio,
                    numPagina, FilasPorPagina);
            }
            catch (Exception ex)
            {
                this.Splash.Hide();
                MessageBox.Show("ctrL_GeneralAgrupaciones1_FocuserRowChanged: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Splash.Hide();
                EnableButtons(true);
                this.bEnableEvents = true;
            }
        }

        /// <summary>
        /// Status "1" rows are painted salmon. Rows carrying a not-found marker are painted yellow.
        /// The yellow is set second, so it wins when both apply.
        /// </summary>
        private void ComprobantesGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // Negative handles are group rows, which carry no data cells, so only data rows are
            // coloured.
            if (e.RowHandle >= 0)
            {
                // Painting a data row also turns selection tracking back on, so SelectionChanged
                // records changes again once the grid has drawn its rows.
                this.permitirEjecucionSelectionChanged = true;
                var Estatus = Convert.ToString(ComprobantesGridView.GetRowCellValue(e.RowHandle, ComprobantesGridView.Columns["Estatus"]));
                var UUID = Convert.ToString(ComprobantesGridView.GetRowCellValue(e.RowHandle, ComprobantesGridView.Columns["UUID"]));
                var RazonSocialEmisor = Convert.ToString(ComprobantesGridView.GetRowCellValue(e.RowHandle, ComprobantesGridView.Columns["RazonSocialEmisor"]));

                if (Estatus == "1")
                {
                    e.Appearance.BackColor = System.Drawing.Color.Salmon;
                    e.Appearance.BackColor2 = System.Drawing.Color.SeaShell;
                }

                // These literal texts are the markers the data returns for a missing UUID or RFC.
                // The same texts are checked before viewing or exporting.
                if (RazonSocialEmisor == "1" || UUID == "No se encontro el UUID" || RazonSocialEmisor == "No se encontro el RFC")
                {
                    e.Appearance.BackColor = System.Drawing.Color.LightYellow;
                    e.Appearance.BackColor2 = System.Drawing.Color.Yellow;
                }
            }
        }

        /// <summary>
        /// Receives the monthly summary from SearchMonthlySummary. On FINISHED it resets the
        /// per-search caches and then loads the pivot of groupings. That pivot drives which page of
        /// invoices is fetched next.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    // An error is only reported. The pivot keeps its previous data.
                    case "ERROR":
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    case "MESSAGE":
                        this.SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        // The guard is released before the pivot is loaded, so the page load that
                        // follows from the focus change below is not skipped by it.
                        this.bEnableEvents = true;
                        this.m_gMaestraCancList = null;
                        this.m_gMaestraVigeList = null;
                        this.OrigenesConsultados = null;

                        this.dtNombresImpuestos = null;
                        this.dtFacturasImpuestos = null;

                        // Each summary starts with new empty caches, so origins and taxes gathered
                        // for the previous result do not carry over.
                        this.m_gMaestraCancList = new List<CLS_gMaestraInfo>();
                        this.m_gMaestraVigeList =new List<CLS_gMaestraInfo>();
                        this.OrigenesConsultados = new List<OrigenStruct>();
                        this.dtFacturasImpuestos= new DataTable();
                        this.dtNombresImpuestos=new DataTable();
                        
                        // The pivot control gets the year from the spin editor and the month as
                        // the month combo's SelectedText.
                        this.ctrL_GeneralAgrupaciones1.m_anio = Convert.ToInt32(this.searchFilters1.AñoSpinEdit.EditValue);
                        this.ctrL_GeneralAgrupaciones1.m_Mes = this.searchFilters1.MesCheckedComboBoxEdit.SelectedText.ToString();                        

                        this.ctrL_GeneralAgrupaciones1.LoadPivotGridData(e.Response.Obj as DataTable);
                        // Moving focus in the pivot is what leads to the first invoice page being
                        // loaded for the new summary.
                        this.ctrL_GeneralAgrupaciones1.FocusedCellChanged();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Callback_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Runs after every step, MESSAGE included, so a failure in this handler never
                // leaves the form locked.
                this.bEnableEvents = true;
            }
        }

        // Proceso que llena la columnas de la 3ª tabla
        private void Callback_GralCallBack2(object sender, CLS_BackgroundResponse e)
        {
            int AgrupacionID;
            try
            {
                switch (e.Response.StepCustom)
                {
                    // An error gets the same clean-up as FINISHED: status text cleared, splash
                    // hidden and guard released.
                    case "ERROR":
                        SetProgramMessage(string.Empty);
                        Splash.Hide();
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.bEnableEvents = true;
                        break;
                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        // The grid is unbound first, so the page's table is bound fresh and its
                        // groups are rebuilt.
                        ComprobantesGridControl.DataSource = null;

                        DataTable dtdata = e.Response.Obj as DataTable;

                        DataTable dtSalida = e.Response.Obj as DataTable;

                        try
                        {
                            // In every branch below the grid is bound to dtComprobantesImp, the
                            // table the page query filled. dtdata is read only for its row count.
                            if (!string.IsNullOrWhiteSpace(searchFilters1.UUIDLookUpEdit.Text) && dtdata.Rows.Count == 0)
                            {
                                ComprobantesGridControl.DataSource = dtComprobantesImp;
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(searchFilters1.RFCEmisorLookUpEdit.Text) || !string.IsNullOrWhiteSpace(searchFilters1.RFCReceptorLookUpEdit.Text))
                                {
                                    if (dtdata.Rows.Count == 0)
                                    {
                                        ComprobantesGridControl.DataSource = dtComprobantesImp;
                                    }
                                    else
                                    {
                                        ComprobantesGridControl.DataSource = dtComprobantesImp;
                                    }
                                }
                                else
                                {
                                    ComprobantesGridControl.DataSource = dtComprobantesImp;
                                }
                            }

                            // Groups by origin and type are expanded so that every data row is
                            // visible at once.
                            ComprobantesGridView.ExpandAllGroups();

                            // The first focused grouping is the same key that RowCellClick and
                            // SelectionChanged store, so checks are matched per page and grouping.
                            var AgrupacionIdList = ctrL_GeneralAgrupaciones1.AgrupacionIdList;
                            if (AgrupacionIdList.Count > 0)
                            {
                                AgrupacionID = AgrupacionIdList[0];
                            }
                            else
                            {
                                AgrupacionID = 0;
                            }

                            // For example, with 10,000 rows per page and 10,000 stored entries for
                            // page 2 of grouping 5, the whole page counts as checked, and
                            // SelectAll restores it in one call.
                            int contador = permanenteFilasSeleccionadas.AsEnumerable().Where(row => row.Field<int>("NumPagina") == ctrL_Paginacion1.GetPageNumber() && row.Field<int>("Agrupacion") == AgrupacionID).Count();
                            if (contador == ElementosPorPagina.GetVarEnvRowsPerPage())
                            {
                                ComprobantesGridView.SelectAll();
                                permitirEjecucionSelectionChanged = false;
                            }

                            // Otherwise each stored entry for this page and grouping is reselected
                            // by its row handle.
                            if (contador != ElementosPorPagina.GetVarEnvRowsPerPage() || permanenteFilasSeleccionadas.Rows.Count==0)
                            {
                                foreach (DataRow row in permanenteFilasSeleccionadas.Rows)
                                {
                                    object NumPagina = row["NumPagina"];
                                    object Agrupacion = row["Agrupacion"];
                                    if (ctrL_Paginacion1.GetPageNumber() == (int)NumPagina && AgrupacionID == (int)Agrupacion)
                                    {
                                        var iNumero = int.Parse(row["Lugar"].ToString());

                                        // Stored handles are reused directly. This works only
                                        // while the page comes back in the same order it had when
                                        // the rows were checked.
                                        if (iNumero != int.MinValue)
                                        {
                                            ComprobantesGridView.SelectRow(iNumero);
                                        }
                                    }
                                }
                            }                            
                        }
                        catch (Exception ex)
                        {
                            // A failure while binding or restoring is shown with its stack trace.
                            // The finally below still releases the guard and hides the splash.
                            bEnableEvents = true;
                            MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        finally
                        {
                            bEnableEvents = true;
                            SetProgramMessage(string.Empty);
                            Splash.Hide();
                            // Selection tracking is turned back on only after the checks are
                            // restored, so the restore itself is not recorded again.
                            permitirEjecucionSelectionChanged = true;
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                SetProgramMessage(string.Empty);
                Splash.Hide();
                MessageBox.Show(string.Format("Callback_GralCallBack2: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.bEnableEvents = true;
            }
            finally
            {
                // The cursor is reset after every callback step, MESSAGE included.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the XML viewer for exactly one stored selection, counted across all pages. Any
        /// other count is refused.
        /// </summary>
        private void VerXMLBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!bEnableEvents)
            {
                return;
            }

            this.bEnableEvents = false;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // The check reads the stored checks rather than the grid, so a single row checked
                // on another page can be viewed while this page shows none.
                if (permanenteFilasSeleccionadas != null && permanenteFilasSeleccionadas.Rows.Count == 1)
                {
                    using (LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANV100010 xANV1000010 = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANV100010())
                    {
                        // The record is looked up through a SAT master object whatever the
                        // satellite. The XML itself comes from the satellite's own m_gMaestraBAL
                        // below.
                        var gMaestraBAL = new CLS_gMaestraSAT_BAL();
                        var UUID = permanenteFilasSeleccionadas.Rows[0]["UUID"].ToString();
                        var maestra = gMaestraBAL.GetCFDIByUUID(UUID);

                        // Any of the three not-found markers means the record has no usable XML,
                        // and each raises the same message.
                        if (maestra.uuid == "No se encontro el UUID")
                        {
                            throw new Exception("El registro seleccionado no contiene el XML.");
                        }

                        if (maestra.RazonSocialEmisor == "No se encontro el RFC")
                        {
                            throw new Exception("El registro seleccionado no contiene el XML.");
                        }

                        if (maestra.RazonSocialReceptor == "No se encontro el RFC")
                        {
                            throw new Exception("El registro seleccionado no contiene el XML.");
                        }

                        // The XML is fetched separately by UUID. An empty or blank result stops
                        // the viewer from opening.
                        maestra.XML = CurrentSettings.m_gMaestraBAL.GetGenericXML(maestra.uuid);
                        if (string.IsNullOrEmpty(maestra.XML) || String.Compare(maestra.XML.Trim(), string.Empty, true) == 0)
                        {
                            throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verifique el UUID seleccionado en el portal de contribuyente del SAT.");
                        }

                        xANV1000010.gMaestraInfo = maestra;
                        // The viewer is modal, and the using block disposes it once the dialog
                        // closes.
                        xANV1000010.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                }
            }
            catch (Exception ex)
            {
                // Every refusal above is raised as an exception and shown here with its stack
                // trace.
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Prints the selected records in one report run per layout. The record IDs of each layout
        /// are joined into a comma list such as "12,57,90" and passed as the only parameter. A QR code row is built
        /// for each record first, and all of them are deleted by that same list afterwards.
        /// </summary>
        private void VerFormatobarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            this.bEnableEvents = false;
            this.Cursor = Cursors.WaitCursor;

            int iInvalidCount = 0;
            int iNullsqlcb = 0;

            try
            {
                // With no stored checks nothing happens and no message is shown.
                if (permanenteFilasSeleccionadas!=null && permanenteFilasSeleccionadas.Rows.Count > 0)
                {
                    var gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    var qrBAL = new CLS_QRCodeBAL();
                    var cfdiInfo = new CLS_gComprobanteInfo();
                    var reportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
                    System.Collections.ArrayList parameter = new ArrayList();
                    string stridDocumentos = string.Empty;
                    string stridRecibos = string.Empty;
                    string stridComprobantes = string.Empty;

                    foreach (DataRow row in permanenteFilasSeleccionadas.Rows)
                    {
                        var UUID = row["UUID"].ToString();
                        // Each stored UUID is looked up again, so the print uses the record as it
                        // is now stored, not the values the grid showed.
                        var maestra2 = gMaestraBAL.GetCFDIByUUID(UUID);


                        // The report is chosen per row, and this.ReportInfo keeps the last one.
                        // Payroll receipts and other origins are printed in separate runs below.
                        if (string.Equals(maestra2.Origen.Trim(), "Recibos de Nómina".Trim()))
                        {
                            this.ReportInfo = reportBAL.GetReport(CurrentSettings.ReportNamegRecibos);
                        }
                        else
                        {
                            this.ReportInfo = reportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                        }

                        if (this.ReportInfo == null)
                        {
                            throw new Exception("No se ha encontrado el reporte.");
                        }

                        if (FilasSeleccionadas != null)
                        {
                            var exchange = maestra2.TipoDeCambio.ToString();
                            if (exchange!=null && exchange != string.Empty)
                            {
                                _ = Convert.ToDouble(exchange.ToString());
                            }                            
                        }

                        if (FilasSeleccionadas != null)
                        {
                            string version2 = maestra2.VersionCFDI.ToString();
                            if (version2!= null && version2.ToString() != string.Empty)
                            {
                                _ = version2.ToString();
                            }
                        }

                        // Records with a not-found marker are skipped and counted. This check
                        // comes after the report lookup, so a missing report stops the print even
                        // when only such records are checked.
                        if (maestra2.uuid == "No se encontro el UUID")
                        {
                            iInvalidCount++;
                            continue;
                        }

                        if (maestra2.RazonSocialEmisor == "No se encontro el RFC")
                        {
                            iInvalidCount++;
                            continue;
                        }

                        if (maestra2.RazonSocialReceptor == "No se encontro el RFC")
                        {
                            iInvalidCount++;
                            continue;
                        }

                        // Only records that have a CFD seal are printed. Records without one are
                        // counted in iNullsqlcb and reported in the message below.
                        if (maestra2.ID != 0)
                        {
                            // The seal is read from the satellite's comprobante object. Records
                            // with ID 0 are skipped without being counted.
                            cfdiInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(maestra2.ID);

                            if (cfdiInfo != null && !string.IsNullOrEmpty(cfdiInfo.SelloCFD))
                            {
                                // Every printable ID goes into stridDocumentos and also into the
                                // receipts or the invoices list. For IDs 12 (payroll) and 57
                                // (invoice), the lists become "12,57", "12" and "57".
                                if (string.IsNullOrEmpty(stridDocumentos))
                                {
                                    stridDocumentos = maestra2.ID.ToString();
                                }
                                else
                                {
                                    stridDocumentos = string.Format("{0},{1}", stridDocumentos, maestra2.ID.ToString());
                                }

                                if (string.Equals(maestra2.Origen.Trim(), "Recibos de Nómina".Trim()))
                                {
                                    stridRecibos = string.IsNullOrEmpty(stridRecibos) ? maestra2.ID.ToString() : string.Format("{0},{1}", stridRecibos, maestra2.ID.ToString());
                                }
                                else
                                {
                                    stridComprobantes = string.IsNullOrEmpty(stridComprobantes) ? maestra2.ID.ToString() : string.Format("{0},{1}", stridComprobantes, maestra2.ID.ToString());
                                }

                                if (cfdiInfo != null)
                                {
                                    // The QR row has to exist when the report runs, so it is
                                    // stored before any report is opened.
                                    qrBAL.BuildAndInsertQRCode(BookId, maestra2.ID, maestra2.Total, maestra2.TipoDeCambio, maestra2.VersionCFDI, cfdiInfo.SelloCFD, maestra2.RFCEmisor, maestra2.RFCReceptor, maestra2.uuid, 2);
                                }
                            }
                            else
                            {
                                if (cfdiInfo == null || string.IsNullOrEmpty(cfdiInfo.SelloCFD))
                                {
                                    iNullsqlcb++;
                                    continue;
                                }
                            }
                        }
                    }

                    // parameter gets the full ID list. The report calls below build their own list
                    // for each layout.
                    if (!string.IsNullOrEmpty(stridDocumentos))
                    {
                        parameter.Add(stridDocumentos);
                    }

                    // Rejected rows from the not-found markers and from the missing seals are
                    // added together into one count for the message.
                    int iTotalErrores = iInvalidCount + iNullsqlcb;

                    // The count of skipped rows is reported before any report is opened.
                    if (iTotalErrores == 1)
                    {
                        MessageBox.Show(" No se puede visualizar 1 archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    if (iTotalErrores > 1)
                    {
                        MessageBox.Show(" No se puede visualizar " + iTotalErrores.ToString() + " archivos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    if (!string.IsNullOrEmpty(stridDocumentos))
                    {
                        var companyreport = new LORVAVEX.MINETRA.WinForms.eBook.CLS_Report();
                        if (!string.IsNullOrEmpty(stridRecibos))
                        {
                            // Receipts and invoices print in separate runs, because each layout
                            // has its own report id.
                            companyreport.PerformReport(reportBAL.GetReport(CurrentSettings.ReportNamegRecibos).Id, new ArrayList { stridRecibos }, 0);
                        }

                        if (!string.IsNullOrEmpty(stridComprobantes))
                        {
                            companyreport.PerformReport(reportBAL.GetReport(CurrentSettings.ReportNamegComprobante).Id, new ArrayList { stridComprobantes }, 0);
                        }

                        // The QR rows of all printed IDs are deleted in one call, after both runs.
                        qrBAL.DeleteQRCode(BookId, stridDocumentos);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Downloads XML files for every stored check across all pages. ExportarXML shows its own
        /// errors, so this catch only sees failures outside it.
        /// </summary>
        private void DescargarXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            this.bEnableEvents = false;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                ExportarXML(permanenteFilasSeleccionadas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The wait form is closed again in case ExportarXML left it open.
                if (splashScreenManager1.IsSplashFormVisible == true)
                {
                    splashScreenManager1.CloseWaitForm();
                }

                bEnableEvents = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes PDFs for the stored checks through ExportarPDF, which asks for the folder and
        /// reports its own counts.
        /// </summary>
        private void DescargarPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            this.bEnableEvents = false;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                ExportarPDF(permanenteFilasSeleccionadas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                Cursor = Cursors.Default;

                if (splashScreenManager1.IsSplashFormVisible == true)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Exports the grid control as it is bound, so only the page now loaded goes to Excel. The
        /// search-and-export action fetches the whole result instead.
        /// </summary>
        private void ExportarExcelBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            this.bEnableEvents = false;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel.ExportAndOpenExcelFile(ComprobantesGridControl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                Cursor = Cursors.Default;
                if (splashScreenManager1.IsSplashFormVisible == true)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Resets text filters and the amount, then selects the current year and month. The month
        /// item index is Month − 1.
        /// </summary>
        private void LimpiarFiltros_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            this.bEnableEvents = false;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                searchFilters1.UUIDLookUpEdit.Text = string.Empty;
                searchFilters1.RFCEmisorLookUpEdit.Text = string.Empty;
                searchFilters1.RFCReceptorLookUpEdit.Text = string.Empty;
                searchFilters1.SerieLookUpEdit.Text = string.Empty;
                searchFilters1.FolioLookUpEdit.Text = string.Empty;
                searchFilters1.CantidadTextEdit.Value = 0;

                // Every month is unchecked first, so that only the current month is left checked
                // afterwards.
                for(int i=0; i < searchFilters1.MesCheckedComboBoxEdit.Properties.Items.Count; i++)
                {
                    if (searchFilters1.MesCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    {
                        searchFilters1.MesCheckedComboBoxEdit.Properties.Items[i].CheckState = CheckState.Unchecked;
                    }
                }

                searchFilters1.AñoSpinEdit.EditValue = DateTime.Now.Year;
                // In June, Month is 6, so item 5 is checked.
                searchFilters1.MesCheckedComboBoxEdit.Properties.Items[DateTime.Now.Month - 1].CheckState = CheckState.Checked;
                // The range runs from the first day of the current month to now. The radio choice
                // and the origin, type and status checks are left as they were.
                searchFilters1.FechaInicialDateEdit.DateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                searchFilters1.FechaFinalDateEdit.DateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                Cursor = Cursors.Default;

                if (splashScreenManager1.IsSplashFormVisible == true)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Cancels only the summary task. A page load already started through callback2 is not
        /// cancelled here.
        /// </summary>
        private void DetenerBusquedaBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The guard is released at once, so the buttons respond again without waiting for the
            // cancelled task.
            callback.CancelTask();
            Splash.Hide();
            bEnableEvents = true;
        }

        /// <summary>
        /// Loads the requested page with the current filters and the focused groupings. The stored
        /// selection is kept, so checks from other pages survive.
        /// </summary>
        private async void ctrL_Paginacion1_PaginarChanged(object sender, int e)
        {
            if (!bEnableEvents)
                return;

            try
            {
                this.bEnableEvents = false;
                EnableButtons(false);

                ComprobantesGridControl.DataSource = null;
                // Tracking is off while the new page is bound, so the stored checks of other pages
                // are left alone. Callback_GralCallBack2 turns it back on.
                this.permitirEjecucionSelectionChanged = false;

                //Cargando Grid Control
                var datosFechas = ObtenerTipoDefechaBusqueda();
                string FechaTipo = datosFechas.FechaTipo;
                string Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial;
                string FCHFinal = datosFechas.FechaFinal;

                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                // The page is read from the pager rather than from the event argument.
                int numPagina = ctrL_Paginacion1.GetPageNumber();
                // The rows-per-page combo is not read here. The saved setting is used, so a new
                // combo value takes effect on the next grouping change.
                int FilasPorPagina = ElementosPorPagina.GetVarEnvRowsPerPage();

                var currentSatellite_ = CurrentSatellite;
                var AgrupacionIdList = ctrL_GeneralAgrupaciones1.AgrupacionIdList;
                var agrupacionesList_ = AgrupacionesList;
                await SearchData(currentSatellite_, AgrupacionIdList, agrupacionesList_,
                    FechaTipo, Mes, Anio,
                    FCHInicial, FCHFinal, Origen,
                    TipoComprobante, Estatus, UUID,
                    RFCEmisor, RFCReceptor, Serie, Folio,
                    numPagina, FilasPorPagina);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                EnableButtons(true);

                this.Splash.Hide();
                this.bEnableEvents = true;
            }
        }

        /// <summary>
        /// Keeps the cross-page selection table in step with a single checkbox click. booleano is
        /// the negation of the cell value read here, so true means the row is becoming checked.
        /// Each row is keyed by grid row handle ("Lugar"), page number, UUID and the first focused
        /// grouping.
        /// </summary>
        private void ComprobantesGridView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            try
            {
                // The check cell is read through the grid's internal name for the checkbox
                // selector column, and the row read is the focused one.
                var booleano = !bool.Parse(ComprobantesGridView.GetRowCellValue(ComprobantesGridView.FocusedRowHandle, "DX$CheckboxSelectorColumn").ToString());
                var UUIDSeleccionado = ComprobantesGridView.GetRowCellValue(ComprobantesGridView.FocusedRowHandle, "UUID").ToString();

                var AgrupacionIdList = ctrL_GeneralAgrupaciones1.AgrupacionIdList;
                int AgrupacionID;

                if (AgrupacionIdList.Count > 0)
                {
                    AgrupacionID = AgrupacionIdList[0];
                }
                else
                {
                    AgrupacionID = 0;
                }

                string campoActualizado = e.Column.Name;

                if (campoActualizado == "DX$CheckboxSelectorColumn" & booleano == true)
                {
                    // The scratch table is cleared so that only this row is merged.
                    FilasSeleccionadas.Clear();

                    DataRow newRow = FilasSeleccionadas.NewRow();
                    newRow["Lugar"] = e.RowHandle;
                    newRow["NumPagina"] = ctrL_Paginacion1.GetPageNumber();
                    newRow["UUID"] = UUIDSeleccionado;
                    newRow["Agrupacion"] = AgrupacionID;

                    FilasSeleccionadas.Rows.Add(newRow);
                    Console.WriteLine(permanenteFilasSeleccionadas.Rows.Count);

                    // This flag stops the SelectionChanged that follows the click from rebuilding
                    // the page's rows a second time.
                    this.permitirEjecucionSelectionChanged = false;
                    // Merged with preserveChanges true. On the first merge,
                    // MissingSchemaAction.Add gives the empty permanent table its four columns.
                    permanenteFilasSeleccionadas.Merge(FilasSeleccionadas, true, MissingSchemaAction.Add);
                }

                if (campoActualizado == "DX$CheckboxSelectorColumn" && booleano == false)
                {
                    // Unchecking matches on page and UUID only, without the grouping.
                    var UUIDs = permanenteFilasSeleccionadas.Select(string.Format("NumPagina = {0} and UUID = '{1}'", (int)ctrL_Paginacion1.GetPageNumber(), UUIDSeleccionado));

                    // The grouping is not part of the match, so a UUID checked on page 2 under two
                    // groupings is removed from both.
                    foreach (DataRow row in UUIDs)
                    {
                        row.Delete();
                    }

                    // AcceptChanges commits the deletions, so the rows leave the table and the
                    // counts that View and Print check drop at once.
                    permanenteFilasSeleccionadas.AcceptChanges();
                    Console.WriteLine(permanenteFilasSeleccionadas.Rows.Count);

                    this.permitirEjecucionSelectionChanged = false;                    
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handles bulk selection changes (Refresh action, for example select-all) and full clears.
        /// For the current page, the stored entries are replaced with the rows that are now
        /// selected. It does nothing while permitirEjecucionSelectionChanged is false, which is how
        /// programmatic selection during a page load is kept out.
        /// </summary>
        private void ComprobantesGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            try
            {
                var AgrupacionIdList = ctrL_GeneralAgrupaciones1.AgrupacionIdList;
                int AgrupacionID;

                if (AgrupacionIdList.Count > 0)
                {
                    AgrupacionID = AgrupacionIdList[0];
                }
                else
                {
                    AgrupacionID = 0;
                }

                // Any change raised while tracking is off, such as a rebind or a restore, is
                // ignored.
                if (permitirEjecucionSelectionChanged==true)
                {
                    List<int> lista = new List<int>(ComprobantesGridView.GetSelectedRows());
                    IEnumerable<int> itemsFaltantes = lista.Except(seleccionAnterior);
                    IEnumerable<int> itemsEliminados = seleccionAnterior.Except(lista);

                    var a = ComprobantesGridView.GetSelectedRows();
                    // A Refresh while checks are already stored rebuilds this page's entries from
                    // the grid. A Refresh with nothing stored goes to the next branch, which only
                    // adds.
                    if (ComprobantesGridView.SelectedRowsCount > 0 && permanenteFilasSeleccionadas.Rows.Count > 0 && e.Action == CollectionChangeAction.Refresh)
                    {
                        //SelectAll
                        SeleccionarTodo = true;

                        FilasSeleccionadas.Clear();

                        // The page's old entries are removed first, so that re-selecting the same
                        // page does not store duplicate handles.
                        foreach (DataRow row in permanenteFilasSeleccionadas.AsEnumerable().Where(rs => (int)rs["NumPagina"] == ctrL_Paginacion1.GetPageNumber() && (int)rs["Agrupacion"] == AgrupacionID).ToList())
                        {
                            permanenteFilasSeleccionadas.Rows.Remove(row);
                        }

                        // For example, if rows 0, 1 and 4 and one group row are selected, three
                        // entries are stored, with Lugar 0, 1 and 4.
                        foreach (int j in ComprobantesGridView.GetSelectedRows())
                        {
                            // Negative handles are group rows. The grid groups by two columns, so
                            // those rows carry no UUID and are skipped.
                            if (j >= 0)
                            {
                                object uuid = ComprobantesGridView.GetDataRow(j)["UUID"];
                                DataRow newRow = FilasSeleccionadas.NewRow();
                                newRow["Lugar"] = j;
                                newRow["NumPagina"] = ctrL_Paginacion1.GetPageNumber();
                                newRow["UUID"] = uuid == null ? string.Empty : uuid.ToString();
                                newRow["Agrupacion"] = AgrupacionID;
                                FilasSeleccionadas.Rows.Add(newRow);

                                Console.WriteLine(FilasSeleccionadas.Rows.Count);
                            }
                        }

                        Console.WriteLine(FilasSeleccionadas.Rows.Count);

                        permanenteFilasSeleccionadas.Merge(FilasSeleccionadas, true, MissingSchemaAction.Add);
                    }

                    // First bulk selection of a search: the table is empty, so the rows are merged
                    // without removing anything. The default Merge also adds the columns on its
                    // first call.
                    if (ComprobantesGridView.SelectedRowsCount > 0 && permanenteFilasSeleccionadas.Rows.Count == 0 && e.Action == CollectionChangeAction.Refresh)
                    {
                        SeleccionarTodo = true;

                        FilasSeleccionadas.Clear();

                        foreach (int j in ComprobantesGridView.GetSelectedRows())
                        {
                            if (j >= 0)
                            {
                                object uuid = ComprobantesGridView.GetDataRow(j)["UUID"];
                                DataRow newRow = FilasSeleccionadas.NewRow();
                                newRow["Lugar"] = j;
                                newRow["NumPagina"] = ctrL_Paginacion1.GetPageNumber();
                                newRow["UUID"] = uuid == null ? string.Empty : uuid.ToString();
                                newRow["Agrupacion"] = AgrupacionID;
                                FilasSeleccionadas.Rows.Add(newRow);
                                Console.WriteLine(FilasSeleccionadas.Rows.Count);
                            }
                        }

                        permanenteFilasSeleccionadas.Merge(FilasSeleccionadas);
                    }

                    // An empty selection drops only the entries for this page and grouping. Other
                    // pages keep their checked rows.
                    if (ComprobantesGridView.SelectedRowsCount == 0)
                    {
                        foreach (DataRow rowDel in permanenteFilasSeleccionadas.AsEnumerable().Where(row => row.Field<int>("NumPagina") == ctrL_Paginacion1.GetPageNumber() && row.Field<int>("Agrupacion") == AgrupacionID).ToArray())
                        {
                            permanenteFilasSeleccionadas.Rows.Remove(rowDel);
                        }

                        SeleccionarTodo = false;
                        permanenteFilasSeleccionadas.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Clears the checks in the grid and the stored selection for every page.
        /// </summary>
        private void DescarmarBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // ClearSelection raises SelectionChanged, which drops this page's entries if
                // tracking is on. The Clear below then removes the entries of every page.
                if (ComprobantesGridView.SelectedRowsCount > 0)
                {
                    ComprobantesGridView.ClearSelection();
                }


                if (permanenteFilasSeleccionadas != null && permanenteFilasSeleccionadas.Rows.Count > 0)
                {
                    permanenteFilasSeleccionadas.Clear();                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Eventos no inicializados

        /// <summary>
        /// These five handlers are subscribed to the filter control's auto-suggest events. Their
        /// bodies are empty, so they take no action when the events are raised.
        /// </summary>
        private void searchFilters1_UUIDLookUpEditAutoSuggest(object sender, DevExpress.XtraEditors.Controls.LookUpEditAutoSuggestEventArgs e)
        {
        }

        private void searchFilters1_RFCReceptorLookUpEditAutoSuggest(object sender, DevExpress.XtraEditors.Controls.LookUpEditAutoSuggestEventArgs e)
        {
        }

        private void searchFilters1_SerieLookUpEditAutoSuggest(object sender, DevExpress.XtraEditors.Controls.LookUpEditAutoSuggestEventArgs e)
        {
        }

        private void searchFilters1_RFCEmisorLookUpEditAutoSuggest(object sender, DevExpress.XtraEditors.Controls.LookUpEditAutoSuggestEventArgs e)
        {
        }
        
        private void searchFilters1_FolioLookUpEditAutoSuggest(object sender, DevExpress.XtraEditors.Controls.LookUpEditAutoSuggestEventArgs e)
        {
        }

        #endregion


        /// <summary>
        /// Main search. It clears the stored selection and runs the monthly summary. The invoice
        /// grid is filled later from the summary callback.
        /// </summary>
        private async void BuscarDropDownButton_Click(object sender, EventArgs e)
        {
            if (!this.bEnableEvents)
                return;

            this.bEnableEvents = false;

            try
            {
                // Everything that could start a second query stays disabled until the finally.
                EnableButtons(false);
                ComprobantesGridControl.DataSource = null;

                this.Cursor = Cursors.WaitCursor;

                // The summary query takes the Resumen form of the dates, with the year as an int
                // and mixed-case type markers.
                var datosFechas = ObtenerTipoDefechaResumen();
                string FechaTipo = datosFechas.FechaTipo;
                int Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial; 
                string FCHFinal = datosFechas.FechaFinal;

                // All text filters come from the Obtener helpers, which quote every item, unlike
                // the inline code of the hidden button.
                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                // Checks of the last result are cleared before the new summary runs.
                permanenteFilasSeleccionadas.Clear();
                ComprobantesGridView.ClearSelection();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                var currentSatellite_ = CurrentSatellite;
                // The summary callback loads the pivot. The page query follows from the pivot's
                // focus change, not from this call.
                await SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, currentSatellite_,
                    Anio, Mes, Origen,
                    FechaTipo, FCHFinal, FCHInicial,
                    TipoComprobante, Estatus, RFCEmisor,
                    RFCReceptor, UUID, Serie,Folio);
            }
            catch (Exception ex)
            {
                Splash.Hide();
                MessageBox.Show("BuscarDropDownButton_Click: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Splash.Hide();
                EnableButtons(true);
                this.Cursor = Cursors.Default;
                this.bEnableEvents=true;
            }
        }

        private async void BuscaryExportarXMLBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!this.bEnableEvents)
                return;

            this.bEnableEvents = false;

            try
            {
                EnableButtons(false);
                ComprobantesGridControl.DataSource = null;

                // A summary thread that is still alive refuses the action. The finally still
                // restores the buttons and the guard.
                if (callback.ThreadToRun != null && callback.ThreadToRun.IsAlive == true)
                {
                    return;
                }

                var datosFechas = ObtenerTipoDefechaResumen();
                string FechaTipo = datosFechas.FechaTipo;
                int Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial; 
                string FCHFinal = datosFechas.FechaFinal;

                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                permanenteFilasSeleccionadas.Clear();
                ComprobantesGridView.ClearSelection();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                var currentSatellite_ = CurrentSatellite;
                // The summary runs and refreshes the pivot before the full result is fetched.
                await SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, currentSatellite_,
                    Anio, Mes, Origen,
                    FechaTipo, FCHFinal, FCHInicial,
                    TipoComprobante, Estatus, RFCEmisor,
                    RFCReceptor, UUID, Serie, Folio);

                // The export query mixes both date forms. FechaTipo comes from the Resumen helper
                // ("AnioyMes"), while the year and months come from the Busqueda helper as text.
                var datosBusqueda = ObtenerTipoDefechaBusqueda();
                string AnioBusqueda = datosBusqueda.Anio;
                string MesBusqueda = datosBusqueda.Mes;
                string RFCEmisorBusqueda = ObtenerRFCEmisor();
                string RFCReceptorBusqueda = ObtenerRFCReceptor();
                string UUIDBusqueda = ObtenerUUID();
                string SerieBusqueda = ObtenerSerie();
                string FolioBusqueda = ObtenerFolio();
                // Signo and Cantidad come straight from the amount filter. The amount is sent as
                // decimal text in the current culture.
                string Signo = searchFilters1.TotalComboBoxEdit.Text.ToString();
                string Cantidad = Convert.ToDecimal(searchFilters1.CantidadTextEdit.Value).ToString();
                Hashtable parametros = new Hashtable();
                parametros.Add("@TIPOFECHA", FechaTipo);
                parametros.Add("@Anio", AnioBusqueda);
                parametros.Add("@Mes", MesBusqueda);
                parametros.Add("@FHAINI", FCHInicial);
                parametros.Add("@FHAFIN", FCHFinal);
                parametros.Add("@Origen", Origen);
                parametros.Add("@Tipo", TipoComprobante);
                parametros.Add("@RFCEmisor", RFCEmisorBusqueda);
                parametros.Add("@RFCReceptor", RFCReceptorBusqueda);
                parametros.Add("@Estatus", Estatus);
                parametros.Add("@UUID", UUIDBusqueda);
                parametros.Add("@Serie", SerieBusqueda);
                parametros.Add("@Folio", FolioBusqueda);
                parametros.Add("@Signo", Signo);
                parametros.Add("@Cantidad", Cantidad);
                // Page number and page size are sent blank here, where SearchData sends numbers.
                parametros.Add("@NUMPAGINA", "");
                parametros.Add("@Paginar", "");
                DataTable dtdata = new DataTable();
                // The satellite decides which stored procedure is called. If the satellite is
                // neither of these two, dtdata stays empty and the export does nothing.
                if (CurrentSatellite.ToString() == xANC110012.SatelliteType.AuditaNET.ToString())
                {
                    dtdata = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportadosSAT", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }

                if (CurrentSatellite.ToString() == xANC110012.SatelliteType.Guardata.ToString())
                {
                    dtdata = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportados", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }
                // A Guardata satellite also uses the SAT lookup inside ExportarXML, because that
                // method always builds CLS_gMaestraSAT_BAL.
                int dtTotalDatatable = dtdata.Rows.Count;
                // ExportarXML reads only the UUID column and asks for the folder itself. An empty
                // table returns without a message.
                ExportarXML(dtdata);
            }
            catch (Exception ex)
            {
                // Errors go through callback2 as an ERROR step, so Callback_GralCallBack2 shows
                // the message, clears the status text and releases the guard.
                Splash.Hide();
                callback2.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("SearchData: {0}", ex.Message)
                });
            }
            finally
            {
                Splash.Hide();
                EnableButtons(true);
                this.bEnableEvents = true;
            }
        }

        /// <summary>
        /// Same flow as the XML search-and-export, but it writes PDFs.
        /// </summary>
        private async void BuscaryExportarPDFbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!this.bEnableEvents)
                return;

            this.bEnableEvents = false;

            try
            {
                EnableButtons(false);
                ComprobantesGridControl.DataSource = null;

                var datosFechas = ObtenerTipoDefechaResumen();
                string FechaTipo = datosFechas.FechaTipo;
                int Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial; 
                string FCHFinal = datosFechas.FechaFinal;

                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                permanenteFilasSeleccionadas.Clear();
                ComprobantesGridView.ClearSelection();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                var currentSatellite_ = CurrentSatellite;
                await SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, currentSatellite_,
                    Anio, Mes, Origen,
                    FechaTipo, FCHFinal, FCHInicial,
                    TipoComprobante, Estatus, RFCEmisor,
                    RFCReceptor, UUID, Serie, Folio);

                // The parameters are built exactly as in the XML action, blank page parameters
                // included.
                var datosBusqueda = ObtenerTipoDefechaBusqueda();
                string AnioBusqueda = datosBusqueda.Anio;
                string MesBusqueda = datosBusqueda.Mes;
                string RFCEmisorBusqueda = ObtenerRFCEmisor();
                string RFCReceptorBusqueda = ObtenerRFCReceptor();
                string UUIDBusqueda = ObtenerUUID();
                string SerieBusqueda = ObtenerSerie();
                string FolioBusqueda = ObtenerFolio();
                string Signo = searchFilters1.TotalComboBoxEdit.Text.ToString();
                string Cantidad = Convert.ToDecimal(searchFilters1.CantidadTextEdit.Value).ToString();
                Hashtable parametros = new Hashtable();
                parametros.Add("@TIPOFECHA", FechaTipo);
                parametros.Add("@Anio", AnioBusqueda);
                parametros.Add("@Mes", MesBusqueda);
                parametros.Add("@FHAINI", FCHInicial);
                parametros.Add("@FHAFIN", FCHFinal);
                parametros.Add("@Origen", Origen);
                parametros.Add("@Tipo", TipoComprobante);
                parametros.Add("@RFCEmisor", RFCEmisorBusqueda);
                parametros.Add("@RFCReceptor", RFCReceptorBusqueda);
                parametros.Add("@Estatus", Estatus);
                parametros.Add("@UUID", UUIDBusqueda);
                parametros.Add("@Serie", SerieBusqueda);
                parametros.Add("@Folio", FolioBusqueda);
                parametros.Add("@Signo", Signo);
                parametros.Add("@Cantidad", Cantidad);
                parametros.Add("@NUMPAGINA", "");
                parametros.Add("@Paginar", "");
                DataTable dtdata = new DataTable();
                if (CurrentSatellite.ToString() == xANC110012.SatelliteType.AuditaNET.ToString())
                {
                    dtdata = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportadosSAT", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }

                if (CurrentSatellite.ToString() == xANC110012.SatelliteType.Guardata.ToString())
                {
                    dtdata = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportados", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }
                int dtTotalDatatable = dtdata.Rows.Count;
                // ExportarPDF copies or renders one file per row into the folder the user picks.
                ExportarPDF(dtdata);
            }
            catch (Exception ex)
            {
                Splash.Hide();
                // Errors reach Callback_GralCallBack2 as an ERROR step, as in the XML action.
                callback2.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("SearchData: {0}", ex.Message)
                });
            }
            finally
            {
                Splash.Hide();
                EnableButtons(true);
                this.bEnableEvents = true;
            }
        }

        /// <summary>
        /// Same flow as the XML search-and-export, but the full table goes to Excel.
        /// </summary>
        private async void BuscaryExportarEXCELbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!this.bEnableEvents)
                return;

            this.bEnableEvents = false;

            try
            {
                EnableButtons(false);
                ComprobantesGridControl.DataSource = null;

                var datosFechas = ObtenerTipoDefechaResumen();
                string FechaTipo = datosFechas.FechaTipo;
                int Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial; 
                string FCHFinal = datosFechas.FechaFinal;

                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                permanenteFilasSeleccionadas.Clear();
                ComprobantesGridView.ClearSelection();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                var currentSatellite_ = CurrentSatellite;
                await SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, currentSatellite_,
                    Anio, Mes, Origen,
                    FechaTipo, FCHFinal, FCHInicial,
                    TipoComprobante, Estatus, RFCEmisor,
                    RFCReceptor, UUID, Serie, Folio);

                // Same mixed date forms and blank page parameters as the XML action.
                var datosBusqueda = ObtenerTipoDefechaBusqueda();
                string AnioBusqueda = datosBusqueda.Anio;
                string MesBusqueda = datosBusqueda.Mes;
                string RFCEmisorBusqueda = ObtenerRFCEmisor();
                string RFCReceptorBusqueda = ObtenerRFCReceptor();
                string UUIDBusqueda = ObtenerUUID();
                string SerieBusqueda = ObtenerSerie();
                string FolioBusqueda = ObtenerFolio();
                string Signo = searchFilters1.TotalComboBoxEdit.Text.ToString();
                string Cantidad = Convert.ToDecimal(searchFilters1.CantidadTextEdit.Value).ToString();
                Hashtable parametros = new Hashtable();
                parametros.Add("@TIPOFECHA", FechaTipo);
                parametros.Add("@Anio", AnioBusqueda);
                parametros.Add("@Mes", MesBusqueda);
                parametros.Add("@FHAINI", FCHInicial);
                parametros.Add("@FHAFIN", FCHFinal);
                parametros.Add("@Origen", Origen);
                parametros.Add("@Tipo", TipoComprobante);
                parametros.Add("@RFCEmisor", RFCEmisorBusqueda);
                parametros.Add("@RFCReceptor", RFCReceptorBusqueda);
                parametros.Add("@Estatus", Estatus);
                parametros.Add("@UUID", UUIDBusqueda);
                parametros.Add("@Serie", SerieBusqueda);
                parametros.Add("@Folio", FolioBusqueda);
                parametros.Add("@Signo", Signo);
                parametros.Add("@Cantidad", Cantidad);
                parametros.Add("@NUMPAGINA", "");
                parametros.Add("@Paginar", "");
                DataTable dtdata = new DataTable();
                if (CurrentSatellite.ToString() == xANC110012.SatelliteType.AuditaNET.ToString())
                {
                    dtdata = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportadosSAT", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }

                if (CurrentSatellite.ToString() == xANC110012.SatelliteType.Guardata.ToString())
                {
                    dtdata = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportados", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }
                int dtTotalDatatable = dtdata.Rows.Count;
                // The whole unpaged table goes to ExportarEXCEL, which asks for the file name.
                ExportarEXCEL(dtdata);
            }
            catch (Exception ex)
            {
                Splash.Hide();
                callback2.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("SearchData: {0}", ex.Message)
                });
            }
            finally
            {
                Splash.Hide();
                EnableButtons(true);
                this.bEnableEvents = true;
            }
        }

        #region Métodos

        /// <summary>
        /// Shows a message box on the UI thread even when called from a worker task.
        /// </summary>
        private void MessageBoxShow(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Invoke blocks the worker until the box is closed, so the code after the call runs
            // only once the user has answered.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    MessageBox.Show(text, caption, buttons, icon);
                }));

                return;
            }

            MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// Disables the ribbon groups and filter controls while a query runs. Failures are ignored,
        /// so a toggle can never break a search.
        /// </summary>
        private void EnableButtons(bool enabled)
        {
            try
            {
                // Whole ribbon groups are toggled rather than single buttons, so all actions stop
                // together.
                foreach (DevExpress.XtraBars.Ribbon.RibbonPage page in Ribbon.Pages)
                {
                    foreach (DevExpress.XtraBars.Ribbon.RibbonPageGroup group in page.Groups)
                    {
                        group.Enabled = enabled;
                    }
                }

                // The pager, the grouping panel and the rows combo are disabled too, since their
                // events would start another page load.
                searchFilters1.Enabled = enabled;
                ctrL_Paginacion1.Enabled = enabled;
                ctrL_GeneralAgrupaciones1.Enabled = enabled;
                TotalRowsComboBoxEdit.Enabled = enabled;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Splash calls are marshalled to the thread that owns the splash.
        /// </summary>
        private void SplashShow(string caption, string description)
        {
            if (Splash.InvokeRequired)
            {
                Splash.Invoke(new Action(() =>
                {
                    Splash.Show(caption, description);
                }));

                return;
            }

            Splash.Show(caption, description);
        }

        /// <summary>
        /// Same marshalling as SplashShow. Shown's worker calls it after a failed load.
        /// </summary>
        private void SplashHide()
        {
            if (Splash.InvokeRequired)
            {
                Splash.Invoke(new Action(() =>
                {
                    Splash.Hide();
                }));

                return;
            }

            Splash.Hide();
        }

        /// <summary>
        /// Marshalled to the splash's thread like the other splash wrappers.
        /// </summary>
        private void SplashSetCaption(string caption)
        {
            if (Splash.InvokeRequired)
            {
                Splash.Invoke(new Action(() =>
                {
                    Splash.SetCaption(caption);
                }));

                return;
            }

            Splash.SetCaption(caption);
        }

        /// <summary>
        /// Called from the worker in Shown to report each load step.
        /// </summary>
        private void SplashSetDescription(string description)
        {
            if (Splash.InvokeRequired)
            {
                Splash.Invoke(new Action(() =>
                {
                    Splash.SetDescription(description);
                }));

                return;
            }

            Splash.SetDescription(description);
        }

        /// <summary>
        /// Applies permissions for the active satellite to the filter panel. A null permission
        /// object leaves the panel unchanged.
        /// </summary>
        private void LoadUserPermissions()
        {
            try
            {
                CLS_PermissionBAL permissionsBAL = new CLS_PermissionBAL();
                if (CurrentSatellite == xANC110012.SatelliteType.AuditaNET)
                {
                    PROCNASA.Classes.CLS_PERMISOS permissions = permissionsBAL.GetUserPermissionsOverAuditaNet();
                    if (permissions != null)
                    {
                        // Invoke runs the update on the UI thread and waits for it, because this
                        // method runs inside Task.Run.
                        Invoke(new Action(() => this.searchFilters1.UpdateUserPermissions(permissions, "AuditaNET")));
                    }
                }

                if (CurrentSatellite == xANC110012.SatelliteType.Guardata)
                {
                    PROCNASA.Classes.CLS_PERMISOS permissions = permissionsBAL.GetUserPermissionsOverGuardata();
                    if (permissions != null)
                    {
                        Invoke(new Action(() => this.searchFilters1.UpdateUserPermissions(permissions, "Guardata")));
                    }
                }
            }
            catch (Exception ex)
            {
                // The message gets the method name as a prefix, and the original exception is kept
                // as the inner one. Shown's worker then shows the message.
                throw new Exception("LoadUserPermissions: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Picks the business objects and report names for the active satellite. BookId (98 or 99)
        /// is the key under which QR code rows are stored and deleted when printing or exporting.
        /// </summary>
        private void LoadSettingsSatellite()
        {
            try
            {
                //Load Settigns for Guardata
                if (CurrentSatellite == xANC110012.SatelliteType.Guardata)
                {
                    CLS_GeneralConfigBAL generalConfigBAL = new CLS_GeneralConfigBAL();
                    CLS_GeneralConfigInfo generalConfig = generalConfigBAL.GetGeneralConfig();
                    xANC110012.GeneralSettings generalSettings = new xANC110012.GeneralSettings();
                    generalSettings.SatelliteName = "GUARDATA";
                    // An empty project id in the configuration is stored as "0".
                    generalSettings.IdEspirit = string.IsNullOrEmpty(generalConfig.IDProyEspirit) ? "0" : generalConfig.IDProyEspirit;
                    generalSettings.OutputNameFormat = generalConfig.ExportNameFormat;
                    generalSettings.ImportEspirit = generalConfig.ImportarEspirit;
                    generalSettings.ReportNamegComprobante = "GetComprobantes";
                    generalSettings.ReportNamegRecibos = "GetRecibos";
                    generalSettings.ShowTaxes = generalConfig.MostrarImpuestos;
                    generalSettings.ShowTaxesDetail = generalConfig.MostrarImpuestosDet;
                    generalSettings.ShowTaxesSum = generalConfig.MostrarImpuestosSum;
                    generalSettings.FieldsMaestra = new CLS_gMaestraInfo.FieldNames();
                    generalSettings.GruposBAL = new CLS_GruposComprobantesBAL();
                    generalSettings.GruposNombresBAL = new CLS_GruposNombresBAL();
                    generalSettings.m_gMaestraBAL = new CLS_gMaestraBAL();
                    generalSettings.AgrupacionesBAL = new CLS_AgrupacionesBAL();
                    generalSettings.ComprobanteBAL = new CLS_gComprobanteBAL();
                    generalSettings.ReciboBAL = new CLS_ReciboBAL();
                    generalSettings.TipoMigracion = generalConfig.TipoMigracion;
                    CurrentSettings = generalSettings;
                    BookId = 98;

                    // A null list is replaced with an empty one, so SearchData can call Exists on
                    // it without a null check.
                    AgrupacionesList = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                    if (AgrupacionesList == null)
                    {
                        AgrupacionesList = new List<CLS_AgrupacionesInfo>();
                    }

                    LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_AppExtAssemblyBookConfig.GetInstalledAssemblies(LORVAVEX.PROCNASA.GLOBAL.CONFIG);
                }

                //Load Settigns for AuditaNET
                if (CurrentSatellite == xANC110012.SatelliteType.AuditaNET)
                {
                    // The window title has to be changed on the UI thread, and this method runs
                    // inside Task.Run.
                    if (InvokeRequired)
                    {
                        Invoke(new Action(() =>
                        {
                            Text = string.Format("{0} {1}", Text, "SAT");
                        }));
                    }
                    else
                    {
                        Text = string.Format("{0} {1}", Text, "SAT");
                    }

                    CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();
                    CLS_GeneralConfig_Info generalConfig = generalConfigBAL.GetGeneralConfigInfo();
                    xANC110012.GeneralSettings generalSettings = new xANC110012.GeneralSettings();
                    generalSettings.SatelliteName = "AUDITANET";
                    generalSettings.IdEspirit = string.IsNullOrEmpty(generalConfig.IDProyEspirit) ? "0" : generalConfig.IDProyEspirit;
                    generalSettings.OutputNameFormat = generalConfig.FormatOutputName;
                    generalSettings.ImportEspirit = generalConfig.ImportarEspirit;
                    generalSettings.ReportNamegComprobante = "GetComprobantesSAT";
                    generalSettings.ReportNamegRecibos = "GetRecibosSAT";
                    generalSettings.ShowTaxes = generalConfig.MostrarImpuestos;
                    generalSettings.ShowTaxesDetail = generalConfig.MostrarImpuestosDet;
                    generalSettings.ShowTaxesSum = generalConfig.MostrarImpuestosSum;
                    generalSettings.FieldsMaestra = new CLS_gMaestraSATFieldNames();
                    generalSettings.GruposBAL = new CLS_GruposComprobantesSAT_BAL();
                    generalSettings.GruposNombresBAL = new CLS_GruposNombresSAT_BAL();
                    generalSettings.m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                    generalSettings.AgrupacionesBAL = new CLS_AgrupacionesSAT_BAL();
                    generalSettings.ComprobanteBAL = new CLS_gComproanteSAT_BAL();
                    generalSettings.ReciboBAL = new CLS_ReciboSAT_BAL();
                    generalSettings.TipoMigracion = generalConfig.TipoMigracion;
                    CurrentSettings = generalSettings;
                    BookId = 99;

                    AgrupacionesList = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                    if (AgrupacionesList == null)
                    {
                        AgrupacionesList = new List<CLS_AgrupacionesInfo>();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LoadSettingsSatellite: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Removes one quoted origin from a list built as "'Clientes','Proveedores'". The forms
        /// with a comma are tried first, so that no separator is left behind. For example, removing
        /// Clientes from "'Clientes','Proveedores'" leaves "'Proveedores'".
        /// </summary>
        private string RemoveOrigen(string origenes, string origen)
        {
            // First or middle item. Without Proveedores, "'Clientes','Proveedores','Recibos de
            // Nómina'" becomes "'Clientes','Recibos de Nómina'".
            if (origenes.Contains(string.Format("'{0}',", origen)))
            {
                return origenes.Replace(string.Format("'{0}',", origen), string.Empty);
            }

            // Last item. Removing Recibos de Nómina from "'Clientes','Recibos de Nómina'" leaves
            // "'Clientes'".
            if (origenes.Contains(string.Format(",'{0}'", origen)))
            {
                return origenes.Replace(string.Format(",'{0}'", origen), string.Empty);
            }

            // Only item. Removing it leaves an empty string, which makes SearchData skip the
            // query.
            if (origenes.Contains(string.Format("'{0}'", origen)))
            {
                return origenes.Replace(string.Format("'{0}'", origen), string.Empty);
            }

            // An origin that is not in the list returns the input unchanged.
            return origenes;
        }

        /// <summary>
        /// Each origin is added to the list only once, however many groupings refer to it.
        /// </summary>
        private void AddOrigen(string origen)
        {
            if (!OrigenesConsultados.Exists(x => x.Nombre == origen))
            {
                OrigenesConsultados.Add(new OrigenStruct() { Nombre = origen, Consultado = false });
            }
        }

        /// <summary>
        /// Runs the monthly summary query for the current satellite on a worker thread. The result
        /// is also kept in dtdataResumenMensual, because the page count is computed from it later.
        /// Errors are shown as a message and FINISHED is not raised.
        /// </summary>
        private Task SearchMonthlySummary(CLS_gMaestraBAL gMaestraBAL, xANC110012.SatelliteType currentSatellite_,
            int Anio, String Mes, String Origen, String FechaTipo,
            String FCHFinal, String FCHInicial, String TipoComprobante,
            String Estatus, String RFCEmisor, String RFCReceptor, String UUID, String Serie, string Folio)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Short pause before querying. The splash is shown on the UI thread just
                    // before this task starts.
                    Thread.Sleep(100);                    

                    // The amount filter is read from the controls inside the task, so it reflects
                    // them at that moment rather than when the search was clicked.
                    string Signo = searchFilters1.TotalComboBoxEdit.Text.ToString();
                    string Cantidad = Convert.ToDecimal(searchFilters1.CantidadTextEdit.Value).ToString();
                                       

                    Hashtable parametros = new Hashtable();
                    parametros.Add("@TIPOFECHA", FechaTipo);
                    // @Anio is passed as an int here, while the page query passes it as text.
                    parametros.Add("@Anio", Anio);
                    parametros.Add("@Mes", Mes);
                    parametros.Add("@FHAINI", FCHInicial);
                    parametros.Add("@FHAFIN", FCHFinal);
                    parametros.Add("@Origen", Origen);
                    parametros.Add("@Tipo", TipoComprobante);
                    parametros.Add("@RFCEmisor", RFCEmisor);
                    parametros.Add("@RFCReceptor", RFCReceptor);
                    parametros.Add("@Estatus", Estatus);
                    parametros.Add("@UUID", UUID);
                    parametros.Add("@Serie", Serie);
                    parametros.Add("@Folio", Folio);
                    parametros.Add("@Signo", Signo);
                    parametros.Add("@Cantidad", Cantidad);

                    // A new empty table is set first, so with neither satellite the FINISHED step
                    // carries an empty summary.
                    dtdataResumenMensual = new DataTable();

                    if(CurrentSatellite.ToString()==xANC110012.SatelliteType.AuditaNET.ToString())
                    {
                        dtdataResumenMensual = gMaestraBAL.GetResumenMensualBusquedaAvanzadaMejoradaSAT(parametros);
                    }

                    if (CurrentSatellite.ToString() == xANC110012.SatelliteType.Guardata.ToString())
                    {
                        dtdataResumenMensual = gMaestraBAL.GetResumenMensualBusquedaAvanzadaMejorada(parametros);
                    }

                    // The summary is handed back through the callback rather than returned.
                    // Callback_GralCallBack then fills the pivot.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED", Obj = dtdataResumenMensual }); 
                    
                }
                catch (Exception ex)
                {
                    MessageBoxShow(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            });
        }

        /// <summary>
        /// Runs the paged invoice query on a worker thread and hands the table back through
        /// callback2. Origins are narrowed to those that have a focused grouping, and document
        /// types to those that belong to a focused grouping and were also checked in the filter.
        /// </summary>
        private Task SearchData(xANC110012.SatelliteType currentSatellite_, List<int> AgrupacionIdList, List<CLS_AgrupacionesInfo> AgrupacionesList,
            String FechaTipo, String Mes, String Anio,
            String FCHInicial, String FCHFinal, String origenes,
            String TipoComprobante, String Estatus, String UUID,
            String RFCEmisor, String RFCReceptor, String Serie, string Folio,
            int NumPagina, int TotalFilas)
        {
            return Task.Run(() =>
            {
                Thread.Sleep(100);
                try
                {
                    // For example, if every focused grouping has origin Clientes, then Proveedores
                    // and Recibos de Nómina are removed, and only Clientes reaches the query.
                    bool ExisteAgrupacionClientes = false;
                    bool ExisteAgrupacionProveedores = false;
                    bool ExisteAgrupacionRecibos = false;
                    foreach (var Agrupacion in AgrupacionIdList)
                    {
                        if(AgrupacionesList.Exists(x=>x.Origen== "Clientes" && x.Id == Agrupacion))
                        {
                            ExisteAgrupacionClientes = true;
                        }

                        if(AgrupacionesList.Exists(x => x.Origen == "Proveedores" && x.Id == Agrupacion))
                        {
                            ExisteAgrupacionProveedores = true;
                        }

                        if(AgrupacionesList.Exists(x => x.Origen == "Recibos de Nómina" && x.Id == Agrupacion))
                        {
                            ExisteAgrupacionRecibos = true;
                        }
                    }

                    // Each origin that is kept is also recorded once in OrigenesConsultados.
                    if(!ExisteAgrupacionClientes)
                    {
                        origenes=RemoveOrigen(origenes, "Clientes");
                    }
                    else
                    {
                        AddOrigen("Clientes");
                    }

                    if(!ExisteAgrupacionProveedores)
                    {
                        origenes = RemoveOrigen(origenes, "Proveedores");
                    }
                    else
                    {
                        AddOrigen("Proveedores");
                    }

                    if(!ExisteAgrupacionRecibos)
                    {
                        origenes = RemoveOrigen(origenes, "Recibos de Nómina");
                    }
                    else
                    {
                        AddOrigen("Recibos de Nómina");
                    }

                    #region Buscar Tipos de Comprobantes que deben filtrarse por las agrupaciones
                    List<string> listaTiposComprobantes = new List<string>();
                    foreach (var AgrupacionId in AgrupacionIdList)
                    {
                        var desc = AgrupacionesList.FirstOrDefault(x => x.Id == AgrupacionId);
                        // TipoComprobante is the quoted list from the filter, so "'ingreso',
                        // 'pago'" admits a grouping of type ingreso. Two groupings of the same
                        // type add it twice, giving "'ingreso','ingreso'".
                        if (desc != null && TipoComprobante.Contains(desc.TipoComprobante))
                        {
                            listaTiposComprobantes.Add(desc.TipoComprobante);
                        }
                    }

                    List<string> listaCadenas = listaTiposComprobantes.Select(p => "'" + p + "'").ToList();
                    // Joined with "," and no space, unlike the filter's ", " list.
                    string comprobantesSeleccionados = String.Join(",", listaCadenas);
                    // When no type qualifies, "''" is sent rather than an empty string, so no type
                    // matches.
                    comprobantesSeleccionados = string.IsNullOrWhiteSpace(comprobantesSeleccionados) ? "''" : comprobantesSeleccionados;
                    #endregion

                    string Signo = searchFilters1.TotalComboBoxEdit.Text.ToString();
                    string Cantidad = Convert.ToDecimal(searchFilters1.CantidadTextEdit.Value).ToString();

                    // Page numbers below 1 are normalised. A negative page such as -2 loses its
                    // sign and becomes 2, and 0 becomes 1.
                    if (NumPagina < 0)
                    {
                        NumPagina = int.Parse(PROCNASA.Funciones.RemoveSpecialCharacters(NumPagina.ToString()));
                    }

                    if (NumPagina == 0)
                    {
                        NumPagina = 1;
                    }
                    

                    // With no origins left there is no query. The previous table is emptied and
                    // still reported as FINISHED, so the grid shows no rows.
                    if (string.IsNullOrWhiteSpace(origenes))
                    {
                        if (dtComprobantesImp != null && dtComprobantesImp.Rows.Count > 0)
                        {
                            dtComprobantesImp.Rows.Clear();
                        }
                    }
                    else
                    {
                        Hashtable parametros = new Hashtable();
                        parametros.Add("@TIPOFECHA", FechaTipo);
                        parametros.Add("@Anio", Anio);
                        parametros.Add("@Mes", Mes);
                        parametros.Add("@FHAINI", FCHInicial);
                        parametros.Add("@FHAFIN", FCHFinal);
                        parametros.Add("@Origen", origenes);
                        parametros.Add("@Tipo", comprobantesSeleccionados);
                        parametros.Add("@RFCEmisor", RFCEmisor);
                        parametros.Add("@RFCReceptor", RFCReceptor);
                        parametros.Add("@Estatus", Estatus);
                        parametros.Add("@UUID", UUID);
                        parametros.Add("@Serie", Serie);
                        parametros.Add("@Folio", Folio);
                        parametros.Add("@Signo", Signo);
                        parametros.Add("@Cantidad", Cantidad);
                        // @NUMPAGINA and @Paginar carry the normalised page number and the page
                        // size from the caller.
                        parametros.Add("@NUMPAGINA", NumPagina);
                        parametros.Add("@Paginar", TotalFilas);
                        
                        if (CurrentSatellite.ToString() == xANC110012.SatelliteType.AuditaNET.ToString())
                        {
                            dtComprobantesImp = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportadosSAT", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                        }

                        if (CurrentSatellite.ToString() == xANC110012.SatelliteType.Guardata.ToString())
                        {
                            dtComprobantesImp = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_rpt_BusquedaAvanzadaMejoradaComprobantesImportados", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                        }
                    }
                    
                    // FINISHED is raised even when no query ran, so the grid and splash are always
                    // reset.
                    callback2.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED", Obj = dtComprobantesImp });
                }
                catch (Exception ex)
                {
                    // Errors are shown but FINISHED is not raised. When a handler awaits this
                    // task, its finally then hides the splash and releases the guard.
                    MessageBoxShow("SearchData: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            });
        }


        /// <summary>
        /// Fetches autocomplete values for a filter from the stored procedure of the satellite. If
        /// the satellite matches neither, an empty table is converted.
        /// </summary>
        public static Task<ICollection> CargarAyuda(string DatosSP, string CampoSeleccionado, string CampoComplemento, xANC110012.SatelliteType currentSatellite)
        {
            // The query runs synchronously on the calling thread. Only the conversion into a
            // collection runs as a task.
            try
            {
                Hashtable parametros = new Hashtable();
                parametros.Add("@DATOSFILTROS", DatosSP);
                DataTable dtayuda = new DataTable();
                if (currentSatellite.ToString() == xANC110012.SatelliteType.AuditaNET.ToString())
                {
                    dtayuda = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_RPT_AUTOAYUDABUSQUEDAAVANZADAMEJORADASAT", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }

                if (currentSatellite.ToString() == xANC110012.SatelliteType.Guardata.ToString())
                {
                    dtayuda = PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("usp_RPT_AUTOAYUDABUSQUEDAAVANZADAMEJORADA", parametros, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                }

                return ConvertDataTableToCollection(dtayuda, CampoSeleccionado, CampoComplemento);
            }
            catch (Exception)
            {

                // The exception is rethrown unchanged, with its stack trace kept.
                throw;
            }
            
        }

        /// <summary>
        /// UUID, series and folio fields produce plain strings. RFC fields produce Estructura items
        /// that pair the RFC with its business name. Any other field yields an empty collection.
        /// </summary>
        public static Task<ICollection> ConvertDataTableToCollection(DataTable dtayuda, string CampoSeleccionado, string CampoComplemento)
        {
            var collection = new ArrayList();
            if (CampoSeleccionado == "UUIDSAT" || CampoSeleccionado == "SERIESAT" || CampoSeleccionado == "FOLIOSAT" || CampoSeleccionado == "UUID" || CampoSeleccionado == "SERIE" || CampoSeleccionado == "FOLIO")
            {
                return Task.Run<ICollection>(() =>
                {
                    // Each value is read by the selected column name, so the table needs a column
                    // with exactly that name.
                    foreach (DataRow oRow in dtayuda.Rows)
                    {
                        string Dato = oRow[CampoSeleccionado].ToString();
                        collection.Add(Dato);
                    }

                    return collection;
                });
            }
            else
            {
                if (CampoSeleccionado == "RFCEMISORSAT" || CampoSeleccionado == "RFCRECEPTORSAT" || CampoSeleccionado == "RFCEMISOR" || CampoSeleccionado == "RFCRECEPTOR")
                {
                    // The complement column supplies the business name, so RFC lookups need both
                    // columns in the table.
                    return Task.Run<ICollection>(() => dtayuda.AsEnumerable().Select(row => new Estructura
                    {
                        RAZONSOCIAL = row[CampoComplemento].ToString(),
                        RFC = row[CampoSeleccionado].ToString()
                    }).Cast<Estructura>().ToList());
                }
                else
                {
                    return Task.Run<ICollection>(() =>
                    {
                        return collection;
                    });
                }
            }
        }

        //Carga Paginaciones
        private void CargarPaginas()
        {
            try
            {
                // A page or summary thread that is still running, or a handler holding the guard,
                // makes this return without loading.
                if (callback2.ThreadToRun != null && callback2.ThreadToRun.IsAlive == true)
                {
                    return;
                }

                if (bEnableEvents == false)
                {
                    return;
                }

                this.bEnableEvents = false;

                ComprobantesGridControl.DataSource = null;
                this.permitirEjecucionSelectionChanged = false;

                if (callback.ThreadToRun != null && callback.ThreadToRun.IsAlive == true)
                {
                    return;
                }

                //Cargando Grid Control
                var datosFechas = ObtenerTipoDefechaBusqueda();
                string FechaTipo = datosFechas.FechaTipo;
                string Anio = datosFechas.Anio;
                string Mes = datosFechas.Mes;
                string FCHInicial = datosFechas.FechaInicial; 
                string FCHFinal = datosFechas.FechaFinal;

                string Origen = ObtenerOrigen();
                string TipoComprobante = ObtenerTipoComprobante();
                string Estatus = ObtenerEstatus();
                string RFCEmisor = ObtenerRFCEmisor();
                string RFCReceptor = ObtenerRFCReceptor();
                string UUID = ObtenerUUID();
                string Serie = ObtenerSerie();
                string Folio = ObtenerFolio();

                this.Splash.Show("Espere un momento", "Cargando comprobantes...");

                int numPagina = ctrL_Paginacion1.GetPageNumber();
                int FilasPorPagina = ElementosPorPagina.GetVarEnvRowsPerPage();

                var currentSatellite_ = CurrentSatellite;
                var AgrupacionIdList = ctrL_GeneralAgrupaciones1.AgrupacionIdList;
                var agrupacionesList_ = AgrupacionesList;

                // The thread given to callback2.RunMethod only calls SearchData, which starts its
                // own task and returns without waiting for it. The page arrives through
                // Callback_GralCallBack2.
                callback2.RunMethod(new Thread(() =>
                {
                    SearchData(currentSatellite_, AgrupacionIdList, agrupacionesList_,
                        FechaTipo, Mes, Anio,
                        FCHInicial, FCHFinal, Origen,
                        TipoComprobante, Estatus, UUID,
                        RFCEmisor, RFCReceptor, Serie, Folio,
                        numPagina, FilasPorPagina);
                }));
            }
            catch (Exception ex)
            {
                bEnableEvents = true;
                MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Returns the checked origins as a quoted, comma-separated list with no spaces, for
        /// example "'Clientes','Recibos de Nómina'". RemoveOrigen depends on this exact format. The
        /// order of the combo items has to match nombreOrigen.
        /// </summary>
        private string ObtenerOrigen()
        {
            var origen = "";
            string[] nombreOrigen = new string[] { "Clientes", "Proveedores", "Recibos de Nómina" };

            for (int i = 0; i < nombreOrigen.Length; i++)
            {
                if (searchFilters1.OrigenCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                {
                    if (!string.IsNullOrEmpty(origen))
                    {
                        origen += ",";
                    }

                    origen = origen + "'" + nombreOrigen[i] + "'";
                }
            }

            return origen;
        }

        /// <summary>
        /// Returns the checked types as "'ingreso', 'egreso'". The position of each combo item maps
        /// to a name in arrayTiposCompro.
        /// </summary>
        private string ObtenerTipoComprobante()
        {
            var TipoComprobante = "";
            string[] arrayTiposCompro = new string[] { "ingreso", "egreso", "traslado", "pago" };

            for (int i = 0; i < arrayTiposCompro.Length; i++)
            {
                if (searchFilters1.TipoCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                {
                    if (!string.IsNullOrEmpty(TipoComprobante))
                    {
                        TipoComprobante += ", ";
                    }

                    TipoComprobante = TipoComprobante + "'" + arrayTiposCompro[i] + "'";
                }
            }

            return TipoComprobante;
        }

        /// <summary>
        /// The status values are the codes "0" and "1". Status "1" is the one RowStyle paints in
        /// salmon.
        /// </summary>
        private string ObtenerEstatus()
        {
            var Estatus = "";
            String[] ArrEstatus = new string[] { "0", "1" };

            for (int i = 0; i < ArrEstatus.Length; i++)
            {
                if (searchFilters1.EstatusCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                {
                    if (!string.IsNullOrEmpty(Estatus))
                    {
                        Estatus += ", ";
                    }

                    Estatus = Estatus + "'" + ArrEstatus[i] + "'";
                }
            }

            return Estatus;
        }

        /// <summary>
        /// Builds the date filters for the paged query. The month list is quoted, for example "'1',
        /// '3'" for January and March. The three radio checks are independent, so if none is
        /// checked FechaTipo stays empty. The casing used here ("ANIOYMES", "SINESPECIFICAR")
        /// differs from ObtenerTipoDefechaResumen.
        /// </summary>
        private DatosFechasBusqueda ObtenerTipoDefechaBusqueda()
        {
            DatosFechasBusqueda datosFechas = new DatosFechasBusqueda();

            if (searchFilters1.AñoyMesRadioButton.Checked == true)
            {
                // Years before 2010 are refused before any query is sent.
                if (searchFilters1.AñoSpinEdit.Value < 2010)
                {
                    throw new Exception("El año no debe de ser menor a 2010");
                }

                if (searchFilters1.MesCheckedComboBoxEdit.Properties.GetItems().GetCheckedValues()?.Count == 0)
                {
                    throw new Exception("Debe seleccionar por lo menos un Mes");
                }

                // The year is kept as the editor's text, not parsed.
                datosFechas.Anio = searchFilters1.AñoSpinEdit.Text.ToString();

                // Only the length of arrayMeses is used. The value sent is the one-based position,
                // so the fifth item gives '5'.
                String[] arrayMeses = new string[] { "ENERO", "FEBRERO", "MARZO", "ABRIL", "MAYO", "JUNIO", "JULIO", "AGOSTO", "SEPTIEMBRE", "OCTUBRE", "NOVIEMBRE", "DICIEMBRE" };

                for (int i = 0; i < arrayMeses.Length; i++)
                {
                    if (searchFilters1.MesCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    {
                        if (!string.IsNullOrEmpty(datosFechas.Mes))
                        {
                            datosFechas.Mes = datosFechas.Mes + ", ";
                        }

                        datosFechas.Mes = datosFechas.Mes + "'" + (i + 1).ToString() + "'";
                    }
                }

                datosFechas.FechaTipo = "ANIOYMES";
            }

            // This check is not in an else branch, so if both radios were checked, the later
            // FechaTipo would win.
            if (searchFilters1.FechasRadioButton.Checked == true)
            {
                if (!DateTime.TryParse(searchFilters1.FechaInicialDateEdit.Text, out DateTime FCHInicial))
                {
                    throw new Exception("La fecha inicial no tien un formato valido");
                }

                if (!DateTime.TryParse(searchFilters1.FechaFinalDateEdit.Text, out DateTime FCHFinal))
                {
                    throw new Exception("La fecha final no tien un formato valido");
                }

                // Dates are sent as yyyy-MM-dd text, so the stored procedure receives the same
                // format whatever the machine's culture is.
                datosFechas.FechaInicial = FCHInicial.ToString("yyyy-MM-dd");
                datosFechas.FechaFinal = FCHFinal.ToString("yyyy-MM-dd");
                datosFechas.FechaTipo = "Fechas";
            }

            if (searchFilters1.SinespecificarRadioButton.Checked == true)
            {
                datosFechas.FechaTipo = "SINESPECIFICAR";
            }

            return datosFechas;
        }

        /// <summary>
        /// Builds the date filters for the monthly summary. Here the year is an int, and FechaTipo
        /// is "AnioyMes", "Fechas" or "SinEspecificar".
        /// </summary>
        private DatosFechasResumen ObtenerTipoDefechaResumen()
        {
            DatosFechasResumen datosFechas = new DatosFechasResumen();

            if (searchFilters1.AñoyMesRadioButton.Checked == true)
            {
                if (searchFilters1.AñoSpinEdit.Value < 2010)
                {
                    throw new Exception("El año no debe de ser menor a 2010");
                }

                if (searchFilters1.MesCheckedComboBoxEdit.Properties.GetItems().GetCheckedValues()?.Count == 0)
                {
                    throw new Exception("Debe seleccionar por lo menos un Mes");
                }

                // The year is parsed to an int from the editor's text.
                datosFechas.Anio = int.Parse(searchFilters1.AñoSpinEdit.Text.ToString());

                String[] arrayMeses = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };

                for (int i = 0; i < arrayMeses.Length; i++)
                {
                    if (searchFilters1.MesCheckedComboBoxEdit.Properties.Items[i].CheckState == CheckState.Checked)
                    {
                        if (!string.IsNullOrEmpty(datosFechas.Mes))
                        {
                            datosFechas.Mes = datosFechas.Mes + ", ";
                        }

                        datosFechas.Mes = datosFechas.Mes + "'" + arrayMeses[i] + "'";
                    }
                }

                datosFechas.FechaTipo = "AnioyMes";
            }
            else
            {
                // The modes form an else chain here. Year-and-month takes precedence, and any case
                // other than Fechas becomes SinEspecificar.
                if (searchFilters1.FechasRadioButton.Checked == true)
                {
                    if (!DateTime.TryParse(searchFilters1.FechaInicialDateEdit.Text, out DateTime FCHInicial))
                    {
                        throw new Exception("La fecha inicial no tien un formato valido");
                    }

                    if (!DateTime.TryParse(searchFilters1.FechaFinalDateEdit.Text, out DateTime FechaFinal))
                    {
                        throw new Exception("La fecha final no tien un formato valido");
                    }

                    datosFechas.FechaInicial = FCHInicial.ToString("yyyy-MM-dd");
                    datosFechas.FechaFinal = FechaFinal.ToString("yyyy-MM-dd");
                    datosFechas.FechaTipo = "Fechas";
                }                
                else
                {
                    datosFechas.FechaTipo = "SinEspecificar";
                }
            }

            return datosFechas;
        }

        /// <summary>
        /// Each comma-separated entry is trimmed, escaped and quoted. For example, "AAA010101AAA,
        /// BBB" becomes "'AAA010101AAA', 'BBB'". An empty box is passed through as an empty string.
        /// </summary>
        private string ObtenerRFCEmisor()
        {
            string RFCEmisor;

            if (!string.IsNullOrEmpty(searchFilters1.RFCEmisorLookUpEdit.Text))
            {
                string[] items = searchFilters1.RFCEmisorLookUpEdit.Text.ToString().Split(',');
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = "'" + PROCNASA.Funciones.sqlEscape(items[i].Trim()) + "'";
                }

                RFCEmisor = String.Join(", ", items);
            }
            else
            {
                RFCEmisor = searchFilters1.RFCEmisorLookUpEdit.Text.ToString();
            }

            return RFCEmisor;
        }

        /// <summary>
        /// Same quoting as ObtenerRFCEmisor, applied to the receiver box.
        /// </summary>
        private string ObtenerRFCReceptor()
        {
            string RFCReceptor;

            if (!string.IsNullOrEmpty(searchFilters1.RFCReceptorLookUpEdit.Text))
            {
                string[] items = searchFilters1.RFCReceptorLookUpEdit.Text.ToString().Split(',');
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = "'" + PROCNASA.Funciones.sqlEscape(items[i].Trim()) + "'";
                }

                RFCReceptor = String.Join(", ", items);
            }
            else
            {
                RFCReceptor = searchFilters1.RFCReceptorLookUpEdit.Text.ToString();
            }

            return RFCReceptor;
        }

        /// <summary>
        /// Same quoting. A trailing comma leaves an empty entry, so "x," becomes "'x', ''".
        /// </summary>
        private string ObtenerUUID()
        {
            string UUID;

            if (!string.IsNullOrEmpty(searchFilters1.UUIDLookUpEdit.Text))
            {
                string[] items = searchFilters1.UUIDLookUpEdit.Text.ToString().Split(',');

                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = "'" + PROCNASA.Funciones.sqlEscape(items[i].Trim()) + "'";
                }

                UUID = String.Join(", ", items);
            }
            else
            {
                UUID = searchFilters1.UUIDLookUpEdit.Text.ToString();
            }

            return UUID;
        }

        /// <summary>
        /// Series are quoted the same way, so "A, B" becomes "'A', 'B'".
        /// </summary>
        private string ObtenerSerie()
        {
            string Serie;

            if (!string.IsNullOrEmpty(searchFilters1.SerieLookUpEdit.Text))
            {
                string[] items = searchFilters1.SerieLookUpEdit.Text.ToString().Split(',');
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = "'" + PROCNASA.Funciones.sqlEscape(items[i].Trim()) + "'";
                }

                Serie = String.Join(", ", items);
            }
            else
            {
                Serie = searchFilters1.SerieLookUpEdit.Text.ToString();
            }

            return Serie;
        }

        /// <summary>
        /// Folios are quoted as text too, so "100, 101" becomes "'100', '101'".
        /// </summary>
        private string ObtenerFolio()
        {
            string Folio;
            if (!string.IsNullOrEmpty(searchFilters1.FolioLookUpEdit.Text))
            {
                string[] items = searchFilters1.FolioLookUpEdit.Text.ToString().Split(',');
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = "'" + PROCNASA.Funciones.sqlEscape(items[i].Trim()) + "'";
                }

                Folio = String.Join(", ", items);
            }
            else
            {
                Folio = searchFilters1.FolioLookUpEdit.Text.ToString();
            }

            return Folio;
        }

        /// <summary>
        /// Writes one XML file per row into a folder the user picks. Rows are looked up again by
        /// UUID, so only the "UUID" column of the table is read. Rows that are marked not found, or
        /// that have no XML, are counted and reported at the end. A row with ID 0 is skipped
        /// without being counted.
        /// </summary>
        private void ExportarXML(DataTable ComprobantesaDescargar)
        {
            try
            {
                string strerrorListDocs = "";

                if (ComprobantesaDescargar != null && ComprobantesaDescargar.Rows.Count > 0)
                {
                    // The wait form is shown before the folder dialog and stays up while the
                    // dialog is open.
                    if (splashScreenManager1.IsSplashFormVisible == false)
                    {
                        splashScreenManager1.ShowWaitForm();
                    }

                    splashScreenManager1.SetWaitFormDescription("Iniciando la exportacion...");

                    string strDirectorio = "";
                    FolderBrowserDialog FBD = new FolderBrowserDialog();
                    // The dialog starts at the user profile folder only for this one license
                    // serial. For any other serial it keeps its default root.
                    if (PROCNASA.GLOBAL.CONFIG.LicenseSerial == "XXXX-XXXX-XXXX-0000")
                    {
                        FBD.RootFolder = Environment.SpecialFolder.UserProfile;
                    }

                    // The dialog's result is not checked. Only SelectedPath decides whether
                    // anything is exported.
                    FBD.ShowDialog();
                    strDirectorio = FBD.SelectedPath;

                    int iInvalidCount = 0;
                    int iNullOrEmptyCount = 0;
                    int iProgreso = 0;

                    // An empty path means the dialog was cancelled. In that case nothing is
                    // exported and no message is shown.
                    if (!string.IsNullOrEmpty(strDirectorio))
                    {
                        // Records are looked up through a SAT master object whatever the
                        // satellite. The XML text comes from CurrentSettings.m_gMaestraBAL.
                        CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();

                        foreach (object drow in ComprobantesaDescargar.Rows)
                        {
                            string UUID = ((DataRow)drow)["UUID"].ToString();

                            var maestra = gMaestraBAL.GetCFDIByUUID(UUID);
                            // iProgreso counts every row, skipped ones included, so the third row
                            // of ten shows "Exportando [3 de 10]".
                            iProgreso++;

                            // A null lookup result is skipped without being counted.
                            if (maestra != null)
                            {
                                if (maestra.uuid == "No se encontro el UUID")
                                {
                                    iInvalidCount++;
                                    continue;
                                }

                                if (maestra.RazonSocialEmisor == "No se encontro el RFC")
                                {
                                    iInvalidCount++;
                                    continue;
                                }

                                if (maestra.RazonSocialReceptor == "No se encontro el RFC")
                                {
                                    iInvalidCount++;
                                    continue;
                                }

                                if (maestra.ID != 0)
                                {
                                    try
                                    {
                                        splashScreenManager1.SetWaitFormCaption(string.Format("Exportando [{0} de {1}]", iProgreso, ComprobantesaDescargar.Rows.Count));
                                        splashScreenManager1.SetWaitFormDescription(string.Format("Exportando [{0}] ...", maestra.uuid));

                                        string strXML = CurrentSettings.m_gMaestraBAL.GetGenericXML(maestra.uuid);

                                        if (!string.IsNullOrEmpty(strXML))
                                        {
                                            // Removes whitespace between tags before writing. For
                                            // example, ">\r\n  <" becomes "><", so the file holds
                                            // the XML on one line.
                                            strXML = System.Text.RegularExpressions.Regex.Replace(strXML, @">\s+<", "><");
                                            // The file name follows the output name format in the
                                            // settings. StreamWriter overwrites an existing file
                                            // of that name and writes UTF-8.
                                            using (System.IO.StreamWriter StreamWriterLocal = new System.IO.StreamWriter(System.IO.Path.Combine(strDirectorio, string.Format("{0}.xml", CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(maestra, CurrentSettings.OutputNameFormat)))))
                                            {
                                                StreamWriterLocal.Write(strXML);
                                                StreamWriterLocal.Close();
                                            }
                                        }
                                        else
                                        {
                                            // An empty XML is counted and the row is skipped.
                                            if (string.IsNullOrEmpty(strXML))
                                            {
                                                iNullOrEmptyCount++;
                                                continue;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Each failing row overwrites this message, so only the
                                        // last failure is shown. It is raised after the loop,
                                        // which means the files that did succeed have already been
                                        // written.
                                        strerrorListDocs = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1} {2}", maestra.uuid, ex.Message, ex.StackTrace);
                                    }
                                }
                            }
                        }//End Foreach

                        // Raising here skips the summary message boxes, so the user sees only the
                        // collected error text.
                        if (!string.IsNullOrEmpty(strerrorListDocs))
                        {
                            throw new Exception(strerrorListDocs);
                        }

                        if (splashScreenManager1.IsSplashFormVisible == true)
                        {
                            splashScreenManager1.CloseWaitForm();
                        }

                        int iTotalerrores = iInvalidCount + iNullOrEmptyCount;

                        // With three skipped rows the message reads "No se descargaron 3
                        // archivos".
                        if (iTotalerrores == 1)
                        {
                            MessageBox.Show("Descarga completada, No se descargo 1 archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        if (iTotalerrores > 1)
                        {
                            MessageBox.Show("Descarga completada, No se descargaron " + iTotalerrores.ToString() + " archivos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        if (iTotalerrores == 0)
                        {
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (splashScreenManager1.IsSplashFormVisible == true)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Exports one PDF per row into a chosen folder. A stored PDF attachment is used when the
        /// row has one (IdPDF &gt; 0). Otherwise the Crystal report for the row's origin is
        /// rendered. Both report documents are loaded once before the loop and reused for every
        /// row.
        /// </summary>
        private void ExportarPDF(DataTable ComprobantesaDescargar)
        {
            try
            {
                int iInvalidCount = 0;
                int iNullsqlcb = 0;

                string strerrorListDocs = "";

                if (ComprobantesaDescargar != null && ComprobantesaDescargar.Rows.Count > 0)
                {
                    string strDirectorio = "";
                    FolderBrowserDialog FBD = new FolderBrowserDialog();
                    // A cancelled dialog leaves SelectedPath empty, and nothing is exported.
                    FBD.ShowDialog();
                    strDirectorio = FBD.SelectedPath;

                    if (!string.IsNullOrEmpty(strDirectorio))
                    {
                        if (splashScreenManager1.IsSplashFormVisible == false)
                        {
                            splashScreenManager1.ShowWaitForm();
                            splashScreenManager1.SetWaitFormCaption("Exportando PDF");
                            splashScreenManager1.SetWaitFormDescription("...");
                        }

                        CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL rpt = new CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
                        // If either report lookup returns null, reading its Id below throws, and
                        // the catch ends the export.
                        CoreFoundation.eBook.EntityObjects.CLS_ReportInfo reportComprobantes = rpt.GetReport(this.CurrentSettings.ReportNamegComprobante);
                        CoreFoundation.eBook.EntityObjects.CLS_ReportInfo reportRecibos = rpt.GetReport(this.CurrentSettings.ReportNamegRecibos);
                        // The .rpt files are found under the RPT folder next to the executable.
                        string rptFileReportRecibo = rpt.GetRPTFilePath(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "RPT"), reportRecibos.Id);
                        string rptFileReportComprobante = rpt.GetRPTFilePath(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "RPT"), reportComprobantes.Id);

                        CrystalDecisions.CrystalReports.Engine.ReportDocument customReportRecibos = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(rptFileReportRecibo, null);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument customReportComprobantes = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(rptFileReportComprobante, null);

                        // These two values carry over from earlier rows. If a row has no exchange
                        // rate text, the previous row's rate is kept.
                        var TipoCambio = 0.0;
                        var versionCFDI_ = "";

                        CrystalDecisions.CrystalReports.Engine.ReportDocument customReport = null;
                        CLS_QRCodeBAL qrBAL = new CLS_QRCodeBAL();
                        LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteInfo cfdiInfo = new LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteInfo();
                        var gMaestraBAL = new CLS_gMaestraSAT_BAL();

                        for (int i = 0; i < ComprobantesaDescargar.Rows.Count; i++)
                        {
                            // The fourth row of ten shows "4 de 10".
                            splashScreenManager1.SetWaitFormDescription(string.Format("{0} de {1}", i + 1, ComprobantesaDescargar.Rows.Count));
                            string UUID = ComprobantesaDescargar.Rows[i]["UUID"].ToString();
                            var maestra2 = gMaestraBAL.GetCFDIByUUID(UUID);

                            if (maestra2 != null)
                            {
                                var exchange = maestra2.TipoDeCambio.ToString();
                                if (exchange!=null && exchange!=string.Empty)
                                {
                                    TipoCambio = Convert.ToDouble(exchange.ToString());
                                }
                                
                            }

                            if (maestra2 != null)
                            {
                                if (maestra2.VersionCFDI != null)
                                {
                                    versionCFDI_ = maestra2.VersionCFDI.ToString();
                                }
                                else
                                {
                                    versionCFDI_ = "";
                                }
                            }

                            // The rate and version are written back onto the entity before the
                            // file name and QR code are built from it.
                            maestra2.TipoDeCambio = TipoCambio;
                            maestra2.VersionCFDI = versionCFDI_;

                            // The file name is built before the marker checks, from the entity
                            // with its rate and version already written back.
                            string strFileName = string.Format("{0}.PDF", CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(maestra2, CurrentSettings.OutputNameFormat));
                            string FilePath = System.IO.Path.Combine(strDirectorio, strFileName);

                            if (maestra2.uuid == "No se encontro el UUID")
                            {
                                iInvalidCount++;
                                continue;
                            }

                            if (maestra2.RazonSocialEmisor == "No se encontro el RFC")
                            {
                                iInvalidCount++;
                                continue;
                            }

                            if (maestra2.RazonSocialReceptor == "No se encontro el RFC")
                            {
                                iInvalidCount++;
                                continue;
                            }

                            if (maestra2.ID != 0)
                            {
                                cfdiInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(maestra2.ID);

                                if (cfdiInfo != null)
                                {
                                    if (!string.IsNullOrEmpty(cfdiInfo.SelloCFD))
                                    {
                                        if (cfdiInfo != null)
                                        {
                                            // The QR code row is stored under BookId and the
                                            // record ID before rendering, because the report reads
                                            // it. It is removed again after the file is written.
                                            qrBAL.BuildAndInsertQRCode(BookId, maestra2.ID, maestra2.Total, maestra2.TipoDeCambio, maestra2.VersionCFDI, cfdiInfo.SelloCFD, maestra2.RFCEmisor, maestra2.RFCReceptor, maestra2.uuid, 2);
                                        }

                                        // A stored attachment is copied as it is. If its lookup
                                        // returns nothing, no file is written and the row is not
                                        // counted.
                                        if (maestra2.IdPDF > 0)
                                        {
                                            CoreFoundation.eBook.EntityObjects.CLS_FileAttachInfo fileAttach = new CoreFoundation.eBook.EntityObjects.CLS_FileAttachInfo();
                                            fileAttach = new CoreFoundation.eBook.BusinessLayer.CLS_FileAttach().GetFileAttach(maestra2.IdPDF, true);
                                            if (fileAttach != null && fileAttach.Id > 0)
                                            {
                                                PROCNASA.BusinessLayer.CLS_FileAccess.WriteFile(FilePath, fileAttach.FileData);
                                            }
                                        }
                                        else
                                        {
                                            //Check if is Recibos
                                            if (string.Equals(maestra2.Origen.Trim(), "Recibos de Nómina".Trim()))
                                            {
                                                customReport = customReportRecibos;
                                            }
                                            else
                                            {
                                                customReport = customReportComprobantes;
                                            }

                                            // Only the parameter changes between rows. The same
                                            // loaded document renders each record in turn.
                                            customReport.SetParameterValue("@gMaestraIds", maestra2.ID.ToString());
                                            customReport.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, FilePath);                                            
                                        }                                        

                                        // The QR row is deleted whichever path produced the file,
                                        // so no QR rows stay behind for exported records.
                                        qrBAL.DeleteQRCode(BookId, maestra2.ID);
                                    }
                                    else
                                    {
                                        // A record without a seal is counted and skipped before
                                        // any QR row is stored.
                                        if (string.IsNullOrEmpty(cfdiInfo.SelloCFD))
                                        {
                                            iNullsqlcb++;
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // A null comprobante is counted in the same way as a missing
                                    // seal.
                                    iNullsqlcb++;
                                    continue;
                                }
                            }
                        }

                        // Both report documents are closed only after the loop ends. An exception
                        // raised inside the loop bypasses these lines.
                        customReportRecibos.Close();
                        customReportRecibos.Dispose();
                        customReportRecibos = null;
                        customReportComprobantes.Close();
                        customReportComprobantes.Dispose();
                        customReportComprobantes = null;

                        if (splashScreenManager1.IsSplashFormVisible == true)
                        {
                            splashScreenManager1.CloseWaitForm();
                        }

                        if (!string.IsNullOrEmpty(strerrorListDocs))
                        {
                            throw new Exception(strerrorListDocs);
                        }

                        int iTotalErrores = iInvalidCount + iNullsqlcb;

                        // The skipped rows of both kinds are added together, so one message gives
                        // the total.
                        if (iTotalErrores == 1)
                        {
                            MessageBox.Show("Descarga completada, No se descargo 1 archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        if (iTotalErrores > 1)
                        {
                            MessageBox.Show("Descarga completada, No se descargaron " + iTotalErrores.ToString() + " archivos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        if (iTotalErrores == 0)
                        {
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                if (splashScreenManager1.IsSplashFormVisible == true)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Exports the full result table through a hidden grid. The two internal columns are
        /// dropped first so they do not appear in the workbook. Any failure, including a missing
        /// column, is only written to the console.
        /// </summary>
        private void ExportarEXCEL(DataTable ComprobantesaDescargar)
        {
            try
            {
                if (ComprobantesaDescargar != null && ComprobantesaDescargar.Rows.Count > 0)
                {
                    // Both .xlsx and .xls are offered, and the chosen name is passed unchanged to
                    // ExportDx2ExcelFile.
                    SaveFileDialog sfd = new SaveFileDialog()
                    {
                        Title = "Guardar archivo de Excel",
                        Filter = "Documentos de Excel(.xlsx)|*.xlsx|Documentos de Excel 97(.xls)|*.xls"
                    };

                    // Cancelling leaves FileName empty, and nothing is exported.
                    sfd.ShowDialog();
                    string outputFileName;
                    outputFileName = sfd.FileName;

                    if (!string.IsNullOrEmpty(outputFileName))
                    {
                            // The hidden grid is added to the form's controls and bound to the
                            // table, and the export reads from it.
                            DevExpress.XtraGrid.GridControl gridControl1 = new DevExpress.XtraGrid.GridControl();
                            DevExpress.XtraGrid.Views.Grid.GridView gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView(gridControl1);
                            Controls.Add(gridControl1);
                            gridControl1.Visible = false;

                            // Remove throws if the column is absent. That exception is caught
                            // below and no file is produced.
                            ComprobantesaDescargar.Columns.Remove("AgrupacionID");
                            // Removing the columns changes the caller's table itself, not a copy.
                            ComprobantesaDescargar.Columns.Remove("IDPDF");
                            gridControl1.DataSource = ComprobantesaDescargar;

                            LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel.ExportDx2ExcelFile(gridControl1, outputFileName);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Excepción: " + ex.Message);
            }
        }        

        #endregion        
    }
}
