using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using ReaderCFDI.Entity;
using ReaderCFDI.Loader;
using ReaderCFDI.Reader;

namespace ImportCFDI.BusinessLayer
{
    /// <summary>
    /// Imports the CFDI XML files of a folder into the invoice master (book gMaestraSAT) of a
    /// project: files are read in batches (at most LimitXml files and LimitXmlInBytes bytes each),
    /// checked against the settings (company, issued or received, period) and written once per
    /// UUID. The XML goes with the row, or, when the project keeps its invoice files in Azure
    /// Blob Storage, to DocumentsToImportInBlobStorage for the custody job to upload. While an
    /// import runs its lock file exists.
    /// </summary>
    public class CLS_ImportCFDI
    {
        public enum Product
        {
            AuditaNET = 0,
            SAT = 1,
            Guardata = 2
        }

        public const string BookName = "gMaestraSAT";
        public const string FechaTimbrado = "Fecha de Timbrado";
        private const int TimeOut = 999;

        public string ConnectionString { get; set; }
        public string Module { get; set; }
        public int ProjectId { get; set; }
        public bool IsThereConnectionAzureBlob { get; set; }
        public Product ProductName { get; set; }
        public long LimitXml { get; set; } = 750;
        public long LimitXmlInBytes { get; set; } = 7864320;
        public string LockFile { get; private set; }

        /// <summary>
        /// Raised once per file read, with the file as Title and the files in the folder as Total.
        /// </summary>
        public event EventHandler<CLS_ImportMessage> OnImportMessage;

        public CLS_ImportCFDI(string ConnectionString, string Module, int ProjectId, bool IsThereConnectionAzureBlob)
        {
            this.ConnectionString = ConnectionString;
            this.Module = Module;
            this.ProjectId = ProjectId;
            this.IsThereConnectionAzureBlob = IsThereConnectionAzureBlob;
            this.LockFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportCFDI", string.Format("Import_{0}.lock", ProjectId));
        }

        public void ImportLock()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LockFile));
            File.WriteAllText(LockFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public void ImportUnlock()
        {
            if (File.Exists(LockFile)) File.Delete(LockFile);
        }

        /// <summary>
        /// Imports every XML under FolderPath. With LockImportation the lock file is held for the
        /// run; without it the caller holds it. Returns the files that could not be imported, one
        /// "file: reason" line each; empty when all were imported or already there.
        /// </summary>
        public string ImportCFDI(string FolderPath, LoaderSettingsDto Settings, bool LockImportation = true)
        {
            if (!Directory.Exists(FolderPath))
            {
                return string.Format("No existe la carpeta {0}.", FolderPath);
            }
            if (LockImportation) ImportLock();
            try
            {
                List<string> Errors = new List<string>();
                CfdiReader Reader = new CfdiReader();
                List<FileInfo> Files = new DirectoryInfo(FolderPath).GetFiles("*.xml", SearchOption.AllDirectories).OrderBy(x => x.FullName).ToList();
                CLS_ImportMessage Message = new CLS_ImportMessage { Title = "Importación de CFDI", Total = Files.Count };
                foreach (List<FileInfo> Batch in GetBatches(Files))
                {
                    foreach (FileInfo File in Batch)
                    {
                        Message.Content = File.Name;
                        OnImportMessage?.Invoke(this, Message);
                        try
                        {
                            CfdiDto Cfdi = Reader.Read(File.FullName);
                            CheckSettings(Cfdi, Settings);
                            Save(Cfdi, Settings, File);
                            if (!Settings.KeepFiles) File.Delete();
                        }
                        catch (Exception ex)
                        {
                            Errors.Add(string.Format("{0}: {1}", File.Name, ex.Message));
                            MoveToErrors(File, Settings.FolderErrorsDefault);
                        }
                    }
                }
                return string.Join(Environment.NewLine, Errors);
            }
            finally
            {
                if (LockImportation) ImportUnlock();
            }
        }

        private IEnumerable<List<FileInfo>> GetBatches(List<FileInfo> Files)
        {
            List<FileInfo> Batch = new List<FileInfo>();
            long Bytes = 0;
            foreach (FileInfo File in Files)
            {
                if (Batch.Count > 0 && (Batch.Count >= LimitXml || Bytes + File.Length > LimitXmlInBytes))
                {
                    yield return Batch;
                    Batch = new List<FileInfo>();
                    Bytes = 0;
                }
                Batch.Add(File);
                Bytes += File.Length;
            }
            if (Batch.Count > 0) yield return Batch;
        }

        /// <summary>
        /// The company must be the issuer (issued) or the receiver (received), and the invoice's
        /// date (the stamp's when TipoFecha says so) inside the period.
        /// </summary>
        public static void CheckSettings(CfdiDto Cfdi, LoaderSettingsDto Settings)
        {
            if (!string.IsNullOrWhiteSpace(Settings.RFCCompany))
            {
                string Rfc = Settings.RFCCompany.Trim().ToUpperInvariant();
                if ((Settings.Emitidos ? Cfdi.RfcEmisor : Cfdi.RfcReceptor) != Rfc)
                {
                    throw new Exception(string.Format("El comprobante no fue {0} por la empresa {1}.", Settings.Emitidos ? "emitido" : "recibido", Rfc));
                }
            }
            DateTime Date = Settings.TipoFecha == FechaTimbrado ? Cfdi.FechaTimbrado : Cfdi.Fecha;
            // A request with no period (a manual import) bounds nothing: its end, made the last
            // second of the day, is still on the first day there is.
            if ((Settings.FechaInicial.Date != DateTime.MinValue && Date < Settings.FechaInicial) || (Settings.FechaFinal.Date != DateTime.MinValue && Date > Settings.FechaFinal))
            {
                throw new Exception(string.Format("La fecha {0:yyyy-MM-dd HH:mm:ss} está fuera del periodo.", Date));
            }
        }

        private void Save(CfdiDto Cfdi, LoaderSettingsDto Settings, FileInfo File)
        {
            DataTable Existing = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 AND UUIDSAT = @UUID", HeaderTableName()),
                ConnectionString, new SqlParameter("@UUID", Cfdi.Uuid));
            if (Existing.Rows.Count > 0 && !Settings.Overwrite) return;

            int MasterId;
            if (Cfdi.Version == "3.2" || Cfdi.Version == "3.3")
            {
                MasterId = SaveWithComplements(File, Settings, Existing);
                if (IsThereConnectionAzureBlob)
                    SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET XMLSAT = NULL WHERE NUM_DOC = @MasterId", HeaderTableName()),
                        ConnectionString, new SqlParameter("@MasterId", MasterId));
            }
            else
            {
                List<CLS_FieldValues> Fields = GetFields(Cfdi, Settings);
                if (!IsThereConnectionAzureBlob) Fields.Add(new CLS_FieldValues("XMLSAT", Cfdi.Xml));
                if (Existing.Rows.Count > 0)
                {
                    MasterId = Convert.ToInt32(Existing.Rows[0]["NUM_DOC"]);
                    Functions.UpdateinBook(BookName, Fields, null, MasterId, ConnectionString);
                }
                else
                {
                    MasterId = Functions.InsertinBook(BookName, Fields, null, ConnectionString);
                }
            }

            if (IsThereConnectionAzureBlob)
            {
                using (SqlConnection Connection = new SqlConnection(ConnectionString))
                using (SqlCommand Command = new SqlCommand("INSERT INTO DocumentsToImportInBlobStorage (MasterId, UUID, Xml, ImportedInCloud, Processing, Attempts) VALUES (@MasterId, @UUID, @Xml, 0, 0, 0)", Connection) { CommandTimeout = TimeOut })
                {
                    Command.Parameters.AddWithValue("@MasterId", MasterId);
                    Command.Parameters.AddWithValue("@UUID", Cfdi.Uuid);
                    Command.Parameters.AddWithValue("@Xml", Cfdi.Xml);
                    Connection.Open();
                    Command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A CFDI of the versions AuditaNET's import reads (3.2, 3.3) goes in through it, with its
        /// invoice and concepts, its taxes, its payments and its payroll receipts, as a CFDI of the
        /// company (Settings.RFCCompany, else the project's); an overwritten CFDI is deleted first.
        /// The catalogs the settings ask for (clients, suppliers, employees and their products and
        /// concepts) take what it brings. Returns its NUM_DOC.
        /// </summary>
        private int SaveWithComplements(FileInfo File, LoaderSettingsDto Settings, DataTable Existing)
        {
            CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
            CLS_CompaniaInfo Company = string.IsNullOrWhiteSpace(Settings.RFCCompany)
                ? new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo() : new CLS_CompaniaInfo { Rfc = Settings.RFCCompany };
            foreach (DataRow Row in Existing.Rows)
                gMaestraBAL.Delete(Convert.ToInt32(Row["NUM_DOC"]));
            DataTable Result = new DataTable();
            Result.Columns.Add("Resultado", typeof(string));
            DataRow ResultRow = Result.Rows.Add();
            CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
            CLS_BitacoraInfo BitacoraInfo = new CLS_BitacoraInfo();
            gMaestraBAL.ImportComprobante(ref gMaestraInfo, ref BitacoraInfo, Company, File, ResultRow);
            if (ResultRow["Resultado"] != DBNull.Value)
                throw new Exception(ResultRow["Resultado"].ToString());
            if (gMaestraInfo.ID <= 0)
                throw new Exception(Company == null || string.IsNullOrWhiteSpace(Company.Rfc) ? "El proyecto no tiene empresa." : "El comprobante no pertenece a esta empresa");
            List<bool> Books = new List<bool> { Settings.Clients, Settings.Suppliers, Settings.Employees, Settings.Products, Settings.ProductSuppliers, Settings.ProductEmployees };
            if (Books.Contains(true))
                new CLS_AdditionalComponentsBAL { ConnectionString = ConnectionString }.FillAdditionalBooks(gMaestraInfo.Origen, File.FullName, Books);
            return gMaestraInfo.ID;
        }

        private List<CLS_FieldValues> GetFields(CfdiDto Cfdi, LoaderSettingsDto Settings)
        {
            DateTime Date = Settings.TipoFecha == FechaTimbrado ? Cfdi.FechaTimbrado : Cfdi.Fecha;
            CultureInfo Culture = CultureInfo.CurrentCulture;
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues("UUIDSAT", Cfdi.Uuid),
                new CLS_FieldValues("VersionSAT", Cfdi.Version),
                new CLS_FieldValues("SerieSAT", Cfdi.Serie),
                new CLS_FieldValues("FolioSAT", Cfdi.Folio),
                new CLS_FieldValues("FechaFacturacionSAT", Cfdi.Fecha.ToString(Culture), ModEnums.FieldType.Date),
                new CLS_FieldValues("FechaTimbradoSAT", Cfdi.FechaTimbrado.ToString(Culture), ModEnums.FieldType.Date),
                new CLS_FieldValues("AnioSAT", Date.Year.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues("MesSAT", Date.Month.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues("RFCEmisorSAT", Cfdi.RfcEmisor),
                new CLS_FieldValues("RazonSocialEmisorSAT", Cfdi.NombreEmisor),
                new CLS_FieldValues("RFCReceptorSAT", Cfdi.RfcReceptor),
                new CLS_FieldValues("RazonSocialReceptorSAT", Cfdi.NombreReceptor),
                new CLS_FieldValues("TipoComprobanteSAT", Cfdi.TipoDeComprobante),
                new CLS_FieldValues("MonedaSAT", Cfdi.Moneda),
                new CLS_FieldValues("TipoCambioSAT", Cfdi.TipoCambio.ToString(Culture), ModEnums.FieldType.Number),
                new CLS_FieldValues("SubtotalSAT", Cfdi.SubTotal.ToString(Culture), ModEnums.FieldType.Number),
                new CLS_FieldValues("TotalSAT", Cfdi.Total.ToString(Culture), ModEnums.FieldType.Number),
                new CLS_FieldValues("OrigenSAT", ProductName.ToString()),
                new CLS_FieldValues("CanceladoSAT", "0", ModEnums.FieldType.Logic)
            };
        }

        private string HeaderTableName()
        {
            string TableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(TableName)) throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return TableName;
        }

        private static void MoveToErrors(FileInfo File, string ErrorsFolder)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ErrorsFolder) || !File.Exists) return;
                Directory.CreateDirectory(ErrorsFolder);
                File.CopyTo(Path.Combine(ErrorsFolder, File.Name), true);
            }
            catch (Exception)
            {
                // The file stays where it was; its error is already reported.
            }
        }
    }
}
