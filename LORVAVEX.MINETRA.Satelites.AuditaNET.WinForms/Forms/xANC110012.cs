/*
 * A DevExpress ribbon form that lists invoice and payroll records for a chosen month and year,
 * filtered by origin (Clientes, Proveedores, Recibos de Nómina), for either the Guardata or the
 * AuditaNET satellite. CurrentSatellite controls everything else: LoadSettingsSatellite uses it to
 * pick the business-layer objects, report names and visible ribbon buttons, and
 * LoadUserPermissions uses it to decide which origins the user may see. The permitted origins are
 * kept as a quoted, comma-separated list in OrigenlabelControl.Text, which RemoveOrigen edits.
 * verifyGridLayout restores a saved grid layout per origin, and OrigenesConsultados tracks which
 * origins have been queried. ToCurrency converts amounts by exchange rate and applies a sign based
 * on origin and document type. CurrentSatellite must be set before the settings and permission
 * loaders run, and OrigenesConsultados must be assigned before AddOrigen or UpdateOrigen are used.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Web.UI;
using CrystalDecisions.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.Controls;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110012 : eBookGeneralRibbonForm
    {

        // Fields
        private List<CLS_gMaestraInfo> m_gMaestraList;
        /// <summary>
        /// Two further lists of the same record type as m_gMaestraList; they are not read or
        /// written by the methods in this file.
        /// </summary>
        private List<CLS_gMaestraInfo> m_gMaestraVigeList;
        private List<CLS_gMaestraInfo> m_gMaestraCancList;
        private List<CLS_AgrupacionesInfo> AgrupacionesList;
        private GridCheckBoxRowSelector TempGridCheckMarkSelection;
        private DataTable dtFacturasImpuestos;
        private DataTable dtNombresImpuestos;
        private DataTable dtFacturasImpuestoISH;
        public bool ExisteConexion;
        public bool BaseVacia;
        /// <summary>
        /// Report metadata and two background callbacks used by the form's reporting and
        /// long-running work; the code that sets them is not in this file.
        /// </summary>
        private CLS_ReportInfo ReportInfo;
        private CLS_BackgroundCallBack callback;
        private CLS_BackgroundCallBack callback2;
        private string MesSeleccionado;
        private int AnioSeleccionado;
        private CTRL_LoadingSplash LoadingSplash;
        private CLS_GeneralConfig_Info generalConfig;
        private CLS_Bitacora BitacoraBAL;
        private CLS_EstuderConfigurationInfo m_objConfig;
        private CLS_ClientConfiguration m_GeneralConfigBAL;
        private int DataSetCounter;
        private List<string> columnasNuevas = new List<string>();
        public bool m_IsCancelledVisible { get; set; }

        

        // Properties
        public List<OrigenStruct> OrigenesConsultados { get; set; }
        public SatelliteType CurrentSatellite { get; set; }
        public GeneralSettings CurrentSettings { get; set; }
        public int SesionId { get; set; }
        public string stringConexionSINF { get; set; }

        // Methods
        public xANC110012()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registers an origin once, marked as not yet queried. A second call with the same name
        /// changes nothing, so each name appears at most once through this path.
        /// </summary>
        private void AddOrigen(string origen)
        {
            if (!this.OrigenesConsultados.Exists(x => x.Nombre == origen))
            {
                this.OrigenesConsultados.Add(new OrigenStruct() { Nombre = origen, Consultado = false });
            }
        }

        /// <summary>
        /// Converts an amount with the record's exchange rate and sets its sign from origin and
        /// document type. It also overwrites _gInfo.TipoDeCambio, so the record keeps the
        /// normalised rate after the call.
        /// </summary>
        private double ToCurrency(double _value, CLS_gMaestraInfo _gInfo)
        {
            // Rates of exactly 0, 1, 10, 100 or 1000, or a currency of MXN or PESOS (compared
            // after Trim and ToUpper, so " mxn" matches), are replaced with 1. A rate of 0
            // therefore never zeroes the amount. A null Moneda skips the currency check.
            if (_gInfo.TipoDeCambio == 0.0 || _gInfo.TipoDeCambio == 1.0 || _gInfo.TipoDeCambio == 10.0 || _gInfo.TipoDeCambio == 100.0 || _gInfo.TipoDeCambio == 1000.0 || _gInfo.Moneda != null && Enumerable.Contains<string>(MonedasList, _gInfo.Moneda.Trim().ToUpper()))
            {
                _gInfo.TipoDeCambio = 1.0;
            }
            else
            {
                _gInfo.TipoDeCambio = _gInfo.TipoDeCambio;
            }
            // Client income and supplier expense keep their sign. With a rate of 20, a value of
            // 100 becomes 2000. These comparisons are ordinal and case-sensitive, and only Origen
            // is trimmed, so "Ingreso" or "ingreso " falls through to the last branch.
            if (string.Equals(_gInfo.Origen.Trim(), "Clientes".Trim()) && string.Equals(_gInfo.TipoComprobante, "ingreso") || string.Equals(_gInfo.Origen.Trim(), "Proveedores".Trim()) && string.Equals(_gInfo.TipoComprobante, "egreso"))
            {
                _value *= _gInfo.TipoDeCambio;
            }
            else if ((string.Compare(_gInfo.Origen.Trim(), "Recibos de Nómina".Trim(), true) == 0) && (string.Compare(_gInfo.TipoComprobante, "egreso", true) == 0))
            {
                _value = _value * _gInfo.TipoDeCambio * -1.0;
            }
            else
            {
                // All other combinations end up non-positive when the rate is positive. -100 at
                // rate 20 stays -2000, and 100 is flipped to -2000.
                _value = _value < 0.0 ? _value * _gInfo.TipoDeCambio : _value * _gInfo.TipoDeCambio * -1.0;
            }
            return _value;
        }

        /// <summary>
        /// Selects the current year and month. The month index is Month - 1, so this assumes the
        /// combo lists twelve months starting with January at index 0.
        /// </summary>
        private void loadActualDate()
        {
            this.AnioSpinEdit.EditValue = DateTime.Now.Year;
            this.MonthComboBoxEdit.SelectedIndex = DateTime.Now.Month - 1;
        }

        /// <summary>
        /// Sets up ribbon buttons, CurrentSettings and AgrupacionesList for the two known
        /// satellites. Any other CurrentSatellite value leaves all of them untouched, so
        /// CurrentSettings may stay null.
        /// </summary>
        private void LoadSettingsSatellite()
        {
            switch (this.CurrentSatellite)
            {
                case SatelliteType.Guardata:
                    {
                        this.CancelarbarButtonItem.Visibility = BarItemVisibility.Always;
                        this.ValidarVsSATBarButtonItem.Visibility = BarItemVisibility.Always;
                        this.DesmarcarPolizaBarButtonItem.Visibility = BarItemVisibility.Always;
                        ValidacionesRibbonPageGroup.Visible = true;
                        this.VerACBarButtonItem.Visibility = BarItemVisibility.Never;
                        this.DescargarACBarButtonItem.Visibility = BarItemVisibility.Never;
                        this.VerPDFBarButtonItem.Visibility = BarItemVisibility.Always;
                        // Guardata reads its configuration through a different BAL and info type
                        // than AuditaNET. Only this branch sets TipoMigracion; the AuditaNET
                        // settings keep that property's default.
                        CLS_GeneralConfigInfo _info = new CLS_GeneralConfigBAL().GetGeneralConfig();
                        this.CurrentSettings = new GeneralSettings
                        {
                            SatelliteName = "GUARDATA",
                            IdEspirit = string.IsNullOrEmpty(_info.IDProyEspirit) ? "0" : _info.IDProyEspirit,
                            OutputNameFormat = _info.ExportNameFormat,
                            ImportEspirit = _info.ImportarEspirit,
                            ReportNamegComprobante = "GetComprobantes",
                            ReportNamegRecibos = "GetRecibos",
                            ShowTaxes = _info.MostrarImpuestos,
                            ShowTaxesDetail = _info.MostrarImpuestosDet,
                            ShowTaxesSum = _info.MostrarImpuestosSum,
                            FieldsMaestra = new CLS_gMaestraInfo.FieldNames(),
                            GruposBAL = new CLS_GruposComprobantesBAL(),
                            GruposNombresBAL = new CLS_GruposNombresBAL(),
                            m_gMaestraBAL = new CLS_gMaestraBAL(),
                            AgrupacionesBAL = new CLS_AgrupacionesBAL(),
                            ComprobanteBAL = new CLS_gComprobanteBAL(),
                            ReciboBAL = new CLS_ReciboBAL(),
                            TipoMigracion = _info.TipoMigracion
                        };
                        // A null result is replaced with an empty list, so later code can
                        // enumerate AgrupacionesList without a null check.
                        this.AgrupacionesList = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                        if (this.AgrupacionesList == null)
                        {
                            this.AgrupacionesList = new List<CLS_AgrupacionesInfo>();
                        }
                        break;
                    }
                case SatelliteType.AuditaNET:
                    {
                        // Appends " SAT" to the existing caption. Each call appends it again, so
                        // this branch should run only once per form instance.
                        this.Text = string.Format("{0} {1}", this.Text, "SAT");
                        this.CancelarbarButtonItem.Visibility = BarItemVisibility.Never;
                        this.ValidarVsSATBarButtonItem.Visibility = BarItemVisibility.Always;
                        this.DesmarcarPolizaBarButtonItem.Visibility = BarItemVisibility.Never;
                        ValidacionesRibbonPageGroup.Visible = true;
                        this.VerACBarButtonItem.Visibility = BarItemVisibility.Never;
                        this.DescargarACBarButtonItem.Visibility = BarItemVisibility.Never;
                        this.VerPDFBarButtonItem.Visibility = BarItemVisibility.Never;
                        CLS_GeneralConfig_Info _info = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                        this.CurrentSettings = new GeneralSettings
                        {
                            SatelliteName = "AUDITANET",
                            IdEspirit = string.IsNullOrEmpty(_info.IDProyEspirit) ? "0" : _info.IDProyEspirit,
                            OutputNameFormat = _info.FormatOutputName,
                            ImportEspirit = _info.ImportarEspirit,
                            ReportNamegComprobante = "GetComprobantesSAT",
                            ReportNamegRecibos = "GetRecibosSAT",
                            ShowTaxes = _info.MostrarImpuestos,
                            ShowTaxesDetail = _info.MostrarImpuestosDet,
                            ShowTaxesSum = _info.MostrarImpuestosSum,
                            FieldsMaestra = new CLS_gMaestraSATFieldNames(),
                            GruposBAL = new CLS_GruposComprobantesSAT_BAL(),
                            GruposNombresBAL = new CLS_GruposNombresSAT_BAL(),
                            m_gMaestraBAL = new CLS_gMaestraSAT_BAL(),
                            AgrupacionesBAL = new CLS_AgrupacionesSAT_BAL(),
                            ComprobanteBAL = new CLS_gComproanteSAT_BAL(),
                            ReciboBAL = new CLS_ReciboSAT_BAL()
                        };
                        this.AgrupacionesList = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                        if (this.AgrupacionesList == null)
                        {
                            this.AgrupacionesList = new List<CLS_AgrupacionesInfo>();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the list of origins the user may see and, for Guardata, enables or disables the
        /// cancel and validate buttons. Any exception is shown in a message box, and whatever was
        /// already appended to the label stays there.
        /// </summary>
        private void LoadUserPermissions()
        {
            try
            {
                CLS_PermissionBAL pbal = new CLS_PermissionBAL();
                if (this.CurrentSatellite == SatelliteType.AuditaNET)
                {
                    // For AuditaNET, permission indexes 0, 1 and 2 map to Clientes, Proveedores
                    // and Recibos de Nómina. If the user holds only 0 and 2, the label becomes
                    // 'Clientes','Recibos de Nómina'.
                    CLS_PERMISOS perms2 = pbal.GetUserPermissionsOverAuditaNet();
                    if (perms2 != null)
                    {
                        if (perms2[0])
                        {
                            // A comma is added only when the label already has text. The result is
                            // a quoted, comma-separated list that RemoveOrigen can take apart.
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Clientes'" : "'Clientes'";
                        }
                        if (perms2[1])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Proveedores'" : "'Proveedores'";
                        }
                        if (perms2[2])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
                        }
                    }
                }
                if (this.CurrentSatellite == SatelliteType.Guardata)
                {
                    // For Guardata the indexes shift: 0 and 1 enable the cancel and validate
                    // buttons, and 2, 3 and 4 are the three origins in the same order as above.
                    CLS_PERMISOS perms = pbal.GetUserPermissionsOverGuardata();
                    if (perms != null)
                    {
                        this.CancelarbarButtonItem.Enabled = perms[0];
                        this.ValidarVsSATBarButtonItem.Enabled = perms[1];
                        if (perms[2])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Clientes'" : "'Clientes'";
                        }
                        if (perms[3])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Proveedores'" : "'Proveedores'";
                        }
                        if (perms[4])
                        {
                            this.OrigenlabelControl.Text += this.OrigenlabelControl.Text != string.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("LoadUserPermissions: {0}", e.Message));
            }
        }

        /// <summary>
        /// Removes one quoted origin from a list built as in LoadUserPermissions. The
        /// trailing-comma form is tried first, then the leading-comma form, then the bare form. For
        /// example, "'Clientes','Proveedores'" without Proveedores becomes "'Clientes'", and
        /// without Clientes becomes "'Proveedores'". A name that is not present leaves the string
        /// unchanged.
        /// </summary>
        private string RemoveOrigen(string origenes, string origen)
        {
            if (origenes.Contains(String.Format("'{0}',", origen)))
            {
                return origenes.Replace(String.Format("'{0}',", origen), String.Empty);
            }
            else if( origenes.Contains(String.Format(",'{0}'", origen)))
            {
                return origenes.Replace(String.Format(",'{0}'", origen), String.Empty);
            }
            else if (origenes.Contains(String.Format("'{0}'", origen)))
            {
                return origenes.Replace(String.Format("'{0}'", origen), String.Empty);
            }
            return origenes;
        }

        /// <summary>
        /// Re-runs the form's load handler and then repeats the search for the period the user had
        /// selected. Year and month are captured first and written back after loading, so any
        /// values the handler sets there are replaced before the search.
        /// </summary>
        private void reloadData()
        {
            this.bEnableEvents = true;
            // SelectedItem must be non-null here; otherwise ToString throws before anything is
            // reloaded.
            string str = this.MonthComboBoxEdit.SelectedItem.ToString();
            int year = Convert.ToInt32(this.AnioSpinEdit.EditValue);
            this.xANC110012_Load(this, new EventArgs());
            this.AnioSpinEdit.EditValue = year;
            this.MonthComboBoxEdit.SelectedItem = str;
            // PerformClick runs the search button's click handler before the next line, so
            // bEnableEvents is still true throughout that search.
            this.SearchSimpleButton.PerformClick();
            this.bEnableEvents = false;
        }

        /// <summary>
        /// Layout key combining the form name with the satellite's integer enum value and the
        /// origin. If the enum value is n, the second part is "n_Clientes", so each satellite and
        /// origin keeps its own layout.
        /// </summary>
        private string GetNameLayout(string Origen)
        {
            return CLS_xtraGridControl.GetLayoutName(base.Name, string.Format("{0}_{1}", (int)this.CurrentSatellite, Origen));
        }

        /// <summary>
        /// Resolves to &lt;current directory&gt;\Temp\v&lt;layout name&gt;.xml. It depends on
        /// Environment.CurrentDirectory, not on the folder the program runs from.
        /// </summary>
        private string GetPathFileLayout(string Origen)
        {
            string basePath = Path.Combine(Environment.CurrentDirectory, "Temp", string.Format("v{0}.xml", this.GetNameLayout(Origen)));
            return basePath;
        }

        /// <summary>
        /// Marks an origin as queried by replacing its entry. RemoveAll drops every entry with that
        /// name, and a single updated entry is added at the end of the list.
        /// </summary>
        private void UpdateOrigen(string origen)
        {
            OrigenStruct _origenStruct = this.OrigenesConsultados.Find(x => x.Nombre == origen);
            _origenStruct.Nombre = origen;
            _origenStruct.Consultado = true;
            this.OrigenesConsultados.RemoveAll(x => x.Nombre == origen);
            this.OrigenesConsultados.Add(_origenStruct);
        }

        /// <summary>
        /// Restores the saved grid layout for the origin and records it in OrigenSeleccionado.
        /// Matching is exact and case-sensitive; an unknown origin only triggers the best-fit.
        /// </summary>
        private void verifyGridLayout(string origen)
        {
            try
            {
                CLS_xtraGridControl clsGrid = new CLS_xtraGridControl();
                if (string.Equals(origen, "Recibos de Nómina".Trim()))
                {
                    this.OrigenSeleccionado = "Recibos de Nómina".Trim();
                    // Payroll leaves the RFC and company-name columns as the restored layout or
                    // the previous origin set them.
                    clsGrid.RestoreDevexpressLayout(this.GetNameLayout("Recibos de Nómina"), this.ImportGrid1View);
                }
                else if (string.Equals(origen, "Clientes".Trim()))
                {
                    this.OrigenSeleccionado = "Clientes".Trim();
                    clsGrid.RestoreDevexpressLayout(this.GetNameLayout("Clientes"), this.ImportGrid1View);
                    // Clients show the receiver columns and suppliers show the issuer columns.
                    // These settings are applied after the restore, so they take precedence over
                    // the saved layout.
                    this.RFCEmisorGridColumn.Visible = false;
                    this.RazonSocialEmisorGridColumn.Visible = false;
                    this.RFCReceptorGridColumn.Visible = true;
                    this.RazonSocialReceptorGridColumn.Visible = true;
                }
                else if (string.Equals(origen, "Proveedores".Trim()))
                {
                    this.OrigenSeleccionado = "Proveedores".Trim();
                    clsGrid.RestoreDevexpressLayout(this.GetNameLayout("Proveedores"), this.ImportGrid1View);
                    this.RFCEmisorGridColumn.Visible = true;
                    this.RazonSocialEmisorGridColumn.Visible = true;
                    this.RFCReceptorGridColumn.Visible = false;
                    this.RazonSocialReceptorGridColumn.Visible = false;
                }
                // Runs on every path unless an exception occurs earlier. Any exception from the
                // restore or column changes is discarded, and the best-fit is then skipped.
                this.ImportGrid1View.BestFitColumns();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts only on the first activation while bStart is set, and clears bStart. When
        /// bEnableEvents was set on entry, the finally block leaves it true again.
        /// </summary>
        private void xANC110010_Activated(object sender, EventArgs e)
        {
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
        /// Controls and grid columns placed by the form designer. RFCEmisorGridColumn,
        /// RazonSocialEmisorGridColumn, RFCReceptorGridColumn and RazonSocialReceptorGridColumn are
        /// shown or hidden per origin in verifyGridLayout.
        /// </summary>
        private IContainer components;
        internal RibbonPage RibbonPage1;
        private SplitContainerControl splitContainerControl1;
        internal GridControl ImportGrid2Control1;
        internal GridView ImportGrid1View;
        internal GridColumn IdGridColumn;
        internal GridColumn OrigenGridColumn;
        internal GridColumn SerieGridColumn;
        internal GridColumn FolioGridColumn;
        internal GridColumn FechaTimbradoGridColumn;
        internal GridColumn RFCEmisorGridColumn;
        internal GridColumn RFCReceptorGridColumn;
        internal GridColumn TotalGridColumn;
        internal GridColumn AgrupacionGridColumn;
        internal RepositoryItemLookUpEdit AgrupacionRepositoryItemLookUpEdit;
        internal GridColumn TipoComprobanteGridColumn;
        internal GridColumn RazonSocialEmisorGridColumn;
        internal GridColumn RazonSocialReceptorGridColumn;
        internal GridColumn UUIDGridColumn;
        internal GridColumn SubTotalGridColumn;
        internal GridColumn IvaGridColumn;
        internal GridColumn MonedaGridColumn;
        internal GridColumn IsCancelledGridColumn;
        internal RepositoryItemCheckEdit IsCancelledRepositoryItemCheckEdit;
        internal GridColumn MessageGridColumn;
        internal RepositoryItemMemoEdit RepositoryItemMemoEdit1;
        internal GridColumn IsValidGridColumn;
        internal RepositoryItemCheckEdit IsValidRepositoryItemCheckEdit;
        internal GridColumn TipoNominaGridColumn;
        internal GridColumn PeriodicidadGridColumn;
        internal GridColumn FechaPagoGridColumn;
        internal GridColumn PolizaGeneradaGridColumn;
        internal RepositoryItemCheckEdit PolizaGeneradaRepositoryItemCheckEdit;
        internal RepositoryItemLookUpEdit RPTRepositoryItemLookUpEdit;
        internal ComboBoxEdit MonthComboBoxEdit;
        internal LabelControl LabelControl2;
        internal LabelControl LabelControl1;
        internal SpinEdit AnioSpinEdit;
        private RibbonPage OpcionesribbonPage;
        private RibbonPageGroup VisoresribbonPageGroup;
        private BarButtonItem SeleccionarSINFbarButtonItem;
        private BarButtonItem VerXMLbarButtonItem;
        private DevExpress.Utils.ImageCollection Largeimage;
        private CTRL_GeneralAgrupaciones ctrL_GeneralAgrupacion1;
        private BarButtonItem VerPrintFormatBarButtonItem;
        private BarButtonItem DownloadXMLbarButtonItem;
        private BarButtonItem AgrupacionBarButtonItem;
        private BarButtonItem CambiarañoBarButtonItem;
        /// <summary>
        /// CancelarbarButtonItem, ValidarVsSATBarButtonItem and DesmarcarPolizaBarButtonItem are
        /// shown or hidden per satellite in LoadSettingsSatellite. For Guardata, the first two are
        /// also enabled by permission in LoadUserPermissions.
        /// </summary>
        private BarButtonItem CancelarbarButtonItem;
        private BarButtonItem ShowInfobarButtonItem;
        private BarButtonItem ExpandbarButtonItem;
        private BarButtonItem ColapsebarButtonItem;
        private BarButtonItem FilterbarButtonItem;
        private BarButtonItem SearchbarButtonItem;
        private BarButtonItem ExportExcelbarButtonItem;
        private BarButtonItem PrintPreviewbarButtonItem;
        private RibbonPageGroup DownloadsribbonPageGroup;
        private RibbonPageGroup ToolsribbonPageGroup;
        private RibbonPageGroup OptionsribbonPageGroup;
        private GridColumn FechaEmisiongridColumn;
        private GridColumn DescuentoGridColumn;
        private GridColumn PorcentajeISHGridColumn;
        internal GridColumn ImporteISHGridColumn;
        /// <summary>
        /// Holds the permitted origins as a quoted, comma-separated string. It is filled by
        /// LoadUserPermissions and is in the format RemoveOrigen expects.
        /// </summary>
        private LabelControl OrigenlabelControl;
        private BarButtonItem DownLoadPDFbarButtonItem;
        internal GridColumn VersionGridColumn;
        internal GridColumn FormaDePagoGridColumn;
        internal GridColumn MetodoDePagoGridColumn;
        private BarButtonItem ExportarEspiritbarButtonItem;
        internal SimpleButton SearchSimpleButton;
        private GridColumn AddendagridColumn;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn MontoPagoGridColumn;
        private BarButtonItem TrabajadoresEspiritbarButtonItem;
        private SplashScreenManager splashScreenManager1;
        private GridColumn TipoCambioGridColumn;
        private BarButtonItem ValidarVsSATBarButtonItem;
        private RibbonPageGroup ValidacionesRibbonPageGroup;
        private BarButtonItem DesmarcarPolizaBarButtonItem;
        private BarButtonItem VerGruposBarButtonItem;
        private RibbonPageGroup GruposRibbonPageGroup;
        private BarButtonItem CrearGrupoBarButtonItem;
        private BarButtonItem ReportesBarButtonItem;
        private BarButtonItem SelectSINFBarButtonItem;
        private BarButtonItem VerACBarButtonItem;
        private BarButtonItem DescargarACBarButtonItem;
        private BarButtonItem VerPDFBarButtonItem;
        private CLS_GeneralConfig_BAL generalConfigBAL = new CLS_GeneralConfig_BAL();
        private string fechaInicial = string.Empty;
        private string fechaFinal = string.Empty;
        private string NombreReporte = string.Empty;
        private string resultado = string.Empty;
        private string NameForm = string.Empty;
        private CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
        /// <summary>
        /// Starts at Clientes and is reassigned by verifyGridLayout whenever one of the three known
        /// origins is restored.
        /// </summary>
        public string OrigenSeleccionado = "Clientes".Trim();
        /// <summary>
        /// Currencies treated as local by ToCurrency. Values are upper case because the record's
        /// Moneda is trimmed and upper-cased before the lookup.
        /// </summary>
        private string[] MonedasList = new string[] { "MXN", "PESOS" };
        private string TIPOCOMPROBANTE = "";

        private GridColumn UUID_ECCOMBUSTIBLEgridColumn;
        private GridColumn TipoOperacion_ECCOMBUSTIBLEgridColumn;
        private GridColumn NumeroDeCuenta_ECCOMBUSTIBLEgridColumn;
        private GridColumn SubTotal_ECCOMBUSTIBLEgridColumn;
        private GridColumn Total_ECCOMBUSTIBLEgridColumn;
        private GridColumn TipoOperacion_DIVISASgridColumn;
    }
}
