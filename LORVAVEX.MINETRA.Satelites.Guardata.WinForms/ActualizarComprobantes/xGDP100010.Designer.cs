using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.ActualizarComprobantes
{
    [DesignerGenerated()]
    public partial class xGDP100010 : eBookGeneralRibbonForm
    {
        private IContainer components;
        private BarButtonItem _btnExecuteUpdateCanceled;
        private RibbonPage _RibbonPage1;
        private RibbonPageGroup _RibbonPageGroup1;
        private RibbonPage _RibbonPage2;
        private RibbonPageGroup _RibbonPageGroup2;
        private BarButtonItem _SearchBarButtonItem;
        private RibbonPageGroup _RibbonPageGroup3;
        private BarButtonItem _ReporteBitacoraBarButtonItem;
        private BarButtonItem _ExcelBarButtonItem;
        private DateEdit _DateEdit2;
        private LayoutControlItem _LayoutControlItem2;
        private SimpleSeparator _SimpleSeparator1;
        private BarButtonItem _BarButtonExportExcel;
        private RibbonPageGroup _RibbonPageGroup4;
        private LayoutControl _LayoutControl1;
        private GridControl _GridControlUpdateStatusCfdi;
        private GridView _GridViewReportUpdateStatusCfdi;
        private GridColumn _GridColumnUUID;
        private GridColumn _GridColumnRFCEmisor;
        private GridColumn _GridColumnRFCReceptor;
        private GridColumn _GridColumnFechaTimbrado;
        private GridColumn _GridColumnFechaFacturacion;
        private GridColumn _GridColumnFechaCancelacion;
        private GridColumn _GridColumnSubtotal;
        private GridColumn _GridColumnTotal;
        private GridColumn _GridColumnEstatus;
        private GridColumn _GridColumnMensaje;
        private LayoutControlGroup _Root;
        private SimpleSeparator _SimpleSeparator2;
        private LayoutControlItem _LayoutControlItem4;
        private GridView _GridView1;
        private DateEdit _DateEditStartDate;
        private DateEdit _DateEditFinishDate;
        private LayoutControlItem _LayoutControlItem1;
        private EmptySpaceItem _EmptySpaceItem2;
        private LayoutControlItem _LayoutControlItem3;

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(xGDP100010));
            RibbonPage1 = new RibbonPage();
            RibbonPageGroup1 = new RibbonPageGroup();
            btnExecuteUpdateCanceled = new BarButtonItem();
            RibbonPageGroup4 = new RibbonPageGroup();
            BarButtonExportExcel = new BarButtonItem();
            RibbonPage2 = new RibbonPage();
            RibbonPageGroup2 = new RibbonPageGroup();
            SearchBarButtonItem = new BarButtonItem();
            RibbonPageGroup3 = new RibbonPageGroup();
            ReporteBitacoraBarButtonItem = new BarButtonItem();
            ExcelBarButtonItem = new BarButtonItem();
            DateEdit2 = new DateEdit();
            LayoutControlItem2 = new LayoutControlItem();
            SimpleSeparator1 = new SimpleSeparator();
            LayoutControl1 = new LayoutControl();
            GridControlUpdateStatusCfdi = new GridControl();
            GridViewReportUpdateStatusCfdi = new GridView();
            GridColumnUUID = new GridColumn();
            GridColumnRFCEmisor = new GridColumn();
            GridColumnRFCReceptor = new GridColumn();
            GridColumnFechaTimbrado = new GridColumn();
            GridColumnFechaFacturacion = new GridColumn();
            GridColumnFechaCancelacion = new GridColumn();
            GridColumnSubtotal = new GridColumn();
            GridColumnTotal = new GridColumn();
            GridColumnEstatus = new GridColumn();
            GridColumnMensaje = new GridColumn();
            GridView1 = new GridView();
            DateEditStartDate = new DateEdit();
            DateEditFinishDate = new DateEdit();
            Root = new LayoutControlGroup();
            SimpleSeparator2 = new SimpleSeparator();
            LayoutControlItem4 = new LayoutControlItem();
            LayoutControlItem1 = new LayoutControlItem();
            EmptySpaceItem2 = new EmptySpaceItem();
            LayoutControlItem3 = new LayoutControlItem();
            ((ISupportInitialize)RibbonControl).BeginInit();
            ((ISupportInitialize)ClientPanel).BeginInit();
            ClientPanel.SuspendLayout();
            ((ISupportInitialize)GeneralSmallImageCollection).BeginInit();
            ((ISupportInitialize)RepositoryItemProgressBar1).BeginInit();
            ((ISupportInitialize)DateEdit2.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)DateEdit2.Properties).BeginInit();
            ((ISupportInitialize)LayoutControlItem2).BeginInit();
            ((ISupportInitialize)SimpleSeparator1).BeginInit();
            ((ISupportInitialize)LayoutControl1).BeginInit();
            LayoutControl1.SuspendLayout();
            ((ISupportInitialize)GridControlUpdateStatusCfdi).BeginInit();
            ((ISupportInitialize)GridViewReportUpdateStatusCfdi).BeginInit();
            ((ISupportInitialize)GridView1).BeginInit();
            ((ISupportInitialize)DateEditStartDate.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)DateEditStartDate.Properties).BeginInit();
            ((ISupportInitialize)DateEditFinishDate.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)DateEditFinishDate.Properties).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)SimpleSeparator2).BeginInit();
            ((ISupportInitialize)LayoutControlItem4).BeginInit();
            ((ISupportInitialize)LayoutControlItem1).BeginInit();
            ((ISupportInitialize)EmptySpaceItem2).BeginInit();
            ((ISupportInitialize)LayoutControlItem3).BeginInit();
            SuspendLayout();
            // 
            // RibbonControl
            // 
            RibbonControl.ApplicationButtonImageOptions.Image = (Image)resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image");
            RibbonControl.ExpandCollapseItem.Id = 0;
            RibbonControl.Items.AddRange(new BarItem[] { btnExecuteUpdateCanceled, BarButtonExportExcel });
            RibbonControl.MaxItemId = 24;
            RibbonControl.Pages.AddRange(new RibbonPage[] { RibbonPage1 });
            RibbonControl.SearchEditItem.Alignment = BarItemLinkAlignment.Right;
            RibbonControl.SearchEditItem.EditWidth = 150;
            RibbonControl.SearchEditItem.Id = -5000;
            RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            RibbonControl.Size = new Size(800, 130);
            RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            ClientPanel.Controls.Add(LayoutControl1);
            ClientPanel.Location = new Point(0, 130);
            ClientPanel.Size = new Size(800, 289);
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
            // RibbonPage1
            // 
            RibbonPage1.Groups.AddRange(new RibbonPageGroup[] { RibbonPageGroup1, RibbonPageGroup4 });
            RibbonPage1.Name = "RibbonPage1";
            RibbonPage1.Text = "General";
            // 
            // RibbonPageGroup1
            // 
            RibbonPageGroup1.ItemLinks.Add(btnExecuteUpdateCanceled);
            RibbonPageGroup1.Name = "RibbonPageGroup1";
            RibbonPageGroup1.Text = "Procesos";
            // 
            // btnExecuteUpdateCanceled
            // 
            btnExecuteUpdateCanceled.Caption = "Ejecutar actualización";
            btnExecuteUpdateCanceled.Id = 10;
            btnExecuteUpdateCanceled.ImageOptions.Image = (Image)resources.GetObject("btnExecuteUpdateCanceled.ImageOptions.Image");
            btnExecuteUpdateCanceled.ImageOptions.LargeImage = (Image)resources.GetObject("btnExecuteUpdateCanceled.ImageOptions.LargeImage");
            btnExecuteUpdateCanceled.Name = "btnExecuteUpdateCanceled";
            // 
            // RibbonPageGroup4
            // 
            RibbonPageGroup4.ItemLinks.Add(BarButtonExportExcel);
            RibbonPageGroup4.Name = "RibbonPageGroup4";
            RibbonPageGroup4.Text = "Reportes";
            // 
            // BarButtonExportExcel
            // 
            BarButtonExportExcel.Caption = "Exportar Excel";
            BarButtonExportExcel.Id = 23;
            BarButtonExportExcel.ImageOptions.Image = (Image)resources.GetObject("BarButtonExportExcel.ImageOptions.Image");
            BarButtonExportExcel.ImageOptions.LargeImage = (Image)resources.GetObject("BarButtonExportExcel.ImageOptions.LargeImage");
            BarButtonExportExcel.Name = "BarButtonExportExcel";
            // 
            // RibbonPage2
            // 
            RibbonPage2.Groups.AddRange(new RibbonPageGroup[] { RibbonPageGroup2, RibbonPageGroup3 });
            RibbonPage2.Name = "RibbonPage2";
            RibbonPage2.Text = "Migración de Bases de Datos";
            // 
            // RibbonPageGroup2
            // 
            RibbonPageGroup2.ItemLinks.Add(SearchBarButtonItem);
            RibbonPageGroup2.Name = "RibbonPageGroup2";
            RibbonPageGroup2.Text = "Herramientas";
            // 
            // SearchBarButtonItem
            // 
            SearchBarButtonItem.Caption = "Importar";
            SearchBarButtonItem.Id = 9;
            SearchBarButtonItem.ImageOptions.LargeImageIndex = 1;
            SearchBarButtonItem.Name = "SearchBarButtonItem";
            // 
            // RibbonPageGroup3
            // 
            RibbonPageGroup3.ItemLinks.Add(ReporteBitacoraBarButtonItem);
            RibbonPageGroup3.ItemLinks.Add(ExcelBarButtonItem);
            RibbonPageGroup3.Name = "RibbonPageGroup3";
            RibbonPageGroup3.Text = "Herramientas";
            // 
            // ReporteBitacoraBarButtonItem
            // 
            ReporteBitacoraBarButtonItem.Caption = "Bitacora de Importación";
            ReporteBitacoraBarButtonItem.Id = 10;
            ReporteBitacoraBarButtonItem.ImageOptions.LargeImageIndex = 2;
            ReporteBitacoraBarButtonItem.Name = "ReporteBitacoraBarButtonItem";
            // 
            // ExcelBarButtonItem
            // 
            ExcelBarButtonItem.Caption = "Exportar Excel";
            ExcelBarButtonItem.Id = 13;
            ExcelBarButtonItem.ImageOptions.Image = (Image)resources.GetObject("ExcelBarButtonItem.ImageOptions.Image");
            ExcelBarButtonItem.Name = "ExcelBarButtonItem";
            ExcelBarButtonItem.RibbonStyle = RibbonItemStyles.All;
            // 
            // DateEdit2
            // 
            DateEdit2.EditValue = null;
            DateEdit2.Location = new Point(0, 0);
            DateEdit2.Name = "DateEdit2";
            DateEdit2.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DateEdit2.Size = new Size(100, 20);
            DateEdit2.TabIndex = 0;
            // 
            // LayoutControlItem2
            // 
            LayoutControlItem2.Location = new Point(0, 0);
            LayoutControlItem2.Name = "LayoutControlItem2";
            LayoutControlItem2.Size = new Size(0, 0);
            LayoutControlItem2.TextSize = new Size(50, 20);
            // 
            // SimpleSeparator1
            // 
            SimpleSeparator1.AllowHotTrack = false;
            SimpleSeparator1.Location = new Point(388, 0);
            SimpleSeparator1.Name = "SimpleSeparator1";
            SimpleSeparator1.Size = new Size(2, 266);
            // 
            // LayoutControl1
            // 
            LayoutControl1.Controls.Add(GridControlUpdateStatusCfdi);
            LayoutControl1.Controls.Add(DateEditStartDate);
            LayoutControl1.Controls.Add(DateEditFinishDate);
            LayoutControl1.Dock = DockStyle.Fill;
            LayoutControl1.Location = new Point(0, 0);
            LayoutControl1.Name = "LayoutControl1";
            LayoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(550, -927, 650, 400);
            LayoutControl1.Root = Root;
            LayoutControl1.Size = new Size(800, 289);
            LayoutControl1.TabIndex = 0;
            LayoutControl1.Text = "LayoutControl1";
            // 
            // GridControlUpdateStatusCfdi
            // 
            GridControlUpdateStatusCfdi.Location = new Point(12, 62);
            GridControlUpdateStatusCfdi.MainView = GridViewReportUpdateStatusCfdi;
            GridControlUpdateStatusCfdi.MenuManager = RibbonControl;
            GridControlUpdateStatusCfdi.Name = "GridControlUpdateStatusCfdi";
            GridControlUpdateStatusCfdi.Size = new Size(776, 215);
            GridControlUpdateStatusCfdi.TabIndex = 6;
            GridControlUpdateStatusCfdi.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { GridViewReportUpdateStatusCfdi, GridView1 });
            // 
            // GridViewReportUpdateStatusCfdi
            // 
            GridViewReportUpdateStatusCfdi.Columns.AddRange(new GridColumn[] { GridColumnUUID, GridColumnRFCEmisor, GridColumnRFCReceptor, GridColumnFechaTimbrado, GridColumnFechaFacturacion, GridColumnFechaCancelacion, GridColumnSubtotal, GridColumnTotal, GridColumnEstatus, GridColumnMensaje });
            GridViewReportUpdateStatusCfdi.GridControl = GridControlUpdateStatusCfdi;
            GridViewReportUpdateStatusCfdi.Name = "GridViewReportUpdateStatusCfdi";
            GridViewReportUpdateStatusCfdi.OptionsBehavior.Editable = false;
            // 
            // GridColumnUUID
            // 
            GridColumnUUID.Caption = "UUID";
            GridColumnUUID.FieldName = "UUID";
            GridColumnUUID.Name = "GridColumnUUID";
            GridColumnUUID.Visible = true;
            GridColumnUUID.VisibleIndex = 0;
            // 
            // GridColumnRFCEmisor
            // 
            GridColumnRFCEmisor.Caption = "RFCEmisor";
            GridColumnRFCEmisor.FieldName = "RFCEmisor";
            GridColumnRFCEmisor.Name = "GridColumnRFCEmisor";
            GridColumnRFCEmisor.Visible = true;
            GridColumnRFCEmisor.VisibleIndex = 1;
            // 
            // GridColumnRFCReceptor
            // 
            GridColumnRFCReceptor.Caption = "RFCReceptor";
            GridColumnRFCReceptor.FieldName = "RFCReceptor";
            GridColumnRFCReceptor.Name = "GridColumnRFCReceptor";
            GridColumnRFCReceptor.Visible = true;
            GridColumnRFCReceptor.VisibleIndex = 2;
            // 
            // GridColumnFechaTimbrado
            // 
            GridColumnFechaTimbrado.Caption = "FechaTimbrado";
            GridColumnFechaTimbrado.FieldName = "FechaTimbrado";
            GridColumnFechaTimbrado.Name = "GridColumnFechaTimbrado";
            GridColumnFechaTimbrado.Visible = true;
            GridColumnFechaTimbrado.VisibleIndex = 3;
            // 
            // GridColumnFechaFacturacion
            // 
            GridColumnFechaFacturacion.Caption = "FechaFacturacion";
            GridColumnFechaFacturacion.FieldName = "FechaFacturacion";
            GridColumnFechaFacturacion.Name = "GridColumnFechaFacturacion";
            GridColumnFechaFacturacion.Visible = true;
            GridColumnFechaFacturacion.VisibleIndex = 4;
            // 
            // GridColumnFechaCancelacion
            // 
            GridColumnFechaCancelacion.Caption = "FechaCancelacion";
            GridColumnFechaCancelacion.FieldName = "FechaCancelacion";
            GridColumnFechaCancelacion.Name = "GridColumnFechaCancelacion";
            GridColumnFechaCancelacion.Visible = true;
            GridColumnFechaCancelacion.VisibleIndex = 5;
            // 
            // GridColumnSubtotal
            // 
            GridColumnSubtotal.Caption = "SubTotal";
            GridColumnSubtotal.FieldName = "SubTotal";
            GridColumnSubtotal.Name = "GridColumnSubtotal";
            GridColumnSubtotal.Visible = true;
            GridColumnSubtotal.VisibleIndex = 6;
            // 
            // GridColumnTotal
            // 
            GridColumnTotal.Caption = "Total";
            GridColumnTotal.FieldName = "Total";
            GridColumnTotal.Name = "GridColumnTotal";
            GridColumnTotal.Visible = true;
            GridColumnTotal.VisibleIndex = 7;
            // 
            // GridColumnEstatus
            // 
            GridColumnEstatus.Caption = "Estatus";
            GridColumnEstatus.FieldName = "Estatus";
            GridColumnEstatus.Name = "GridColumnEstatus";
            GridColumnEstatus.Visible = true;
            GridColumnEstatus.VisibleIndex = 8;
            // 
            // GridColumnMensaje
            // 
            GridColumnMensaje.Caption = "Mensaje";
            GridColumnMensaje.FieldName = "Mensaje";
            GridColumnMensaje.Name = "GridColumnMensaje";
            GridColumnMensaje.Visible = true;
            GridColumnMensaje.VisibleIndex = 9;
            // 
            // GridView1
            // 
            GridView1.GridControl = GridControlUpdateStatusCfdi;
            GridView1.Name = "GridView1";
            // 
            // DateEditStartDate
            // 
            DateEditStartDate.EditValue = null;
            DateEditStartDate.Location = new Point(72, 12);
            DateEditStartDate.MenuManager = RibbonControl;
            DateEditStartDate.Name = "DateEditStartDate";
            DateEditStartDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DateEditStartDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DateEditStartDate.Size = new Size(181, 20);
            DateEditStartDate.StyleController = LayoutControl1;
            DateEditStartDate.TabIndex = 7;
            // 
            // DateEditFinishDate
            // 
            DateEditFinishDate.EditValue = null;
            DateEditFinishDate.Location = new Point(72, 36);
            DateEditFinishDate.MenuManager = RibbonControl;
            DateEditFinishDate.Name = "DateEditFinishDate";
            DateEditFinishDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DateEditFinishDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DateEditFinishDate.Size = new Size(181, 20);
            DateEditFinishDate.StyleController = LayoutControl1;
            DateEditFinishDate.TabIndex = 8;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { SimpleSeparator2, LayoutControlItem4, LayoutControlItem1, EmptySpaceItem2, LayoutControlItem3 });
            Root.Name = "Root";
            Root.Size = new Size(800, 289);
            Root.TextVisible = false;
            // 
            // SimpleSeparator2
            // 
            SimpleSeparator2.AllowHotTrack = false;
            SimpleSeparator2.Location = new Point(0, 48);
            SimpleSeparator2.Name = "SimpleSeparator2";
            SimpleSeparator2.Size = new Size(780, 2);
            // 
            // LayoutControlItem4
            // 
            LayoutControlItem4.Control = GridControlUpdateStatusCfdi;
            LayoutControlItem4.Location = new Point(0, 50);
            LayoutControlItem4.Name = "LayoutControlItem4";
            LayoutControlItem4.Size = new Size(780, 219);
            LayoutControlItem4.TextSize = new Size(0, 0);
            LayoutControlItem4.TextVisible = false;
            // 
            // LayoutControlItem1
            // 
            LayoutControlItem1.Control = DateEditStartDate;
            LayoutControlItem1.Location = new Point(0, 0);
            LayoutControlItem1.Name = "LayoutControlItem1";
            LayoutControlItem1.Size = new Size(245, 24);
            LayoutControlItem1.Text = "Fecha inicial";
            LayoutControlItem1.TextSize = new Size(57, 13);
            // 
            // EmptySpaceItem2
            // 
            EmptySpaceItem2.AllowHotTrack = false;
            EmptySpaceItem2.Location = new Point(245, 0);
            EmptySpaceItem2.Name = "EmptySpaceItem2";
            EmptySpaceItem2.Size = new Size(535, 48);
            EmptySpaceItem2.TextSize = new Size(0, 0);
            // 
            // LayoutControlItem3
            // 
            LayoutControlItem3.Control = DateEditFinishDate;
            LayoutControlItem3.Location = new Point(0, 24);
            LayoutControlItem3.Name = "LayoutControlItem3";
            LayoutControlItem3.Size = new Size(245, 24);
            LayoutControlItem3.Text = "Fecha final";
            LayoutControlItem3.TextSize = new Size(57, 13);
            // 
            // xGDP100010
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            IconOptions.Icon = (Icon)resources.GetObject("xGDP100010.IconOptions.Icon");
            Name = "xGDP100010";
            Text = "Actualización de estatus de CFDIs";
            ((ISupportInitialize)RibbonControl).EndInit();
            ((ISupportInitialize)ClientPanel).EndInit();
            ClientPanel.ResumeLayout(false);
            ((ISupportInitialize)GeneralSmallImageCollection).EndInit();
            ((ISupportInitialize)RepositoryItemProgressBar1).EndInit();
            ((ISupportInitialize)DateEdit2.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)DateEdit2.Properties).EndInit();
            ((ISupportInitialize)LayoutControlItem2).EndInit();
            ((ISupportInitialize)SimpleSeparator1).EndInit();
            ((ISupportInitialize)LayoutControl1).EndInit();
            LayoutControl1.ResumeLayout(false);
            ((ISupportInitialize)GridControlUpdateStatusCfdi).EndInit();
            ((ISupportInitialize)GridViewReportUpdateStatusCfdi).EndInit();
            ((ISupportInitialize)GridView1).EndInit();
            ((ISupportInitialize)DateEditStartDate.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)DateEditStartDate.Properties).EndInit();
            ((ISupportInitialize)DateEditFinishDate.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)DateEditFinishDate.Properties).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)SimpleSeparator2).EndInit();
            ((ISupportInitialize)LayoutControlItem4).EndInit();
            ((ISupportInitialize)LayoutControlItem1).EndInit();
            ((ISupportInitialize)EmptySpaceItem2).EndInit();
            ((ISupportInitialize)LayoutControlItem3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual BarButtonItem btnExecuteUpdateCanceled
        {
            get
            {
                return _btnExecuteUpdateCanceled;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                ItemClickEventHandler value_ItemClick = btnExecuteUpdateCanceled_ItemClick;
                if (_btnExecuteUpdateCanceled is object)
                {
                    _btnExecuteUpdateCanceled.ItemClick -= value_ItemClick;
                }

                _btnExecuteUpdateCanceled = value;
                if (_btnExecuteUpdateCanceled is object)
                {
                    _btnExecuteUpdateCanceled.ItemClick += value_ItemClick;
                }
            }
        }

        internal virtual RibbonPage RibbonPage1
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

        internal virtual RibbonPageGroup RibbonPageGroup1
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

        internal virtual RibbonPage RibbonPage2
        {
            get
            {
                return _RibbonPage2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RibbonPage2 = value;
            }
        }

        internal virtual RibbonPageGroup RibbonPageGroup2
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

        internal virtual BarButtonItem SearchBarButtonItem
        {
            get
            {
                return _SearchBarButtonItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SearchBarButtonItem = value;
            }
        }

        internal virtual RibbonPageGroup RibbonPageGroup3
        {
            get
            {
                return _RibbonPageGroup3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RibbonPageGroup3 = value;
            }
        }

        internal virtual BarButtonItem ReporteBitacoraBarButtonItem
        {
            get
            {
                return _ReporteBitacoraBarButtonItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ReporteBitacoraBarButtonItem = value;
            }
        }

        internal virtual BarButtonItem ExcelBarButtonItem
        {
            get
            {
                return _ExcelBarButtonItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ExcelBarButtonItem = value;
            }
        }

        internal virtual DateEdit DateEdit2
        {
            get
            {
                return _DateEdit2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _DateEdit2 = value;
            }
        }

        internal virtual LayoutControlItem LayoutControlItem2
        {
            get
            {
                return _LayoutControlItem2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem2 = value;
            }
        }

        internal virtual SimpleSeparator SimpleSeparator1
        {
            get
            {
                return _SimpleSeparator1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SimpleSeparator1 = value;
            }
        }

        internal virtual BarButtonItem BarButtonExportExcel
        {
            get
            {
                return _BarButtonExportExcel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                ItemClickEventHandler value_ItemClick = BarButtonExportExcel_ItemClick;
                if (_BarButtonExportExcel is object)
                {
                    _BarButtonExportExcel.ItemClick -= value_ItemClick;
                }

                _BarButtonExportExcel = value;
                if (_BarButtonExportExcel is object)
                {
                    _BarButtonExportExcel.ItemClick += value_ItemClick;
                }
            }
        }

        internal virtual RibbonPageGroup RibbonPageGroup4
        {
            get
            {
                return _RibbonPageGroup4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RibbonPageGroup4 = value;
            }
        }

        internal virtual LayoutControl LayoutControl1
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

        internal virtual GridControl GridControlUpdateStatusCfdi
        {
            get
            {
                return _GridControlUpdateStatusCfdi;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridControlUpdateStatusCfdi = value;
            }
        }

        internal virtual GridView GridViewReportUpdateStatusCfdi
        {
            get
            {
                return _GridViewReportUpdateStatusCfdi;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridViewReportUpdateStatusCfdi = value;
            }
        }

        internal virtual GridColumn GridColumnUUID
        {
            get
            {
                return _GridColumnUUID;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnUUID = value;
            }
        }

        internal virtual GridColumn GridColumnRFCEmisor
        {
            get
            {
                return _GridColumnRFCEmisor;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnRFCEmisor = value;
            }
        }

        internal virtual GridColumn GridColumnRFCReceptor
        {
            get
            {
                return _GridColumnRFCReceptor;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnRFCReceptor = value;
            }
        }

        internal virtual GridColumn GridColumnFechaTimbrado
        {
            get
            {
                return _GridColumnFechaTimbrado;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnFechaTimbrado = value;
            }
        }

        internal virtual GridColumn GridColumnFechaFacturacion
        {
            get
            {
                return _GridColumnFechaFacturacion;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnFechaFacturacion = value;
            }
        }

        internal virtual GridColumn GridColumnFechaCancelacion
        {
            get
            {
                return _GridColumnFechaCancelacion;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnFechaCancelacion = value;
            }
        }

        internal virtual GridColumn GridColumnSubtotal
        {
            get
            {
                return _GridColumnSubtotal;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnSubtotal = value;
            }
        }

        internal virtual GridColumn GridColumnTotal
        {
            get
            {
                return _GridColumnTotal;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnTotal = value;
            }
        }

        internal virtual GridColumn GridColumnEstatus
        {
            get
            {
                return _GridColumnEstatus;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnEstatus = value;
            }
        }

        internal virtual GridColumn GridColumnMensaje
        {
            get
            {
                return _GridColumnMensaje;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridColumnMensaje = value;
            }
        }

        internal virtual LayoutControlGroup Root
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

        internal virtual SimpleSeparator SimpleSeparator2
        {
            get
            {
                return _SimpleSeparator2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _SimpleSeparator2 = value;
            }
        }

        internal virtual LayoutControlItem LayoutControlItem4
        {
            get
            {
                return _LayoutControlItem4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LayoutControlItem4 = value;
            }
        }

        internal virtual GridView GridView1
        {
            get
            {
                return _GridView1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _GridView1 = value;
            }
        }

        internal virtual DateEdit DateEditStartDate
        {
            get
            {
                return _DateEditStartDate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _DateEditStartDate = value;
            }
        }

        internal virtual DateEdit DateEditFinishDate
        {
            get
            {
                return _DateEditFinishDate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _DateEditFinishDate = value;
            }
        }

        internal virtual LayoutControlItem LayoutControlItem1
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

        internal virtual EmptySpaceItem EmptySpaceItem2
        {
            get
            {
                return _EmptySpaceItem2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _EmptySpaceItem2 = value;
            }
        }

        internal virtual LayoutControlItem LayoutControlItem3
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
    }
}
