namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    partial class xANC690010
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xANC690010));
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SavebarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.FielNameGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.FieldNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColumnExternalGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ColumnExternalRepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.VerifySimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.PasswordTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.UserTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ServerTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.DataBaseComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.TableNameComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tabbedControlGroup1 = new DevExpress.XtraLayout.TabbedControlGroup();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.Tabla = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FielNameGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnExternalRepositoryItemComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ServerTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TableNameComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tabla)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.SavebarButtonItem});
            this.RibbonControl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(451, 160);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.layoutControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 160);
            this.ClientPanel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.ClientPanel.Size = new System.Drawing.Size(451, 493);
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
            this.ribbonPage1.Text = "Conexión DB";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.SavebarButtonItem);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "General";
            // 
            // SavebarButtonItem
            // 
            this.SavebarButtonItem.Caption = "Guardar";
            this.SavebarButtonItem.Id = 9;
            this.SavebarButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("SavebarButtonItem.ImageOptions.Image")));
            this.SavebarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("SavebarButtonItem.ImageOptions.LargeImage")));
            this.SavebarButtonItem.Name = "SavebarButtonItem";
            this.SavebarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SavebarButtonItem_ItemClick);
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(98, 54);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.FielNameGridControl);
            this.layoutControl1.Controls.Add(this.VerifySimpleButton);
            this.layoutControl1.Controls.Add(this.PasswordTextEdit);
            this.layoutControl1.Controls.Add(this.UserTextEdit);
            this.layoutControl1.Controls.Add(this.ServerTextEdit);
            this.layoutControl1.Controls.Add(this.DataBaseComboBoxEdit);
            this.layoutControl1.Controls.Add(this.TableNameComboBoxEdit);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(451, 493);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // FielNameGridControl
            // 
            this.FielNameGridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.FielNameGridControl.Location = new System.Drawing.Point(27, 216);
            this.FielNameGridControl.MainView = this.gridView1;
            this.FielNameGridControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.FielNameGridControl.MenuManager = this.RibbonControl;
            this.FielNameGridControl.Name = "FielNameGridControl";
            this.FielNameGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ColumnExternalRepositoryItemComboBox});
            this.FielNameGridControl.Size = new System.Drawing.Size(396, 246);
            this.FielNameGridControl.TabIndex = 10;
            this.FielNameGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.FieldNameGridColumn,
            this.ColumnExternalGridColumn});
            this.gridView1.DetailHeight = 431;
            this.gridView1.GridControl = this.FielNameGridControl;
            this.gridView1.Name = "gridView1";
            // 
            // FieldNameGridColumn
            // 
            this.FieldNameGridColumn.Caption = "Columna de Datos";
            this.FieldNameGridColumn.FieldName = "Columna";
            this.FieldNameGridColumn.MinWidth = 23;
            this.FieldNameGridColumn.Name = "FieldNameGridColumn";
            this.FieldNameGridColumn.Visible = true;
            this.FieldNameGridColumn.VisibleIndex = 0;
            this.FieldNameGridColumn.Width = 87;
            // 
            // ColumnExternalGridColumn
            // 
            this.ColumnExternalGridColumn.Caption = "Columna Tabla Externa";
            this.ColumnExternalGridColumn.ColumnEdit = this.ColumnExternalRepositoryItemComboBox;
            this.ColumnExternalGridColumn.FieldName = "ColumnaExterna";
            this.ColumnExternalGridColumn.MinWidth = 23;
            this.ColumnExternalGridColumn.Name = "ColumnExternalGridColumn";
            this.ColumnExternalGridColumn.Visible = true;
            this.ColumnExternalGridColumn.VisibleIndex = 1;
            this.ColumnExternalGridColumn.Width = 87;
            // 
            // ColumnExternalRepositoryItemComboBox
            // 
            this.ColumnExternalRepositoryItemComboBox.AutoHeight = false;
            this.ColumnExternalRepositoryItemComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ColumnExternalRepositoryItemComboBox.Name = "ColumnExternalRepositoryItemComboBox";
            // 
            // VerifySimpleButton
            // 
            this.VerifySimpleButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("VerifySimpleButton.ImageOptions.Image")));
            this.VerifySimpleButton.Location = new System.Drawing.Point(27, 185);
            this.VerifySimpleButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.VerifySimpleButton.Name = "VerifySimpleButton";
            this.VerifySimpleButton.Size = new System.Drawing.Size(396, 27);
            this.VerifySimpleButton.StyleController = this.layoutControl1;
            this.VerifySimpleButton.TabIndex = 9;
            this.VerifySimpleButton.Text = "Verificar Conexión";
            this.VerifySimpleButton.Click += new System.EventHandler(this.VerifySimpleButton_Click);
            // 
            // PasswordTextEdit
            // 
            this.PasswordTextEdit.Location = new System.Drawing.Point(109, 107);
            this.PasswordTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PasswordTextEdit.MenuManager = this.RibbonControl;
            this.PasswordTextEdit.Name = "PasswordTextEdit";
            this.PasswordTextEdit.Properties.PasswordChar = '*';
            this.PasswordTextEdit.Size = new System.Drawing.Size(314, 22);
            this.PasswordTextEdit.StyleController = this.layoutControl1;
            this.PasswordTextEdit.TabIndex = 6;
            // 
            // UserTextEdit
            // 
            this.UserTextEdit.Location = new System.Drawing.Point(109, 81);
            this.UserTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.UserTextEdit.MenuManager = this.RibbonControl;
            this.UserTextEdit.Name = "UserTextEdit";
            this.UserTextEdit.Size = new System.Drawing.Size(314, 22);
            this.UserTextEdit.StyleController = this.layoutControl1;
            this.UserTextEdit.TabIndex = 5;
            // 
            // ServerTextEdit
            // 
            this.ServerTextEdit.Location = new System.Drawing.Point(109, 55);
            this.ServerTextEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ServerTextEdit.MenuManager = this.RibbonControl;
            this.ServerTextEdit.Name = "ServerTextEdit";
            this.ServerTextEdit.Size = new System.Drawing.Size(314, 22);
            this.ServerTextEdit.StyleController = this.layoutControl1;
            this.ServerTextEdit.TabIndex = 4;
            // 
            // DataBaseComboBoxEdit
            // 
            this.DataBaseComboBoxEdit.Location = new System.Drawing.Point(109, 133);
            this.DataBaseComboBoxEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.DataBaseComboBoxEdit.MenuManager = this.RibbonControl;
            this.DataBaseComboBoxEdit.Name = "DataBaseComboBoxEdit";
            this.DataBaseComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DataBaseComboBoxEdit.Size = new System.Drawing.Size(314, 22);
            this.DataBaseComboBoxEdit.StyleController = this.layoutControl1;
            this.DataBaseComboBoxEdit.TabIndex = 7;
            this.DataBaseComboBoxEdit.SelectedValueChanged += new System.EventHandler(this.DataBaseComboBoxEdit_SelectedValueChanged);
            this.DataBaseComboBoxEdit.Enter += new System.EventHandler(this.DataBaseComboBoxEdit_Enter);
            // 
            // TableNameComboBoxEdit
            // 
            this.TableNameComboBoxEdit.Location = new System.Drawing.Point(109, 159);
            this.TableNameComboBoxEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TableNameComboBoxEdit.MenuManager = this.RibbonControl;
            this.TableNameComboBoxEdit.Name = "TableNameComboBoxEdit";
            this.TableNameComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TableNameComboBoxEdit.Size = new System.Drawing.Size(314, 22);
            this.TableNameComboBoxEdit.StyleController = this.layoutControl1;
            this.TableNameComboBoxEdit.TabIndex = 8;
            this.TableNameComboBoxEdit.SelectedValueChanged += new System.EventHandler(this.TableNameComboBoxEdit_SelectedValueChanged_1);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tabbedControlGroup1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(451, 493);
            this.Root.TextVisible = false;
            // 
            // tabbedControlGroup1
            // 
            this.tabbedControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.tabbedControlGroup1.Name = "tabbedControlGroup1";
            this.tabbedControlGroup1.SelectedTabPage = this.layoutControlGroup1;
            this.tabbedControlGroup1.Size = new System.Drawing.Size(427, 469);
            this.tabbedControlGroup1.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup1});
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.simpleSeparator1,
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.Tabla,
            this.layoutControlItem6,
            this.layoutControlItem7});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(400, 413);
            this.layoutControlGroup1.Text = "Server";
            // 
            // simpleSeparator1
            // 
            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.Location = new System.Drawing.Point(0, 411);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(400, 2);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
            this.layoutControlItem1.AppearanceItemCaption.Options.UseForeColor = true;
            this.layoutControlItem1.Control = this.ServerTextEdit;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(400, 26);
            this.layoutControlItem1.Text = "Servidor:";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(79, 16);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
            this.layoutControlItem2.AppearanceItemCaption.Options.UseForeColor = true;
            this.layoutControlItem2.Control = this.UserTextEdit;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(400, 26);
            this.layoutControlItem2.Text = "Usuario:";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(79, 16);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
            this.layoutControlItem3.AppearanceItemCaption.Options.UseForeColor = true;
            this.layoutControlItem3.Control = this.PasswordTextEdit;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(400, 26);
            this.layoutControlItem3.Text = "Contraseña:";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(79, 16);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
            this.layoutControlItem4.AppearanceItemCaption.Options.UseForeColor = true;
            this.layoutControlItem4.Control = this.DataBaseComboBoxEdit;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 78);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(400, 26);
            this.layoutControlItem4.Text = "Base de dato:";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(79, 16);
            // 
            // Tabla
            // 
            this.Tabla.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
            this.Tabla.AppearanceItemCaption.Options.UseForeColor = true;
            this.Tabla.Control = this.TableNameComboBoxEdit;
            this.Tabla.Location = new System.Drawing.Point(0, 104);
            this.Tabla.Name = "Tabla";
            this.Tabla.Size = new System.Drawing.Size(400, 26);
            this.Tabla.TextSize = new System.Drawing.Size(79, 16);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.VerifySimpleButton;
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 130);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(400, 31);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.FielNameGridControl;
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 161);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(400, 250);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // xANC690010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(451, 690);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xANC690010.IconOptions.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "xANC690010";
            this.Text = "Conexión DB";
            this.Load += new System.EventHandler(this.xANC690010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FielNameGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnExternalRepositoryItemComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ServerTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TableNameComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tabla)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraBars.BarButtonItem SavebarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.TextEdit ServerTextEdit;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraGrid.GridControl FielNameGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        internal DevExpress.XtraGrid.Columns.GridColumn FieldNameGridColumn;
        internal DevExpress.XtraGrid.Columns.GridColumn ColumnExternalGridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox ColumnExternalRepositoryItemComboBox;
        private DevExpress.XtraEditors.SimpleButton VerifySimpleButton;
        private DevExpress.XtraEditors.TextEdit PasswordTextEdit;
        private DevExpress.XtraEditors.TextEdit UserTextEdit;
        private DevExpress.XtraEditors.ComboBoxEdit DataBaseComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit TableNameComboBoxEdit;
        private DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem Tabla;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
    }
}
