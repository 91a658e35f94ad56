using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ImportCore.Import;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Importación de xml (options GAB, GBL and GKE of Guardata.exe): imports the CFDI files of a
    /// folder (Directorypath), or, with GetXmlFromBD, the XML kept in the external table of server
    /// configuration ServerConfigId, and shows each CFDI's result. IsAutoImport (or IsAutomatic)
    /// imports on opening; IsAutomatic also closes when done.
    /// </summary>
    public partial class DownloadConfigForm
    {
        /// <summary>
        /// Key of the configuration (ExternalTable.xml) whose table GetXmlFromBD reads.
        /// </summary>
        public const string XmlConfigKey = "XML";

        internal ButtonEdit DirectorypathButtonEdit;
        public CheckEdit OverWriteCheckEdit;
        internal GridControl ResultGridControl;
        internal BarButtonItem ImportBarButtonItem;

        public DownloadConfigForm()
        {
            Name = "DownloadConfigForm";
            Text = "Importación de xml";
            DirectorypathButtonEdit = new ButtonEdit { Name = "DirectorypathButtonEdit", Dock = DockStyle.Top };
            DirectorypathButtonEdit.ButtonClick += (sender, e) =>
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        DirectorypathButtonEdit.Text = dialog.SelectedPath;
                }
            };
            OverWriteCheckEdit = new CheckEdit { Name = "OverWriteCheckEdit", Dock = DockStyle.Top };
            OverWriteCheckEdit.Properties.Caption = "Volver a importar los comprobantes que ya existen";
            ResultGridControl = new GridControl { Name = "ResultGridControl", Dock = DockStyle.Fill };
            ResultGridControl.MainView = new GridView(ResultGridControl);
            ClientPanel.Controls.Add(ResultGridControl);
            ClientPanel.Controls.Add(OverWriteCheckEdit);
            ClientPanel.Controls.Add(DirectorypathButtonEdit);
            ImportBarButtonItem = new BarButtonItem { Name = "ImportBarButtonItem", Caption = "Importar" };
            ImportBarButtonItem.ItemClick += ImportBarButtonItem_ItemClick;
            RibbonPageGroup group = new RibbonPageGroup { Name = "ImportRibbonPageGroup", Text = "Importación" };
            group.ItemLinks.Add(ImportBarButtonItem);
            RibbonPage page = new RibbonPage { Name = "ImportRibbonPage", Text = "Opciones" };
            page.Groups.Add(group);
            RibbonControl.Items.Add(ImportBarButtonItem);
            RibbonControl.Pages.Add(page);
            Load += DownloadConfigForm_Load;
        }

        public bool IsAutomatic { get; set; }
        public bool IsAutoImport { get; set; }
        public bool GetXmlFromBD { get; set; }
        public int ServerConfigId { get; set; }
        /// <summary>
        /// This is empty by default, so no branch message is shown and branch 0 is used unless one
        /// is given.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        public string Directorypath
        {
            get { return DirectorypathButtonEdit.Text; }
            set { DirectorypathButtonEdit.Text = value; }
        }

        private void DownloadConfigForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = Name;
            if (!string.IsNullOrEmpty(SucursalParam))
                SetProgramMessage(string.Format("Sucursal: {0}", SucursalParam));
            // In automatic mode, Close follows the import, so the results grid is never seen.
            if (IsAutoImport || IsAutomatic)
            {
                ImportBarButtonItem.PerformClick();
                if (IsAutomatic)
                    Close();
            }
        }

        private void ImportBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;
            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                List<FileInfo> files = GetXmlFromBD ? GetFilesFromBD() : GetFiles(Directorypath);
                CLS_ImportarCFDIv2 import = new CLS_ImportarCFDIv2(CONFIG.SystemConnectionString);
                int sucursal;
                import.IDSucursal = int.TryParse(SucursalParam, out sucursal) ? sucursal : 0;
                // Deleting runs for every file before the import starts, so the import finds no
                // existing CFDI and adds each one again.
                if (OverWriteCheckEdit.Checked)
                {
                    Core.BusinessLayer.CLS_gMaestraBAL maestraBAL = new Core.BusinessLayer.CLS_gMaestraBAL();
                    foreach (FileInfo file in files)
                        DeleteExisting(maestraBAL, file);
                }
                string message = import.StartImport(false, files);
                ResultGridControl.DataSource = import.dtResumen;
                SetProgramMessage(string.IsNullOrEmpty(message) ? string.Format("{0} archivos procesados", files.Count) : message);
            }
            catch (Exception ex)
            {
                // In automatic mode an error ends the run with no message, and the form closes.
                if (!IsAutomatic)
                    MessageBox.Show(string.Format("Importar: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                bEnableEvents = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The CFDI files of the folder and its subfolders.
        /// </summary>
        public static List<FileInfo> GetFiles(string Directory)
        {
            // This is thrown for a blank or missing folder. The click handler turns it into the
            // message shown to the user.
            if (string.IsNullOrWhiteSpace(Directory) || !System.IO.Directory.Exists(Directory))
                throw new Exception("Especifique la carpeta de los xml.");
            // Subfolders are searched too, and every file matching *.xml is taken.
            return new DirectoryInfo(Directory).GetFiles("*.xml", SearchOption.AllDirectories).ToList();
        }

        /// <summary>
        /// The CFDI already imported from the file is deleted, so the import adds it again.
        /// </summary>
        private static void DeleteExisting(Core.BusinessLayer.CLS_gMaestraBAL MaestraBAL, FileInfo File)
        {
            string text = System.IO.File.ReadAllText(File.FullName);
            // This takes the first UUID=" in the file, in any letter case. The value is the 36
            // characters after the 6 of UUID=". For example, a match at 100 gives characters 106
            // to 141. A file with no UUID is left as it is, and one that ends before 36 characters
            // throws.
            int start = text.IndexOf("UUID=\"", StringComparison.OrdinalIgnoreCase);
            if (start < 0)
                return;
            string uuid = text.Substring(start + 6, 36);
            CLS_gMaestraInfo existing = MaestraBAL.GetEntityObjectsByUUID(uuid);
            if (existing != null)
                MaestraBAL.Delete(existing.ID);
        }

        /// <summary>
        /// The XML of the unprocessed rows of the external table of the configuration, written to
        /// Temp\ beside the program.
        /// </summary>
        private List<FileInfo> GetFilesFromBD()
        {
            CLS_ExternalTable_Info info = CLS_ExternalTable_Info.Load(CLS_ExternalTable_Info.DefaultPath);
            ServerConfigMatcher matcher = new ServerConfigMatcher { ConfigKey = XmlConfigKey, Form = this };
            // Both the server configuration and its binding fields must match, or nothing is read.
            CLS_ExternalTable_InfoServerConfig config = info.ServerConfig.FirstOrDefault(matcher.MatchesServerConfig);
            CLS_ExternalTable_InfoBindingFields fields = info.BindingFields.FirstOrDefault(matcher.MatchesBindingField);
            if (config == null || fields == null)
                throw new Exception(string.Format("No se encontró la configuración {0} en {1}.", ServerConfigId, CLS_ExternalTable_Info.FileName));
            // The binding must map XML, XMLName and Procesado. First throws when one of them is
            // missing.
            string xml = fields.Field.First(x => x.FieldName == "XML").BindingFieldName;
            string name = fields.Field.First(x => x.FieldName == "XMLName").BindingFieldName;
            string procesado = fields.Field.First(x => x.FieldName == "Procesado").BindingFieldName;
            string connection = SqlHelper.BuildSQLConnectionString(config.Server, config.UserName, config.Password, config.DataBaseName);
            // A null Procesado counts as not processed.
            string where = string.Format("ISNULL({0}, 0) = 0", procesado);
            CLS_InterfazSql_BAL externalTable = new CLS_InterfazSql_BAL();
            // This counts the unprocessed rows first and reads that many from the start, so all
            // pending rows come in one call.
            System.Data.DataTable rows = externalTable.GetXMLCFDIByRange(config.TableName, 0, externalTable.GetTotalCFDI(config.TableName, where, connection), string.Format("{0}, {1}", xml, name), where, name, connection);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
            Directory.CreateDirectory(folder);
            List<FileInfo> files = new List<FileInfo>();
            foreach (System.Data.DataRow row in rows.Rows)
            {
                // GetFileName keeps only the name stored in the row, so every file lands in Temp.
                // Two rows with the same name write the same file, and the last one wins.
                string file = Path.Combine(folder, Path.GetFileName(Convert.ToString(row[name])));
                File.WriteAllText(file, Convert.ToString(row[xml]));
                files.Add(new FileInfo(file));
            }
            // Rows are marked with 1, by name, as soon as they are written to Temp and before the
            // import runs, so a later run does not read them again.
            externalTable.UpdateStatuImport(config.TableName, rows.Rows.Cast<System.Data.DataRow>().Select(x => Convert.ToString(x[name])).ToList(), procesado, name, "1", connection);
            return files;
        }
    }
}
