/*
 * Loads one month of transfer documents for one origin (clients or suppliers), shows them in a
 * grid split into current ("Vigente") and canceled ("Cancelado") rows, and offers XML viewing, a
 * printed report format, XML and PDF download, and Excel export. The caller sets Anio, MesNumero,
 * Origen and VerCancelados before the form shows. Load then builds the helpers and settings, and
 * the first Activated runs InitialProcess, which calls LoadData. LoadData runs SearchData on a
 * worker thread through callback2. SearchData appends rows to VigentesList and CanceladosList and
 * raises FINISHED, and Callback_GralCallBack2 merges, sorts and binds them together with a two-row
 * summary. The consulted flags keep a status that was already fetched from being queried again, so
 * later toggles mostly re-filter the cached lists. Ribbon handlers act on the rows checked through
 * TempGridCheckMarkSelection and use bEnableEvents to ignore clicks that arrive while another
 * handler is still running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Compression;
using System.Threading;
using System.Text.RegularExpressions;
using System.Collections;
using System.Data.SqlClient;
using System.Linq;
using System.Diagnostics;
using System.IO;

using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

using LORVAVEX.PROCNASA;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;

using DevExpress.XtraPivotGrid;
using DevExpress.Utils;
using DevExpress.Data;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraSplashScreen;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC800011 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Chooses which set of business-layer classes and report names LoadSettingsSatellite
        /// builds. Guardata is the first member, so it is the value a new form holds until a caller
        /// sets CurrentSatellite.
        /// </summary>
        public enum SatelliteType
        {
            /// <summary>
            /// Selects the non-SAT implementations and the "GetComprobantes" and "GetRecibos"
            /// report names.
            /// </summary>
            Guardata,
            /// <summary>
            /// Selects the *SAT_BAL implementations and the report names ending in "SAT". It also
            /// hides several ribbon buttons and adds " SAT" to the form title.
            /// </summary>
            AuditaNET
        }

        /// <summary>
        /// Bundles the per-satellite configuration and the business-layer objects that the handlers
        /// call through CurrentSettings. Each instance is filled in one step by
        /// LoadSettingsSatellite from that satellite's general configuration.
        /// </summary>
        public class GeneralSettings
        {
            /// <summary>
            /// Format passed to NominasBAL.GetMaestraOutputFileName to build the names of
            /// downloaded XML and PDF files.
            /// </summary>
            public string OutputNameFormat;
            /// <summary>
            /// Report name looked up by CLS_ReportBAL.GetReport for non-payroll documents, in both
            /// the print-format and PDF handlers.
            /// </summary>
            public string ReportNamegComprobante;
            /// <summary>
            /// Report name for payroll receipts. It is used when a row's origin text equals
            /// "Recibos de Nómina".
            /// </summary>
            public string ReportNamegRecibos;
            public string SatelliteName;
            public string IdEspirit;
            /// <summary>
            /// Copied from configuration only in the Guardata branch. The AuditaNET branch leaves
            /// it at 0.
            /// </summary>
            public int TipoMigracion;
            /// <summary>
            /// When false, the FINISHED handler hides both Espirit ribbon buttons. When true, it
            /// only makes the workers button visible.
            /// </summary>
            public bool ImportEspirit;
            public bool ShowTaxes;
            public bool ShowTaxesDetail;
            public bool ShowTaxesSum;
            public CLS_GruposComprobantesBAL GruposBAL;
            public CLS_GruposNombresBAL GruposNombresBAL;
            /// <summary>
            /// Used by the XML download and by the UUID lookup in the XML viewer. Load assigns a
            /// plain CLS_gMaestraBAL first, and LoadSettingsSatellite replaces it.
            /// </summary>
            public CLS_gMaestraBAL m_gMaestraBAL;
            public CLS_AgrupacionesBAL AgrupacionesBAL;
            /// <summary>
            /// Resolves the stored comprobante by row ID. Its SelloCFD is needed to build the QR
            /// code before a report is rendered.
            /// </summary>
            public CLS_gComprobanteBAL ComprobanteBAL;
            public CLS_ReciboBAL ReciboBAL;
            public CLS_gMaestraInfo.FieldNames FieldsMaestra;
        }

        /// <summary>
        /// Created fresh on each LoadData call. The XML viewer reads XML through this instance, so
        /// viewing needs at least one prior load.
        /// </summary>
        private CLS_gMaestraSAT_BAL gMaestraSAT_BAL;
        /// <summary>
        /// Combined list bound to the main grid: current rows with ID &gt; 0 followed by canceled
        /// rows, sorted by ID.
        /// </summary>
        private List<CLS_gMaestraEspecialNominaInfo> m_gMaestraList;
        /// <summary>
        /// Current rows copied from the last FINISHED result, but only while the Vigente toggle is
        /// on.
        /// </summary>
        private List<CLS_gMaestraEspecialNominaInfo> m_gMaestraVigeList;
        /// <summary>
        /// Canceled rows copied from the last FINISHED result, but only while the Cancelado toggle
        /// is on.
        /// </summary>
        private List<CLS_gMaestraEspecialNominaInfo> m_gMaestraCancList;

        /// <summary>
        /// Cache of every current row fetched so far. SearchData only appends to it, so a status
        /// turned off and back on reappears without a new query.
        /// </summary>
        List<CLS_gMaestraEspecialNominaInfo> VigentesList = new List<CLS_gMaestraEspecialNominaInfo>();
        /// <summary>
        /// Cache of canceled rows, appended by SearchData in the same way as VigentesList.
        /// </summary>
        List<CLS_gMaestraEspecialNominaInfo> CanceladosList = new List<CLS_gMaestraEspecialNominaInfo>();
        /// <summary>
        /// Report name written to the activity log. Load sets it to the form title.
        /// </summary>
        string NombreReporte = String.Empty;
        /// <summary>
        /// Log label built in Load as "Title (Name)".
        /// </summary>
        string NameForm = string.Empty;

        /// <summary>
        /// Filled by LoadSettingsSatellite. Every handler that calls a business layer goes through
        /// it, so it must be set before any ribbon action.
        /// </summary>
        public GeneralSettings CurrentSettings { get; set; }
        public SatelliteType CurrentSatellite { get; set; }

        readonly CLS_Nominas_BAL NominasBAL = new CLS_Nominas_BAL();

        /// <summary>
        /// Currency texts held by the form.
        /// </summary>
        readonly string[] MonedasList = new[] { "MXN", "PESOS" };

        /// <summary>
        /// Two-row status summary (Vigente, Cancelado) rebuilt on every SearchData run and bound to
        /// Summary_gridControl on FINISHED.
        /// </summary>
        List<CLS_Summary_Info> Summary = new List<CLS_Summary_Info>();
        /// <summary>
        /// Month name for the query. An empty string makes LoadData use the current month name
        /// instead.
        /// </summary>
        string Month = String.Empty;

        /// <summary>
        /// Wired in Load to Callback_GralCallBack, which reacts to ERROR, MESSAGE and FINISHED
        /// steps.
        /// </summary>
        CLS_BackgroundCallBack callback;
        /// <summary>
        /// Runs the SearchData worker thread. Its ThreadToRun is checked in LoadData so that only
        /// one search runs at a time.
        /// </summary>
        CLS_BackgroundCallBack callback2;
        CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();

        /// <summary>
        /// Modal loading indicator shown by LoadData and hidden by Callback_GralCallBack2 on
        /// FINISHED, on ERROR and on any exception.
        /// </summary>
        CTRL_LoadingSplash LoadingSplash;

        /// <summary>
        /// Client configuration. Only its MonitoreoUSR flag is read here, and it decides whether
        /// each action is pushed to the activity log.
        /// </summary>
        private CLS_EstuderConfigurationInfo m_objConfig;
        private CLS_Bitacora BitacoraBAL;
        private CLS_ClientConfiguration m_GeneralConfigBAL;
        private CLS_ReportInfo ReportInfo;
        private CLS_GeneralConfig_Info generalConfig;

        // PROCESS VARIABLES
        bool CanceledConsulted;
        /// <summary>
        /// True once the current rows have been fetched. SearchData skips querying a status whose
        /// flag is already set.
        /// </summary>
        bool CurrentConsulted;
        /// <summary>
        /// Mirrors the Vigente toggle. SearchData, the FINISHED handler and the grid caption read
        /// it.
        /// </summary>
        bool ShowCurrent;
        /// <summary>
        /// Mirrors the Cancelado toggle and is used the same way as ShowCurrent.
        /// </summary>
        bool ShowCanceled;
        /// <summary>
        /// Supplies the RFC shown at the start of the grid caption.
        /// </summary>
        CLS_CompaniaInfo CompanyInfo;
        /// <summary>
        /// Index 0 is empty so that month numbers 1–12 map directly. For example, MesNumero = 3
        /// stores "Marzo".
        /// </summary>
        private readonly string[] meses = new[] { "", "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
        /// <summary>
        /// Indexed by OrigenInt: 0 gives "Clientes" and 1 gives "Proveedores". LoadData quotes this
        /// value before passing it on as the origin filter.
        /// </summary>
        readonly string[] origenes = new[] { "Clientes", "Proveedores" };
        /// <summary>
        /// Parallel to origenes and used only in the caption: 0 gives "emitidos" and 1 gives
        /// "recibidos".
        /// </summary>
        readonly string[] tipo = new[] { "emitidos", "recibidos" };
        /// <summary>
        /// 0 or 1. Any other value makes the origenes/tipo lookups throw IndexOutOfRangeException.
        /// </summary>
        int OrigenInt;
        /// <summary>
        /// Requested year. A value of 0 makes LoadData use the current year.
        /// </summary>
        int Year;
        /// <summary>
        /// Initial status choice read by InitialProcess: 0 means current only, 1 means canceled
        /// only, 2 means both.
        /// </summary>
        int InitialStatus;
        /// <summary>
        /// Holds the UUID last read by the XML viewer, after any suffix has been stripped. The
        /// print-format handler writes it into its log line.
        /// </summary>
        string uuid;

        /// <summary>
        /// Check-box selector on ImportNominasGridView, created in Load. The XML and download
        /// handlers read the checked rows through it and clear them when they finish.
        /// </summary>
        GridCheckBoxRowSelector TempGridCheckMarkSelection;

        /// <summary>
        /// Builds the controls only. Settings, helpers and data are created later in Load and
        /// Activated.
        /// </summary>
        public xANC800011()
        {
            InitializeComponent();
        }

        #region METODOS
        #region Load Data

        // ASSIGN SETTINGS DEPENDENCING FOR CFD OR CFDI
        private void LoadSettingsSatellite()
        {
            // Both branches build a complete GeneralSettings from the general configuration,
            // replacing the placeholder Load created. Only one branch runs, because the enum has
            // exactly two values.
            if (CurrentSatellite == SatelliteType.Guardata)
            {
                 //Se activan las opciones para Guardata
                VerACBarButtonItem.Visibility = BarItemVisibility.Never;
                // Hides the AC view/download buttons for Guardata and shows the PDF view button.
                DescargarACBarButtonItem.Visibility = BarItemVisibility.Never;
                VerPDFBarButtonItem.Visibility = BarItemVisibility.Always;

                // Guardata reads its configuration from CLS_GeneralConfigBAL. The AuditaNET branch
                // uses CLS_GeneralConfig_BAL instead, and the field names differ (ExportNameFormat
                // vs FormatOutputName).
                CLS_GeneralConfigInfo config = new CLS_GeneralConfigBAL().GetGeneralConfig();

                // An empty project ID is stored as "0", so IdEspirit is never null or empty after
                // this.
                CurrentSettings = new GeneralSettings
                {
                    SatelliteName = "GUARDATA",
                    IdEspirit = string.IsNullOrEmpty(config.IDProyEspirit) ? "0" : config.IDProyEspirit,
                    OutputNameFormat = config.ExportNameFormat,
                    ImportEspirit = config.ImportarEspirit,

                    ReportNamegComprobante = "GetComprobantes",
                    ReportNamegRecibos = "GetRecibos",
                    ShowTaxes = config.MostrarImpuestos,
                    ShowTaxesDetail = config.MostrarImpuestosDet,
                    ShowTaxesSum = config.MostrarImpuestosSum,
                    FieldsMaestra = new CLS_gMaestraInfo.FieldNames(),

                    GruposBAL = new CLS_GruposComprobantesBAL(),
                    GruposNombresBAL = new CLS_GruposNombresBAL(),
                    m_gMaestraBAL = new CLS_gMaestraBAL(),
                    AgrupacionesBAL = new CLS_AgrupacionesBAL(),
                    ComprobanteBAL = new CLS_gComprobanteBAL(),
                    ReciboBAL = new CLS_ReciboBAL(),
                    TipoMigracion = config.TipoMigracion
                };
            }
            // Runs when the caller selected AuditaNET. It appends " SAT" to the title before Load
            // copies Text into NombreReporte and NameForm, because LoadSettingsSatellite is called
            // at the end of Load.
            if (CurrentSatellite == SatelliteType.AuditaNET)
            {
                // Example: a title of "Traslado" becomes "Traslado SAT".
                Text = string.Format("{0} {1}", Text, "SAT");
                //Se ocultan las opciones de Auditanet
                CancelarbarButtonItem.Visibility = BarItemVisibility.Never;
                // Shows the validation button and hides cancel, policy-unmark and both view
                // buttons for this satellite.
                ValidarVsSATBarButtonItem.Visibility = BarItemVisibility.Always;
                DesmarcarPolizaBarButtonItem.Visibility = BarItemVisibility.Never;

                VerACBarButtonItem.Visibility = BarItemVisibility.Never;
                DescargarACBarButtonItem.Visibility = BarItemVisibility.Never;
                VerPDFBarButtonItem.Visibility = BarItemVisibility.Never;

                // AuditaNET configuration source. Its empty project ID is also turned into "0"
                // below.
                CLS_GeneralConfig_Info config = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();

                // FieldsMaestra gets the SAT subclass, so NominasBAL queries use the SAT field
                // names.
                CurrentSettings = new GeneralSettings
                {
                    SatelliteName = "AUDITANET",
                    IdEspirit = string.IsNullOrEmpty(config.IDProyEspirit) ? "0" : config.IDProyEspirit,
                    OutputNameFormat = config.FormatOutputName,
                    ImportEspirit = config.ImportarEspirit,

                    ReportNamegComprobante = "GetComprobantesSAT",
                    ReportNamegRecibos = "GetRecibosSAT",
                    ShowTaxes = config.MostrarImpuestos,
                    ShowTaxesDetail = config.MostrarImpuestosDet,
                    ShowTaxesSum = config.MostrarImpuestosSum,
                    FieldsMaestra = new CLS_gMaestraSATFieldNames(),

                    GruposBAL = new CLS_GruposComprobantesSAT_BAL(),
                    GruposNombresBAL = new CLS_GruposNombresSAT_BAL(),
                    m_gMaestraBAL = new CLS_gMaestraSAT_BAL(),
                    AgrupacionesBAL = new CLS_AgrupacionesSAT_BAL(),
                    ComprobanteBAL = new CLS_gComproanteSAT_BAL(),
                    ReciboBAL = new CLS_ReciboSAT_BAL(),
                };
            }
        }

        /// <summary>
        /// Entry point for every data load. The four flags are copied into the worker's closure, so
        /// later changes to the fields do not affect a search already started.
        /// </summary>
        private void LoadData(bool showCurrent, bool showCanceled, bool currentConsulted, bool canceledConsulted)
        {
            // Any exception while preparing the search is reported through callback2 as ERROR. The
            // callback then hides the splash and re-enables the UI.
            try
            {
                // Returns early while a previous search thread is still alive, so two workers
                // never append to the shared lists at once.
                if (callback2.ThreadToRun != null)
                {
                    if (callback2.ThreadToRun.IsAlive)
                    {
                        return;
                    }
                }

                // The splash stays up until Callback_GralCallBack2 handles FINISHED or ERROR.
                LoadingSplash.Show("Espere un momento", "Cargando comprobantes...");

                // Sends a status message to callback2, whose MESSAGE step writes it to the program
                // status text.
                callback2.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "MESSAGE",
                    StrValue = "Obteniendo información"
                });

                // Recreated on each load. The XML viewer depends on this instance.
                gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();

                // Wraps the origin in single quotes. For example, OrigenInt 1 gives
                // "'Proveedores'".
                string origen = "'" + origenes[OrigenInt] + "'";
                // Falls back when the caller left Anio unset: Year 0 uses the current year.
                int AnioSeleccionado = Year == 0 ? DateTime.Now.Year : Year;
                // An empty Month (MesNumero never set, or set to 0) uses the current month name
                // from meses.
                string MesSeleccionado = Month == string.Empty ? meses[DateTime.Now.Month] : Month;

                // Refreshes generalConfig on each load, before the worker starts.
                generalConfig = generalConfigBAL.GetGeneralConfigInfo();

                // Starts SearchData on a new thread. From here on results arrive only through
                // callback2 events.
                callback2.RunMethod(new Thread(() => SearchData(origen, AnioSeleccionado, MesSeleccionado, showCurrent, showCanceled, currentConsulted, canceledConsulted)));
            }
            catch (Exception ex)
            {
                callback2.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("Search_button_Click: {0}", ex.Message)
                });
            }
        }

        /// <summary>
        /// Runs on the worker thread. It fetches any status that is requested and not yet
        /// consulted, appends it to the cached lists, rebuilds Summary, and hands both lists to the
        /// UI through a FINISHED event.
        /// </summary>
        void SearchData(string origen, int Anio, string Mes, bool showCurrent, bool showCanceled, bool currentConsulted, bool canceledConsulted)
        {
            try
            {
                Summary = new List<CLS_Summary_Info>();

                // A status is queried only if it is shown and not yet consulted. For example,
                // showCurrent true with currentConsulted true gives CurrentBool false, and no
                // query runs for it.
                bool CurrentBool = showCurrent && !currentConsulted;
                bool CanceledBool = showCanceled && !canceledConsulted;
                // Encodes the request for the business layer the same way InitialStatus does. Both
                // → 2, canceled only → 1, current only or neither → 0.
                var flag = CanceledBool ? (CurrentBool ? 2 : 1) : 0;

                CLS_Summary_Info _Sum;
                // origen is always non-empty here because LoadData adds quotes, so this branch
                // always runs.
                if (!string.IsNullOrEmpty(origen))
                {
                    if (CurrentBool || CanceledBool)
                    {
                        // A single query covers both statuses. The result is then split by the
                        // Cancelado text so that each cache only receives its own status.
                        var TempList = NominasBAL.GetEntityTrasladoObjectsbyMesAño(Mes, Anio, false, CurrentSettings.FieldsMaestra, flag, origen);
                        if (CurrentBool)
                        {
                            // Appends without clearing, which is why CurrentConsulted must stop a
                            // second fetch of the same status.
                            VigentesList.AddRange(TempList.FindAll(x => (x.Cancelado == "Vigente")));
                        }
                        if (CanceledBool)
                        {
                            CanceladosList.AddRange(TempList.FindAll(x => (x.Cancelado == "Cancelado")));
                        }
                    }

                    // First summary row. Contador is the cached count when the status is shown, 0
                    // when shown but empty, and null when hidden, so the summary grid shows a
                    // blank cell.
                    _Sum = new CLS_Summary_Info();
                    // Reads the ShowCurrent field, not the showCurrent parameter. The toggle
                    // handlers set the field before calling LoadData.
                    if (ShowCurrent)
                    {
                        if (VigentesList.Count() > 0)
                        {
                            _Sum.Estatus = "Vigente";
                            _Sum.Contador = new int?(VigentesList.Count());
                        }
                        else
                        {
                            _Sum.Estatus = "Vigente";
                            _Sum.Contador = 0;
                        }
                    }
                    else
                    {
                        _Sum.Estatus = "Vigente";
                        _Sum.Contador = null;
                    }

                    Summary.Add(_Sum);

                    // Second summary row, for canceled rows, built with the same null/0/count rule
                    // as the first.
                    _Sum = new CLS_Summary_Info();
                    if (ShowCanceled)
                    {
                        if (CanceladosList.Count() > 0)
                        {
                            _Sum.Estatus = "Cancelado";
                            _Sum.Contador = new int?(CanceladosList.Count());
                        }
                        else
                        {
                            _Sum.Estatus = "Cancelado";
                            _Sum.Contador = 0;
                        }
                    }
                    else
                    {
                        _Sum.Estatus = "Cancelado";
                        _Sum.Contador = null;
                    }

                    Summary.Add(_Sum);
                    // Passes references to the cache lists themselves. The FINISHED handler copies
                    // them into fresh lists before binding.
                    Dictionary<string, Object> objToPass = new Dictionary<string, Object>();
                    objToPass.Add("VIGENTES_LIST", VigentesList);
                    objToPass.Add("CANCELADOS_LIST", CanceladosList);

                    // Signals completion. Callback_GralCallBack2 binds the grid and re-enables the
                    // UI.
                    callback2.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "FINISHED",
                        Obj = objToPass
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are reported as ERROR. The callback then resets the consulted flags
                // from the list counts, so an empty, failed status is queried again on the next
                // toggle.
                callback2.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    MssgError = String.Format("SearchData: {0}", ex.Message)
                });
            }
        }

        #endregion Load Data

        /// <summary>
        /// Sets both toggles from InitialStatus, runs the first load, and only then subscribes the
        /// change handlers, so setting the initial values does not start extra loads.
        /// </summary>
        private void InitialProcess()
        {
            // InitialStatus 1 or 2 turns Cancelado on. Any other value, such as 3, leaves both
            // toggles off.
            Cancelado_checkEdit.EditValue = InitialStatus == 2 || InitialStatus == 1;
            // InitialStatus 0 or 2 turns Vigente on.
            Vigente_checkEdit.EditValue = InitialStatus == 2 || InitialStatus == 0;
            ShowCurrent = Convert.ToBoolean(Vigente_checkEdit.EditValue);
            ShowCanceled = Convert.ToBoolean(Cancelado_checkEdit.EditValue);

            // Uses the consulted flags before they are updated below, so both are false here and
            // every shown status gets queried.
            LoadData(ShowCurrent, ShowCanceled, CurrentConsulted, CanceledConsulted);
            Cancelado_checkEdit.Properties.EditValueChanged += Cancelado_checkEdit_EditValueChanged;
            Vigente_checkEdit.Properties.EditValueChanged += Vigente_checkEdit_EditValueChanged;
            // Marks the statuses just requested as consulted. A later toggle then only re-filters
            // the cache.
            CurrentConsulted = Convert.ToBoolean(Vigente_checkEdit.EditValue);
            CanceledConsulted = Convert.ToBoolean(Cancelado_checkEdit.EditValue);
        }

        /// <summary>
        /// Enables or disables both toggles and all five ribbon actions together. It is turned off
        /// before each load and back on by the callback when the load ends.
        /// </summary>
        private void UIControl(bool enabled)
        {
            Vigente_checkEdit.Enabled = enabled;
            Cancelado_checkEdit.Enabled = enabled;
            VerXMLbarButtonItem.Enabled = enabled;
            VerPrintFortmatBarButtonItem.Enabled = enabled;
            DownloadXml_barButtonItem.Enabled = enabled; ;
            DownloadPdf_barButtonItem.Enabled = enabled;
            ExportarExcel_barButtonItem.Enabled = enabled;
        }

        /// <summary>
        /// Hides the party columns that repeat the form's own side: origin 0 hides the emitter
        /// columns and origin 1 hides the receptor columns. Columns are found by field name, so
        /// renaming a FieldName in the designer breaks this lookup.
        /// </summary>
        private void DisableRfcColumns()
        {
                if (OrigenInt == 0)
                {
                    ImportNominasGridView.Columns["RFCEmisor"].Visible = false;
                    ImportNominasGridView.Columns["RazonSocialEmisor"].Visible = false;
                }
                else
                {
                    ImportNominasGridView.Columns["RFCReceptor"].Visible = false;
                    ImportNominasGridView.Columns["RazonSocialReceptor"].Visible = false;
                }
        }
        #endregion METODOS

        #region EVENTOS-FORMULARIO

        /// <summary>
        /// Does its work on the first activation only. bStart is cleared before anything else, so
        /// later activations return at once.
        /// </summary>
        private void xANC800010_Activated(object sender, EventArgs e)
        {
            if (bStart)
            {
                bStart = false;
                if (bEnableEvents)
                {
                    bEnableEvents = false;

                    try
                    {
                        // Runs before the data load, so column visibility is settled before the
                        // grid is first bound.
                        DisableRfcColumns();

                        // Requires Anio, MesNumero, Origen and VerCancelados to be set before the
                        // form is shown, because this is the only automatic load.
                        InitialProcess();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }
                    finally
                    {
                        bStart = false;
                        bEnableEvents = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the helpers every other method depends on: the selector, configuration, company
        /// info, both callbacks, the splash and the satellite settings. It then disables the UI
        /// until the first load reports back.
        /// </summary>
        private void xANC800010_Load(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;

                try
                {
                    BitacoraBAL = new CLS_Bitacora();
                    // Captured before LoadSettingsSatellite, so this log label does not include
                    // the " SAT" suffix that method may add.
                    NameForm = Text + " (" + this.Name + ")";
                    NombreReporte = this.Text;

                    base.SetProgramMessage("Cargando información");

                    // Must exist before any ribbon handler runs. All of them read or clear checked
                    // rows through it.
                    TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportNominasGridView);

                    m_GeneralConfigBAL = new CLS_ClientConfiguration();
                    m_objConfig = m_GeneralConfigBAL.GetConfig();
                    CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                    CompanyInfo = companiaBAL.GetCompaniaInfo();

                    FormNameBarStaticItem.Caption = Name;

                    // Placeholder settings, replaced below by LoadSettingsSatellite with a full
                    // set for the chosen satellite.
                    CurrentSettings = new GeneralSettings();

                    CurrentSettings.m_gMaestraBAL = new CLS_gMaestraBAL();
                    

                    // Each callback gets its own handler. Data loading only goes through
                    // callback2.
                    callback = new CLS_BackgroundCallBack();
                    callback.GralCallBack += Callback_GralCallBack;
                    callback2 = new CLS_BackgroundCallBack();
                    callback2.GralCallBack += Callback_GralCallBack2;
                    LoadingSplash = new CTRL_LoadingSplash(this);

                    LoadSettingsSatellite();
                    // Keeps the toggles and buttons disabled until Callback_GralCallBack2 handles
                    // the first FINISHED or ERROR.
                    UIControl(false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    SetProgramMessage("");
                }
            }
        }

        /// <summary>
        /// Only switches to a wait cursor and back, guarded by bEnableEvents. It does not cancel
        /// the close.
        /// </summary>
        private void xANC800010_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;

                try
                {
                    Cursor = Cursors.WaitCursor;
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message + System.Environment.NewLine + exception.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    SetProgramMessage("");
                }
            }
        }

        /// <summary>
        /// Re-runs LoadData with the new Vigente value. If current rows were already fetched,
        /// SearchData skips the query and the callback only re-filters.
        /// </summary>
        void Vigente_checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            UIControl(false);

            // ShowCurrent has to be updated before LoadData, because SearchData and the FINISHED
            // handler read this field.
            ShowCurrent = Convert.ToBoolean(Vigente_checkEdit.EditValue);

            LoadData(ShowCurrent, ShowCanceled, CurrentConsulted, CanceledConsulted);
            // Set right after the worker starts, so a second toggle to on reuses VigentesList
            // instead of querying again.
            CurrentConsulted = true;
        }

        /// <summary>
        /// Mirror of the Vigente handler for canceled rows.
        /// </summary>
        void Cancelado_checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            UIControl(false);

            ShowCanceled = Convert.ToBoolean(Cancelado_checkEdit.EditValue);

            LoadData(ShowCurrent, ShowCanceled, CurrentConsulted, CanceledConsulted);
            // Same role as CurrentConsulted = true in the Vigente handler.
            CanceledConsulted = true;
        }

        #endregion EVENTOS-FORMULARIO

        #region EVENTOS-CONTROLES

        /// <summary>
        /// Write-only inputs that must be set before the form is shown. Year 0 means the current
        /// year.
        /// </summary>
        public int Anio { set => Year = value; }

        /// <summary>
        /// Converts a month number to its name: 1–12 are valid, 0 gives "" (current month), and
        /// anything above 12 throws.
        /// </summary>
        public int MesNumero { set => Month = meses[value]; }

        /// <summary>
        /// Origin index for origenes, tipo and the column hiding: 0 or 1.
        /// </summary>
        public int Origen { set => OrigenInt = value; }

        /// <summary>
        /// Stored as InitialStatus: 0 current, 1 canceled, 2 both.
        /// </summary>
        public int VerCancelados { set => InitialStatus = value; }

        public int SesionId { get; set; }

        #region RIBBON EVENTS-CONTROL
        /// <summary>
        /// Opens the XML viewer for exactly one checked row. It reads the XML by UUID and logs the
        /// action when monitoring is on. The checked rows are cleared afterwards, whatever the
        /// outcome.
        /// </summary>
        private void VerXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    //Valdiamos que se hayan seleccionados registros.
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
                    {
                        using (xANV100010 _xANV100010 = new xANV100010())
                        {
                            // GetSelectedRow returns the row object. A row that is not
                            // CLS_gMaestraEspecialNominaInfo is rejected with an error message.
                            var drSelected = TempGridCheckMarkSelection.GetSelectedRow(0);

                            if ((drSelected as CLS_gMaestraEspecialNominaInfo) == null)
                            {
                                throw new Exception("Error al obtener los datos de la fila seleccionada.");
                            }

                            uuid = (drSelected as CLS_gMaestraEspecialNominaInfo).uuid;
                            var serie = (drSelected as CLS_gMaestraEspecialNominaInfo).Serie;
                            var folio = (drSelected as CLS_gMaestraEspecialNominaInfo).Folio;
                            int ID = Convert.ToInt32((drSelected as CLS_gMaestraEspecialNominaInfo).ID);

                            //Validamos que el UUID no este vacio.
                            if (string.IsNullOrEmpty(uuid))
                            {
                                throw new Exception("No se encontró el UUID en la fila seleccionada.");
                            }

                            if (!string.IsNullOrEmpty(uuid))
                            {
                                // A standard UUID string is 36 characters. Longer values have a
                                // trailing "-digits" suffix removed, so "…xxxxxxxxxxxx-2" (38
                                // chars) becomes the plain 36-character UUID.
                                if (uuid.Length > 36)
                                {
                                    uuid = Regex.Replace(uuid, "-[0-9]{1,5}$", "");
                                }
                            }

                            // Calls the lookup by UUID on the book connection string. The XML
                            // itself comes from the next call.
                            CurrentSettings.m_gMaestraBAL.GetEntityObjectByUUID(uuid, PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK);

                            // Reads through gMaestraSAT_BAL, which LoadData creates.
                            string cadXML = gMaestraSAT_BAL.GetGenericXML(uuid);// Pasamos a string el XML.

                            // An empty or whitespace result stops here with a message, instead of
                            // opening an empty viewer.
                            if (string.IsNullOrWhiteSpace(cadXML))
                            {
                                throw new Exception("El registro seleccionado no contiene el XML. Algunas ocasiones el SAT no regresa el XML. Verifique el UUID en el portal del contribuyente del SAT.");
                            }

                            if (m_objConfig.MonitoreoUSR)
                            {
                                string Filter = string.Format("con los siguientes filtros: Año = {0} Mes = {1}", Year, Month);
                                BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.MONITORING, "Se visualiza el XML con uuid " + uuid + " encontrado " + Filter, NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Ver XML", NombreReporte);
                            }

                            // The viewer receives only Serie, Folio, ID and the XML text.
                            _xANV100010.gMaestraInfo = new CLS_gMaestraInfo { Serie = serie, Folio = folio, ID = ID, XML = cadXML };

                            _xANV100010.ShowDialog();
                        }
                    }
                    else
                    {
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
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
                    TempGridCheckMarkSelection.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Renders the report format for the selected rows. It builds a QR code per row, runs the
        /// report once with all IDs, then deletes the QR rows it inserted.
        /// </summary>
        private void VerPrintFortmatBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    // Uses the grid view's own selection count here, while the type check below
                    // reads the check-box selector.
                    if (ImportNominasGridView.SelectedRowsCount > 0)
                    {
                        //Validamps que la fila seleccionada es del tipo CLS_gMaestraEspecialNominaInfo
                        if (!(TempGridCheckMarkSelection.GetSelectedRow(0) is CLS_gMaestraEspecialNominaInfo))
                        {
                            throw new Exception("Error al obtener los datos de la fila seleccionada.");
                        }

                       
                       var Origen = origenes[OrigenInt];
                       string NominasReport = "Recibos de Nómina";

                        CLS_ReportBAL objRBAL = new CLS_ReportBAL();

                        
                        // Chooses the receipts report when the origin name equals "Recibos de
                        // Nómina", and the comprobante report otherwise.
                        if (String.Equals(Origen, NominasReport.Trim()))
                        {
                            ReportInfo = objRBAL.GetReport(CurrentSettings.ReportNamegRecibos);   
                        }
                        else
                        {
                            ReportInfo = objRBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                        }


                        // EVALUATE IF THE REPORT EXISTS
                        if (ReportInfo == null)
                        {
                            throw new Exception("No se ha encontrado el reporte.");
                        }

                        ArrayList vecParam = new ArrayList();
                        string gMaestraIds = string.Empty;

                        CLS_QRCodeBAL qrBAL = new CLS_QRCodeBAL();
                        CLS_gComprobanteInfo comprobanteInfo;

                        // Relationship type under which QR codes are stored and later deleted: 99
                        // for AuditaNET, 98 for Guardata.
                        int gMasterType = CurrentSatellite == SatelliteType.AuditaNET ? 99 : 98;

                        //Guardata 98, Auditanet 99

                        //Se recorren los registros seleccionados
                        for (int i = 0; i < ImportNominasGridView.SelectedRowsCount; i++)
                        {
                            // GetSelectedRows returns row handles, which GetRow turns back into
                            // the bound row object.
                            int rowHandle = ImportNominasGridView.GetSelectedRows()[i];

                            CLS_gMaestraEspecialNominaInfo currentRow = ImportNominasGridView.GetRow(rowHandle) as CLS_gMaestraEspecialNominaInfo;

                            if (currentRow != null)
                            {
                                string UUID = currentRow.uuid;
                                int id = currentRow.ID;
                                double Total = Convert.ToDouble(currentRow.Total);
                                double TipoCambio = Convert.ToDouble(currentRow.TipoDeCambio);
                                string VersionCFDI = currentRow.VersionCFDI;
                                string RFCEmisor = currentRow.RFCEmisor;
                                string RFCReceptor = currentRow.RFCReceptor;

                                // Builds a comma-separated ID list. For example, rows with IDs 12,
                                // 15 and 20 give "12,15,20", passed as the report's single
                                // parameter.
                                if (string.IsNullOrEmpty(gMaestraIds))
                                {
                                    gMaestraIds = id.ToString();
                                }
                                else
                                {
                                    gMaestraIds = String.Format("{0},{1}", gMaestraIds, id);
                                }

                                //Obtener el objeto del comprobante.
                                comprobanteInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(id);
                                
                                // Rows whose comprobante cannot be found get no QR code, but their
                                // ID is still in the report list.
                                if (comprobanteInfo != null)
                                {
                                    qrBAL.BuildAndInsertQRCode(gMasterType, id, Total, TipoCambio, VersionCFDI, comprobanteInfo.SelloCFD, RFCEmisor, RFCReceptor, UUID, 2);
                                }
                            }
                        }

                        // The report receives one parameter: the full ID list.
                        vecParam.Add(gMaestraIds);

                        string username = PROCNASA.GLOBAL.CONFIG.Username;
                        string password = PROCNASA.GLOBAL.CONFIG.Password;
                        string serverstring = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

                        // EXECUTE PROCCESS
                        if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password))
                        {
                            serverstring = "";
                        }

                        LORVAVEX.MINETRA.WinForms.eBook.CLS_Report objReport = new LORVAVEX.MINETRA.WinForms.eBook.CLS_Report();
                        objReport.connectionString = serverstring;
                        // Runs the report found above with the ID list. The QR rows must still
                        // exist at this point, so the deletion comes after.
                        objReport.PerformReport(this.ReportInfo.Id, vecParam, 0);

                        if (m_objConfig.MonitoreoUSR)
                        {
                            string Filter = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2}", Year, Month, origenes[OrigenInt]);
                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.MONITORING, "Se visualiza el formato con uuid " + uuid + " encontrado " + Filter, NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Ver Formato", NombreReporte);
                        }

                        //Eliminamos los registros en la tabla de los QRCode.
                        qrBAL.DeleteQRCode(gMasterType, gMaestraIds);

                        TempGridCheckMarkSelection.ClearSelection();
                    }
                    else
                    {
                        MessageBox.Show("Debe seleccionar al menos una fila para visualizar el formato.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Saves the XML of each checked row to a folder the user picks. Whitespace between tags is
        /// removed. A failure on one row does not stop the others, and the error is raised after
        /// the loop.
        /// </summary>
        private void DownloadXml_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    // Collects the per-row error text. If it is non-empty after the loop, it is
                    // thrown so the user sees it.
                    string LogErrors = "";
                    //Validamos que la grilla tenga checks marcados

                    if (TempGridCheckMarkSelection != null)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 0)
                        {

                            // The wait form is shown before the folder dialog and closed in
                            // finally, even if the dialog is cancelled.
                            if (!splashScreenManager1.IsSplashFormVisible)
                            {
                                splashScreenManager1.ShowWaitForm();
                            }

                            splashScreenManager1.SetWaitFormDescription("Iniciando la exportacion...");

                            string folderPath = "";

                            FolderBrowserDialog dlg = new FolderBrowserDialog();

                            // For this exact license serial the dialog starts at the user profile
                            // folder. Otherwise it uses the dialog's default root.
                            if (CONFIG.LicenseSerial == "XXXX-XXXX-XXXX-0000")
                            {
                                dlg.RootFolder = Environment.SpecialFolder.UserProfile;
                            }


                            dlg.ShowDialog();
                            folderPath = dlg.SelectedPath;

                            // A cancelled dialog leaves SelectedPath empty, so nothing is written
                            // and no success message appears.
                            if (!string.IsNullOrEmpty(folderPath))
                            {
                                //Recorremos los registros seleccionados.
                                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                {
                                    var drSelected = TempGridCheckMarkSelection.GetSelectedRow(i);

                                    if ((drSelected as CLS_gMaestraEspecialNominaInfo) != null)
                                    {
                                        try
                                        {
                                            splashScreenManager1.SetWaitFormCaption(string.Format("Exportando [{0} de {1}]", i, TempGridCheckMarkSelection.SelectedCount));
                                            splashScreenManager1.SetWaitFormDescription(string.Format("Exportando [{0}] ...", (drSelected as CLS_gMaestraEspecialNominaInfo).uuid));

                                            string fileContents = CurrentSettings.m_gMaestraBAL.GetGenericXML((drSelected as CLS_gMaestraEspecialNominaInfo).uuid);
                                            // Removes whitespace between adjacent tags: "<a>\n
                                            // <b>" becomes "<a><b>". Whitespace inside text nodes
                                            // stays.
                                            fileContents = Regex.Replace(fileContents, @">\s+<", "><", RegexOptions.None);

                                            //Guardamos el XML
                                            using (StreamWriter sw = new StreamWriter(Path.Combine(folderPath, String.Format("{0}.xml", NominasBAL.GetMaestraOutputFileName(drSelected as CLS_gMaestraEspecialNominaInfo, CurrentSettings.OutputNameFormat).Replace("/", "").Replace("\\", "")))))
                                            {
                                                sw.Write(fileContents);
                                                sw.Close();
                                            }

                                            if (m_objConfig.MonitoreoUSR)
                                            {
                                                string Filter = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", Year, Month, (drSelected as CLS_gMaestraEspecialNominaInfo).Origen, (drSelected as CLS_gMaestraEspecialNominaInfo).TipoComprobante);
                                                BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.MONITORING, "Se descarga el archivo XML con uuid " + (drSelected as CLS_gMaestraEspecialNominaInfo).uuid + " en " + NombreReporte + " " + Filter, NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Descargar XML", NombreReporte);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Catching here lets the loop continue. The message
                                            // assumes a missing XML, although any exception in the
                                            // block above ends up here.
                                            LogErrors = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1} {2}", (drSelected as CLS_gMaestraEspecialNominaInfo).uuid, ex.Message, ex.StackTrace);
                                        }
                                    }
                                }

                                //Verificamos si no existe errores
                                if (!string.IsNullOrEmpty(LogErrors))
                                {
                                    // Raised after every row has been tried, so the files that did
                                    // succeed remain on disk.
                                    throw new Exception(LogErrors);
                                }

                                if (splashScreenManager1.IsSplashFormVisible)
                                {
                                    splashScreenManager1.CloseWaitForm();
                                }

                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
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
                    TempGridCheckMarkSelection.ClearSelection();
                    if (splashScreenManager1.IsSplashFormVisible)
                    {
                        splashScreenManager1.CloseWaitForm();
                    }
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Writes one PDF per checked row. A row with a stored attachment (IdPDF &gt; 0) is written
        /// as is, and any other row is rendered from the matching Crystal Reports template. Each
        /// row's QR code is added before and removed after.
        /// </summary>
        private void DownloadPdf_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    if (TempGridCheckMarkSelection != null)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 0)
                        {
                            string folderPath = "";

                            FolderBrowserDialog dlg = new FolderBrowserDialog();
                            // A cancelled dialog returns an empty path, and the block below is
                            // skipped.
                            dlg.ShowDialog();
                            folderPath = dlg.SelectedPath;

                            if (!string.IsNullOrEmpty(folderPath))
                            {
                                if (!splashScreenManager1.IsSplashFormVisible)
                                {
                                    splashScreenManager1.ShowWaitForm();
                                    splashScreenManager1.SetWaitFormCaption("Exportando PDF");
                                    splashScreenManager1.SetWaitFormDescription("...");
                                }

                                //Header del reporte.
                                CLS_ReportBAL objRBAL = new CLS_ReportBAL();
                                // Both report definitions are looked up once. Each row then picks
                                // one of them by its origin.
                                CLS_ReportInfo rptInfo = objRBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                                CLS_ReportInfo rptRecInfo = objRBAL.GetReport(CurrentSettings.ReportNamegRecibos);

                                // Resolves the .rpt file path under the RPT folder of the current
                                // directory from each report's Id.
                                string rptPath = objRBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), rptRecInfo.Id);
                                string rptPath2 = objRBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), rptInfo.Id);

                                //Cargar el RPT correspondiente.
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rptRecibo = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(rptPath, null);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rptComp = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(rptPath2, null);

                                // Same 98/99 relationship type as in the print-format handler,
                                // used to insert and delete each row's QR code.
                                int gRelationshipTypeID = CurrentSatellite == SatelliteType.AuditaNET ? 99 : 98;
                                //Guardata 98, Auditanet 99                            

                                //Se recorren los registros seleccionados
                                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                {
                                    splashScreenManager1.SetWaitFormDescription(string.Format("{0} de {1}", (i + 1), TempGridCheckMarkSelection.SelectedCount));

                                    var drSelected = TempGridCheckMarkSelection.GetSelectedRow(i);
                                    // Removes slashes and backslashes from the generated name so
                                    // it cannot add folders. For example, "A/12" becomes
                                    // "A12.PDF".
                                    string fileName = String.Format("{0}.PDF", NominasBAL.GetMaestraOutputFileName(drSelected as CLS_gMaestraEspecialNominaInfo, CurrentSettings.OutputNameFormat).Replace("/", "").Replace("\\", ""));
                                    string filePath = Path.Combine(folderPath, fileName);

                                    CLS_QRCodeBAL qrBAL = new CLS_QRCodeBAL();
                                    CLS_gComprobanteInfo comprobanteInfo = new CLS_gComprobanteInfo();

                                    comprobanteInfo = CurrentSettings.ComprobanteBAL.GetEntityObject((drSelected as CLS_gMaestraEspecialNominaInfo).ID);

                                    //Insertamos el QRCode
                                    if (comprobanteInfo != null)
                                    {
                                        qrBAL.BuildAndInsertQRCode(gRelationshipTypeID, (drSelected as CLS_gMaestraEspecialNominaInfo).ID, (drSelected as CLS_gMaestraEspecialNominaInfo).Total, (drSelected as CLS_gMaestraEspecialNominaInfo).TipoDeCambio, (drSelected as CLS_gMaestraEspecialNominaInfo).VersionCFDI, comprobanteInfo.SelloCFD, (drSelected as CLS_gMaestraEspecialNominaInfo).RFCEmisor, (drSelected as CLS_gMaestraEspecialNominaInfo).RFCReceptor, (drSelected as CLS_gMaestraEspecialNominaInfo).uuid, 2);
                                    }

                                    //Existe un PDF.
                                    if ((drSelected as CLS_gMaestraEspecialNominaInfo).IdPDF > 0)
                                    {
                                        CLS_FileAttachInfo fInfo = new CLS_FileAttachInfo();
                                        fInfo = new CLS_FileAttach().GetFileAttach((drSelected as CLS_gMaestraEspecialNominaInfo).IdPDF, true);
                                        if (fInfo != null)
                                        {
                                            // Writes only when the attachment lookup returns a
                                            // record with Id > 0. Otherwise no file is produced
                                            // for this row.
                                            if (fInfo.Id > 0)
                                            {
                                                CLS_FileAccess.WriteFile(filePath, fInfo.FileData);

                                                // Monitoreo EstuderNET
                                                if (m_objConfig.MonitoreoUSR)
                                                {
                                                    string Filter = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", Year, Month, (drSelected as CLS_gMaestraEspecialNominaInfo).Origen, (drSelected as CLS_gMaestraEspecialNominaInfo).TipoComprobante);
                                                    BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.MONITORING, "Se descarga el archivo pdf con uuid " + (drSelected as CLS_gMaestraEspecialNominaInfo).uuid + " en " + NombreReporte + " " + Filter, NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Descargar PDF", NombreReporte);
                                                }

                                                // A second log entry is pushed on every attachment
                                                // write, whatever the monitoring setting.
                                                CLS_BitacoraBAL.PushBitacora("Descargas de PDF", string.Format("{0}{1}.xml", (drSelected as CLS_gMaestraEspecialNominaInfo).Serie, (drSelected as CLS_gMaestraEspecialNominaInfo).Folio), "", 0, "Descarga OK", (drSelected as CLS_gMaestraEspecialNominaInfo).TipoComprobante, "");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        splashScreenManager1.SetWaitFormDescription(string.Format("{0}. Guardando en disco", (i + 1)));

                                        //Validamos si existe recibos de nomina o un CFD
                                        CrystalDecisions.CrystalReports.Engine.ReportDocument rpt = null;

                                        // Receipts use the receipt template. All other origins use
                                        // the comprobante template.
                                        if (String.Equals((drSelected as CLS_gMaestraEspecialNominaInfo).Origen.Trim(), "Recibos de Nómina".Trim()))
                                        {
                                            rpt = rptRecibo;
                                        }
                                        else
                                        {
                                            rpt = rptComp;
                                        }

                                        // Each export is limited to this one row through the
                                        // @gMaestraIds parameter.
                                        rpt.SetParameterValue("@gMaestraIds", (drSelected as CLS_gMaestraEspecialNominaInfo).ID.ToString());
                                        rpt.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, filePath); //export report to disk by path

                                        // Monitoreo EstuderNET
                                        if (m_objConfig.MonitoreoUSR)
                                        {
                                            string Filter = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", Year, Month, (drSelected as CLS_gMaestraEspecialNominaInfo).Origen, (drSelected as CLS_gMaestraEspecialNominaInfo).TipoComprobante);
                                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.MONITORING, "Se descarga el archivo pdf con uuid " + (drSelected as CLS_gMaestraEspecialNominaInfo).uuid + " en " + NombreReporte + " " + Filter, NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Descargar PDF", NombreReporte);
                                        }
                                    }

                                    //Eliminamos los registros en la tabla.
                                    qrBAL.DeleteQRCode(gRelationshipTypeID, (drSelected as CLS_gMaestraEspecialNominaInfo).ID);

                                }

                                //Cerramos los RPT
                                rptRecibo.Close();
                                rptRecibo.Dispose();
                                rptRecibo = null;
                                rptComp.Close();
                                rptComp.Dispose();
                                rptComp = null;

                                if (splashScreenManager1.IsSplashFormVisible)
                                {
                                    splashScreenManager1.CloseWaitForm();
                                }

                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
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
                    bEnableEvents = true;
                    Cursor = Cursors.Default;

                    if (splashScreenManager1.IsSplashFormVisible)
                    {
                        splashScreenManager1.CloseWaitForm();
                    }
                }
            }
        }

        /// <summary>
        /// Exports the main grid to Excel and opens it. The grid layout is saved first and restored
        /// in finally, so changes the export helper makes to the view do not persist.
        /// </summary>
        private void ExportarExcel_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
                Stream objMemoryStream = new MemoryStream();

                try
                {
                    ImportNominasGridView.SaveLayoutToStream(objMemoryStream);
                    // Rewinds after saving so that RestoreLayoutFromStream reads the layout from
                    // the start.
                    objMemoryStream.Seek(0, SeekOrigin.Begin);

                    LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel.ExportAndOpenExcelFile(ImportNominasGridControl);

                    // Monitoreo EstuderNET
                    if (m_objConfig.MonitoreoUSR)
                    {
                        BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.MONITORING, "Se exporta a excel la informacion de " + NombreReporte, NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Exportar a excel", NombreReporte);
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows with only the message. This handler has no bEnableEvents guard and
                    // shows no message box.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    ImportNominasGridView.RestoreLayoutFromStream(objMemoryStream);
                    objMemoryStream.Seek(0, SeekOrigin.Begin);
                    objMemoryStream.Dispose();
                }
        }
        #endregion RIBBON EVENTS-CONTROL

        /// <summary>
        /// Builds the grid caption from the RFC, origin, month, year and visible statuses. For
        /// example, origin 0, Month "Marzo" and both toggles on give "{Rfc} - Traslados emitidos de
        /// marzo {Year} - vigentes y cancelados".
        /// </summary>
        private void UpdateMainGridCaption()
        {
            // Maps the toggle pair to text: both on → "vigentes y cancelados", one on → its name,
            // neither on → an empty string.
            string Text = ShowCurrent && ShowCanceled ? "vigentes y cancelados" : ShowCurrent ? "vigentes" : ShowCanceled ? "cancelados" : string.Empty;
            ImportNominasGridView.ViewCaption = string.Format("{0} - Traslados {1} de {2} {3} - {4}",
                                                         CompanyInfo.Rfc,
                                                         tipo[OrigenInt],
                                                         Month.ToLower(),
                                                         Year,
                                                         Text).Trim();
        }
        #endregion EVENTOS-CONTROLES

        /// <summary>
        /// Handler for the first callback. It shows errors, forwards MESSAGE text to the status
        /// bar, and on FINISHED only resets the two status lists.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;

                    case "FINISHED":
                        m_gMaestraCancList = new List<CLS_gMaestraEspecialNominaInfo>();
                        m_gMaestraVigeList = new List<CLS_gMaestraEspecialNominaInfo>();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Callback_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handles every event of a data load. ERROR and FINISHED both hide the splash, reset
        /// bEnableEvents and re-enable the UI, so a load never leaves the form locked.
        /// </summary>
        private void Callback_GralCallBack2(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        SetProgramMessage(string.Empty);
                        // Hidden before the message box, so the error is not covered by the
                        // splash.
                        LoadingSplash.Hide();

                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        bEnableEvents = true;
                        // Sets each consulted flag from whether its cache holds rows, so a status
                        // that came back empty after a failure is queried again on the next
                        // toggle.
                        CurrentConsulted = VigentesList.Count > 0;
                        CanceledConsulted = CanceladosList.Count > 0;
                        UIControl(true);
                        break;

                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;

                    case "FINISHED":
                        try
                        {
                            // Unbinds both grids first, so a result with no rows leaves the main
                            // grid empty instead of showing stale data.
                            ImportNominasGridControl.DataSource = null;
                            Summary_gridControl.DataSource = null;

                            // Fresh lists, so rows from a previous binding are not carried over.
                            m_gMaestraCancList = new List<CLS_gMaestraEspecialNominaInfo>();
                            m_gMaestraVigeList = new List<CLS_gMaestraEspecialNominaInfo>();


                            Dictionary<string, Object> objToPass = e.Response.Obj as Dictionary<string, Object>;
                            var currentList = objToPass["VIGENTES_LIST"] as List<CLS_gMaestraEspecialNominaInfo>;
                            var canceledList = objToPass["CANCELADOS_LIST"] as List<CLS_gMaestraEspecialNominaInfo>;

                            // Hidden statuses are left out here even though their cache keeps the
                            // rows. This is how turning a toggle off removes rows without a query.
                            if (ShowCurrent && (currentList != null && currentList.Count > 0))
                            {
                                m_gMaestraVigeList.AddRange(currentList);
                            }

                            if (ShowCanceled && (canceledList != null && canceledList.Count > 0))
                            {
                                m_gMaestraCancList.AddRange(canceledList);
                            }

                            m_gMaestraList = new List<CLS_gMaestraEspecialNominaInfo>();

                            if (m_gMaestraVigeList != null && m_gMaestraVigeList.Count > 0)
                            {
                                // FindAll returns a new list containing only current rows with a
                                // positive ID.
                                m_gMaestraList = m_gMaestraVigeList.FindAll(x => x.ID > 0);
                            }

                            if (m_gMaestraCancList != null && m_gMaestraCancList.Count > 0)
                            {
                                // Canceled rows are appended without the ID filter. For example,
                                // current IDs 5, 0, 3 and canceled ID 4 give [5, 3, 4], which the
                                // sort turns into [3, 4, 5].
                                m_gMaestraList.AddRange(m_gMaestraCancList);
                            }

                            // Sorts the merged list by ID.
                            m_gMaestraList.Sort((x, y) => x.ID.CompareTo(y.ID));

                            if (m_gMaestraList != null && m_gMaestraList.Count > 0)
                            {
                                Cursor = Cursors.WaitCursor;

                                // Clears the checks before rebinding, so no row handle from the
                                // old data stays selected.
                                TempGridCheckMarkSelection.ClearSelection();
                                ImportNominasGridControl.DataSource = m_gMaestraList;
                                // Sizes the columns to the newly bound data.
                                ImportNominasGridView.BestFitColumns();
                            }

                            UpdateMainGridCaption();
                            // Summary was rebuilt by SearchData on the worker thread and is bound
                            // here on each completion.
                            Summary_gridControl.DataSource = Summary;
                            if (CurrentSettings.ImportEspirit)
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
                            // Any binding error moves to the outer catch, after the finally below
                            // has restored the UI.
                            throw ex; 
                        }
                        finally 
                        {
                            // Runs whether binding succeeded or failed. It re-enables the controls
                            // and hides the splash that LoadData showed.
                            bEnableEvents = true;
                            UIControl(true);
                            SetProgramMessage(string.Empty);
                            LoadingSplash.Hide();
                        }
                        break;
                    
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Last-resort cleanup for errors raised while handling an event. It hides the
                // splash and allows events again, so the form stays usable.
                SetProgramMessage(string.Empty);
                LoadingSplash.Hide();
                MessageBox.Show(string.Format("Callback_GralCallBack2: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                bEnableEvents = true;
            }
            finally
            {
                // Always resets the cursor, because the FINISHED branch switches to a wait cursor
                // while binding.
                Cursor = Cursors.Default;
            }
        }
    }
}
