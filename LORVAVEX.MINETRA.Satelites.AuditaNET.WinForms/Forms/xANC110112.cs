/*
 * Drives a ribbon form that shows records with series, folio, UUID, RFC and total columns in a
 * grid, for one of two satellites, Guardata or AuditaNET, chosen through CurrentSatellite.
 * LoadSettingsSatellite shows or hides ribbon buttons and builds a GeneralSettings bundle with
 * that satellite's report names, tax display flags and business-layer objects. LoadUserPermissions
 * turns the user's permissions into a quoted, comma-separated list of allowed origins in
 * OrigenlabelControl, which RemoveOrigen can trim. verifyGridLayout restores a saved grid layout
 * for each origin, and ToCurrency applies exchange rate and sign to amounts. CurrentSatellite must
 * be set before the settings, permission and layout methods run, and OrigenesConsultados must be
 * assigned before AddOrigen or UpdateOrigen.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.Classes;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110112 : eBookGeneralRibbonForm
    {
        #region --- CONSTRUCTORES ---
        /// <summary>
        /// Only builds the designer controls; satellite-specific buttons, settings and groupings
        /// are applied by LoadSettingsSatellite, not here.
        /// </summary>
        public xANC110112()
        {
            InitializeComponent();
        }
        #endregion --- CONSTRUCTORES ---
        #region --- ATRIBUTOS ---

        public bool m_IsCancelledVisible 
        {
            get;
            set;
        }
        private List<String> columnasNuevas = new List<String>();
        private CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
        /// <summary>
        /// Origin the grid is currently set up for; verifyGridLayout overwrites it only when it
        /// receives one of its three known origin names.
        /// </summary>
        public string OrigenSeleccionado = "Clientes".Trim();
        List<CLS_gMaestraInfo> m_gMaestraList = null;
        List<CLS_gMaestraInfo> m_gMaestraVigeList = null;
        List<CLS_gMaestraInfo> m_gMaestraCancList = null;
        /// <summary>
        /// Filled by LoadSettingsSatellite from the satellite's groupings business object, and
        /// replaced by an empty list when that returns null, so after either satellite branch it
        /// can be enumerated safely.
        /// </summary>
        List<CLS_AgrupacionesInfo> AgrupacionesList = null;
        GridCheckBoxRowSelector TempGridCheckMarkSelection = null;
        /// <summary>
        /// Currency codes that ToCurrency treats as local, forcing the exchange rate to 1; the
        /// record's Moneda is trimmed and upper-cased before the lookup, so " mxn " also matches.
        /// </summary>
        string[] MonedasList = new string[] { "MXN", "PESOS" };
        DataTable dtFacturasImpuestos;
        DataTable dtNombresImpuestos;
        DataTable dtFacturasImpuestoISH;

        /// <summary>
        /// One entry per origin name with a flag telling whether it was queried; AddOrigen and
        /// UpdateOrigen dereference it directly, so it must be assigned first.
        /// </summary>
        public List<OrigenStruct> OrigenesConsultados { get; set; }
        /// <summary>
        /// Selects the branch in LoadSettingsSatellite and LoadUserPermissions, and its integer
        /// value becomes part of every grid layout name.
        /// </summary>
        public SatelliteType CurrentSatellite { get; set; }
        /// <summary>
        /// Built by LoadSettingsSatellite; a satellite type other than Guardata or AuditaNET leaves
        /// it as it was.
        /// </summary>
        public GeneralSettings CurrentSettings { get; set; }

        private CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();
        public int SesionId { get; set; }
        public bool ExisteConexion;
        public bool BaseVacia;

        private string fechaInicial = string.Empty;
        private string fechaFinal = string.Empty;
        private string NombreReporte = string.Empty;
        private string resultado = string.Empty;
        private string NameForm = string.Empty;
        private string TIPOCOMPROBANTE = "";

        private CLS_ReportInfo ReportInfo;
        private CLS_BackgroundCallBack callback;
        private CLS_BackgroundCallBack callback2;

        public string stringConexionSINF { get; set; }
        private string MesSeleccionado;
        private int AnioSeleccionado;

        private CTRL_LoadingSplash LoadingSplash;
        CLS_GeneralConfig_Info generalConfig;

        CLS_Bitacora BitacoraBAL;
        private CLS_EstuderConfigurationInfo m_objConfig  ;
        CLS_ClientConfiguration m_GeneralConfigBAL = null;
        private int DataSetCounter;
        #endregion --- ATRIBUTOS ---
        #region --- CONTROLES ---
        private System.ComponentModel.IContainer components;
        internal DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        internal DevExpress.XtraGrid.GridControl ImportGrid2Control1;
        internal DevExpress.XtraGrid.Views.Grid.GridView ImportGrid1View;
        internal DevExpress.XtraGrid.Columns.GridColumn IdGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn OrigenGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn SerieGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FolioGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FechaTimbradoGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn RFCEmisorGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn RFCReceptorGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn TotalGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn AgrupacionGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit AgrupacionRepositoryItemLookUpEdit;
        internal DevExpress.XtraGrid.Columns.GridColumn TipoComprobanteGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn RazonSocialEmisorGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn RazonSocialReceptorGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn UUIDGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn SubTotalGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn IvaGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn MonedaGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn IsCancelledGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit IsCancelledRepositoryItemCheckEdit;
        internal DevExpress.XtraGrid.Columns.GridColumn MessageGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit RepositoryItemMemoEdit1;
        internal DevExpress.XtraGrid.Columns.GridColumn IsValidGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit IsValidRepositoryItemCheckEdit;
        internal DevExpress.XtraGrid.Columns.GridColumn TipoNominaGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn PeriodicidadGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FechaPagoGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn PolizaGeneradaGridColumn;
        internal DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit PolizaGeneradaRepositoryItemCheckEdit;
        internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit RPTRepositoryItemLookUpEdit;
        internal DevExpress.XtraEditors.ComboBoxEdit MonthComboBoxEdit;
        internal DevExpress.XtraEditors.LabelControl LabelControl2;
        internal DevExpress.XtraEditors.LabelControl LabelControl1;
        internal DevExpress.XtraEditors.SpinEdit AnioSpinEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPage OpcionesribbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup VisoresribbonPageGroup;
        private DevExpress.XtraBars.BarButtonItem SeleccionarSINFbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerXMLbarButtonItem;
        private DevExpress.Utils.ImageCollection Largeimage;
        private CTRL_GeneralAgrupaciones ctrL_GeneralAgrupacion1;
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
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup DownloadsribbonPageGroup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ToolsribbonPageGroup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup OptionsribbonPageGroup;
        private DevExpress.XtraGrid.Columns.GridColumn FechaEmisiongridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn DescuentoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn PorcentajeISHGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn ImporteISHGridColumn;
        private DevExpress.XtraEditors.LabelControl OrigenlabelControl;
        private DevExpress.XtraBars.BarButtonItem DownLoadPDFbarButtonItem;
        internal DevExpress.XtraGrid.Columns.GridColumn VersionGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn FormaDePagoGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn MetodoDePagoGridColumn;
        private DevExpress.XtraBars.BarButtonItem ExportarEspiritbarButtonItem;
        internal DevExpress.XtraEditors.SimpleButton SearchSimpleButton;
        private DevExpress.XtraGrid.Columns.GridColumn AddendagridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn MontoPagoGridColumn;
        private DevExpress.XtraBars.BarButtonItem TrabajadoresEspiritbarButtonItem;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
        private DevExpress.XtraGrid.Columns.GridColumn TipoCambioGridColumn;
        private DevExpress.XtraBars.BarButtonItem ValidarVsSATBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ValidacionesRibbonPageGroup;
        private DevExpress.XtraBars.BarButtonItem DesmarcarPolizaBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerGruposBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup GruposRibbonPageGroup;
        private DevExpress.XtraBars.BarButtonItem CrearGrupoBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ReportesBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem SelectSINFBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerACBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DescargarACBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerPDFBarButtonItem;
        private DevExpress.XtraGrid.Columns.GridColumn UUID_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoOperacion_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn NumeroDeCuenta_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SubTotal_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Total_ECCOMBUSTIBLEgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoOperacion_DIVISASgridColumn;
        #endregion --- CONTROLES ---
        #region --- EVENTOS ---
        /// <summary>
        /// The two branches are independent ifs: Guardata shows the cancel, unmark-entry and PDF
        /// buttons, AuditaNET hides them, and both show the SAT validation group. Each branch reads
        /// its own configuration class and fills GeneralSettings with its own report names and SAT
        /// or non-SAT business objects.
        /// </summary>
        private void LoadSettingsSatellite()
        {
            if (CurrentSatellite == SatelliteType.Guardata)
            {
                this.CancelarbarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.ValidarVsSATBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.DesmarcarPolizaBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.ValidacionesRibbonPageGroup.Visible = true;
                this.VerACBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.DescargarACBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.VerPDFBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;

                // Guardata reads CLS_GeneralConfigBAL.GetGeneralConfig, whose field names differ
                // from AuditaNET's (ExportNameFormat here, FormatOutputName there), and only this
                // branch copies TipoMigracion.
                var gConfig1 = new CLS_GeneralConfigBAL().GetGeneralConfig();
                CurrentSettings =  new GeneralSettings
                {
                    SatelliteName = "GUARDATA",
                    IdEspirit = string.IsNullOrEmpty(gConfig1.IDProyEspirit) ? "0" : gConfig1.IDProyEspirit,
                    OutputNameFormat = gConfig1.ExportNameFormat,
                    ImportEspirit = gConfig1.ImportarEspirit,
                    ReportNamegComprobante = "GetComprobantes",
                    ReportNamegRecibos = "GetRecibos",
                    ShowTaxes = gConfig1.MostrarImpuestos,
                    ShowTaxesDetail = gConfig1.MostrarImpuestosDet,
                    ShowTaxesSum = gConfig1.MostrarImpuestosSum,
                    FieldsMaestra = new CLS_gMaestraInfo.FieldNames(),
                    GruposBAL = new CLS_GruposComprobantesBAL(),
                    GruposNombresBAL = new CLS_GruposNombresBAL(),
                    m_gMaestraBAL = new CLS_gMaestraBAL(),
                    AgrupacionesBAL = new CLS_AgrupacionesBAL(),
                    ComprobanteBAL = new CLS_gComprobanteBAL(),
                    ReciboBAL = new CLS_ReciboBAL(),
                    TipoMigracion = gConfig1.TipoMigracion
                };
                // A null result is swapped for an empty list so later lookups against the
                // groupings never meet null.
                AgrupacionesList = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                if (AgrupacionesList == null)
                {
                    AgrupacionesList = new List<CLS_AgrupacionesInfo>();
                }
            }

            if (CurrentSatellite == SatelliteType.AuditaNET)
            {
                // Appends " SAT" to whatever the title currently is, so every call to this method
                // adds another suffix.
                this.Text = string.Format("{0} {1}", this.Text, "SAT");
                this.CancelarbarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.ValidarVsSATBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                this.DesmarcarPolizaBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.ValidacionesRibbonPageGroup.Visible = true;
                this.VerACBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.DescargarACBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.VerPDFBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                // An empty or null Espirit project id in either configuration becomes "0" in
                // IdEspirit.
                var gConfig2 = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                CurrentSettings = new GeneralSettings
                {
                    SatelliteName = "AUDITANET",
                    IdEspirit = string.IsNullOrEmpty(gConfig2.IDProyEspirit) ? "0" : gConfig2.IDProyEspirit,
                    OutputNameFormat = gConfig2.FormatOutputName,
                    ImportEspirit = gConfig2.ImportarEspirit,
                    ReportNamegComprobante = "GetComprobantesSAT",
                    ReportNamegRecibos = "GetRecibosSAT",
                    ShowTaxes = gConfig2.MostrarImpuestos,
                    ShowTaxesDetail = gConfig2.MostrarImpuestosDet,
                    ShowTaxesSum = gConfig2.MostrarImpuestosSum,
                    FieldsMaestra = new CLS_gMaestraSATFieldNames(),
                    GruposBAL = new CLS_GruposComprobantesSAT_BAL(),
                    GruposNombresBAL = new CLS_GruposNombresSAT_BAL(),
                    m_gMaestraBAL = new CLS_gMaestraSAT_BAL(),
                    AgrupacionesBAL = new CLS_AgrupacionesSAT_BAL(),
                    ComprobanteBAL = new CLS_gComproanteSAT_BAL(),
                    ReciboBAL = new CLS_ReciboSAT_BAL()
                };
                AgrupacionesList = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                if (AgrupacionesList == null)
                {
                    AgrupacionesList = new List<CLS_AgrupacionesInfo>();
                }
            }
        }

        /// <summary>
        /// Sets the period to today; SelectedIndex is Month - 1, so January selects index 0 and
        /// December index 11, which assumes the combo holds the months in calendar order from index
        /// 0.
        /// </summary>
        private void loadActualDate()
        {
            this.AnioSpinEdit.EditValue = DateTime.Now.Year;
            this.MonthComboBoxEdit.SelectedIndex = DateTime.Now.Month - 1;
        }

        /// <summary>
        /// Re-runs the form's Load handler and then the search while keeping the month and year the
        /// user had chosen.
        /// </summary>
        private void reloadData()
        {
            bool eventosPrevios = bEnableEvents;
            bEnableEvents = true;
            // Captured before the Load handler runs so the user's period survives whatever that
            // handler assigns; with no month selected, SelectedItem is null and ToString throws.
            string mes = MonthComboBoxEdit.SelectedItem.ToString();
            int anio = Convert.ToInt32(AnioSpinEdit.EditValue);
            // Called directly rather than through the Load event, with events forced on so the
            // handler's guarded code runs.
            this.xANC110112_Load(this, new EventArgs());
            AnioSpinEdit.EditValue = anio;
            MonthComboBoxEdit.SelectedItem = mes;
            // Runs the search button's click handling with the period just restored.
            this.SearchSimpleButton.PerformClick();
            // Events stay enabled through the reload and search, and are restored to their
            // previous state afterwards.
            bEnableEvents = eventosPrevios;
        }

        /// <summary>
        /// Metodo que lee el diseño almacenado del grid, en caso de no tenerlo toma los datos predeterminados
        /// </summary>
        /// <param name="origen"></param>
        private void verifyGridLayout(string origen)
        {
            // Recognises only the exact, case-sensitive names "Recibos de Nómina", "Clientes" and
            // "Proveedores"; any other name leaves OrigenSeleccionado and the layout untouched but
            // still best-fits columns. Any exception, such as a failing layout restore, is
            // swallowed and the grid keeps its current layout.
            try
            {
                CLS_xtraGridControl gridControl = new CLS_xtraGridControl();
                if (string.Equals(origen, "Recibos de Nómina".Trim()))
                {
                    OrigenSeleccionado = "Recibos de Nómina".Trim();
                    // For payroll receipts the emitter and receiver column visibility is left as
                    // the restored layout sets it.
                    gridControl.RestoreDevexpressLayout(GetNameLayout("Recibos de Nómina"), ImportGrid1View);
                }
                else if (string.Equals(origen, "Clientes".Trim()))
                {
                    OrigenSeleccionado = "Clientes".Trim();
                    gridControl.RestoreDevexpressLayout(GetNameLayout("Clientes"), ImportGrid1View);
                    // Set after the restore so these visibility rules win over whatever the saved
                    // layout stored; customers show the receiver, suppliers the emitter.
                    RFCEmisorGridColumn.Visible = false;
                    RazonSocialEmisorGridColumn.Visible = false;
                    RFCReceptorGridColumn.Visible = true;
                    RazonSocialReceptorGridColumn.Visible = true;
                }
                else if (string.Equals(origen, "Proveedores".Trim()))
                {
                    OrigenSeleccionado = "Proveedores".Trim();
                    gridControl.RestoreDevexpressLayout(GetNameLayout("Proveedores"), ImportGrid1View);
                    RFCEmisorGridColumn.Visible = true;
                    RazonSocialEmisorGridColumn.Visible = true;
                    RFCReceptorGridColumn.Visible = false;
                    RazonSocialReceptorGridColumn.Visible = false;
                }
                // Runs after the visibility changes so widths are computed for the columns
                // actually shown.
                ImportGrid1View.BestFitColumns();
            }
            catch { }
        }

        /// <summary>
        /// Appends to the label's existing text rather than replacing it, inserting a comma only
        /// when text is already there. With all three origins granted on an empty label the result
        /// is 'Clientes','Proveedores','Recibos de Nómina'. Null permissions leave everything
        /// unchanged, and any error is shown in a message box prefixed with the method name.
        /// </summary>
        private void LoadUserPermissions()
        {
            try
            {
                CLS_PermissionBAL permissionBAL = new CLS_PermissionBAL();
                if (CurrentSatellite == SatelliteType.AuditaNET)
                {
                    CLS_PERMISOS permissions = permissionBAL.GetUserPermissionsOverAuditaNet();
                    if (permissions != null)
                    {
                        // For AuditaNET, permission indexes 0, 1 and 2 map to customers, suppliers
                        // and payroll receipts.
                        if (permissions[0])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Clientes'" : "'Clientes'";
                        }
                        if (permissions[1])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Proveedores'" : "'Proveedores'";
                        }
                        if (permissions[2])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
                        }
                    }
                }

                if (CurrentSatellite == SatelliteType.Guardata)
                {
                    CLS_PERMISOS permissions = permissionBAL.GetUserPermissionsOverGuardata();

                    if (permissions != null)
                    {
                        // For Guardata the indexes are shifted: 0 enables cancelling, 1 enables
                        // SAT validation, and 2 to 4 map to the three origins.
                        this.CancelarbarButtonItem.Enabled = permissions[0];
                        this.ValidarVsSATBarButtonItem.Enabled = permissions[1];
                        if (permissions[2])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Clientes'" : "'Clientes'";
                        }
                        if (permissions[3])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Proveedores'" : "'Proveedores'";
                        }
                        if (permissions[4])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("LoadUserPermissions: {0}",ex.Message));
            }
        }

        /// <summary>
        /// Removes one origin from a list shaped like the one LoadUserPermissions builds, trying
        /// the trailing-comma form first, then the leading-comma form, then the bare quoted name.
        /// Example: removing Proveedores from 'Clientes','Proveedores' misses 'Proveedores', and
        /// then matches ,'Proveedores', leaving 'Clientes'. Replace removes every occurrence of the
        /// matched form, and a null list throws.
        /// </summary>
        private string RemoveOrigen(string origenes, string origen)
        {
            if (origenes.Contains(string.Format("'{0}',", origen)))
            {
                return origenes.Replace(string.Format("'{0}',", origen), string.Empty);
            }
            else if (origenes.Contains(string.Format(",'{0}'", origen)))
            {
                return origenes.Replace(string.Format(",'{0}'", origen), string.Empty);
            }
            else if (origenes.Contains(string.Format("'{0}'", origen)))
            {
                return origenes.Replace(string.Format("'{0}'", origen), string.Empty);
            }
            else
            {
                return origenes;
            }
        }

        /// <summary>
        /// Adds an unqueried entry only when the name is absent, so an existing entry keeps its
        /// Consultado flag.
        /// </summary>
        private void AddOrigen(string origen)
        {
            if (!OrigenesConsultados.Exists(x => x.Nombre == origen))
            {
                OrigenesConsultados.Add(new OrigenStruct { Nombre = origen, Consultado = false });
            }
        }

        /// <summary>
        /// Marks the origin as queried by removing every entry with that name and appending the
        /// updated value, so the list ends with one entry for it, placed last. Because the value is
        /// re-added rather than edited in place, this works whether Find hands back a copy or a
        /// reference.
        /// </summary>
        private void UpdateOrigen(string origen)
        {
            var ons = OrigenesConsultados.Find(x => x.Nombre == origen);
            ons.Nombre = origen;
            ons.Consultado = true;
            OrigenesConsultados.RemoveAll(x => x.Nombre == origen);
            OrigenesConsultados.Add(ons);
        }

        /// <summary>
        /// The key joins the form's Name with the satellite's enum number and the origin; if that
        /// number were 2, origin Clientes would give the suffix 2_Clientes, so each satellite and
        /// origin pair keeps a separate layout.
        /// </summary>
        private string GetNameLayout(string Origen)
        {
            return CLS_xtraGridControl.GetLayoutName(this.Name, string.Format("{0}_{1}", (int)CurrentSatellite, Origen));
        }

        /// <summary>
        /// Resolves to a Temp folder under the process's current working directory, not the
        /// executable's folder, with the file named "v" plus the layout name plus ".xml".
        /// </summary>
        private string GetPathFileLayout(string Origen)
        {
            return Path.Combine(Environment.CurrentDirectory, "Temp", string.Format("v{0}.xml", GetNameLayout(Origen)));
        }

        /// <summary>
        /// Writes the normalised rate back into the record, so the caller's object changes too. The
        /// rate becomes 1 when it is 0, 1, 10, 100 or 1000, or when Moneda is MXN or PESOS. Sign
        /// then follows origin and type. Example with value 100 and rate 20: Clientes ingreso gives
        /// 2000, Proveedores ingreso gives -2000, and -100 there also gives -2000.
        /// </summary>
        private double ToCurrency(double _value, CLS_gMaestraInfo _gInfo)
        {
            _gInfo.TipoDeCambio = (_gInfo.TipoDeCambio == 0 || _gInfo.TipoDeCambio == 1 || _gInfo.TipoDeCambio == 10 || _gInfo.TipoDeCambio == 100 || _gInfo.TipoDeCambio == 1000) || (_gInfo.Moneda != null && MonedasList.Contains(_gInfo.Moneda.Trim().ToUpper())) ? 1 : _gInfo.TipoDeCambio;

            // These origin and type comparisons are exact and case-sensitive, so "Ingreso" falls
            // through to the negating branch; a null Origen throws.
            if ((string.Equals(_gInfo.Origen.Trim(), "Clientes".Trim()) && string.Equals(_gInfo.TipoComprobante, "ingreso")) ||
               (string.Equals(_gInfo.Origen.Trim(), "Proveedores".Trim()) && string.Equals(_gInfo.TipoComprobante, "egreso")))
            {
                _value = _value * _gInfo.TipoDeCambio;
            }
            else if ((string.Compare(_gInfo.Origen.Trim(), "Recibos de Nómina".Trim(), true) == 0) && (string.Compare(_gInfo.TipoComprobante, "egreso", true) == 0))
            {
                _value = _value * _gInfo.TipoDeCambio * -1;
            }
            else
            {
                // Every other combination comes out negative for a positive rate: negative amounts
                // keep their sign, and positive ones are flipped.
                _value = _value < 0 ? _value * _gInfo.TipoDeCambio : _value * _gInfo.TipoDeCambio * -1;
            }
            return _value;
        }
        #endregion --- EVENTOS ---

        /// <summary>
        /// Acts only on the first activation while bStart is set. If events were enabled it leaves
        /// bStart false and bEnableEvents true; if they were disabled, only bStart is cleared and
        /// events stay off.
        /// </summary>
        private void xANC110010_Activated(object sender, EventArgs e)
        {
            if ((this.bStart))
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
    }
}
