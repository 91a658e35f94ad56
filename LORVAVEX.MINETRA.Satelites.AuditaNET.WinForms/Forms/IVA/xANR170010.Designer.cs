namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    partial class xANR170010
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANR170010));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.CompanyNameComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.YearsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.MonthsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.CalculateSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.LastUpdateLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.GenerateAtDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.CFDIGridControl = new DevExpress.XtraGrid.GridControl();
            this.CFDIGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.SumAcargoLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.SumAcreditableLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.SumRetenidoLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.RunCalcBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.SyncPortalBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.OpenXMLBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.OpenPDFBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExportXMLBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExportPDFBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExportarExcelButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyNameComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CFDIGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CFDIGridView)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.RunCalcBarButtonItem,
            this.SyncPortalBarButtonItem,
            this.OpenXMLBarButtonItem,
            this.OpenPDFBarButtonItem,
            this.ExportXMLBarButtonItem,
            this.ExportPDFBarButtonItem,
            this.ExportarExcelButtonItem});
            this.RibbonControl.MaxItemId = 19;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Far;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(1296, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.tableLayoutPanel2);
            this.ClientPanel.Controls.Add(this.tableLayoutPanel1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(1296, 547);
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
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.CFDIGridControl, 0, 1);
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1296, 476);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelControl1);
            this.flowLayoutPanel1.Controls.Add(this.CompanyNameComboBoxEdit);
            this.flowLayoutPanel1.Controls.Add(this.labelControl2);
            this.flowLayoutPanel1.Controls.Add(this.YearsComboBoxEdit);
            this.flowLayoutPanel1.Controls.Add(this.labelControl4);
            this.flowLayoutPanel1.Controls.Add(this.MonthsComboBoxEdit);
            this.flowLayoutPanel1.Controls.Add(this.CalculateSimpleButton);
            this.flowLayoutPanel1.Controls.Add(this.labelControl5);
            this.flowLayoutPanel1.Controls.Add(this.labelControl3);
            this.flowLayoutPanel1.Controls.Add(this.LastUpdateLabelControl);
            this.flowLayoutPanel1.Controls.Add(this.GenerateAtDateEdit);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1290, 29);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(3, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(41, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Empresa";
            // 
            // CompanyNameComboBoxEdit
            // 
            this.CompanyNameComboBoxEdit.Location = new System.Drawing.Point(50, 3);
            this.CompanyNameComboBoxEdit.MenuManager = this.RibbonControl;
            this.CompanyNameComboBoxEdit.Name = "CompanyNameComboBoxEdit";
            this.CompanyNameComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CompanyNameComboBoxEdit.Properties.ReadOnly = true;
            this.CompanyNameComboBoxEdit.Size = new System.Drawing.Size(180, 20);
            this.CompanyNameComboBoxEdit.TabIndex = 1;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(236, 3);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(19, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Año";
            // 
            // YearsComboBoxEdit
            // 
            this.YearsComboBoxEdit.Location = new System.Drawing.Point(261, 3);
            this.YearsComboBoxEdit.MenuManager = this.RibbonControl;
            this.YearsComboBoxEdit.Name = "YearsComboBoxEdit";
            this.YearsComboBoxEdit.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.YearsComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.YearsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.YearsComboBoxEdit.Properties.CaseSensitiveSearch = true;
            this.YearsComboBoxEdit.Properties.EditFormat.FormatString = "n0";
            this.YearsComboBoxEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.YearsComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.YearsComboBoxEdit.Size = new System.Drawing.Size(111, 20);
            this.YearsComboBoxEdit.TabIndex = 7;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(378, 3);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(19, 13);
            this.labelControl4.TabIndex = 8;
            this.labelControl4.Text = "Mes";
            // 
            // MonthsComboBoxEdit
            // 
            this.MonthsComboBoxEdit.Location = new System.Drawing.Point(403, 3);
            this.MonthsComboBoxEdit.MenuManager = this.RibbonControl;
            this.MonthsComboBoxEdit.Name = "MonthsComboBoxEdit";
            this.MonthsComboBoxEdit.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.MonthsComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.MonthsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.MonthsComboBoxEdit.Properties.CaseSensitiveSearch = true;
            this.MonthsComboBoxEdit.Properties.EditFormat.FormatString = "n0";
            this.MonthsComboBoxEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.MonthsComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.MonthsComboBoxEdit.Size = new System.Drawing.Size(111, 20);
            this.MonthsComboBoxEdit.TabIndex = 9;
            // 
            // CalculateSimpleButton
            // 
            this.CalculateSimpleButton.Location = new System.Drawing.Point(520, 3);
            this.CalculateSimpleButton.Name = "CalculateSimpleButton";
            this.CalculateSimpleButton.Size = new System.Drawing.Size(150, 20);
            this.CalculateSimpleButton.TabIndex = 4;
            this.CalculateSimpleButton.Text = "Buscar";
            this.CalculateSimpleButton.Click += new System.EventHandler(this.CalculateSimpleButton_Click);
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl5.Appearance.Options.UseFont = true;
            this.labelControl5.Location = new System.Drawing.Point(676, 3);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(149, 13);
            this.labelControl5.TabIndex = 10;
            this.labelControl5.Text = "Valores convertidos a MXN";
            this.labelControl5.Visible = false;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(831, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(149, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "Última Actualización del Portal: ";
            // 
            // LastUpdateLabelControl
            // 
            this.LastUpdateLabelControl.Location = new System.Drawing.Point(986, 3);
            this.LastUpdateLabelControl.Name = "LastUpdateLabelControl";
            this.LastUpdateLabelControl.Size = new System.Drawing.Size(60, 13);
            this.LastUpdateLabelControl.TabIndex = 11;
            this.LastUpdateLabelControl.Text = "dd/MM/yyyy";
            // 
            // GenerateAtDateEdit
            // 
            this.GenerateAtDateEdit.EditValue = null;
            this.GenerateAtDateEdit.Location = new System.Drawing.Point(1052, 3);
            this.GenerateAtDateEdit.MenuManager = this.RibbonControl;
            this.GenerateAtDateEdit.Name = "GenerateAtDateEdit";
            this.GenerateAtDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.GenerateAtDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.GenerateAtDateEdit.Properties.ReadOnly = true;
            this.GenerateAtDateEdit.Size = new System.Drawing.Size(113, 20);
            this.GenerateAtDateEdit.TabIndex = 6;
            this.GenerateAtDateEdit.Visible = false;
            // 
            // CFDIGridControl
            // 
            this.CFDIGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CFDIGridControl.Location = new System.Drawing.Point(3, 38);
            this.CFDIGridControl.MainView = this.CFDIGridView;
            this.CFDIGridControl.MenuManager = this.RibbonControl;
            this.CFDIGridControl.Name = "CFDIGridControl";
            this.CFDIGridControl.Size = new System.Drawing.Size(1290, 430);
            this.CFDIGridControl.TabIndex = 0;
            this.CFDIGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.CFDIGridView});
            // 
            // CFDIGridView
            // 
            this.CFDIGridView.GridControl = this.CFDIGridControl;
            this.CFDIGridView.Name = "CFDIGridView";
            this.CFDIGridView.OptionsSelection.MultiSelect = true;
            this.CFDIGridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.CFDIGridView.OptionsView.ShowFooter = true;
            this.CFDIGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.86416F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.13584F));
            this.tableLayoutPanel2.Controls.Add(this.labelControl6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.SumAcargoLabelControl, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelControl7, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.SumAcreditableLabelControl, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.SumRetenidoLabelControl, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelControl8, 0, 2);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 478);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1293, 129);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(4, 4);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(623, 13);
            this.labelControl6.TabIndex = 0;
            this.labelControl6.Text = "IVA a cargo = IVA 16% de facturas PUE + IVA 8% de facturas PUE + IVA 16% de pagos realizados + IVA 8% de pagos realizado";
            // 
            // SumAcargoLabelControl
            // 
            this.SumAcargoLabelControl.Location = new System.Drawing.Point(686, 4);
            this.SumAcargoLabelControl.Name = "SumAcargoLabelControl";
            this.SumAcargoLabelControl.Size = new System.Drawing.Size(28, 13);
            this.SumAcargoLabelControl.TabIndex = 3;
            this.SumAcargoLabelControl.Text = "$0.00";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(4, 24);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(640, 13);
            this.labelControl7.TabIndex = 1;
            this.labelControl7.Text = "IVA acreditable = IVA 16% de facturas PUE + IVA 8% de facturas PUE + IVA 16% de pagos realizados + IVA 8% de pagos realizado";
            // 
            // SumAcreditableLabelControl
            // 
            this.SumAcreditableLabelControl.Location = new System.Drawing.Point(686, 24);
            this.SumAcreditableLabelControl.Name = "SumAcreditableLabelControl";
            this.SumAcreditableLabelControl.Size = new System.Drawing.Size(28, 13);
            this.SumAcreditableLabelControl.TabIndex = 5;
            this.SumAcreditableLabelControl.Text = "$0.00";
            // 
            // SumRetenidoLabelControl
            // 
            this.SumRetenidoLabelControl.Location = new System.Drawing.Point(686, 44);
            this.SumRetenidoLabelControl.Name = "SumRetenidoLabelControl";
            this.SumRetenidoLabelControl.Size = new System.Drawing.Size(28, 13);
            this.SumRetenidoLabelControl.TabIndex = 4;
            this.SumRetenidoLabelControl.Text = "$0.00";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(4, 44);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(384, 13);
            this.labelControl8.TabIndex = 2;
            this.labelControl8.Text = "IVA retenido = IVA de facturas PUE emitidos + IVA de pagos realizados emitidos";
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "General";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.RunCalcBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.SyncPortalBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.OpenXMLBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.OpenPDFBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.ExportXMLBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.ExportPDFBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.ExportarExcelButtonItem);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Acciones";
            // 
            // RunCalcBarButtonItem
            // 
            this.RunCalcBarButtonItem.Caption = "Calcular IVA";
            this.RunCalcBarButtonItem.Id = 11;
            this.RunCalcBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("RunCalcBarButtonItem.ImageOptions.SvgImage")));
            this.RunCalcBarButtonItem.Name = "RunCalcBarButtonItem";
            this.RunCalcBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            toolTipTitleItem1.Text = "Calcular IVA";
            toolTipItem1.Text = "Inicia el proceso de cálculo para el IVA";
            toolTipTitleItem2.Text = "LORVAVEX Tecnología";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem2);
            superToolTip1.Items.Add(toolTipTitleItem2);
            this.RunCalcBarButtonItem.SuperTip = superToolTip1;
            this.RunCalcBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RunCalcBarButtonItem_ItemClick);
            // 
            // SyncPortalBarButtonItem
            // 
            this.SyncPortalBarButtonItem.Caption = "Sincronizar con el Portal";
            this.SyncPortalBarButtonItem.Id = 12;
            this.SyncPortalBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("SyncPortalBarButtonItem.ImageOptions.SvgImage")));
            this.SyncPortalBarButtonItem.Name = "SyncPortalBarButtonItem";
            this.SyncPortalBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.SyncPortalBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.SyncPortalBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SyncPortalBarButtonItem_ItemClick);
            // 
            // OpenXMLBarButtonItem
            // 
            this.OpenXMLBarButtonItem.Caption = "Ver XML";
            this.OpenXMLBarButtonItem.Id = 14;
            this.OpenXMLBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("OpenXMLBarButtonItem.ImageOptions.SvgImage")));
            this.OpenXMLBarButtonItem.Name = "OpenXMLBarButtonItem";
            this.OpenXMLBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.OpenXMLBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenXMLBarButtonItem_ItemClick);
            // 
            // OpenPDFBarButtonItem
            // 
            this.OpenPDFBarButtonItem.Caption = "Ver PDF";
            this.OpenPDFBarButtonItem.Id = 15;
            this.OpenPDFBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("OpenPDFBarButtonItem.ImageOptions.SvgImage")));
            this.OpenPDFBarButtonItem.Name = "OpenPDFBarButtonItem";
            this.OpenPDFBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.OpenPDFBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OpenPDFBarButtonItem_ItemClick);
            // 
            // ExportXMLBarButtonItem
            // 
            this.ExportXMLBarButtonItem.Caption = "Exportar XML";
            this.ExportXMLBarButtonItem.Id = 16;
            this.ExportXMLBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ExportXMLBarButtonItem.ImageOptions.SvgImage")));
            this.ExportXMLBarButtonItem.Name = "ExportXMLBarButtonItem";
            this.ExportXMLBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.ExportXMLBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportXMLBarButtonItem_ItemClick);
            // 
            // ExportPDFBarButtonItem
            // 
            this.ExportPDFBarButtonItem.Caption = "Exportar PDF";
            this.ExportPDFBarButtonItem.Id = 17;
            this.ExportPDFBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ExportPDFBarButtonItem.ImageOptions.SvgImage")));
            this.ExportPDFBarButtonItem.Name = "ExportPDFBarButtonItem";
            this.ExportPDFBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportPDFBarButtonItem_ItemClick);
            // 
            // ExportarExcelButtonItem
            // 
            this.ExportarExcelButtonItem.Caption = "Exportar Excel";
            this.ExportarExcelButtonItem.Id = 18;
            this.ExportarExcelButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ExportarExcelButtonItem.ImageOptions.SvgImage")));
            this.ExportarExcelButtonItem.Name = "ExportarExcelButtonItem";
            this.ExportarExcelButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportarExcelButtonItem_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 10;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // xANR170010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1296, 708);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANR170010.IconOptions.Icon")));
            this.Name = "xANR170010";
            this.Text = "Cálculo del IVA";
            this.Load += new System.EventHandler(this.xANR170010_Load);
            this.Shown += new System.EventHandler(this.xANR170010_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyNameComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearsComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CFDIGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CFDIGridView)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.BarButtonItem RunCalcBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem SyncPortalBarButtonItem;
        private DevExpress.XtraGrid.GridControl CFDIGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView CFDIGridView;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraBars.BarButtonItem OpenXMLBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem OpenPDFBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExportXMLBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExportPDFBarButtonItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit CompanyNameComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit YearsComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit MonthsComboBoxEdit;
        private DevExpress.XtraEditors.SimpleButton CalculateSimpleButton;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl LastUpdateLabelControl;
        private DevExpress.XtraEditors.DateEdit GenerateAtDateEdit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl SumAcargoLabelControl;
        private DevExpress.XtraEditors.LabelControl SumAcreditableLabelControl;
        private DevExpress.XtraEditors.LabelControl SumRetenidoLabelControl;
        private DevExpress.XtraBars.BarButtonItem ExportarExcelButtonItem;
    }
}
