using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class EspiritImportForm
    {
        private IContainer components;
        private RibbonPage RibbonPage1;
        private RibbonPageGroup EspiritRibbonPageGroup;
        private BarButtonItem TrabajadoresEspiritbarButtonItem;
        private GridControl ImportGrid1Control;
        private GridView ImportGrid1View;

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
            RibbonPage1 = new RibbonPage();
            EspiritRibbonPageGroup = new RibbonPageGroup();
            TrabajadoresEspiritbarButtonItem = new BarButtonItem();
            ImportGrid1Control = new GridControl();
            ImportGrid1View = new GridView();
            ((ISupportInitialize)RibbonControl).BeginInit();
            ((ISupportInitialize)ImportGrid1Control).BeginInit();
            ((ISupportInitialize)ImportGrid1View).BeginInit();
            SuspendLayout();
            // 
            // RibbonControl
            // 
            RibbonControl.Items.AddRange(new BarItem[] { TrabajadoresEspiritbarButtonItem });
            RibbonControl.Pages.AddRange(new RibbonPage[] { RibbonPage1 });
            // 
            // RibbonPage1
            // 
            RibbonPage1.Groups.AddRange(new RibbonPageGroup[] { EspiritRibbonPageGroup });
            RibbonPage1.Name = "RibbonPage1";
            RibbonPage1.Text = "General";
            // 
            // EspiritRibbonPageGroup
            // 
            EspiritRibbonPageGroup.ItemLinks.Add(TrabajadoresEspiritbarButtonItem);
            EspiritRibbonPageGroup.Name = "EspiritRibbonPageGroup";
            EspiritRibbonPageGroup.Text = "Espirit";
            // 
            // TrabajadoresEspiritbarButtonItem
            // 
            TrabajadoresEspiritbarButtonItem.Caption = "Trabajadores Espirit";
            TrabajadoresEspiritbarButtonItem.Id = 1;
            TrabajadoresEspiritbarButtonItem.Name = "TrabajadoresEspiritbarButtonItem";
            TrabajadoresEspiritbarButtonItem.ItemClick += new ItemClickEventHandler(TrabajadoresEspiritbarButtonItem_ItemClick);
            // 
            // ClientPanel
            // 
            ClientPanel.Controls.Add(ImportGrid1Control);
            // 
            // ImportGrid1Control
            // 
            ImportGrid1Control.Dock = DockStyle.Fill;
            ImportGrid1Control.MainView = ImportGrid1View;
            ImportGrid1Control.MenuManager = RibbonControl;
            ImportGrid1Control.Name = "ImportGrid1Control";
            ImportGrid1Control.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { ImportGrid1View });
            // 
            // ImportGrid1View
            // 
            ImportGrid1View.Columns.AddRange(new GridColumn[]
            {
                new GridColumn { Caption = "Origen", FieldName = "Origen", Name = "OrigenGridColumn", Visible = true, VisibleIndex = 0 },
                new GridColumn { Caption = "Tipo", FieldName = "TipoComprobante", Name = "TipoComprobanteGridColumn", Visible = true, VisibleIndex = 1 },
                new GridColumn { Caption = "Serie", FieldName = "Serie", Name = "SerieGridColumn", Visible = true, VisibleIndex = 2 },
                new GridColumn { Caption = "Folio", FieldName = "Folio", Name = "FolioGridColumn", Visible = true, VisibleIndex = 3 },
                new GridColumn { Caption = "Fecha", FieldName = "FechaFacturacion", Name = "FechaFacturacionGridColumn", Visible = true, VisibleIndex = 4 },
                new GridColumn { Caption = "RFC Emisor", FieldName = "RFCEmisor", Name = "RFCEmisorGridColumn", Visible = true, VisibleIndex = 5 },
                new GridColumn { Caption = "Emisor", FieldName = "RazonSocialEmisor", Name = "RazonSocialEmisorGridColumn", Visible = true, VisibleIndex = 6 },
                new GridColumn { Caption = "RFC Receptor", FieldName = "RFCReceptor", Name = "RFCReceptorGridColumn", Visible = true, VisibleIndex = 7 },
                new GridColumn { Caption = "Receptor", FieldName = "RazonSocialReceptor", Name = "RazonSocialReceptorGridColumn", Visible = true, VisibleIndex = 8 },
                new GridColumn { Caption = "UUID", FieldName = "uuid", Name = "UUIDGridColumn", Visible = true, VisibleIndex = 9 },
                new GridColumn { Caption = "Total", FieldName = "Total", Name = "TotalGridColumn", Visible = true, VisibleIndex = 10 }
            });
            ImportGrid1View.GridControl = ImportGrid1Control;
            ImportGrid1View.Name = "ImportGrid1View";
            ImportGrid1View.OptionsBehavior.Editable = false;
            ImportGrid1View.Layout += new System.EventHandler(ImportGrid1View_Layout);
            // 
            // EspiritImportForm
            // 
            Name = "EspiritImportForm";
            Text = "Comprobantes de Guardata";
            Load += new System.EventHandler(EspiritImportForm_Load);
            ((ISupportInitialize)RibbonControl).EndInit();
            ((ISupportInitialize)ImportGrid1Control).EndInit();
            ((ISupportInitialize)ImportGrid1View).EndInit();
            ResumeLayout(false);
        }
    }
}
