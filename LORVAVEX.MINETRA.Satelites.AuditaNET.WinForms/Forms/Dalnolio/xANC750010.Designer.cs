namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Dalnolio
{
    partial class xANC750010
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraGrid.GridControl ProyectosGridControl;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;


        private DevExpress.XtraGrid.Views.Grid.GridView ProyectosGridView;

        private DevExpress.XtraBars.Navigation.TabNavigationPage ProyectosTab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage AuditanetTab;
        private DevExpress.XtraBars.Navigation.TabPane ProyectoTabPane;
        private DevExpress.XtraBars.Navigation.TabNavigationPage GuardataTab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage PagosProveedoresTab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage PagosClientesTab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage CancelaNETTab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage ContaNETTab;
        private DevExpress.XtraPivotGrid.PivotGridControl AuditanetGC;
        private DevExpress.XtraPivotGrid.PivotGridField EmpresaProyecto;

        private DevExpress.XtraBars.Navigation.TabNavigationPage ValidanetTab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage InvertTab;
        private DevExpress.XtraPivotGrid.PivotGridField ANIOEmpresa;
        private DevExpress.XtraPivotGrid.PivotGridField MesEmpresa;
        private DevExpress.XtraPivotGrid.PivotGridField EstatusEmpresa;
        private DevExpress.XtraPivotGrid.PivotGridField CantidadEmpresa;
        private DevExpress.XtraPivotGrid.PivotGridField pivotGridField3;
        private DevExpress.XtraPivotGrid.PivotGridField pivotGridField4;
        private DevExpress.XtraPivotGrid.PivotGridField pivotGridField1;

        private DevExpress.XtraPivotGrid.PivotGridControl GuardataGC;
        private DevExpress.XtraPivotGrid.PivotGridField EmpresaGD;
        private DevExpress.XtraPivotGrid.PivotGridField ANIOGD;
        private DevExpress.XtraPivotGrid.PivotGridField MESGD;
        private DevExpress.XtraPivotGrid.PivotGridField EstatusGD;
        private DevExpress.XtraPivotGrid.PivotGridField CantidadGD;
        private DevExpress.XtraPivotGrid.PivotGridControl ProveedoresGC;



        private DevExpress.XtraPivotGrid.PivotGridControl ClientesGC;
        private DevExpress.XtraPivotGrid.PivotGridControl CancelanetGC;
        private DevExpress.XtraPivotGrid.PivotGridControl ContanetGC;


        private DevExpress.XtraPivotGrid.PivotGridControl ValidanetGC;
        private DevExpress.XtraPivotGrid.PivotGridControl InvertGC;
        private DevExpress.XtraPivotGrid.PivotGridField RFCProveedores;
        private DevExpress.XtraPivotGrid.PivotGridField ANIOProveedores;
        private DevExpress.XtraPivotGrid.PivotGridField MESProveedores;
        private DevExpress.XtraPivotGrid.PivotGridField CANTIDADProveedores;
        private DevExpress.XtraPivotGrid.PivotGridField RFCClientes;
        private DevExpress.XtraPivotGrid.PivotGridField ANIOClientes;
        private DevExpress.XtraPivotGrid.PivotGridField MESClientes;
        private DevExpress.XtraPivotGrid.PivotGridField CANTIDADClientes;
        private DevExpress.XtraPivotGrid.PivotGridField RFCCancela;
        private DevExpress.XtraPivotGrid.PivotGridField ANIOCancela;
        private DevExpress.XtraPivotGrid.PivotGridField MESCancela;
        private DevExpress.XtraPivotGrid.PivotGridField CANTIDADCancela;
        private DevExpress.XtraPivotGrid.PivotGridField RFCPolizas;
        private DevExpress.XtraPivotGrid.PivotGridField ANIOPoliza;
        private DevExpress.XtraPivotGrid.PivotGridField MESPoliza;
        private DevExpress.XtraPivotGrid.PivotGridField CANTIDADPoliza;


        private DevExpress.XtraPivotGrid.PivotGridField OrigenEmpresa;
        private DevExpress.XtraPivotGrid.PivotGridField TipoComprobanteEmpresa;
        private DevExpress.XtraPivotGrid.PivotGridField OrigenGD;
        private DevExpress.XtraPivotGrid.PivotGridField TipoComprobanteGD;
        private DevExpress.XtraPivotGrid.PivotGridField SEMAFOROProveedores;





        private DevExpress.XtraPivotGrid.PivotGridField SEMAFOROClientes;


        private DevExpress.XtraPivotGrid.PivotGridField EstatusCancela;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC750010));
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.ProyectosGridControl = new DevExpress.XtraGrid.GridControl();
            this.ProyectosGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ProyectoTabPane = new DevExpress.XtraBars.Navigation.TabPane();
            this.ProyectosTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.AuditanetTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.AuditanetGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.EmpresaProyecto = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ANIOEmpresa = new DevExpress.XtraPivotGrid.PivotGridField();
            this.MesEmpresa = new DevExpress.XtraPivotGrid.PivotGridField();
            this.EstatusEmpresa = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CantidadEmpresa = new DevExpress.XtraPivotGrid.PivotGridField();
            this.OrigenEmpresa = new DevExpress.XtraPivotGrid.PivotGridField();
            this.TipoComprobanteEmpresa = new DevExpress.XtraPivotGrid.PivotGridField();
            this.GuardataTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.GuardataGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.EmpresaGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ANIOGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.MESGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.EstatusGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CantidadGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.OrigenGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.TipoComprobanteGD = new DevExpress.XtraPivotGrid.PivotGridField();
            this.PagosProveedoresTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.ProveedoresGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.RFCProveedores = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ANIOProveedores = new DevExpress.XtraPivotGrid.PivotGridField();
            this.MESProveedores = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CANTIDADProveedores = new DevExpress.XtraPivotGrid.PivotGridField();
            this.SEMAFOROProveedores = new DevExpress.XtraPivotGrid.PivotGridField();
            this.PagosClientesTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.ClientesGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.RFCClientes = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ANIOClientes = new DevExpress.XtraPivotGrid.PivotGridField();
            this.MESClientes = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CANTIDADClientes = new DevExpress.XtraPivotGrid.PivotGridField();
            this.SEMAFOROClientes = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CancelaNETTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.CancelanetGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.RFCCancela = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ANIOCancela = new DevExpress.XtraPivotGrid.PivotGridField();
            this.MESCancela = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CANTIDADCancela = new DevExpress.XtraPivotGrid.PivotGridField();
            this.EstatusCancela = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ContaNETTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.ContanetGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.RFCPolizas = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ANIOPoliza = new DevExpress.XtraPivotGrid.PivotGridField();
            this.MESPoliza = new DevExpress.XtraPivotGrid.PivotGridField();
            this.CANTIDADPoliza = new DevExpress.XtraPivotGrid.PivotGridField();
            this.ValidanetTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.ValidanetGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.InvertTab = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.InvertGC = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.pivotGridField3 = new DevExpress.XtraPivotGrid.PivotGridField();
            this.pivotGridField4 = new DevExpress.XtraPivotGrid.PivotGridField();
            this.pivotGridField1 = new DevExpress.XtraPivotGrid.PivotGridField();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProyectosGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProyectosGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProyectoTabPane)).BeginInit();
            this.ProyectoTabPane.SuspendLayout();
            this.ProyectosTab.SuspendLayout();
            this.AuditanetTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AuditanetGC)).BeginInit();
            this.GuardataTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GuardataGC)).BeginInit();
            this.PagosProveedoresTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProveedoresGC)).BeginInit();
            this.PagosClientesTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClientesGC)).BeginInit();
            this.CancelaNETTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CancelanetGC)).BeginInit();
            this.ContaNETTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ContanetGC)).BeginInit();
            this.ValidanetTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValidanetGC)).BeginInit();
            this.InvertTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InvertGC)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            // 
            // RibbonControl.ExpandCollapseItem
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2});
            this.RibbonControl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.RibbonControl.MaxItemId = 11;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            // 
            // RibbonControl.SearchEditItem
            // 
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(908, 160);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.ProyectoTabPane);
            this.ClientPanel.Location = new System.Drawing.Point(0, 160);
            this.ClientPanel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.ClientPanel.Size = new System.Drawing.Size(908, 519);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "Proyectos";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItem2);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItem1);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Opciones";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Recargar Informacion";
            this.barButtonItem2.Id = 10;
            this.barButtonItem2.ImageOptions.Image = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.update;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Exportar a Excel";
            this.barButtonItem1.Id = 9;
            this.barButtonItem1.ImageOptions.Image = global::LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources._2;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // ProyectosGridControl
            // 
            this.ProyectosGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProyectosGridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ProyectosGridControl.Location = new System.Drawing.Point(0, 0);
            this.ProyectosGridControl.MainView = this.ProyectosGridView;
            this.ProyectosGridControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ProyectosGridControl.MenuManager = this.RibbonControl;
            this.ProyectosGridControl.Name = "ProyectosGridControl";
            this.ProyectosGridControl.Size = new System.Drawing.Size(908, 486);
            this.ProyectosGridControl.TabIndex = 0;
            this.ProyectosGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ProyectosGridView});
            // 
            // ProyectosGridView
            // 
            this.ProyectosGridView.DetailHeight = 431;
            this.ProyectosGridView.GridControl = this.ProyectosGridControl;
            this.ProyectosGridView.Name = "ProyectosGridView";
            this.ProyectosGridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.ProyectosGridView_RowCellStyle);
            // 
            // ProyectoTabPane
            // 
            this.ProyectoTabPane.Controls.Add(this.ProyectosTab);
            this.ProyectoTabPane.Controls.Add(this.AuditanetTab);
            this.ProyectoTabPane.Controls.Add(this.GuardataTab);
            this.ProyectoTabPane.Controls.Add(this.PagosProveedoresTab);
            this.ProyectoTabPane.Controls.Add(this.PagosClientesTab);
            this.ProyectoTabPane.Controls.Add(this.CancelaNETTab);
            this.ProyectoTabPane.Controls.Add(this.ContaNETTab);
            this.ProyectoTabPane.Controls.Add(this.ValidanetTab);
            this.ProyectoTabPane.Controls.Add(this.InvertTab);
            this.ProyectoTabPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProyectoTabPane.Location = new System.Drawing.Point(0, 0);
            this.ProyectoTabPane.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ProyectoTabPane.Name = "ProyectoTabPane";
            this.ProyectoTabPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.ProyectosTab,
            this.AuditanetTab,
            this.GuardataTab,
            this.PagosProveedoresTab,
            this.PagosClientesTab,
            this.CancelaNETTab,
            this.ContaNETTab,
            this.ValidanetTab,
            this.InvertTab});
            this.ProyectoTabPane.RegularSize = new System.Drawing.Size(908, 519);
            this.ProyectoTabPane.SelectedPage = this.ProyectosTab;
            this.ProyectoTabPane.Size = new System.Drawing.Size(908, 519);
            this.ProyectoTabPane.TabIndex = 1;
            this.ProyectoTabPane.Text = "tabPane1";
            // 
            // ProyectosTab
            // 
            this.ProyectosTab.Caption = "Proyectos General";
            this.ProyectosTab.Controls.Add(this.ProyectosGridControl);
            this.ProyectosTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ProyectosTab.Name = "ProyectosTab";
            this.ProyectosTab.Size = new System.Drawing.Size(908, 486);
            // 
            // AuditanetTab
            // 
            this.AuditanetTab.Caption = "AuditaNET";
            this.AuditanetTab.Controls.Add(this.AuditanetGC);
            this.AuditanetTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.AuditanetTab.Name = "AuditanetTab";
            this.AuditanetTab.Size = new System.Drawing.Size(908, 478);
            // 
            // AuditanetGC
            // 
            this.AuditanetGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AuditanetGC.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.EmpresaProyecto,
            this.ANIOEmpresa,
            this.MesEmpresa,
            this.EstatusEmpresa,
            this.CantidadEmpresa,
            this.OrigenEmpresa,
            this.TipoComprobanteEmpresa});
            this.AuditanetGC.Location = new System.Drawing.Point(0, 0);
            this.AuditanetGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.AuditanetGC.MenuManager = this.RibbonControl;
            this.AuditanetGC.Name = "AuditanetGC";
            this.AuditanetGC.OptionsDataField.RowHeaderWidth = 117;
            this.AuditanetGC.OptionsView.RowTreeOffset = 24;
            this.AuditanetGC.OptionsView.RowTreeWidth = 117;
            this.AuditanetGC.Size = new System.Drawing.Size(908, 478);
            this.AuditanetGC.TabIndex = 0;
            // 
            // EmpresaProyecto
            // 
            this.EmpresaProyecto.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.EmpresaProyecto.AreaIndex = 0;
            this.EmpresaProyecto.Caption = "Empresas";
            this.EmpresaProyecto.FieldName = "Empresa";
            this.EmpresaProyecto.MinWidth = 23;
            this.EmpresaProyecto.Name = "EmpresaProyecto";
            this.EmpresaProyecto.Width = 117;
            // 
            // ANIOEmpresa
            // 
            this.ANIOEmpresa.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.ANIOEmpresa.AreaIndex = 0;
            this.ANIOEmpresa.Caption = "Año";
            this.ANIOEmpresa.FieldName = "ANIO";
            this.ANIOEmpresa.MinWidth = 23;
            this.ANIOEmpresa.Name = "ANIOEmpresa";
            this.ANIOEmpresa.Width = 117;
            // 
            // MesEmpresa
            // 
            this.MesEmpresa.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.MesEmpresa.AreaIndex = 1;
            this.MesEmpresa.Caption = "Mes";
            this.MesEmpresa.FieldName = "MES";
            this.MesEmpresa.MinWidth = 23;
            this.MesEmpresa.Name = "MesEmpresa";
            this.MesEmpresa.Width = 117;
            // 
            // EstatusEmpresa
            // 
            this.EstatusEmpresa.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.EstatusEmpresa.AreaIndex = 4;
            this.EstatusEmpresa.Caption = "Estatus";
            this.EstatusEmpresa.FieldName = "Estatus";
            this.EstatusEmpresa.MinWidth = 23;
            this.EstatusEmpresa.Name = "EstatusEmpresa";
            this.EstatusEmpresa.Width = 117;
            // 
            // CantidadEmpresa
            // 
            this.CantidadEmpresa.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
            this.CantidadEmpresa.AreaIndex = 0;
            this.CantidadEmpresa.Caption = "Cantidad";
            this.CantidadEmpresa.FieldName = "CANTIDAD";
            this.CantidadEmpresa.MinWidth = 23;
            this.CantidadEmpresa.Name = "CantidadEmpresa";
            this.CantidadEmpresa.Width = 117;
            // 
            // OrigenEmpresa
            // 
            this.OrigenEmpresa.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.OrigenEmpresa.AreaIndex = 2;
            this.OrigenEmpresa.Caption = "Origen";
            this.OrigenEmpresa.FieldName = "ORIGENSAT";
            this.OrigenEmpresa.MinWidth = 23;
            this.OrigenEmpresa.Name = "OrigenEmpresa";
            this.OrigenEmpresa.Width = 117;
            // 
            // TipoComprobanteEmpresa
            // 
            this.TipoComprobanteEmpresa.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.TipoComprobanteEmpresa.AreaIndex = 3;
            this.TipoComprobanteEmpresa.Caption = "Tipo Comprobante";
            this.TipoComprobanteEmpresa.FieldName = "TIPOCOMPROBANTESAT";
            this.TipoComprobanteEmpresa.MinWidth = 23;
            this.TipoComprobanteEmpresa.Name = "TipoComprobanteEmpresa";
            this.TipoComprobanteEmpresa.Width = 117;
            // 
            // GuardataTab
            // 
            this.GuardataTab.Caption = "Guardata";
            this.GuardataTab.Controls.Add(this.GuardataGC);
            this.GuardataTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GuardataTab.Name = "GuardataTab";
            this.GuardataTab.Size = new System.Drawing.Size(908, 478);
            // 
            // GuardataGC
            // 
            this.GuardataGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GuardataGC.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.EmpresaGD,
            this.ANIOGD,
            this.MESGD,
            this.EstatusGD,
            this.CantidadGD,
            this.OrigenGD,
            this.TipoComprobanteGD});
            this.GuardataGC.Location = new System.Drawing.Point(0, 0);
            this.GuardataGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GuardataGC.MenuManager = this.RibbonControl;
            this.GuardataGC.Name = "GuardataGC";
            this.GuardataGC.OptionsDataField.RowHeaderWidth = 117;
            this.GuardataGC.OptionsView.RowTreeOffset = 24;
            this.GuardataGC.OptionsView.RowTreeWidth = 117;
            this.GuardataGC.Size = new System.Drawing.Size(908, 478);
            this.GuardataGC.TabIndex = 0;
            // 
            // EmpresaGD
            // 
            this.EmpresaGD.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.EmpresaGD.AreaIndex = 0;
            this.EmpresaGD.Caption = "Empresa";
            this.EmpresaGD.FieldName = "Empresa";
            this.EmpresaGD.MinWidth = 23;
            this.EmpresaGD.Name = "EmpresaGD";
            this.EmpresaGD.Width = 117;
            // 
            // ANIOGD
            // 
            this.ANIOGD.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.ANIOGD.AreaIndex = 0;
            this.ANIOGD.Caption = "Año";
            this.ANIOGD.FieldName = "ANIO";
            this.ANIOGD.MinWidth = 23;
            this.ANIOGD.Name = "ANIOGD";
            this.ANIOGD.Width = 117;
            // 
            // MESGD
            // 
            this.MESGD.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.MESGD.AreaIndex = 1;
            this.MESGD.Caption = "Mes";
            this.MESGD.FieldName = "MES";
            this.MESGD.MinWidth = 23;
            this.MESGD.Name = "MESGD";
            this.MESGD.Width = 117;
            // 
            // EstatusGD
            // 
            this.EstatusGD.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.EstatusGD.AreaIndex = 4;
            this.EstatusGD.Caption = "Estatus";
            this.EstatusGD.FieldName = "Estatus";
            this.EstatusGD.MinWidth = 23;
            this.EstatusGD.Name = "EstatusGD";
            this.EstatusGD.Width = 117;
            // 
            // CantidadGD
            // 
            this.CantidadGD.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
            this.CantidadGD.AreaIndex = 0;
            this.CantidadGD.Caption = "Cantidad";
            this.CantidadGD.FieldName = "CANTIDAD";
            this.CantidadGD.MinWidth = 23;
            this.CantidadGD.Name = "CantidadGD";
            this.CantidadGD.Width = 117;
            // 
            // OrigenGD
            // 
            this.OrigenGD.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.OrigenGD.AreaIndex = 2;
            this.OrigenGD.Caption = "Origen";
            this.OrigenGD.FieldName = "ORIGEN";
            this.OrigenGD.MinWidth = 23;
            this.OrigenGD.Name = "OrigenGD";
            this.OrigenGD.Width = 117;
            // 
            // TipoComprobanteGD
            // 
            this.TipoComprobanteGD.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.TipoComprobanteGD.AreaIndex = 3;
            this.TipoComprobanteGD.Caption = "Tipo Comprobante";
            this.TipoComprobanteGD.FieldName = "TIPOCOMPROBANTE";
            this.TipoComprobanteGD.MinWidth = 23;
            this.TipoComprobanteGD.Name = "TipoComprobanteGD";
            this.TipoComprobanteGD.Width = 117;
            // 
            // PagosProveedoresTab
            // 
            this.PagosProveedoresTab.Caption = "Pagos Proveedores";
            this.PagosProveedoresTab.Controls.Add(this.ProveedoresGC);
            this.PagosProveedoresTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PagosProveedoresTab.Name = "PagosProveedoresTab";
            this.PagosProveedoresTab.Size = new System.Drawing.Size(908, 478);
            // 
            // ProveedoresGC
            // 
            this.ProveedoresGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProveedoresGC.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.RFCProveedores,
            this.ANIOProveedores,
            this.MESProveedores,
            this.CANTIDADProveedores,
            this.SEMAFOROProveedores});
            this.ProveedoresGC.Location = new System.Drawing.Point(0, 0);
            this.ProveedoresGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ProveedoresGC.MenuManager = this.RibbonControl;
            this.ProveedoresGC.Name = "ProveedoresGC";
            this.ProveedoresGC.OptionsDataField.RowHeaderWidth = 117;
            this.ProveedoresGC.OptionsView.RowTreeOffset = 24;
            this.ProveedoresGC.OptionsView.RowTreeWidth = 117;
            this.ProveedoresGC.Size = new System.Drawing.Size(908, 478);
            this.ProveedoresGC.TabIndex = 0;
            // 
            // RFCProveedores
            // 
            this.RFCProveedores.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.RFCProveedores.AreaIndex = 0;
            this.RFCProveedores.Caption = "RFC";
            this.RFCProveedores.FieldName = "RFCEMPRESA";
            this.RFCProveedores.MinWidth = 23;
            this.RFCProveedores.Name = "RFCProveedores";
            this.RFCProveedores.Width = 131;
            // 
            // ANIOProveedores
            // 
            this.ANIOProveedores.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.ANIOProveedores.AreaIndex = 0;
            this.ANIOProveedores.Caption = "Año";
            this.ANIOProveedores.FieldName = "ANIO";
            this.ANIOProveedores.MinWidth = 23;
            this.ANIOProveedores.Name = "ANIOProveedores";
            this.ANIOProveedores.Width = 117;
            // 
            // MESProveedores
            // 
            this.MESProveedores.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.MESProveedores.AreaIndex = 1;
            this.MESProveedores.Caption = "Mes";
            this.MESProveedores.FieldName = "MES";
            this.MESProveedores.MinWidth = 23;
            this.MESProveedores.Name = "MESProveedores";
            this.MESProveedores.Width = 117;
            // 
            // CANTIDADProveedores
            // 
            this.CANTIDADProveedores.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
            this.CANTIDADProveedores.AreaIndex = 0;
            this.CANTIDADProveedores.Caption = "Cantidad";
            this.CANTIDADProveedores.FieldName = "CANTIDAD";
            this.CANTIDADProveedores.MinWidth = 23;
            this.CANTIDADProveedores.Name = "CANTIDADProveedores";
            this.CANTIDADProveedores.Width = 117;
            // 
            // SEMAFOROProveedores
            // 
            this.SEMAFOROProveedores.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.SEMAFOROProveedores.AreaIndex = 2;
            this.SEMAFOROProveedores.Caption = "SEMAFORO";
            this.SEMAFOROProveedores.FieldName = "SEMAFORO";
            this.SEMAFOROProveedores.MinWidth = 23;
            this.SEMAFOROProveedores.Name = "SEMAFOROProveedores";
            this.SEMAFOROProveedores.Width = 222;
            // 
            // PagosClientesTab
            // 
            this.PagosClientesTab.Caption = "Pagos Clientes";
            this.PagosClientesTab.Controls.Add(this.ClientesGC);
            this.PagosClientesTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PagosClientesTab.Name = "PagosClientesTab";
            this.PagosClientesTab.Size = new System.Drawing.Size(908, 478);
            // 
            // ClientesGC
            // 
            this.ClientesGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ClientesGC.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.RFCClientes,
            this.ANIOClientes,
            this.MESClientes,
            this.CANTIDADClientes,
            this.SEMAFOROClientes});
            this.ClientesGC.Location = new System.Drawing.Point(0, 0);
            this.ClientesGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ClientesGC.MenuManager = this.RibbonControl;
            this.ClientesGC.Name = "ClientesGC";
            this.ClientesGC.OptionsDataField.RowHeaderWidth = 117;
            this.ClientesGC.OptionsView.RowTreeOffset = 24;
            this.ClientesGC.OptionsView.RowTreeWidth = 117;
            this.ClientesGC.Size = new System.Drawing.Size(908, 478);
            this.ClientesGC.TabIndex = 0;
            // 
            // RFCClientes
            // 
            this.RFCClientes.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.RFCClientes.AreaIndex = 0;
            this.RFCClientes.Caption = "RFC";
            this.RFCClientes.FieldName = "RFCEMPRESA";
            this.RFCClientes.MinWidth = 23;
            this.RFCClientes.Name = "RFCClientes";
            this.RFCClientes.Width = 117;
            // 
            // ANIOClientes
            // 
            this.ANIOClientes.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.ANIOClientes.AreaIndex = 0;
            this.ANIOClientes.Caption = "Año";
            this.ANIOClientes.FieldName = "ANIO";
            this.ANIOClientes.MinWidth = 23;
            this.ANIOClientes.Name = "ANIOClientes";
            this.ANIOClientes.Width = 117;
            // 
            // MESClientes
            // 
            this.MESClientes.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.MESClientes.AreaIndex = 1;
            this.MESClientes.Caption = "Mes";
            this.MESClientes.FieldName = "MES";
            this.MESClientes.MinWidth = 23;
            this.MESClientes.Name = "MESClientes";
            this.MESClientes.Width = 117;
            // 
            // CANTIDADClientes
            // 
            this.CANTIDADClientes.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
            this.CANTIDADClientes.AreaIndex = 0;
            this.CANTIDADClientes.Caption = "Cantidad";
            this.CANTIDADClientes.FieldName = "CANTIDAD";
            this.CANTIDADClientes.MinWidth = 23;
            this.CANTIDADClientes.Name = "CANTIDADClientes";
            this.CANTIDADClientes.Width = 117;
            // 
            // SEMAFOROClientes
            // 
            this.SEMAFOROClientes.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.SEMAFOROClientes.AreaIndex = 2;
            this.SEMAFOROClientes.Caption = "SEMAFORO";
            this.SEMAFOROClientes.FieldName = "SEMAFORO";
            this.SEMAFOROClientes.MinWidth = 23;
            this.SEMAFOROClientes.Name = "SEMAFOROClientes";
            this.SEMAFOROClientes.Width = 222;
            // 
            // CancelaNETTab
            // 
            this.CancelaNETTab.Caption = "Cancelanet";
            this.CancelaNETTab.Controls.Add(this.CancelanetGC);
            this.CancelaNETTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CancelaNETTab.Name = "CancelaNETTab";
            this.CancelaNETTab.Size = new System.Drawing.Size(908, 478);
            // 
            // CancelanetGC
            // 
            this.CancelanetGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CancelanetGC.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.RFCCancela,
            this.ANIOCancela,
            this.MESCancela,
            this.CANTIDADCancela,
            this.EstatusCancela});
            this.CancelanetGC.Location = new System.Drawing.Point(0, 0);
            this.CancelanetGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CancelanetGC.MenuManager = this.RibbonControl;
            this.CancelanetGC.Name = "CancelanetGC";
            this.CancelanetGC.OptionsDataField.RowHeaderWidth = 117;
            this.CancelanetGC.OptionsView.RowTreeOffset = 24;
            this.CancelanetGC.OptionsView.RowTreeWidth = 117;
            this.CancelanetGC.Size = new System.Drawing.Size(908, 478);
            this.CancelanetGC.TabIndex = 0;
            // 
            // RFCCancela
            // 
            this.RFCCancela.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.RFCCancela.AreaIndex = 0;
            this.RFCCancela.Caption = "RFC";
            this.RFCCancela.FieldName = "RFCReceptor";
            this.RFCCancela.MinWidth = 23;
            this.RFCCancela.Name = "RFCCancela";
            this.RFCCancela.Width = 117;
            // 
            // ANIOCancela
            // 
            this.ANIOCancela.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.ANIOCancela.AreaIndex = 0;
            this.ANIOCancela.Caption = "Año";
            this.ANIOCancela.FieldName = "ANIO";
            this.ANIOCancela.MinWidth = 23;
            this.ANIOCancela.Name = "ANIOCancela";
            this.ANIOCancela.Width = 117;
            // 
            // MESCancela
            // 
            this.MESCancela.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.MESCancela.AreaIndex = 1;
            this.MESCancela.Caption = "Mes";
            this.MESCancela.FieldName = "MES";
            this.MESCancela.MinWidth = 23;
            this.MESCancela.Name = "MESCancela";
            this.MESCancela.Width = 117;
            // 
            // CANTIDADCancela
            // 
            this.CANTIDADCancela.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
            this.CANTIDADCancela.AreaIndex = 0;
            this.CANTIDADCancela.Caption = "Cantidad";
            this.CANTIDADCancela.FieldName = "CANTIDAD";
            this.CANTIDADCancela.MinWidth = 23;
            this.CANTIDADCancela.Name = "CANTIDADCancela";
            this.CANTIDADCancela.Width = 117;
            // 
            // EstatusCancela
            // 
            this.EstatusCancela.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.EstatusCancela.AreaIndex = 2;
            this.EstatusCancela.Caption = "Estatus Cancelacion";
            this.EstatusCancela.FieldName = "ESTATUS";
            this.EstatusCancela.MinWidth = 23;
            this.EstatusCancela.Name = "EstatusCancela";
            this.EstatusCancela.Width = 117;
            // 
            // ContaNETTab
            // 
            this.ContaNETTab.Caption = "ContaNET";
            this.ContaNETTab.Controls.Add(this.ContanetGC);
            this.ContaNETTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ContaNETTab.Name = "ContaNETTab";
            this.ContaNETTab.Size = new System.Drawing.Size(908, 478);
            // 
            // ContanetGC
            // 
            this.ContanetGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContanetGC.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.RFCPolizas,
            this.ANIOPoliza,
            this.MESPoliza,
            this.CANTIDADPoliza});
            this.ContanetGC.Location = new System.Drawing.Point(0, 0);
            this.ContanetGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ContanetGC.MenuManager = this.RibbonControl;
            this.ContanetGC.Name = "ContanetGC";
            this.ContanetGC.OptionsDataField.RowHeaderWidth = 117;
            this.ContanetGC.OptionsView.RowTreeOffset = 24;
            this.ContanetGC.OptionsView.RowTreeWidth = 117;
            this.ContanetGC.Size = new System.Drawing.Size(908, 478);
            this.ContanetGC.TabIndex = 0;
            // 
            // RFCPolizas
            // 
            this.RFCPolizas.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.RFCPolizas.AreaIndex = 0;
            this.RFCPolizas.Caption = "RFC";
            this.RFCPolizas.FieldName = "RFCContribuyente";
            this.RFCPolizas.MinWidth = 23;
            this.RFCPolizas.Name = "RFCPolizas";
            this.RFCPolizas.Width = 117;
            // 
            // ANIOPoliza
            // 
            this.ANIOPoliza.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.ANIOPoliza.AreaIndex = 0;
            this.ANIOPoliza.Caption = "Año";
            this.ANIOPoliza.FieldName = "ANIO";
            this.ANIOPoliza.MinWidth = 23;
            this.ANIOPoliza.Name = "ANIOPoliza";
            this.ANIOPoliza.Width = 117;
            // 
            // MESPoliza
            // 
            this.MESPoliza.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
            this.MESPoliza.AreaIndex = 1;
            this.MESPoliza.Caption = "Mes";
            this.MESPoliza.FieldName = "MES";
            this.MESPoliza.MinWidth = 23;
            this.MESPoliza.Name = "MESPoliza";
            this.MESPoliza.Width = 117;
            // 
            // CANTIDADPoliza
            // 
            this.CANTIDADPoliza.Area = DevExpress.XtraPivotGrid.PivotArea.DataArea;
            this.CANTIDADPoliza.AreaIndex = 0;
            this.CANTIDADPoliza.Caption = "Cantidad";
            this.CANTIDADPoliza.FieldName = "CANTIDAD";
            this.CANTIDADPoliza.MinWidth = 23;
            this.CANTIDADPoliza.Name = "CANTIDADPoliza";
            this.CANTIDADPoliza.Width = 117;
            // 
            // ValidanetTab
            // 
            this.ValidanetTab.Caption = "ValidaNET";
            this.ValidanetTab.Controls.Add(this.ValidanetGC);
            this.ValidanetTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ValidanetTab.Name = "ValidanetTab";
            this.ValidanetTab.Size = new System.Drawing.Size(908, 478);
            // 
            // ValidanetGC
            // 
            this.ValidanetGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ValidanetGC.Location = new System.Drawing.Point(0, 0);
            this.ValidanetGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ValidanetGC.MenuManager = this.RibbonControl;
            this.ValidanetGC.Name = "ValidanetGC";
            this.ValidanetGC.OptionsDataField.RowHeaderWidth = 117;
            this.ValidanetGC.OptionsView.RowTreeOffset = 24;
            this.ValidanetGC.OptionsView.RowTreeWidth = 117;
            this.ValidanetGC.Size = new System.Drawing.Size(908, 478);
            this.ValidanetGC.TabIndex = 0;
            // 
            // InvertTab
            // 
            this.InvertTab.Caption = "InvertXML";
            this.InvertTab.Controls.Add(this.InvertGC);
            this.InvertTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.InvertTab.Name = "InvertTab";
            this.InvertTab.Size = new System.Drawing.Size(908, 478);
            // 
            // InvertGC
            // 
            this.InvertGC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InvertGC.Location = new System.Drawing.Point(0, 0);
            this.InvertGC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.InvertGC.MenuManager = this.RibbonControl;
            this.InvertGC.Name = "InvertGC";
            this.InvertGC.OptionsDataField.RowHeaderWidth = 117;
            this.InvertGC.OptionsView.RowTreeOffset = 24;
            this.InvertGC.OptionsView.RowTreeWidth = 117;
            this.InvertGC.Size = new System.Drawing.Size(908, 478);
            this.InvertGC.TabIndex = 0;
            // 
            // pivotGridField3
            // 
            this.pivotGridField3.AreaIndex = 0;
            this.pivotGridField3.Name = "pivotGridField3";
            // 
            // pivotGridField4
            // 
            this.pivotGridField4.AreaIndex = 0;
            this.pivotGridField4.Name = "pivotGridField4";
            // 
            // pivotGridField1
            // 
            this.pivotGridField1.AreaIndex = 0;
            this.pivotGridField1.Name = "pivotGridField1";
            // 
            // xANC750010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 716);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC750010.IconOptions.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "xANC750010";
            this.Text = "xANC750010";
            this.Load += new System.EventHandler(this.xANC750010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProyectosGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProyectosGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProyectoTabPane)).EndInit();
            this.ProyectoTabPane.ResumeLayout(false);
            this.ProyectosTab.ResumeLayout(false);
            this.AuditanetTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AuditanetGC)).EndInit();
            this.GuardataTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GuardataGC)).EndInit();
            this.PagosProveedoresTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ProveedoresGC)).EndInit();
            this.PagosClientesTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ClientesGC)).EndInit();
            this.CancelaNETTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CancelanetGC)).EndInit();
            this.ContaNETTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ContanetGC)).EndInit();
            this.ValidanetTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ValidanetGC)).EndInit();
            this.InvertTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InvertGC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
