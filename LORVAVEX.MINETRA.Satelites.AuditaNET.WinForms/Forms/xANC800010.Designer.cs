namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    partial class xANC800010
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC800010));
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
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), true, true);
            this.OrigenlabelControl = new DevExpress.XtraEditors.LabelControl();
            this.ImportNominasGridControl = new DevExpress.XtraGrid.GridControl();
            this.ImportNominasGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.IdGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaEmisiongridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaTimbradoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RFCEmisorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RazonSocialEmisorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RFCReceptorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RazonSocialReceptorGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SerieGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FolioGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.UUIDGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SubTotalGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DescuentoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.IvaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TotalGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MonedaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TipoCambioGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.VersionGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FormaDePagoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MetodoDePagoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.EstatusGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PeriodicidadGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PolizaGeneradaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PolizaGeneradaRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.PorcentajeISHGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ImporteISHGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.AddendagridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.MontoPagoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.UUID_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TipoOperacion_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.NumeroDeCuenta_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SubTotal_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Total_ECCOMBUSTIBLEgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.AgrupacionRepositoryItemLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.RPTRepositoryItemLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.IsCancelledRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.RepositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.IsValidRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.VerXMLbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.VerPrintFortmatBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DownloadXml_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DownloadPdf_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExportarExcel_barButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.dataLayoutControl1 = new DevExpress.XtraDataLayout.DataLayoutControl();
            this.Summary_gridControl = new DevExpress.XtraGrid.GridControl();
            this.Summary_gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Estatus_gridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Contador_gridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Subtotal_gridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Descuento_gridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Total_gridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Cancelado_checkEdit = new DevExpress.XtraEditors.ToggleSwitch();
            this.Vigente_checkEdit = new DevExpress.XtraEditors.ToggleSwitch();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.simpleLabelItem1 = new DevExpress.XtraLayout.SimpleLabelItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Largeimage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImportNominasGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImportNominasGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PolizaGeneradaRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgrupacionRepositoryItemLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RPTRepositoryItemLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsCancelledRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsValidRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).BeginInit();
            this.dataLayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Cancelado_checkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Vigente_checkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem1)).BeginInit();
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
            this.DownloadXml_barButtonItem,
            this.DownloadPdf_barButtonItem,
            this.ExportarExcel_barButtonItem});
            this.RibbonControl.LargeImages = this.Largeimage;
            this.RibbonControl.MaxItemId = 68;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage2});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(1363, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.dataLayoutControl1);
            this.ClientPanel.Controls.Add(this.OrigenlabelControl);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(1363, 589);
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
            this.OrigenlabelControl.Location = new System.Drawing.Point(463, 9);
            this.OrigenlabelControl.Name = "OrigenlabelControl";
            this.OrigenlabelControl.Size = new System.Drawing.Size(0, 13);
            this.OrigenlabelControl.TabIndex = 19;
            // 
            // ImportNominasGridControl
            // 
            this.ImportNominasGridControl.Location = new System.Drawing.Point(12, 89);
            this.ImportNominasGridControl.MainView = this.ImportNominasGridView;
            this.ImportNominasGridControl.MenuManager = this.RibbonControl;
            this.ImportNominasGridControl.Name = "ImportNominasGridControl";
            this.ImportNominasGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.AgrupacionRepositoryItemLookUpEdit,
            this.RPTRepositoryItemLookUpEdit,
            this.IsCancelledRepositoryItemCheckEdit,
            this.RepositoryItemMemoEdit1,
            this.IsValidRepositoryItemCheckEdit,
            this.PolizaGeneradaRepositoryItemCheckEdit,
            this.repositoryItemCheckEdit1});
            this.ImportNominasGridControl.Size = new System.Drawing.Size(1339, 488);
            this.ImportNominasGridControl.TabIndex = 20;
            this.ImportNominasGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ImportNominasGridView});
            // 
            // ImportNominasGridView
            // 
            this.ImportNominasGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.IdGridColumn,
            this.FechaEmisiongridColumn,
            this.FechaTimbradoGridColumn,
            this.RFCEmisorGridColumn,
            this.RazonSocialEmisorGridColumn,
            this.RFCReceptorGridColumn,
            this.RazonSocialReceptorGridColumn,
            this.SerieGridColumn,
            this.FolioGridColumn,
            this.UUIDGridColumn,
            this.SubTotalGridColumn,
            this.DescuentoGridColumn,
            this.IvaGridColumn,
            this.TotalGridColumn,
            this.MonedaGridColumn,
            this.TipoCambioGridColumn,
            this.VersionGridColumn,
            this.FormaDePagoGridColumn,
            this.MetodoDePagoGridColumn,
            this.EstatusGridColumn,
            this.PeriodicidadGridColumn,
            this.PolizaGeneradaGridColumn,
            this.PorcentajeISHGridColumn,
            this.ImporteISHGridColumn,
            this.AddendagridColumn,
            this.MontoPagoGridColumn,
            this.UUID_ECCOMBUSTIBLEgridColumn,
            this.TipoOperacion_ECCOMBUSTIBLEgridColumn,
            this.NumeroDeCuenta_ECCOMBUSTIBLEgridColumn,
            this.SubTotal_ECCOMBUSTIBLEgridColumn,
            this.Total_ECCOMBUSTIBLEgridColumn});
            this.ImportNominasGridView.CustomizationFormBounds = new System.Drawing.Rectangle(816, 516, 208, 168);
            this.ImportNominasGridView.GridControl = this.ImportNominasGridControl;
            this.ImportNominasGridView.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Total", this.TotalGridColumn, "{0:C}"),
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Count, "Id", this.IdGridColumn, "{0} Registros"),
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Subtotal", this.SubTotalGridColumn, "{0:C}"),
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Iva", this.IvaGridColumn, "{0:C}")});
            this.ImportNominasGridView.Name = "ImportNominasGridView";
            this.ImportNominasGridView.OptionsBehavior.Editable = false;
            this.ImportNominasGridView.OptionsBehavior.ReadOnly = true;
            this.ImportNominasGridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DevExpress.Utils.DefaultBoolean.False;
            this.ImportNominasGridView.OptionsView.ColumnAutoWidth = false;
            this.ImportNominasGridView.OptionsView.ShowFooter = true;
            this.ImportNominasGridView.OptionsView.ShowViewCaption = true;
            this.ImportNominasGridView.CustomSummaryCalculate += new DevExpress.Data.CustomSummaryEventHandler(this.ImportNominasGridView_CustomSummaryCalculate);
            // 
            // IdGridColumn
            // 
            this.IdGridColumn.Caption = "Id";
            this.IdGridColumn.FieldName = "ID";
            this.IdGridColumn.Name = "IdGridColumn";
            this.IdGridColumn.OptionsColumn.ReadOnly = true;
            this.IdGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Count, "ID", "{0} Registros")});
            this.IdGridColumn.Width = 66;
            // 
            // FechaEmisiongridColumn
            // 
            this.FechaEmisiongridColumn.Caption = "Fecha facturación";
            this.FechaEmisiongridColumn.DisplayFormat.FormatString = "G";
            this.FechaEmisiongridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.FechaEmisiongridColumn.FieldName = "FechaFacturacion";
            this.FechaEmisiongridColumn.Name = "FechaEmisiongridColumn";
            this.FechaEmisiongridColumn.OptionsColumn.ReadOnly = true;
            this.FechaEmisiongridColumn.Visible = true;
            this.FechaEmisiongridColumn.VisibleIndex = 0;
            this.FechaEmisiongridColumn.Width = 62;
            // 
            // FechaTimbradoGridColumn
            // 
            this.FechaTimbradoGridColumn.Caption = "Fecha timbrado";
            this.FechaTimbradoGridColumn.DisplayFormat.FormatString = "G";
            this.FechaTimbradoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.FechaTimbradoGridColumn.FieldName = "FechaTimbrado";
            this.FechaTimbradoGridColumn.Name = "FechaTimbradoGridColumn";
            this.FechaTimbradoGridColumn.OptionsColumn.ReadOnly = true;
            this.FechaTimbradoGridColumn.Visible = true;
            this.FechaTimbradoGridColumn.VisibleIndex = 1;
            this.FechaTimbradoGridColumn.Width = 106;
            // 
            // RFCEmisorGridColumn
            // 
            this.RFCEmisorGridColumn.Caption = "RFC Emisor";
            this.RFCEmisorGridColumn.FieldName = "RFCEmisor";
            this.RFCEmisorGridColumn.Name = "RFCEmisorGridColumn";
            // 
            // RazonSocialEmisorGridColumn
            // 
            this.RazonSocialEmisorGridColumn.Caption = "Razon Social Emisor";
            this.RazonSocialEmisorGridColumn.FieldName = "RazonSocialEmisor";
            this.RazonSocialEmisorGridColumn.Name = "RazonSocialEmisorGridColumn";
            // 
            // RFCReceptorGridColumn
            // 
            this.RFCReceptorGridColumn.Caption = "RFC receptor";
            this.RFCReceptorGridColumn.FieldName = "RFCReceptor";
            this.RFCReceptorGridColumn.Name = "RFCReceptorGridColumn";
            this.RFCReceptorGridColumn.OptionsColumn.ReadOnly = true;
            this.RFCReceptorGridColumn.Visible = true;
            this.RFCReceptorGridColumn.VisibleIndex = 2;
            this.RFCReceptorGridColumn.Width = 69;
            // 
            // RazonSocialReceptorGridColumn
            // 
            this.RazonSocialReceptorGridColumn.Caption = "Razon social receptor";
            this.RazonSocialReceptorGridColumn.FieldName = "RazonSocialReceptor";
            this.RazonSocialReceptorGridColumn.Name = "RazonSocialReceptorGridColumn";
            this.RazonSocialReceptorGridColumn.OptionsColumn.AllowEdit = false;
            this.RazonSocialReceptorGridColumn.Visible = true;
            this.RazonSocialReceptorGridColumn.VisibleIndex = 3;
            this.RazonSocialReceptorGridColumn.Width = 82;
            // 
            // SerieGridColumn
            // 
            this.SerieGridColumn.Caption = "Serie";
            this.SerieGridColumn.FieldName = "Serie";
            this.SerieGridColumn.Name = "SerieGridColumn";
            this.SerieGridColumn.OptionsColumn.ReadOnly = true;
            this.SerieGridColumn.Visible = true;
            this.SerieGridColumn.VisibleIndex = 4;
            this.SerieGridColumn.Width = 77;
            // 
            // FolioGridColumn
            // 
            this.FolioGridColumn.Caption = "Folio";
            this.FolioGridColumn.FieldName = "Folio";
            this.FolioGridColumn.Name = "FolioGridColumn";
            this.FolioGridColumn.OptionsColumn.ReadOnly = true;
            this.FolioGridColumn.Visible = true;
            this.FolioGridColumn.VisibleIndex = 5;
            this.FolioGridColumn.Width = 76;
            // 
            // UUIDGridColumn
            // 
            this.UUIDGridColumn.Caption = "UUID";
            this.UUIDGridColumn.FieldName = "uuid";
            this.UUIDGridColumn.Name = "UUIDGridColumn";
            this.UUIDGridColumn.Visible = true;
            this.UUIDGridColumn.VisibleIndex = 6;
            this.UUIDGridColumn.Width = 71;
            // 
            // SubTotalGridColumn
            // 
            this.SubTotalGridColumn.Caption = "Subtotal";
            this.SubTotalGridColumn.DisplayFormat.FormatString = "C";
            this.SubTotalGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.SubTotalGridColumn.FieldName = "Subtotal";
            this.SubTotalGridColumn.Name = "SubTotalGridColumn";
            this.SubTotalGridColumn.Visible = true;
            this.SubTotalGridColumn.VisibleIndex = 7;
            this.SubTotalGridColumn.Width = 101;
            // 
            // DescuentoGridColumn
            // 
            this.DescuentoGridColumn.Caption = "Descuento";
            this.DescuentoGridColumn.DisplayFormat.FormatString = "C";
            this.DescuentoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.DescuentoGridColumn.FieldName = "Descuento";
            this.DescuentoGridColumn.Name = "DescuentoGridColumn";
            this.DescuentoGridColumn.OptionsColumn.ReadOnly = true;
            this.DescuentoGridColumn.Visible = true;
            this.DescuentoGridColumn.VisibleIndex = 8;
            this.DescuentoGridColumn.Width = 29;
            // 
            // IvaGridColumn
            // 
            this.IvaGridColumn.Caption = "IVA";
            this.IvaGridColumn.DisplayFormat.FormatString = "C";
            this.IvaGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.IvaGridColumn.FieldName = "Iva";
            this.IvaGridColumn.Name = "IvaGridColumn";
            // 
            // TotalGridColumn
            // 
            this.TotalGridColumn.Caption = "Total";
            this.TotalGridColumn.DisplayFormat.FormatString = "C";
            this.TotalGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.TotalGridColumn.FieldName = "Total";
            this.TotalGridColumn.Name = "TotalGridColumn";
            this.TotalGridColumn.OptionsColumn.ReadOnly = true;
            this.TotalGridColumn.Visible = true;
            this.TotalGridColumn.VisibleIndex = 9;
            this.TotalGridColumn.Width = 29;
            // 
            // MonedaGridColumn
            // 
            this.MonedaGridColumn.Caption = "Moneda";
            this.MonedaGridColumn.FieldName = "Moneda";
            this.MonedaGridColumn.Name = "MonedaGridColumn";
            this.MonedaGridColumn.OptionsColumn.AllowEdit = false;
            this.MonedaGridColumn.OptionsColumn.ReadOnly = true;
            this.MonedaGridColumn.Visible = true;
            this.MonedaGridColumn.VisibleIndex = 10;
            this.MonedaGridColumn.Width = 29;
            // 
            // TipoCambioGridColumn
            // 
            this.TipoCambioGridColumn.Caption = "Tipo de cambio";
            this.TipoCambioGridColumn.FieldName = "TipoDeCambio";
            this.TipoCambioGridColumn.Name = "TipoCambioGridColumn";
            this.TipoCambioGridColumn.OptionsColumn.AllowEdit = false;
            this.TipoCambioGridColumn.OptionsColumn.ReadOnly = true;
            this.TipoCambioGridColumn.Visible = true;
            this.TipoCambioGridColumn.VisibleIndex = 11;
            // 
            // VersionGridColumn
            // 
            this.VersionGridColumn.Caption = "Versión";
            this.VersionGridColumn.FieldName = "VersionCFDI";
            this.VersionGridColumn.Name = "VersionGridColumn";
            this.VersionGridColumn.OptionsColumn.ReadOnly = true;
            this.VersionGridColumn.Visible = true;
            this.VersionGridColumn.VisibleIndex = 12;
            this.VersionGridColumn.Width = 29;
            // 
            // FormaDePagoGridColumn
            // 
            this.FormaDePagoGridColumn.Caption = "Forma de pago";
            this.FormaDePagoGridColumn.FieldName = "FormaDePago";
            this.FormaDePagoGridColumn.Name = "FormaDePagoGridColumn";
            this.FormaDePagoGridColumn.OptionsColumn.ReadOnly = true;
            this.FormaDePagoGridColumn.Width = 40;
            // 
            // MetodoDePagoGridColumn
            // 
            this.MetodoDePagoGridColumn.Caption = "Método de pago";
            this.MetodoDePagoGridColumn.FieldName = "MetodoDePago";
            this.MetodoDePagoGridColumn.Name = "MetodoDePagoGridColumn";
            this.MetodoDePagoGridColumn.OptionsColumn.ReadOnly = true;
            this.MetodoDePagoGridColumn.Visible = true;
            this.MetodoDePagoGridColumn.VisibleIndex = 13;
            this.MetodoDePagoGridColumn.Width = 40;
            // 
            // EstatusGridColumn
            // 
            this.EstatusGridColumn.Caption = "Estatus";
            this.EstatusGridColumn.FieldName = "Cancelado";
            this.EstatusGridColumn.Name = "EstatusGridColumn";
            this.EstatusGridColumn.Visible = true;
            this.EstatusGridColumn.VisibleIndex = 14;
            // 
            // PeriodicidadGridColumn
            // 
            this.PeriodicidadGridColumn.Caption = "Periodicidad";
            this.PeriodicidadGridColumn.FieldName = "PeriodicidadPago";
            this.PeriodicidadGridColumn.Name = "PeriodicidadGridColumn";
            // 
            // PolizaGeneradaGridColumn
            // 
            this.PolizaGeneradaGridColumn.Caption = "¿Poliza Generada?";
            this.PolizaGeneradaGridColumn.ColumnEdit = this.PolizaGeneradaRepositoryItemCheckEdit;
            this.PolizaGeneradaGridColumn.FieldName = "PolizaGenerada";
            this.PolizaGeneradaGridColumn.Name = "PolizaGeneradaGridColumn";
            this.PolizaGeneradaGridColumn.OptionsColumn.AllowEdit = false;
            this.PolizaGeneradaGridColumn.OptionsColumn.AllowFocus = false;
            this.PolizaGeneradaGridColumn.OptionsColumn.ReadOnly = true;
            // 
            // PolizaGeneradaRepositoryItemCheckEdit
            // 
            this.PolizaGeneradaRepositoryItemCheckEdit.AutoHeight = false;
            this.PolizaGeneradaRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.PolizaGeneradaRepositoryItemCheckEdit.Name = "PolizaGeneradaRepositoryItemCheckEdit";
            // 
            // PorcentajeISHGridColumn
            // 
            this.PorcentajeISHGridColumn.Caption = "Porcentaje ISH";
            this.PorcentajeISHGridColumn.FieldName = "ISHPorcentaje";
            this.PorcentajeISHGridColumn.Name = "PorcentajeISHGridColumn";
            this.PorcentajeISHGridColumn.OptionsColumn.ReadOnly = true;
            // 
            // ImporteISHGridColumn
            // 
            this.ImporteISHGridColumn.Caption = "Importe ISH";
            this.ImporteISHGridColumn.DisplayFormat.FormatString = "C";
            this.ImporteISHGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.ImporteISHGridColumn.FieldName = "ISHImporte";
            this.ImporteISHGridColumn.Name = "ImporteISHGridColumn";
            this.ImporteISHGridColumn.OptionsColumn.ReadOnly = true;
            this.ImporteISHGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "ISHImporte", "{0:C}")});
            // 
            // AddendagridColumn
            // 
            this.AddendagridColumn.Caption = "Addenda";
            this.AddendagridColumn.ColumnEdit = this.repositoryItemCheckEdit1;
            this.AddendagridColumn.FieldName = "Addenda";
            this.AddendagridColumn.Name = "AddendagridColumn";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // MontoPagoGridColumn
            // 
            this.MontoPagoGridColumn.Caption = "Monto Pago";
            this.MontoPagoGridColumn.DisplayFormat.FormatString = "C";
            this.MontoPagoGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.MontoPagoGridColumn.FieldName = "MontoPago";
            this.MontoPagoGridColumn.Name = "MontoPagoGridColumn";
            // 
            // UUID_ECCOMBUSTIBLEgridColumn
            // 
            this.UUID_ECCOMBUSTIBLEgridColumn.Caption = "UUID_ECCOMBUSTIBLE";
            this.UUID_ECCOMBUSTIBLEgridColumn.FieldName = "UUID_ECCombustible";
            this.UUID_ECCOMBUSTIBLEgridColumn.Name = "UUID_ECCOMBUSTIBLEgridColumn";
            // 
            // TipoOperacion_ECCOMBUSTIBLEgridColumn
            // 
            this.TipoOperacion_ECCOMBUSTIBLEgridColumn.Caption = "TipoOperacion_ECCOMBUSTIBLE";
            this.TipoOperacion_ECCOMBUSTIBLEgridColumn.FieldName = "TipoOperacion_ECCombustible";
            this.TipoOperacion_ECCOMBUSTIBLEgridColumn.Name = "TipoOperacion_ECCOMBUSTIBLEgridColumn";
            // 
            // NumeroDeCuenta_ECCOMBUSTIBLEgridColumn
            // 
            this.NumeroDeCuenta_ECCOMBUSTIBLEgridColumn.Caption = "NumeroDeCuenta_ECCOMBUSTIBLE";
            this.NumeroDeCuenta_ECCOMBUSTIBLEgridColumn.FieldName = "NumeroDeCuenta_ECCombustible";
            this.NumeroDeCuenta_ECCOMBUSTIBLEgridColumn.Name = "NumeroDeCuenta_ECCOMBUSTIBLEgridColumn";
            // 
            // SubTotal_ECCOMBUSTIBLEgridColumn
            // 
            this.SubTotal_ECCOMBUSTIBLEgridColumn.Caption = "SubTotal_ECCOMBUSTIBLE";
            this.SubTotal_ECCOMBUSTIBLEgridColumn.FieldName = "SubTotal_ECCombustible";
            this.SubTotal_ECCOMBUSTIBLEgridColumn.Name = "SubTotal_ECCOMBUSTIBLEgridColumn";
            // 
            // Total_ECCOMBUSTIBLEgridColumn
            // 
            this.Total_ECCOMBUSTIBLEgridColumn.Caption = "Total_ECCOMBUSTIBLE";
            this.Total_ECCOMBUSTIBLEgridColumn.FieldName = "Total_ECCombustible";
            this.Total_ECCOMBUSTIBLEgridColumn.Name = "Total_ECCOMBUSTIBLEgridColumn";
            // 
            // AgrupacionRepositoryItemLookUpEdit
            // 
            this.AgrupacionRepositoryItemLookUpEdit.AutoHeight = false;
            this.AgrupacionRepositoryItemLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AgrupacionRepositoryItemLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nombre", "Nombre")});
            this.AgrupacionRepositoryItemLookUpEdit.Name = "AgrupacionRepositoryItemLookUpEdit";
            this.AgrupacionRepositoryItemLookUpEdit.NullText = " ";
            this.AgrupacionRepositoryItemLookUpEdit.ReadOnly = true;
            // 
            // RPTRepositoryItemLookUpEdit
            // 
            this.RPTRepositoryItemLookUpEdit.Name = "RPTRepositoryItemLookUpEdit";
            // 
            // IsCancelledRepositoryItemCheckEdit
            // 
            this.IsCancelledRepositoryItemCheckEdit.AutoHeight = false;
            this.IsCancelledRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.IsCancelledRepositoryItemCheckEdit.ImageOptions.ImageChecked = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.Symbol_Delete_12x12;
            this.IsCancelledRepositoryItemCheckEdit.Name = "IsCancelledRepositoryItemCheckEdit";
            // 
            // RepositoryItemMemoEdit1
            // 
            this.RepositoryItemMemoEdit1.Name = "RepositoryItemMemoEdit1";
            // 
            // IsValidRepositoryItemCheckEdit
            // 
            this.IsValidRepositoryItemCheckEdit.AutoHeight = false;
            this.IsValidRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.IsValidRepositoryItemCheckEdit.ImageOptions.ImageChecked = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.Symbol_Check;
            this.IsValidRepositoryItemCheckEdit.ImageOptions.ImageUnchecked = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.warning1;
            this.IsValidRepositoryItemCheckEdit.Name = "IsValidRepositoryItemCheckEdit";
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "Operaciones";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.VerXMLbarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.VerPrintFortmatBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.DownloadXml_barButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.DownloadPdf_barButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.ExportarExcel_barButtonItem);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Descargas y vistas";
            // 
            // VerXMLbarButtonItem
            // 
            this.VerXMLbarButtonItem.Caption = "Ver XML";
            this.VerXMLbarButtonItem.Id = 63;
            this.VerXMLbarButtonItem.ImageOptions.Image = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources._5;
            this.VerXMLbarButtonItem.Name = "VerXMLbarButtonItem";
            this.VerXMLbarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.VerXMLbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.VerXMLbarButtonItem_ItemClick);
            // 
            // VerPrintFortmatBarButtonItem
            // 
            this.VerPrintFortmatBarButtonItem.Caption = "Ver PDF";
            this.VerPrintFortmatBarButtonItem.Id = 64;
            this.VerPrintFortmatBarButtonItem.ImageOptions.Image = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.pdf_32x32;
            this.VerPrintFortmatBarButtonItem.Name = "VerPrintFortmatBarButtonItem";
            this.VerPrintFortmatBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.VerPrintFortmatBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.VerPrintFortmatBarButtonItem_ItemClick);
            // 
            // DownloadXml_barButtonItem
            // 
            this.DownloadXml_barButtonItem.Caption = "Descargar XML";
            this.DownloadXml_barButtonItem.Id = 65;
            this.DownloadXml_barButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("DownloadXml_barButtonItem.ImageOptions.Image")));
            this.DownloadXml_barButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("DownloadXml_barButtonItem.ImageOptions.LargeImage")));
            this.DownloadXml_barButtonItem.Name = "DownloadXml_barButtonItem";
            this.DownloadXml_barButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DownloadXml_barButtonItem_ItemClick);
            // 
            // DownloadPdf_barButtonItem
            // 
            this.DownloadPdf_barButtonItem.Caption = "Descargar PDF";
            this.DownloadPdf_barButtonItem.Id = 66;
            this.DownloadPdf_barButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("DownloadPdf_barButtonItem.ImageOptions.Image")));
            this.DownloadPdf_barButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("DownloadPdf_barButtonItem.ImageOptions.LargeImage")));
            this.DownloadPdf_barButtonItem.Name = "DownloadPdf_barButtonItem";
            this.DownloadPdf_barButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DownloadPdf_barButtonItem_ItemClick);
            // 
            // ExportarExcel_barButtonItem
            // 
            this.ExportarExcel_barButtonItem.Caption = "Exportar Excel";
            this.ExportarExcel_barButtonItem.Id = 67;
            this.ExportarExcel_barButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("ExportarExcel_barButtonItem.ImageOptions.Image")));
            this.ExportarExcel_barButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("ExportarExcel_barButtonItem.ImageOptions.LargeImage")));
            this.ExportarExcel_barButtonItem.Name = "ExportarExcel_barButtonItem";
            this.ExportarExcel_barButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportarExcel_barButtonItem_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Ver Formato";
            this.barButtonItem2.Id = 11;
            this.barButtonItem2.ImageOptions.LargeImageIndex = 9;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // dataLayoutControl1
            // 
            this.dataLayoutControl1.Controls.Add(this.Summary_gridControl);
            this.dataLayoutControl1.Controls.Add(this.ImportNominasGridControl);
            this.dataLayoutControl1.Controls.Add(this.Cancelado_checkEdit);
            this.dataLayoutControl1.Controls.Add(this.Vigente_checkEdit);
            this.dataLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataLayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.dataLayoutControl1.Name = "dataLayoutControl1";
            this.dataLayoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(330, 310, 650, 400);
            this.dataLayoutControl1.Root = this.Root;
            this.dataLayoutControl1.Size = new System.Drawing.Size(1363, 589);
            this.dataLayoutControl1.TabIndex = 21;
            this.dataLayoutControl1.Text = "dataLayoutControl1";
            // 
            // Summary_gridControl
            // 
            this.Summary_gridControl.EmbeddedNavigator.Appearance.Options.UseTextOptions = true;
            this.Summary_gridControl.EmbeddedNavigator.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Summary_gridControl.Location = new System.Drawing.Point(158, 10);
            this.Summary_gridControl.MainView = this.Summary_gridView;
            this.Summary_gridControl.MenuManager = this.RibbonControl;
            this.Summary_gridControl.Name = "Summary_gridControl";
            this.Summary_gridControl.Size = new System.Drawing.Size(716, 58);
            this.Summary_gridControl.TabIndex = 26;
            this.Summary_gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.Summary_gridView});
            // 
            // Summary_gridView
            // 
            this.Summary_gridView.ActiveFilterEnabled = false;
            this.Summary_gridView.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.Transparent;
            this.Summary_gridView.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Summary_gridView.Appearance.HeaderPanel.Options.UseBorderColor = true;
            this.Summary_gridView.Appearance.HeaderPanel.Options.UseFont = true;
            this.Summary_gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.Summary_gridView.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Summary_gridView.AppearancePrint.HeaderPanel.Options.UseTextOptions = true;
            this.Summary_gridView.AppearancePrint.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Summary_gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Summary_gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Estatus_gridColumn,
            this.Contador_gridColumn,
            this.Subtotal_gridColumn,
            this.Descuento_gridColumn,
            this.Total_gridColumn});
            this.Summary_gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.Summary_gridView.GridControl = this.Summary_gridControl;
            this.Summary_gridView.Name = "Summary_gridView";
            this.Summary_gridView.OptionsBehavior.AllowSortAnimation = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.OptionsBehavior.Editable = false;
            this.Summary_gridView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.Summary_gridView.OptionsBehavior.ReadOnly = true;
            this.Summary_gridView.OptionsCustomization.AllowFilter = false;
            this.Summary_gridView.OptionsCustomization.AllowSort = false;
            this.Summary_gridView.OptionsFilter.AllowFilterEditor = false;
            this.Summary_gridView.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.Summary_gridView.OptionsMenu.EnableColumnMenu = false;
            this.Summary_gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.Summary_gridView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.Summary_gridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.Summary_gridView.OptionsScrollAnnotations.ShowFocusedRow = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.Summary_gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.Summary_gridView.OptionsSelection.UseIndicatorForSelection = false;
            this.Summary_gridView.OptionsView.ShowGroupPanel = false;
            this.Summary_gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.OptionsView.ShowIndicator = false;
            this.Summary_gridView.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.Summary_gridView.PaintStyleName = "Web";
            // 
            // Estatus_gridColumn
            // 
            this.Estatus_gridColumn.AppearanceHeader.Options.UseTextOptions = true;
            this.Estatus_gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Estatus_gridColumn.DisplayFormat.FormatString = "\"c2\"";
            this.Estatus_gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.Estatus_gridColumn.FieldName = "Estatus";
            this.Estatus_gridColumn.MaxWidth = 60;
            this.Estatus_gridColumn.Name = "Estatus_gridColumn";
            this.Estatus_gridColumn.OptionsEditForm.UseEditorColRowSpan = false;
            this.Estatus_gridColumn.Width = 60;
            // 
            // Contador_gridColumn
            // 
            this.Contador_gridColumn.AppearanceCell.Options.UseTextOptions = true;
            this.Contador_gridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Contador_gridColumn.AppearanceHeader.Options.UseTextOptions = true;
            this.Contador_gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Contador_gridColumn.FieldName = "Contador";
            this.Contador_gridColumn.MaxWidth = 70;
            this.Contador_gridColumn.Name = "Contador_gridColumn";
            this.Contador_gridColumn.OptionsEditForm.UseEditorColRowSpan = false;
            this.Contador_gridColumn.Visible = true;
            this.Contador_gridColumn.VisibleIndex = 0;
            this.Contador_gridColumn.Width = 70;
            // 
            // Subtotal_gridColumn
            // 
            this.Subtotal_gridColumn.Caption = "Subtotal";
            this.Subtotal_gridColumn.DisplayFormat.FormatString = "c2";
            this.Subtotal_gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.Subtotal_gridColumn.FieldName = "Subtotal";
            this.Subtotal_gridColumn.MaxWidth = 120;
            this.Subtotal_gridColumn.Name = "Subtotal_gridColumn";
            this.Subtotal_gridColumn.OptionsFilter.AllowAutoFilter = false;
            this.Subtotal_gridColumn.OptionsFilter.FilterBySortField = DevExpress.Utils.DefaultBoolean.False;
            this.Subtotal_gridColumn.Visible = true;
            this.Subtotal_gridColumn.VisibleIndex = 1;
            this.Subtotal_gridColumn.Width = 120;
            // 
            // Descuento_gridColumn
            // 
            this.Descuento_gridColumn.Caption = "Descuento";
            this.Descuento_gridColumn.DisplayFormat.FormatString = "c2";
            this.Descuento_gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.Descuento_gridColumn.FieldName = "Descuento";
            this.Descuento_gridColumn.MaxWidth = 120;
            this.Descuento_gridColumn.Name = "Descuento_gridColumn";
            this.Descuento_gridColumn.Visible = true;
            this.Descuento_gridColumn.VisibleIndex = 2;
            this.Descuento_gridColumn.Width = 120;
            // 
            // Total_gridColumn
            // 
            this.Total_gridColumn.Caption = "Total";
            this.Total_gridColumn.DisplayFormat.FormatString = "c2";
            this.Total_gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.Total_gridColumn.FieldName = "Total";
            this.Total_gridColumn.MaxWidth = 120;
            this.Total_gridColumn.Name = "Total_gridColumn";
            this.Total_gridColumn.Visible = true;
            this.Total_gridColumn.VisibleIndex = 3;
            this.Total_gridColumn.Width = 120;
            // 
            // Cancelado_checkEdit
            // 
            this.Cancelado_checkEdit.EditValue = null;
            this.Cancelado_checkEdit.Location = new System.Drawing.Point(31, 52);
            this.Cancelado_checkEdit.MenuManager = this.RibbonControl;
            this.Cancelado_checkEdit.Name = "Cancelado_checkEdit";
            this.Cancelado_checkEdit.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Cancelado_checkEdit.Properties.Appearance.Options.UseForeColor = true;
            this.Cancelado_checkEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.Cancelado_checkEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Cancelado_checkEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.Cancelado_checkEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Cancelado_checkEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.Cancelado_checkEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Cancelado_checkEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.Cancelado_checkEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Cancelado_checkEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.Cancelado_checkEdit.Properties.OffText = "Cancelado";
            this.Cancelado_checkEdit.Properties.OnText = "Cancelado";
            this.Cancelado_checkEdit.Size = new System.Drawing.Size(127, 24);
            this.Cancelado_checkEdit.StyleController = this.dataLayoutControl1;
            this.Cancelado_checkEdit.TabIndex = 28;
            // 
            // Vigente_checkEdit
            // 
            this.Vigente_checkEdit.Location = new System.Drawing.Point(31, 30);
            this.Vigente_checkEdit.MenuManager = this.RibbonControl;
            this.Vigente_checkEdit.Name = "Vigente_checkEdit";
            this.Vigente_checkEdit.Properties.AllowFocused = false;
            this.Vigente_checkEdit.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Vigente_checkEdit.Properties.Appearance.Options.UseForeColor = true;
            this.Vigente_checkEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.Vigente_checkEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Vigente_checkEdit.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            this.Vigente_checkEdit.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Vigente_checkEdit.Properties.AppearanceFocused.Options.UseTextOptions = true;
            this.Vigente_checkEdit.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Vigente_checkEdit.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            this.Vigente_checkEdit.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.Vigente_checkEdit.Properties.OffText = "Vigente";
            this.Vigente_checkEdit.Properties.OnText = "Vigente";
            this.Vigente_checkEdit.Size = new System.Drawing.Size(127, 24);
            this.Vigente_checkEdit.StyleController = this.dataLayoutControl1;
            this.Vigente_checkEdit.TabIndex = 29;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem6,
            this.layoutControlItem7,
            this.layoutControlItem2,
            this.layoutControlItem1,
            this.emptySpaceItem2,
            this.emptySpaceItem3,
            this.emptySpaceItem4,
            this.simpleLabelItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(1363, 589);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.ImportNominasGridControl;
            this.layoutControlItem6.CustomizationFormText = "MainGrid_layoutControlItem";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 77);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(1343, 492);
            this.layoutControlItem6.Text = "Main Grid";
            this.layoutControlItem6.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem6.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextToControlDistance = 0;
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.Summary_gridControl;
            this.layoutControlItem7.CustomizationFormText = "Summaries";
            this.layoutControlItem7.Location = new System.Drawing.Point(148, 0);
            this.layoutControlItem7.MaxSize = new System.Drawing.Size(720, 58);
            this.layoutControlItem7.MinSize = new System.Drawing.Size(720, 58);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 4, 0, 0);
            this.layoutControlItem7.Size = new System.Drawing.Size(720, 66);
            this.layoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem7.Text = "Contadores";
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.Vigente_checkEdit;
            this.layoutControlItem2.CustomizationFormText = "Vigentes_layoutControlItem";
            this.layoutControlItem2.Location = new System.Drawing.Point(21, 18);
            this.layoutControlItem2.MaxSize = new System.Drawing.Size(127, 24);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(127, 24);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 0);
            this.layoutControlItem2.Size = new System.Drawing.Size(127, 24);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.Cancelado_checkEdit;
            this.layoutControlItem1.CustomizationFormText = "Cancelados_layoutControlItem";
            this.layoutControlItem1.Location = new System.Drawing.Point(21, 42);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(127, 24);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(127, 24);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.Size = new System.Drawing.Size(127, 24);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(868, 0);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(475, 63);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(475, 63);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.emptySpaceItem2.Size = new System.Drawing.Size(475, 66);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(21, 63);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(21, 63);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(21, 66);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 66);
            this.emptySpaceItem4.MaxSize = new System.Drawing.Size(1343, 11);
            this.emptySpaceItem4.MinSize = new System.Drawing.Size(1343, 11);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.emptySpaceItem4.Size = new System.Drawing.Size(1343, 11);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // simpleLabelItem1
            // 
            this.simpleLabelItem1.AllowHotTrack = false;
            this.simpleLabelItem1.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simpleLabelItem1.AppearanceItemCaption.ForeColor = System.Drawing.Color.Black;
            this.simpleLabelItem1.AppearanceItemCaption.Options.UseFont = true;
            this.simpleLabelItem1.AppearanceItemCaption.Options.UseForeColor = true;
            this.simpleLabelItem1.AppearanceItemCaption.Options.UseTextOptions = true;
            this.simpleLabelItem1.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.simpleLabelItem1.Location = new System.Drawing.Point(21, 0);
            this.simpleLabelItem1.Name = "simpleLabelItem1";
            this.simpleLabelItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 3, 4, 0);
            this.simpleLabelItem1.Size = new System.Drawing.Size(127, 18);
            this.simpleLabelItem1.Text = " ";
            this.simpleLabelItem1.TextSize = new System.Drawing.Size(4, 14);
            // 
            // xANC800010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1363, 750);
            this.DescripcionFormulario = "Formulario que permite ver los comprobantes descargados de AuditaNet";
            this.FechaCreacionFormulario = new System.DateTime(2018, 7, 3, 0, 0, 0, 0);
            this.FechaModificacionFormulario = new System.DateTime(2019, 5, 24, 0, 0, 0, 0);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC800010.IconOptions.Icon")));
            this.KeyPreview = true;
            this.Name = "xANC800010";
            this.ProgramadorAutor = "Ing. Autor Ejemplo";
            this.ProgramadorUltimaModificación = "Ing. Editor Ejemplo";
            this.Text = "Nominas Descargadas";
            this.Activated += new System.EventHandler(this.xANC800010_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xANC800010_FormClosing);
            this.Load += new System.EventHandler(this.xANC800010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            this.ClientPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Largeimage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImportNominasGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImportNominasGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PolizaGeneradaRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AgrupacionRepositoryItemLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RPTRepositoryItemLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsCancelledRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsValidRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).EndInit();
            this.dataLayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Summary_gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Cancelado_checkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Vigente_checkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
        internal DevExpress.XtraGrid.GridControl ImportNominasGridControl;
        internal DevExpress.XtraGrid.Views.Grid.GridView ImportNominasGridView;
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
        private DevExpress.XtraDataLayout.DataLayoutControl dataLayoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraBars.BarButtonItem DownloadXml_barButtonItem;
        private DevExpress.XtraBars.BarButtonItem DownloadPdf_barButtonItem;
        private DevExpress.XtraGrid.GridControl Summary_gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView Summary_gridView;
        private DevExpress.XtraGrid.Columns.GridColumn Estatus_gridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Contador_gridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Subtotal_gridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Descuento_gridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Total_gridColumn;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.ToggleSwitch Cancelado_checkEdit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.ToggleSwitch Vigente_checkEdit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraBars.BarButtonItem ExportarExcel_barButtonItem;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem1;
    }
}
