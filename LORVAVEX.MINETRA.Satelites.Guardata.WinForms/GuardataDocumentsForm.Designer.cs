using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Controls;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms
{
    public partial class GuardataDocumentsForm
    {
        private IContainer components;
        private RibbonPage ComprobantesRibbonPage;
        private RibbonPageGroup ConsultaRibbonPageGroup;
        private RibbonPageGroup ComprobanteRibbonPageGroup;
        private RibbonPageGroup EstatusRibbonPageGroup;
        private RibbonPageGroup SINFRibbonPageGroup;
        private RibbonPageGroup EspiritRibbonPageGroup;
        private BarButtonItem SearchBarButtonItem;
        private BarButtonItem ShowInformationBarButtonItem;
        private BarButtonItem ReportsBarButtonItem;
        private BarButtonItem ViewXMLBarButtonItem;
        private BarButtonItem ViewPDFBarButtonItem;
        private BarButtonItem ViewPrintFormatBarButtonItem;
        private BarButtonItem ViewAcknowledgmentXMLBarButtonItem;
        private BarButtonItem CancelBarButtonItem;
        private BarButtonItem ValidateVersusSATBarButtonItem;
        private BarButtonItem UnmarkPolicyBarButtonItem;
        private BarButtonItem SelectSINFBarButtonItem;
        private BarButtonItem ExportEspiritBarButtonItem;
        private BarButtonItem EmployeesEspiritBarButtonItem;
        private PanelControl PeriodoPanelControl;
        private LabelControl AnioLabelControl;
        private SpinEdit AnioSpinEdit;
        private LabelControl MonthLabelControl;
        private ComboBoxEdit MonthComboBoxEdit;
        private SimpleButton SearchSimpleButton;
        private CTRL_GeneralAgrupaciones FormCtrL_GeneralAgrupaciones;
        private GridControl ImportGrid1Control;
        private GridView ImportGrid1View;
        private SplashScreenManager SplashScreenManager1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComprobantesRibbonPage = new RibbonPage();
            ConsultaRibbonPageGroup = new RibbonPageGroup();
            ComprobanteRibbonPageGroup = new RibbonPageGroup();
            EstatusRibbonPageGroup = new RibbonPageGroup();
            SINFRibbonPageGroup = new RibbonPageGroup();
            EspiritRibbonPageGroup = new RibbonPageGroup();
            SearchBarButtonItem = new BarButtonItem();
            ShowInformationBarButtonItem = new BarButtonItem();
            ReportsBarButtonItem = new BarButtonItem();
            ViewXMLBarButtonItem = new BarButtonItem();
            ViewPDFBarButtonItem = new BarButtonItem();
            ViewPrintFormatBarButtonItem = new BarButtonItem();
            ViewAcknowledgmentXMLBarButtonItem = new BarButtonItem();
            CancelBarButtonItem = new BarButtonItem();
            ValidateVersusSATBarButtonItem = new BarButtonItem();
            UnmarkPolicyBarButtonItem = new BarButtonItem();
            SelectSINFBarButtonItem = new BarButtonItem();
            ExportEspiritBarButtonItem = new BarButtonItem();
            EmployeesEspiritBarButtonItem = new BarButtonItem();
            PeriodoPanelControl = new PanelControl();
            AnioLabelControl = new LabelControl();
            AnioSpinEdit = new SpinEdit();
            MonthLabelControl = new LabelControl();
            MonthComboBoxEdit = new ComboBoxEdit();
            SearchSimpleButton = new SimpleButton();
            FormCtrL_GeneralAgrupaciones = new CTRL_GeneralAgrupaciones();
            ImportGrid1Control = new GridControl();
            ImportGrid1View = new GridView();
            SplashScreenManager1 = new SplashScreenManager(this, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), true, true);
            ((ISupportInitialize)RibbonControl).BeginInit();
            ((ISupportInitialize)ImportGrid1Control).BeginInit();
            ((ISupportInitialize)ImportGrid1View).BeginInit();
            SuspendLayout();
            // 
            // RibbonControl
            // 
            RibbonControl.Items.AddRange(new BarItem[] { SearchBarButtonItem, ShowInformationBarButtonItem, ReportsBarButtonItem, ViewXMLBarButtonItem, ViewPDFBarButtonItem,
                ViewPrintFormatBarButtonItem, ViewAcknowledgmentXMLBarButtonItem, CancelBarButtonItem, ValidateVersusSATBarButtonItem, UnmarkPolicyBarButtonItem,
                SelectSINFBarButtonItem, ExportEspiritBarButtonItem, EmployeesEspiritBarButtonItem });
            RibbonControl.Pages.AddRange(new RibbonPage[] { ComprobantesRibbonPage });
            // 
            // ComprobantesRibbonPage
            // 
            ComprobantesRibbonPage.Groups.AddRange(new RibbonPageGroup[] { ConsultaRibbonPageGroup, ComprobanteRibbonPageGroup, EstatusRibbonPageGroup, SINFRibbonPageGroup, EspiritRibbonPageGroup });
            ComprobantesRibbonPage.Name = "ComprobantesRibbonPage";
            ComprobantesRibbonPage.Text = "Comprobantes";
            ConsultaRibbonPageGroup.ItemLinks.Add(SearchBarButtonItem);
            ConsultaRibbonPageGroup.ItemLinks.Add(ShowInformationBarButtonItem);
            ConsultaRibbonPageGroup.ItemLinks.Add(ReportsBarButtonItem);
            ConsultaRibbonPageGroup.Name = "ConsultaRibbonPageGroup";
            ConsultaRibbonPageGroup.Text = "Consulta";
            ComprobanteRibbonPageGroup.ItemLinks.Add(ViewXMLBarButtonItem);
            ComprobanteRibbonPageGroup.ItemLinks.Add(ViewPDFBarButtonItem);
            ComprobanteRibbonPageGroup.ItemLinks.Add(ViewPrintFormatBarButtonItem);
            ComprobanteRibbonPageGroup.ItemLinks.Add(ViewAcknowledgmentXMLBarButtonItem);
            ComprobanteRibbonPageGroup.Name = "ComprobanteRibbonPageGroup";
            ComprobanteRibbonPageGroup.Text = "Comprobante";
            EstatusRibbonPageGroup.ItemLinks.Add(CancelBarButtonItem);
            EstatusRibbonPageGroup.ItemLinks.Add(ValidateVersusSATBarButtonItem);
            EstatusRibbonPageGroup.ItemLinks.Add(UnmarkPolicyBarButtonItem);
            EstatusRibbonPageGroup.Name = "EstatusRibbonPageGroup";
            EstatusRibbonPageGroup.Text = "Estatus";
            SINFRibbonPageGroup.ItemLinks.Add(SelectSINFBarButtonItem);
            SINFRibbonPageGroup.Name = "SINFRibbonPageGroup";
            SINFRibbonPageGroup.Text = "SINF";
            EspiritRibbonPageGroup.ItemLinks.Add(ExportEspiritBarButtonItem);
            EspiritRibbonPageGroup.ItemLinks.Add(EmployeesEspiritBarButtonItem);
            EspiritRibbonPageGroup.Name = "EspiritRibbonPageGroup";
            EspiritRibbonPageGroup.Text = "Espirit";
            // 
            // Bar items
            // 
            SearchBarButtonItem.Caption = "Buscar";
            SearchBarButtonItem.Id = 1;
            SearchBarButtonItem.Name = "SearchBarButtonItem";
            SearchBarButtonItem.ItemClick += new ItemClickEventHandler(SearchBarButtonItem_ItemClick);
            ShowInformationBarButtonItem.Caption = "Mostrar información";
            ShowInformationBarButtonItem.Id = 2;
            ShowInformationBarButtonItem.Name = "ShowInformationBarButtonItem";
            ShowInformationBarButtonItem.ItemClick += new ItemClickEventHandler(ShowInformationBarButtonItem_ItemClick);
            ReportsBarButtonItem.Caption = "Auditoría";
            ReportsBarButtonItem.Id = 3;
            ReportsBarButtonItem.Name = "ReportsBarButtonItem";
            ReportsBarButtonItem.ItemClick += new ItemClickEventHandler(ReportsBarButtonItem_ItemClick);
            ViewXMLBarButtonItem.Caption = "Ver XML";
            ViewXMLBarButtonItem.Id = 4;
            ViewXMLBarButtonItem.Name = "ViewXMLBarButtonItem";
            ViewXMLBarButtonItem.ItemClick += new ItemClickEventHandler(ViewXMLBarButtonItem_ItemClick);
            ViewPDFBarButtonItem.Caption = "Ver PDF";
            ViewPDFBarButtonItem.Id = 5;
            ViewPDFBarButtonItem.Name = "ViewPDFBarButtonItem";
            ViewPDFBarButtonItem.ItemClick += new ItemClickEventHandler(ViewPDFBarButtonItem_ItemClick);
            ViewPrintFormatBarButtonItem.Caption = "Formato de impresión";
            ViewPrintFormatBarButtonItem.Id = 6;
            ViewPrintFormatBarButtonItem.Name = "ViewPrintFormatBarButtonItem";
            ViewPrintFormatBarButtonItem.ItemClick += new ItemClickEventHandler(ViewPrintFormatBarButtonItem_ItemClick);
            ViewAcknowledgmentXMLBarButtonItem.Caption = "Acuse de cancelación";
            ViewAcknowledgmentXMLBarButtonItem.Id = 7;
            ViewAcknowledgmentXMLBarButtonItem.Name = "ViewAcknowledgmentXMLBarButtonItem";
            ViewAcknowledgmentXMLBarButtonItem.ItemClick += new ItemClickEventHandler(ViewAcknowledgmentXMLBarButtonItem_ItemClick);
            CancelBarButtonItem.Caption = "Cancelar";
            CancelBarButtonItem.Id = 8;
            CancelBarButtonItem.Name = "CancelBarButtonItem";
            CancelBarButtonItem.ItemClick += new ItemClickEventHandler(CancelBarButtonItem_ItemClick);
            ValidateVersusSATBarButtonItem.Caption = "Validar vs SAT";
            ValidateVersusSATBarButtonItem.Id = 9;
            ValidateVersusSATBarButtonItem.Name = "ValidateVersusSATBarButtonItem";
            ValidateVersusSATBarButtonItem.ItemClick += new ItemClickEventHandler(ValidateVersusSATBarButtonItem_ItemClick);
            UnmarkPolicyBarButtonItem.Caption = "Desmarcar póliza";
            UnmarkPolicyBarButtonItem.Id = 10;
            UnmarkPolicyBarButtonItem.Name = "UnmarkPolicyBarButtonItem";
            UnmarkPolicyBarButtonItem.ItemClick += new ItemClickEventHandler(UnmarkPolicyBarButtonItem_ItemClick);
            SelectSINFBarButtonItem.Caption = "Seleccionar";
            SelectSINFBarButtonItem.Id = 11;
            SelectSINFBarButtonItem.Name = "SelectSINFBarButtonItem";
            SelectSINFBarButtonItem.ItemClick += new ItemClickEventHandler(SelectSINFBarButtonItem_ItemClick);
            ExportEspiritBarButtonItem.Caption = "Exportar a Espirit";
            ExportEspiritBarButtonItem.Id = 12;
            ExportEspiritBarButtonItem.Name = "ExportEspiritBarButtonItem";
            ExportEspiritBarButtonItem.ItemClick += new ItemClickEventHandler(ExportEspiritBarButtonItem_ItemClick);
            EmployeesEspiritBarButtonItem.Caption = "Trabajadores Espirit";
            EmployeesEspiritBarButtonItem.Id = 13;
            EmployeesEspiritBarButtonItem.Name = "EmployeesEspiritBarButtonItem";
            EmployeesEspiritBarButtonItem.ItemClick += new ItemClickEventHandler(EmployeesEspiritBarButtonItem_ItemClick);
            // 
            // PeriodoPanelControl: the year and month of the CFDI shown
            // 
            PeriodoPanelControl.Controls.Add(AnioLabelControl);
            PeriodoPanelControl.Controls.Add(AnioSpinEdit);
            PeriodoPanelControl.Controls.Add(MonthLabelControl);
            PeriodoPanelControl.Controls.Add(MonthComboBoxEdit);
            PeriodoPanelControl.Controls.Add(SearchSimpleButton);
            PeriodoPanelControl.Dock = DockStyle.Top;
            PeriodoPanelControl.Height = 36;
            PeriodoPanelControl.Name = "PeriodoPanelControl";
            AnioLabelControl.Location = new System.Drawing.Point(8, 10);
            AnioLabelControl.Name = "AnioLabelControl";
            AnioLabelControl.Text = "Año";
            AnioSpinEdit.Location = new System.Drawing.Point(40, 7);
            AnioSpinEdit.Name = "AnioSpinEdit";
            AnioSpinEdit.Properties.MinValue = 2000;
            AnioSpinEdit.Properties.MaxValue = 2100;
            AnioSpinEdit.Size = new System.Drawing.Size(70, 20);
            MonthLabelControl.Location = new System.Drawing.Point(124, 10);
            MonthLabelControl.Name = "MonthLabelControl";
            MonthLabelControl.Text = "Mes";
            MonthComboBoxEdit.Location = new System.Drawing.Point(156, 7);
            MonthComboBoxEdit.Name = "MonthComboBoxEdit";
            MonthComboBoxEdit.Properties.Items.AddRange(new object[] { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" });
            MonthComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            MonthComboBoxEdit.Size = new System.Drawing.Size(110, 20);
            SearchSimpleButton.Location = new System.Drawing.Point(280, 6);
            SearchSimpleButton.Name = "SearchSimpleButton";
            SearchSimpleButton.Size = new System.Drawing.Size(80, 22);
            SearchSimpleButton.Text = "Buscar";
            SearchSimpleButton.Click += new System.EventHandler(SearchSimpleButton_Click);
            // 
            // FormCtrL_GeneralAgrupaciones
            // 
            FormCtrL_GeneralAgrupaciones.Dock = DockStyle.Left;
            FormCtrL_GeneralAgrupaciones.Name = "FormCtrL_GeneralAgrupaciones";
            FormCtrL_GeneralAgrupaciones.Width = 220;
            // 
            // ImportGrid1Control: the CFDI of the year, month and groupings chosen
            // 
            ImportGrid1Control.Dock = DockStyle.Fill;
            ImportGrid1Control.MainView = ImportGrid1View;
            ImportGrid1Control.MenuManager = RibbonControl;
            ImportGrid1Control.Name = "ImportGrid1Control";
            ImportGrid1Control.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ImportGrid1View });
            ImportGrid1View.Columns.AddRange(new GridColumn[]
            {
                new GridColumn { Name = "SerieGridColumn", FieldName = "Serie", Caption = "Serie", Visible = true, VisibleIndex = 0 },
                new GridColumn { Name = "FolioGridColumn", FieldName = "Folio", Caption = "Folio", Visible = true, VisibleIndex = 1 },
                new GridColumn { Name = "UUIDGridColumn", FieldName = "uuid", Caption = "UUID", Visible = true, VisibleIndex = 2 },
                new GridColumn { Name = "FechaFacturacionGridColumn", FieldName = "FechaFacturacion", Caption = "Fecha", Visible = true, VisibleIndex = 3 },
                new GridColumn { Name = "RFCEmisorGridColumn", FieldName = "RFCEmisor", Caption = "RFC emisor", Visible = true, VisibleIndex = 4 },
                new GridColumn { Name = "RazonSocialEmisorGridColumn", FieldName = "RazonSocialEmisor", Caption = "Emisor", Visible = true, VisibleIndex = 5 },
                new GridColumn { Name = "RFCReceptorGridColumn", FieldName = "RFCReceptor", Caption = "RFC receptor", Visible = true, VisibleIndex = 6 },
                new GridColumn { Name = "RazonSocialReceptorGridColumn", FieldName = "RazonSocialReceptor", Caption = "Receptor", Visible = true, VisibleIndex = 7 },
                new GridColumn { Name = "TotalGridColumn", FieldName = "Total", Caption = "Total", Visible = true, VisibleIndex = 8 },
                new GridColumn { Name = "MonedaGridColumn", FieldName = "Moneda", Caption = "Moneda", Visible = true, VisibleIndex = 9 },
                new GridColumn { Name = "OrigenGridColumn", FieldName = "Origen", Caption = "Origen", Visible = true, VisibleIndex = 10 },
                new GridColumn { Name = "CanceladoGridColumn", FieldName = "Cancelado", Caption = "Cancelado", Visible = true, VisibleIndex = 11 }
            });
            ImportGrid1View.GridControl = ImportGrid1Control;
            ImportGrid1View.Name = "ImportGrid1View";
            ImportGrid1View.PreviewFieldName = "Informacion";
            // 
            // ClientPanel
            // 
            ClientPanel.Controls.Add(ImportGrid1Control);
            ClientPanel.Controls.Add(FormCtrL_GeneralAgrupaciones);
            ClientPanel.Controls.Add(PeriodoPanelControl);
            // 
            // GuardataDocumentsForm
            // 
            ClientSize = new System.Drawing.Size(1000, 600);
            Name = "GuardataDocumentsForm";
            Text = "Comprobantes importados";
            Load += new System.EventHandler(GuardataDocumentsForm_Load);
            ((ISupportInitialize)RibbonControl).EndInit();
            ((ISupportInitialize)ImportGrid1Control).EndInit();
            ((ISupportInitialize)ImportGrid1View).EndInit();
            ResumeLayout(false);
        }
    }
}
