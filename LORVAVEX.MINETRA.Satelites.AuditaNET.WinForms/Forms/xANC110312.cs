/*
 * Builds a ribbon form that lists, in a grid, the records returned for one of three origins
 * ("Clientes", "Proveedores", "Recibos de Nómina") from January 1 of the current year to today.
 * The constructor creates the grid, the origin combo box and four ribbon buttons, places them on a
 * new page and wires their handlers. On Load, the form builds CurrentSettings from the general
 * configuration of the AuditaNET or Guardata satellite and selects the first origin. That
 * selection raises the combo box's change event, which clears the check marks and fills the grid.
 * CurrentSatellite must therefore be set before the form loads.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Ver comprobantes, búsqueda avanzada (CLS_Execute.ComprobantesImportadosBusquedaAvanzada): the
    /// CFDI of the satellite it is handed, of the origin chosen in "Búsqueda por" and of the current
    /// year, with the buttons (xANC110312.Buttons.cs) to print, see the PDF and download the XML
    /// and PDF of those checked.
    /// </summary>
    public partial class xANC110312
    {
        private readonly GridControl ComprobantesGridControl = new GridControl { Name = "ComprobantesGridControl", Dock = DockStyle.Fill };
        private readonly GridView ComprobantesGridView = new GridView { Name = "ComprobantesGridView" };
        private readonly ComboBoxEdit BusquedaPorcomboBoxEdit = new ComboBoxEdit { Name = "BusquedaPorcomboBoxEdit", Dock = DockStyle.Top };
        private readonly BarButtonItem VerPrintFormatBarButtonItem = new BarButtonItem { Name = "VerPrintFormatBarButtonItem", Caption = "Ver formato de impresión" };
        private readonly BarButtonItem VerPDFBarButtonItem = new BarButtonItem { Name = "VerPDFBarButtonItem", Caption = "Ver PDF" };
        private readonly BarButtonItem DownloadXMLbarButtonItem = new BarButtonItem { Name = "DownloadXMLbarButtonItem", Caption = "Descargar XML" };
        private readonly BarButtonItem DownLoadPDFbarButtonItem = new BarButtonItem { Name = "DownLoadPDFbarButtonItem", Caption = "Descargar PDF" };
        private readonly SplashScreenManager splashScreenManager1;
        /// <summary>
        /// Check-box row selector on the grid view; it is cleared each time the origin changes, so
        /// checks never carry over to a new result set.
        /// </summary>
        private readonly GridCheckBoxRowSelector TempGridCheckMarkSelection;
        /// <summary>
        /// The file only declares this field and never assigns or reads it.
        /// </summary>
        private CLS_ReportInfo ReportInfo;

        public xANC110312()
        {
            Name = "xANC110312";
            Text = "Ver Comprobantes";
            FormNameBarStaticItem.Caption = Name;
            splashScreenManager1 = new SplashScreenManager(this, typeof(WaitForm1), true, true);
            ComprobantesGridControl.MainView = ComprobantesGridView;
            TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ComprobantesGridView);
            // The item's text is sent quoted to the query, so "Clientes" at index 0 is the first
            // origin loaded.
            BusquedaPorcomboBoxEdit.Properties.Items.AddRange(new object[] { "Clientes", "Proveedores", "Recibos de Nómina" });
            RibbonPageGroup ComprobantesGroup = new RibbonPageGroup { Name = "ComprobantesPageGroup", Text = "Comprobantes" };
            // Each button is registered in the ribbon's item collection and linked into the group,
            // in this array's order.
            foreach (BarButtonItem Item in new[] { VerPrintFormatBarButtonItem, VerPDFBarButtonItem, DownloadXMLbarButtonItem, DownLoadPDFbarButtonItem })
            {
                RibbonControl.Items.Add(Item);
                ComprobantesGroup.ItemLinks.Add(Item);
            }
            RibbonPage OperationPage = new RibbonPage { Name = "OperacionRibbonPage", Text = "A. Operación" };
            OperationPage.Groups.Add(ComprobantesGroup);
            RibbonControl.Pages.Add(OperationPage);
            VerPrintFormatBarButtonItem.ItemClick += VerPrintFormatBarButtonItem_ItemClick;
            VerPDFBarButtonItem.ItemClick += VerPDFBarButtonItem_ItemClick;
            DownloadXMLbarButtonItem.ItemClick += DownloadXMLbarButtonItem_ItemClick;
            DownLoadPDFbarButtonItem.ItemClick += DownLoadPDFbarButtonItem_ItemClick;
            BusquedaPorcomboBoxEdit.SelectedIndexChanged += BusquedaPorcomboBoxEdit_SelectedIndexChanged;
            // The grid is added before the combo box, so the combo box docks to the top strip and
            // the grid fills the rest of the panel.
            ClientPanel.Controls.Add(ComprobantesGridControl);
            ClientPanel.Controls.Add(BusquedaPorcomboBoxEdit);
            Load += xANC110312_Load;
        }

        /// <summary>
        /// Read by Load and BookId to choose between the AuditaNET and Guardata settings.
        /// </summary>
        public xANC110012.SatelliteType CurrentSatellite { get; set; }

        /// <summary>
        /// Load always replaces this, so a value set by the caller before loading is overwritten.
        /// </summary>
        public xANC110012.GeneralSettings CurrentSettings { get; set; }

        /// <summary>
        /// The report book of the satellite's QR codes: 99 for AuditaNET, 98 for Guardata (as
        /// xANC110012 prints them).
        /// </summary>
        private int BookId
        {
            // Only AuditaNET yields 99; every other satellite value yields 98.
            get { return CurrentSatellite == xANC110012.SatelliteType.AuditaNET ? 99 : 98; }
        }

        /// <summary>
        /// The satellite's books, reports and output name format, then the CFDI of the first origin.
        /// </summary>
        private void xANC110312_Load(object sender, EventArgs e)
        {
            try
            {
                // In this branch the title gains a suffix: "Ver Comprobantes" becomes "Ver
                // Comprobantes SAT".
                if (CurrentSatellite == xANC110012.SatelliteType.AuditaNET)
                {
                    Text = string.Format("{0} {1}", Text, "SAT");
                    CLS_GeneralConfig_Info Info = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                    CurrentSettings = new xANC110012.GeneralSettings
                    {
                        SatelliteName = "AUDITANET",
                        OutputNameFormat = Info.FormatOutputName,
                        ReportNamegComprobante = "GetComprobantesSAT",
                        ReportNamegRecibos = "GetRecibosSAT",
                        FieldsMaestra = new CLS_gMaestraSATFieldNames(),
                        m_gMaestraBAL = new CLS_gMaestraSAT_BAL(),
                        ComprobanteBAL = new CLS_gComproanteSAT_BAL()
                    };
                }
                else
                {
                    // Every satellite other than AuditaNET takes the Guardata configuration and
                    // business classes.
                    CLS_GeneralConfigInfo Info = new CLS_GeneralConfigBAL().GetGeneralConfig();
                    CurrentSettings = new xANC110012.GeneralSettings
                    {
                        SatelliteName = "GUARDATA",
                        OutputNameFormat = Info.ExportNameFormat,
                        ReportNamegComprobante = "GetComprobantes",
                        ReportNamegRecibos = "GetRecibos",
                        FieldsMaestra = new CLS_gMaestraInfo.FieldNames(),
                        m_gMaestraBAL = new CLS_gMaestraBAL(),
                        ComprobanteBAL = new CLS_gComprobanteBAL()
                    };
                }
                // Must come after CurrentSettings is built, because the change handler calls
                // CurrentSettings.m_gMaestraBAL. If an earlier step throws, the combo box keeps
                // its initial selection and the grid stays empty.
                BusquedaPorcomboBoxEdit.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Errors are reported in an information box and the form stays open.
                MessageBox.Show(string.Format("xANC110312_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void BusquedaPorcomboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Check marks are cleared before rebinding, so none remain against rows of the
                // previous origin.
                TempGridCheckMarkSelection.ClearSelection();
                // The range runs from January 1 of the current year to today, both formatted
                // yyyy-MM-dd. The origin text is wrapped in single quotes, so choosing
                // "Proveedores" passes 'Proveedores'.
                ComprobantesGridControl.DataSource = CurrentSettings.m_gMaestraBAL.GetRangofechas(new DateTime(DateTime.Today.Year, 1, 1).ToString("yyyy-MM-dd"),
                    DateTime.Today.ToString("yyyy-MM-dd"), true, "'" + BusquedaPorcomboBoxEdit.Text + "'");
            }
            catch (Exception ex)
            {
                // A failed query leaves the grid bound to its previous data source, with the check
                // marks already cleared.
                MessageBox.Show(string.Format("BusquedaPorcomboBoxEdit_SelectedIndexChanged: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
