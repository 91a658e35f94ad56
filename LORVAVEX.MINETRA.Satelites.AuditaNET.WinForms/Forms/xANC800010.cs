/*
 * Shows the payroll receipts for one month and year, split into current ("Vigente") and cancelled
 * ("Cancelado") records, with ribbon actions to view, download and export them. On first
 * activation, InitialProcess reads the start-up properties and calls LoadNominasData, which runs
 * SearchData on a worker thread through callback2. SearchData fetches only the categories not yet
 * consulted, appends them to the VigentesList and CanceladosList caches and builds the two summary
 * rows. It then sends a FINISHED event whose handler, Callback_GralCallBack2, adds tax columns,
 * converts the amounts once per record and binds both grids. The toggles re-enter the same path,
 * and the Consulted flags stop a category from being queried twice in one form instance.
 * CurrentSatellite must be set before Load; Anio, MesNumero and VerCancelados must be set before
 * the first activation.
 */
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC800010 : eBookGeneralRibbonForm
    {
        #region Public Vars

        /// <summary>
        /// Chooses which configuration, report names and business-layer objects
        /// LoadSettingsSatellite installs. An unset CurrentSatellite property holds 0, which is
        /// Guardata.
        /// </summary>
        public enum SatelliteType
        {
            Guardata = 0,
            AuditaNET = 1
        }

        /// <summary>
        /// Settings for one satellite, built by LoadSettingsSatellite and read through
        /// CurrentSettings by the load, report and download code. The BAL fields hold either the
        /// base classes or their SAT-specific subclasses.
        /// </summary>
        public class GeneralSettings
        {
            #region Public Vars

            /// <summary>
            /// Format passed to NominasBAL.GetMaestraOutputFileName to name the downloaded XML and
            /// PDF files.
            /// </summary>
            public string OutputNameFormat;
            /// <summary>
            /// Report looked up by name for comprobante PDFs in the PDF download.
            /// </summary>
            public string ReportNamegComprobante;
            public string ReportNamegRecibos;
            public string SatelliteName;
            /// <summary>
            /// Set to "0" when the configuration has no project id.
            /// </summary>
            public string IdEspirit;
            public int TipoMigracion;
            /// <summary>
            /// When false, the FINISHED handler hides both Espirit ribbon buttons.
            /// </summary>
            public bool ImportEspirit;
            /// <summary>
            /// ShowTaxes gates all tax loading in SearchData. ShowTaxesSum takes precedence over
            /// ShowTaxesDetail when choosing the main tax query.
            /// </summary>
            public bool ShowTaxes;
            public bool ShowTaxesDetail;
            public bool ShowTaxesSum;
            public CLS_GruposComprobantesBAL GruposBAL;
            public CLS_GruposNombresBAL GruposNombresBAL;
            public CLS_gMaestraBAL m_gMaestraBAL;
            public CLS_AgrupacionesBAL AgrupacionesBAL;
            public CLS_gComprobanteBAL ComprobanteBAL;
            public CLS_ReciboBAL ReciboBAL;
            /// <summary>
            /// Field-name set handed to NominasBAL.GetEntityObjectsbyMesAño, either the base set or
            /// the SAT subclass.
            /// </summary>
            public CLS_gMaestraInfo.FieldNames FieldsMaestra;

            #endregion
        }

        /// <summary>
        /// Created anew on every LoadNominasData call, and used by Ver XML to fetch the XML. Ver
        /// XML therefore needs a load to have started first.
        /// </summary>
        private CLS_gMaestraSAT_BAL gMaestraSAT_BAL;
        /// <summary>
        /// List bound to the main grid: current records with ID &gt; 0 plus cancelled records,
        /// sorted by ID. Rebuilt on every FINISHED event.
        /// </summary>
        private List<CLS_gMaestraEspecialNominaInfo> m_gMaestraList;
        /// <summary>
        /// Per-display copies that are emptied on each FINISHED event and refilled only for the
        /// categories currently switched on.
        /// </summary>
        private List<CLS_gMaestraEspecialNominaInfo> m_gMaestraVigeList;
        private List<CLS_gMaestraEspecialNominaInfo> m_gMaestraCancList;
        /// <summary>
        /// Per-invoice tax amounts with ID, IMP and IMPORTE columns. Filled on FINISHED and queried
        /// row by row by the unbound-column handler.
        /// </summary>
        private DataTable dtFacturasImpuestos;
        /// <summary>
        /// Distinct tax names (IMP column). Each one becomes a runtime grid column on FINISHED.
        /// </summary>
        private DataTable dtNombresImpuestos;
        /// <summary>
        /// Wired to Callback_GralCallBack in Load. No background work is run through it in this
        /// class.
        /// </summary>
        private CLS_BackgroundCallBack callback;
        /// <summary>
        /// Runs SearchData on its thread and routes its MESSAGE, ERROR and FINISHED events to
        /// Callback_GralCallBack2. While its thread is alive, LoadNominasData starts nothing new.
        /// </summary>
        private CLS_BackgroundCallBack callback2;
        private CTRL_LoadingSplash LoadingSplash;
        /// <summary>
        /// Consulted flags become true once a category has been requested. SearchData skips
        /// querying a consulted category and reuses the cached list instead. The ERROR handler
        /// resets the flags from the cache sizes.
        /// </summary>
        private bool CanceledConsulted;
        private bool CurrentConsulted;
        /// <summary>
        /// Mirror the two toggles and decide which categories are fetched, summarized and shown.
        /// </summary>
        private bool ShowCurrent;
        private bool ShowCanceled;
        /// <summary>
        /// A value of 0 makes the load use the current year.
        /// </summary>
        private int Year;
        /// <summary>
        /// 2 means both categories, 1 means cancelled only and 0 means current only. Read once by
        /// InitialProcess.
        /// </summary>
        private int InitialStatus;
        /// <summary>
        /// UUID last opened by Ver XML, stored after any numeric suffix is stripped.
        /// </summary>
        private string uuid;
        /// <summary>
        /// Check-box selector on the main grid, created in Load. It supplies the selected rows for
        /// Ver XML and both downloads, and each of those clears it afterwards.
        /// </summary>
        private GridCheckBoxRowSelector TempGridCheckMarkSelection;
        /// <summary>
        /// Its MonitoreoUSR flag decides whether each action is written to the bitácora log.
        /// </summary>
        private CLS_EstuderConfigurationInfo m_objConfig;
        private CLS_Bitacora BitacoraBAL;
        private CLS_ClientConfiguration m_GeneralConfigBAL;
        private CLS_ReportInfo ReportInfo;
        private CLS_GeneralConfig_Info generalConfig;

        #endregion

        #region Public Properties

        /// <summary>
        /// Holds a placeholder until Load calls LoadSettingsSatellite, which replaces it for either
        /// enum value.
        /// </summary>
        public GeneralSettings CurrentSettings { get; set; }
        /// <summary>
        /// Must be set before the form loads, because Load reads it only once to pick the settings.
        /// </summary>
        public SatelliteType CurrentSatellite { get; set; }
        /// <summary>
        /// Write-only. It must be set before the first activation, since InitialProcess starts the
        /// load that reads Year.
        /// </summary>
        public int Anio { set { Year = value; } }
        /// <summary>
        /// Indexes meses, so 1 to 12 give a month name. A value of 0 gives the empty string, which
        /// the load replaces with the current month. Any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int MesNumero { set { Month = meses[value]; } }
        /// <summary>
        /// Maps to the initial toggle states as described for InitialStatus. Any value other than
        /// 0, 1 or 2 leaves both toggles off.
        /// </summary>
        public int VerCancelados { set { InitialStatus = value; } }
        public int SesionId { get; set; }

        #endregion

        /// <summary>
        /// Cumulative caches. SearchData appends to them, and nothing in this class clears them, so
        /// each category is fetched once per form instance. The FINISHED dictionary carries these
        /// same list objects back to the UI thread.
        /// </summary>
        private List<CLS_gMaestraEspecialNominaInfo> VigentesList = new List<CLS_gMaestraEspecialNominaInfo>();
        private List<CLS_gMaestraEspecialNominaInfo> CanceladosList = new List<CLS_gMaestraEspecialNominaInfo>();
        /// <summary>
        /// Field names of the tax columns added at runtime. The unbound-data handler fills only the
        /// columns listed here.
        /// </summary>
        private List<string> columnasNuevas = new List<string>();
        private string NombreReporte = string.Empty;
        private string NameForm = string.Empty;
        /// <summary>
        /// Field initializers run before the constructor body, so the company lookup happens when
        /// the form is created. Its Rfc starts the grid caption.
        /// </summary>
        private CLS_CompaniaInfo CompanyInfo = new CLS_CompaniaBAL().GetCompaniaInfo();
        /// <summary>
        /// Not reassigned in this class, so Ver Formato always picks the receipts report.
        /// </summary>
        private string Origen = "Recibos de Nómina";
        private string Month = string.Empty;
        private CLS_Nominas_BAL NominasBAL = new CLS_Nominas_BAL();
        /// <summary>
        /// Rebuilt by SearchData with exactly two rows, Vigente first and then Cancelado. Bound to
        /// the summary grid on FINISHED.
        /// </summary>
        private List<CLS_Summary_Info> Summary = new List<CLS_Summary_Info>();
        private CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();

        /// <summary>
        /// Compared after Trim and ToUpper, so a currency of " mxn " counts as local and forces a
        /// rate of 1 in ToCurrency.
        /// </summary>
        private readonly string[] MonedasList = new string[] { "MXN", "PESOS" };

        /// <summary>
        /// Index 0 is empty so that a month number from 1 to 12, including DateTime.Now.Month,
        /// indexes its name directly.
        /// </summary>
        private string[] meses = new[]
        {
            "",
            "Enero",
            "Febrero",
            "Marzo",
            "Abril",
            "Mayo",
            "Junio",
            "Julio",
            "Agosto",
            "Septiembre",
            "Octubre",
            "Noviembre",
            "Diciembre"
        };



        #region Constructor

        /// <summary>
        /// Only builds the designer controls. Data setup happens in Load and on the first Activated
        /// event.
        /// </summary>
        public xANC800010()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes a trailing "-number" group. For example, "A-B-C-D-E-3" becomes "A-B-C-D-E". A
        /// string whose last group does not parse as an int is returned unchanged. A null argument
        /// throws on Split.
        /// </summary>
        internal static string QuitarSufijoNumerico(string uuid)
        {
            var parts = uuid.Split('-');
            int lastPart;

            // A standard 36-character UUID ends in a 12-character group, which exceeds the int
            // range even when it is all digits. TryParse then fails, so an unsuffixed UUID is kept
            // whole.
            if (int.TryParse(parts.Last(), out lastPart))
            {
                return String.Join("-", parts.Take(parts.Length - 1));
            }

            return uuid;
        }

        /// <summary>
        /// Fills CurrentSettings from the configuration of the selected satellite and sets the
        /// ribbon visibility for it. The two branches differ in configuration source, report names,
        /// field names and BAL subclasses. Only the Guardata branch sets TipoMigracion; AuditaNET
        /// leaves it at 0.
        /// </summary>
        private void LoadSettingsSatellite()
        {
            if (CurrentSatellite == SatelliteType.Guardata)
            {
                VerACBarButtonItem.Visibility = BarItemVisibility.Never;
                DescargarACBarButtonItem.Visibility = BarItemVisibility.Never;
                VerPDFBarButtonItem.Visibility = BarItemVisibility.Always;
                CLS_GeneralConfigInfo generalConfig = new CLS_GeneralConfigBAL().GetGeneralConfig();
                GeneralSettings gs = new GeneralSettings();
                gs.SatelliteName = "GUARDATA";
                gs.IdEspirit = string.IsNullOrEmpty(generalConfig.IDProyEspirit) ? "0" : generalConfig.IDProyEspirit;
                gs.OutputNameFormat = generalConfig.ExportNameFormat;
                gs.ImportEspirit = generalConfig.ImportarEspirit;
                gs.ReportNamegComprobante = "GetComprobantes";
                gs.ReportNamegRecibos = "GetRecibos";
                gs.ShowTaxes = generalConfig.MostrarImpuestos;
                gs.ShowTaxesDetail = generalConfig.MostrarImpuestosDet;
                gs.ShowTaxesSum = generalConfig.MostrarImpuestosSum;
                gs.FieldsMaestra = new CLS_gMaestraInfo.FieldNames();
                gs.GruposBAL = new CLS_GruposComprobantesBAL();
                gs.GruposNombresBAL = new CLS_GruposNombresBAL();
                gs.m_gMaestraBAL = new CLS_gMaestraBAL();
                gs.AgrupacionesBAL = new CLS_AgrupacionesBAL();
                gs.ComprobanteBAL = new CLS_gComprobanteBAL();
                gs.ReciboBAL = new CLS_ReciboBAL();
                gs.TipoMigracion = generalConfig.TipoMigracion;
                this.CurrentSettings = gs;
            }

            // Appends " SAT" to the window title and hides the cancel, unmark and AC/PDF view
            // buttons while showing the SAT validation button.
            if (CurrentSatellite == SatelliteType.AuditaNET)
            {
                this.Text = string.Format("{0} {1}", this.Text, "SAT");
                CancelarbarButtonItem.Visibility = BarItemVisibility.Never;
                ValidarVsSATBarButtonItem.Visibility = BarItemVisibility.Always;
                DesmarcarPolizaBarButtonItem.Visibility = BarItemVisibility.Never;

                VerACBarButtonItem.Visibility = BarItemVisibility.Never;
                DescargarACBarButtonItem.Visibility = BarItemVisibility.Never;
                VerPDFBarButtonItem.Visibility = BarItemVisibility.Never;

                CLS_GeneralConfig_Info cfg = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                GeneralSettings gs = new GeneralSettings();
                gs.SatelliteName = "AUDITANET";
                gs.IdEspirit = string.IsNullOrEmpty(cfg.IDProyEspirit) ? "0" : cfg.IDProyEspirit;
                gs.OutputNameFormat = cfg.FormatOutputName;
                gs.ImportEspirit = cfg.ImportarEspirit;
                gs.ReportNamegComprobante = "GetComprobantesSAT";
                gs.ReportNamegRecibos = "GetRecibosSAT";
                gs.ShowTaxes = cfg.MostrarImpuestos;
                gs.ShowTaxesDetail = cfg.MostrarImpuestosDet;
                gs.ShowTaxesSum = cfg.MostrarImpuestosSum;
                gs.FieldsMaestra = new CLS_gMaestraSATFieldNames();
                gs.GruposBAL = new CLS_GruposComprobantesSAT_BAL();
                gs.GruposNombresBAL = new CLS_GruposNombresSAT_BAL();
                gs.m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                gs.AgrupacionesBAL = new CLS_AgrupacionesSAT_BAL();
                gs.ComprobanteBAL = new CLS_gComproanteSAT_BAL();
                gs.ReciboBAL = new CLS_ReciboSAT_BAL();
                this.CurrentSettings = gs;
            }
        }

        /// <summary>
        /// Folds suffixed receipt copies into their base record. For receipts with Origen "Recibos
        /// de Nómina", the amounts are summed per UUID with the suffix stripped. Every UUID longer
        /// than 36 characters is then removed, and each remaining row whose UUID matches a group
        /// key takes that group's totals. The list is changed in place and returned.
        /// </summary>
        List<CLS_gMaestraEspecialNominaInfo> UnionUUIDGenericos(List<CLS_gMaestraEspecialNominaInfo> _MaestraList)
        {
            var uuidSums = _MaestraList
        .Where(x => x.Origen == "Recibos de Nómina")
        .GroupBy(x => QuitarSufijoNumerico(x.uuid))
        .Select(g => new
        {
            uuid = g.Key,
            Total = g.Sum(x => x.Total),
            Subtotal = g.Sum(x => x.Subtotal),
            Iva = g.Sum(x => x.Iva),
            Descuento = g.Sum(x => x.Descuento)
        })
        .ToList();
            // Suffixed rows go whatever their origin. If a group has only suffixed rows and no
            // base row, all of them disappear and their amounts reach no remaining record.
            _MaestraList.RemoveAll(x => x.uuid.Length > 36);
            foreach (var item in _MaestraList.ToList())
            {
                // The group sum includes the base row itself. For example, base U (Total 100) with
                // U-1 (50) and U-2 (25) leaves one row U with Total 175.
                var sum = uuidSums.FirstOrDefault(x => x.uuid == item.uuid);

                if (sum != null)
                {
                    item.Total = sum.Total;
                    item.Subtotal = sum.Subtotal;
                    item.Iva = sum.Iva;
                    item.Descuento = sum.Descuento;
                }
            }

            return _MaestraList;
        }

        /// <summary>
        /// Starts a background load unless one is already running, in which case the call does
        /// nothing. The callers still disable the UI and set their Consulted flag, and the running
        /// load's FINISHED event re-enables the UI.
        /// </summary>
        private void LoadNominasData(bool showCurrent, bool showCanceled, bool currentConsulted, bool canceledConsulted)
        {
            try
            {
                if (callback2.ThreadToRun == null || !callback2.ThreadToRun.IsAlive)
                {
                    LoadingSplash.Show("Espere un momento", "Cargando comprobantes...");
                    callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGE", StrValue = "Obteniendo información" });
                    this.gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                    // The defaults are computed locally and not stored back into Year or Month, so
                    // the caption still shows the stored values.
                    int AnioSeleccionado = Year == 0 ? DateTime.Now.Year : Year;
                    string MesSeleccionado = Month == string.Empty ? meses[DateTime.Now.Month] : Month;
                    // The origin is passed with its quotes, in the form the BAL methods receive
                    // it.
                    string origen = "'Recibos de Nómina'";
                    this.generalConfig = generalConfigBAL.GetGeneralConfigInfo();
                    // The four flags are captured by value here, so toggles changed during the
                    // load do not alter this search.
                    callback2.RunMethod(new System.Threading.Thread(() => SearchData(origen, AnioSeleccionado, MesSeleccionado, showCurrent, showCanceled, currentConsulted, canceledConsulted)));
                }
            }
            catch (Exception ex)
            {
                callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = String.Format("Search_button_Click: {0}", ex.Message) });
                return;
            }
        }

        /// <summary>
        /// Runs on callback2's worker thread. Queries the categories still needed, appends them to
        /// the caches, builds the two summary rows, optionally loads tax tables, and reports the
        /// result through a FINISHED event or, on any exception, an ERROR event.
        /// </summary>
        private void SearchData(string origen, int Anio, string Mes, bool showCurrent, bool showCanceled, bool currentConsulted, bool canceledConsulted)
        {
            try
            {
                DataTable dtNombreImpuestos = new DataTable();
                DataTable dtFacturasImpuestos = new DataTable();
                this.Summary = new List<CLS_Summary_Info>();

                // A category is queried only if it is shown and not yet consulted.
                bool getVigentes = showCurrent && !currentConsulted;
                bool getCancelados = showCanceled && !canceledConsulted;
                // Encodes the query. For example, new current and new cancelled gives 2, cancelled
                // only gives 1, and current only gives 0. When neither is needed, the query below
                // is skipped.
                int idCancelado = getCancelados ? (getVigentes) ? 2 : 1 : 0;

                if (!string.IsNullOrEmpty(origen))
                {
                    if (getVigentes || getCancelados)
                    {
                        var dataList = NominasBAL.GetEntityObjectsbyMesAño(Mes, Anio, false, this.CurrentSettings.FieldsMaestra, idCancelado, origen);
                        // Suffix folding happens before the split, so the caches hold only the
                        // merged base records.
                        dataList = UnionUUIDGenericos(dataList);
                        if (getVigentes) this.VigentesList.AddRange(dataList.FindAll(x => x.Cancelado == "Vigente"));
                        if (getCancelados) this.CanceladosList.AddRange(dataList.FindAll(x => x.Cancelado == "Cancelado"));
                    }

                    CLS_Summary_Info summary;

                    summary = new CLS_Summary_Info();
                    // Uses the form's ShowCurrent field. A shown category with no rows gets zeros,
                    // while a hidden category gets nulls so its summary cells stay blank.
                    if (this.ShowCurrent)
                    {
                        if (this.VigentesList.Count() > 0)
                        {
                            summary.Estatus = "Vigente";
                            summary.Contador = this.VigentesList.Count();
                            summary.Subtotal = this.VigentesList.Sum(x => x.Subtotal);
                            summary.Descuento = this.VigentesList.Sum(x => x.Descuento);
                            summary.Total = this.VigentesList.Sum(x => x.Total);
                        }
                        else
                        {
                            summary.Estatus = "Vigente";
                            summary.Contador = 0;
                            summary.Subtotal = 0;
                            summary.Descuento = 0;
                            summary.Total = 0;
                        }
                    }
                    else
                    {
                        summary.Estatus = "Vigente";
                        summary.Contador = null;
                        summary.Subtotal = null;
                        summary.Descuento = null;
                        summary.Total = null;
                    }
                    Summary.Add(summary);

                    summary = new CLS_Summary_Info();
                    if (this.ShowCanceled)
                    {
                        if (this.CanceladosList.Count() > 0)
                        {
                            summary.Estatus = "Cancelado";
                            summary.Contador = this.CanceladosList.Count();
                            summary.Subtotal = this.CanceladosList.Sum(x => x.Subtotal);
                            summary.Descuento = this.CanceladosList.Sum(x => x.Descuento);
                            summary.Total = this.CanceladosList.Sum(x => x.Total);
                        }
                        else
                        {
                            summary.Estatus = "Cancelado";
                            summary.Contador = 0;
                            summary.Subtotal = 0;
                            summary.Descuento = 0;
                            summary.Total = 0;
                        }

                    }
                    else
                    {
                        summary.Estatus = "Cancelado";
                        summary.Contador = null;
                        summary.Subtotal = null;
                        summary.Descuento = null;
                        summary.Total = null;
                    }
                    Summary.Add(summary);

                    // Tax columns are built only when the configuration enables them. Otherwise
                    // both tables stay empty and FINISHED adds no columns.
                    if (this.CurrentSettings.ShowTaxes)
                    {
                        callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGE", StrValue = "Cargando Impuestos..." });
                        DataTable tabla = new DataTable();
                        DataTable tabla2 = new DataTable();

                        // With neither ShowTaxesSum nor ShowTaxesDetail set, tabla stays empty and
                        // only local taxes are merged. AuditaNET uses the plain query and the
                        // other satellite uses the 3_3 variant.
                        if (this.CurrentSettings.ShowTaxesSum)
                        {
                            tabla = this.CurrentSatellite == SatelliteType.AuditaNET ? CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAñoSum(Mes, Anio, origen) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAñoSum3_3(Mes, Anio, origen);
                        }
                        else if (this.CurrentSettings.ShowTaxesDetail)
                        {
                            tabla = this.CurrentSatellite == SatelliteType.AuditaNET ? CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAño(Mes, Anio, origen) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAño3_3(Mes, Anio, origen);
                        }

                        // Local taxes are loaded whenever ShowTaxes is on, whatever the sum and
                        // detail flags are.
                        tabla2 = this.CurrentSatellite == SatelliteType.AuditaNET ? CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosLocalesbyMesAño(Mes, Anio, origen) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosLocalesbyMesAño3_3(Mes, Anio, origen);

                        if (tabla != null && tabla.Rows.Count > 0)
                        {

                            // ToTable(true, ...) keeps distinct rows, giving one entry per tax
                            // name.
                            DataTable tabla_Union = tabla.DefaultView.ToTable(true, new string[] { "IMP" });
                            if (tabla_Union != null)
                                dtNombreImpuestos.Merge(tabla_Union);
                            dtFacturasImpuestos.Merge(tabla);
                        }
                        if (tabla2 != null && tabla2.Rows.Count > 0)
                        {

                            var tabla2_Union = tabla2.DefaultView.ToTable(true, new string[] { "IMP" });
                            if (tabla2_Union != null)
                                dtNombreImpuestos.Merge(tabla2_Union);
                            dtFacturasImpuestos.Merge(tabla2);
                        }
                    }
                    // Callback_GralCallBack2 reads these four keys by name, so the strings must
                    // stay the same on both sides.
                    var result = new Dictionary<string, object>();
                    result.Add("VIGENTES_LIST", this.VigentesList);
                    result.Add("CANCELADOS_LIST", this.CanceladosList);
                    result.Add("NOMBRES_IMPUESTOS", dtNombreImpuestos);
                    result.Add("FACTURAS_IMPUESTOS", dtFacturasImpuestos);
                    callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", Obj = result });
                }
            }
            catch (Exception ex)
            {
                callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = String.Format("SearchData: {0}", ex.Message) });
                return;
            }
        }

        /// <summary>
        /// Converts an amount to local currency and sets its sign by origin and receipt type. The
        /// rate is normalized first and written back into the record. A nómina egreso is returned
        /// unchanged, before the rate applies. Clientes with ingreso and Proveedores with egreso
        /// are multiplied by the rate. Everything else comes out negative.
        /// </summary>
        private double ToCurrency(double _value, CLS_gMaestraEspecialNominaInfo _gInfo)
        {
            // Rates of 0, 1, 10, 100 or 1000, or a currency listed in MonedasList, become 1. This
            // change persists on the record.
            _gInfo.TipoDeCambio = _gInfo.TipoDeCambio == 0 || _gInfo.TipoDeCambio == 1 || _gInfo.TipoDeCambio == 10 || _gInfo.TipoDeCambio == 100 || _gInfo.TipoDeCambio == 1000 || (_gInfo.Moneda != null && MonedasList.Contains(_gInfo.Moneda.Trim().ToUpper())) ? 1 : _gInfo.TipoDeCambio;
            // The TipoComprobante comparison in this branch is case-sensitive, unlike the
            // case-insensitive nómina check below. A null Origen throws here.
            if ((string.Equals(_gInfo.Origen.Trim(), "Clientes".Trim()) && string.Equals(_gInfo.TipoComprobante, "ingreso")) ||
                (string.Equals(_gInfo.Origen.Trim(), "Proveedores".Trim()) && string.Equals(_gInfo.TipoComprobante, "egreso")))
            {
                _value *= _gInfo.TipoDeCambio;
            }
            else if (String.Compare(_gInfo.Origen.Trim(), "Recibos de Nómina".Trim(), true) == 0
               && string.Compare(_gInfo.TipoComprobante, "egreso", true) == 0)
            {
                // For example, a nómina egreso of 200 with rate 18.5 stays 200.
                return _value;
            }
            else
            {
                // For example, a nómina record whose type is not egreso, worth 200 at rate 18.5,
                // becomes -3700. A value of -200 also gives -3700.
                _value = _value < 0 ? _value * _gInfo.TipoDeCambio : (_value * _gInfo.TipoDeCambio) * -1;
            }
            return _value;
        }

        /// <summary>
        /// Builds one footer total as a decimal. It acts only when the event concerns the footer
        /// summary item of the named column, starting at 0 and adding each row's cell value, with
        /// null counted as 0. It finishes with no separate step because TotalValue accumulates as
        /// rows arrive.
        /// </summary>
        void ProcesarResumen(GridView view, CustomSummaryEventArgs e, string columna)
        {
            if (e.Item == this.ImportNominasGridView.Columns[columna].SummaryItem)  // procesamos el total en este caso
            {
                if (e.SummaryProcess == CustomSummaryProcess.Start) // iniciamos el conteo en cero
                {
                    // The decimal start value makes the cast in the Calculate step valid.
                    e.TotalValue = 0.00m;
                }

                if (e.SummaryProcess == CustomSummaryProcess.Calculate)
                {
                    // obtenemos el valor del monto del registro seleccionado
                    decimal valor = Convert.ToDecimal(view.GetRowCellValue(e.RowHandle, columna) ?? 0);

                    // sumamos en el resumen el total de cada registro en este caso
                    e.TotalValue = (decimal)e.TotalValue + valor;
                }
            }
        }

        /// <summary>
        /// Switches the four footer totals to Custom so the grid raises CustomSummaryCalculate for
        /// them, and formats them as currency.
        /// </summary>
        void CreateSummary()
        {
            this.ImportNominasGridView.OptionsView.ShowFooter = true;  // necesario para activar el resumen
            this.ImportNominasGridView.Columns["Subtotal"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Custom;
            this.ImportNominasGridView.Columns["Subtotal"].SummaryItem.DisplayFormat = "{0:C2}";
            this.ImportNominasGridView.Columns["Descuento"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Custom;
            this.ImportNominasGridView.Columns["Descuento"].SummaryItem.DisplayFormat = "{0:C2}";
            this.ImportNominasGridView.Columns["Iva"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Custom;
            this.ImportNominasGridView.Columns["Iva"].SummaryItem.DisplayFormat = "{0:C2}";
            this.ImportNominasGridView.Columns["Total"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Custom;
            this.ImportNominasGridView.Columns["Total"].SummaryItem.DisplayFormat = "{0:C2}";
        }

        /// <summary>
        /// Sets the toggles from InitialStatus and starts the first load. The handlers are attached
        /// only after the toggle values are assigned, so that assignment does not start a second
        /// load.
        /// </summary>
        void InitialProcess()
        {
            this.Cancelado_checkEdit.EditValue = InitialStatus == 2 || InitialStatus == 1;
            this.Vigente_checkEdit.EditValue = InitialStatus == 2 || InitialStatus == 0;
            this.ShowCurrent = Convert.ToBoolean(this.Vigente_checkEdit.EditValue);
            this.ShowCanceled = Convert.ToBoolean(this.Cancelado_checkEdit.EditValue);
            this.LoadNominasData(ShowCurrent, ShowCanceled, this.CurrentConsulted, this.CanceledConsulted);
            // If these handlers were attached before the EditValue assignments, those assignments
            // would trigger a second load at start-up.
            this.Cancelado_checkEdit.Properties.EditValueChanged += Cancelado_checkEdit_EditValueChanged;
            this.Vigente_checkEdit.Properties.EditValueChanged += Vigente_checkEdit_EditValueChanged;
            // Marked right after the load starts, not when it ends. A failed load is corrected by
            // the ERROR handler.
            this.CurrentConsulted = Convert.ToBoolean(this.Vigente_checkEdit.EditValue);
            this.CanceledConsulted = Convert.ToBoolean(this.Cancelado_checkEdit.EditValue);
        }

        /// <summary>
        /// Enables or disables both toggles and the five buttons in the "Descargas y vistas" group.
        /// Loads disable them, and callback2 FINISHED or ERROR enables them again.
        /// </summary>
        private void UIControl(bool enabled)
        {
            Vigente_checkEdit.Enabled = enabled;
            Cancelado_checkEdit.Enabled = enabled;
            VerXMLbarButtonItem.Enabled = enabled;
            VerPrintFortmatBarButtonItem.Enabled = enabled;
            DownloadXml_barButtonItem.Enabled = enabled;
            DownloadPdf_barButtonItem.Enabled = enabled;
            ExportarExcel_barButtonItem.Enabled = enabled;
        }

        #endregion

        #region Events

        #region Form Events

        /// <summary>
        /// Runs InitialProcess once, on the first activation. bStart is cleared before the work, so
        /// later activations skip it. bEnableEvents keeps other handlers out while it runs,
        /// although the background load continues after this handler returns.
        /// </summary>
        private void xANC800010_Activated(object sender, EventArgs e)
        {
            if (this.bStart)
            {
                this.bStart = false;
                if (this.bEnableEvents)
                {
                    this.bEnableEvents = false;
                    try
                    {                        
                        this.InitialProcess();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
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
        /// Prepares everything that InitialProcess and LoadNominasData use: log, config, selector,
        /// callbacks, splash and settings. Load runs before the first Activated event, so these
        /// exist when the first load starts.
        /// </summary>
        private void xANC800010_Load(object sender, EventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                try
                {
                    BitacoraBAL = new CLS_Bitacora();
                    this.NameForm = this.Text + " (" + this.Name + ")";
                    this.NombreReporte = this.Text;
                    this.SetProgramMessage("Cargando información");
                    // The ribbon actions read selected rows from this selector rather than from
                    // the grid directly.
                    this.TempGridCheckMarkSelection = new GridCheckBoxRowSelector(this.ImportNominasGridView);
                    
                    this.m_GeneralConfigBAL = new CLS_ClientConfiguration();
                    this.m_objConfig = this.m_GeneralConfigBAL.GetConfig();

                    this.FormNameBarStaticItem.Caption = this.Name;
                    this.CurrentSettings = new GeneralSettings();
                    this.CurrentSettings.m_gMaestraBAL = new CLS_gMaestraBAL();
                    this.callback = new CLS_BackgroundCallBack();
                    this.callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
                    this.callback2 = new CLS_BackgroundCallBack();
                    this.callback2.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack2);
                    this.LoadingSplash = new CTRL_LoadingSplash(this);

                    // CreateSummary can run before any data exists, because it only changes column
                    // summary settings.
                    this.CreateSummary();
                    this.LoadSettingsSatellite();
                    this.UIControl(false);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.SetProgramMessage("");
                }
            }
        }

        /// <summary>
        /// Only shows the wait cursor and resets it, guarded by bEnableEvents.
        /// </summary>
        private void xANC800010_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                try
                {

                    Cursor = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    SetProgramMessage("");
                }
            }
        }

        /// <summary>
        /// The toggle is turned on or off and the data is reloaded. For example, after an initial 0
        /// status, CurrentConsulted is true, so turning it off and on fetches nothing and only
        /// rebinds from the cache.
        /// </summary>
        void Vigente_checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.UIControl(false);
            this.ShowCurrent = Convert.ToBoolean(Vigente_checkEdit.EditValue);
            this.LoadNominasData(ShowCurrent, ShowCanceled, this.CurrentConsulted, this.CanceledConsulted);
            // Set after the call so that the first toggle still fetches if the initial load did
            // not cover this category.
            this.CurrentConsulted = true;
        }

        /// <summary>
        /// For example, starting from status 0 and turning this on: getCancelados is true and
        /// getVigentes is false, so idCancelado is 1 and only cancelled records are fetched, while
        /// the current cache is kept.
        /// </summary>
        void Cancelado_checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.UIControl(false);
            this.ShowCanceled = Convert.ToBoolean(Cancelado_checkEdit.EditValue);
            this.LoadNominasData(ShowCurrent, ShowCanceled, this.CurrentConsulted, this.CanceledConsulted);
            this.CanceledConsulted = true;
        }

        #endregion

        #region Bar Button Click's

        /// <summary>
        /// Opens the XML of exactly one checked row in a modal xANV100010 dialog, logging the view
        /// when monitoring is on. Every error ends in a message box, and the selection is cleared
        /// whatever happens.
        /// </summary>
        private void VerXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    // Any other selection count, including zero, goes to the else branch and
                    // raises the message.
                    if (this.TempGridCheckMarkSelection != null && this.TempGridCheckMarkSelection.SelectedCount == 1)
                    {
                        using (xANV100010 toShowForm = new xANV100010())
                        {
                            var maestra = this.TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraEspecialNominaInfo;
                            if (maestra == null)
                            {
                                throw new Exception("Error al obtener los datos de la fila seleccionada.");
                            }

                            uuid = maestra.uuid;
                            var serie = maestra.Serie;
                            var folio = maestra.Folio;
                            var id = Convert.ToInt32(maestra.ID);

                            if (string.IsNullOrEmpty(uuid))
                            {
                                throw new Exception("No se encontró el UUID en la fila seleccionada.");
                            }


                            if (!string.IsNullOrEmpty(uuid)) {
                                if (uuid.Length > 36){
                                    // A UUID longer than 36 characters loses a final "-" plus 1 to
                                    // 5 digits. For example, "…-12" is removed to get the base
                                    // UUID.
                                    uuid = Regex.Replace(uuid, @"-[0-9]{1,5}$", "");
                                }
                            }

                            // Obteniendo la factura de la base de datos
                            this.CurrentSettings.m_gMaestraBAL.GetEntityObjectByUUID(uuid, PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK);

                            // Obteniendo el XML con el uuid del registro
                            var xml = gMaestraSAT_BAL.GetGenericXML(uuid);
                            // An empty XML becomes an explanatory error rather than an empty
                            // dialog.
                            if (string.IsNullOrWhiteSpace(xml))
                            {
                                throw new Exception("El registro seleccionado no contiene el XML. Algunas ocasiones el SAT no regresa el XML. Verifique el UUID en el portal del contribuyente del SAT.");
                            }

                            if (m_objConfig.MonitoreoUSR)
                            {
                                string mssg = string.Format("con los siguientes filtros: Año = {0} Mes = {1}", Year, Month);
                                BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se visualiza el XML con uuid " + uuid + " encontrado " + mssg, this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Botón, "Ver XML", this.NombreReporte);
                            }

                            // Only serie, folio, ID and XML are passed to the dialog.
                            toShowForm.gMaestraInfo = new CLS_gMaestraInfo
                            {
                                Serie = serie,
                                Folio = folio,
                                ID = id,
                                XML = xml
                            };

                            toShowForm.ShowDialog();
                        }
                    }
                    else
                    {
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;

                    // Runs on success and on error alike, so the user re-checks rows for the next
                    // action.
                    this.TempGridCheckMarkSelection.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Opens the report for every selected grid row in a single run. For each selected row it
        /// builds a comma-separated ID list and inserts a QR code. It then runs the report on the
        /// server and deletes the QR codes again using the same list.
        /// </summary>
        private void VerPrintFortmatBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    // Reads the grid's own selection count, then checks the first row through the
                    // check-box selector.
                    if (this.ImportNominasGridView.SelectedRowsCount > 0)
                    {
                        if (!(this.TempGridCheckMarkSelection.GetSelectedRow(0) is CLS_gMaestraEspecialNominaInfo))
                        {
                            throw new Exception("Error al obtener los datos de la fila seleccionada.");
                        }

                        // Origen never changes in this class, so the receipts report is chosen
                        // here.
                        if (string.Equals(Origen, "Recibos de Nómina".Trim()))
                            this.ReportInfo = new CLS_ReportBAL().GetReport("GetRecibosSAT_Energeticos");
                        else
                            this.ReportInfo = new CLS_ReportBAL().GetReport(CurrentSettings.ReportNamegComprobante);

                        if (this.ReportInfo == null)
                        {
                            throw new Exception("No se ha encontrado el reporte.");
                        }

                        ArrayList alIds = new ArrayList();
                        string gstrIds = string.Empty;
                        CLS_QRCodeBAL qrBAL = new CLS_QRCodeBAL();
                        CLS_gComprobanteInfo auxgCompInfo = null;

                        // Key shared with the QR insert and delete, which differs by satellite.
                        // Both calls must use the same value.
                        int idEstudiar = (this.CurrentSatellite == SatelliteType.AuditaNET) ? 99 : 98;

                        for (int i = 0; i < this.ImportNominasGridView.SelectedRowsCount; i++)
                        {
                            int rowHandle = this.ImportNominasGridView.GetSelectedRows()[i];
                            var maestra = this.ImportNominasGridView.GetRow(rowHandle) as CLS_gMaestraEspecialNominaInfo;
                            if (maestra != null)
                            {
                                var uuid = maestra.uuid;
                                var idMaestra = maestra.ID;
                                var total = Convert.ToDouble(maestra.Total);
                                var tipoCambio = Convert.ToDouble(maestra.TipoDeCambio);
                                var version = maestra.VersionCFDI;
                                var emisor = maestra.RFCEmisor;
                                var receptor = maestra.RFCReceptor;

                                // For example, IDs 12, 15 and 20 give "12,15,20".
                                if (string.IsNullOrEmpty(gstrIds))
                                {
                                    gstrIds = idMaestra.ToString();
                                }
                                else
                                {
                                    gstrIds = string.Format("{0},{1}", gstrIds, idMaestra);
                                }

                                auxgCompInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(idMaestra);
                                if (auxgCompInfo != null)
                                {
                                    // A QR code is built only for rows whose comprobante record is
                                    // found. Rows without one still join the ID list.
                                    qrBAL.BuildAndInsertQRCode(idEstudiar, idMaestra, total, tipoCambio, version, auxgCompInfo.SelloCFD, emisor, receptor, uuid, 2);
                                }
                            }
                        }

                        alIds.Add(gstrIds);
                        var systemUser = GLOBAL.CONFIG.Username;
                        var systemPassword = GLOBAL.CONFIG.Password;
                        var systemConnectionString = GLOBAL.CONFIG.SystemConnectionString;
                        // Only when both user name and password are empty is the connection string
                        // blanked before it reaches the report.
                        if (String.IsNullOrEmpty(systemUser) && String.IsNullOrEmpty(systemPassword))
                            systemConnectionString = String.Empty;
                        CLS_Report myReport = new CLS_Report { connectionString = systemConnectionString };
                        // alIds holds one entry, the whole comma-separated string.
                        myReport.PerformReport(this.ReportInfo.Id, alIds, CLS_Report.VIEWING.SERVER);

                        if (m_objConfig.MonitoreoUSR)
                        {
                            string mssg = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2}", Year, Month, Origen);
                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se visualiza el formato con uuid " + uuid + " encontrado " + mssg, this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Botón, "Ver Formato", this.NombreReporte);
                        }

                        // Removes the QR codes inserted above. It runs only if the report call
                        // returns without throwing.
                        qrBAL.DeleteQRCode(idEstudiar, gstrIds);

                        this.TempGridCheckMarkSelection.ClearSelection();
                    }
                    else
                    {
                        MessageBox.Show("Debe seleccionar al menos una fila para visualizar el formato.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Writes the XML of each checked row to a folder the user picks. A failed row does not
        /// stop the others. The file name comes from the output format with slashes removed, and
        /// whitespace between tags is collapsed.
        /// </summary>
        private void DownloadXml_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    string strRFC = String.Empty;

                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        // The wait form is shown before the folder dialog. If the user cancels,
                        // nothing is written and the finally block closes the wait form.
                        if (!this.splashScreenManager1.IsSplashFormVisible)
                        {
                            this.splashScreenManager1.ShowWaitForm();
                        }
                        this.splashScreenManager1.SetWaitFormDescription("Iniciando la exportacion...");

                        var productos = "";
                        var folderBrowser = new FolderBrowserDialog();
                        // For one specific license serial, the dialog's root is the user profile
                        // folder.
                        if (GLOBAL.CONFIG.LicenseSerial == "XXXX-XXXX-XXXX-0000")
                        {
                            folderBrowser.RootFolder = Environment.SpecialFolder.UserProfile;
                        }
                        folderBrowser.ShowDialog();
                        productos = folderBrowser.SelectedPath;
                        if (!String.IsNullOrEmpty(productos))
                        {
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                var maestra = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraEspecialNominaInfo;
                                if (maestra != null)
                                {
                                    try
                                    {
                                        // i is zero-based here, so the first file shows as "0 de
                                        // n".
                                        this.splashScreenManager1.SetWaitFormCaption(String.Format("Exportando [{0} de {1}]", i, TempGridCheckMarkSelection.SelectedCount));
                                        this.splashScreenManager1.SetWaitFormDescription(String.Format("Exportando [{0}] ...", maestra.uuid));

                                        var xmlData = CurrentSettings.m_gMaestraBAL.GetGenericXML(maestra.uuid);
                                        // For example, "<a>\n  <b/>" becomes "<a><b/>". A null XML
                                        // throws here and is caught as a failure for that row.
                                        xmlData = Regex.Replace(xmlData, @">\s+<", "><", RegexOptions.None);
                                        
                                        // Removing "/" and "\" keeps the file in the chosen
                                        // folder. An existing file with the same name is
                                        // overwritten.
                                        using (StreamWriter saveXml = new StreamWriter(Path.Combine(productos, String.Format("{0}.xml", NominasBAL.GetMaestraOutputFileName(maestra, this.CurrentSettings.OutputNameFormat).Replace("/", "").Replace("\\", "")))))
                                        {
                                            saveXml.Write(xmlData);
                                            saveXml.Close();
                                        }

                                        if (m_objConfig.MonitoreoUSR)
                                        {
                                            string mssg = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", Year, Month, maestra.Origen, maestra.TipoComprobante);
                                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se descarga el archivo XML con uuid " + maestra.uuid + " en " + this.NombreReporte + " " + mssg, this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Botón, "Descargar XML", this.NombreReporte);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        // Each failure overwrites strRFC, so only the last failing
                                        // UUID is reported.
                                        strRFC = String.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1} {2}", maestra.uuid, ex.Message, ex.StackTrace);
                                    }
                                }
                            }

                            // With any failure, the success box is skipped and the message is
                            // shown by the outer catch.
                            if (!string.IsNullOrEmpty(strRFC))
                            {
                                throw new Exception(strRFC);
                            }
                            if (this.splashScreenManager1.IsSplashFormVisible)
                            {
                                this.splashScreenManager1.CloseWaitForm();
                            }
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    TempGridCheckMarkSelection.ClearSelection();
                    if (this.splashScreenManager1.IsSplashFormVisible)
                    {
                        this.splashScreenManager1.CloseWaitForm();
                    }
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Writes one PDF per checked row. A stored PDF attachment is copied when IdPDF &gt; 0.
        /// Otherwise the PDF is exported from the report that matches the row's origin. A temporary
        /// QR code is inserted for the row before the export and deleted after it.
        /// </summary>
        private void DownloadPdf_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    string strRFC = "";
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        var productos = "";
                        var folderBrowser = new FolderBrowserDialog();
                        folderBrowser.ShowDialog();
                        productos = folderBrowser.SelectedPath;
                        if (!String.IsNullOrEmpty(productos))
                        {
                            if (!this.splashScreenManager1.IsSplashFormVisible)
                            {
                                this.splashScreenManager1.ShowWaitForm();
                                this.splashScreenManager1.SetWaitFormCaption("Exportando PDF");
                                this.splashScreenManager1.SetWaitFormDescription("...");
                            }


                            // Both reports are loaded once before the loop and reused for every
                            // row. If either report name is not found, the .Id access throws and
                            // the outer catch reports it.
                            var CLS_ReportBAL = new CLS_ReportBAL();
                            CLS_ReportInfo gReport = CLS_ReportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                            CLS_ReportInfo gReportRecibos = CLS_ReportBAL.GetReport("GetRecibosSAT_Energeticos");
                            string strPathRptRecibos = CLS_ReportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), gReportRecibos.Id);
                            string strPathRpt = CLS_ReportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), gReport.Id);
                            var rptRecibosDocument = CLS_Report.LoadRPT(strPathRptRecibos, null);
                            var rptDocument = CLS_Report.LoadRPT(strPathRpt, null);

                            // Same satellite key as in Ver Formato. Both the insert and the delete
                            // use it.
                            int idEstudiar = (this.CurrentSatellite == SatelliteType.AuditaNET) ? 99 : 98;

                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                this.splashScreenManager1.SetWaitFormDescription(
                                    String.Format("{0} de {1}", (i + 1),
                                        TempGridCheckMarkSelection.SelectedCount));
                                var maestra = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraEspecialNominaInfo;
                                var saveFileName = String.Format("{0}.PDF", NominasBAL.GetMaestraOutputFileName(maestra, this.CurrentSettings.OutputNameFormat).Replace("/", "").Replace("\\", ""));
                                var savingPath = Path.Combine(productos, saveFileName);

                                var qrBAL = new CLS_QRCodeBAL();
                                var auxgCompInfo = new CLS_gComprobanteInfo();
                                auxgCompInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(maestra.ID);
                                if (auxgCompInfo != null)
                                {
                                    qrBAL.BuildAndInsertQRCode(idEstudiar, maestra.ID, maestra.Total, maestra.TipoDeCambio, maestra.VersionCFDI, auxgCompInfo.SelloCFD, maestra.RFCEmisor, maestra.RFCReceptor, maestra.uuid, 2);
                                }

                                // When IdPDF points to an attachment that cannot be loaded, no
                                // file is written for that row and the loop moves on.
                                if (maestra.IdPDF > 0)
                                {
                                    CLS_FileAttachInfo pdfAttachInfo = new CLS_FileAttachInfo();
                                    pdfAttachInfo = new CLS_FileAttach().GetFileAttach(maestra.IdPDF, true);
                                    if (pdfAttachInfo != null && pdfAttachInfo.Id > 0)
                                    {
                                        CLS_FileAccess.WriteFile(savingPath, pdfAttachInfo.FileData);

                                        if (m_objConfig.MonitoreoUSR)
                                        {
                                            string mssg = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", Year, Month, maestra.Origen, maestra.TipoComprobante);
                                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se descarga el archivo pdf con uuid " + maestra.uuid + " en " + this.NombreReporte + " " + mssg, this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Botón, "Descargar PDF", this.NombreReporte);
                                        }

                                        // A second log entry goes through the static
                                        // CLS_BitacoraBAL, whatever the MonitoreoUSR setting,
                                        // named from serie and folio.
                                        CLS_BitacoraBAL.PushBitacora("Descargas de PDF", $"{maestra.Serie}{maestra.Folio}.xml", "", 0, "Descarga OK", maestra.TipoComprobante, "");
                                    }


                                }
                                else
                                {
                                    CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = null;
                                    // Nómina rows use the receipts report and all other rows use
                                    // the comprobante report.
                                    if (string.Equals(maestra.Origen.Trim(), "Recibos de Nómina".Trim()))
                                        rpt = rptRecibosDocument;
                                    else
                                        rpt = rptDocument;
                                    // One ID per export, so each PDF holds a single record.
                                    rpt.SetParameterValue("@gMaestraIds", maestra.ID.ToString());
                                    rpt.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, savingPath);

                                    if (m_objConfig.MonitoreoUSR)
                                    {
                                        string mssg = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", Year, Month, maestra.Origen, maestra.TipoComprobante);
                                        BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se descarga el archivo pdf con uuid " + maestra.uuid + " en " + this.NombreReporte + " " + mssg, this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Botón, "Descargar PDF", this.NombreReporte);
                                    }
                                }

                                // Deletes by the single ID, matching the insert above.
                                qrBAL.DeleteQRCode(idEstudiar, maestra.ID);
                            }

                            // The report documents are released after the loop, but only when
                            // every row succeeded.
                            rptDocument.Close();
                            rptDocument.Dispose();
                            rptDocument = null;
                            rptRecibosDocument.Close();
                            rptRecibosDocument.Dispose();
                            rptRecibosDocument = null;

                            if (this.splashScreenManager1.IsSplashFormVisible)
                            {
                                this.splashScreenManager1.CloseWaitForm();
                            }
                            if (!string.IsNullOrEmpty(strRFC))
                            {
                                throw new Exception(strRFC);
                            }
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    TempGridCheckMarkSelection.ClearSelection();
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    if (this.splashScreenManager1.IsSplashFormVisible)
                    {
                        this.splashScreenManager1.CloseWaitForm();
                    }
                }
            }
        }

        /// <summary>
        /// Exports the main grid to Excel and opens the file. The view layout is saved beforehand
        /// and restored in finally, so any layout change made during the export is undone.
        /// </summary>
        private void ExportarExcel_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            Stream memoryStream = new MemoryStream();
            try
            {
                // The stream is rewound after saving so that the restore reads from the start.
                this.ImportNominasGridView.SaveLayoutToStream(memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);

                LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel.ExportAndOpenExcelFile(this.ImportNominasGridControl);
                if (m_objConfig.MonitoreoUSR)
                {
                    BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se exporta a excel la informacion de " + this.NombreReporte, this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Botón, "Exportar a excel", this.NombreReporte);
                }
            }
            catch (Exception ex)
            {
                // Only the message survives the rethrow, and no bEnableEvents guard applies to
                // this handler.
                throw new Exception(ex.Message);
            }
            finally
            {
                this.ImportNominasGridView.RestoreLayoutFromStream(memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);
                memoryStream.Dispose();
            }

        }

        #endregion

        #region Grid Events

        /// <summary>
        /// Supplies values for the runtime tax columns. It looks up the row's ID and the column's
        /// tax name in dtFacturasImpuestos and converts the first match with ToCurrency. With no
        /// match, the cell stays empty.
        /// </summary>
        private void ImportNominasGridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (columnasNuevas.Contains(e.Column.FieldName) && e.IsGetData)
            {
                var maestra = (CLS_gMaestraEspecialNominaInfo)(e.Row);
                if (maestra != null && this.dtFacturasImpuestos != null && this.dtFacturasImpuestos.Rows.Count > 0)
                {
                    // For example, row ID 42 in column "ISR" gives the filter "ID=42 AND
                    // IMP='ISR'".
                    DataRow[] result = this.dtFacturasImpuestos.Select(String.Format("ID={0} AND IMP='{1}'", maestra.ID, e.Column.FieldName.Trim()));

                    if (result.Length > 0)
                    {
                        var importe = Convert.ToDouble(result[0]["IMPORTE"].ToString());
                        // The tax amount is converted each time the grid asks, not cached on the
                        // record. The call also normalizes the record's rate as a side effect.
                        e.Value = ToCurrency(importe, maestra);
                    }
                }
            }

        }

        /// <summary>
        /// Each call passes the event to all four columns, and only the column whose footer item
        /// matches acts on it. Group summaries and the runtime tax columns use built-in Sum, so
        /// they never reach this path.
        /// </summary>
        private void ImportNominasGridView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            GridView view = sender as GridView;

            ProcesarResumen(view, e, "Subtotal");
            ProcesarResumen(view, e, "Descuento");
            ProcesarResumen(view, e, "Iva");
            ProcesarResumen(view, e, "Total");

        }

        /// <summary>
        /// Builds the grid caption from the company RFC, the lower-cased month, the year and the
        /// visible categories. For example, with only current records shown it ends in "-
        /// vigentes".
        /// </summary>
        private void UpdateMainGridCaption()
        {
            var filters = ShowCurrent && ShowCanceled ? "vigentes y cancelados - " : ShowCurrent ? "vigentes" : ShowCanceled ? "cancelados" : string.Empty;
            this.ImportNominasGridView.ViewCaption = String.Format("{0} - Recibos de nómina emitidos de {1} {2} - {3}", CompanyInfo.Rfc, Month.ToLower(), Year, filters).Trim();
        }

        #endregion

        #region background

        /// <summary>
        /// Handles events from the first callback. ERROR shows the message, MESSAGE sets the status
        /// text, and FINISHED resets the display lists and tax tables.
        /// </summary>
        void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        MessageBox.Show(String.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    case "MESSAGE":
                        this.SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        this.m_gMaestraCancList = new List<CLS_gMaestraEspecialNominaInfo>();
                        this.m_gMaestraVigeList = new List<CLS_gMaestraEspecialNominaInfo>();
                        this.dtNombresImpuestos = new DataTable();
                        this.dtFacturasImpuestos = new DataTable();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Callback_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Completes a load on the UI side. ERROR resets the UI and the consulted flags. FINISHED
        /// rebuilds the tax columns, merges the cached lists into the main list, converts the
        /// amounts once and binds both grids. In both cases the controls are re-enabled.
        /// </summary>
        void Callback_GralCallBack2(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        this.SetProgramMessage(string.Empty);
                        this.LoadingSplash.Hide();
                        MessageBox.Show(String.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.bEnableEvents = true;
                        // A category whose list is still empty counts as not consulted, so the
                        // next toggle queries it again. This also applies to a category that
                        // really had no rows.
                        this.CurrentConsulted = this.VigentesList.Count > 0;
                        this.CanceledConsulted = this.CanceladosList.Count > 0;
                        this.UIControl(true);
                        break;
                    case "MESSAGE":
                        this.SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        try
                        {
                            // Unbinding first lets the columns be rebuilt without the grid reading
                            // stale rows.
                            this.ImportNominasGridControl.DataSource = null;
                            this.Summary_gridControl.DataSource = null;
                            this.m_gMaestraCancList = new List<CLS_gMaestraEspecialNominaInfo>();
                            this.m_gMaestraVigeList = new List<CLS_gMaestraEspecialNominaInfo>();
                            this.dtNombresImpuestos = new DataTable();
                            this.dtFacturasImpuestos = new DataTable();

                            var result = e.Response.Obj as Dictionary<string, object>;
                            this.dtNombresImpuestos.Merge(result["NOMBRES_IMPUESTOS"] as DataTable);
                            this.dtFacturasImpuestos.Merge(result["FACTURAS_IMPUESTOS"] as DataTable);

                            { // Se agregan las nuevas columnas
                                if (dtNombresImpuestos != null && dtNombresImpuestos.Rows.Count > 0)
                                {
                                    foreach (var dr in dtNombresImpuestos.Rows)
                                    {
                                        String nombreColumna = ((DataRow)dr)["IMP"].ToString();

                                        int lastColumnIndex = 0;

                                        // Scans from the last column so that the newest column
                                        // with this field name is found.
                                        foreach (GridColumn column in this.ImportNominasGridView.Columns.Reverse())
                                        {
                                            if (nombreColumna == column.FieldName)
                                            {
                                                lastColumnIndex = column.AbsoluteIndex;
                                                break;
                                            }
                                        }

                                        // Removing the previous column with the same name keeps
                                        // repeated loads from piling up duplicates. A match at
                                        // absolute index 0 is not removed.
                                        if (lastColumnIndex != 0)
                                        {
                                            this.ImportNominasGridView.Columns.RemoveAt(lastColumnIndex);
                                        }

                                        GridColumn newColumn = this.ImportNominasGridView.Columns.AddField(nombreColumna);
                                        newColumn.Name = nombreColumna;
                                        newColumn.Caption = nombreColumna;
                                        newColumn.Visible = true;
                                        newColumn.FieldName = nombreColumna;
                                        // An unbound decimal column gets its values from
                                        // ImportNominasGridView_CustomUnboundColumnData.
                                        newColumn.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                                        newColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                        newColumn.DisplayFormat.FormatString = "c2";
                                        newColumn.SummaryItem.FieldName = newColumn.FieldName;
                                        newColumn.SummaryItem.DisplayFormat = "{0:C}";
                                        // A built-in Sum footer, unlike the four Custom totals of
                                        // the fixed amount columns.
                                        newColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                        this.ImportNominasGridView.CustomUnboundColumnData += ImportNominasGridView_CustomUnboundColumnData;
                                        this.columnasNuevas.Add(newColumn.FieldName);


                                    }
                                }
                            }

                            // These are the VigentesList and CanceladosList objects themselves, so
                            // they hold every category fetched so far, not just this load.
                            var vigenteList = result["VIGENTES_LIST"] as List<CLS_gMaestraEspecialNominaInfo>;
                            var cancelatedList = result["CANCELADOS_LIST"] as List<CLS_gMaestraEspecialNominaInfo>;

                            // A category that is switched off stays cached but is not shown.
                            if (this.ShowCurrent && vigenteList != null && vigenteList.Count > 0)
                            {
                                this.m_gMaestraVigeList.AddRange(vigenteList);
                            }
                            if (this.ShowCanceled && cancelatedList != null && cancelatedList.Count > 0)
                            {
                                this.m_gMaestraCancList.AddRange(cancelatedList);
                            }

                            { // Se forma lista principal para mostrar al usuario
                                this.m_gMaestraList = new List<CLS_gMaestraEspecialNominaInfo>();
                                if (m_gMaestraVigeList != null && m_gMaestraVigeList.Count > 0)
                                {
                                    // Only current records with a positive ID are shown. Cancelled
                                    // records are appended without that filter.
                                    this.m_gMaestraList = this.m_gMaestraVigeList.FindAll(x => x.ID > 0);
                                }
                                if (m_gMaestraCancList != null && m_gMaestraCancList.Count > 0)
                                {
                                    this.m_gMaestraList.AddRange(this.m_gMaestraCancList);
                                }

                                // Sorting by ID interleaves current and cancelled records in ID
                                // order.
                                m_gMaestraList.Sort(delegate (CLS_gMaestraEspecialNominaInfo x, CLS_gMaestraEspecialNominaInfo y)
                                {
                                    return x.ID.CompareTo(y.ID);
                                });
                            }

                            if (m_gMaestraList != null && m_gMaestraList.Count > 0)
                            {
                                this.Cursor = Cursors.WaitCursor;
                                this.TempGridCheckMarkSelection.ClearSelection();

                                var dataList = new List<CLS_gMaestraEspecialNominaInfo>();
                                if (m_gMaestraList != null && m_gMaestraList.Count > 0)
                                {
                                    foreach (var item in m_gMaestraList)
                                    {
                                        // The flag prevents a second conversion, since cached
                                        // records return on every reload. For example, a nómina
                                        // Total of 200 at rate 18.5 becomes -3700 once and stays
                                        // -3700 on later toggles.
                                        if (!(item.SeConvirtioMXN))
                                        {
                                            item.Total = ToCurrency(item.Total, item);
                                            item.Subtotal = ToCurrency(item.Subtotal, item);
                                            item.Iva = ToCurrency(item.Iva, item);
                                            item.Descuento = ToCurrency(item.Descuento, item);
                                            item.SeConvirtioMXN = true;
                                        }

                                        dataList.Add(item);

                                        var currentStatus = item.TipoComprobante.Trim().ToUpper();
                                    }
                                }

                                // When the combined list is empty this step is skipped, and the
                                // grid stays unbound after the reset above.
                                this.ImportNominasGridControl.DataSource = dataList;
                                ImportNominasGridView.BestFitColumns();
                            }

                            UpdateMainGridCaption();

                            // Bound on every FINISHED event, even when no rows were found, so the
                            // counters reflect the current toggles.
                            this.Summary_gridControl.DataSource = this.Summary;

                            // With ImportEspirit on, only the workers button is made visible, and
                            // the export button keeps its designer state.
                            if (this.CurrentSettings.ImportEspirit)
                            {
                                TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Always;
                            }
                            else
                            {
                                ExportarEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                                TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rethrown so that the outer catch shows the message after the finally
                            // block below has re-enabled the UI.
                            throw ex;
                        }
                        finally
                        {
                            // Runs on success and failure, re-enabling the controls that the
                            // toggle handlers disabled.
                            this.bEnableEvents = true;
                            this.UIControl(true);
                            this.SetProgramMessage(string.Empty);
                            this.LoadingSplash.Hide();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Final fallback for any failure in this handler. It hides the splash, reports the
                // error and lets events through again.
                this.SetProgramMessage(string.Empty);
                this.LoadingSplash.Hide();
                MessageBox.Show(String.Format("Callback_GralCallBack2: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.bEnableEvents = true;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #endregion
    }
}
