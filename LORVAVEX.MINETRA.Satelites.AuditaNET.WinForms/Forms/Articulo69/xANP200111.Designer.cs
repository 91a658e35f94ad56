namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// The controls of the article 69 / 69-B check that the form's other pieces use:
    /// the tool bar, the tab of the company's clients and suppliers (general check) and the tab
    /// of the RFCs typed by the user (individual check), each with its result grid and the
    /// related invoices as detail.
    /// </summary>
    partial class xANP200111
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.bbtnConsultar = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemCancelar = new DevExpress.XtraBars.BarLargeButtonItem();
            this.bbtnExportar = new DevExpress.XtraBars.BarLargeButtonItem();
            this.EstInvestbarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.barLargeButtonItemVerXML = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemDescargarXML = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemVerPDF = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItemDescargarPDF = new DevExpress.XtraBars.BarLargeButtonItem();
            this.FacturasRelacionadasbarLargeButtonItem = new DevExpress.XtraBars.BarLargeButtonItem();
            this.bbtnSalir = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barStaticItemProyecto = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.panelFiltro = new DevExpress.XtraEditors.PanelControl();
            this.comboBoxEditOrigen = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlTextVerification = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDateVerification = new DevExpress.XtraEditors.LabelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridViewBoletinados = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewFacturas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textBoxListaEFC = new System.Windows.Forms.TextBox();
            this.comboBoxEditorigenindividual = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gridControl2 = new DevExpress.XtraGrid.GridControl();
            this.RFCSgridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.FacturasgridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.WaitForm1), true, true);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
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
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbtnConsultar,
            this.barLargeButtonItemCancelar,
            this.bbtnExportar,
            this.EstInvestbarSubItem,
            this.barLargeButtonItemVerXML,
            this.barLargeButtonItemDescargarXML,
            this.barLargeButtonItemVerPDF,
            this.barLargeButtonItemDescargarPDF,
            this.FacturasRelacionadasbarLargeButtonItem,
            this.bbtnSalir,
            this.barStaticItemProyecto});
            this.barManager1.MaxItemId = 11;
            // 
            // bar1
            // 
            this.bar1.BarName = "Herramientas";
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.ItemLinks.Add(this.bbtnConsultar);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemCancelar);
            this.bar1.ItemLinks.Add(this.bbtnExportar);
            this.bar1.ItemLinks.Add(this.EstInvestbarSubItem);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemVerXML);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemDescargarXML);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemVerPDF);
            this.bar1.ItemLinks.Add(this.barLargeButtonItemDescargarPDF);
            this.bar1.ItemLinks.Add(this.FacturasRelacionadasbarLargeButtonItem);
            this.bar1.ItemLinks.Add(this.bbtnSalir);
            this.bar1.Text = "Herramientas";
            // 
            // bar3
            // 
            this.bar3.BarName = "Barra de estado";
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.ItemLinks.Add(this.barStaticItemProyecto);
            this.bar3.Text = "Barra de estado";
            // 
            // bar items
            // 
            this.bbtnConsultar.Caption = "Consultar";
            this.bbtnConsultar.Id = 0;
            this.bbtnConsultar.Name = "bbtnConsultar";
            this.bbtnConsultar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnConsultar_ItemClick);
            this.barLargeButtonItemCancelar.Caption = "Cancelar";
            this.barLargeButtonItemCancelar.Enabled = false;
            this.barLargeButtonItemCancelar.Id = 1;
            this.barLargeButtonItemCancelar.Name = "barLargeButtonItemCancelar";
            this.barLargeButtonItemCancelar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItemCancelar_ItemClick);
            this.bbtnExportar.Caption = "Exportar";
            this.bbtnExportar.Id = 2;
            this.bbtnExportar.Name = "bbtnExportar";
            this.bbtnExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnExportar_ItemClick);
            this.EstInvestbarSubItem.Caption = "Estatus Investigación";
            this.EstInvestbarSubItem.Id = 3;
            this.EstInvestbarSubItem.Name = "EstInvestbarSubItem";
            this.barLargeButtonItemVerXML.Caption = "Ver XML";
            this.barLargeButtonItemVerXML.Id = 4;
            this.barLargeButtonItemVerXML.Name = "barLargeButtonItemVerXML";
            this.barLargeButtonItemDescargarXML.Caption = "Descargar XML";
            this.barLargeButtonItemDescargarXML.Id = 5;
            this.barLargeButtonItemDescargarXML.Name = "barLargeButtonItemDescargarXML";
            this.barLargeButtonItemVerPDF.Caption = "Ver PDF";
            this.barLargeButtonItemVerPDF.Id = 6;
            this.barLargeButtonItemVerPDF.Name = "barLargeButtonItemVerPDF";
            this.barLargeButtonItemDescargarPDF.Caption = "Descargar PDF";
            this.barLargeButtonItemDescargarPDF.Id = 7;
            this.barLargeButtonItemDescargarPDF.Name = "barLargeButtonItemDescargarPDF";
            this.FacturasRelacionadasbarLargeButtonItem.Caption = "Facturas Relacionadas";
            this.FacturasRelacionadasbarLargeButtonItem.Id = 8;
            this.FacturasRelacionadasbarLargeButtonItem.Name = "FacturasRelacionadasbarLargeButtonItem";
            this.bbtnSalir.Caption = "Salir";
            this.bbtnSalir.Id = 9;
            this.bbtnSalir.Name = "bbtnSalir";
            this.bbtnSalir.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnSalir_ItemClick);
            this.barStaticItemProyecto.Id = 10;
            this.barStaticItemProyecto.Name = "barStaticItemProyecto";
            // 
            // barDockControls
            // 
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
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.gridControl1);
            this.xtraTabPage1.Controls.Add(this.panelFiltro);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Text = "Clientes y Proveedores";
            // 
            // panelFiltro
            // 
            this.panelFiltro.Controls.Add(this.labelControlDateVerification);
            this.panelFiltro.Controls.Add(this.labelControlTextVerification);
            this.panelFiltro.Controls.Add(this.comboBoxEditOrigen);
            this.panelFiltro.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFiltro.Height = 40;
            this.panelFiltro.Name = "panelFiltro";
            this.comboBoxEditOrigen.Location = new System.Drawing.Point(8, 10);
            this.comboBoxEditOrigen.Name = "comboBoxEditOrigen";
            this.comboBoxEditOrigen.Size = new System.Drawing.Size(160, 20);
            this.labelControlTextVerification.Location = new System.Drawing.Point(190, 13);
            this.labelControlTextVerification.Name = "labelControlTextVerification";
            this.labelControlTextVerification.Text = "Última verificación:";
            this.labelControlDateVerification.Location = new System.Drawing.Point(300, 13);
            this.labelControlDateVerification.Name = "labelControlDateVerification";
            this.labelControlDateVerification.Size = new System.Drawing.Size(180, 13);
            this.labelControlDateVerification.Text = "";
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.LevelTree.Nodes.Add(new DevExpress.XtraGrid.GridLevelNode { LevelTemplate = this.gridViewFacturas, RelationName = "Facturas" });
            this.gridControl1.MainView = this.gridViewBoletinados;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFacturas});
            this.gridViewBoletinados.GridControl = this.gridControl1;
            this.gridViewBoletinados.Name = "gridViewBoletinados";
            this.gridViewFacturas.GridControl = this.gridControl1;
            this.gridViewFacturas.Name = "gridViewFacturas";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.gridControl2);
            this.xtraTabPage2.Controls.Add(this.panelControl1);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Text = "Buscar RFCs";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.textBoxListaEFC);
            this.panelControl1.Controls.Add(this.comboBoxEditorigenindividual);
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Width = 200;
            this.labelControl1.Location = new System.Drawing.Point(8, 8);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "RFCs (uno por renglón):";
            this.comboBoxEditorigenindividual.Location = new System.Drawing.Point(8, 28);
            this.comboBoxEditorigenindividual.Name = "comboBoxEditorigenindividual";
            this.comboBoxEditorigenindividual.Size = new System.Drawing.Size(184, 20);
            this.textBoxListaEFC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxListaEFC.Location = new System.Drawing.Point(8, 56);
            this.textBoxListaEFC.Multiline = true;
            this.textBoxListaEFC.Name = "textBoxListaEFC";
            this.textBoxListaEFC.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxListaEFC.Size = new System.Drawing.Size(184, 380);
            // 
            // gridControl2
            // 
            this.gridControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl2.LevelTree.Nodes.Add(new DevExpress.XtraGrid.GridLevelNode { LevelTemplate = this.FacturasgridView, RelationName = "Facturas" });
            this.gridControl2.MainView = this.RFCSgridView;
            this.gridControl2.Name = "gridControl2";
            this.gridControl2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.FacturasgridView});
            this.RFCSgridView.GridControl = this.gridControl2;
            this.RFCSgridView.Name = "RFCSgridView";
            this.FacturasgridView.GridControl = this.gridControl2;
            this.FacturasgridView.Name = "FacturasgridView";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // xANP200111
            // 
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "xANP200111";
            this.Text = "Articulo 69";
            this.Load += new System.EventHandler(this.xANP200111_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarLargeButtonItem bbtnConsultar;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItemCancelar;
        private DevExpress.XtraBars.BarLargeButtonItem bbtnExportar;
        private DevExpress.XtraBars.BarSubItem EstInvestbarSubItem;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItemVerXML;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItemDescargarXML;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItemVerPDF;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItemDescargarPDF;
        private DevExpress.XtraBars.BarLargeButtonItem FacturasRelacionadasbarLargeButtonItem;
        private DevExpress.XtraBars.BarLargeButtonItem bbtnSalir;
        private DevExpress.XtraBars.BarStaticItem barStaticItemProyecto;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.PanelControl panelFiltro;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditOrigen;
        private DevExpress.XtraEditors.LabelControl labelControlTextVerification;
        private DevExpress.XtraEditors.LabelControl labelControlDateVerification;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewBoletinados;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewFacturas;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.TextBox textBoxListaEFC;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditorigenindividual;
        private DevExpress.XtraGrid.GridControl gridControl2;
        private DevExpress.XtraGrid.Views.Grid.GridView RFCSgridView;
        private DevExpress.XtraGrid.Views.Grid.GridView FacturasgridView;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
        private System.Windows.Forms.Timer timer1;
    }
}
