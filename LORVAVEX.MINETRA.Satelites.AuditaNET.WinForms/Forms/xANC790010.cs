/*
 * A ribbon form that shows SAT master receipt data for one period, split into current and
 * cancelled rows. LoadSettingsSatellite reads CurrentSatellite, loads that satellite's general
 * configuration, builds a GeneralSettings with its business-layer objects and report names, and
 * shows or hides ribbon buttons. The setter-only properties Year, Month, ReceipType, Origin and
 * Status turn integer codes into the stored filter values. SearchData uses those values to query
 * the data, then splits the result by the CanceladoSat column into MaestraVigentes and
 * MaestraCancelados. It reports progress, completion and errors only through events fired on
 * callback2.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using System.Net.Mail;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System.Drawing.Imaging;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC790010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region Variables y Propiedades
        /// <summary>
        /// Replaced by a new instance on every SearchData call that has an origin.
        /// </summary>
        private LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_gMaestraSAT_BAL gMaestraSAT_BAL = null;
        private CLS_BackgroundCallBack callback = null;
        /// <summary>
        /// SearchData sends every outcome through this callback, including its error path, so it
        /// must be assigned before SearchData runs.
        /// </summary>
        private CLS_BackgroundCallBack callback2 = null;

        private LORVAVEX.PROCNASA.Controls.CTRL_LoadingSplash LoadingSplash;
        private string NombreReporte = string.Empty;


        public GeneralSettings CurrentSettings { get; set; }

        public SatelliteType CurrentSatellite { get; set; }

        /// <summary>
        /// Holds the combined result of the latest query, after the generic-UUID union step; it is
        /// the source that the current and cancelled tables are split from.
        /// </summary>
        private DataTable _datosMaestraSAT;

        private string Origen;
        private int Anio;
        private string Mes;
        private string TipoComprobante;
        private string UUID;

        /// <summary>
        /// Setter-only, like the four properties below it, so these values can only be read from
        /// inside the form.
        /// </summary>
        public int Year { set { this.Anio = value; } }
        /// <summary>
        /// Indexes meses directly, so 1 maps to "Enero" and 3 maps to "Marzo". A value outside 0 to
        /// 12 throws IndexOutOfRangeException.
        /// </summary>
        public int Month { set { this.Mes = meses[value]; } }
        /// <summary>
        /// 0 maps to "egreso", 1 to "ingreso" and 2 to "pago". Only "pago" sends SearchData down
        /// the payment union path.
        /// </summary>
        public int ReceipType { set { this.TipoComprobante = tipoComprobantes[value]; } }
        /// <summary>
        /// 0 maps to "Clientes" and 1 maps to "Proveedores". Any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int Origin { set { this.Origen = origenes[value]; } }
        public int Status { set { this.InitialStatus = value; } }

        private string NameForm = string.Empty;

        /// <summary>
        /// Slot 0 is an empty string, so month numbers 1 to 12 can be used as indexes without
        /// subtracting one.
        /// </summary>
        private string[] meses = { "", "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
        private string[] origenes = { "Clientes", "Proveedores" };
        private string[] tipoComprobantes = { "egreso", "ingreso", "pago" };


        /// <summary>
        /// Reset to a new empty list at the start of every SearchData call.
        /// </summary>
        private List<CLS_Summary_Info> Summary = new List<CLS_Summary_Info>();

        private List<string> ListFilter = new List<string>();

        private GridCheckBoxRowSelector TempGridCheckMarkSelection = null;

        private CLS_EstuderConfigurationInfo m_objConfig;

        private CLS_Bitacora BitacoraBAL;
        private CLS_ClientConfiguration m_GeneralConfigBAL;

        private CLS_ReportInfo ReportInfo;
        private int InitialStatus;

        /// <summary>
        /// The show flags record which sets the user asked for, and the consulted flags record
        /// which sets are already loaded. SearchData receives all four as parameters to decide what
        /// still needs querying.
        /// </summary>
        private bool MostrarVigentes = false;
        private bool MostrarCancelados = false;
        private bool CanceladoConsultado = false;
        private bool VigentesConsultado = false;
        /// <summary>
        /// Starts as an empty table with no columns. It is replaced by a schema clone of the query
        /// result only when at least one matching row exists.
        /// </summary>
        private System.Data.DataTable MaestraVigentes = new System.Data.DataTable();
        private System.Data.DataTable MaestraCancelados = new System.Data.DataTable();

        private CLS_CompaniaInfo CompanyInfo;
        private bool FilterStringEmpty;
        #endregion

        #region Controles
        private System.ComponentModel.IContainer components;
        internal DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage1;
        private DevExpress.XtraBars.BarButtonItem SeleccionarSINFbarButtonItem;
        private DevExpress.Utils.ImageCollection Largeimage;
        private DevExpress.XtraBars.BarButtonItem VerPrintFormatBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DownloadXMLbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem AgrupacionBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem CambiarañoBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem CancelarbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ShowInfobarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExpandbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ColapsebarButtonItem;
        private DevExpress.XtraBars.BarButtonItem FilterbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem SearchbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExportExcelbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem PrintPreviewbarButtonItem;
        private DevExpress.XtraEditors.LabelControl OrigenlabelControl;
        private DevExpress.XtraBars.BarButtonItem DownLoadPDFbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExportarEspiritbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem TrabajadoresEspiritbarButtonItem;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
        private DevExpress.XtraBars.BarButtonItem ValidarVsSATBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DesmarcarPolizaBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerGruposBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem CrearGrupoBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ReportesBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem SelectSINFBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerACBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DescargarACBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerPDFBarButtonItem;
        internal DevExpress.XtraGrid.GridControl ImportGrid2Control1;
        internal DevExpress.XtraGrid.Views.Grid.GridView ImportGrid1View;
        internal DevExpress.XtraGrid.Columns.GridColumn IdGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn SerieGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FolioGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaEmisiongridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FechaTimbradoGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn RFCReceptorGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn DescuentoGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn TotalGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit AgrupacionRepositoryItemLookUpEdit;
        internal DevExpress.XtraGrid.Columns.GridColumn RazonSocialReceptorGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn UUIDGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn SubTotalGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn IvaGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn MonedaGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit IsCancelledRepositoryItemCheckEdit;
        internal DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit RepositoryItemMemoEdit1;
        internal DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit IsValidRepositoryItemCheckEdit;
        internal DevExpress.XtraGrid.Columns.GridColumn PeriodicidadGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn PolizaGeneradaGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit PolizaGeneradaRepositoryItemCheckEdit;
        private DevExpress.XtraGrid.Columns.GridColumn PorcentajeISHGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn ImporteISHGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn VersionGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FormaDePagoGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn MetodoDePagoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AddendagridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn MontoPagoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoCambioGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn UUID_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoOperacion_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn NumeroDeCuenta_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SubTotal_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Total_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoOperacion_DIVISASgridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit RPTRepositoryItemLookUpEdit;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private DevExpress.XtraGrid.Columns.GridColumn EstatusGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RFCEmisorGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RazonSocialEmisorGridColumn;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem VerXMLbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerPrintFortmatBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraGrid.Columns.GridColumn SubTotalmenosDescuentoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ISRRETGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn IvaredGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn IEPSRETGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn BaseIEPSGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn BASEIVA0GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn BASEIVA8GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn BASEIVA16Gridcolumn;
        private DevExpress.XtraGrid.Columns.GridColumn IEPSimpuestoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn IVA0GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn IVA8GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn IVA16GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TasaExentoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Tasa0GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Tasa8GridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TASA16GridColumn;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraDataLayout.DataLayoutControl dataLayoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.ToggleSwitch checkEditIva16;
        private DevExpress.XtraEditors.ToggleSwitch checkEditIva8;
        private DevExpress.XtraEditors.ToggleSwitch checkEditIva0;
        private DevExpress.XtraEditors.ToggleSwitch checkEditTasaExento;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDescargarXML;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDescargarPDF;
        private DevExpress.XtraGrid.GridControl Summary_gridControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSubtotal;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIVA0;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIVA8;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIVA16;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumntotal;
        private DevExpress.XtraEditors.ToggleSwitch Vigente_checkEdit;
        private DevExpress.XtraEditors.ToggleSwitch Cancelado_checkEdit;
        private DevExpress.XtraGrid.Columns.GridColumn CantidadgridColumn;
        private DevExpress.XtraBars.BarButtonItem Exportarexcel_barButtonItem;
        public DevExpress.XtraGrid.Views.Grid.GridView Summary_gridView;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.Utils.Layout.TablePanel IVAtablePanel;
        private DevExpress.Utils.Layout.TablePanel tablePanel1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the designer controls only. Satellite settings are applied separately by
        /// LoadSettingsSatellite, which depends on CurrentSatellite already being set.
        /// </summary>
        public xANC790010()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Builds CurrentSettings for the active satellite and adjusts the ribbon to match. The two
        /// checks are independent ifs rather than an else chain, so a satellite type that matches
        /// neither leaves CurrentSettings and the buttons unchanged.
        /// </summary>
        private void LoadSettingsSatellite()
        {
            if (this.CurrentSatellite == SatelliteType.Guardata)
            {
                // Guardata shows the AC view and download buttons but hides the PDF view button.
                VerACBarButtonItem.Visibility = BarItemVisibility.Always;
                DescargarACBarButtonItem.Visibility = BarItemVisibility.Always;
                VerPDFBarButtonItem.Visibility = BarItemVisibility.Never;

                LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_GeneralConfigInfo _MinetraConfigInfo = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GeneralConfigBAL().GetGeneralConfig();
                GeneralSettings _NewSettings = new GeneralSettings();

                _NewSettings.SatelliteName = "GUARDATA";
                // A null or empty Espirit project id becomes "0", so IdEspirit always holds a
                // non-empty string.
                _NewSettings.IdEspirit = string.IsNullOrEmpty(_MinetraConfigInfo.IDProyEspirit) ? "0" : _MinetraConfigInfo.IDProyEspirit;
                _NewSettings.OutputNameFormat = _MinetraConfigInfo.ExportNameFormat;
                _NewSettings.ImportEspirit = _MinetraConfigInfo.ImportarEspirit;
                // Guardata uses the report names without the "SAT" suffix that the AuditaNET
                // branch uses.
                _NewSettings.ReportNamegComprobante = "GetComprobantes";
                _NewSettings.ReportNamegRecibos = "GetRecibos";
                _NewSettings.ShowTaxes = _MinetraConfigInfo.MostrarImpuestos;
                _NewSettings.ShowTaxesDetail = _MinetraConfigInfo.MostrarImpuestosDet;
                _NewSettings.ShowTaxesSum = _MinetraConfigInfo.MostrarImpuestosSum;
                // Every business-layer object stored in the settings comes from the Guardata
                // assemblies. The form works through these objects, so the same form can serve
                // either satellite.
                _NewSettings.FieldsMaestra = new LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo.FieldNames();
                _NewSettings.GruposBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposComprobantesBAL();
                _NewSettings.GruposNombresBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposNombresBAL();
                _NewSettings.m_gMaestraBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL();
                _NewSettings.AgrupacionesBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL();
                _NewSettings.ComprobanteBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL();
                _NewSettings.ReciboBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL();
                // TipoMigracion is copied only in this branch. The AuditaNET branch never assigns
                // it.
                _NewSettings.TipoMigracion = _MinetraConfigInfo.TipoMigracion;

                this.CurrentSettings = _NewSettings;
            }

            if (this.CurrentSatellite == SatelliteType.AuditaNET)
            {
                // Appends " SAT" to the window caption that is already set. A caption "X" becomes
                // "X SAT".
                this.Text = string.Format("{0} {1}", this.Text, "SAT");
                CancelarbarButtonItem.Visibility = BarItemVisibility.Always;
                // AuditaNET shows the cancel, unmark-policy, AC and PDF buttons, and hides the
                // validate-against-SAT button.
                ValidarVsSATBarButtonItem.Visibility = BarItemVisibility.Never;
                DesmarcarPolizaBarButtonItem.Visibility = BarItemVisibility.Always;
                VerACBarButtonItem.Visibility = BarItemVisibility.Always;
                DescargarACBarButtonItem.Visibility = BarItemVisibility.Always;
                VerPDFBarButtonItem.Visibility = BarItemVisibility.Always;

                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_GeneralConfig_Info _MinetraConfigInfo = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                GeneralSettings _NewSettings = new GeneralSettings();

                _NewSettings.SatelliteName = "AUDITANET";
                _NewSettings.IdEspirit = string.IsNullOrEmpty(_MinetraConfigInfo.IDProyEspirit) ? "0" : _MinetraConfigInfo.IDProyEspirit;
                _NewSettings.OutputNameFormat = _MinetraConfigInfo.FormatOutputName;
                _NewSettings.ImportEspirit = _MinetraConfigInfo.ImportarEspirit;
                _NewSettings.ReportNamegComprobante = "GetComprobantesSAT";
                _NewSettings.ReportNamegRecibos = "GetRecibosSAT";
                _NewSettings.ShowTaxes = _MinetraConfigInfo.MostrarImpuestos;
                _NewSettings.ShowTaxesDetail = _MinetraConfigInfo.MostrarImpuestosDet;
                _NewSettings.ShowTaxesSum = _MinetraConfigInfo.MostrarImpuestosSum;

                // These are the AuditaNET counterparts of the Guardata objects: field names,
                // groups, group names, master, groupings, receipts and payment receipts.
                _NewSettings.FieldsMaestra = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gMaestraSATFieldNames();
                _NewSettings.GruposBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_GruposComprobantesSAT_BAL();
                _NewSettings.GruposNombresBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_GruposNombresSAT_BAL();
                _NewSettings.m_gMaestraBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_gMaestraSAT_BAL();
                _NewSettings.AgrupacionesBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_AgrupacionesSAT_BAL();
                _NewSettings.ComprobanteBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_gComproanteSAT_BAL();
                _NewSettings.ReciboBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_ReciboSAT_BAL();

                this.CurrentSettings = _NewSettings;
            }
        }

        #region Method

        /// <summary>
        /// Loads only the sets that are shown but not yet loaded, and fills the matching cached
        /// tables. It does not update the consulted flags itself, because they arrive as value
        /// parameters. Every result goes out as a callback2 event: "MESSAGE", "FINISHED" or
        /// "ERROR".
        /// </summary>
        private void SearchData(string origen, int Anio, string Mes, string tipocomprobante, bool showCurrent, bool showCanceled, bool currentConsulted, bool canceledConsulted)
        {
            try
            {
                // Cleared before the decision below, so the summary list is emptied even when
                // nothing is queried.
                this.Summary = new List<CLS_Summary_Info>();

                // A set is queried only if it is shown and has not been consulted yet. For
                // example, showCurrent=true with currentConsulted=true gives false, so the cached
                // MaestraVigentes is kept.
                var queryCurrent = showCurrent && !currentConsulted;
                var queryCanceled = showCanceled && !canceledConsulted;

                // Encodes which sets to fetch. Both current and cancelled give 2, cancelled only
                // gives 1, and current only gives 0. When neither is wanted the value is also 0,
                // but the block below is skipped.
                var status = queryCanceled ? queryCurrent ? 2 : 1 : 0;

                if (queryCurrent || queryCanceled)
                {
                    // With a null or empty origin no query runs, and the existing _datosMaestraSAT
                    // is passed to the union step unchanged.
                    if (!string.IsNullOrEmpty(origen))
                    {
                        this.callback2.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MESSAGE", StrValue = "Obtener información" });
                        this.gMaestraSAT_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_gMaestraSAT_BAL();
                        // The group key joins origin, receipt type and a fixed suffix. For
                        // example, "Clientes" and "ingreso" give "Clientes-ingreso-Sin
                        // clasificar", which is resolved to a group id before the master query.
                        string grupo = origen + "-" + tipocomprobante + "-Sin clasificar";
                        string idgrupo = this.gMaestraSAT_BAL.ObtenerDatosID(grupo, origen, tipocomprobante);
                        this._datosMaestraSAT = this.gMaestraSAT_BAL.ObtenerDatosMaestraSAT(Anio, Mes, idgrupo, tipocomprobante, status);
                    }

                    // An exact, case-sensitive match against "pago", the value stored by
                    // ReceipType 2. Any other type uses the generic union.
                    if (tipocomprobante == "pago")
                        this._datosMaestraSAT = UnionUUIDGenericospagos(this._datosMaestraSAT);
                    else
                        this._datosMaestraSAT = UnionUUIDGenericos(this._datosMaestraSAT);

                    // Sent as Obj in the first "FINISHED" event with no entries added.
                    Dictionary<string, object> objToRet = new Dictionary<string, object>();

                    if (queryCurrent)
                    {
                        // CanceladoSat is read through Convert.ToInt32. A DBNull or non-numeric
                        // value throws, which ends in the "ERROR" event. Rows with any value other
                        // than 0 or 1 fall into neither table.
                        var query = this._datosMaestraSAT.AsEnumerable().Where(r => Convert.ToInt32(r["CanceladoSat"]) == 0);

                        // Count() enumerates the query and the foreach enumerates it again. If
                        // nothing matches, MaestraVigentes keeps its previous rows.
                        if (query.Count() > 0)
                        {
                            // Clone copies only the schema. ImportRow then copies each matching
                            // row into the new table, so the result is independent of
                            // _datosMaestraSAT.
                            this.MaestraVigentes = this._datosMaestraSAT.Clone();
                            foreach (DataRow row in query)
                            {
                                this.MaestraVigentes.ImportRow(row);
                            }
                        }
                    }

                    if (queryCanceled)
                    {
                        var query = this._datosMaestraSAT.AsEnumerable().Where(r => Convert.ToInt32(r["CanceladoSat"]) == 1);

                        if (query.Count() > 0)
                        {
                            // Same pattern as the current set, for rows with CanceladoSat equal to
                            // 1. With no matches, MaestraCancelados keeps its previous contents.
                            this.MaestraCancelados = this._datosMaestraSAT.Clone();
                            foreach (DataRow row in query)
                            {
                                this.MaestraCancelados.ImportRow(row);
                            }
                        }
                    }

                    // When a query ran, "FINISHED" fires here with Obj and then again below
                    // without it. When nothing was queried, only the second event fires.
                    this.callback2.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED", Obj = objToRet });
                }

                this.callback2.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED" });
            }
            catch (Exception ex)
            {
                // Any exception, including a failed query, a missing CanceladoSat column or a null
                // table, is reported as its message prefixed with "SearchData: ". For example,
                // "Timeout" becomes "SearchData: Timeout". The exception is not rethrown.
                this.callback2.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "ERROR", MssgError = string.Format("SearchData: {0}", ex.Message) });
            }
        }

        #endregion
    }
}
