using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using LORVAVEX.MINETRA.WinForms;
using CrystalDecisions.CrystalReports.Engine;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC790010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Builds the invoice grid, summary grid and filter toggles; every BeginInit/SuspendLayout
        /// must be matched by the EndInit/ResumeLayout at the end. The main grid is read-only with
        /// checkbox row selection, excluded from print and export. Column FieldName values must
        /// match the bound data's field names exactly, spaces and "%" included, or cells stay
        /// empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANC790010));
            this.RibbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.SelectSINFBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.VerPDFBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.VerPrintFormatBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.VerACBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DownloadXMLbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DownLoadPDFbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DescargarACBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.CrearGrupoBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.VerGruposBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.AgrupacionBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.CambiarañoBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ReportesBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.CancelarbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ShowInfobarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExportarEspiritbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.TrabajadoresEspiritbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DesmarcarPolizaBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ValidarVsSATBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExpandbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ColapsebarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.FilterbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.SearchbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExportExcelbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.PrintPreviewbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.SeleccionarSINFbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.Largeimage = new DevExpress.Utils.ImageCollection(this.components);
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.WaitForm1), true, true);
            OrigenlabelControl = new DevExpress.XtraEditors.LabelControl();
            ImportGrid2Control1 = new DevExpress.XtraGrid.GridControl();
            ImportGrid1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            IdGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            FechaEmisiongridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            FechaTimbradoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RFCEmisorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RazonSocialEmisorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RFCReceptorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            RazonSocialReceptorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            SerieGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            FolioGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            UUIDGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            SubTotalGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            DescuentoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            TotalGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            MonedaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            TipoCambioGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            VersionGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            FormaDePagoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            MetodoDePagoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            MontoPagoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            EstatusGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            SubTotalmenosDescuentoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ISRRETGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IvaredGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IEPSRETGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            BaseIEPSGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IEPSimpuestoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            BASEIVA0GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IVA0GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            Tasa0GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            BASEIVA8GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IVA8GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            Tasa8GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            BASEIVA16Gridcolumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IVA16GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            TASA16GridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            TasaExentoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            IvaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            PeriodicidadGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            PolizaGeneradaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            PolizaGeneradaRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            PorcentajeISHGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ImporteISHGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            AddendagridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            UUID_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            TipoOperacion_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            NumeroDeCuenta_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            SubTotal_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            Total_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            TipoOperacion_DIVISASgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            AgrupacionRepositoryItemLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            RPTRepositoryItemLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            IsCancelledRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            RepositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            IsValidRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.VerXMLbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.VerPrintFortmatBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDescargarXML = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDescargarPDF = new DevExpress.XtraBars.BarButtonItem();
            this.Exportarexcel_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.dataLayoutControl1 = new DevExpress.XtraDataLayout.DataLayoutControl();
            this.IVAtablePanel = new DevExpress.Utils.Layout.TablePanel();
            this.checkEditIva16 = new DevExpress.XtraEditors.ToggleSwitch();
            this.checkEditIva8 = new DevExpress.XtraEditors.ToggleSwitch();
            this.checkEditIva0 = new DevExpress.XtraEditors.ToggleSwitch();
            this.checkEditTasaExento = new DevExpress.XtraEditors.ToggleSwitch();
            this.tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            this.Vigente_checkEdit = new DevExpress.XtraEditors.ToggleSwitch();
            this.Cancelado_checkEdit = new DevExpress.XtraEditors.ToggleSwitch();
            this.Summary_gridControl = new DevExpress.XtraGrid.GridControl();
            this.Summary_gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.CantidadgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSubtotal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIVA0 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIVA8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIVA16 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumntotal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Largeimage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ImportGrid2Control1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ImportGrid1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(PolizaGeneradaRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(AgrupacionRepositoryItemLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(RPTRepositoryItemLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(IsCancelledRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(RepositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(IsValidRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).BeginInit();
            this.dataLayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IVAtablePanel)).BeginInit();
            this.IVAtablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIva16.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIva8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIva0.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTasaExento.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).BeginInit();
            this.tablePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Vigente_checkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Cancelado_checkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.SeleccionarSINFbarButtonItem,
            this.VerPrintFormatBarButtonItem,
            this.DownloadXMLbarButtonItem,
            this.AgrupacionBarButtonItem,
            this.CambiarañoBarButtonItem,
            this.CancelarbarButtonItem,
            this.ShowInfobarButtonItem,
            this.ExpandbarButtonItem,
            this.ColapsebarButtonItem,
            this.FilterbarButtonItem,
            this.SearchbarButtonItem,
            this.ExportExcelbarButtonItem,
            this.PrintPreviewbarButtonItem,
            this.DownLoadPDFbarButtonItem,
            this.ExportarEspiritbarButtonItem,
            this.TrabajadoresEspiritbarButtonItem,
            this.ValidarVsSATBarButtonItem,
            this.DesmarcarPolizaBarButtonItem,
            this.VerGruposBarButtonItem,
            this.CrearGrupoBarButtonItem,
            this.ReportesBarButtonItem,
            this.SelectSINFBarButtonItem,
            this.VerACBarButtonItem,
            this.DescargarACBarButtonItem,
            this.VerPDFBarButtonItem,
            this.VerXMLbarButtonItem,
            this.VerPrintFortmatBarButtonItem,
            this.barButtonItemDescargarXML,
            this.barButtonItemDescargarPDF,
            this.Exportarexcel_barButtonItem});
            this.RibbonControl.LargeImages = this.Largeimage;
            this.RibbonControl.MaxItemId = 68;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage2});
            // 
            // RibbonControl.SearchEditItem
            // 
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(1229, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.dataLayoutControl1);
            this.ClientPanel.Controls.Add(this.labelControl3);
            this.ClientPanel.Controls.Add(this.labelControl2);
            this.ClientPanel.Controls.Add(this.labelControl1);
            this.ClientPanel.Controls.Add(OrigenlabelControl);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(1229, 466);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(5, "filter.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(6, "toggle_collapse_alt.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(7, "toggle_expand_alt.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(8, "download.png");
            // 
            // RibbonPage1
            // 
            this.RibbonPage1.Name = "RibbonPage1";
            this.RibbonPage1.Text = "Opciones";
            // 
            // SelectSINFBarButtonItem
            // 
            this.SelectSINFBarButtonItem.Id = 59;
            this.SelectSINFBarButtonItem.Name = "SelectSINFBarButtonItem";
            // 
            // VerPDFBarButtonItem
            // 
            this.VerPDFBarButtonItem.Id = 62;
            this.VerPDFBarButtonItem.Name = "VerPDFBarButtonItem";
            // 
            // VerPrintFormatBarButtonItem
            // 
            this.VerPrintFormatBarButtonItem.Id = 41;
            this.VerPrintFormatBarButtonItem.Name = "VerPrintFormatBarButtonItem";
            // 
            // VerACBarButtonItem
            // 
            this.VerACBarButtonItem.Id = 60;
            this.VerACBarButtonItem.Name = "VerACBarButtonItem";
            // 
            // DownloadXMLbarButtonItem
            // 
            this.DownloadXMLbarButtonItem.Id = 42;
            this.DownloadXMLbarButtonItem.Name = "DownloadXMLbarButtonItem";
            // 
            // DownLoadPDFbarButtonItem
            // 
            this.DownLoadPDFbarButtonItem.Id = 53;
            this.DownLoadPDFbarButtonItem.Name = "DownLoadPDFbarButtonItem";
            // 
            // DescargarACBarButtonItem
            // 
            this.DescargarACBarButtonItem.Id = 61;
            this.DescargarACBarButtonItem.Name = "DescargarACBarButtonItem";
            // 
            // CrearGrupoBarButtonItem
            // 
            this.CrearGrupoBarButtonItem.Id = 57;
            this.CrearGrupoBarButtonItem.Name = "CrearGrupoBarButtonItem";
            // 
            // VerGruposBarButtonItem
            // 
            this.VerGruposBarButtonItem.Id = 56;
            this.VerGruposBarButtonItem.Name = "VerGruposBarButtonItem";
            // 
            // AgrupacionBarButtonItem
            // 
            this.AgrupacionBarButtonItem.Id = 43;
            this.AgrupacionBarButtonItem.Name = "AgrupacionBarButtonItem";
            // 
            // CambiarañoBarButtonItem
            // 
            this.CambiarañoBarButtonItem.Id = 44;
            this.CambiarañoBarButtonItem.Name = "CambiarañoBarButtonItem";
            // 
            // ReportesBarButtonItem
            // 
            this.ReportesBarButtonItem.Id = 58;
            this.ReportesBarButtonItem.Name = "ReportesBarButtonItem";
            // 
            // CancelarbarButtonItem
            // 
            this.CancelarbarButtonItem.Id = 45;
            this.CancelarbarButtonItem.Name = "CancelarbarButtonItem";
            // 
            // ShowInfobarButtonItem
            // 
            this.ShowInfobarButtonItem.Id = 46;
            this.ShowInfobarButtonItem.Name = "ShowInfobarButtonItem";
            // 
            // ExportarEspiritbarButtonItem
            // 
            this.ExportarEspiritbarButtonItem.Caption = "Exportar Espirit";
            this.ExportarEspiritbarButtonItem.Id = 27;
            this.ExportarEspiritbarButtonItem.ImageOptions.LargeImageIndex = 10;
            this.ExportarEspiritbarButtonItem.Name = "ExportarEspiritbarButtonItem";
            // 
            // TrabajadoresEspiritbarButtonItem
            // 
            this.TrabajadoresEspiritbarButtonItem.Caption = "Trabajadores Espirit";
            this.TrabajadoresEspiritbarButtonItem.Id = 28;
            this.TrabajadoresEspiritbarButtonItem.ImageOptions.LargeImageIndex = 11;
            this.TrabajadoresEspiritbarButtonItem.Name = "TrabajadoresEspiritbarButtonItem";
            // 
            // DesmarcarPolizaBarButtonItem
            // 
            this.DesmarcarPolizaBarButtonItem.Id = 55;
            this.DesmarcarPolizaBarButtonItem.Name = "DesmarcarPolizaBarButtonItem";
            // 
            // ValidarVsSATBarButtonItem
            // 
            this.ValidarVsSATBarButtonItem.Id = 54;
            this.ValidarVsSATBarButtonItem.Name = "ValidarVsSATBarButtonItem";
            // 
            // ExpandbarButtonItem
            // 
            this.ExpandbarButtonItem.Id = 47;
            this.ExpandbarButtonItem.Name = "ExpandbarButtonItem";
            // 
            // ColapsebarButtonItem
            // 
            this.ColapsebarButtonItem.Id = 48;
            this.ColapsebarButtonItem.Name = "ColapsebarButtonItem";
            // 
            // FilterbarButtonItem
            // 
            this.FilterbarButtonItem.Id = 49;
            this.FilterbarButtonItem.Name = "FilterbarButtonItem";
            // 
            // SearchbarButtonItem
            // 
            this.SearchbarButtonItem.Id = 50;
            this.SearchbarButtonItem.Name = "SearchbarButtonItem";
            // 
            // ExportExcelbarButtonItem
            // 
            this.ExportExcelbarButtonItem.Id = 51;
            this.ExportExcelbarButtonItem.Name = "ExportExcelbarButtonItem";
            // 
            // PrintPreviewbarButtonItem
            // 
            this.PrintPreviewbarButtonItem.Id = 52;
            this.PrintPreviewbarButtonItem.Name = "PrintPreviewbarButtonItem";
            // 
            // SeleccionarSINFbarButtonItem
            // 
            this.SeleccionarSINFbarButtonItem.Caption = "Seleccionar";
            this.SeleccionarSINFbarButtonItem.Id = 9;
            this.SeleccionarSINFbarButtonItem.Name = "SeleccionarSINFbarButtonItem";
            // 
            // Largeimage
            // 
            this.Largeimage.ImageSize = new System.Drawing.Size(32, 32);
            this.Largeimage.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("Largeimage.ImageStream")));
            this.Largeimage.Images.SetKeyName(0, "xml.png");
            this.Largeimage.Images.SetKeyName(1, "document_print_preview.png");
            this.Largeimage.Images.SetKeyName(2, "excel.png");
            this.Largeimage.Images.SetKeyName(3, "search.png");
            this.Largeimage.Images.SetKeyName(4, "messages-icon.png");
            this.Largeimage.Images.SetKeyName(5, "cancel.png");
            this.Largeimage.Images.SetKeyName(6, "document_cancel.png");
            this.Largeimage.Images.SetKeyName(7, "Apps-file-manager-icon.png");
            this.Largeimage.Images.SetKeyName(8, "calendar_month.png");
            this.Largeimage.Images.SetKeyName(9, "report-icon.png");
            this.Largeimage.Images.SetKeyName(10, "desacumula.jpg");
            this.Largeimage.Images.SetKeyName(11, "Trabajadores.png");
            // 
            // OrigenlabelControl
            // 
            OrigenlabelControl.Location = new System.Drawing.Point(527, 10);
            OrigenlabelControl.Name = "OrigenlabelControl";
            OrigenlabelControl.Size = new System.Drawing.Size(0, 13);
            OrigenlabelControl.TabIndex = 19;
            // 
            // ImportGrid2Control1
            // 
            ImportGrid2Control1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            ImportGrid2Control1.Location = new System.Drawing.Point(12, 117);
            ImportGrid2Control1.MainView = ImportGrid1View;
            ImportGrid2Control1.MenuManager = RibbonControl;
            ImportGrid2Control1.Name = "ImportGrid2Control1";
            ImportGrid2Control1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            AgrupacionRepositoryItemLookUpEdit,
            RPTRepositoryItemLookUpEdit,
            IsCancelledRepositoryItemCheckEdit,
            RepositoryItemMemoEdit1,
            IsValidRepositoryItemCheckEdit,
            PolizaGeneradaRepositoryItemCheckEdit,
            repositoryItemCheckEdit1});
            ImportGrid2Control1.Size = new System.Drawing.Size(1205, 337);
            ImportGrid2Control1.TabIndex = 20;
            ImportGrid2Control1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            ImportGrid1View});
            // 
            // ImportGrid1View
            // 
            ImportGrid1View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            IdGridColumn,
            FechaEmisiongridColumn,
            FechaTimbradoGridColumn,
            RFCEmisorGridColumn,
            RazonSocialEmisorGridColumn,
            RFCReceptorGridColumn,
            RazonSocialReceptorGridColumn,
            SerieGridColumn,
            FolioGridColumn,
            UUIDGridColumn,
            SubTotalGridColumn,
            DescuentoGridColumn,
            TotalGridColumn,
            MonedaGridColumn,
            TipoCambioGridColumn,
            VersionGridColumn,
            FormaDePagoGridColumn,
            MetodoDePagoGridColumn,
            MontoPagoGridColumn,
            EstatusGridColumn,
            SubTotalmenosDescuentoGridColumn,
            ISRRETGridColumn,
            IvaredGridColumn,
            IEPSRETGridColumn,
            BaseIEPSGridColumn,
            IEPSimpuestoGridColumn,
            BASEIVA0GridColumn,
            IVA0GridColumn,
            Tasa0GridColumn,
            BASEIVA8GridColumn,
            IVA8GridColumn,
            Tasa8GridColumn,
            BASEIVA16Gridcolumn,
            IVA16GridColumn,
            TASA16GridColumn,
            TasaExentoGridColumn,
            IvaGridColumn,
            PeriodicidadGridColumn,
            PolizaGeneradaGridColumn,
            PorcentajeISHGridColumn,
            ImporteISHGridColumn,
            AddendagridColumn,
            UUID_ECCOMBUSTIBLEgridColumn,
            TipoOperacion_ECCOMBUSTIBLEgridColumn,
            NumeroDeCuenta_ECCOMBUSTIBLEgridColumn,
            SubTotal_ECCOMBUSTIBLEgridColumn,
            Total_ECCOMBUSTIBLEgridColumn,
            TipoOperacion_DIVISASgridColumn});
            ImportGrid1View.CustomizationFormBounds = new System.Drawing.Rectangle(816, 516, 208, 168);
            ImportGrid1View.GridControl = ImportGrid2Control1;
            ImportGrid1View.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Total", TotalGridColumn, "{0:C}"),
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Count, "Id", IdGridColumn, "{0} Registros"),
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Subtotal", SubTotalGridColumn, "{0:C}"),
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Iva", IvaGridColumn, "{0:C}")});
            ImportGrid1View.Name = "ImportGrid1View";
            ImportGrid1View.OptionsBehavior.Editable = false;
            ImportGrid1View.OptionsBehavior.ReadOnly = true;
            ImportGrid1View.OptionsSelection.MultiSelect = true;
            ImportGrid1View.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            ImportGrid1View.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DevExpress.Utils.DefaultBoolean.False;
            ImportGrid1View.OptionsView.ColumnAutoWidth = false;
            ImportGrid1View.OptionsView.ShowFooter = true;
            ImportGrid1View.OptionsView.ShowViewCaption = true;
            ImportGrid1View.ColumnFilterChanged += new System.EventHandler(ImportGrid1View_ColumnFilterChanged);
            // 
            // IdGridColumn
            // 
            IdGridColumn.Caption = "Id";
            IdGridColumn.FieldName = "Num_doc";
            IdGridColumn.Name = "IdGridColumn";
            IdGridColumn.OptionsColumn.ReadOnly = true;
            IdGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Count, "ID", "{0} Registros")});
            IdGridColumn.Width = 66;
            // 
            // FechaEmisiongridColumn
            // 
            FechaEmisiongridColumn.Caption = "Fecha emisión";
            FechaEmisiongridColumn.DisplayFormat.FormatString = "G";
            FechaEmisiongridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            FechaEmisiongridColumn.FieldName = "FechaFacturacionSAT";
            FechaEmisiongridColumn.MinWidth = 150;
            FechaEmisiongridColumn.Name = "FechaEmisiongridColumn";
            FechaEmisiongridColumn.OptionsColumn.ReadOnly = true;
            FechaEmisiongridColumn.Visible = true;
            FechaEmisiongridColumn.VisibleIndex = 1;
            FechaEmisiongridColumn.Width = 150;
            // 
            // FechaTimbradoGridColumn
            // 
            FechaTimbradoGridColumn.Caption = "Fecha timbrado";
            FechaTimbradoGridColumn.DisplayFormat.FormatString = "G";
            FechaTimbradoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            FechaTimbradoGridColumn.FieldName = "FechaTimbradoSAT";
            FechaTimbradoGridColumn.MinWidth = 150;
            FechaTimbradoGridColumn.Name = "FechaTimbradoGridColumn";
            FechaTimbradoGridColumn.OptionsColumn.ReadOnly = true;
            FechaTimbradoGridColumn.Visible = true;
            FechaTimbradoGridColumn.VisibleIndex = 2;
            FechaTimbradoGridColumn.Width = 150;
            // 
            // RFCEmisorGridColumn
            // 
            RFCEmisorGridColumn.Caption = "RFC emisor";
            RFCEmisorGridColumn.FieldName = "RFCEmisorSAT";
            RFCEmisorGridColumn.MinWidth = 10;
            RFCEmisorGridColumn.Name = "RFCEmisorGridColumn";
            RFCEmisorGridColumn.Visible = true;
            RFCEmisorGridColumn.VisibleIndex = 3;
            RFCEmisorGridColumn.Width = 90;
            // 
            // RazonSocialEmisorGridColumn
            // 
            RazonSocialEmisorGridColumn.Caption = "Razon social emisor";
            RazonSocialEmisorGridColumn.FieldName = "RazonSocialEmisorSAT";
            RazonSocialEmisorGridColumn.MinWidth = 250;
            RazonSocialEmisorGridColumn.Name = "RazonSocialEmisorGridColumn";
            RazonSocialEmisorGridColumn.Visible = true;
            RazonSocialEmisorGridColumn.VisibleIndex = 4;
            RazonSocialEmisorGridColumn.Width = 250;
            // 
            // RFCReceptorGridColumn
            // 
            RFCReceptorGridColumn.Caption = "RFC receptor";
            RFCReceptorGridColumn.FieldName = "RFCReceptorSAT";
            RFCReceptorGridColumn.MinWidth = 250;
            RFCReceptorGridColumn.Name = "RFCReceptorGridColumn";
            RFCReceptorGridColumn.OptionsColumn.ReadOnly = true;
            RFCReceptorGridColumn.Visible = true;
            RFCReceptorGridColumn.VisibleIndex = 5;
            RFCReceptorGridColumn.Width = 250;
            // 
            // RazonSocialReceptorGridColumn
            // 
            RazonSocialReceptorGridColumn.Caption = "Razon social receptor";
            RazonSocialReceptorGridColumn.FieldName = "RazonSocialReceptorSAT";
            RazonSocialReceptorGridColumn.MinWidth = 250;
            RazonSocialReceptorGridColumn.Name = "RazonSocialReceptorGridColumn";
            RazonSocialReceptorGridColumn.OptionsColumn.AllowEdit = false;
            RazonSocialReceptorGridColumn.Visible = true;
            RazonSocialReceptorGridColumn.VisibleIndex = 6;
            RazonSocialReceptorGridColumn.Width = 250;
            // 
            // SerieGridColumn
            // 
            SerieGridColumn.Caption = "Serie";
            SerieGridColumn.FieldName = "SerieSAT";
            SerieGridColumn.MinWidth = 130;
            SerieGridColumn.Name = "SerieGridColumn";
            SerieGridColumn.OptionsColumn.ReadOnly = true;
            SerieGridColumn.Visible = true;
            SerieGridColumn.VisibleIndex = 7;
            SerieGridColumn.Width = 130;
            // 
            // FolioGridColumn
            // 
            FolioGridColumn.Caption = "Folio";
            FolioGridColumn.FieldName = "FolioSAT";
            FolioGridColumn.MinWidth = 130;
            FolioGridColumn.Name = "FolioGridColumn";
            FolioGridColumn.OptionsColumn.ReadOnly = true;
            FolioGridColumn.Visible = true;
            FolioGridColumn.VisibleIndex = 8;
            FolioGridColumn.Width = 130;
            // 
            // UUIDGridColumn
            // 
            UUIDGridColumn.Caption = "UUID";
            UUIDGridColumn.FieldName = "UUIDSAT";
            UUIDGridColumn.MinWidth = 250;
            UUIDGridColumn.Name = "UUIDGridColumn";
            UUIDGridColumn.Visible = true;
            UUIDGridColumn.VisibleIndex = 9;
            UUIDGridColumn.Width = 250;
            // 
            // SubTotalGridColumn
            // 
            SubTotalGridColumn.Caption = "Subtotal";
            SubTotalGridColumn.DisplayFormat.FormatString = "C";
            SubTotalGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            SubTotalGridColumn.FieldName = "SubtotalSAT_MXN";
            SubTotalGridColumn.MinWidth = 150;
            SubTotalGridColumn.Name = "SubTotalGridColumn";
            SubTotalGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "SubtotalSAT_MXN", "SUMA={0:C}")});
            SubTotalGridColumn.Visible = true;
            SubTotalGridColumn.VisibleIndex = 10;
            SubTotalGridColumn.Width = 150;
            // 
            // DescuentoGridColumn
            // 
            DescuentoGridColumn.Caption = "Descuento";
            DescuentoGridColumn.DisplayFormat.FormatString = "C";
            DescuentoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            DescuentoGridColumn.FieldName = "DescuentoSAT_MXN";
            DescuentoGridColumn.MinWidth = 150;
            DescuentoGridColumn.Name = "DescuentoGridColumn";
            DescuentoGridColumn.OptionsColumn.ReadOnly = true;
            DescuentoGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "DescuentoSAT", "{0:C}")});
            DescuentoGridColumn.Visible = true;
            DescuentoGridColumn.VisibleIndex = 11;
            DescuentoGridColumn.Width = 150;
            // 
            // TotalGridColumn
            // 
            TotalGridColumn.Caption = "Total";
            TotalGridColumn.DisplayFormat.FormatString = "C";
            TotalGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            TotalGridColumn.FieldName = "TotalSAT_MXN";
            TotalGridColumn.MinWidth = 150;
            TotalGridColumn.Name = "TotalGridColumn";
            TotalGridColumn.OptionsColumn.ReadOnly = true;
            TotalGridColumn.Visible = true;
            TotalGridColumn.VisibleIndex = 12;
            TotalGridColumn.Width = 150;
            // 
            // MonedaGridColumn
            // 
            MonedaGridColumn.Caption = "Moneda";
            MonedaGridColumn.FieldName = "MonedaSAT";
            MonedaGridColumn.MinWidth = 10;
            MonedaGridColumn.Name = "MonedaGridColumn";
            MonedaGridColumn.OptionsColumn.AllowEdit = false;
            MonedaGridColumn.OptionsColumn.ReadOnly = true;
            MonedaGridColumn.Visible = true;
            MonedaGridColumn.VisibleIndex = 13;
            MonedaGridColumn.Width = 70;
            // 
            // TipoCambioGridColumn
            // 
            TipoCambioGridColumn.Caption = "Tipo de cambio";
            TipoCambioGridColumn.DisplayFormat.FormatString = "c2";
            TipoCambioGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            TipoCambioGridColumn.FieldName = "TipoCambioSAT";
            TipoCambioGridColumn.MinWidth = 10;
            TipoCambioGridColumn.Name = "TipoCambioGridColumn";
            TipoCambioGridColumn.OptionsColumn.AllowEdit = false;
            TipoCambioGridColumn.OptionsColumn.ReadOnly = true;
            TipoCambioGridColumn.Visible = true;
            TipoCambioGridColumn.VisibleIndex = 14;
            TipoCambioGridColumn.Width = 70;
            // 
            // VersionGridColumn
            // 
            VersionGridColumn.Caption = "Versión";
            VersionGridColumn.FieldName = "VersionSAT";
            VersionGridColumn.MinWidth = 10;
            VersionGridColumn.Name = "VersionGridColumn";
            VersionGridColumn.OptionsColumn.ReadOnly = true;
            VersionGridColumn.Visible = true;
            VersionGridColumn.VisibleIndex = 15;
            VersionGridColumn.Width = 70;
            // 
            // FormaDePagoGridColumn
            // 
            FormaDePagoGridColumn.Caption = "Forma de pago";
            FormaDePagoGridColumn.FieldName = "FormaDePagoSAT";
            FormaDePagoGridColumn.MinWidth = 10;
            FormaDePagoGridColumn.Name = "FormaDePagoGridColumn";
            FormaDePagoGridColumn.OptionsColumn.ReadOnly = true;
            FormaDePagoGridColumn.Visible = true;
            FormaDePagoGridColumn.VisibleIndex = 16;
            FormaDePagoGridColumn.Width = 70;
            // 
            // MetodoDePagoGridColumn
            // 
            MetodoDePagoGridColumn.Caption = "Método de pago";
            MetodoDePagoGridColumn.FieldName = "MetodoDePagoSAT";
            MetodoDePagoGridColumn.MinWidth = 10;
            MetodoDePagoGridColumn.Name = "MetodoDePagoGridColumn";
            MetodoDePagoGridColumn.OptionsColumn.ReadOnly = true;
            MetodoDePagoGridColumn.Visible = true;
            MetodoDePagoGridColumn.VisibleIndex = 17;
            MetodoDePagoGridColumn.Width = 70;
            // 
            // MontoPagoGridColumn
            // 
            MontoPagoGridColumn.Caption = "Monto Pago";
            MontoPagoGridColumn.DisplayFormat.FormatString = "C";
            MontoPagoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            MontoPagoGridColumn.FieldName = "MontoPagoSAT";
            MontoPagoGridColumn.Name = "MontoPagoGridColumn";
            // 
            // EstatusGridColumn
            // 
            EstatusGridColumn.Caption = "Estatus";
            EstatusGridColumn.FieldName = "Estado";
            EstatusGridColumn.MinWidth = 10;
            EstatusGridColumn.Name = "EstatusGridColumn";
            EstatusGridColumn.Visible = true;
            EstatusGridColumn.VisibleIndex = 34;
            EstatusGridColumn.Width = 70;
            // 
            // SubTotalmenosDescuentoGridColumn
            // 
            SubTotalmenosDescuentoGridColumn.Caption = "Subtotal - descuento";
            SubTotalmenosDescuentoGridColumn.DisplayFormat.FormatString = "c2";
            SubTotalmenosDescuentoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            SubTotalmenosDescuentoGridColumn.FieldName = "Subtotal - Descuento";
            SubTotalmenosDescuentoGridColumn.MinWidth = 10;
            SubTotalmenosDescuentoGridColumn.Name = "SubTotalmenosDescuentoGridColumn";
            SubTotalmenosDescuentoGridColumn.Visible = true;
            SubTotalmenosDescuentoGridColumn.VisibleIndex = 18;
            SubTotalmenosDescuentoGridColumn.Width = 120;
            // 
            // ISRRETGridColumn
            // 
            ISRRETGridColumn.Caption = "ISR RET";
            ISRRETGridColumn.DisplayFormat.FormatString = "c2";
            ISRRETGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ISRRETGridColumn.FieldName = "ISR RET";
            ISRRETGridColumn.MinWidth = 10;
            ISRRETGridColumn.Name = "ISRRETGridColumn";
            ISRRETGridColumn.Visible = true;
            ISRRETGridColumn.VisibleIndex = 19;
            ISRRETGridColumn.Width = 70;
            // 
            // IvaredGridColumn
            // 
            IvaredGridColumn.Caption = "IVA RET";
            IvaredGridColumn.DisplayFormat.FormatString = "c2";
            IvaredGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            IvaredGridColumn.FieldName = "IVA RET";
            IvaredGridColumn.MinWidth = 10;
            IvaredGridColumn.Name = "IvaredGridColumn";
            IvaredGridColumn.Visible = true;
            IvaredGridColumn.VisibleIndex = 20;
            IvaredGridColumn.Width = 70;
            // 
            // IEPSRETGridColumn
            // 
            IEPSRETGridColumn.Caption = "IEPS RET";
            IEPSRETGridColumn.DisplayFormat.FormatString = "c2";
            IEPSRETGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            IEPSRETGridColumn.FieldName = "IEPS RET";
            IEPSRETGridColumn.MinWidth = 10;
            IEPSRETGridColumn.Name = "IEPSRETGridColumn";
            IEPSRETGridColumn.Visible = true;
            IEPSRETGridColumn.VisibleIndex = 21;
            IEPSRETGridColumn.Width = 70;
            // 
            // BaseIEPSGridColumn
            // 
            BaseIEPSGridColumn.Caption = "BASE IEPS";
            BaseIEPSGridColumn.DisplayFormat.FormatString = "c2";
            BaseIEPSGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            BaseIEPSGridColumn.FieldName = "Base IEPS";
            BaseIEPSGridColumn.MinWidth = 10;
            BaseIEPSGridColumn.Name = "BaseIEPSGridColumn";
            BaseIEPSGridColumn.Visible = true;
            BaseIEPSGridColumn.VisibleIndex = 22;
            BaseIEPSGridColumn.Width = 70;
            // 
            // IEPSimpuestoGridColumn
            // 
            IEPSimpuestoGridColumn.Caption = "IEPS ";
            IEPSimpuestoGridColumn.DisplayFormat.FormatString = "c2";
            IEPSimpuestoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            IEPSimpuestoGridColumn.FieldName = "IEPS IMPUESTO";
            IEPSimpuestoGridColumn.MinWidth = 10;
            IEPSimpuestoGridColumn.Name = "IEPSimpuestoGridColumn";
            IEPSimpuestoGridColumn.Visible = true;
            IEPSimpuestoGridColumn.VisibleIndex = 23;
            IEPSimpuestoGridColumn.Width = 70;
            // 
            // BASEIVA0GridColumn
            // 
            BASEIVA0GridColumn.Caption = "Base IVA 0%";
            BASEIVA0GridColumn.DisplayFormat.FormatString = "c2";
            BASEIVA0GridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            BASEIVA0GridColumn.FieldName = "Base IVA 0%";
            BASEIVA0GridColumn.MinWidth = 10;
            BASEIVA0GridColumn.Name = "BASEIVA0GridColumn";
            BASEIVA0GridColumn.Visible = true;
            BASEIVA0GridColumn.VisibleIndex = 24;
            BASEIVA0GridColumn.Width = 70;
            // 
            // IVA0GridColumn
            // 
            IVA0GridColumn.Caption = "IVA 0%";
            IVA0GridColumn.DisplayFormat.FormatString = "c2";
            IVA0GridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            IVA0GridColumn.FieldName = "IVA 0%";
            IVA0GridColumn.MinWidth = 10;
            IVA0GridColumn.Name = "IVA0GridColumn";
            IVA0GridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "IVA 0%", "{0:C}")});
            IVA0GridColumn.Visible = true;
            IVA0GridColumn.VisibleIndex = 25;
            IVA0GridColumn.Width = 70;
            // 
            // Tasa0GridColumn
            // 
            Tasa0GridColumn.Caption = "Tasa 0";
            Tasa0GridColumn.FieldName = "Tasa 0";
            Tasa0GridColumn.MinWidth = 10;
            Tasa0GridColumn.Name = "Tasa0GridColumn";
            Tasa0GridColumn.Visible = true;
            Tasa0GridColumn.VisibleIndex = 26;
            Tasa0GridColumn.Width = 70;
            // 
            // BASEIVA8GridColumn
            // 
            BASEIVA8GridColumn.Caption = "Base IVA 8%";
            BASEIVA8GridColumn.DisplayFormat.FormatString = "c2";
            BASEIVA8GridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            BASEIVA8GridColumn.FieldName = "Base IVA 8%";
            BASEIVA8GridColumn.MinWidth = 10;
            BASEIVA8GridColumn.Name = "BASEIVA8GridColumn";
            BASEIVA8GridColumn.Visible = true;
            BASEIVA8GridColumn.VisibleIndex = 27;
            BASEIVA8GridColumn.Width = 70;
            // 
            // IVA8GridColumn
            // 
            IVA8GridColumn.Caption = "IVA 8%";
            IVA8GridColumn.DisplayFormat.FormatString = "c2";
            IVA8GridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            IVA8GridColumn.FieldName = "IVA 8%";
            IVA8GridColumn.MinWidth = 10;
            IVA8GridColumn.Name = "IVA8GridColumn";
            IVA8GridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "IVA 8%", "{0:C}")});
            IVA8GridColumn.Visible = true;
            IVA8GridColumn.VisibleIndex = 28;
            IVA8GridColumn.Width = 70;
            // 
            // Tasa8GridColumn
            // 
            Tasa8GridColumn.Caption = "Tasa 8";
            Tasa8GridColumn.FieldName = "Tasa 8";
            Tasa8GridColumn.MinWidth = 10;
            Tasa8GridColumn.Name = "Tasa8GridColumn";
            Tasa8GridColumn.Visible = true;
            Tasa8GridColumn.VisibleIndex = 29;
            Tasa8GridColumn.Width = 70;
            // 
            // BASEIVA16Gridcolumn
            // 
            BASEIVA16Gridcolumn.Caption = "Base IVA 16%";
            BASEIVA16Gridcolumn.DisplayFormat.FormatString = "c2";
            BASEIVA16Gridcolumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            BASEIVA16Gridcolumn.FieldName = "Base IVA 16%";
            BASEIVA16Gridcolumn.MinWidth = 10;
            BASEIVA16Gridcolumn.Name = "BASEIVA16Gridcolumn";
            BASEIVA16Gridcolumn.Visible = true;
            BASEIVA16Gridcolumn.VisibleIndex = 30;
            BASEIVA16Gridcolumn.Width = 70;
            // 
            // IVA16GridColumn
            // 
            IVA16GridColumn.Caption = "IVA 16%";
            IVA16GridColumn.DisplayFormat.FormatString = "c2";
            IVA16GridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            IVA16GridColumn.FieldName = "IVA 16%";
            IVA16GridColumn.MinWidth = 50;
            IVA16GridColumn.Name = "IVA16GridColumn";
            IVA16GridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "IVA 16%", "{0:C}")});
            IVA16GridColumn.Visible = true;
            IVA16GridColumn.VisibleIndex = 31;
            IVA16GridColumn.Width = 70;
            // 
            // TASA16GridColumn
            // 
            TASA16GridColumn.Caption = "Tasa 16";
            TASA16GridColumn.FieldName = "Tasa 16";
            TASA16GridColumn.MinWidth = 10;
            TASA16GridColumn.Name = "TASA16GridColumn";
            TASA16GridColumn.Visible = true;
            TASA16GridColumn.VisibleIndex = 32;
            TASA16GridColumn.Width = 70;
            // 
            // TasaExentoGridColumn
            // 
            TasaExentoGridColumn.Caption = "Tasa exento";
            TasaExentoGridColumn.FieldName = "Tasa Exento";
            TasaExentoGridColumn.MinWidth = 10;
            TasaExentoGridColumn.Name = "TasaExentoGridColumn";
            TasaExentoGridColumn.Visible = true;
            TasaExentoGridColumn.VisibleIndex = 33;
            TasaExentoGridColumn.Width = 70;
            // 
            // IvaGridColumn
            // 
            IvaGridColumn.Caption = "IVA";
            IvaGridColumn.DisplayFormat.FormatString = "C";
            IvaGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            IvaGridColumn.FieldName = "Iva";
            IvaGridColumn.Name = "IvaGridColumn";
            IvaGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Iva", "{0:C}")});
            // 
            // PeriodicidadGridColumn
            // 
            PeriodicidadGridColumn.Caption = "Periodicidad";
            PeriodicidadGridColumn.FieldName = "PeriodicidadPago";
            PeriodicidadGridColumn.Name = "PeriodicidadGridColumn";
            // 
            // PolizaGeneradaGridColumn
            // 
            PolizaGeneradaGridColumn.Caption = "¿Poliza Generada?";
            PolizaGeneradaGridColumn.ColumnEdit = PolizaGeneradaRepositoryItemCheckEdit;
            PolizaGeneradaGridColumn.FieldName = "PolizaGenerada";
            PolizaGeneradaGridColumn.Name = "PolizaGeneradaGridColumn";
            PolizaGeneradaGridColumn.OptionsColumn.AllowEdit = false;
            PolizaGeneradaGridColumn.OptionsColumn.AllowFocus = false;
            PolizaGeneradaGridColumn.OptionsColumn.ReadOnly = true;
            // 
            // PolizaGeneradaRepositoryItemCheckEdit
            // 
            PolizaGeneradaRepositoryItemCheckEdit.AutoHeight = false;
            PolizaGeneradaRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            PolizaGeneradaRepositoryItemCheckEdit.Name = "PolizaGeneradaRepositoryItemCheckEdit";
            // 
            // PorcentajeISHGridColumn
            // 
            PorcentajeISHGridColumn.Caption = "Porcentaje ISH";
            PorcentajeISHGridColumn.FieldName = "ISHPorcentaje";
            PorcentajeISHGridColumn.Name = "PorcentajeISHGridColumn";
            PorcentajeISHGridColumn.OptionsColumn.ReadOnly = true;
            // 
            // ImporteISHGridColumn
            // 
            ImporteISHGridColumn.Caption = "Importe ISH";
            ImporteISHGridColumn.DisplayFormat.FormatString = "C";
            ImporteISHGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            ImporteISHGridColumn.FieldName = "ISHImporte";
            ImporteISHGridColumn.Name = "ImporteISHGridColumn";
            ImporteISHGridColumn.OptionsColumn.ReadOnly = true;
            ImporteISHGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "ISHImporte", "{0:C}")});
            // 
            // AddendagridColumn
            // 
            AddendagridColumn.Caption = "Addenda";
            AddendagridColumn.ColumnEdit = repositoryItemCheckEdit1;
            AddendagridColumn.FieldName = "Addenda";
            AddendagridColumn.Name = "AddendagridColumn";
            // 
            // repositoryItemCheckEdit1
            // 
            repositoryItemCheckEdit1.AutoHeight = false;
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // UUID_ECCOMBUSTIBLEgridColumn
            // 
            UUID_ECCOMBUSTIBLEgridColumn.Caption = "UUID_ECCOMBUSTIBLE";
            UUID_ECCOMBUSTIBLEgridColumn.FieldName = "UUID_ECCombustible";
            UUID_ECCOMBUSTIBLEgridColumn.Name = "UUID_ECCOMBUSTIBLEgridColumn";
            // 
            // TipoOperacion_ECCOMBUSTIBLEgridColumn
            // 
            TipoOperacion_ECCOMBUSTIBLEgridColumn.Caption = "TipoOperacion_ECCOMBUSTIBLE";
            TipoOperacion_ECCOMBUSTIBLEgridColumn.FieldName = "TipoOperacion_ECCombustible";
            TipoOperacion_ECCOMBUSTIBLEgridColumn.Name = "TipoOperacion_ECCOMBUSTIBLEgridColumn";
            // 
            // NumeroDeCuenta_ECCOMBUSTIBLEgridColumn
            // 
            NumeroDeCuenta_ECCOMBUSTIBLEgridColumn.Caption = "NumeroDeCuenta_ECCOMBUSTIBLE";
            NumeroDeCuenta_ECCOMBUSTIBLEgridColumn.FieldName = "NumeroDeCuenta_ECCombustible";
            NumeroDeCuenta_ECCOMBUSTIBLEgridColumn.Name = "NumeroDeCuenta_ECCOMBUSTIBLEgridColumn";
            // 
            // SubTotal_ECCOMBUSTIBLEgridColumn
            // 
            SubTotal_ECCOMBUSTIBLEgridColumn.Caption = "SubTotal_ECCOMBUSTIBLE";
            SubTotal_ECCOMBUSTIBLEgridColumn.FieldName = "SubTotal_ECCombustible";
            SubTotal_ECCOMBUSTIBLEgridColumn.Name = "SubTotal_ECCOMBUSTIBLEgridColumn";
            // 
            // Total_ECCOMBUSTIBLEgridColumn
            // 
            Total_ECCOMBUSTIBLEgridColumn.Caption = "Total_ECCOMBUSTIBLE";
            Total_ECCOMBUSTIBLEgridColumn.FieldName = "Total_ECCombustible";
            Total_ECCOMBUSTIBLEgridColumn.Name = "Total_ECCOMBUSTIBLEgridColumn";
            // 
            // TipoOperacion_DIVISASgridColumn
            // 
            TipoOperacion_DIVISASgridColumn.Caption = "Tipo Operacion Divisas";
            TipoOperacion_DIVISASgridColumn.FieldName = "TipoOperacion_Divisas";
            TipoOperacion_DIVISASgridColumn.Name = "TipoOperacion_DIVISASgridColumn";
            // 
            // AgrupacionRepositoryItemLookUpEdit
            // 
            AgrupacionRepositoryItemLookUpEdit.AutoHeight = false;
            AgrupacionRepositoryItemLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            AgrupacionRepositoryItemLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nombre", "Nombre")});
            AgrupacionRepositoryItemLookUpEdit.Name = "AgrupacionRepositoryItemLookUpEdit";
            AgrupacionRepositoryItemLookUpEdit.NullText = " ";
            AgrupacionRepositoryItemLookUpEdit.ReadOnly = true;
            // 
            // RPTRepositoryItemLookUpEdit
            // 
            RPTRepositoryItemLookUpEdit.Name = "RPTRepositoryItemLookUpEdit";
            // 
            // IsCancelledRepositoryItemCheckEdit
            // 
            IsCancelledRepositoryItemCheckEdit.AutoHeight = false;
            IsCancelledRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            IsCancelledRepositoryItemCheckEdit.ImageOptions.ImageChecked = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.Symbol_Delete_12x12;
            IsCancelledRepositoryItemCheckEdit.Name = "IsCancelledRepositoryItemCheckEdit";
            // 
            // RepositoryItemMemoEdit1
            // 
            RepositoryItemMemoEdit1.Name = "RepositoryItemMemoEdit1";
            // 
            // IsValidRepositoryItemCheckEdit
            // 
            IsValidRepositoryItemCheckEdit.AutoHeight = false;
            IsValidRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            IsValidRepositoryItemCheckEdit.ImageOptions.ImageChecked = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.Symbol_Check;
            IsValidRepositoryItemCheckEdit.ImageOptions.ImageUnchecked = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.warning1;
            IsValidRepositoryItemCheckEdit.Name = "IsValidRepositoryItemCheckEdit";
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "Opciones";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.VerXMLbarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.VerPrintFortmatBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemDescargarXML);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemDescargarPDF);
            this.ribbonPageGroup1.ItemLinks.Add(this.Exportarexcel_barButtonItem);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Opciones";
            // 
            // VerXMLbarButtonItem
            // 
            this.VerXMLbarButtonItem.Caption = "Ver XML";
            this.VerXMLbarButtonItem.Id = 63;
            this.VerXMLbarButtonItem.ImageOptions.Image = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources._5;
            this.VerXMLbarButtonItem.Name = "VerXMLbarButtonItem";
            this.VerXMLbarButtonItem.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
            this.VerXMLbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.VerXMLbarButtonItem_ItemClick);
            // 
            // VerPrintFortmatBarButtonItem
            // 
            this.VerPrintFortmatBarButtonItem.Caption = "Ver PDF";
            this.VerPrintFortmatBarButtonItem.Id = 64;
            this.VerPrintFortmatBarButtonItem.ImageOptions.Image = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.pdf_32x32;
            this.VerPrintFortmatBarButtonItem.Name = "VerPrintFortmatBarButtonItem";
            this.VerPrintFortmatBarButtonItem.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
            this.VerPrintFortmatBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.VerPrintFortmatBarButtonItem_ItemClick);
            // 
            // barButtonItemDescargarXML
            // 
            this.barButtonItemDescargarXML.Caption = "Descargar XML";
            this.barButtonItemDescargarXML.Id = 65;
            this.barButtonItemDescargarXML.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemDescargarXML.ImageOptions.Image")));
            this.barButtonItemDescargarXML.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItemDescargarXML.ImageOptions.LargeImage")));
            this.barButtonItemDescargarXML.Name = "barButtonItemDescargarXML";
            this.barButtonItemDescargarXML.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
            this.barButtonItemDescargarXML.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDescargarXML_ItemClick);
            // 
            // barButtonItemDescargarPDF
            // 
            this.barButtonItemDescargarPDF.Caption = "Descargar PDF";
            this.barButtonItemDescargarPDF.Id = 66;
            this.barButtonItemDescargarPDF.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItemDescargarPDF.ImageOptions.Image")));
            this.barButtonItemDescargarPDF.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonItemDescargarPDF.ImageOptions.LargeImage")));
            this.barButtonItemDescargarPDF.Name = "barButtonItemDescargarPDF";
            this.barButtonItemDescargarPDF.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
            this.barButtonItemDescargarPDF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDescargarPDF_ItemClick);
            // 
            // Exportarexcel_barButtonItem
            // 
            this.Exportarexcel_barButtonItem.Caption = "Exportar excel";
            this.Exportarexcel_barButtonItem.Id = 67;
            this.Exportarexcel_barButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("Exportarexcel_barButtonItem.ImageOptions.Image")));
            this.Exportarexcel_barButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("Exportarexcel_barButtonItem.ImageOptions.LargeImage")));
            this.Exportarexcel_barButtonItem.Name = "Exportarexcel_barButtonItem";
            this.Exportarexcel_barButtonItem.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large));
            this.Exportarexcel_barButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Exportarexcel_barButtonItem_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Ver Formato";
            this.barButtonItem2.Id = 11;
            this.barButtonItem2.ImageOptions.LargeImageIndex = 9;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(678, 11);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(0, 13);
            this.labelControl1.TabIndex = 38;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(835, 12);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(0, 13);
            this.labelControl2.TabIndex = 41;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(945, 11);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(0, 13);
            this.labelControl3.TabIndex = 44;
            // 
            // dataLayoutControl1
            // 
            this.dataLayoutControl1.Controls.Add(this.IVAtablePanel);
            this.dataLayoutControl1.Controls.Add(this.tablePanel1);
            this.dataLayoutControl1.Controls.Add(this.Summary_gridControl);
            this.dataLayoutControl1.Controls.Add(ImportGrid2Control1);
            this.dataLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataLayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.dataLayoutControl1.Name = "dataLayoutControl1";
            this.dataLayoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(763, 262, 650, 372);
            this.dataLayoutControl1.Root = this.Root;
            this.dataLayoutControl1.Size = new System.Drawing.Size(1229, 466);
            this.dataLayoutControl1.TabIndex = 54;
            this.dataLayoutControl1.Text = "dataLayoutControl1";
            // 
            // IVAtablePanel
            // 
            this.IVAtablePanel.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 39.63F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 35.87F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 35.94F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 48.56F)});
            this.IVAtablePanel.Controls.Add(this.checkEditIva16);
            this.IVAtablePanel.Controls.Add(this.checkEditIva8);
            this.IVAtablePanel.Controls.Add(this.checkEditIva0);
            this.IVAtablePanel.Controls.Add(this.checkEditTasaExento);
            this.IVAtablePanel.Location = new System.Drawing.Point(32, 72);
            this.IVAtablePanel.Name = "IVAtablePanel";
            this.IVAtablePanel.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.IVAtablePanel.Size = new System.Drawing.Size(718, 41);
            this.IVAtablePanel.TabIndex = 59;
            // 
            // checkEditIva16
            // 
            this.IVAtablePanel.SetColumn(this.checkEditIva16, 0);
            this.checkEditIva16.Location = new System.Drawing.Point(3, 8);
            this.checkEditIva16.MenuManager = this.RibbonControl;
            this.checkEditIva16.Name = "checkEditIva16";
            this.checkEditIva16.Properties.OffText = "IVA tasa 16%";
            this.checkEditIva16.Properties.OnText = "IVA tasa 16%";
            this.IVAtablePanel.SetRow(this.checkEditIva16, 0);
            this.checkEditIva16.Size = new System.Drawing.Size(172, 24);
            this.checkEditIva16.TabIndex = 5;
            this.checkEditIva16.Toggled += new System.EventHandler(this.checkEditIva16_Toggled);
            // 
            // checkEditIva8
            // 
            this.IVAtablePanel.SetColumn(this.checkEditIva8, 1);
            this.checkEditIva8.Location = new System.Drawing.Point(181, 8);
            this.checkEditIva8.MenuManager = this.RibbonControl;
            this.checkEditIva8.Name = "checkEditIva8";
            this.checkEditIva8.Properties.OffText = "IVA tasa 8%";
            this.checkEditIva8.Properties.OnText = "IVA tasa 8%";
            this.IVAtablePanel.SetRow(this.checkEditIva8, 0);
            this.checkEditIva8.Size = new System.Drawing.Size(155, 24);
            this.checkEditIva8.TabIndex = 6;
            this.checkEditIva8.Toggled += new System.EventHandler(this.checkEditIva8_Toggled);
            // 
            // checkEditIva0
            // 
            this.IVAtablePanel.SetColumn(this.checkEditIva0, 2);
            this.checkEditIva0.Location = new System.Drawing.Point(342, 8);
            this.checkEditIva0.MenuManager = this.RibbonControl;
            this.checkEditIva0.Name = "checkEditIva0";
            this.checkEditIva0.Properties.OffText = "IVA tasa 0%";
            this.checkEditIva0.Properties.OnText = "IVA tasa 0%";
            this.IVAtablePanel.SetRow(this.checkEditIva0, 0);
            this.checkEditIva0.Size = new System.Drawing.Size(155, 24);
            this.checkEditIva0.TabIndex = 4;
            this.checkEditIva0.Toggled += new System.EventHandler(this.checkEditIva0_Toggled);
            // 
            // checkEditTasaExento
            // 
            this.IVAtablePanel.SetColumn(this.checkEditTasaExento, 3);
            this.checkEditTasaExento.Location = new System.Drawing.Point(503, 8);
            this.checkEditTasaExento.MenuManager = this.RibbonControl;
            this.checkEditTasaExento.Name = "checkEditTasaExento";
            this.checkEditTasaExento.Properties.OffText = "Tasa exento";
            this.checkEditTasaExento.Properties.OnText = "Tasa exento";
            this.IVAtablePanel.SetRow(this.checkEditTasaExento, 0);
            this.checkEditTasaExento.Size = new System.Drawing.Size(212, 24);
            this.checkEditTasaExento.TabIndex = 7;
            this.checkEditTasaExento.Toggled += new System.EventHandler(this.checkEditTasaExento_Toggled);
            // 
            // tablePanel1
            // 
            this.tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 29.72F)});
            this.tablePanel1.Controls.Add(this.Vigente_checkEdit);
            this.tablePanel1.Controls.Add(this.Cancelado_checkEdit);
            this.tablePanel1.Location = new System.Drawing.Point(32, 12);
            this.tablePanel1.Name = "tablePanel1";
            this.tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 30F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel1.Size = new System.Drawing.Size(151, 56);
            this.tablePanel1.TabIndex = 58;
            // 
            // Vigente_checkEdit
            // 
            this.tablePanel1.SetColumn(this.Vigente_checkEdit, 0);
            this.Vigente_checkEdit.Location = new System.Drawing.Point(3, 3);
            this.Vigente_checkEdit.MenuManager = this.RibbonControl;
            this.Vigente_checkEdit.Name = "Vigente_checkEdit";
            this.Vigente_checkEdit.Properties.OffText = "Vigentes";
            this.Vigente_checkEdit.Properties.OnText = "Vigentes";
            this.tablePanel1.SetRow(this.Vigente_checkEdit, 0);
            this.Vigente_checkEdit.Size = new System.Drawing.Size(145, 24);
            this.Vigente_checkEdit.TabIndex = 56;
            // 
            // Cancelado_checkEdit
            // 
            this.tablePanel1.SetColumn(this.Cancelado_checkEdit, 0);
            this.Cancelado_checkEdit.Location = new System.Drawing.Point(3, 33);
            this.Cancelado_checkEdit.MenuManager = this.RibbonControl;
            this.Cancelado_checkEdit.Name = "Cancelado_checkEdit";
            this.Cancelado_checkEdit.Properties.OffText = "Cancelados";
            this.Cancelado_checkEdit.Properties.OnText = "Cancelados";
            this.tablePanel1.SetRow(this.Cancelado_checkEdit, 1);
            this.Cancelado_checkEdit.Size = new System.Drawing.Size(145, 24);
            this.Cancelado_checkEdit.TabIndex = 57;
            // 
            // Summary_gridControl
            // 
            this.Summary_gridControl.Location = new System.Drawing.Point(185, 12);
            this.Summary_gridControl.MainView = this.Summary_gridView;
            this.Summary_gridControl.MenuManager = this.RibbonControl;
            this.Summary_gridControl.Name = "Summary_gridControl";
            this.Summary_gridControl.Size = new System.Drawing.Size(565, 56);
            this.Summary_gridControl.TabIndex = 55;
            this.Summary_gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.Summary_gridView});
            // 
            // Summary_gridView
            // 
            this.Summary_gridView.ActiveFilterEnabled = false;
            this.Summary_gridView.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.Transparent;
            this.Summary_gridView.Appearance.HeaderPanel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Summary_gridView.Appearance.HeaderPanel.Options.UseBorderColor = true;
            this.Summary_gridView.Appearance.HeaderPanel.Options.UseFont = true;
            this.Summary_gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.Summary_gridView.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Summary_gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Summary_gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.CantidadgridColumn,
            this.gridColumnSubtotal,
            this.gridColumnIVA0,
            this.gridColumnIVA8,
            this.gridColumnIVA16,
            this.gridColumntotal});
            this.Summary_gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.Summary_gridView.GridControl = this.Summary_gridControl;
            this.Summary_gridView.Name = "Summary_gridView";
            this.Summary_gridView.OptionsBehavior.Editable = false;
            this.Summary_gridView.OptionsCustomization.AllowColumnMoving = false;
            this.Summary_gridView.OptionsCustomization.AllowFilter = false;
            this.Summary_gridView.OptionsCustomization.AllowGroup = false;
            this.Summary_gridView.OptionsCustomization.AllowMergedGrouping = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.Summary_gridView.OptionsCustomization.AllowSort = false;
            this.Summary_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.Summary_gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.Summary_gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.Summary_gridView.OptionsSelection.UseIndicatorForSelection = false;
            this.Summary_gridView.OptionsView.ShowGroupPanel = false;
            this.Summary_gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.OptionsView.ShowIndicator = false;
            this.Summary_gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.PaintStyleName = "Web";
            // 
            // CantidadgridColumn
            // 
            this.CantidadgridColumn.Caption = "Contador";
            this.CantidadgridColumn.FieldName = "Contador";
            this.CantidadgridColumn.Name = "CantidadgridColumn";
            this.CantidadgridColumn.Visible = true;
            this.CantidadgridColumn.VisibleIndex = 0;
            this.CantidadgridColumn.Width = 77;
            // 
            // gridColumnSubtotal
            // 
            this.gridColumnSubtotal.Caption = " Subtotal";
            this.gridColumnSubtotal.DisplayFormat.FormatString = "c2";
            this.gridColumnSubtotal.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnSubtotal.FieldName = "Subtotal_mx";
            this.gridColumnSubtotal.MinWidth = 10;
            this.gridColumnSubtotal.Name = "gridColumnSubtotal";
            this.gridColumnSubtotal.Visible = true;
            this.gridColumnSubtotal.VisibleIndex = 1;
            // 
            // gridColumnIVA0
            // 
            this.gridColumnIVA0.Caption = "IVA 0%";
            this.gridColumnIVA0.DisplayFormat.FormatString = "c2";
            this.gridColumnIVA0.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnIVA0.FieldName = "IVA0";
            this.gridColumnIVA0.MinWidth = 10;
            this.gridColumnIVA0.Name = "gridColumnIVA0";
            this.gridColumnIVA0.Visible = true;
            this.gridColumnIVA0.VisibleIndex = 2;
            // 
            // gridColumnIVA8
            // 
            this.gridColumnIVA8.Caption = "IVA 8%";
            this.gridColumnIVA8.DisplayFormat.FormatString = "c2";
            this.gridColumnIVA8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnIVA8.FieldName = "IVA8";
            this.gridColumnIVA8.MinWidth = 10;
            this.gridColumnIVA8.Name = "gridColumnIVA8";
            this.gridColumnIVA8.Visible = true;
            this.gridColumnIVA8.VisibleIndex = 3;
            // 
            // gridColumnIVA16
            // 
            this.gridColumnIVA16.Caption = "IVA 16%";
            this.gridColumnIVA16.DisplayFormat.FormatString = "c2";
            this.gridColumnIVA16.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnIVA16.FieldName = "IVA16";
            this.gridColumnIVA16.MinWidth = 10;
            this.gridColumnIVA16.Name = "gridColumnIVA16";
            this.gridColumnIVA16.Visible = true;
            this.gridColumnIVA16.VisibleIndex = 4;
            // 
            // gridColumntotal
            // 
            this.gridColumntotal.Caption = "Total";
            this.gridColumntotal.DisplayFormat.FormatString = "c2";
            this.gridColumntotal.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumntotal.FieldName = "Total_mx";
            this.gridColumntotal.MinWidth = 10;
            this.gridColumntotal.Name = "gridColumntotal";
            this.gridColumntotal.Visible = true;
            this.gridColumntotal.VisibleIndex = 5;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem8,
            this.layoutControlItem1,
            this.layoutControlItem9,
            this.layoutControlItem2,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.emptySpaceItem3});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(1229, 466);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = ImportGrid2Control1;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 105);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(1209, 341);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.Summary_gridControl;
            this.layoutControlItem1.Location = new System.Drawing.Point(175, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 2, 2, 2);
            this.layoutControlItem1.Size = new System.Drawing.Size(567, 60);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.tablePanel1;
            this.layoutControlItem9.Location = new System.Drawing.Point(20, 0);
            this.layoutControlItem9.MaxSize = new System.Drawing.Size(155, 60);
            this.layoutControlItem9.MinSize = new System.Drawing.Size(155, 60);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(155, 60);
            this.layoutControlItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.IVAtablePanel;
            this.layoutControlItem2.Location = new System.Drawing.Point(20, 60);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(5, 5);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(722, 45);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(20, 105);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(20, 105);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(20, 105);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(742, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(467, 60);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(742, 60);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(467, 45);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // xANC790010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1229, 627);
            this.DescripcionFormulario = "Formulario que permite ver los comprobantes descargados de AuditaNet";
            this.FechaCreacionFormulario = new System.DateTime(2018, 7, 3, 0, 0, 0, 0);
            this.FechaModificacionFormulario = new System.DateTime(2019, 5, 24, 0, 0, 0, 0);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC790010.IconOptions.Icon")));
            this.KeyPreview = true;
            this.Name = "xANC790010";
            this.ProgramadorAutor = "Ing. Juan Pérez";
            this.ProgramadorUltimaModificación = "Ing. Luis Gómez";
            this.Text = "Comprobantes Importados";
            this.Activated += new System.EventHandler(this.xANC790010_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xANC790010_FormClosing);
            this.Load += new System.EventHandler(this.xANC790010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            this.ClientPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Largeimage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ImportGrid2Control1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ImportGrid1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(PolizaGeneradaRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(AgrupacionRepositoryItemLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(RPTRepositoryItemLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(IsCancelledRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(RepositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(IsValidRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).EndInit();
            this.dataLayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.IVAtablePanel)).EndInit();
            this.IVAtablePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIva16.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIva8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIva0.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTasaExento.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).EndInit();
            this.tablePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Vigente_checkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Cancelado_checkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
