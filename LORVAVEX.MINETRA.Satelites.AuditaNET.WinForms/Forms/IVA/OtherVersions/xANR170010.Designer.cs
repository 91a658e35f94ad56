namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    partial class xANR170010
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANR170010));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            CompanyNameComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            YearsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            MonthsComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            CalculateSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            LastUpdateLabelControl = new DevExpress.XtraEditors.LabelControl();
            GenerateAtDateEdit = new DevExpress.XtraEditors.DateEdit();
            CFDIGridControl = new DevExpress.XtraGrid.GridControl();
            CFDIGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            SumAcargoLabelControl = new DevExpress.XtraEditors.LabelControl();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            SumAcreditableLabelControl = new DevExpress.XtraEditors.LabelControl();
            SumRetenidoLabelControl = new DevExpress.XtraEditors.LabelControl();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            RunCalcBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            SyncPortalBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            OpenXMLBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            OpenPDFBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            ExportXMLBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            ExportPDFBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            ExportarExcelButtonItem = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)RibbonControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ClientPanel).BeginInit();
            ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GeneralSmallImageCollection).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemProgressBar1).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CompanyNameComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)YearsComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MonthsComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)GenerateAtDateEdit.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)GenerateAtDateEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CFDIGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CFDIGridView).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // RibbonControl
            // 
            RibbonControl.ApplicationButtonImageOptions.Image = (System.Drawing.Image)resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image");
            RibbonControl.ExpandCollapseItem.Id = 0;
            RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonItem1, RunCalcBarButtonItem, SyncPortalBarButtonItem, OpenXMLBarButtonItem, OpenPDFBarButtonItem, ExportXMLBarButtonItem, ExportPDFBarButtonItem, ExportarExcelButtonItem });
            RibbonControl.MaxItemId = 19;
            RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { ribbonPage1 });
            RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            RibbonControl.SearchEditItem.EditWidth = 150;
            RibbonControl.SearchEditItem.Id = -5000;
            RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            RibbonControl.Size = new System.Drawing.Size(1296, 130);
            RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            ClientPanel.Controls.Add(tableLayoutPanel2);
            ClientPanel.Controls.Add(tableLayoutPanel1);
            ClientPanel.Location = new System.Drawing.Point(0, 130);
            ClientPanel.Size = new System.Drawing.Size(1296, 547);
            // 
            // GeneralSmallImageCollection
            // 
            GeneralSmallImageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("GeneralSmallImageCollection.ImageStream");
            GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel1.Controls.Add(CFDIGridControl, 0, 1);
            tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(1296, 476);
            tableLayoutPanel1.TabIndex = 10;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(labelControl1);
            flowLayoutPanel1.Controls.Add(CompanyNameComboBoxEdit);
            flowLayoutPanel1.Controls.Add(labelControl2);
            flowLayoutPanel1.Controls.Add(YearsComboBoxEdit);
            flowLayoutPanel1.Controls.Add(labelControl4);
            flowLayoutPanel1.Controls.Add(MonthsComboBoxEdit);
            flowLayoutPanel1.Controls.Add(CalculateSimpleButton);
            flowLayoutPanel1.Controls.Add(labelControl5);
            flowLayoutPanel1.Controls.Add(labelControl3);
            flowLayoutPanel1.Controls.Add(LastUpdateLabelControl);
            flowLayoutPanel1.Controls.Add(GenerateAtDateEdit);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(1290, 29);
            flowLayoutPanel1.TabIndex = 10;
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(3, 3);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(41, 13);
            labelControl1.TabIndex = 2;
            labelControl1.Text = "Empresa";
            // 
            // CompanyNameComboBoxEdit
            // 
            CompanyNameComboBoxEdit.Location = new System.Drawing.Point(50, 3);
            CompanyNameComboBoxEdit.MenuManager = RibbonControl;
            CompanyNameComboBoxEdit.Name = "CompanyNameComboBoxEdit";
            CompanyNameComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            CompanyNameComboBoxEdit.Properties.ReadOnly = true;
            CompanyNameComboBoxEdit.Size = new System.Drawing.Size(180, 20);
            CompanyNameComboBoxEdit.TabIndex = 1;
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(236, 3);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(19, 13);
            labelControl2.TabIndex = 3;
            labelControl2.Text = "Año";
            // 
            // YearsComboBoxEdit
            // 
            YearsComboBoxEdit.Location = new System.Drawing.Point(261, 3);
            YearsComboBoxEdit.MenuManager = RibbonControl;
            YearsComboBoxEdit.Name = "YearsComboBoxEdit";
            YearsComboBoxEdit.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            YearsComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            YearsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            YearsComboBoxEdit.Properties.CaseSensitiveSearch = true;
            YearsComboBoxEdit.Properties.EditFormat.FormatString = "n0";
            YearsComboBoxEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            YearsComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            YearsComboBoxEdit.Size = new System.Drawing.Size(111, 20);
            YearsComboBoxEdit.TabIndex = 7;
            // 
            // labelControl4
            // 
            labelControl4.Location = new System.Drawing.Point(378, 3);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new System.Drawing.Size(19, 13);
            labelControl4.TabIndex = 8;
            labelControl4.Text = "Mes";
            // 
            // MonthsComboBoxEdit
            // 
            MonthsComboBoxEdit.Location = new System.Drawing.Point(403, 3);
            MonthsComboBoxEdit.MenuManager = RibbonControl;
            MonthsComboBoxEdit.Name = "MonthsComboBoxEdit";
            MonthsComboBoxEdit.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            MonthsComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            MonthsComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            MonthsComboBoxEdit.Properties.CaseSensitiveSearch = true;
            MonthsComboBoxEdit.Properties.EditFormat.FormatString = "n0";
            MonthsComboBoxEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            MonthsComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            MonthsComboBoxEdit.Size = new System.Drawing.Size(111, 20);
            MonthsComboBoxEdit.TabIndex = 9;
            // 
            // CalculateSimpleButton
            // 
            CalculateSimpleButton.Location = new System.Drawing.Point(520, 3);
            CalculateSimpleButton.Name = "CalculateSimpleButton";
            CalculateSimpleButton.Size = new System.Drawing.Size(150, 20);
            CalculateSimpleButton.TabIndex = 4;
            CalculateSimpleButton.Text = "Buscar";
            CalculateSimpleButton.Click += CalculateSimpleButton_Click;
            // 
            // labelControl5
            // 
            labelControl5.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            labelControl5.Appearance.Options.UseFont = true;
            labelControl5.Location = new System.Drawing.Point(676, 3);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new System.Drawing.Size(149, 13);
            labelControl5.TabIndex = 10;
            labelControl5.Text = "Valores convertidos a MXN";
            labelControl5.Visible = false;
            // 
            // labelControl3
            // 
            labelControl3.Location = new System.Drawing.Point(831, 3);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new System.Drawing.Size(149, 13);
            labelControl3.TabIndex = 5;
            labelControl3.Text = "Última Actualización del Portal: ";
            // 
            // LastUpdateLabelControl
            // 
            LastUpdateLabelControl.Location = new System.Drawing.Point(986, 3);
            LastUpdateLabelControl.Name = "LastUpdateLabelControl";
            LastUpdateLabelControl.Size = new System.Drawing.Size(60, 13);
            LastUpdateLabelControl.TabIndex = 11;
            LastUpdateLabelControl.Text = "dd/MM/yyyy";
            // 
            // GenerateAtDateEdit
            // 
            GenerateAtDateEdit.EditValue = null;
            GenerateAtDateEdit.Location = new System.Drawing.Point(1052, 3);
            GenerateAtDateEdit.MenuManager = RibbonControl;
            GenerateAtDateEdit.Name = "GenerateAtDateEdit";
            GenerateAtDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            GenerateAtDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            GenerateAtDateEdit.Properties.ReadOnly = true;
            GenerateAtDateEdit.Size = new System.Drawing.Size(113, 20);
            GenerateAtDateEdit.TabIndex = 6;
            GenerateAtDateEdit.Visible = false;
            // 
            // CFDIGridControl
            // 
            CFDIGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            CFDIGridControl.Location = new System.Drawing.Point(3, 38);
            CFDIGridControl.MainView = CFDIGridView;
            CFDIGridControl.MenuManager = RibbonControl;
            CFDIGridControl.Name = "CFDIGridControl";
            CFDIGridControl.Size = new System.Drawing.Size(1290, 430);
            CFDIGridControl.TabIndex = 0;
            CFDIGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { CFDIGridView });
            // 
            // CFDIGridView
            // 
            CFDIGridView.GridControl = CFDIGridControl;
            CFDIGridView.Name = "CFDIGridView";
            CFDIGridView.OptionsSelection.MultiSelect = true;
            CFDIGridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            CFDIGridView.OptionsView.ShowFooter = true;
            CFDIGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel2.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.864159F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.135841F));
            tableLayoutPanel2.Controls.Add(labelControl6, 0, 0);
            tableLayoutPanel2.Controls.Add(SumAcargoLabelControl, 1, 0);
            tableLayoutPanel2.Controls.Add(labelControl7, 0, 1);
            tableLayoutPanel2.Controls.Add(SumAcreditableLabelControl, 1, 1);
            tableLayoutPanel2.Controls.Add(SumRetenidoLabelControl, 1, 2);
            tableLayoutPanel2.Controls.Add(labelControl8, 0, 2);
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 478);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 3;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.Size = new System.Drawing.Size(1293, 129);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // labelControl6
            // 
            labelControl6.Location = new System.Drawing.Point(4, 4);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new System.Drawing.Size(623, 13);
            labelControl6.TabIndex = 0;
            labelControl6.Text = "IVA a cargo = IVA 16% de facturas PUE + IVA 8% de facturas PUE + IVA 16% de pagos realizados + IVA 8% de pagos realizado";
            // 
            // SumAcargoLabelControl
            // 
            SumAcargoLabelControl.Location = new System.Drawing.Point(686, 4);
            SumAcargoLabelControl.Name = "SumAcargoLabelControl";
            SumAcargoLabelControl.Size = new System.Drawing.Size(28, 13);
            SumAcargoLabelControl.TabIndex = 3;
            SumAcargoLabelControl.Text = "$0.00";
            // 
            // labelControl7
            // 
            labelControl7.Location = new System.Drawing.Point(4, 24);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new System.Drawing.Size(640, 13);
            labelControl7.TabIndex = 1;
            labelControl7.Text = "IVA acreditable = IVA 16% de facturas PUE + IVA 8% de facturas PUE + IVA 16% de pagos realizados + IVA 8% de pagos realizado";
            // 
            // SumAcreditableLabelControl
            // 
            SumAcreditableLabelControl.Location = new System.Drawing.Point(686, 24);
            SumAcreditableLabelControl.Name = "SumAcreditableLabelControl";
            SumAcreditableLabelControl.Size = new System.Drawing.Size(28, 13);
            SumAcreditableLabelControl.TabIndex = 5;
            SumAcreditableLabelControl.Text = "$0.00";
            // 
            // SumRetenidoLabelControl
            // 
            SumRetenidoLabelControl.Location = new System.Drawing.Point(686, 44);
            SumRetenidoLabelControl.Name = "SumRetenidoLabelControl";
            SumRetenidoLabelControl.Size = new System.Drawing.Size(28, 13);
            SumRetenidoLabelControl.TabIndex = 4;
            SumRetenidoLabelControl.Text = "$0.00";
            // 
            // labelControl8
            // 
            labelControl8.Location = new System.Drawing.Point(4, 44);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new System.Drawing.Size(384, 13);
            labelControl8.TabIndex = 2;
            labelControl8.Text = "IVA retenido = IVA de facturas PUE emitidos + IVA de pagos realizados emitidos";
            // 
            // ribbonPage1
            // 
            ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { ribbonPageGroup1 });
            ribbonPage1.Name = "ribbonPage1";
            ribbonPage1.Text = "General";
            // 
            // ribbonPageGroup1
            // 
            ribbonPageGroup1.ItemLinks.Add(RunCalcBarButtonItem);
            ribbonPageGroup1.ItemLinks.Add(SyncPortalBarButtonItem);
            ribbonPageGroup1.ItemLinks.Add(OpenXMLBarButtonItem);
            ribbonPageGroup1.ItemLinks.Add(OpenPDFBarButtonItem);
            ribbonPageGroup1.ItemLinks.Add(ExportXMLBarButtonItem);
            ribbonPageGroup1.ItemLinks.Add(ExportPDFBarButtonItem);
            ribbonPageGroup1.ItemLinks.Add(ExportarExcelButtonItem);
            ribbonPageGroup1.Name = "ribbonPageGroup1";
            ribbonPageGroup1.Text = "Acciones";
            // 
            // RunCalcBarButtonItem
            // 
            RunCalcBarButtonItem.Caption = "Calcular IVA";
            RunCalcBarButtonItem.Id = 11;
            RunCalcBarButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("RunCalcBarButtonItem.ImageOptions.SvgImage");
            RunCalcBarButtonItem.Name = "RunCalcBarButtonItem";
            RunCalcBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            toolTipTitleItem1.Text = "Calcular IVA";
            toolTipItem1.Text = "Inicia el proceso de cálculo para el IVA";
            toolTipTitleItem5.Text = "LORVAVEX Tecnología";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem2);
            superToolTip1.Items.Add(toolTipTitleItem5);
            RunCalcBarButtonItem.SuperTip = superToolTip1;
            RunCalcBarButtonItem.ItemClick += RunCalcBarButtonItem_ItemClick;
            // 
            // SyncPortalBarButtonItem
            // 
            SyncPortalBarButtonItem.Caption = "Sincronizar con el Portal";
            SyncPortalBarButtonItem.Id = 12;
            SyncPortalBarButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("SyncPortalBarButtonItem.ImageOptions.SvgImage");
            SyncPortalBarButtonItem.Name = "SyncPortalBarButtonItem";
            SyncPortalBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            SyncPortalBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            SyncPortalBarButtonItem.ItemClick += SyncPortalBarButtonItem_ItemClick;
            // 
            // OpenXMLBarButtonItem
            // 
            OpenXMLBarButtonItem.Caption = "Ver XML";
            OpenXMLBarButtonItem.Id = 14;
            OpenXMLBarButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("OpenXMLBarButtonItem.ImageOptions.SvgImage");
            OpenXMLBarButtonItem.Name = "OpenXMLBarButtonItem";
            OpenXMLBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            OpenXMLBarButtonItem.ItemClick += OpenXMLBarButtonItem_ItemClick;
            // 
            // OpenPDFBarButtonItem
            // 
            OpenPDFBarButtonItem.Caption = "Ver PDF";
            OpenPDFBarButtonItem.Id = 15;
            OpenPDFBarButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("OpenPDFBarButtonItem.ImageOptions.SvgImage");
            OpenPDFBarButtonItem.Name = "OpenPDFBarButtonItem";
            OpenPDFBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            OpenPDFBarButtonItem.ItemClick += OpenPDFBarButtonItem_ItemClick;
            // 
            // ExportXMLBarButtonItem
            // 
            ExportXMLBarButtonItem.Caption = "Exportar XML";
            ExportXMLBarButtonItem.Id = 16;
            ExportXMLBarButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ExportXMLBarButtonItem.ImageOptions.SvgImage");
            ExportXMLBarButtonItem.Name = "ExportXMLBarButtonItem";
            ExportXMLBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            ExportXMLBarButtonItem.ItemClick += ExportXMLBarButtonItem_ItemClick;
            // 
            // ExportPDFBarButtonItem
            // 
            ExportPDFBarButtonItem.Caption = "Exportar PDF";
            ExportPDFBarButtonItem.Id = 17;
            ExportPDFBarButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ExportPDFBarButtonItem.ImageOptions.SvgImage");
            ExportPDFBarButtonItem.Name = "ExportPDFBarButtonItem";
            ExportPDFBarButtonItem.ItemClick += ExportPDFBarButtonItem_ItemClick;
            // 
            // ExportarExcelButtonItem
            // 
            ExportarExcelButtonItem.Caption = "Exportar Excel";
            ExportarExcelButtonItem.Id = 18;
            ExportarExcelButtonItem.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("ExportarExcelButtonItem.ImageOptions.SvgImage");
            ExportarExcelButtonItem.Name = "ExportarExcelButtonItem";
            ExportarExcelButtonItem.ItemClick += ExportarExcelButtonItem_ItemClick;
            // 
            // barButtonItem1
            // 
            barButtonItem1.Caption = "barButtonItem1";
            barButtonItem1.Id = 10;
            barButtonItem1.Name = "barButtonItem1";
            // 
            // xANR170010
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1296, 708);
            IconOptions.Icon = (System.Drawing.Icon)resources.GetObject("xANR170010.IconOptions.Icon");
            Name = "xANR170010";
            Text = "Cálculo del IVA";
            Load += xANR170010_Load;
            Shown += xANR170010_Shown;
            ((System.ComponentModel.ISupportInitialize)RibbonControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)ClientPanel).EndInit();
            ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)GeneralSmallImageCollection).EndInit();
            ((System.ComponentModel.ISupportInitialize)RepositoryItemProgressBar1).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)CompanyNameComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)YearsComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)MonthsComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)GenerateAtDateEdit.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)GenerateAtDateEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)CFDIGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)CFDIGridView).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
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
