using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Importación de xml multiempresa (option GIM of Guardata.exe): imports the CFDI of the folders
    /// of received invoices and of payroll receipts created in the period, each into the database
    /// of the company (issuer or receiver) it belongs to, and shows each file's result. Its
    /// controls and the start of the import; the import itself is in ComprobanteImportForm2.Importacion.cs and ComprobanteImportForm2.Cfdi33.cs.
    /// </summary>
    public partial class ComprobanteImportForm2
    {
        protected ButtonEdit ImportXMLRecibidasEdit;
        protected ButtonEdit ImportXMLRecibosEdit;
        protected ButtonEdit ImportProcesedPathButtonEdit;
        protected ButtonEdit ImportErrorPathButtonEdit;
        protected DateEdit FiniTextEdit;
        protected DateEdit FfinTextEdit;
        protected CheckEdit ClienteCheckEdit;
        protected CheckEdit ProveedorCheckEdit;
        protected CheckEdit TrabajadorCheckEdit;
        protected CheckEdit ProductoCheckEdit;
        protected CheckEdit ProdProveedorCheckEdit;
        protected CheckEdit ProdTrabajadorCheckEdit;
        protected CheckEdit ChkEValidaEstatusSAT;
        protected GridControl ValidatedFilesGridControl;
        protected GridView ValidateFiles1GridView;
        protected BarButtonItem ImportBarButtonItem;
        protected SplashScreenManager SplashScreenManager2;
        protected FolderBrowserDialog FolderBrowserDialog1;

        /// <summary>
        /// The foreign trade complement of the CFDI being imported, when it has one.
        /// </summary>
        protected List<CLS_ComercioExterior> ComplementoComercioExterior;

        /// <summary>
        /// The database of the company chosen on opening; an import for another company switches
        /// to that company's database and each row returns to this one.
        /// </summary>
        protected string SelectedConnectionString;

        public ComprobanteImportForm2()
        {
            InitializeComponent();
            // Hooked after the controls exist, because the load handler fills their values and may
            // start the import.
            Load += ComprobanteImportForm2_Load;
        }

        /// <summary>
        /// Imports on opening, without asking, and closes.
        /// </summary>
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// Days back from today the period starts (0: today).
        /// </summary>
        public int PastDays { get; set; }

        private void InitializeComponent()
        {
            Name = "ComprobanteImportForm2";
            Text = "Importación de xml multiempresa";
            FolderBrowserDialog1 = new FolderBrowserDialog();
            SplashScreenManager2 = new SplashScreenManager(this, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), true, true);
            ImportXMLRecibidasEdit = NewButtonEdit("ImportXMLRecibidasEdit", ImportXMLRecibidasEdit_ButtonClick);
            ImportXMLRecibosEdit = NewButtonEdit("ImportXMLRecibosEdit", ImportXMLRecibosEdit_ButtonClick);
            ImportProcesedPathButtonEdit = NewButtonEdit("ImportProcesedPathButtonEdit", ImportXMLRecibidasEdit_ButtonClick);
            ImportErrorPathButtonEdit = NewButtonEdit("ImportErrorPathButtonEdit", ImportXMLRecibidasEdit_ButtonClick);
            FiniTextEdit = new DateEdit { Name = "FiniTextEdit", Dock = DockStyle.Fill };
            FfinTextEdit = new DateEdit { Name = "FfinTextEdit", Dock = DockStyle.Fill };
            ClienteCheckEdit = NewCheckEdit("ClienteCheckEdit", "Clientes");
            ProveedorCheckEdit = NewCheckEdit("ProveedorCheckEdit", "Proveedores");
            TrabajadorCheckEdit = NewCheckEdit("TrabajadorCheckEdit", "Trabajadores");
            ProductoCheckEdit = NewCheckEdit("ProductoCheckEdit", "Productos");
            ProdProveedorCheckEdit = NewCheckEdit("ProdProveedorCheckEdit", "Productos-Proveedor");
            ProdTrabajadorCheckEdit = NewCheckEdit("ProdTrabajadorCheckEdit", "Conceptos-Trabajador");
            ChkEValidaEstatusSAT = NewCheckEdit("ChkEValidaEstatusSAT", "Validar estatus en el SAT");
            ValidatedFilesGridControl = new GridControl { Name = "ValidatedFilesGridControl", Dock = DockStyle.Fill };
            ValidateFiles1GridView = new GridView(ValidatedFilesGridControl) { Name = "ValidateFiles1GridView" };
            ValidatedFilesGridControl.MainView = ValidateFiles1GridView;

            TableLayoutPanel parameters = new TableLayoutPanel { Name = "ParametersPanel", Dock = DockStyle.Top, ColumnCount = 4, Height = 180 };
            parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            AddField(parameters, "XML recibidos", ImportXMLRecibidasEdit);
            AddField(parameters, "XML de recibos", ImportXMLRecibosEdit);
            AddField(parameters, "Procesados", ImportProcesedPathButtonEdit);
            AddField(parameters, "Con error", ImportErrorPathButtonEdit);
            AddField(parameters, "Fecha inicial", FiniTextEdit);
            AddField(parameters, "Fecha final", FfinTextEdit);
            FlowLayoutPanel books = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            books.Controls.AddRange(new Control[] { ClienteCheckEdit, ProveedorCheckEdit, TrabajadorCheckEdit, ProductoCheckEdit, ProdProveedorCheckEdit, ProdTrabajadorCheckEdit, ChkEValidaEstatusSAT });
            parameters.Controls.Add(books);
            parameters.SetColumnSpan(books, 4);
            ClientPanel.Controls.Add(ValidatedFilesGridControl);
            ClientPanel.Controls.Add(parameters);

            ImportBarButtonItem = new BarButtonItem { Name = "ImportBarButtonItem", Caption = "Importar" };
            ImportBarButtonItem.ItemClick += ImportBarButtonItem_ItemClick;
            RibbonPageGroup group = new RibbonPageGroup { Name = "ImportRibbonPageGroup", Text = "Importación" };
            group.ItemLinks.Add(ImportBarButtonItem);
            RibbonPage page = new RibbonPage { Name = "ImportRibbonPage", Text = "Opciones" };
            page.Groups.Add(group);
            RibbonControl.Items.Add(ImportBarButtonItem);
            RibbonControl.Pages.Add(page);
        }

        private static ButtonEdit NewButtonEdit(string Name, DevExpress.XtraEditors.Controls.ButtonPressedEventHandler Handler)
        {
            ButtonEdit edit = new ButtonEdit { Name = Name, Dock = DockStyle.Fill };
            edit.ButtonClick += Handler;
            return edit;
        }

        private static CheckEdit NewCheckEdit(string Name, string Caption)
        {
            CheckEdit edit = new CheckEdit { Name = Name, AutoSize = true };
            edit.Properties.Caption = Caption;
            return edit;
        }

        private static void AddField(TableLayoutPanel Panel, string Caption, Control Editor)
        {
            Panel.Controls.Add(new Label { Text = Caption, AutoSize = true, Anchor = AnchorStyles.Left });
            Panel.Controls.Add(Editor);
        }

        private void ComprobanteImportForm2_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = Name;
            SelectedConnectionString = CONFIG.SystemConnectionString;
            // ImportDocument adds each file's row to this table, so it has to exist before any
            // import runs.
            ValidatedFilesGridControl.DataSource = CLS_IoXMLBAL.CreateValidatedFilesTable();
            // Math.Abs makes a negative PastDays count back as well. PastDays 7 or -7 on the 10th
            // gives the 3rd.
            FiniTextEdit.EditValue = DateTime.Today.AddDays(-Math.Abs(PastDays));
            FfinTextEdit.EditValue = DateTime.Today;
            // In automatic mode the click is raised from code and the form closes right after,
            // with no prompt.
            if (IsAutomatic)
            {
                ImportBarButtonItem.PerformClick();
                Close();
            }
        }

        /// <summary>
        /// Imports the folders given (received invoices and payroll receipts), moving the files to
        /// the processed folder when there is one.
        /// </summary>
        private void ImportBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // This stops a second click while an import runs. The finally always turns events back
            // on, even when the import throws.
            if (!bEnableEvents)
                return;
            bEnableEvents = false;
            try
            {
                // This stays empty when the open company's data cannot be read.
                string rfc = string.Empty;
                var company = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL { ConnectionString = SelectedConnectionString }.GetCompaniaInfo();
                if (company != null)
                    rfc = company.Rfc;
                // Received invoices are imported before payroll receipts, and a blank or missing
                // folder is skipped without an error. The second argument is true only when a
                // processed folder is typed.
                foreach (ButtonEdit folder in new[] { ImportXMLRecibidasEdit, ImportXMLRecibosEdit })
                {
                    if (!string.IsNullOrWhiteSpace(folder.Text) && Directory.Exists(folder.Text))
                        GetDirectoryFiles_(folder.Text, !string.IsNullOrWhiteSpace(ImportProcesedPathButtonEdit.Text), rfc);
                }
            }
            catch (Exception ex)
            {
                saveLog(string.Format("Importar: {0}", ex.Message), "ERROR");
                // There is no message box in automatic mode, so an unattended run never waits for
                // a click.
                if (!IsAutomatic)
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                bEnableEvents = true;
            }
        }

        /// <summary>
        /// Reads the CFDI file into a new row of the grid's table.
        /// </summary>
        protected DataRow ImportDocument(CLS_GeneralConfigInfo GeneralConfigInfo, string FilePath, string ErrorPath, ref CLS_BitacoraInfo BitacoraInfo)
        {
            // With no general configuration, the date type passed is empty.
            return new CLS_IoXMLBAL { ConnectionString = SelectedConnectionString }.GetXmlFileInfo(GeneralConfigInfo == null ? "" : GeneralConfigInfo.TipoFecha, FilePath, ErrorPath,
                ValidatedFilesGridControl.DataSource as DataTable, ref BitacoraInfo, false);
        }

        /// <summary>
        /// Adds the line to the day's log of the import (ImportLog\ProjectCode\ImportacionYYYYMMDD.txt
        /// beside the program).
        /// </summary>
        protected void saveLog(string Message, string Type)
        {
            try
            {
                // A null ProjectCode puts the log directly in ImportLog.
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportLog", CONFIG.ProjectCode ?? "");
                Directory.CreateDirectory(folder);
                // The file name comes from the clock at each write, so a run that crosses midnight
                // continues in the next day's file.
                File.AppendAllText(Path.Combine(folder, string.Format("Importacion{0:yyyyMMdd}.txt", DateTime.Now)), string.Format("{0} [{1}]:{2}{3}", DateTime.Now, Type, Message, Environment.NewLine));
            }
            catch (IOException)
            {
                // A log that cannot be written does not stop the import.
            }
        }
    }
}
