namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// The layout of the controls xANP201111.cs declares: the tool bar, the tab of the
    /// company's clients and suppliers with its filters, and the tab of the RFCs typed by the
    /// user; the result views show only the columns CargarCamposArticulo69AND69B names, with the
    /// related invoices as detail.
    /// </summary>
    partial class xANP201111
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LargeImage = new DevExpress.Utils.ImageCollection(this.components);
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridViewFacturas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnMarcar = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.IDgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SeriegridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FoliogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaFacturaciongridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaTimbradogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RFCEmisorgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RazonSocialEmisorgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.UUIDgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DescuentogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TotalgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MonedagridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.VersiongridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FormaDePagogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MetodoDePagogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridViewBoletinados = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRFC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRazonSocial = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.TipogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMessage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPersona = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnInfoSATpresunto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnInfoDOFpresunto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnInfoDesvirtuaron = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnInfoDefinitivo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaSATpresunto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaDOFpresunto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaSATdesvirtuaron = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaDOFdesvirtuaron = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaSATdefinitivo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaDOFdefinitivo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaInicial = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaPublicacion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.EstatusInvestigaciongridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.panelFiltro = new DevExpress.XtraEditors.PanelControl();
            this.TipoFiltrocomboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnBuscar = new DevExpress.XtraEditors.SimpleButton();
            this.dateEdit2 = new DevExpress.XtraEditors.DateEdit();
            this.dateEdit1 = new DevExpress.XtraEditors.DateEdit();
            this.bar7 = new DevExpress.XtraBars.Bar();
            this.bar5 = new DevExpress.XtraBars.Bar();
            this.bar6 = new DevExpress.XtraBars.Bar();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.textBoxListaEFC = new System.Windows.Forms.TextBox();
            this.btnLimpiar = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.gridControl2 = new DevExpress.XtraGrid.GridControl();
            this.FacturasgridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnID2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSerieSAT1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFolioSAT1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaFacturacionSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaTimbradoSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRFC2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRazonSocialEmisorSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUUIDSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDescuentoSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnTotalSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMonedaSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnVersionSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FormaDePagoSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMetodoDePagoSAT2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RFCSgridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnTipo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMessage2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPersona2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaPublicacion2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFechaInicial2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEstatusInvestigacion2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.WaitForm1), true, true);
            this.bar9 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbtnConsultar = new DevExpress.XtraBars.BarLargeButtonItem();
            this.bbtnExportar = new DevExpress.XtraBars.BarLargeButtonItem();
            this.bbEnviarMail = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemVerXML = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemDescargarXML = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemVerPDF = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemDescargarPDF = new DevExpress.XtraBars.BarLargeButtonItem();
            this.EstInvestbarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.bbtnSalir = new DevExpress.XtraBars.BarLargeButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.ProgramMessageBarStaticItem = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.gridColumnOrigen = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOrigen1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMarcar1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.comboBoxEditOrigen = new DevExpress.XtraEditors.ComboBoxEdit();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.comboBoxEditorigenindividual = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditTipoIndividual = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.dateEditFHAFINAL = new DevExpress.XtraEditors.DateEdit();
            this.dateEditFHAINI = new DevExpress.XtraEditors.DateEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.MarcarPrincipal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditMarcarPrincipal = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnMarcarIndv = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditMarcarIndividual = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnMarcarIndividual = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEditMarcarFactura = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barLargeButtonItemCancelar = new DevExpress.XtraBars.BarLargeButtonItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.barStaticItemProyecto = new DevExpress.XtraBars.BarStaticItem();
            this.labelControlDateVerification = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTextVerification = new DevExpress.XtraEditors.LabelControl();
            this.TypeOrigingridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.IsAuditaNetgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.IsGuardatagridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.VerificationNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.gridColumnIsAuditaNet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit7 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnIsGuardata = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit8 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.DigitalizacionbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.AdjuntosgridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DigitalizacionbarLargeButtonItem = new DevExpress.XtraBars.BarLargeButtonItem();
            this.repositoryItemCheckEdit_Adjuntos = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumn1_Adjuntos = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit_Adjuntos_ind = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.VisualizarbarLargeButton = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barLargeButtonItem1 = new DevExpress.XtraBars.BarLargeButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl2)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.LargeImages = this.LargeImage;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbtnConsultar,
            this.barLargeButtonItemCancelar,
            this.bbtnExportar,
            this.bbEnviarMail,
            this.EstInvestbarSubItem,
            this.barLargeButtonItemVerXML,
            this.barLargeButtonItemDescargarXML,
            this.barLargeButtonItemVerPDF,
            this.barLargeButtonItemDescargarPDF,
            this.DigitalizacionbarLargeButtonItem,
            this.VisualizarbarLargeButton,
            this.bbtnSalir,
            this.barStaticItem1,
            this.ProgramMessageBarStaticItem,
            this.barStaticItemProyecto,
            this.barSubItem1,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barButtonItem4,
            this.DigitalizacionbarButtonItem,
            this.barLargeButtonItem1});
            this.barManager1.MaxItemId = 22;
            // 
            // bar1
            // 
            this.bar1.BarName = "Herramientas";
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.ItemLinks.Add(this.bbtnConsultar);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemCancelar);
            this.bar1.ItemLinks.Add(this.bbtnExportar);
            this.bar1.ItemLinks.Add(this.bbEnviarMail);
            this.bar1.ItemLinks.Add(this.EstInvestbarSubItem);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemVerXML);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemDescargarXML);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemVerPDF);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemDescargarPDF);
            this.bar1.ItemLinks.Add(this.DigitalizacionbarLargeButtonItem);
            this.bar1.ItemLinks.Add(this.VisualizarbarLargeButton);
            this.bar1.ItemLinks.Add(this.bbtnSalir);
            this.bar1.Text = "Herramientas";
            // 
            // bar3
            // 
            this.bar3.BarName = "Barra de estado";
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.ItemLinks.Add(this.barStaticItem1);
            this.bar3.ItemLinks.Add(this.barStaticItemProyecto);
            this.bar3.ItemLinks.Add(this.ProgramMessageBarStaticItem);
            this.bar3.Text = "Barra de estado";
            // 
            // bar items
            // 
            this.bbtnConsultar.Caption = "Consultar";
            this.bbtnConsultar.Id = 0;
            this.bbtnConsultar.Name = "bbtnConsultar";
            this.bbtnConsultar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnConsultar_ItemClick);
            this.barLargeButtonItemCancelar.Caption = "Cancelar";
            this.barLargeButtonItemCancelar.Id = 1;
            this.barLargeButtonItemCancelar.Name = "barLargeButtonItemCancelar";
            this.barLargeButtonItemCancelar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItemCancelar_ItemClick);
            this.bbtnExportar.Caption = "Exportar";
            this.bbtnExportar.Id = 2;
            this.bbtnExportar.Name = "bbtnExportar";
            this.bbtnExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnExportar_ItemClick);
            this.bbEnviarMail.Caption = "Enviar Correo";
            this.bbEnviarMail.Id = 3;
            this.bbEnviarMail.Name = "bbEnviarMail";
            this.bbEnviarMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEnviarMail_ItemClick);
            this.EstInvestbarSubItem.Caption = "Estatus Investigación";
            this.EstInvestbarSubItem.Id = 4;
            this.EstInvestbarSubItem.Name = "EstInvestbarSubItem";
            this.barLargeButtonItemVerXML.Caption = "Ver XML";
            this.barLargeButtonItemVerXML.Id = 5;
            this.barLargeButtonItemVerXML.Name = "barLargeButtonItemVerXML";
            this.barLargeButtonItemDescargarXML.Caption = "Descargar XML";
            this.barLargeButtonItemDescargarXML.Id = 6;
            this.barLargeButtonItemDescargarXML.Name = "barLargeButtonItemDescargarXML";
            this.barLargeButtonItemVerPDF.Caption = "Ver PDF";
            this.barLargeButtonItemVerPDF.Id = 7;
            this.barLargeButtonItemVerPDF.Name = "barLargeButtonItemVerPDF";
            this.barLargeButtonItemDescargarPDF.Caption = "Descargar PDF";
            this.barLargeButtonItemDescargarPDF.Id = 8;
            this.barLargeButtonItemDescargarPDF.Name = "barLargeButtonItemDescargarPDF";
            this.DigitalizacionbarLargeButtonItem.Caption = "Digitalización";
            this.DigitalizacionbarLargeButtonItem.Id = 9;
            this.DigitalizacionbarLargeButtonItem.Name = "DigitalizacionbarLargeButtonItem";
            this.DigitalizacionbarLargeButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DigitalizacionbarLargeButtonItem_ItemClick);
            this.VisualizarbarLargeButton.Caption = "Visualizar";
            this.VisualizarbarLargeButton.Id = 10;
            this.VisualizarbarLargeButton.Name = "VisualizarbarLargeButton";
            this.VisualizarbarLargeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.VisualizarbarLargeButton_ItemClick);
            this.bbtnSalir.Caption = "Salir";
            this.bbtnSalir.Id = 11;
            this.bbtnSalir.Name = "bbtnSalir";
            this.bbtnSalir.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnSalir_ItemClick);
            this.barStaticItem1.Caption = "Proyecto:";
            this.barStaticItem1.Id = 12;
            this.barStaticItem1.Name = "barStaticItem1";
            this.ProgramMessageBarStaticItem.Id = 13;
            this.ProgramMessageBarStaticItem.Name = "ProgramMessageBarStaticItem";
            this.barStaticItemProyecto.Id = 14;
            this.barStaticItemProyecto.Name = "barStaticItemProyecto";
            this.barSubItem1.Id = 15;
            this.barSubItem1.Name = "barSubItem1";
            this.barButtonItem1.Id = 16;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem2.Id = 17;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem3.Id = 18;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem4.Id = 19;
            this.barButtonItem4.Name = "barButtonItem4";
            this.DigitalizacionbarButtonItem.Id = 20;
            this.DigitalizacionbarButtonItem.Name = "DigitalizacionbarButtonItem";
            this.barLargeButtonItem1.Id = 21;
            this.barLargeButtonItem1.Name = "barLargeButtonItem1";
            this.barSubItem1.AddItem(this.barButtonItem1);
            this.barSubItem1.AddItem(this.barButtonItem2);
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.TabPages.Add(this.xtraTabPage1);
            this.xtraTabControl1.TabPages.Add(this.xtraTabPage2);
            // 
            // xtraTabPage1: the company's clients and suppliers
            // 
            this.xtraTabPage1.Controls.Add(this.gridControl1);
            this.xtraTabPage1.Controls.Add(this.panelFiltro);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Text = "Proveedores y Clientes";
            this.panelFiltro.Controls.Add(this.TipoFiltrocomboBoxEdit);
            this.panelFiltro.Controls.Add(this.dateEdit1);
            this.panelFiltro.Controls.Add(this.dateEdit2);
            this.panelFiltro.Controls.Add(this.comboBoxEditOrigen);
            this.panelFiltro.Controls.Add(this.btnBuscar);
            this.panelFiltro.Controls.Add(this.labelControlTextVerification);
            this.panelFiltro.Controls.Add(this.labelControlDateVerification);
            this.panelFiltro.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFiltro.Height = 40;
            this.panelFiltro.Name = "panelFiltro";
            this.TipoFiltrocomboBoxEdit.SetBounds(8, 10, 140, 20);
            this.TipoFiltrocomboBoxEdit.Name = "TipoFiltrocomboBoxEdit";
            this.TipoFiltrocomboBoxEdit.SelectedValueChanged += new System.EventHandler(this.TipoFiltrocomboBoxEdit_SelectedValueChanged);
            this.dateEdit1.SetBounds(156, 10, 100, 20);
            this.dateEdit1.Name = "dateEdit1";
            this.dateEdit2.SetBounds(262, 10, 100, 20);
            this.dateEdit2.Name = "dateEdit2";
            this.comboBoxEditOrigen.SetBounds(370, 10, 120, 20);
            this.comboBoxEditOrigen.Name = "comboBoxEditOrigen";
            this.comboBoxEditOrigen.Properties.Items.AddRange(new object[] { "Todos", "Proveedores", "Clientes" });
            this.btnBuscar.SetBounds(498, 8, 80, 24);
            this.btnBuscar.Name = "btnBuscar";
            this.btnBuscar.Text = "Buscar";
            this.btnBuscar.Click += new System.EventHandler(this.btnBuscar_Click);
            this.labelControlTextVerification.Location = new System.Drawing.Point(590, 13);
            this.labelControlTextVerification.Name = "labelControlTextVerification";
            this.labelControlTextVerification.Text = "Última verificación:";
            this.labelControlDateVerification.Location = new System.Drawing.Point(700, 13);
            this.labelControlDateVerification.Name = "labelControlDateVerification";
            this.labelControlDateVerification.Size = new System.Drawing.Size(180, 13);
            this.labelControlDateVerification.Text = "";
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.LevelTree.Nodes.Add(new DevExpress.XtraGrid.GridLevelNode { LevelTemplate = this.gridViewFacturas, RelationName = "Facturas" });
            this.gridControl1.MainView = this.gridViewBoletinados;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit3,
            this.repositoryItemCheckEdit4,
            this.repositoryItemCheckEdit5,
            this.repositoryItemCheckEdit6,
            this.repositoryItemCheckEditMarcarPrincipal,
            this.repositoryItemCheckEdit_Adjuntos,
            this.repositoryItemCheckedComboBoxEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFacturas,
            this.gridView1});
            this.gridViewBoletinados.GridControl = this.gridControl1;
            this.gridViewBoletinados.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewBoletinados_FocusedRowChanged);
            this.gridViewBoletinados.DoubleClick += new System.EventHandler(this.gridViewBoletinados_DoubleClick);
            this.gridViewFacturas.GridControl = this.gridControl1;
            this.gridViewFacturas.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewFacturas_FocusedRowChanged);
            this.gridView1.GridControl = this.gridControl1;
            // 
            // xtraTabPage2: the RFCs the user types
            // 
            this.xtraTabPage2.Controls.Add(this.gridControl2);
            this.xtraTabPage2.Controls.Add(this.panelControl2);
            this.xtraTabPage2.Controls.Add(this.panelControl1);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Text = "Buscar RFCs";
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.textBoxListaEFC);
            this.panelControl1.Controls.Add(this.btnLimpiar);
            this.panelControl1.Controls.Add(this.simpleButton1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Width = 200;
            this.labelControl1.Location = new System.Drawing.Point(8, 8);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "RFCs (uno por renglón):";
            this.textBoxListaEFC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxListaEFC.Location = new System.Drawing.Point(8, 28);
            this.textBoxListaEFC.Multiline = true;
            this.textBoxListaEFC.Name = "textBoxListaEFC";
            this.textBoxListaEFC.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxListaEFC.Size = new System.Drawing.Size(184, 380);
            this.btnLimpiar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLimpiar.SetBounds(8, 416, 88, 24);
            this.btnLimpiar.Name = "btnLimpiar";
            this.btnLimpiar.Text = "Limpiar";
            this.btnLimpiar.Click += new System.EventHandler(this.btnLimpiar_Click);
            this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButton1.SetBounds(104, 416, 88, 24);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Text = "Buscar";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            this.panelControl2.Controls.Add(this.layoutControl1);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl2.Height = 64;
            this.panelControl2.Name = "panelControl2";
            this.layoutControl1.Controls.Add(this.comboBoxEditorigenindividual);
            this.layoutControl1.Controls.Add(this.comboBoxEditTipoIndividual);
            this.layoutControl1.Controls.Add(this.dateEditFHAINI);
            this.layoutControl1.Controls.Add(this.dateEditFHAFINAL);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.comboBoxEditorigenindividual.Name = "comboBoxEditorigenindividual";
            this.comboBoxEditorigenindividual.Properties.Items.AddRange(new object[] { "Todos", "Proveedores", "Clientes" });
            this.comboBoxEditTipoIndividual.SetBounds(8, 34, 140, 20);
            this.comboBoxEditTipoIndividual.Name = "comboBoxEditTipoIndividual";
            this.comboBoxEditTipoIndividual.SelectedValueChanged += new System.EventHandler(this.comboBoxEditTipoIndividual_SelectedValueChanged);
            this.dateEditFHAINI.SetBounds(156, 34, 100, 20);
            this.dateEditFHAINI.Name = "dateEditFHAINI";
            this.dateEditFHAFINAL.SetBounds(262, 34, 100, 20);
            this.dateEditFHAFINAL.Name = "dateEditFHAFINAL";
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            this.layoutControlItem1.Control = this.comboBoxEditorigenindividual;
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Text = "Origen";
            this.layoutControlItem2.Control = this.comboBoxEditTipoIndividual;
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Text = "Tipo";
            this.gridControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl2.LevelTree.Nodes.Add(new DevExpress.XtraGrid.GridLevelNode { LevelTemplate = this.FacturasgridView, RelationName = "Facturas" });
            this.gridControl2.MainView = this.RFCSgridView;
            this.gridControl2.Name = "gridControl2";
            this.gridControl2.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit7,
            this.repositoryItemCheckEdit8,
            this.repositoryItemCheckEditMarcarIndividual,
            this.repositoryItemCheckEditMarcarFactura,
            this.repositoryItemCheckEdit_Adjuntos_ind});
            this.gridControl2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.FacturasgridView});
            this.RFCSgridView.GridControl = this.gridControl2;
            this.RFCSgridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.RFCSgridView_FocusedRowChanged);
            this.FacturasgridView.GridControl = this.gridControl2;
            this.FacturasgridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.FacturasgridView_FocusedRowChanged);
            // 
            // gridViewBoletinados
            // 
            this.gridViewBoletinados.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.MarcarPrincipal,
            this.gridColumnID,
            this.gridColumnRFC,
            this.gridColumnRazonSocial,
            this.EstatusInvestigaciongridColumn,
            this.TipogridColumn,
            this.gridColumnMessage,
            this.gridColumnPersona,
            this.gridColumnInfoSATpresunto,
            this.gridColumnInfoDOFpresunto,
            this.gridColumnInfoDesvirtuaron,
            this.gridColumnInfoDefinitivo,
            this.gridColumnFechaSATpresunto,
            this.gridColumnFechaDOFpresunto,
            this.gridColumnFechaSATdesvirtuaron,
            this.gridColumnFechaDOFdesvirtuaron,
            this.gridColumnFechaSATdefinitivo,
            this.gridColumnFechaDOFdefinitivo,
            this.gridColumnFechaInicial,
            this.gridColumnFechaPublicacion,
            this.gridColumnOrigen,
            this.AdjuntosgridColumn,
            this.TypeOrigingridColumn,
            this.IsAuditaNetgridColumn,
            this.IsGuardatagridColumn});
            this.gridViewBoletinados.Name = "gridViewBoletinados";
            this.MarcarPrincipal.Caption = "Marcar";
            this.MarcarPrincipal.FieldName = "Marcar";
            this.MarcarPrincipal.Name = "MarcarPrincipal";
            this.MarcarPrincipal.ColumnEdit = this.repositoryItemCheckEditMarcarPrincipal;
            this.gridColumnID.Caption = "ID";
            this.gridColumnID.FieldName = "ID";
            this.gridColumnID.Name = "gridColumnID";
            this.gridColumnRFC.Caption = "RFC";
            this.gridColumnRFC.FieldName = "RFC";
            this.gridColumnRFC.Name = "gridColumnRFC";
            this.gridColumnRazonSocial.Caption = "RazonSocial";
            this.gridColumnRazonSocial.FieldName = "RazonSocial";
            this.gridColumnRazonSocial.Name = "gridColumnRazonSocial";
            this.EstatusInvestigaciongridColumn.Caption = "EstatusInvestigacion";
            this.EstatusInvestigaciongridColumn.FieldName = "EstatusInvestigacion";
            this.EstatusInvestigaciongridColumn.Name = "EstatusInvestigaciongridColumn";
            this.TipogridColumn.Caption = "Tipo";
            this.TipogridColumn.FieldName = "Tipo";
            this.TipogridColumn.Name = "TipogridColumn";
            this.gridColumnMessage.Caption = "Message";
            this.gridColumnMessage.FieldName = "Message";
            this.gridColumnMessage.Name = "gridColumnMessage";
            this.gridColumnPersona.Caption = "Persona";
            this.gridColumnPersona.FieldName = "Persona";
            this.gridColumnPersona.Name = "gridColumnPersona";
            this.gridColumnInfoSATpresunto.Caption = "InfoSATpresunto";
            this.gridColumnInfoSATpresunto.FieldName = "InfoSATpresunto";
            this.gridColumnInfoSATpresunto.Name = "gridColumnInfoSATpresunto";
            this.gridColumnInfoDOFpresunto.Caption = "InfoDOFpresunto";
            this.gridColumnInfoDOFpresunto.FieldName = "InfoDOFpresunto";
            this.gridColumnInfoDOFpresunto.Name = "gridColumnInfoDOFpresunto";
            this.gridColumnInfoDesvirtuaron.Caption = "InfoDesvirtuaron";
            this.gridColumnInfoDesvirtuaron.FieldName = "InfoDesvirtuaron";
            this.gridColumnInfoDesvirtuaron.Name = "gridColumnInfoDesvirtuaron";
            this.gridColumnInfoDefinitivo.Caption = "InfoDefinitivo";
            this.gridColumnInfoDefinitivo.FieldName = "InfoDefinitivo";
            this.gridColumnInfoDefinitivo.Name = "gridColumnInfoDefinitivo";
            this.gridColumnFechaSATpresunto.Caption = "FechaSATpresunto";
            this.gridColumnFechaSATpresunto.FieldName = "FechaSATpresunto";
            this.gridColumnFechaSATpresunto.Name = "gridColumnFechaSATpresunto";
            this.gridColumnFechaDOFpresunto.Caption = "FechaDOFpresunto";
            this.gridColumnFechaDOFpresunto.FieldName = "FechaDOFpresunto";
            this.gridColumnFechaDOFpresunto.Name = "gridColumnFechaDOFpresunto";
            this.gridColumnFechaSATdesvirtuaron.Caption = "FechaSATdesvirtuaron";
            this.gridColumnFechaSATdesvirtuaron.FieldName = "FechaSATdesvirtuaron";
            this.gridColumnFechaSATdesvirtuaron.Name = "gridColumnFechaSATdesvirtuaron";
            this.gridColumnFechaDOFdesvirtuaron.Caption = "FechaDOFdesvirtuaron";
            this.gridColumnFechaDOFdesvirtuaron.FieldName = "FechaDOFdesvirtuaron";
            this.gridColumnFechaDOFdesvirtuaron.Name = "gridColumnFechaDOFdesvirtuaron";
            this.gridColumnFechaSATdefinitivo.Caption = "FechaSATdefinitivo";
            this.gridColumnFechaSATdefinitivo.FieldName = "FechaSATdefinitivo";
            this.gridColumnFechaSATdefinitivo.Name = "gridColumnFechaSATdefinitivo";
            this.gridColumnFechaDOFdefinitivo.Caption = "FechaDOFdefinitivo";
            this.gridColumnFechaDOFdefinitivo.FieldName = "FechaDOFdefinitivo";
            this.gridColumnFechaDOFdefinitivo.Name = "gridColumnFechaDOFdefinitivo";
            this.gridColumnFechaInicial.Caption = "FechaInicial";
            this.gridColumnFechaInicial.FieldName = "FechaInicial";
            this.gridColumnFechaInicial.Name = "gridColumnFechaInicial";
            this.gridColumnFechaPublicacion.Caption = "FechaPublicacion";
            this.gridColumnFechaPublicacion.FieldName = "FechaPublicacion";
            this.gridColumnFechaPublicacion.Name = "gridColumnFechaPublicacion";
            this.gridColumnOrigen.Caption = "Origen";
            this.gridColumnOrigen.FieldName = "Origen";
            this.gridColumnOrigen.Name = "gridColumnOrigen";
            this.AdjuntosgridColumn.Caption = "Adjuntos";
            this.AdjuntosgridColumn.FieldName = "Adjuntos";
            this.AdjuntosgridColumn.Name = "AdjuntosgridColumn";
            this.AdjuntosgridColumn.ColumnEdit = this.repositoryItemCheckEdit_Adjuntos;
            this.TypeOrigingridColumn.Caption = "TypeOrigin";
            this.TypeOrigingridColumn.FieldName = "TypeOrigin";
            this.TypeOrigingridColumn.Name = "TypeOrigingridColumn";
            this.IsAuditaNetgridColumn.Caption = "IsAuditaNet";
            this.IsAuditaNetgridColumn.FieldName = "IsAuditaNet";
            this.IsAuditaNetgridColumn.Name = "IsAuditaNetgridColumn";
            this.IsAuditaNetgridColumn.ColumnEdit = this.repositoryItemCheckEdit5;
            this.IsGuardatagridColumn.Caption = "IsGuardata";
            this.IsGuardatagridColumn.FieldName = "IsGuardata";
            this.IsGuardatagridColumn.Name = "IsGuardatagridColumn";
            this.IsGuardatagridColumn.ColumnEdit = this.repositoryItemCheckEdit6;
            // 
            // gridViewFacturas
            // 
            this.gridViewFacturas.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnMarcar,
            this.IDgridColumn,
            this.SeriegridColumn,
            this.FoliogridColumn,
            this.FechaFacturaciongridColumn,
            this.FechaTimbradogridColumn,
            this.RFCEmisorgridColumn,
            this.RazonSocialEmisorgridColumn,
            this.UUIDgridColumn,
            this.DescuentogridColumn,
            this.TotalgridColumn,
            this.MonedagridColumn,
            this.VersiongridColumn,
            this.FormaDePagogridColumn,
            this.MetodoDePagogridColumn});
            this.gridViewFacturas.Name = "gridViewFacturas";
            this.gridColumnMarcar.Caption = "Marcar";
            this.gridColumnMarcar.FieldName = "Marcar";
            this.gridColumnMarcar.Name = "gridColumnMarcar";
            this.gridColumnMarcar.ColumnEdit = this.repositoryItemCheckEdit4;
            this.gridColumnMarcar.Visible = true;
            this.gridColumnMarcar.VisibleIndex = 0;
            this.IDgridColumn.Caption = "Num_doc";
            this.IDgridColumn.FieldName = "Num_doc";
            this.IDgridColumn.Name = "IDgridColumn";
            this.IDgridColumn.Visible = true;
            this.IDgridColumn.VisibleIndex = 1;
            this.SeriegridColumn.Caption = "Serie";
            this.SeriegridColumn.FieldName = "Serie";
            this.SeriegridColumn.Name = "SeriegridColumn";
            this.SeriegridColumn.Visible = true;
            this.SeriegridColumn.VisibleIndex = 2;
            this.FoliogridColumn.Caption = "Folio";
            this.FoliogridColumn.FieldName = "Folio";
            this.FoliogridColumn.Name = "FoliogridColumn";
            this.FoliogridColumn.Visible = true;
            this.FoliogridColumn.VisibleIndex = 3;
            this.FechaFacturaciongridColumn.Caption = "FechaFacturacion";
            this.FechaFacturaciongridColumn.FieldName = "FechaFacturacion";
            this.FechaFacturaciongridColumn.Name = "FechaFacturaciongridColumn";
            this.FechaFacturaciongridColumn.Visible = true;
            this.FechaFacturaciongridColumn.VisibleIndex = 4;
            this.FechaTimbradogridColumn.Caption = "FechaTimbrado";
            this.FechaTimbradogridColumn.FieldName = "FechaTimbrado";
            this.FechaTimbradogridColumn.Name = "FechaTimbradogridColumn";
            this.FechaTimbradogridColumn.Visible = true;
            this.FechaTimbradogridColumn.VisibleIndex = 5;
            this.RFCEmisorgridColumn.Caption = "RFC";
            this.RFCEmisorgridColumn.FieldName = "RFC";
            this.RFCEmisorgridColumn.Name = "RFCEmisorgridColumn";
            this.RFCEmisorgridColumn.Visible = true;
            this.RFCEmisorgridColumn.VisibleIndex = 6;
            this.RazonSocialEmisorgridColumn.Caption = "RazonSocial";
            this.RazonSocialEmisorgridColumn.FieldName = "RazonSocial";
            this.RazonSocialEmisorgridColumn.Name = "RazonSocialEmisorgridColumn";
            this.RazonSocialEmisorgridColumn.Visible = true;
            this.RazonSocialEmisorgridColumn.VisibleIndex = 7;
            this.UUIDgridColumn.Caption = "UUIDSAT";
            this.UUIDgridColumn.FieldName = "UUIDSAT";
            this.UUIDgridColumn.Name = "UUIDgridColumn";
            this.UUIDgridColumn.Visible = true;
            this.UUIDgridColumn.VisibleIndex = 8;
            this.DescuentogridColumn.Caption = "Descuento";
            this.DescuentogridColumn.FieldName = "Descuento";
            this.DescuentogridColumn.Name = "DescuentogridColumn";
            this.DescuentogridColumn.Visible = true;
            this.DescuentogridColumn.VisibleIndex = 9;
            this.TotalgridColumn.Caption = "TotalSAT";
            this.TotalgridColumn.FieldName = "TotalSAT";
            this.TotalgridColumn.Name = "TotalgridColumn";
            this.TotalgridColumn.Visible = true;
            this.TotalgridColumn.VisibleIndex = 10;
            this.MonedagridColumn.Caption = "Moneda";
            this.MonedagridColumn.FieldName = "Moneda";
            this.MonedagridColumn.Name = "MonedagridColumn";
            this.MonedagridColumn.Visible = true;
            this.MonedagridColumn.VisibleIndex = 11;
            this.VersiongridColumn.Caption = "Version";
            this.VersiongridColumn.FieldName = "Version";
            this.VersiongridColumn.Name = "VersiongridColumn";
            this.VersiongridColumn.Visible = true;
            this.VersiongridColumn.VisibleIndex = 12;
            this.FormaDePagogridColumn.Caption = "FormaDePago";
            this.FormaDePagogridColumn.FieldName = "FormaDePago";
            this.FormaDePagogridColumn.Name = "FormaDePagogridColumn";
            this.FormaDePagogridColumn.Visible = true;
            this.FormaDePagogridColumn.VisibleIndex = 13;
            this.MetodoDePagogridColumn.Caption = "MetodoDePago";
            this.MetodoDePagogridColumn.FieldName = "MetodoDePago";
            this.MetodoDePagogridColumn.Name = "MetodoDePagogridColumn";
            this.MetodoDePagogridColumn.Visible = true;
            this.MetodoDePagogridColumn.VisibleIndex = 14;
            // 
            // RFCSgridView
            // 
            this.RFCSgridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnMarcarIndv,
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumnEstatusInvestigacion2,
            this.gridColumnTipo,
            this.gridColumnMessage2,
            this.gridColumnPersona2,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumn7,
            this.gridColumn8,
            this.gridColumn9,
            this.gridColumn10,
            this.gridColumn11,
            this.gridColumn12,
            this.gridColumn13,
            this.gridColumn14,
            this.gridColumnFechaInicial2,
            this.gridColumnFechaPublicacion2,
            this.gridColumnOrigen1,
            this.gridColumn1_Adjuntos,
            this.gridColumnIsAuditaNet,
            this.gridColumnIsGuardata});
            this.RFCSgridView.Name = "RFCSgridView";
            this.gridColumnMarcarIndv.Caption = "Marcar";
            this.gridColumnMarcarIndv.FieldName = "Marcar";
            this.gridColumnMarcarIndv.Name = "gridColumnMarcarIndv";
            this.gridColumnMarcarIndv.ColumnEdit = this.repositoryItemCheckEditMarcarIndividual;
            this.gridColumn1.Caption = "ID";
            this.gridColumn1.FieldName = "ID";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn2.Caption = "RFC";
            this.gridColumn2.FieldName = "RFC";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn3.Caption = "RazonSocial";
            this.gridColumn3.FieldName = "RazonSocial";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn4.Caption = "IsArticulo69";
            this.gridColumn4.FieldName = "IsArticulo69";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.ColumnEdit = this.repositoryItemCheckEdit2;
            this.gridColumnEstatusInvestigacion2.Caption = "EstatusInvestigacion";
            this.gridColumnEstatusInvestigacion2.FieldName = "EstatusInvestigacion";
            this.gridColumnEstatusInvestigacion2.Name = "gridColumnEstatusInvestigacion2";
            this.gridColumnTipo.Caption = "Tipo";
            this.gridColumnTipo.FieldName = "Tipo";
            this.gridColumnTipo.Name = "gridColumnTipo";
            this.gridColumnMessage2.Caption = "Message";
            this.gridColumnMessage2.FieldName = "Message";
            this.gridColumnMessage2.Name = "gridColumnMessage2";
            this.gridColumnPersona2.Caption = "Persona";
            this.gridColumnPersona2.FieldName = "Persona";
            this.gridColumnPersona2.Name = "gridColumnPersona2";
            this.gridColumn5.Caption = "InfoSATpresunto";
            this.gridColumn5.FieldName = "InfoSATpresunto";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn6.Caption = "InfoDOFpresunto";
            this.gridColumn6.FieldName = "InfoDOFpresunto";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn7.Caption = "InfoDesvirtuaron";
            this.gridColumn7.FieldName = "InfoDesvirtuaron";
            this.gridColumn7.Name = "gridColumn7";
            this.gridColumn8.Caption = "InfoDefinitivo";
            this.gridColumn8.FieldName = "InfoDefinitivo";
            this.gridColumn8.Name = "gridColumn8";
            this.gridColumn9.Caption = "FechaSATpresunto";
            this.gridColumn9.FieldName = "FechaSATpresunto";
            this.gridColumn9.Name = "gridColumn9";
            this.gridColumn10.Caption = "FechaDOFpresunto";
            this.gridColumn10.FieldName = "FechaDOFpresunto";
            this.gridColumn10.Name = "gridColumn10";
            this.gridColumn11.Caption = "FechaSATdesvirtuaron";
            this.gridColumn11.FieldName = "FechaSATdesvirtuaron";
            this.gridColumn11.Name = "gridColumn11";
            this.gridColumn12.Caption = "FechaDOFdesvirtuaron";
            this.gridColumn12.FieldName = "FechaDOFdesvirtuaron";
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn13.Caption = "FechaSATdefinitivo";
            this.gridColumn13.FieldName = "FechaSATdefinitivo";
            this.gridColumn13.Name = "gridColumn13";
            this.gridColumn14.Caption = "FechaDOFdefinitivo";
            this.gridColumn14.FieldName = "FechaDOFdefinitivo";
            this.gridColumn14.Name = "gridColumn14";
            this.gridColumnFechaInicial2.Caption = "FechaInicial";
            this.gridColumnFechaInicial2.FieldName = "FechaInicial";
            this.gridColumnFechaInicial2.Name = "gridColumnFechaInicial2";
            this.gridColumnFechaPublicacion2.Caption = "FechaPublicacion";
            this.gridColumnFechaPublicacion2.FieldName = "FechaPublicacion";
            this.gridColumnFechaPublicacion2.Name = "gridColumnFechaPublicacion2";
            this.gridColumnOrigen1.Caption = "Origen";
            this.gridColumnOrigen1.FieldName = "Origen";
            this.gridColumnOrigen1.Name = "gridColumnOrigen1";
            this.gridColumn1_Adjuntos.Caption = "Adjuntos";
            this.gridColumn1_Adjuntos.FieldName = "Adjuntos";
            this.gridColumn1_Adjuntos.Name = "gridColumn1_Adjuntos";
            this.gridColumn1_Adjuntos.ColumnEdit = this.repositoryItemCheckEdit_Adjuntos_ind;
            this.gridColumnIsAuditaNet.Caption = "IsAuditaNet";
            this.gridColumnIsAuditaNet.FieldName = "IsAuditaNet";
            this.gridColumnIsAuditaNet.Name = "gridColumnIsAuditaNet";
            this.gridColumnIsAuditaNet.ColumnEdit = this.repositoryItemCheckEdit7;
            this.gridColumnIsGuardata.Caption = "IsGuardata";
            this.gridColumnIsGuardata.FieldName = "IsGuardata";
            this.gridColumnIsGuardata.Name = "gridColumnIsGuardata";
            this.gridColumnIsGuardata.ColumnEdit = this.repositoryItemCheckEdit8;
            // 
            // FacturasgridView
            // 
            this.FacturasgridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnMarcarIndividual,
            this.gridColumnID2,
            this.gridColumnSerieSAT1,
            this.gridColumnFolioSAT1,
            this.gridColumnFechaFacturacionSAT2,
            this.gridColumnFechaTimbradoSAT2,
            this.gridColumnRFC2,
            this.gridColumnRazonSocialEmisorSAT2,
            this.gridColumnUUIDSAT2,
            this.gridColumnDescuentoSAT2,
            this.gridColumnTotalSAT2,
            this.gridColumnMonedaSAT2,
            this.gridColumnVersionSAT2,
            this.FormaDePagoSAT2,
            this.gridColumnMetodoDePagoSAT2});
            this.FacturasgridView.Name = "FacturasgridView";
            this.gridColumnMarcarIndividual.Caption = "Marcar";
            this.gridColumnMarcarIndividual.FieldName = "Marcar";
            this.gridColumnMarcarIndividual.Name = "gridColumnMarcarIndividual";
            this.gridColumnMarcarIndividual.ColumnEdit = this.repositoryItemCheckEditMarcarFactura;
            this.gridColumnMarcarIndividual.Visible = true;
            this.gridColumnMarcarIndividual.VisibleIndex = 0;
            this.gridColumnID2.Caption = "num_doc";
            this.gridColumnID2.FieldName = "num_doc";
            this.gridColumnID2.Name = "gridColumnID2";
            this.gridColumnID2.Visible = true;
            this.gridColumnID2.VisibleIndex = 1;
            this.gridColumnSerieSAT1.Caption = "Serie";
            this.gridColumnSerieSAT1.FieldName = "Serie";
            this.gridColumnSerieSAT1.Name = "gridColumnSerieSAT1";
            this.gridColumnSerieSAT1.Visible = true;
            this.gridColumnSerieSAT1.VisibleIndex = 2;
            this.gridColumnFolioSAT1.Caption = "Folio";
            this.gridColumnFolioSAT1.FieldName = "Folio";
            this.gridColumnFolioSAT1.Name = "gridColumnFolioSAT1";
            this.gridColumnFolioSAT1.Visible = true;
            this.gridColumnFolioSAT1.VisibleIndex = 3;
            this.gridColumnFechaFacturacionSAT2.Caption = "FechaFacturacion";
            this.gridColumnFechaFacturacionSAT2.FieldName = "FechaFacturacion";
            this.gridColumnFechaFacturacionSAT2.Name = "gridColumnFechaFacturacionSAT2";
            this.gridColumnFechaFacturacionSAT2.Visible = true;
            this.gridColumnFechaFacturacionSAT2.VisibleIndex = 4;
            this.gridColumnFechaTimbradoSAT2.Caption = "FechaTimbrado";
            this.gridColumnFechaTimbradoSAT2.FieldName = "FechaTimbrado";
            this.gridColumnFechaTimbradoSAT2.Name = "gridColumnFechaTimbradoSAT2";
            this.gridColumnFechaTimbradoSAT2.Visible = true;
            this.gridColumnFechaTimbradoSAT2.VisibleIndex = 5;
            this.gridColumnRFC2.Caption = "RFC";
            this.gridColumnRFC2.FieldName = "RFC";
            this.gridColumnRFC2.Name = "gridColumnRFC2";
            this.gridColumnRFC2.Visible = true;
            this.gridColumnRFC2.VisibleIndex = 6;
            this.gridColumnRazonSocialEmisorSAT2.Caption = "RazonSocial";
            this.gridColumnRazonSocialEmisorSAT2.FieldName = "RazonSocial";
            this.gridColumnRazonSocialEmisorSAT2.Name = "gridColumnRazonSocialEmisorSAT2";
            this.gridColumnRazonSocialEmisorSAT2.Visible = true;
            this.gridColumnRazonSocialEmisorSAT2.VisibleIndex = 7;
            this.gridColumnUUIDSAT2.Caption = "UUIDSAT";
            this.gridColumnUUIDSAT2.FieldName = "UUIDSAT";
            this.gridColumnUUIDSAT2.Name = "gridColumnUUIDSAT2";
            this.gridColumnUUIDSAT2.Visible = true;
            this.gridColumnUUIDSAT2.VisibleIndex = 8;
            this.gridColumnDescuentoSAT2.Caption = "Descuento";
            this.gridColumnDescuentoSAT2.FieldName = "Descuento";
            this.gridColumnDescuentoSAT2.Name = "gridColumnDescuentoSAT2";
            this.gridColumnDescuentoSAT2.Visible = true;
            this.gridColumnDescuentoSAT2.VisibleIndex = 9;
            this.gridColumnTotalSAT2.Caption = "TotalSAT";
            this.gridColumnTotalSAT2.FieldName = "TotalSAT";
            this.gridColumnTotalSAT2.Name = "gridColumnTotalSAT2";
            this.gridColumnTotalSAT2.Visible = true;
            this.gridColumnTotalSAT2.VisibleIndex = 10;
            this.gridColumnMonedaSAT2.Caption = "Moneda";
            this.gridColumnMonedaSAT2.FieldName = "Moneda";
            this.gridColumnMonedaSAT2.Name = "gridColumnMonedaSAT2";
            this.gridColumnMonedaSAT2.Visible = true;
            this.gridColumnMonedaSAT2.VisibleIndex = 11;
            this.gridColumnVersionSAT2.Caption = "Version";
            this.gridColumnVersionSAT2.FieldName = "Version";
            this.gridColumnVersionSAT2.Name = "gridColumnVersionSAT2";
            this.gridColumnVersionSAT2.Visible = true;
            this.gridColumnVersionSAT2.VisibleIndex = 12;
            this.FormaDePagoSAT2.Caption = "FormaDePago";
            this.FormaDePagoSAT2.FieldName = "FormaDePago";
            this.FormaDePagoSAT2.Name = "FormaDePagoSAT2";
            this.FormaDePagoSAT2.Visible = true;
            this.FormaDePagoSAT2.VisibleIndex = 13;
            this.gridColumnMetodoDePagoSAT2.Caption = "MetodoDePago";
            this.gridColumnMetodoDePagoSAT2.FieldName = "MetodoDePago";
            this.gridColumnMetodoDePagoSAT2.Name = "gridColumnMetodoDePagoSAT2";
            this.gridColumnMetodoDePagoSAT2.Visible = true;
            this.gridColumnMetodoDePagoSAT2.VisibleIndex = 14;
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnMarcar1});
            this.gridView1.Name = "gridView1";
            this.gridColumnMarcar1.Caption = "Marcar";
            this.gridColumnMarcar1.FieldName = "Marcar";
            this.gridColumnMarcar1.Name = "gridColumnMarcar1";
            this.gridColumnMarcar1.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumnMarcar1.Visible = true;
            this.gridColumnMarcar1.VisibleIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // VerificationNotifyIcon
            // 
            this.VerificationNotifyIcon.Text = "Verificación Artículo 69";
            // 
            // xANP201111
            // 
            this.ClientSize = new System.Drawing.Size(1100, 650);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "xANP201111";
            this.Text = "Articulo 69";
            this.Load += new System.EventHandler(this.xANP201111_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
