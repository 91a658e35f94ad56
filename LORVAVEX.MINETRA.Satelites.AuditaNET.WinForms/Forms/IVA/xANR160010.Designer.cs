namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    partial class xANR160010
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANR160010));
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
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.LastUpdateLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.SummaryDashboardViewer = new DevExpress.DashboardWin.DashboardViewer(this.components);
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.RunCalcBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.SyncPortalBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.DetailPerCFDIBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.GenerateAtDateEdit = new DevExpress.XtraEditors.DateEdit();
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
            ((System.ComponentModel.ISupportInitialize)(this.SummaryDashboardViewer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties)).BeginInit();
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
            this.DetailPerCFDIBarButtonItem});
            this.RibbonControl.MaxItemId = 14;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(1296, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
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
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.SummaryDashboardViewer, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1290, 535);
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
            this.flowLayoutPanel1.Controls.Add(this.labelControl3);
            this.flowLayoutPanel1.Controls.Add(this.LastUpdateLabelControl);
            this.flowLayoutPanel1.Controls.Add(this.GenerateAtDateEdit);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1284, 31);
            this.flowLayoutPanel1.TabIndex = 0;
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
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(676, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(148, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "Última actualización del portal: ";
            // 
            // LastUpdateLabelControl
            // 
            this.LastUpdateLabelControl.Location = new System.Drawing.Point(830, 3);
            this.LastUpdateLabelControl.Name = "LastUpdateLabelControl";
            this.LastUpdateLabelControl.Size = new System.Drawing.Size(60, 13);
            this.LastUpdateLabelControl.TabIndex = 10;
            this.LastUpdateLabelControl.Text = "dd/MM/yyyy";
            // 
            // SummaryDashboardViewer
            // 
            this.SummaryDashboardViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SummaryDashboardViewer.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.SummaryDashboardViewer.Appearance.Options.UseBackColor = true;
            this.SummaryDashboardViewer.AsyncMode = true;
            this.SummaryDashboardViewer.Location = new System.Drawing.Point(3, 40);
            this.SummaryDashboardViewer.Name = "SummaryDashboardViewer";
            this.SummaryDashboardViewer.Size = new System.Drawing.Size(1284, 492);
            this.SummaryDashboardViewer.TabIndex = 1;
            this.SummaryDashboardViewer.UseNeutralFilterMode = true;
            this.SummaryDashboardViewer.ConfigureDataConnection += new DevExpress.DashboardCommon.DashboardConfigureDataConnectionEventHandler(this.SummaryDashboardViewer_ConfigureDataConnection);
            this.SummaryDashboardViewer.DashboardItemClick += new DevExpress.DashboardWin.DashboardItemMouseActionEventHandler(this.SummaryDashboardViewer_DashboardItemClick);
            this.SummaryDashboardViewer.DashboardItemDoubleClick += new DevExpress.DashboardWin.DashboardItemMouseActionEventHandler(this.SummaryDashboardViewer_DashboardItemDoubleClick);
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
            this.ribbonPageGroup1.ItemLinks.Add(this.DetailPerCFDIBarButtonItem);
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
            toolTipTitleItem2.Text = "Proveedor de Ejemplo";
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
            // DetailPerCFDIBarButtonItem
            // 
            this.DetailPerCFDIBarButtonItem.Caption = "Detalle por CFDI";
            this.DetailPerCFDIBarButtonItem.Id = 13;
            this.DetailPerCFDIBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("DetailPerCFDIBarButtonItem.ImageOptions.SvgImage")));
            this.DetailPerCFDIBarButtonItem.Name = "DetailPerCFDIBarButtonItem";
            this.DetailPerCFDIBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.DetailPerCFDIBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DetailPerCFDIBarButtonItem_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 10;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // GenerateAtDateEdit
            // 
            this.GenerateAtDateEdit.EditValue = null;
            this.GenerateAtDateEdit.Location = new System.Drawing.Point(896, 3);
            this.GenerateAtDateEdit.MenuManager = this.RibbonControl;
            this.GenerateAtDateEdit.Name = "GenerateAtDateEdit";
            this.GenerateAtDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.GenerateAtDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.GenerateAtDateEdit.Properties.ReadOnly = true;
            this.GenerateAtDateEdit.Size = new System.Drawing.Size(149, 20);
            this.GenerateAtDateEdit.TabIndex = 6;
            this.GenerateAtDateEdit.Visible = false;
            // 
            // xANR160010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1296, 708);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANR160010.IconOptions.Icon")));
            this.Name = "xANR160010";
            this.Text = "Cálculo del IVA";
            this.Load += new System.EventHandler(this.xANR150010_Load);
            this.Shown += new System.EventHandler(this.xANR150010_Shown);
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
            ((System.ComponentModel.ISupportInitialize)(this.SummaryDashboardViewer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenerateAtDateEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton CalculateSimpleButton;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.BarButtonItem RunCalcBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraBars.BarButtonItem SyncPortalBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DetailPerCFDIBarButtonItem;
        private DevExpress.DashboardWin.DashboardViewer SummaryDashboardViewer;
        private DevExpress.XtraEditors.ComboBoxEdit YearsComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit MonthsComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.ComboBoxEdit CompanyNameComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl LastUpdateLabelControl;
        private DevExpress.XtraEditors.DateEdit GenerateAtDateEdit;
    }
}
