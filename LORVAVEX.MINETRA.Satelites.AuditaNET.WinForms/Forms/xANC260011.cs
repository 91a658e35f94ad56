/*
 * A ribbon form that lists CFDI documents for a chosen period and source. Each document's payment
 * complements and credit notes appear beneath it as child rows in the grid. The period comes
 * either from year and month controls or from a start and end date range, depending on
 * FiltroFechas; loadActualDate fills defaults and hides the controls not in use, and reloadData
 * reruns the load handler while keeping the user's period, then clicks search. verifyGridLayout
 * applies grid column layouts or column visibility by source, and LoadUserPermissions writes the
 * allowed sources into a label. LoadCFDIs runs its queries on one shared SQL connection and
 * reports progress and results through CallBack events tagged with step names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;


using System.Xml;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraLayout.Utils;
using System.IO;
using System.Diagnostics;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using static LORVAVEX.PROCNASA.GLOBAL;
using System.Text;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.MINETRA.Satelites.Guardata.Core;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using DevExpress.XtraGrid;
using LORVAVEX.PROCNASA;
using DevExpress.XtraEditors.Repository;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC260011 : eBookGeneralRibbonForm
    {
        #region "User Interface Settings And Methods"
        #region "Attributes"
        CLS_gMaestraBAL m_gMaestraBAL;
        CLS_ComplementosPagosBAL PagosBAL;
        public bool ExisteConexion = false;
        public bool BaseVacia = false;
        GridCheckBoxRowSelector TempGridCheckMarkSelection;
        public int SesionId { get; set; }
        public bool m_IsCancelledVisible { get; set; }
        /// <summary>
        /// Chooses which permission set LoadUserPermissions reads; a value other than AuditaNET or
        /// Guardata leaves the sources label unchanged.
        /// </summary>
        public SatelliteType CurrentSatellite { get; set; }
        /// <summary>
        /// Selects date-range mode (true) or year/month mode (false) for loadActualDate and
        /// reloadData, so it must be set before either runs.
        /// </summary>
        public bool FiltroFechas { get; set; }

        /// <summary>
        /// Column-name sets of the same types that LoadCFDIs passes to its business-layer queries.
        /// </summary>
        CLS_gMaestraInfo.FieldNames FieldsMaestra;
        CLS_Pago.FieldNames FieldsPago;
        CLS_DoctoRelacionado.FieldNames FieldsDocto;
        CLS_gComprobanteInfo.FieldNames FieldsComprobante;
        /// <summary>
        /// LoadCFDIs raises all of its grid, splash and message steps through this object, so it
        /// must be assigned before LoadCFDIs runs.
        /// </summary>
        CLS_BackgroundCallBack CallBack;
        CTRL_LoadingSplash LoadingSplash;
        CLS_ReportInfo ReportInfo;
        DataTable dtImpuestos = new DataTable();
        DataTable dtFacturasImpuestos = new DataTable();
        List<String> columnasNuevas = new List<String>();

        private System.ComponentModel.IContainer components;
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
        private ImageCollection Largeimage;
        private BarButtonItem VerPrintFormatBarButtonItem;
        private BarButtonItem DownloadXMLbarButtonItem;
        private BarButtonItem AgrupacionBarButtonItem;
        private BarButtonItem CambiarañoBarButtonItem;
        private BarButtonItem CancelarbarButtonItem;
        private BarButtonItem ShowCancelledbarButtonItem;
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
        private LabelControl OrigenlabelControl;
        private BarButtonItem DownLoadPDFbarButtonItem;
        internal GridColumn VersionGridColumn;
        internal GridColumn FormaDePagoGridColumn;
        internal GridColumn MetodoDePagoGridColumn;
        private BarButtonItem ExportarEspiritbarButtonItem;
        internal SimpleButton SearchSimpleButton;
        private GridColumn AddendagridColumn;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridView PagosGridView;
        private GridColumn FechaPagoPagoGridColumn;
        private GridColumn UUIDPagoGridColumn;
        private GridColumn SeriePagoGridColumn;
        private GridColumn FolioPagoGridColumn;
        private GridColumn ParcialidadPagoGridColumn;
        private GridColumn ImportePagoColumn;
        private GridColumn SaldoAntGridColumn;
        private GridColumn SaldoActGridColumn;
        private GridColumn ImportePagadoGridColumn;
        private GridColumn UUIDDoctoRelGridColumn;
        private GridColumn CanceladoPagoGridColumn;
        internal RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private GridColumn MonedaPagoGridColumn;
        private GridColumn TipoCambioPagoGridColumn;
        private GridColumn TotalPagadoGridColumn;
        private GridColumn PagadoGridColumn;
        private GridColumn TipoDocumentoGridColumn;
        private GridView NotasDeCreditoGridView;
        private GridColumn FechaPagoNCGridColumn;
        private GridColumn UUIDNCGridColumn;
        private GridColumn SerieNCGridColumn;
        private GridColumn FolioNCGridColumn;
        private GridColumn MonedaNCGridColumn;
        private GridColumn TipoCambioNCGridColumn;
        private GridColumn ImporteNCColumn;
        private GridColumn ImporteNCPagadoGridColumn;
        private GridColumn CanceladoNCGridColumn;
        private GridColumn UUIDDoctoRelNCGridColumn;
        private GridColumn TotalDePagosGridColumn;
        private GridView PagosERPGridView;
        private GridColumn FechaPagoGenericoGridColumn;
        private GridColumn UUIDGenericoGridColumn;
        private GridColumn SerieGenericoGridColumn;
        private GridColumn FolioGenericoGridColumn;
        private GridColumn MonedaGenericoGridColumn;
        private GridColumn TipoCambioGenericoGridColumn;
        private GridColumn ImporteGenericoGridColumn;
        private GridColumn ImportePagadoGenericoGridColumn;
        private GridColumn CanceladoGenericoGridColumn;
        private GridColumn UUIDDoctoRelGenericoGridColumn;
        private GridColumn TotalDePagosGenericosGridColumn;
        private GridColumn PolizaGenericoGridColumn;
        private GridColumn ReferenciaGenericoGridColumn;
        private GridColumn InfoAdicionalGenericoGridColumn;
        private GridColumn TotalDeNotasGridColumn;
        private GridColumn SaldoGridColumn;
        private SplashScreenManager splashScreenManager1;
        private BarButtonItem ExportacionLineal;
        private DateEdit FechaFinalDateEdit;
        private LabelControl FechaFinalLabelControl;
        private DateEdit FechaInicialDateEdit;
        private LabelControl FechaIniciallabelControl;
        #endregion
        #region "Constructors and Destructors"
        public xANC260011()
        {
            InitializeComponent();
        }
        #endregion
        #region "Methods"
        /// <summary>
        /// Puts the period controls into one of two modes and hides the controls of the other mode,
        /// so only one way of choosing a period is visible.
        /// </summary>
        private void loadActualDate()
        {
            if (FiltroFechas)
            {
                // The default range runs from January 1 of the current year through today; run in
                // March of year Y, it gives Y-01-01 to that March day.
                FechaInicialDateEdit.DateTime = new DateTime(DateTime.Today.Year, 1, 1);
                FechaFinalDateEdit.DateTime = DateTime.Today;

                AnioSpinEdit.Visible = false;
                MonthComboBoxEdit.Visible = false;
                LabelControl1.Visible = false;
                LabelControl2.Visible = false;

                // Fixed pixel positions place the search button and the date controls on the row
                // that the hidden year and month controls free up.
                SearchSimpleButton.Location = new Point(357, 4);

                FechaIniciallabelControl.Location = new Point(12, 9);
                FechaInicialDateEdit.Location = new Point(81, 6);
                FechaFinalLabelControl.Location = new Point(187, 9);
                FechaFinalDateEdit.Location = new Point(251, 6);
            }
            else
            {
                AnioSpinEdit.EditValue = DateTime.Now.Year;
                // The combo index is zero-based, so month 3 selects index 2.
                MonthComboBoxEdit.SelectedIndex = (DateTime.Now.Month - 1);

                
                FechaFinalDateEdit.Visible = false;
                FechaFinalLabelControl.Visible = false;
                FechaInicialDateEdit.Visible = false;
                FechaIniciallabelControl.Visible = false;
            }
        }

        /// <summary>
        /// Saves the current period before calling xANC110010_Load and writes it back afterward, so
        /// the search started by PerformClick uses the user's period and not whatever the handler
        /// reset it to.
        /// </summary>
        private void reloadData()
        {
            if (FiltroFechas)
            {
                // bEnableEvents is held true across the reload and the search and is left false
                // afterward, whatever its value was before.
                bEnableEvents = true;
                DateTime dfi = FechaInicialDateEdit.DateTime;
                DateTime dff = FechaFinalDateEdit.DateTime;
                xANC110010_Load(this, new EventArgs());
                FechaInicialDateEdit.DateTime = dfi;
                FechaFinalDateEdit.DateTime = dff;
                SearchSimpleButton.PerformClick();
                bEnableEvents = false;
            }
            else
            {
                bEnableEvents = true;
                // A month must be selected here, because a null SelectedItem makes ToString throw;
                // a null EditValue on the next line converts to 0.
                String mes = MonthComboBoxEdit.SelectedItem.ToString();
                int año = Convert.ToInt32(AnioSpinEdit.EditValue);
                xANC110010_Load(this, new EventArgs());
                AnioSpinEdit.EditValue = año;
                MonthComboBoxEdit.SelectedItem = mes;
                SearchSimpleButton.PerformClick();
                bEnableEvents = false;
            }
        }
        /// <summary>
        /// Restores the main grid layout from an XML file in the process's current directory,
        /// picking the file by source and document type. Each file is written from the embedded
        /// resource only when it does not yet exist, so an existing file is used as it is and the
        /// resource serves only as the first-time default.
        /// </summary>
        private void verifyGridLayout(string origen, string tipoComprobante)
        {            
            string AssemblyFolder = System.Environment.CurrentDirectory;
            // Receipt income and expense share the same file name, Recibo1.xml, so both types load
            // one cached layout; invoices use Factura1.xml for income and Factura11.xml for
            // expense.
            String xmlReciboEgreso = System.IO.Path.Combine(AssemblyFolder, String.Format("Recibo{0}.xml", 1));
            String xmlFacturaEgreso = System.IO.Path.Combine(AssemblyFolder, String.Format("Factura{0}.xml", 11));
			String xmlReciboIngreso = System.IO.Path.Combine(AssemblyFolder, String.Format("Recibo{0}.xml", 1));
            String xmlFacturaIngreso = System.IO.Path.Combine(AssemblyFolder, String.Format("Factura{0}.xml", 1));
            // The resource is parsed by LoadXml before it is saved, so malformed resource XML
            // throws before any file is written.
            XmlDocument doc = new XmlDocument();

			// origen is trimmed but compared case-sensitively, and a null origen makes Trim throw;
			// the export button is enabled only for the payroll-receipt source.
			if (String.Equals(origen.Trim(), "Recibos de Nómina".Trim())) {
				ExportarEspiritbarButtonItem.Enabled = true;
				// Only the exact text "INGRESO" takes the income branch; any other value,
				// including null, falls through to the expense layout.
				if (String.Equals(tipoComprobante, "INGRESO")) {
					if (!System.IO.File.Exists(xmlReciboIngreso)) {
						doc.LoadXml(Resources.Recibo);
						doc.Save(xmlReciboIngreso);
					}
					ImportGrid1View.RestoreLayoutFromXml(xmlReciboIngreso);
				}
				else {
					if (!System.IO.File.Exists(xmlReciboEgreso)) {
						doc.LoadXml(Resources.Recibo);
						doc.Save(xmlReciboEgreso);
					}
					ImportGrid1View.RestoreLayoutFromXml(xmlReciboEgreso);
				}

			}
			else
			{
				ExportarEspiritbarButtonItem.Enabled = false;
				if (String.Equals(tipoComprobante, "INGRESO")) {
					if (!System.IO.File.Exists(xmlFacturaIngreso)) {
						doc.LoadXml(Resources.FacturaIngreso);
						doc.Save(xmlFacturaIngreso);
					}
					ImportGrid1View.RestoreLayoutFromXml(xmlFacturaIngreso);
				}
				else {
					if (!System.IO.File.Exists(xmlFacturaEgreso)) {
						doc.LoadXml(Resources.FacturaEgreso);
						doc.Save(xmlFacturaEgreso);
					}
					ImportGrid1View.RestoreLayoutFromXml(xmlFacturaEgreso);
				}
			}
		}

        /// <summary>
        /// Adjusts the grid by source without touching disk. Payroll receipts get the full resource
        /// layout, while Clientes and Proveedores only switch which party's RFC and name columns
        /// show. Any other source leaves the columns as they were. Unlike the overload above,
        /// origen is not trimmed here, so trailing spaces match no branch.
        /// </summary>
        private void verifyGridLayout(string origen)
        {
            if (String.Equals(origen, "Recibos de Nómina".Trim()))
            {
                // The layout is read from UTF-8 bytes of the resource string held in memory, so no
                // cached file is created or consulted for this source.
                System.IO.Stream _defaultLayout = new MemoryStream(Encoding.UTF8.GetBytes(Resources.Recibo));
                _defaultLayout.Seek(0, SeekOrigin.Begin);
                ImportGrid1View.RestoreLayoutFromStream(_defaultLayout);
            }
            else if (String.Equals(origen, "Clientes".Trim()))
            {
                // For customers, only the receiver's RFC and name are shown; the Proveedores
                // branch below does the opposite and shows only the issuer's.
                RFCEmisorGridColumn.Visible = false;
                RazonSocialEmisorGridColumn.Visible = false;

                RFCReceptorGridColumn.Visible = true;
                RazonSocialReceptorGridColumn.Visible = true;
            }
            else if (String.Equals(origen, "Proveedores".Trim()))
            {
                RFCEmisorGridColumn.Visible = true;
                RazonSocialEmisorGridColumn.Visible = true;

                RFCReceptorGridColumn.Visible = false;
                RazonSocialReceptorGridColumn.Visible = false;
            }
        }

        /// <summary>
        /// Appends each allowed source to the label text as a single-quoted name, putting a comma
        /// before it unless the label is still empty. With Clientes and Recibos allowed and an
        /// empty label, the result is 'Clientes','Recibos de Nómina'. The text is never cleared
        /// first, so a second call repeats the entries, and a null permission set adds nothing.
        /// </summary>
        private void LoadUserPermissions()
        {
            try
            {
                CLS_PermissionBAL objPermsBAL = new CLS_PermissionBAL();

                if (CurrentSatellite == SatelliteType.AuditaNET)
                {
                    PROCNASA.Classes.CLS_PERMISOS myPermisos = objPermsBAL.GetUserPermissionsOverAuditaNet();

                    if (myPermisos != null)
                    {
                        // The permission object is indexed by the enum value cast to int, so each
                        // flag's position comes from the order of that enum.
                        if (myPermisos[(int)CLS_PermissionBAL.AuditaNet_Permissions.CLIENTES])
                        {
                            OrigenlabelControl.Text += OrigenlabelControl.Text != String.Empty ? ",'Clientes'" : "'Clientes'";
                        }
                        if (myPermisos[(int)CLS_PermissionBAL.AuditaNet_Permissions.PROVEEDORES])
                        {
                            OrigenlabelControl.Text += OrigenlabelControl.Text != String.Empty ? ",'Proveedores'" : "'Proveedores'";
                        }
                        if (myPermisos[(int)CLS_PermissionBAL.AuditaNet_Permissions.RECIBOS])
                        {
                            OrigenlabelControl.Text += OrigenlabelControl.Text != String.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
                        }
                    }
                }

                if (CurrentSatellite == SatelliteType.Guardata)
                {
                    PROCNASA.Classes.CLS_PERMISOS myPermisos = objPermsBAL.GetUserPermissionsOverGuardata();

                    if (myPermisos != null)
                    {
                        if (myPermisos[(int)CLS_PermissionBAL.Guardata_Permissions.CLIENTES])
                        {
                            OrigenlabelControl.Text += OrigenlabelControl.Text != String.Empty ? ",'Clientes'" : "'Clientes'";
                        }
                        if (myPermisos[(int)CLS_PermissionBAL.Guardata_Permissions.PROVEEDORES])
                        {
                            OrigenlabelControl.Text += OrigenlabelControl.Text != String.Empty ? ",'Proveedores'" : "'Proveedores'";
                        }
                        if (myPermisos[(int)CLS_PermissionBAL.Guardata_Permissions.RECIBOS])
                        {
                            OrigenlabelControl.Text += OrigenlabelControl.Text != String.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only shown in a message box; entries appended before the failure
                // stay in the label.
                MessageBox.Show(String.Format("LoadUserPermissions: {0}", ex.Message));
            }
        }
        #endregion
        #endregion
        #region "Business layer"

        String OutputNameFormat = String.Empty;
        String ReportNameComprobante = String.Empty;
        String ReportNameRecibo = String.Empty;
        String ReportNameGenericPayments = String.Empty;

        CLS_ReportBAL ReportBal = new CLS_ReportBAL();        

        /// <summary>
        /// Runs the queries in a fixed order and hands the result to the UI only through CallBack
        /// events. First it clears the grid with a null LOADGRID and sets it waiting. Then it loads
        /// masters, payments, credit notes and balances, relates them in one DataSet and sends the
        /// balances table as the grid source.
        /// </summary>
        private void LoadCFDIs(int _anio, String _mes, int _mesNumero, String _origen, Boolean _showCancelled,
            CLS_gMaestraInfo.FieldNames _FieldsMaestra,
            CLS_Pago.FieldNames _FieldsPago,
            CLS_DoctoRelacionado.FieldNames _FieldsDocto,
            CLS_gComprobanteInfo.FieldNames _FieldsComprobante,
            CLS_ReportInfo _ReportInfo,
            CLS_ReportBAL _ReportBAL,
            CLS_gMaestraBAL _m_gMaestraBAL,
            CLS_ComplementosPagosBAL _PagosBAL,
            String _ReportNameGenericPayments)
        {
            // One connection is opened here and passed by ref to every query, so all steps run in
            // sequence on that same open connection.
            SqlConnection boolaConn = new SqlConnection(CONFIG.CONN_STRING_BOOK);
            boolaConn.Open();

            try
            {
                Stopwatch swOverall = new Stopwatch();
                swOverall.Start();
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADGRID", TableValue = null });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "WAITGRID" });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo datos del mes seleccionado" });
                // Any value this call returns is not kept. GetDtTotalesCalculado later receives
                // only the connection, so the month, year, source and cancelled filter reach it
                // only through this call's effect on that connection or on _m_gMaestraBAL. This
                // order must therefore be kept.
                _m_gMaestraBAL.GetDTbyMesAñoCalculado(_mes, _anio, _showCancelled, _origen, _FieldsMaestra, ref boolaConn);

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo los complementos de pagos" });
                DataTable dt2 = _PagosBAL.GetPagosDtByUUIDsCalculado(_FieldsMaestra, _FieldsPago, _FieldsDocto, ref boolaConn);

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo las notas de crédito" });                
                // Credit notes are filtered by year and month number, while the master query above
                // uses the month name string.
                DataTable dtNC = _m_gMaestraBAL.GetNCDtByUUIDsCalculado(_anio, _mesNumero, _FieldsMaestra, _FieldsComprobante, ref boolaConn);

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo saldos" });
                DataTable dt3 = _m_gMaestraBAL.GetDtTotalesCalculado(ref boolaConn);

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Estableciendo origen de datos" });
                DataSet ds = new DataSet();

                // The table names identify the parts of the set; the balances table, not the first
                // query's data, becomes the master "gMaestra".
                dt3.TableName = "gMaestra";
                dt2.TableName = "Pag";
                dtNC.TableName = "NC";
                ds.Tables.Add(dt3);
                ds.Tables.Add(dt2);
                ds.Tables.Add(dtNC);

                // createConstraints is false, so uuid does not need to be unique and child rows
                // whose UUIDDoctoRel has no matching master are accepted rather than throwing.
                DataRelation carReceiptRelation = new DataRelation("Pagos",
                        dt3.Columns["uuid"], dt2.Columns["UUIDDoctoRel"], false);

                DataRelation carReceiptRelation2 = new DataRelation("Notas de Crédito",
                        dt3.Columns["uuid"], dtNC.Columns["UUIDDoctoRelNC"], false);

                // The DevExpress grid shows related rows as detail levels keyed by these relation
                // names ("Pagos" and "Notas de Crédito"), so renaming a relation detaches any
                // detail view registered under the old name.
                ds.Relations.Add(carReceiptRelation);
                ds.Relations.Add(carReceiptRelation2);
                // Only the master table is sent, but it still belongs to ds, so the grid reaches
                // both relations and their child tables through it.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADGRID", TableValue = ds.Tables["gMaestra"] });

                swOverall.Stop();

                // Duration() gives the absolute elapsed time and TimeSpan.ToString formats it; a
                // run of 2.5 seconds shows "Tiempo: 00:00:02.5000000".
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "PROGRAMMESSAGE", MssgGral = string.Format("Tiempo: {0}", swOverall.Elapsed.Duration().ToString()) });
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is reported as its message text, and the grid
                // keeps the empty state set by the first LOADGRID.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = ex.Message });
            }
            finally
            {
                // Once the try has started, these steps run on success and on failure: the
                // connection is closed, the splash is hidden and the grid leaves its waiting
                // state.
                boolaConn.Close();
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDESPLASH" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "NOWAITGRID", MssgGral = String.Empty });
            }
        }
        #endregion
    }
}
