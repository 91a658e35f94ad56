using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class xGDC450010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonPage _RibbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup _RibbonPageGroup2;
        private DevExpress.XtraBars.BarButtonItem _SearchBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem _ReporteBitacoraBarButtonItem;
        private DevExpress.XtraLayout.LayoutControl _LayoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup _LayoutControlGroup1;
        private DevExpress.XtraEditors.LookUpEdit _SucursalLookUpEdit;
        private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem3;
        private DevExpress.XtraLayout.LayoutControl _LayoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup _Root;
        private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem5;
        private DevExpress.Utils.ImageCollection _LargeImageCollection;
        private DevExpress.XtraGrid.GridControl _ValidatedFilesGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView _ValidateFilesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn _FileNameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _GridColumnIsValid;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _IsValidRepositoryItemCheckEdit;
        private DevExpress.XtraGrid.Columns.GridColumn _GridColumnResult;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _ResultMessageRepositoryItemMemoEdit;
        private DevExpress.XtraGrid.Columns.GridColumn _InvoiceDateGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _EmisorRFCGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _ReceptorRFCGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _SerieGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _FolioGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _TotalAmountGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _SubTotalGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _NumEmpleadoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _GridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn _IvaGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _RetencionesGridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit _RepositoryItemHyperLinkEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _CFDStructRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _OriginalStringRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _CertificateRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _FoliosRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _DigitalSealRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _BasicContentRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _ImportedRepositoryItemCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _RepositoryItemTextEdit1;
        private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem6;
        private DevExpress.XtraEditors.DateEdit _FFinalDateEdit;
        private DevExpress.XtraEditors.DateEdit _FInicialDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem _LayoutControlItem;
        private DevExpress.XtraBars.BarButtonItem _ExcelBarButtonItem;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xGDC450010));
            this.RibbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.RibbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SearchBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.RibbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ReporteBitacoraBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExcelBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.LayoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.FFinalDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.FInicialDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.LayoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.ValidatedFilesGridControl = new DevExpress.XtraGrid.GridControl();
            this.ValidateFilesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.FileNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.GridColumnIsValid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.IsValidRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.GridColumnResult = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ResultMessageRepositoryItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.InvoiceDateGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.EmisorRFCGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ReceptorRFCGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SerieGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FolioGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TotalAmountGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SubTotalGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.NumEmpleadoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.GridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.IvaGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RetencionesGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RepositoryItemHyperLinkEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.CFDStructRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.OriginalStringRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.CertificateRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.FoliosRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.DigitalSealRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.BasicContentRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.ImportedRepositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.RepositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.LayoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.SucursalLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.LayoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.LayoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.LayoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.LayoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.LayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.LargeImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl1)).BeginInit();
            this.LayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FFinalDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FFinalDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FInicialDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FInicialDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl2)).BeginInit();
            this.LayoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValidatedFilesGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValidateFilesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsValidRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultMessageRepositoryItemMemoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemHyperLinkEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CFDStructRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OriginalStringRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CertificateRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FoliosRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DigitalSealRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BasicContentRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImportedRepositoryItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SucursalLookUpEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LargeImageCollection)).BeginInit();
            this.SuspendLayout();
            //
            // RibbonControl
            //
            this.RibbonControl.ApplicationButtonImageOptions.Image = (System.Drawing.Image)resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image");
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] { this.SearchBarButtonItem, this.ReporteBitacoraBarButtonItem, this.ExcelBarButtonItem });
            this.RibbonControl.LargeImages = this.LargeImageCollection;
            this.RibbonControl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.RibbonControl.MaxItemId = 14;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { this.RibbonPage1 });
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(922, 160);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            //
            // ClientPanel
            //
            this.ClientPanel.Controls.Add(this.LayoutControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 160);
            this.ClientPanel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.ClientPanel.Size = new System.Drawing.Size(922, 329);
            //
            // GeneralSmallImageCollection
            //
            this.GeneralSmallImageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("GeneralSmallImageCollection.ImageStream");
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            //
            // RibbonPage1
            //
            this.RibbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { this.RibbonPageGroup1, this.RibbonPageGroup2 });
            this.RibbonPage1.Name = "RibbonPage1";
            this.RibbonPage1.Text = "Migración de Bases de Datos";
            //
            // RibbonPageGroup1
            //
            this.RibbonPageGroup1.ItemLinks.Add(this.SearchBarButtonItem);
            this.RibbonPageGroup1.Name = "RibbonPageGroup1";
            this.RibbonPageGroup1.Text = "Herramientas";
            //
            // SearchBarButtonItem
            //
            this.SearchBarButtonItem.Caption = "Importar";
            this.SearchBarButtonItem.Id = 9;
            this.SearchBarButtonItem.ImageOptions.LargeImageIndex = 1;
            this.SearchBarButtonItem.Name = "SearchBarButtonItem";
            //
            // RibbonPageGroup2
            //
            this.RibbonPageGroup2.ItemLinks.Add(this.ReporteBitacoraBarButtonItem);
            this.RibbonPageGroup2.ItemLinks.Add(this.ExcelBarButtonItem);
            this.RibbonPageGroup2.Name = "RibbonPageGroup2";
            this.RibbonPageGroup2.Text = "Herramientas";
            //
            // ReporteBitacoraBarButtonItem
            //
            this.ReporteBitacoraBarButtonItem.Caption = "Bitacora de Importación";
            this.ReporteBitacoraBarButtonItem.Id = 10;
            this.ReporteBitacoraBarButtonItem.ImageOptions.LargeImageIndex = 2;
            this.ReporteBitacoraBarButtonItem.Name = "ReporteBitacoraBarButtonItem";
            //
            // ExcelBarButtonItem
            //
            this.ExcelBarButtonItem.Caption = "Exportar Excel";
            this.ExcelBarButtonItem.Id = 13;
            this.ExcelBarButtonItem.Name = "ExcelBarButtonItem";
            //
            // LayoutControl1
            //
            this.LayoutControl1.Controls.Add(this.FFinalDateEdit);
            this.LayoutControl1.Controls.Add(this.FInicialDateEdit);
            this.LayoutControl1.Controls.Add(this.LayoutControl2);
            this.LayoutControl1.Controls.Add(this.SucursalLookUpEdit);
            this.LayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.LayoutControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.LayoutControl1.Name = "LayoutControl1";
            this.LayoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
            this.LayoutControl1.Root = this.LayoutControlGroup1;
            this.LayoutControl1.Size = new System.Drawing.Size(922, 329);
            this.LayoutControl1.TabIndex = 0;
            this.LayoutControl1.Text = "LayoutControl1";
            //
            // FFinalDateEdit
            //
            this.FFinalDateEdit.EditValue = null;
            this.FFinalDateEdit.Location = new System.Drawing.Point(537, 40);
            this.FFinalDateEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.FFinalDateEdit.MenuManager = this.RibbonControl;
            this.FFinalDateEdit.Name = "FFinalDateEdit";
            this.FFinalDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.FFinalDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.FFinalDateEdit.Size = new System.Drawing.Size(371, 22);
            this.FFinalDateEdit.StyleController = this.LayoutControl1;
            this.FFinalDateEdit.TabIndex = 10;
            //
            // FInicialDateEdit
            //
            this.FInicialDateEdit.EditValue = null;
            this.FInicialDateEdit.Location = new System.Drawing.Point(88, 40);
            this.FInicialDateEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.FInicialDateEdit.MenuManager = this.RibbonControl;
            this.FInicialDateEdit.Name = "FInicialDateEdit";
            this.FInicialDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.FInicialDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.FInicialDateEdit.Size = new System.Drawing.Size(371, 22);
            this.FInicialDateEdit.StyleController = this.LayoutControl1;
            this.FInicialDateEdit.TabIndex = 9;
            //
            // LayoutControl2
            //
            this.LayoutControl2.Controls.Add(this.ValidatedFilesGridControl);
            this.LayoutControl2.Location = new System.Drawing.Point(14, 66);
            this.LayoutControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.LayoutControl2.Name = "LayoutControl2";
            this.LayoutControl2.OptionsView.UseDefaultDragAndDropRendering = false;
            this.LayoutControl2.Root = this.Root;
            this.LayoutControl2.Size = new System.Drawing.Size(894, 249);
            this.LayoutControl2.TabIndex = 8;
            this.LayoutControl2.Text = "LayoutControl2";
            //
            // ValidatedFilesGridControl
            //
            this.ValidatedFilesGridControl.AllowDrop = true;
            this.ValidatedFilesGridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ValidatedFilesGridControl.Location = new System.Drawing.Point(0, 12);
            this.ValidatedFilesGridControl.MainView = this.ValidateFilesGridView;
            this.ValidatedFilesGridControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ValidatedFilesGridControl.Name = "ValidatedFilesGridControl";
            this.ValidatedFilesGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.RepositoryItemHyperLinkEdit2, this.CFDStructRepositoryItemCheckEdit, this.OriginalStringRepositoryItemCheckEdit, this.CertificateRepositoryItemCheckEdit, this.FoliosRepositoryItemCheckEdit, this.DigitalSealRepositoryItemCheckEdit, this.BasicContentRepositoryItemCheckEdit, this.IsValidRepositoryItemCheckEdit, this.ImportedRepositoryItemCheckEdit, this.ResultMessageRepositoryItemMemoEdit, this.RepositoryItemTextEdit1 });
            this.ValidatedFilesGridControl.Size = new System.Drawing.Size(894, 237);
            this.ValidatedFilesGridControl.TabIndex = 14;
            this.ValidatedFilesGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.ValidateFilesGridView });
            //
            // ValidateFilesGridView
            //
            this.ValidateFilesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.FileNameGridColumn, this.GridColumnIsValid, this.GridColumnResult, this.InvoiceDateGridColumn, this.EmisorRFCGridColumn, this.ReceptorRFCGridColumn, this.SerieGridColumn, this.FolioGridColumn, this.TotalAmountGridColumn, this.SubTotalGridColumn, this.NumEmpleadoGridColumn, this.GridColumn1, this.IvaGridColumn, this.RetencionesGridColumn });
            this.ValidateFilesGridView.DetailHeight = 431;
            this.ValidateFilesGridView.GridControl = this.ValidatedFilesGridControl;
            this.ValidateFilesGridView.Name = "ValidateFilesGridView";
            this.ValidateFilesGridView.OptionsBehavior.Editable = false;
            this.ValidateFilesGridView.OptionsBehavior.ReadOnly = true;
            this.ValidateFilesGridView.OptionsView.ShowFooter = true;
            this.ValidateFilesGridView.OptionsView.ShowPreview = true;
            this.ValidateFilesGridView.OptionsView.ShowViewCaption = true;
            this.ValidateFilesGridView.PreviewFieldName = "ResultMessage";
            this.ValidateFilesGridView.ViewCaption = "Información de Importación";
            //
            // FileNameGridColumn
            //
            this.FileNameGridColumn.Caption = "Archivo";
            this.FileNameGridColumn.FieldName = "FileName";
            this.FileNameGridColumn.MinWidth = 23;
            this.FileNameGridColumn.Name = "FileNameGridColumn";
            this.FileNameGridColumn.OptionsColumn.ReadOnly = true;
            this.FileNameGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Count, "FileName", "{0} Archivos") });
            this.FileNameGridColumn.Visible = true;
            this.FileNameGridColumn.VisibleIndex = 0;
            this.FileNameGridColumn.Width = 105;
            //
            // GridColumnIsValid
            //
            this.GridColumnIsValid.Caption = "Estatus";
            this.GridColumnIsValid.ColumnEdit = this.IsValidRepositoryItemCheckEdit;
            this.GridColumnIsValid.FieldName = "IsValid";
            this.GridColumnIsValid.MaxWidth = 70;
            this.GridColumnIsValid.MinWidth = 70;
            this.GridColumnIsValid.Name = "GridColumnIsValid";
            this.GridColumnIsValid.OptionsColumn.ReadOnly = true;
            this.GridColumnIsValid.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this.GridColumnIsValid.Width = 70;
            //
            // IsValidRepositoryItemCheckEdit
            //
            this.IsValidRepositoryItemCheckEdit.AutoHeight = false;
            this.IsValidRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.SvgCheckBox1;
            this.IsValidRepositoryItemCheckEdit.DisplayValueChecked = "1";
            this.IsValidRepositoryItemCheckEdit.DisplayValueUnchecked = "0";
            this.IsValidRepositoryItemCheckEdit.Name = "IsValidRepositoryItemCheckEdit";
            //
            // GridColumnResult
            //
            this.GridColumnResult.Caption = "Mensaje";
            this.GridColumnResult.ColumnEdit = this.ResultMessageRepositoryItemMemoEdit;
            this.GridColumnResult.FieldName = "ResultMessage";
            this.GridColumnResult.MinWidth = 23;
            this.GridColumnResult.Name = "GridColumnResult";
            this.GridColumnResult.OptionsColumn.ReadOnly = true;
            this.GridColumnResult.Visible = true;
            this.GridColumnResult.VisibleIndex = 11;
            this.GridColumnResult.Width = 128;
            //
            // ResultMessageRepositoryItemMemoEdit
            //
            this.ResultMessageRepositoryItemMemoEdit.Name = "ResultMessageRepositoryItemMemoEdit";
            //
            // InvoiceDateGridColumn
            //
            this.InvoiceDateGridColumn.Caption = "Fecha de Pago";
            this.InvoiceDateGridColumn.FieldName = "FechaTimbrado";
            this.InvoiceDateGridColumn.MinWidth = 23;
            this.InvoiceDateGridColumn.Name = "InvoiceDateGridColumn";
            this.InvoiceDateGridColumn.OptionsColumn.ReadOnly = true;
            this.InvoiceDateGridColumn.Visible = true;
            this.InvoiceDateGridColumn.VisibleIndex = 2;
            this.InvoiceDateGridColumn.Width = 79;
            //
            // EmisorRFCGridColumn
            //
            this.EmisorRFCGridColumn.Caption = "Emisor RFC";
            this.EmisorRFCGridColumn.FieldName = "RFCEmisor";
            this.EmisorRFCGridColumn.MinWidth = 23;
            this.EmisorRFCGridColumn.Name = "EmisorRFCGridColumn";
            this.EmisorRFCGridColumn.OptionsColumn.ReadOnly = true;
            this.EmisorRFCGridColumn.Visible = true;
            this.EmisorRFCGridColumn.VisibleIndex = 3;
            this.EmisorRFCGridColumn.Width = 79;
            //
            // ReceptorRFCGridColumn
            //
            this.ReceptorRFCGridColumn.Caption = "Receptor RFC";
            this.ReceptorRFCGridColumn.FieldName = "RFCReceptor";
            this.ReceptorRFCGridColumn.MinWidth = 23;
            this.ReceptorRFCGridColumn.Name = "ReceptorRFCGridColumn";
            this.ReceptorRFCGridColumn.OptionsColumn.ReadOnly = true;
            this.ReceptorRFCGridColumn.Visible = true;
            this.ReceptorRFCGridColumn.VisibleIndex = 4;
            this.ReceptorRFCGridColumn.Width = 110;
            //
            // SerieGridColumn
            //
            this.SerieGridColumn.Caption = "Serie";
            this.SerieGridColumn.FieldName = "Serie";
            this.SerieGridColumn.MinWidth = 23;
            this.SerieGridColumn.Name = "SerieGridColumn";
            this.SerieGridColumn.OptionsColumn.ReadOnly = true;
            this.SerieGridColumn.Visible = true;
            this.SerieGridColumn.VisibleIndex = 5;
            this.SerieGridColumn.Width = 73;
            //
            // FolioGridColumn
            //
            this.FolioGridColumn.Caption = "Folio";
            this.FolioGridColumn.FieldName = "Folio";
            this.FolioGridColumn.MinWidth = 23;
            this.FolioGridColumn.Name = "FolioGridColumn";
            this.FolioGridColumn.OptionsColumn.ReadOnly = true;
            this.FolioGridColumn.Visible = true;
            this.FolioGridColumn.VisibleIndex = 6;
            this.FolioGridColumn.Width = 73;
            //
            // TotalAmountGridColumn
            //
            this.TotalAmountGridColumn.Caption = "Total";
            this.TotalAmountGridColumn.DisplayFormat.FormatString = "C";
            this.TotalAmountGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.TotalAmountGridColumn.FieldName = "Total";
            this.TotalAmountGridColumn.MinWidth = 23;
            this.TotalAmountGridColumn.Name = "TotalAmountGridColumn";
            this.TotalAmountGridColumn.OptionsColumn.ReadOnly = true;
            this.TotalAmountGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Total", "{0:C}") });
            this.TotalAmountGridColumn.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            this.TotalAmountGridColumn.Visible = true;
            this.TotalAmountGridColumn.VisibleIndex = 10;
            this.TotalAmountGridColumn.Width = 73;
            //
            // SubTotalGridColumn
            //
            this.SubTotalGridColumn.Caption = "Subtotal";
            this.SubTotalGridColumn.DisplayFormat.FormatString = "C";
            this.SubTotalGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.SubTotalGridColumn.FieldName = "Subtotal";
            this.SubTotalGridColumn.MinWidth = 23;
            this.SubTotalGridColumn.Name = "SubTotalGridColumn";
            this.SubTotalGridColumn.OptionsColumn.ReadOnly = true;
            this.SubTotalGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Subtotal", "{0:c2}") });
            this.SubTotalGridColumn.Visible = true;
            this.SubTotalGridColumn.VisibleIndex = 9;
            this.SubTotalGridColumn.Width = 73;
            //
            // NumEmpleadoGridColumn
            //
            this.NumEmpleadoGridColumn.Caption = "Origen";
            this.NumEmpleadoGridColumn.FieldName = "Origen";
            this.NumEmpleadoGridColumn.MinWidth = 23;
            this.NumEmpleadoGridColumn.Name = "NumEmpleadoGridColumn";
            this.NumEmpleadoGridColumn.OptionsColumn.ReadOnly = true;
            this.NumEmpleadoGridColumn.Visible = true;
            this.NumEmpleadoGridColumn.VisibleIndex = 1;
            this.NumEmpleadoGridColumn.Width = 79;
            //
            // GridColumn1
            //
            this.GridColumn1.Caption = "FullFileName";
            this.GridColumn1.FieldName = "FullFileName";
            this.GridColumn1.MinWidth = 23;
            this.GridColumn1.Name = "GridColumn1";
            this.GridColumn1.Width = 87;
            //
            // IvaGridColumn
            //
            this.IvaGridColumn.Caption = "IVA";
            this.IvaGridColumn.DisplayFormat.FormatString = "C";
            this.IvaGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.IvaGridColumn.FieldName = "Iva";
            this.IvaGridColumn.MinWidth = 23;
            this.IvaGridColumn.Name = "IvaGridColumn";
            this.IvaGridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Iva", "{0:c2}") });
            this.IvaGridColumn.Visible = true;
            this.IvaGridColumn.VisibleIndex = 7;
            this.IvaGridColumn.Width = 87;
            //
            // RetencionesGridColumn
            //
            this.RetencionesGridColumn.Caption = "Retencion";
            this.RetencionesGridColumn.FieldName = "Retencion";
            this.RetencionesGridColumn.MinWidth = 23;
            this.RetencionesGridColumn.Name = "RetencionesGridColumn";
            this.RetencionesGridColumn.Visible = true;
            this.RetencionesGridColumn.VisibleIndex = 8;
            this.RetencionesGridColumn.Width = 87;
            //
            // RepositoryItemHyperLinkEdit2
            //
            this.RepositoryItemHyperLinkEdit2.AutoHeight = false;
            this.RepositoryItemHyperLinkEdit2.Name = "RepositoryItemHyperLinkEdit2";
            this.RepositoryItemHyperLinkEdit2.SingleClick = true;
            //
            // CFDStructRepositoryItemCheckEdit
            //
            this.CFDStructRepositoryItemCheckEdit.AutoHeight = false;
            this.CFDStructRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.CFDStructRepositoryItemCheckEdit.Name = "CFDStructRepositoryItemCheckEdit";
            //
            // OriginalStringRepositoryItemCheckEdit
            //
            this.OriginalStringRepositoryItemCheckEdit.AutoHeight = false;
            this.OriginalStringRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.OriginalStringRepositoryItemCheckEdit.Name = "OriginalStringRepositoryItemCheckEdit";
            //
            // CertificateRepositoryItemCheckEdit
            //
            this.CertificateRepositoryItemCheckEdit.AutoHeight = false;
            this.CertificateRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.CertificateRepositoryItemCheckEdit.Name = "CertificateRepositoryItemCheckEdit";
            //
            // FoliosRepositoryItemCheckEdit
            //
            this.FoliosRepositoryItemCheckEdit.AutoHeight = false;
            this.FoliosRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.FoliosRepositoryItemCheckEdit.Name = "FoliosRepositoryItemCheckEdit";
            //
            // DigitalSealRepositoryItemCheckEdit
            //
            this.DigitalSealRepositoryItemCheckEdit.AutoHeight = false;
            this.DigitalSealRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.DigitalSealRepositoryItemCheckEdit.Name = "DigitalSealRepositoryItemCheckEdit";
            //
            // BasicContentRepositoryItemCheckEdit
            //
            this.BasicContentRepositoryItemCheckEdit.AutoHeight = false;
            this.BasicContentRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.BasicContentRepositoryItemCheckEdit.Name = "BasicContentRepositoryItemCheckEdit";
            //
            // ImportedRepositoryItemCheckEdit
            //
            this.ImportedRepositoryItemCheckEdit.AutoHeight = false;
            this.ImportedRepositoryItemCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.ImportedRepositoryItemCheckEdit.Name = "ImportedRepositoryItemCheckEdit";
            //
            // RepositoryItemTextEdit1
            //
            this.RepositoryItemTextEdit1.AutoHeight = false;
            this.RepositoryItemTextEdit1.DisplayFormat.FormatString = "{0:c2}";
            this.RepositoryItemTextEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.RepositoryItemTextEdit1.Name = "RepositoryItemTextEdit1";
            //
            // Root
            //
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { this.LayoutControlItem6 });
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 12, 0);
            this.Root.Size = new System.Drawing.Size(894, 249);
            this.Root.TextVisible = false;
            //
            // LayoutControlItem6
            //
            this.LayoutControlItem6.Control = this.ValidatedFilesGridControl;
            this.LayoutControlItem6.Location = new System.Drawing.Point(0, 0);
            this.LayoutControlItem6.Name = "LayoutControlItem6";
            this.LayoutControlItem6.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.LayoutControlItem6.Size = new System.Drawing.Size(894, 237);
            this.LayoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.LayoutControlItem6.TextVisible = false;
            //
            // SucursalLookUpEdit
            //
            this.SucursalLookUpEdit.Location = new System.Drawing.Point(88, 14);
            this.SucursalLookUpEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.SucursalLookUpEdit.MenuManager = this.RibbonControl;
            this.SucursalLookUpEdit.Name = "SucursalLookUpEdit";
            this.SucursalLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.SucursalLookUpEdit.Size = new System.Drawing.Size(820, 22);
            this.SucursalLookUpEdit.StyleController = this.LayoutControl1;
            this.SucursalLookUpEdit.TabIndex = 6;
            //
            // LayoutControlGroup1
            //
            this.LayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.LayoutControlGroup1.GroupBordersVisible = false;
            this.LayoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { this.LayoutControlItem3, this.LayoutControlItem5, this.LayoutControlItem1, this.LayoutControlItem });
            this.LayoutControlGroup1.Name = "LayoutControlGroup1";
            this.LayoutControlGroup1.Size = new System.Drawing.Size(922, 329);
            this.LayoutControlGroup1.TextVisible = false;
            //
            // LayoutControlItem3
            //
            this.LayoutControlItem3.AppearanceItemCaption.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this.LayoutControlItem3.AppearanceItemCaption.ForeColor = System.Drawing.Color.Red;
            this.LayoutControlItem3.AppearanceItemCaption.Options.UseFont = true;
            this.LayoutControlItem3.AppearanceItemCaption.Options.UseForeColor = true;
            this.LayoutControlItem3.Control = this.SucursalLookUpEdit;
            this.LayoutControlItem3.Location = new System.Drawing.Point(0, 0);
            this.LayoutControlItem3.Name = "LayoutControlItem3";
            this.LayoutControlItem3.Size = new System.Drawing.Size(898, 26);
            this.LayoutControlItem3.Text = "Empresas: ";
            this.LayoutControlItem3.TextSize = new System.Drawing.Size(71, 16);
            this.LayoutControlItem3.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            //
            // LayoutControlItem5
            //
            this.LayoutControlItem5.Control = this.LayoutControl2;
            this.LayoutControlItem5.Location = new System.Drawing.Point(0, 52);
            this.LayoutControlItem5.Name = "LayoutControlItem5";
            this.LayoutControlItem5.Size = new System.Drawing.Size(898, 253);
            this.LayoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.LayoutControlItem5.TextVisible = false;
            //
            // LayoutControlItem1
            //
            this.LayoutControlItem1.Control = this.FInicialDateEdit;
            this.LayoutControlItem1.Location = new System.Drawing.Point(0, 26);
            this.LayoutControlItem1.Name = "LayoutControlItem1";
            this.LayoutControlItem1.Size = new System.Drawing.Size(449, 26);
            this.LayoutControlItem1.Text = "Fecha Inicial";
            this.LayoutControlItem1.TextSize = new System.Drawing.Size(71, 16);
            //
            // LayoutControlItem
            //
            this.LayoutControlItem.Control = this.FFinalDateEdit;
            this.LayoutControlItem.Location = new System.Drawing.Point(449, 26);
            this.LayoutControlItem.Name = "LayoutControlItem";
            this.LayoutControlItem.Size = new System.Drawing.Size(449, 26);
            this.LayoutControlItem.Text = "Fecha Final";
            this.LayoutControlItem.TextSize = new System.Drawing.Size(71, 16);
            //
            // LargeImageCollection
            //
            this.LargeImageCollection.ImageSize = new System.Drawing.Size(32, 32);
            this.LargeImageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("LargeImageCollection.ImageStream");
            this.LargeImageCollection.Images.SetKeyName(0, "excelicon.png");
            this.LargeImageCollection.Images.SetKeyName(1, "Navigation Next.png");
            this.LargeImageCollection.Images.SetKeyName(2, "Report Check.png");
            this.LargeImageCollection.Images.SetKeyName(3, "Printer Laser Search.png");
            this.LargeImageCollection.Images.SetKeyName(4, "Report Search.png");
            //
            // xGDC450010
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(922, 526);
            this.DescripcionFormulario = "Este formulario permite descargar comprobantes de una BD e importarlos a Guardata";
            this.FechaCreacionFormulario = new System.DateTime(2019, 9, 30, 0, 0, 0, 0);
            this.IconOptions.Icon = (System.Drawing.Icon)resources.GetObject("xGDC450010.IconOptions.Icon");
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "xGDC450010";
            this.ProgramadorAutor = "Carlos Ramírez Soto";
            this.Text = "Migración de Bases de Datos";
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl1)).EndInit();
            this.LayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FFinalDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FFinalDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FInicialDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FInicialDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl2)).EndInit();
            this.LayoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ValidatedFilesGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValidateFilesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IsValidRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultMessageRepositoryItemMemoEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemHyperLinkEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CFDStructRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OriginalStringRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CertificateRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FoliosRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DigitalSealRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BasicContentRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImportedRepositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SucursalLookUpEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LargeImageCollection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage1
        {
            get
            {
                return _RibbonPage1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RibbonPage1 = value;
            }
        }

        internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup1
        {
            get
            {
                return _RibbonPageGroup1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RibbonPageGroup1 = value;
            }
        }

        internal virtual DevExpress.XtraBars.Ribbon.RibbonPageGroup RibbonPageGroup2
        {
            get
            {
                return _RibbonPageGroup2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RibbonPageGroup2 = value;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem SearchBarButtonItem
        {
            get
            {
                return _SearchBarButtonItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DevExpress.XtraBars.ItemClickEventHandler obj = SearchBarButtonItem_ItemClick;
                if (_SearchBarButtonItem != null)
                {
                    _SearchBarButtonItem.ItemClick -= obj;
                }

                _SearchBarButtonItem = value;
                if (_SearchBarButtonItem != null)
                {
                    _SearchBarButtonItem.ItemClick += obj;
                }
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem ReporteBitacoraBarButtonItem
        {
            get
            {
                return _ReporteBitacoraBarButtonItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DevExpress.XtraBars.ItemClickEventHandler obj = ReporteBitacoraBarButtonItem_ItemClick;
                if (_ReporteBitacoraBarButtonItem != null)
                {
                    _ReporteBitacoraBarButtonItem.ItemClick -= obj;
                }

                _ReporteBitacoraBarButtonItem = value;
                if (_ReporteBitacoraBarButtonItem != null)
                {
                    _ReporteBitacoraBarButtonItem.ItemClick += obj;
                }
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControl LayoutControl1
        {
            get
            {
                return _LayoutControl1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControl1 = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlGroup LayoutControlGroup1
        {
            get
            {
                return _LayoutControlGroup1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlGroup1 = value;
            }
        }

        internal virtual DevExpress.XtraEditors.LookUpEdit SucursalLookUpEdit
        {
            get
            {
                return _SucursalLookUpEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SucursalLookUpEdit = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem3
        {
            get
            {
                return _LayoutControlItem3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem3 = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControl LayoutControl2
        {
            get
            {
                return _LayoutControl2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControl2 = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlGroup Root
        {
            get
            {
                return _Root;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Root = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem5
        {
            get
            {
                return _LayoutControlItem5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem5 = value;
            }
        }

        internal virtual DevExpress.Utils.ImageCollection LargeImageCollection
        {
            get
            {
                return _LargeImageCollection;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LargeImageCollection = value;
            }
        }

        internal virtual DevExpress.XtraGrid.GridControl ValidatedFilesGridControl
        {
            get
            {
                return _ValidatedFilesGridControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ValidatedFilesGridControl = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Views.Grid.GridView ValidateFilesGridView
        {
            get
            {
                return _ValidateFilesGridView;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ValidateFilesGridView = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn FileNameGridColumn
        {
            get
            {
                return _FileNameGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _FileNameGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn GridColumnIsValid
        {
            get
            {
                return _GridColumnIsValid;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnIsValid = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit IsValidRepositoryItemCheckEdit
        {
            get
            {
                return _IsValidRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _IsValidRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn GridColumnResult
        {
            get
            {
                return _GridColumnResult;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnResult = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit ResultMessageRepositoryItemMemoEdit
        {
            get
            {
                return _ResultMessageRepositoryItemMemoEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ResultMessageRepositoryItemMemoEdit = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn InvoiceDateGridColumn
        {
            get
            {
                return _InvoiceDateGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _InvoiceDateGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn EmisorRFCGridColumn
        {
            get
            {
                return _EmisorRFCGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _EmisorRFCGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn ReceptorRFCGridColumn
        {
            get
            {
                return _ReceptorRFCGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ReceptorRFCGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn SerieGridColumn
        {
            get
            {
                return _SerieGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SerieGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn FolioGridColumn
        {
            get
            {
                return _FolioGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _FolioGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn TotalAmountGridColumn
        {
            get
            {
                return _TotalAmountGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TotalAmountGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn SubTotalGridColumn
        {
            get
            {
                return _SubTotalGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SubTotalGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn NumEmpleadoGridColumn
        {
            get
            {
                return _NumEmpleadoGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumEmpleadoGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn GridColumn1
        {
            get
            {
                return _GridColumn1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumn1 = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn IvaGridColumn
        {
            get
            {
                return _IvaGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _IvaGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraGrid.Columns.GridColumn RetencionesGridColumn
        {
            get
            {
                return _RetencionesGridColumn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RetencionesGridColumn = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit RepositoryItemHyperLinkEdit2
        {
            get
            {
                return _RepositoryItemHyperLinkEdit2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RepositoryItemHyperLinkEdit2 = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit CFDStructRepositoryItemCheckEdit
        {
            get
            {
                return _CFDStructRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _CFDStructRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit OriginalStringRepositoryItemCheckEdit
        {
            get
            {
                return _OriginalStringRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _OriginalStringRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit CertificateRepositoryItemCheckEdit
        {
            get
            {
                return _CertificateRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _CertificateRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit FoliosRepositoryItemCheckEdit
        {
            get
            {
                return _FoliosRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _FoliosRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit DigitalSealRepositoryItemCheckEdit
        {
            get
            {
                return _DigitalSealRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _DigitalSealRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit BasicContentRepositoryItemCheckEdit
        {
            get
            {
                return _BasicContentRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _BasicContentRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ImportedRepositoryItemCheckEdit
        {
            get
            {
                return _ImportedRepositoryItemCheckEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ImportedRepositoryItemCheckEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.Repository.RepositoryItemTextEdit RepositoryItemTextEdit1
        {
            get
            {
                return _RepositoryItemTextEdit1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RepositoryItemTextEdit1 = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem6
        {
            get
            {
                return _LayoutControlItem6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem6 = value;
            }
        }

        internal virtual DevExpress.XtraEditors.DateEdit FFinalDateEdit
        {
            get
            {
                return _FFinalDateEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _FFinalDateEdit = value;
            }
        }

        internal virtual DevExpress.XtraEditors.DateEdit FInicialDateEdit
        {
            get
            {
                return _FInicialDateEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _FInicialDateEdit = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem1
        {
            get
            {
                return _LayoutControlItem1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem1 = value;
            }
        }

        internal virtual DevExpress.XtraLayout.LayoutControlItem LayoutControlItem
        {
            get
            {
                return _LayoutControlItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem = value;
            }
        }

        internal virtual DevExpress.XtraBars.BarButtonItem ExcelBarButtonItem
        {
            get
            {
                return _ExcelBarButtonItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DevExpress.XtraBars.ItemClickEventHandler obj = ExcelBarButtonItem_ItemClick;
                if (_ExcelBarButtonItem != null)
                {
                    _ExcelBarButtonItem.ItemClick -= obj;
                }

                _ExcelBarButtonItem = value;
                if (_ExcelBarButtonItem != null)
                {
                    _ExcelBarButtonItem.ItemClick += obj;
                }
            }
        }
    }
}
