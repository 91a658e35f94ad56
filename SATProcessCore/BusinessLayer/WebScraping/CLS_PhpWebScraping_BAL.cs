/*
 * Runs an external PHP download process for one project to fetch CFDI XML files and SAT metadata,
 * either by date range or by a list of UUIDs, and imports what it writes to disk into the
 * accounting database. The download methods share one sequence: resolve the project configuration
 * and company RFC, copy the FIEL into a per-run folder, run PhpProcess with retries, reject empty
 * or ERROR output, then read markers such as TOTAL DOWNLOADED, TOTAL FOUND and METAFILE from the
 * text output to decide which imports run. XML downloads are counted against a per-project limit
 * through CLS_ScrapingControl_BAL, which is checked before most runs and increased after them.
 * Metadata files are moved to a per-project folder, and temporary folders are removed in finally
 * blocks that swallow their own errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Configuration;
using SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.WebScraping;
using ImportCFDI.BusinessLayer;
using SATDownloaderCore.Classes;
using SATDownloaderCore.Entities;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.EntityObjects.MissingInvoices;
using ReaderCFDI.Entity;
using ReaderCFDI.Loader;
using SATProcessCore.BusinessLayer.Historics;
using SATDownloaderCore.Entities.Enums;
using Enums = SATProcessCore.EntityObjects.Enums;
using InvoiceType = SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType;
using FileDetail = SATProcessCore.EntityObjects.Historics.FileDetail;


namespace SATProcessCore.BusinessLayer.WebScraping
{
    /// <summary>
    /// Clase para manejar la descarga de XML's, acuses y metadatos mediante web scraping
    /// </summary>
    public class CLS_PhpWebScraping_BAL
    {
        #region Constants

		/// <summary>
		/// Timeout in minutes passed to every PhpProcess.RunProcess call, for date-range and UUID
		/// runs alike, not only for cancellation runs.
		/// </summary>
		private const int MinutesForCanceledProcess = 60;
        /// <summary>
        /// Pause in milliseconds (30 seconds) before retrying a PHP run whose output shows a portal
        /// page error or an expired session. Ten such retries add up to at most five minutes of
        /// pauses per run.
        /// </summary>
        private const int SleepTime = 30000;
        /// <summary>
        /// Limit used when the project has no automatic download parameters record or that record's
        /// LimiteCfdi is null.
        /// </summary>
        public const int DefaultScrapingLimit = 10000;

        #endregion

        #region Variables

        private readonly IPermissions permissions;
        /// <summary>
        /// Reads and saves the project's scraping counter record in the central database.
        /// DownloadsAvailable, CanDownloadByScrapingProcess and UpdateScrapingControl all go
        /// through this instance.
        /// </summary>
        private readonly CLS_ScrapingControl_BAL ScrapingControlBAL;
        private CLS_StorageFileConfigurations_BAL StorageFileConfigurationsBAL;
        /// <summary>
        /// Evaluated once in the constructor and passed to CLS_ImportCFDI on every XML import made
        /// by this instance.
        /// </summary>
        private bool IsThereConnectionAzureBlob;
        private FileStream fileStream;
        private readonly string CONTROL_FILE_PATH = Path.Combine(new string[]  {Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                                                                                           "Minetra",
                                                                                                                                           "AuditaNET",
																																		                   "Importaciones",
                                                                                                                                           "WebScraping" });

        #endregion

        #region Properties

        private string CentralConnectionString { get; set; }
        private string ConnectionString { get; set; }
        private int ProjectID { get; set; }
        private int WebScrapingLimit { get; set; }
        /// <summary>
        /// Root under the common application data folder where each run copies the project FIEL, in
        /// a subfolder per project, invoice type and run GUID.
        /// </summary>
        private string FielPartialPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Minetra", "PHPDescargas");
        /// <summary>
        /// The metadata file named in the PHP output is looked up here, the cookie files sit under
        /// its scripts subfolder, and the TEMP working folders are created beneath it.
        /// </summary>
        private string ExecutionPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="projectId">Identificador del proyecto al que pertenecen las facturas a descargar</param>
        /// <param name="connectionString">Cadena de conexión a la base de datos de contabilidad</param>
        /// <param name="centralConnectionString">Cadena de conexión a la base de datos central</param>
        public CLS_PhpWebScraping_BAL(int projectId, string connectionString, string centralConnectionString = "")
        {
            ProjectID = projectId;
            ConnectionString = connectionString;
            // An empty or whitespace argument falls back to the global system connection string,
            // so the scraping counter and the automatic parameters are always read from a central
            // database.
            CentralConnectionString = string.IsNullOrWhiteSpace(centralConnectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : centralConnectionString;
            permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance() ;
            ScrapingControlBAL = new CLS_ScrapingControl_BAL(CentralConnectionString);
            CLS_AutomaticDownloadParams2_BAL automaticParamsBAL = new CLS_AutomaticDownloadParams2_BAL(CentralConnectionString);
            // With no parameters record this gives 10000; a record with LimiteCfdi 500 gives 500.
            // Every later limit check and counter update in this instance uses that value.
            WebScrapingLimit = automaticParamsBAL.findOneByProjectId(projectId)?.LimiteCfdi ?? DefaultScrapingLimit;
            StorageFileConfigurationsBAL = new CLS_StorageFileConfigurations_BAL(ConnectionString);
            // Computed once here, so a change to the storage configuration after construction does
            // not reach this instance.
            IsThereConnectionAzureBlob = StorageFileConfigurationsBAL.IsThereConnectionAzureBlobGMaestraSAT();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">(Deprecado) Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">(Deprecado) Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="missingInvoices">Lista de las facturas faltantes a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <returns></returns>
        public int DownloadAndImportXmlByUUIDs(List<CLS_MissingInvoice_Info> missingInvoices, DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled)
        {
            // Defaults lockImportation to true.
            return DownloadAndImportXmlByUUIDs(missingInvoices, startDate, endDate, invoiceType, onlyCanceled, true);
        }

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">(Deprecado) Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">(Deprecado) Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="missingInvoices">Lista de las facturas faltantes a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <param name="lockImportation">Establece si se debe bloquear la importación</param>
        /// <returns></returns>
        public int DownloadAndImportXmlByUUIDs(List<CLS_MissingInvoice_Info> missingInvoices, DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled, bool lockImportation)
        {
            // A fresh GUID per call makes the FIEL, XML, error and UUID folders unique to this
            // run, so two runs for the same project and type do not share files. The metadata
            // folder has no GUID and collects files from all runs.
            string uuid = Guid.NewGuid().ToString();
            // Declared outside the try so the finally block can still move the metadata file. It
            // stays empty when the run fails before the output is parsed, and MoveMetadataFile
            // then does nothing.
            string metadataFileName = string.Empty;
            string cerFolder = Path.Combine(FielPartialPath, $"FIEL-{ProjectID}", $"{invoiceType}", uuid);
            string outputFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "XMLS", $"{ProjectID}", $"{invoiceType}", uuid });
            string errorFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "ERRORES", $"{ProjectID}", $"{invoiceType}", uuid });
            string uuidFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "TXTFILES", $"{ProjectID}", $"{invoiceType}", uuid });
            string metadataFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "METADATAFILES", $"{ProjectID}", $"{invoiceType}" });

            try
            {
                Funciones.Log("DownloadAndImportXmlByUUIDs", "PHP-CFDI_Log");
                Funciones.Log($"Invoice Type: {invoiceType}", "PHP-CFDI_Log");
                Funciones.Log($"Download Canceled: {onlyCanceled}", "PHP-CFDI_Log");

                // Cancel-only runs skip the limit check. Any other run throws here, before any
                // file is written, when the counter has already reached WebScrapingLimit.
                if (!onlyCanceled)
                {
                    CanDownloadByScrapingProcess(ProjectID);
                }

                SATDownloaderCore.Classes.Global globalConfig = GetGlobalConfig(ProjectID);
                string companyRfc = GetCompanyInformation().Rfc;
                Funciones.Log($"Fiel Folder: {cerFolder}", "PHP-CFDI_Log");
                Funciones.Log($"XML Folder: {outputFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Error Folder: {errorFolder}", "PHP-CFDI_Log");
                Funciones.Log($"UUID's Files Folder: {uuidFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Metadata Files Folder: {metadataFolder}", "PHP-CFDI_Log");
                // The SQL helper is built from the project's ebook and password connection
                // strings. It is reused for the FIEL copy and later for the cancellation check.
                SQLFunctions sqlFunctions = GetSQLFunctions(globalConfig);
                DownloadFiel(sqlFunctions, cerFolder);
                List<string> missingUUIDs = new List<string>();
                missingInvoices.ForEach(x => missingUUIDs.Add(x.UUID));
                // The UUID list reaches the PHP process as the path of a text file.
                string uuidFile = CreateUUIDFile(uuidFolder, missingUUIDs);
                bool isEmited = invoiceType == InvoiceType.Emited;
                PhpProcess phpProcess = GetPhpProcess(ExecutionPath);
                // Only Emited or Received combined with onlyCanceled asks for cancellations alone.
                // Every other combination requests a Complete download, including onlyCanceled
                // with any other invoice type.
                SATDownloaderCore.Entities.Enums.DownloadType downloadType = (invoiceType == InvoiceType.Emited || invoiceType == InvoiceType.Received) && onlyCanceled
                    ? SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                    : SATDownloaderCore.Entities.Enums.DownloadType.Complete;
                // PhpProcess builds the parameter string, which is logged in full before the run.
                string parameters = phpProcess.GetUUIDParameters(uuidFile, isEmited, outputFolder, cerFolder, downloadType);
                Funciones.Log($"UUIDs Parameters: {parameters}", "PHP-CFDI_Log");
                // Returns the last output seen after up to ten attempts, trimmed. It can still be
                // empty or carry an error; ValidateResult checks for both next.
                string downloadResult = RunProcess(phpProcess, parameters, companyRfc, MinutesForCanceledProcess);
                Funciones.Log($"PHP Result String: {downloadResult}", "PHP-CFDI_Log");

                // Must pass before any marker is read, because ExtractMetadataFileName and the
                // Contains checks below expect non-empty output.
                ValidateResult(downloadResult);

                // Parsed before any import, so the finally block knows which file to move even if
                // an import throws.
                metadataFileName = ExtractMetadataFileName(downloadResult);
                if (downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Xml 
                    || downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Complete)
                {
                    // This is a plain substring test on the output. When it reports zero
                    // downloaded, the counter update, the status marking and the XML import are
                    // all skipped.
                    if (!downloadResult.Contains("DOWNLOADED: 0"))
                    {
                        // Output containing "TOTAL DOWNLOADED: 12" adds 12 to the current counter
                        // record before the import runs. The count therefore stands even if the
                        // import then fails.
                        int total = ExtractTotalByOutput(downloadResult, true);
                        UpdateScrapingControl(ProjectID, total);
                        // Runs before the import, so each invoice whose UUID appears in a
                        // downloaded XML stamp is marked from the files exactly as the PHP process
                        // wrote them.
                        SetDownloadStatusToMissingInvoicesByOutputFolder(outputFolder, missingInvoices);
                        // ImportXmls returns error text instead of throwing. A non-blank message
                        // is raised here and then wrapped by the catch below.
                        string result = ImportXmls(companyRfc, startDate, endDate, outputFolder, errorFolder, invoiceType, lockImportation);
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            throw new Exception(result);
                        }
                    }
                }

                if (downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                    || downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Complete)
                {
                    // Skipped when the output reports nothing found; in that case no metadata is
                    // read and no cancellation check runs.
                    if (!downloadResult.Contains("TOTAL FOUND: 0"))
                    {
                        // Also marks as downloaded every requested invoice that the metadata file
                        // lists with cancelled status, in addition to those found as XML.
                        SetDownloadStatusToMissingInvoicesByMetadata(metadataFileName, missingInvoices);
                        VerifyCanceled(globalConfig, sqlFunctions, companyRfc, downloadResult, lockImportation);
                    }
                }

                // Counts every invoice in the list whose Downloaded flag is set, including any
                // flag the caller had already set.
                return missingInvoices.Count(x => x.Downloaded);
            }
            catch (Exception exception)
            {
                Funciones.Log($"PHP Exception: {exception.Message}", "PHP-CFDI_Log");
                // Logs the message and rethrows with the method name prefixed, keeping the
                // original exception as the inner exception.
                throw new Exception($"DownloadAndImportXmlByUUIDs: {exception.Message}", exception);
            }
            finally
            {
                // Cleanup errors are swallowed so they never replace the result or the exception
                // already in flight. The output and error folders are kept while they still hold
                // .xml files; the FIEL and UUID folders are removed whenever they exist.
                try
                {
                    MoveMetadataFile(metadataFolder, metadataFileName);
                    DeleteFolder(cerFolder);
                    DeleteFolder(outputFolder, true);
                    DeleteFolder(errorFolder, true);
                    DeleteFolder(uuidFolder);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">(Deprecado) Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">(Deprecado) Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="missingUUIDs">Lista de los UUID's a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <returns></returns>
        [Obsolete("This function is deprecated. Use the function DownloadAndImportXmlByUUIDs(List<CLS_MissingInvoice_Info> missingInvoices, DateTime startDate, DateTime endDate, Enums.SolicitudSAT.InvoiceType invoiceType, bool onlyCanceled) instead.")]
        public int DownloadAndImportXmlByUUIDs(List<string> missingUUIDs, DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled)
        {
            // Defaults lockImportation to true.
            return DownloadAndImportXmlByUUIDs(missingUUIDs, startDate, endDate, invoiceType, onlyCanceled, true);
        }

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">(Deprecado) Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">(Deprecado) Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="missingUUIDs">Lista de los UUID's a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <param name="lockImportation">Establece si se debe bloquear la importación</param>
        /// <returns></returns>
        [Obsolete("This function is deprecated. Use the function DownloadAndImportXmlByUUIDs(List<CLS_MissingInvoice_Info> missingInvoices, DateTime startDate, DateTime endDate, Enums.SolicitudSAT.InvoiceType invoiceType, bool onlyCanceled) instead.")]
        public int DownloadAndImportXmlByUUIDs(List<string> missingUUIDs, DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled, bool lockImportation)
        {
            // Follows the same flow as the CLS_MissingInvoice_Info overload, except that no
            // per-invoice status is tracked and the return value is the TOTAL FOUND figure from
            // the output.
            string uuid = Guid.NewGuid().ToString();
            string metadataFileName = string.Empty;
            string cerFolder = Path.Combine(FielPartialPath, $"FIEL-{ProjectID}", $"{invoiceType}", uuid);
            string outputFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "XMLS", $"{ProjectID}", $"{invoiceType}", uuid });
            string errorFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "ERRORES", $"{ProjectID}", $"{invoiceType}", uuid });
            string uuidFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "TXTFILES", $"{ProjectID}", $"{invoiceType}", uuid });
            string metadataFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "METADATAFILES", $"{ProjectID}", $"{invoiceType}" });

            try
            {
                Funciones.Log("DownloadAndImportXmlByUUIDs", "PHP-CFDI_Log");
                Funciones.Log($"Invoice Type: {invoiceType}", "PHP-CFDI_Log");
                Funciones.Log($"Download Canceled: {onlyCanceled}", "PHP-CFDI_Log");

                if (!onlyCanceled)
                {
                    CanDownloadByScrapingProcess(ProjectID);
                }

                SATDownloaderCore.Classes.Global globalConfig = GetGlobalConfig(ProjectID);
                string companyRfc = GetCompanyInformation().Rfc;
                Funciones.Log($"Fiel Folder: {cerFolder}", "PHP-CFDI_Log");
                Funciones.Log($"XML Folder: {outputFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Error Folder: {errorFolder}", "PHP-CFDI_Log");
                Funciones.Log($"UUID's Files Folder: {uuidFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Metadata Files Folder: {metadataFolder}", "PHP-CFDI_Log");
                SQLFunctions sqlFunctions = GetSQLFunctions(globalConfig);
                DownloadFiel(sqlFunctions, cerFolder);
                string uuidFile = CreateUUIDFile(uuidFolder, missingUUIDs);
                bool isEmited = invoiceType == InvoiceType.Emited;
                PhpProcess phpProcess = GetPhpProcess(ExecutionPath);
                SATDownloaderCore.Entities.Enums.DownloadType downloadType = (invoiceType == InvoiceType.Emited || invoiceType == InvoiceType.Received) && onlyCanceled
                    ? SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                    : SATDownloaderCore.Entities.Enums.DownloadType.Complete;
                string parameters = phpProcess.GetUUIDParameters(uuidFile, isEmited, outputFolder, cerFolder, downloadType);
                Funciones.Log($"UUIDs Parameters: {parameters}", "PHP-CFDI_Log");
                string downloadResult = RunProcess(phpProcess, parameters, companyRfc, MinutesForCanceledProcess);
                Funciones.Log($"PHP Result String: {downloadResult}", "PHP-CFDI_Log");

                ValidateResult(downloadResult);

                metadataFileName = ExtractMetadataFileName(downloadResult);
                if (downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Xml
                    || downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Complete)
                {
                    if (!downloadResult.Contains("DOWNLOADED: 0"))
                    {
                        int total = ExtractTotalByOutput(downloadResult, true);
                        UpdateScrapingControl(ProjectID, total);
                        string result = ImportXmls(companyRfc, startDate, endDate, outputFolder, errorFolder, invoiceType, lockImportation);
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            throw new Exception(result);
                        }
                    }
                }

                if (downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                    || downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Complete)
                {
                    if (!downloadResult.Contains("TOTAL FOUND: 0"))
                    {
                        VerifyCanceled(globalConfig, sqlFunctions, companyRfc, downloadResult, lockImportation);
                    }
                }

                // With "TOTAL FOUND: 30" and "TOTAL DOWNLOADED: 25" in the output, this returns
                // 30: the number found, not the number downloaded.
                return ExtractTotalByOutput(downloadResult, false);
            }
            catch (Exception exception)
            {
                Funciones.Log($"PHP Exception: {exception.Message}", "PHP-CFDI_Log");
                throw new Exception($"DownloadAndImportXmlByUUIDs: {exception.Message}", exception);
            }
            finally
            {
                try
                {
                    MoveMetadataFile(metadataFolder, metadataFileName);
                    DeleteFolder(cerFolder);
                    DeleteFolder(outputFolder, true);
                    DeleteFolder(errorFolder, true);
                    DeleteFolder(uuidFolder);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">(Deprecado) Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">(Deprecado) Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="incidents">Lista de los UUID's a descargar</param>
        /// <returns></returns>
        public int DownloadAndImportXmlByUUIDs(List<CLS_Incidents_Info> incidents, DateTime startDate, DateTime endDate, InvoiceType invoiceType)
        {
            // Only the UUIDs are passed on. Because onlyCanceled is false, the limit check applies
            // and a Complete download is requested, with importation locked.
            List<string> missingUUIDs = new List<string>();
            incidents.ForEach(x => missingUUIDs.Add(x.UUID));
            return DownloadAndImportXmlByUUIDs(missingUUIDs, startDate, endDate, invoiceType, false);
        }

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <returns></returns>
        public int DownloadAndImportXml(DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled)
        {
            // Defaults lockImportation to true.
            return DownloadAndImportXml(startDate, endDate, invoiceType, onlyCanceled, true);
        }

        /// <summary>
        /// Realiza la descarga de CFDI mediante web scraping
        /// </summary>
        /// <param name="startDate">Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <param name="lockImportation">Establece si se debe bloquear la importación</param>
        /// <returns></returns>
        public int DownloadAndImportXml(DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled, bool lockImportation)
        {
            // There is no UUID folder here: a date-range run sends its dates, RFC and CIEC through
            // DownloadInfo instead of a UUID file.
            string uuid = Guid.NewGuid().ToString();
            string metadataFileName = string.Empty;
            string cerFolder = Path.Combine(FielPartialPath, $"FIEL-{ProjectID}", $"{invoiceType}", uuid);
            string outputFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "XMLS", $"{ProjectID}", $"{invoiceType}", uuid });
            string errorFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "ERRORES", $"{ProjectID}", $"{invoiceType}", uuid });
            string metadataFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "METADATAFILES", $"{ProjectID}", $"{invoiceType}" });
            SATDownloaderCore.Entities.Enums.DownloadType downloadType;

            try
            {
                Funciones.Log("DownloadAndImportXml", "PHP-CFDI_Log");
                Funciones.Log($"Invoice Type: {invoiceType}", "PHP-CFDI_Log");
                Funciones.Log($"Download Canceled: {onlyCanceled}", "PHP-CFDI_Log");

                if (!onlyCanceled)
                {
                    CanDownloadByScrapingProcess(ProjectID);
                }

                SATDownloaderCore.Classes.Global globalConfig = GetGlobalConfig(ProjectID);
                string companyRfc = GetCompanyInformation().Rfc;
                Funciones.Log($"Fiel Folder: {cerFolder}", "PHP-CFDI_Log");
                Funciones.Log($"XML Folder: {outputFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Error Folder: {errorFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Metadata Files Folder: {metadataFolder}", "PHP-CFDI_Log");

                // Only Canceled or Complete can result here, so the XML branch below runs only for
                // Complete.
                downloadType = (invoiceType == InvoiceType.Emited || invoiceType == InvoiceType.Received) && onlyCanceled
                    ? SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                    : SATDownloaderCore.Entities.Enums.DownloadType.Complete;
                // The CIEC is read from the accounting database's general configuration on each
                // call. Emited and Received are both false for any invoice type other than those
                // two.
                DownloadInfo downloadInfo = new DownloadInfo()
                {
                    StartDate = startDate,
                    EndDate = endDate,
                    Emited = invoiceType == InvoiceType.Emited,
                    Received = invoiceType == InvoiceType.Received,
                    OutputFolder = outputFolder,
                    Rfc = companyRfc,
                    CerFolder = cerFolder,
                    Ciec = new CLS_GeneralConfig_BAL(ConnectionString).GetGeneralConfigInfo().ContrasenaSAT,
                    DownloadType = downloadType
                };
                Funciones.Log($"RFC: {downloadInfo.Rfc} | Tipo {(downloadInfo.Emited ? "Emitido" : "Recibido")} | FECHAS {downloadInfo.StartDate} AL {downloadInfo.EndDate} |", "PHP-CFDI_Log");
                SQLFunctions sqlFunctions = GetSQLFunctions(globalConfig);
                DownloadFiel(sqlFunctions, downloadInfo.CerFolder);
                PhpProcess phpProcess = GetPhpProcess(ExecutionPath);
                // The date-range RunProcess overload passes onlyCanceled along with DownloadInfo.
                // It retries on the same portal and session errors as the UUID overload.
                string downloadResult = RunProcess(phpProcess, downloadInfo, onlyCanceled, MinutesForCanceledProcess);
                Funciones.Log($"PHP Result String: {downloadResult}", "PHP-CFDI_Log");

                ValidateResult(downloadResult);

                metadataFileName = ExtractMetadataFileName(downloadResult);
                if (downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Xml
                    || downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Complete)
                {
                    if (!downloadResult.Contains("DOWNLOADED: 0"))
                    {
                        int total = ExtractTotalByOutput(downloadResult, true);
                        UpdateScrapingControl(ProjectID, total);
                        string result = ImportXmls(companyRfc, startDate, endDate, downloadInfo.OutputFolder, errorFolder, invoiceType, lockImportation);
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            throw new Exception(result);
                        }
                    }
                }

                // Metadata import and the more-than-500 flagging are best effort here. Any failure
                // is swallowed, so the XML import result and the cancellation check still stand.
                try
                {
                    ImportMetadata(metadataFileName, startDate, endDate, invoiceType, onlyCanceled);
                    ValidateMoreThan500(downloadResult, startDate, endDate, invoiceType);
                }
                catch { }

                // With Complete, the cancellation check runs after both imports, using the same
                // output text and its metadata file.
                if (downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                    || downloadType == SATDownloaderCore.Entities.Enums.DownloadType.Complete)
                {
                    if (!downloadResult.Contains("TOTAL FOUND: 0"))
                    {
                        VerifyCanceled(globalConfig, sqlFunctions, companyRfc, downloadResult, lockImportation);
                    }
                }

                // Returns the TOTAL FOUND figure, not the number of records imported.
                return ExtractTotalByOutput(downloadResult, false);
            }
            catch (Exception exception)
            {
                Funciones.Log($"PHP Exception: {exception.Message}", "PHP-CFDI_Log");
                throw new Exception($"DownloadAndImportXml: {exception.Message}", exception);
            }
            finally
            {
                try
                {
                    MoveMetadataFile(metadataFolder, metadataFileName);
                    DeleteFolder(cerFolder);
                    DeleteFolder(outputFolder, true);
                    DeleteFolder(errorFolder, true);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Realiza la descarga de metadatos mediante web scraping
        /// </summary>
        /// <param name="startDate">Fecha inicio de las facturas a descargar</param>
        /// <param name="endDate">Fecha fin de las facturas a descargar</param>
        /// <param name="invoiceType">Tipo de comprobante a descargar</param>
        /// <param name="onlyCanceled">Establece si se deben descargar sólo las facturas canceladas</param>
        /// <returns></returns>
        public int DownloadAndImportMetadata(DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled)
        {
            // A metadata-only run: it neither checks nor updates the download limit, and
            // DownloadInfo always carries DownloadType.Canceled. Here onlyCanceled only changes
            // the RunProcess flag and how ImportMetadata stores the rows.
            string uuid = Guid.NewGuid().ToString();
            string metadataFileName = string.Empty;
            string cerFolder = Path.Combine(FielPartialPath, $"FIEL-{ProjectID}", $"{invoiceType}", uuid);
            string outputFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "XMLS", $"{ProjectID}", $"{invoiceType}", uuid });
            string errorFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "ERRORES", $"{ProjectID}", $"{invoiceType}", uuid });
            string metadataFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "METADATAFILES", $"{ProjectID}", $"{invoiceType}" });

            try
            {
                Funciones.Log("DownloadAndImportMetadata", "PHP-CFDI_Log");
                Funciones.Log($"Invoice Type: {invoiceType}", "PHP-CFDI_Log");
                Funciones.Log($"Download Canceled: {onlyCanceled}", "PHP-CFDI_Log");

                SATDownloaderCore.Classes.Global globalConfig = GetGlobalConfig(ProjectID);
                string companyRfc = GetCompanyInformation().Rfc;
                Funciones.Log($"Fiel Folder: {cerFolder}", "PHP-CFDI_Log");
                Funciones.Log($"XML Folder: {outputFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Error Folder: {errorFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Metadata Files Folder: {metadataFolder}", "PHP-CFDI_Log");

                DownloadInfo downloadInfo = new DownloadInfo()
                {
                    StartDate = startDate,
                    EndDate = endDate,
                    Emited = invoiceType == InvoiceType.Emited,
                    Received = invoiceType == InvoiceType.Received,
                    OutputFolder = outputFolder,
                    Rfc = companyRfc,
                    CerFolder = cerFolder,
                    Ciec = new CLS_GeneralConfig_BAL(ConnectionString).GetGeneralConfigInfo().ContrasenaSAT,
                    DownloadType = SATDownloaderCore.Entities.Enums.DownloadType.Canceled
                };
                Funciones.Log($"RFC: {downloadInfo.Rfc} | Tipo {(downloadInfo.Emited ? "Emitido" : "Recibido")} | FECHAS {downloadInfo.StartDate} AL {downloadInfo.EndDate} |", "PHP-CFDI_Log");
                SQLFunctions sqlFunctions = GetSQLFunctions(globalConfig);
                DownloadFiel(sqlFunctions, downloadInfo.CerFolder);
                PhpProcess phpProcess = GetPhpProcess(ExecutionPath);
                string downloadResult = RunProcess(phpProcess, downloadInfo, onlyCanceled, MinutesForCanceledProcess);
                Funciones.Log($"PHP Result String: {downloadResult}", "PHP-CFDI_Log");

                ValidateResult(downloadResult);

                metadataFileName = ExtractMetadataFileName(downloadResult);
                // Unlike in DownloadAndImportXml, import errors here are not swallowed and fail
                // the whole call.
                int metadataTotal = ImportMetadata(metadataFileName, startDate, endDate, invoiceType, onlyCanceled);
                
                try
                {
                    ValidateMoreThan500(downloadResult, startDate, endDate, invoiceType);
                }
                catch{}

                // A zero TOTAL FOUND in the output takes precedence over the row count read from
                // the file.
                if (downloadResult.Contains("TOTAL FOUND: 0"))
                {
                    return 0;
                }
                return metadataTotal;
            }
            catch (Exception exception)
            {
                Funciones.Log($"PHP Exception: {exception.Message}", "PHP-CFDI_Log");
                throw new Exception($"DownloadAndImportMetadata: {exception.Message}", exception);
            }
            finally
            {
                try
                {
                    MoveMetadataFile(metadataFolder, metadataFileName);
                    DeleteFolder(cerFolder);
                    // No file check here: the output and error folders are deleted even when they
                    // contain XML files.
                    DeleteFolder(outputFolder);
                    DeleteFolder(errorFolder);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Realiza la descarga de metadatos mediante web scraping
        /// </summary>
        /// <param name="missingUUIDs">Lista de los UUID's faltantes</param>
        /// <param name="invoiceType">Tipo de comprobante</param>
        /// <returns></returns>
        public int DownloadAndImportMetadataByUUIDs(List<string> missingUUIDs, InvoiceType invoiceType)
        {
            // Sends the UUID list with DownloadType.Canceled and imports only metadata, using the
            // per-day reconciliation of ProcessMetadataByUUIDs. It neither checks nor updates the
            // download limit.
            string uuid = Guid.NewGuid().ToString();
            string metadataFileName = string.Empty;
            string cerFolder = Path.Combine(FielPartialPath, $"FIEL-{ProjectID}", $"{invoiceType}", uuid);
            string outputFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "XMLS", $"{ProjectID}", $"{invoiceType}", uuid });
            string uuidFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "TXTFILES", $"{ProjectID}", $"{invoiceType}", uuid });
            string metadataFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "METADATAFILES", $"{ProjectID}", $"{invoiceType}" });

            try
            {
                Funciones.Log("DownloadAndImportMetadataByUUIDs", "PHP-CFDI_Log");
                Funciones.Log($"Invoice Type: {invoiceType}", "PHP-CFDI_Log");

                SATDownloaderCore.Classes.Global globalConfig = GetGlobalConfig(ProjectID);
                string companyRfc = GetCompanyInformation().Rfc;
                Funciones.Log($"Fiel Folder: {cerFolder}", "PHP-CFDI_Log");
                Funciones.Log($"XML Folder: {outputFolder}", "PHP-CFDI_Log");
                Funciones.Log($"UUID's Files Folder: {uuidFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Metadata Files Folder: {metadataFolder}", "PHP-CFDI_Log");

                SQLFunctions sqlFunctions = GetSQLFunctions(globalConfig);
                DownloadFiel(sqlFunctions, cerFolder);
                string uuidFile = CreateUUIDFile(uuidFolder, missingUUIDs);
                bool isEmited = invoiceType == InvoiceType.Emited;
                PhpProcess phpProcess = GetPhpProcess(ExecutionPath);
                string parameters = phpProcess.GetUUIDParameters(uuidFile, isEmited, outputFolder, cerFolder, SATDownloaderCore.Entities.Enums.DownloadType.Canceled);
                Funciones.Log($"UUIDs Parameters: {parameters}", "PHP-CFDI_Log");
                string downloadResult = RunProcess(phpProcess, parameters, companyRfc, MinutesForCanceledProcess);
                Funciones.Log($"PHP Result String: {downloadResult}", "PHP-CFDI_Log");

                ValidateResult(downloadResult);

                metadataFileName = ExtractMetadataFileName(downloadResult);
                
                // Checked before the import, so nothing is read when the process found no UUIDs.
                if (downloadResult.Contains("TOTAL FOUND: 0"))
                {
                    return 0;
                }
                // Returns the number of rows in the metadata file, not the number of new UUIDs
                // stored.
                return ImportMetadata(metadataFileName, invoiceType);
            }
            catch (Exception exception)
            {
                Funciones.Log($"PHP Exception: {exception.Message}", "PHP-CFDI_Log");
                throw new Exception($"DownloadAndImportMetadataByUUIDs: {exception.Message}", exception);
            }
            finally
            {
                try
                {
                    MoveMetadataFile(metadataFolder, metadataFileName);
                    DeleteFolder(cerFolder);
                    DeleteFolder(outputFolder);
                    DeleteFolder(uuidFolder);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Obtiene los UUID's desde web scraping y acuses faltantes excluyendo los que ya están guardados
        /// </summary>
        /// <param name="incidents">Lista de incidencias sobre la que se deben obtener los archivos guardados en BD</param>
        /// <param name="year">Año para obtener los CFDIS</param>
        /// <param name="month">Mes en número para obtener los CFDIS</param>
        /// <param name="invoiceType">Tipo de comprobante</param>
        /// <returns></returns>
        public int DownloadAndSaveXml(List<CLS_Incidents_Info> incidents, int year, int month, InvoiceType invoiceType)
        {
            // Year and month are added to every temporary folder path, so runs for different
            // months do not mix files.
            string uuid = Guid.NewGuid().ToString();
            string cerFolder = Path.Combine(FielPartialPath, $"FIEL-{ProjectID}", $"{invoiceType}", uuid);
            string outputFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "XMLS", $"{ProjectID}", $"{invoiceType}", $"{year}", $"{month}", uuid });
            string errorFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "ERRORES", $"{ProjectID}", $"{invoiceType}", $"{year}", $"{month}", uuid });
            string uuidFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "TXTFILES", $"{ProjectID}", $"{invoiceType}", $"{year}", $"{month}", uuid });
            string metadataFolder = Path.Combine(new string[] { ExecutionPath, "TEMP", "METADATAFILES", $"{ProjectID}", $"{invoiceType}", $"{year}", $"{month}" });

            try
            {
                Funciones.Log("DownloadAndSaveXml", "PHP-CFDI_Log");
                // Always checked here, because this method has no cancel-only mode.
                CanDownloadByScrapingProcess(ProjectID);
                SATDownloaderCore.Classes.Global globalConfig = GetGlobalConfig(ProjectID);
                string companyRfc = GetCompanyInformation().Rfc;
                Funciones.Log($"Fiel Folder: {cerFolder}", "PHP-CFDI_Log");
                Funciones.Log($"XML Folder: {outputFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Error Folder: {errorFolder}", "PHP-CFDI_Log");
                Funciones.Log($"UUID's Files Folder: {uuidFolder}", "PHP-CFDI_Log");
                Funciones.Log($"Metadata Files Folder: {metadataFolder}", "PHP-CFDI_Log");

                SQLFunctions sqlFunctions = GetSQLFunctions(globalConfig);
                DownloadFiel(sqlFunctions, cerFolder);
                List<string> missingUUIDs = new List<string>();
                incidents.ForEach(x => missingUUIDs.Add(x.UUID));
                string uuidFile = CreateUUIDFile(uuidFolder, missingUUIDs);
                bool isEmited = invoiceType == InvoiceType.Emited;
                PhpProcess phpProcess = GetPhpProcess(ExecutionPath);
                // Requests XML only. No metadata name is parsed, so no metadata file is moved in
                // the finally block.
                SATDownloaderCore.Entities.Enums.DownloadType downloadType = SATDownloaderCore.Entities.Enums.DownloadType.Xml;
                string parameters = phpProcess.GetUUIDParameters(uuidFile, isEmited, outputFolder, cerFolder, downloadType);
                Funciones.Log($"UUIDs Parameters: " + parameters, "PHP-CFDI_Log");
                string downloadResult = RunProcess(phpProcess, parameters, companyRfc, MinutesForCanceledProcess);
                Funciones.Log($"PHP Result String: " + downloadResult, "PHP-CFDI_Log");

                ValidateResult(downloadResult);

                if (!downloadResult.Contains("DOWNLOADED: 0"))
                {
                    int total = ExtractTotalByOutput(downloadResult, true);
                    UpdateScrapingControl(ProjectID, total);
                    // Fills each matching incident's Xml in memory; the incidents are not saved
                    // here.
                    SetXmlToHistoricalIncidents(outputFolder, incidents);
                }
                // Returns the TOTAL DOWNLOADED figure from the output.
                return ExtractTotalByOutput(downloadResult, true);
            }
            catch (Exception exception)
            {
                Funciones.Log($"PHP Exception: {exception.Message}", "PHP-CFDI_Log");
                throw new Exception($"DownloadAndSaveXml: {exception.Message}");
            }
            finally
            {
                try
                {
                    DeleteFolder(cerFolder);
                    // The output folder is deleted without a file check, since its matching
                    // contents were already copied into the incidents.
                    DeleteFolder(outputFolder);
                    DeleteFolder(errorFolder);
                    DeleteFolder(uuidFolder);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Determina si se tiene capacidad disponible para realizar descargas mediante WebScraping
        /// </summary>
        /// <param name="totalInvoices">Total de facturas próximas a ser descargadas</param>
        /// <returns></returns>
        public bool DownloadsAvailable(int totalInvoices)
        {
            // A read-only check against the current counter record.
            CLS_ScrapingControl_Info scrapingControlInfo = ScrapingControlBAL.GetCurrentEntityObject(ProjectID);
            // With a limit of 10000 and TotalDownloaded of 9990, asking for 10 more gives 10000
            // and returns true; asking for 11 gives 10001 and returns false.
            return scrapingControlInfo.TotalDownloaded + totalInvoices <= WebScrapingLimit;
        }

        /// <summary>
        /// Obtiene el limite máximo de descargas diarias posibles
        /// </summary>
        /// <returns></returns>
        public int GetWebScrapingLimit()
        {
            // Fixed in the constructor, either from the project's automatic download parameters or
            // from DefaultScrapingLimit.
            return WebScrapingLimit;
        }

        /// <summary>
        /// Copies the project's FIEL from the database into the given folder, which is also passed
        /// to the PHP process. The run's finally block deletes that folder.
        /// </summary>
        private void DownloadFiel(SQLFunctions sqlFunctions, string fielFolder)
        {
            Fiel fiel = new Fiel(sqlFunctions, ProjectID);
            fiel.DownloadLocal(fielFolder);
        }

        /// <summary>
        /// Walks the node tree depth first and registers the prefix and namespace URI of each node
        /// that has either, so the XPath queries can use the document's own prefixes such as cfdi
        /// and tfd. A later node with the same prefix replaces the earlier mapping, and an element
        /// in a default namespace registers the empty prefix.
        /// </summary>
        private void AddNamespaces(XmlNode nodes, XmlNamespaceManager namespaceManager)
        {
            foreach (XmlNode dataNode in nodes)
            {
                if (dataNode.HasChildNodes)
                {
                    AddNamespaces(dataNode, namespaceManager);
                }

                // Text nodes and other nodes with neither a prefix nor a namespace are skipped.
                if (!string.IsNullOrWhiteSpace(dataNode.Prefix) || !string.IsNullOrWhiteSpace(dataNode.NamespaceURI))
                {
                    namespaceManager.AddNamespace(dataNode.Prefix, dataNode.NamespaceURI);
                }
            }
        }

        /// <summary>
        /// Realiza la inserción de CFDI en las incidencias históricas
        /// </summary>
        /// <param name="outputFolder">Carpeta de salida de los XML</param>
        /// <param name="incidents">Incidencias históricas</param>
        private void SetXmlToHistoricalIncidents(string outputFolder, List<CLS_Incidents_Info> incidents)
        {
            // Builds a list of file name, full path and stamp UUID for each XML file directly in
            // the folder. Files whose stamp has no UUID are left out.
            List<FileDetail> filesInOutputFolder = new List<FileDetail>();
            DirectoryInfo outputFolderDirectoryInfo = new DirectoryInfo(outputFolder);
            FileInfo[] xmlFiles = outputFolderDirectoryInfo.GetFiles("*.xml");
            XmlDocument xmlDocument = new XmlDocument();
            foreach (FileInfo xmlFile in xmlFiles)
            {
                string xmlContent = File.ReadAllText(xmlFile.FullName);
                xmlDocument.LoadXml(xmlContent);
                // A new namespace manager is created per file, so prefixes from one document never
                // carry over into the next.
                XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(new NameTable());
                AddNamespaces(xmlDocument, xmlNamespaceManager);
                // Reads the UUID attribute of the first TimbreFiscalDigital stamp under the
                // Comprobante root. Every step is null-conditional, so a file without that path
                // yields null and is ignored.
                string nodeValue = xmlDocument.SelectNodes("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", xmlNamespaceManager)?[0]?.Attributes?["UUID"]?.Value;
                if (!string.IsNullOrWhiteSpace(nodeValue))
                {
                    filesInOutputFolder.Add(new FileDetail(xmlFile.Name, xmlFile.FullName, nodeValue));
                }
            }

            foreach (CLS_Incidents_Info incidence in incidents)
            {
                // Matching ignores case. If two files carry the same UUID, the first one in the
                // folder listing is used.
                FileDetail fileDetail = filesInOutputFolder.Find(x => x.InternalUUID.Equals(incidence.UUID, StringComparison.OrdinalIgnoreCase));
                if (fileDetail != null)
                {
                    string content = File.ReadAllText(fileDetail.FullName);
                    incidence.Xml = content;
                }
            }
        }

        /// <summary>
        /// Obtiene los metadatos desde el archivo
        /// </summary>
        /// <param name="meta">Datatable con la estructura de los metadatos</param>
        /// <param name="metadataFile">Nombre del archivo con los metadatos</param>
        private void GetMetadata(DataTable meta, string metadataFile)
        {
            // The file name comes from the METAFILE marker and is resolved against ExecutionPath.
            // A missing file leaves the table empty instead of throwing.
            string metadataFilePath = Path.Combine(ExecutionPath, metadataFile);

            if (!File.Exists(metadataFilePath))
            {
                return;
            }
            string[] lines = File.ReadAllLines(metadataFilePath);

            foreach (string line in lines)
            {
                // Each line is pipe-separated with at least ten fields: UUID, issuer RFC, issuer
                // name, receiver RFC, receiver name, issue date, certification date, amount,
                // effect and status, plus an optional cancellation date.
                string[] parts = line.Split('|');
                DataRow row = meta.NewRow() ;
                row["UUID"] = parts[0].ToUpper();
                row["RFCEmisor"] = parts[1];
                row["NombreEmisor"] = parts[2];
                row["RfcReceptor"] = parts[3];
                row["NombreReceptor"] = parts[4];
                row["RfcPac"] = string.Empty;
                row["FechaEmision"] = Convert.ToDateTime(parts[5]);
                row["FechaCertificacionSat"] = Convert.ToDateTime(parts[6]);
                // The currency sign and thousands separators are removed before parsing:
                // "$1,234.50" becomes "1234.50" and then 1234.5, parsed with the current culture.
                row["Monto"] = Convert.ToDouble(parts[7]?.Replace("$", "") ?.Replace(",", "") ?? "0");
                // Only the first character of the effect text is kept.
                row["EfectoComprobante"] = parts[8].Substring(0, 1);
                // Status is stored as "0" for "Cancelado" in any case and as "1" for anything
                // else. The later filter "Estatus = '0'" relies on this value.
                row["Estatus"] = (parts[9].Equals("Cancelado", StringComparison.OrdinalIgnoreCase) ? "0" : "1");
                // The cancellation date is set only when an eleventh field exists and is not
                // blank; otherwise the column keeps its default.
                if (parts.Length == 11 && !string.IsNullOrWhiteSpace(parts[10]))
                {
                    row["FechaCancelacion"] = Convert.ToDateTime(parts[10]);
                }
                meta.Rows.Add(row);
            }
        }

        /// <summary>
        /// Verifica los cfdi cancelados
        /// </summary>
        /// <param name="globalConfig">Objeto global de configuración</param>
        /// <param name="sqlFunctions">Objeto de funciones SQL</param>
        /// <param name="companyRfc">RFC de la compañía</param>
        /// <param name="downloadResult">Resultado de descarga php</param>
        /// <param name="lockImportation">Establece si se debe bloquear la importación</param>
        private void VerifyCanceled(SATDownloaderCore.Classes.Global globalConfig, SQLFunctions sqlFunctions, string companyRfc, string downloadResult, bool lockImportation)
        {
            // A missing file name, or one that contains "invalid" in any case, means there is no
            // usable metadata, so no verification runs.
            string metadataFile = ExtractMetadataFileName(downloadResult);
            if (string.IsNullOrWhiteSpace(metadataFile) || metadataFile.ToLower().Contains("invalid"))
            {
                return;
            }

            // Verifies by UUID first and then by metadata, both from the same output text. The
            // lock flag only reaches the UUID step.
            CancelledVerification cancelledVerification = new CancelledVerification(globalConfig, sqlFunctions, companyRfc, ExecutionPath);
            cancelledVerification.VerifyCancelledByUUID(downloadResult, lockImportation);
            cancelledVerification.VerifyCancelledMetadata(downloadResult);
        }

        /// <summary>
        /// Moves the metadata file named in the output from ExecutionPath into the per-project
        /// folder, creating that folder when needed. It does nothing when no name was parsed or the
        /// file is absent. File.Move throws if a file with the same name already exists in the
        /// target folder.
        /// </summary>
        private void MoveMetadataFile(string metadataFolder, string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            string originalFileFullName = Path.Combine(ExecutionPath, fileName);
            if (!File.Exists(originalFileFullName))
            {
                return;
            }

            if (!Directory.Exists(metadataFolder))
            {
                Directory.CreateDirectory(metadataFolder);
            }
            string newFileFullName = Path.Combine(metadataFolder, fileName);
            File.Move(originalFileFullName, newFileFullName);
        }

        private void DeleteFolder(string folder)
        {
            DeleteFolder(folder, false);
        }

        /// <summary>
        /// Deletes a folder and everything in it, and ignores a missing folder. With verifyFiles
        /// set, any .xml file directly inside keeps the whole folder, so XML files still present
        /// after an import are not lost.
        /// </summary>
        private void DeleteFolder(string folder, bool verifyFiles)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            if (verifyFiles)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(folder);
                FileInfo[] xmlFiles = directoryInfo.GetFiles("*.xml");
                if (xmlFiles != null && xmlFiles.Any()) return;
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Removes the session cookie file kept under scripts for the RFC (lower-cased in the file
        /// name), so the next attempt starts without it.
        /// </summary>
        private void DeleteCookie(string companyRfc)
        {
            string cookiePath = Path.Combine(ExecutionPath, "scripts", $"cookie-{companyRfc.ToLower()}-fiel.json");
            if (File.Exists(cookiePath))
            {
                File.Delete(cookiePath);
            }
        }

        /// <summary>
        /// Adds the downloaded total to the current counter record, recomputes Available and writes
        /// the saved Id back to the record. With a limit of 10000, TotalDownloaded 9990 plus 10
        /// gives 10000, so Available becomes false.
        /// </summary>
        private void UpdateScrapingControl(int projectId, int totalDownloaded)
        {
            CLS_ScrapingControl_Info scrapingControlInfo = ScrapingControlBAL.GetCurrentEntityObject(projectId);
            scrapingControlInfo.TotalDownloaded += totalDownloaded;
            scrapingControlInfo.Available = scrapingControlInfo.TotalDownloaded < WebScrapingLimit;
            scrapingControlInfo.Id = ScrapingControlBAL.Save(scrapingControlInfo);
        }

        /// <summary>
        /// A record with an Id of 0 or less has never been saved, so the check passes. Otherwise,
        /// reaching or exceeding the limit throws: with a limit of 10000, a total of 10000 throws,
        /// while 9999 passes even if the coming run downloads more.
        /// </summary>
        private void CanDownloadByScrapingProcess(int projectId)
        {
            CLS_ScrapingControl_Info scrapingControlInfo = ScrapingControlBAL.GetCurrentEntityObject(projectId);
            if (scrapingControlInfo.Id > 0)
            {
                if (scrapingControlInfo.TotalDownloaded >= WebScrapingLimit)
                {
                    throw new Exception("Se alcanzó el máximo de descargas permitadas por día mediante Web Scraping");
                }
            }
        }

        /// <summary>
        /// Applies to the final output returned by RunProcess. Empty or whitespace output throws a
        /// generic message, and output containing upper-case "ERROR" anywhere throws with the whole
        /// output as the message.
        /// </summary>
        private void ValidateResult(string downloadResult)
        {
            if (string.IsNullOrWhiteSpace(downloadResult))
            {
                throw new Exception("No se obtuvo una respuesta válida del proceso de descarga por Web Scraping");
            }
            if (downloadResult.Contains("ERROR"))
            {
                throw new Exception(downloadResult ?? "");
            }
        }

        /// <summary>
        /// In the daily records for the given range and type, flags each day that the output
        /// reports with a SECOND= timestamp. It returns early when nothing was found, when no
        /// timestamp appears, or when no daily records exist.
        /// </summary>
        private void ValidateMoreThan500(string downloadResult, DateTime startDate, DateTime endDate, InvoiceType invoiceType)
        {
            if (downloadResult.Contains("TOTAL FOUND: 0"))
                return;

            List<DateTime> daysWithMoreThan500 = new List<DateTime>();
            // Captures a four-digit year, a two-digit month and a two-digit day separated by / or
            // -, then T and hours:minutes:seconds. Group 1 holds the whole timestamp.
            Regex regex = new Regex(@"SECOND=(([0-9]{4})(\/|-)([0-9]{2})(\/|-)([0-9]{2})(T)([0-9]{2})(:)([0-9]{2})(:)([0-9]{2}))");
            foreach (Match match in regex.Matches(downloadResult))
            {
                // Parsed with Convert.ToDateTime, so the current culture applies.
                DateTime month = Convert.ToDateTime(match.Groups[1].Value);
                daysWithMoreThan500.Add(month);
            }

            if (!daysWithMoreThan500.Any())
                return;

            CLS_SatCfdiDiario_BAL dailyBAL = new CLS_SatCfdiDiario_BAL(ConnectionString);
            // The invoice type's enum value is passed as the record type.
            List<CLS_SatCfdiDiarioInfo> dates = dailyBAL.GetEntityObjectByRankType(startDate, endDate, (int)invoiceType);

            if (dates == null || !dates.Any())
                return;

            foreach (var date in daysWithMoreThan500)
            {
                // Compared by calendar day. Days without a daily record are skipped, and each
                // matching record is saved with the flag set even if it was already set.
                CLS_SatCfdiDiarioInfo registroDia = dates.FirstOrDefault(x => x.Fecha == date.Date);
                if (registroDia != null)
                {
                    registroDia.MasQuinientos = true;
                    dailyBAL.Save(registroDia);
                }
            }
        }

        /// <summary>
        /// Uses the same XML scan as SetXmlToHistoricalIncidents but only marks matching invoices
        /// as downloaded. A missing stamp UUID becomes an empty string, and that file is skipped.
        /// </summary>
        private void SetDownloadStatusToMissingInvoicesByOutputFolder(string outputFolder, List<CLS_MissingInvoice_Info> missingInvoices)
        {
            List<FileDetail> filesInOutputFolder = new List<FileDetail>();
            DirectoryInfo outputFolderDirectoryInfo = new DirectoryInfo(outputFolder);
            FileInfo[] xmlFiles = outputFolderDirectoryInfo.GetFiles("*.xml");
            XmlDocument xmlDocument = new XmlDocument();
            foreach (FileInfo xmlFile in xmlFiles)
            {
                string xmlContent = File.ReadAllText(xmlFile.FullName);
                xmlDocument.LoadXml(xmlContent);
                XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(new NameTable());
                AddNamespaces(xmlDocument, xmlNamespaceManager);
                string nodeValue = xmlDocument.SelectNodes("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", xmlNamespaceManager)?[0]?.Attributes?["UUID"]?.Value ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(nodeValue))
                {
                    filesInOutputFolder.Add(new FileDetail(xmlFile.Name, xmlFile.FullName, nodeValue));
                }
            }

            foreach (CLS_MissingInvoice_Info missingInvoice in missingInvoices)
            {
                // Case-insensitive UUID match; invoices without a matching file keep their current
                // flag.
                FileDetail fileDetail = filesInOutputFolder.Find(x => x.InternalUUID.Equals(missingInvoice.UUID, StringComparison.OrdinalIgnoreCase));
                if (fileDetail != null)
                {
                    missingInvoice.Downloaded = true;
                }
            }
        }
        
        /// <summary>
        /// Reads the metadata file into a table shaped by CLS_EnvioSolicitudUsuario, keeps only
        /// rows with status "0", and marks each requested invoice whose UUID is among them. File
        /// names that are blank or contain "invalid" are ignored.
        /// </summary>
        private void SetDownloadStatusToMissingInvoicesByMetadata(string fileName, List<CLS_MissingInvoice_Info> missingInvoices)
        {
            if (string.IsNullOrWhiteSpace(fileName) || fileName.ToLower().Contains("invalid"))
            {
                return;
            }

            var bmf = new CLS_EnvioSolicitudUsuario(ConnectionString, CentralConnectionString);

            DataTable meta = new DataTable("PhpMetadata");
            bmf.CargarEstructuraTabla(meta);
            GetMetadata(meta, fileName);

            // With no cancelled rows there is nothing to mark, and the method returns before the
            // tables are cleared.
            DataRow[] metas = meta?.Select("Estatus = '0'");
            if (metas == null || metas.Length == 0)
            {
                return;
            }

            DataTable cancelledMetadata = metas?.CopyToDataTable();
            foreach (CLS_MissingInvoice_Info missingInvoice in missingInvoices)
            {
                // UUIDs in the table were upper-cased by GetMetadata, while the invoice UUID is
                // placed into the filter as written.
                DataRow[] metadataRows = cancelledMetadata?.Select($"UUID = '{missingInvoice.UUID}'");
                if (metadataRows != null && metadataRows.Length > 0)
                {
                    missingInvoice.Downloaded = true;
                }
            }

            ClearData(meta);
            ClearData(cancelledMetadata);
        }

        /// <summary>
        /// Empties and disposes a table in order: rows are cleared, each column is disposed,
        /// columns are cleared only when the primary key array is empty, and then the table itself
        /// is disposed. Any error is ignored.
        /// </summary>
        private void ClearData(DataTable dataTable)
        {
            try
            {
                if (dataTable != null)
                {
                    dataTable.Rows.Clear();

                    foreach (DataColumn item in dataTable.Columns)
                    {
                        item.Dispose();
                    }

                    if (dataTable.PrimaryKey != null && dataTable.PrimaryKey.Length == 0)
                    {
                        dataTable.Columns.Clear();
                    }

                    dataTable.Dispose();
                    dataTable = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Reconciles daily CFDI counts with metadata for cancel-only and UUID runs. It snapshots
        /// the UUIDs stored for each issue day, imports the metadata, snapshots again, and for each
        /// day adds only the UUIDs that appeared. Errors on single days are collected and thrown
        /// together after all days have been tried.
        /// </summary>
        private void ProcessMetadataByUUIDs(DataTable metadata, InvoiceType invoiceType)
        {
            string companyRfc = GetCompanyInformation().Rfc;
            string errorMessage = string.Empty;

            try
            {
                bool isEmited = invoiceType == InvoiceType.Emited;

                // Keeps only the UUID and issue date columns, which are used to derive the
                // distinct issue days.
                DataTable uuidMetadata = metadata.DefaultView.ToTable(false, "UUID", "FechaEmision");
                List<DateTime> billingDates = GetUuidInformation(uuidMetadata)
                    .Select(x => x.BillingDate)
                    .GroupBy(x => x.Date)
                    .Select(x => x.Key)
                    .ToList();

                // Snapshot before the import. It and the later snapshot query the same days for
                // the same RFC and direction.
                List<UuidInformation> uuidList1 = GetUuidInformationOnDb(billingDates, isEmited, companyRfc);

                CLS_MetadatosSAT_BAL metadataSatBAL = new CLS_MetadatosSAT_BAL(ConnectionString);
                metadataSatBAL.ImportMetadata(metadata, ProjectID);

                Funciones.Log($"Recuperando UUIDs en DB (Post-Importación)", "ProcessMetadataByUUIDs");
                // Snapshot after the import. Its difference from the first snapshot is what this
                // import added.
                List<UuidInformation> uuidList2 = GetUuidInformationOnDb(billingDates, isEmited, companyRfc);

                CLS_SatCfdiDiario_BAL satCfdiDiarioBAL = new CLS_SatCfdiDiario_BAL(ConnectionString);
                foreach (DateTime date in billingDates)
                {
                    try
                    {
                        DateTime startDate = date.GetFlatStartDate();
                        DateTime endDate = date.GetFlatEndDate();

                        // Each day's window runs from GetFlatStartDate to GetFlatEndDate of that
                        // date, the same bounds used to query the database.
                        List<UuidInformation> list1 = uuidList1.FindAll(x => x.BillingDate >= startDate && x.BillingDate <= endDate);
                        List<UuidInformation> list2 = uuidList2.FindAll(x => x.BillingDate >= startDate && x.BillingDate <= endDate);

                        // UUIDs present after the import but not before it, compared ignoring
                        // case.
                        List<UuidInformation> diffList = list2.Except(list1, new UuidComparer()).ToList();

                        // The daily record type is 0 for emitted and 1 for received.
                        CLS_SatCfdiDiarioInfo daily = satCfdiDiarioBAL.GetDaily(date, isEmited ? 0 : 1);
                        bool isInsert = daily == null;
                        // A new record counts every UUID now stored for the day; an existing
                        // record counts only the new ones.
                        int totalToInsert = daily == null ? list2.Count : diffList.Count;
                        bool daysWithMoreThan500 = false;

                        // Comprueba si el día tiene más de 500 CFDI
                        if (list2.Count() >= 500)
                        {
                            // Evaluated only when the day holds at least 500 UUIDs. It groups the
                            // list by BillingDate and sets the flag when any group has more than
                            // 500 entries.
                            daysWithMoreThan500 = list2
                                .GroupBy(x => x.BillingDate)
                                .Where(x => x.Count() > 500)
                                .Any();
                        }

                        if (isInsert)
                        {
                            daily = new CLS_SatCfdiDiarioInfo()
                            {
                                Fecha = date,
                                Cantidad = totalToInsert,
                                TipoComprobante = (CLS_SatCfdiDiarioInfo.Tipo)(isEmited ? 0 : 1),
                                MasQuinientos = daysWithMoreThan500,
                                VerificadoCon = CLS_SatCfdiDiarioInfo.MetodoVerificacion.WebScraping
                            };
                        }
                        else
                        {
                            // When the day had no UUIDs before the import, every stored UUID looks
                            // new, so the amount already in the record is subtracted. Example: a
                            // record of 40 with none before and 55 after adds 55 - 40 = 15, giving
                            // 55. With 30 before and 35 after, 5 are added, so a record of 30
                            // becomes 35.
                            if (!list1.Any() && daily.Cantidad > 0)
                            {
                                totalToInsert -= daily.Cantidad;
                            }

                            // When nothing is new for the day, the record is left unchanged and
                            // not saved.
                            if (totalToInsert <= 0)
                            {
                                continue; // Si no hay faltantes para insertar continua
                            }

                            daily.Cantidad += totalToInsert;
                            daily.VerificadoCon = CLS_SatCfdiDiarioInfo.MetodoVerificacion.WebScraping;
                            // For an existing record the flag is only ever turned on, never
                            // cleared.
                            if (daysWithMoreThan500 && !daily.MasQuinientos)
                            {
                                daily.MasQuinientos = daysWithMoreThan500;
                            }
                        }

                        Funciones.Log($"Guardando información del diario en DB", "ProcessMetadataByUUIDs");
                        satCfdiDiarioBAL.Save(daily);
                    }
                    catch (Exception exception)
                    {
                        Funciones.Log($"({companyRfc}) Daily Date [{date:yyyy-MM-dd}]: {exception.Message}", "ProcessMetadataByUUIDs");
                        // Collects the message and moves on, so one failing day does not stop the
                        // others.
                        errorMessage += exception.Message + Environment.NewLine;
                    }
                }

                // All collected day errors are raised as one exception after the loop, once the
                // other days have been saved.
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
            }
            catch (Exception exception)
            {
                Funciones.Log($"ProcessMetadataByUUIDs ({companyRfc}): {exception.Message}", "ProcessMetadataByUUIDs");
                throw;
            }
        }

        /// <summary>
        /// A UUID and issue date pair used for the before and after snapshots.
        /// </summary>
        private class UuidInformation
        {
            #region Properties

            public string UUID { get; set; }

            public DateTime BillingDate { get; set; }

            #endregion

            public UuidInformation(string uuid, DateTime billingDate)
            {
                UUID = uuid;
                BillingDate = billingDate;
            }

            public UuidInformation() { }
        }

        private class UuidComparer : IEqualityComparer<UuidInformation>
        {
            public bool Equals(UuidInformation x, UuidInformation y)
            {
                // Equality ignores case, matching how UUIDs are compared elsewhere in this class.
                return x.UUID.Equals(y.UUID, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(UuidInformation obj)
            {
                return obj.UUID.GetHashCode();
            }
        }

        /// <summary>
        /// Builds the downloader configuration from the project record returned by the permissions
        /// service: the ebook and password connection strings, the project id and the project name.
        /// </summary>
        private SATDownloaderCore.Classes.Global GetGlobalConfig(int projectId)
        {
            Project project = permissions.GetProjectById(projectId, "");
            return new SATDownloaderCore.Classes.Global
            {
                EbookConnectionString = project.EbookConnectionString,
                PasswordConnectionString = project.PasswordConnectionString,
                ProjectId = project.Id,
                ProjectName = project.Name
            };
        }

        private SQLFunctions GetSQLFunctions(SATDownloaderCore.Classes.Global globalConfig)
        {
            return new SQLFunctions(globalConfig);
        }

        private PhpProcess GetPhpProcess(string executionPath)
        {
            return new PhpProcess(executionPath);
        }

        private CLS_CompaniaInfo GetCompanyInformation()
        {
            CLS_CompaniaInfo companyInfo;
            var bal = new CLS_CompaniaBAL()
            {
                ConnectionString = ConnectionString
            };
            // Up to 10 attempts while the failure message contains "TIMEOUT"; the last timeout,
            // like any other error, is rethrown unchanged.
            int retryCount = 10;
            while (true)
            {
                try
                {
                    // The loop exits only through break after a successful call or by throwing, so
                    // companyInfo is always assigned when it is returned.
                    companyInfo = bal.GetCompaniaInfo();
                    break;
                }
                catch (Exception ex)
                {
                    if (ex.Message.ToUpper().Contains("TIMEOUT") && --retryCount > 0)
                        continue;

                    throw;
                }
            }
            return companyInfo;
        }

        /// <summary>
        /// Writes the UUIDs one per line, joined with a line feed, to uuids.txt in the run folder,
        /// replacing any earlier file, and returns its path. An empty list gives an empty file.
        /// </summary>
        private string CreateUUIDFile(string uuidFolder, List<string> missingUUIDs)
        {
            if (!Directory.Exists(uuidFolder))
            {
                Directory.CreateDirectory(uuidFolder);
            }
            string content = string.Join("\n", missingUUIDs);
            string uuidFilePath = Path.Combine(uuidFolder, "uuids.txt");
            File.WriteAllText(uuidFilePath, content);
            return uuidFilePath;
        }

        /// <summary>
        /// Runs the date-range download up to ten times. A portal page error or an expired session
        /// costs one attempt after a 30-second pause, and the session case also deletes the cookie
        /// file. An exception costs one attempt with no pause, and any other output ends the loop
        /// at once.
        /// </summary>
        private string RunProcess(PhpProcess phpProcess, DownloadInfo downloadInfo, bool canceled, int timeInMinutes)
        {
            string downloadResult = string.Empty;
            int retryCount = 10;
            while (retryCount > 0)
            {
                try
                {
                    downloadResult = phpProcess.RunProcess(downloadInfo, false, canceled, timeInMinutes);
                    // The output is trimmed, stripped of CRLF and upper-cased before the marker
                    // search, so line breaks and letter case do not hide the marker.
                    if (downloadResult?.Trim()?.Replace("\r\n", string.Empty)?.ToUpper()?.Contains("HTTP CLIENT ERROR WHEN GET PORTAL PAGE") == true)
                    {
                        Thread.Sleep(SleepTime);
                        retryCount--;
                        continue;
                    }
                    if (HasTheCookieExpired(downloadResult, downloadInfo.Rfc))
                    {
                        Thread.Sleep(SleepTime);
                        DeleteCookie(downloadInfo.Rfc);
                        retryCount--;
                        continue;
                    }
                    break;
                }
                catch (Exception)
                {
                    retryCount--;
                }
            }

            // After ten unsuccessful attempts the last output is returned, which may be error text
            // or empty. ValidateResult then rejects it.
            downloadResult = downloadResult?.Trim();
            return downloadResult;
        }

        /// <summary>
        /// The UUID-file version of the retry loop above, with the same attempt count, pauses and
        /// cookie handling. It takes the RFC separately because it has no DownloadInfo.
        /// </summary>
        private string RunProcess(PhpProcess phpProcess, string uuidParameters, string companyRfc, int timeInMinutes)
        {
            string downloadResult = string.Empty;
            int retryCount = 10;
            while (retryCount > 0)
            {
                try
                {
                    downloadResult = phpProcess.RunProcess(uuidParameters, timeInMinutes);
                    if (downloadResult?.Trim()?.Replace("\r\n", string.Empty)?.ToUpper()?.Contains("HTTP CLIENT ERROR WHEN GET PORTAL PAGE") == true)
                    {
                        Thread.Sleep(SleepTime);
                        retryCount--;
                        continue;
                    }
                    if (HasTheCookieExpired(downloadResult, companyRfc))
                    {
                        Thread.Sleep(SleepTime);
                        DeleteCookie(companyRfc);
                        retryCount--;
                        continue;
                    }
                    break;
                }
                catch (Exception)
                {
                    retryCount--;
                }
            }

            downloadResult = downloadResult?.Trim();
            return downloadResult;
        }

        /// <summary>
        /// Imports the XML files in the output folder into the accounting database. It returns
        /// whatever text ImportCFDI gives back, or the exception message if ImportCFDI throws;
        /// callers treat any non-blank text as failure. Auto-import options and the date type come
        /// from the general configuration, and each import gets a fresh request id.
        /// </summary>
        private string ImportXmls(string companyRfc, DateTime startDate, DateTime endDate, string outputFolder, string errorFolder, InvoiceType invoiceType, bool lockImportation)
        {
            // LimitXml and LimitXmlInBytes are fixed here rather than read from configuration.
            CLS_ImportCFDI importCFDI = new CLS_ImportCFDI(ConnectionString, "AuditaNET", ProjectID, IsThereConnectionAzureBlob)
            {
                ProductName = CLS_ImportCFDI.Product.AuditaNET,
                LimitXml = 750L, 
                LimitXmlInBytes = 7864320L
            };

            CLS_GeneralConfig_Info generalConfigInfo = new CLS_GeneralConfig_BAL(ConnectionString).GetGeneralConfigInfo();

            // Import dates stay DateTime.MinValue when the caller passed that value; otherwise
            // they are widened with GetFlatStartDate and GetFlatEndDate. The user falls back to a
            // fixed name when there is no current user.
            LoaderSettingsDto loaderSettingsDto
                = new LoaderSettingsDto()
                {
                    Clients = generalConfigInfo.AutoImmportClient,
                    Employees = generalConfigInfo.AutoImmportTrabajador,
                    Suppliers = generalConfigInfo.AutoImmportSupplier,
                    Products = generalConfigInfo.AutoImmportProduct,
                    ProductEmployees = generalConfigInfo.AutoImportTrabajadorProduct,
                    ProductSuppliers = generalConfigInfo.AutoImportSupplierProduct,
                    IdSolicitud = Guid.NewGuid().ToString(),
                    ImportType = ReaderCFDI.Import.TypesEnums.TypeImport.XML,
                    KeepFiles = false,
                    Overwrite = false,
                    RFCCompany = companyRfc,
                    User = LORVAVEX.PROCNASA.GLOBAL.gUsuario?.Iniciales ?? "LORVAVEX",
                    TipoFecha = generalConfigInfo.TipoFecha,
                    FolderErrorsDefault = errorFolder,
                    SolicitudId = 0,
                    FechaInicial = startDate != DateTime.MinValue ? startDate.GetFlatStartDate() : DateTime.MinValue,
                    FechaFinal = endDate != DateTime.MinValue ? endDate.GetFlatEndDate() : DateTime.MinValue,
                    Emitidos = invoiceType == InvoiceType.Emited
                };

            string importResult = string.Empty;
            try
            {
                // With the lock, the two-argument overload is used; without it, the flag is passed
                // as false to the three-argument overload.
                if (lockImportation)
                {
                    importResult = importCFDI.ImportCFDI(outputFolder, loaderSettingsDto);
                }
                else
                {
                    importResult = importCFDI.ImportCFDI(outputFolder, loaderSettingsDto, lockImportation);
                }
            }
            catch (Exception exception)
            {
                // The exception becomes its message, so the caller raises it through the same path
                // as a returned error.
                importResult = exception.Message;
            }

            return importResult;
        }

        /// <summary>
        /// Returns the text after "[METAFILE=" up to the next "]"; for example,
        /// "[METAFILE=meta.txt]" gives "meta.txt". Output without "METAFILE", or with it in another
        /// form, gives an empty string.
        /// </summary>
        private string ExtractMetadataFileName(string downloadResult)
        {
            if (downloadResult.Contains("METAFILE"))
            {
                return Regex.Match(downloadResult, @"\[METAFILE=([^\]]*)")?.Groups[1].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Extrae la cantidad total descargada o encontrada desde el la salida de proceso php
        /// </summary>
        /// <param name="downloadResult">Salida del proceso php</param>
        /// <param name="onlyDownloaded">Indica si sólo se deben considerar los descargados</param>
        private int ExtractTotalByOutput(string downloadResult, bool onlyDownloaded)
        {
            // Reads the digits after the marker, allowing one optional whitespace character:
            // "TOTAL DOWNLOADED: 12" gives 12 and "TOTAL FOUND:7" gives 7.
            if (onlyDownloaded)
            {
                return Convert.ToInt32(Regex.Match(downloadResult, @"TOTAL DOWNLOADED:\s?([0-9]+)")?.Groups[1]?.Value ?? "0");
            }
            return Convert.ToInt32(Regex.Match(downloadResult, @"TOTAL FOUND:\s?([0-9]+)")?.Groups[1]?.Value ?? "0");
        }

        /// <summary>
        /// Importa los metadatos a la base de datos y retorna el total de registros importados
        /// </summary>
        /// <param name="fileName">Archivo conteniendo los metadatos</param>
        /// <param name="startDate">Fecha inicial de los datos a importar</param>
        /// <param name="endDate">Fecha final de los datos a importar</param>
        /// <param name="invoiceType">Tipo de comprobante</param>
        /// <param name="onlyCanceled">Indica si sólo se descargaron cancelados</param>
        private int ImportMetadata(string fileName, DateTime startDate, DateTime endDate, InvoiceType invoiceType, bool onlyCanceled)
        {
            // A blank file name, or one that contains "invalid" in any case, means the output had
            // no usable metadata, so nothing is imported and 0 is returned.
            if (string.IsNullOrWhiteSpace(fileName) || fileName.ToLower().Contains("invalid"))
            {
                return 0;
            }

            var bmf = new CLS_MetadatosSAT_BAL(ConnectionString);
            var ba = new CLS_EnvioSolicitudUsuario(ConnectionString, CentralConnectionString);
            
            DataTable meta = new DataTable("PhpMetadata");
            ba.CargarEstructuraTabla(meta);
            GetMetadata(meta, fileName);

            // Full runs import the rows directly and update the daily counts for the whole date
            // range. Cancel-only runs go through ProcessMetadataByUUIDs, which adds only the UUIDs
            // that are new to the database.
            if(!onlyCanceled)
            {
                bmf.ImportMetadata(meta, ProjectID);
                // The request type is 0 when the invoice type's value is 0 and 1 for any other
                // value. The request is recorded as a web scraping, date-range download.
                CLS_SolicitudUsuario_Info requestInfo = new CLS_SolicitudUsuario_Info()
                {
                    FechaInicial = startDate,
                    FechaFinal = endDate,
                    TipoComprobante = (CLS_SolicitudUsuario_Info.Tipo_Comprobante)((int)invoiceType == 0 ? 0 : 1),
                    ByWebScraping = true,
                    DownloadMethod = Enums.GlobalEnums.DownloadMethod.WebScraping,
                    DownloadType = Enums.GlobalEnums.DownloadType.DateRange
                };
                ba.SaveCfdiDiario(meta, requestInfo, true);
            }
            else
            {
                ProcessMetadataByUUIDs(meta, invoiceType);
            }

            // Counted before ClearData empties the table. The figure is the number of lines read,
            // not the number of new records.
            int metadataTotal = meta.Rows.Count;
            ClearData(meta);
            return metadataTotal;
        }

        /// <summary>
        /// Importa los metadatos a la base de datos y retorna el total de registros importados
        /// </summary>
        /// <param name="fileName">Archivo con los metadatos</param>
        /// <param name="invoiceType">Tipo de comprobante</param>
        private int ImportMetadata(string fileName, InvoiceType invoiceType)
        {
            // Applies the same file name rule as the date-range overload.
            if (string.IsNullOrWhiteSpace(fileName) || fileName.ToLower().Contains("invalid"))
            {
                return 0;
            }

            var ba = new CLS_EnvioSolicitudUsuario(ConnectionString, CentralConnectionString);
            
            DataTable meta = new DataTable("PhpMetadata");
            ba.CargarEstructuraTabla(meta);
            GetMetadata(meta, fileName);
            // Always uses the per-day reconciliation, with no date range.
            ProcessMetadataByUUIDs(meta, invoiceType);

            int metadataTotal = meta.Rows.Count;
            ClearData(meta);
            return metadataTotal;
        }

        /// <summary>
        /// True when the normalized output shows a FIEL login connection error, or a session check
        /// message that names the company RFC. RunProcess then deletes the cookie and retries.
        /// </summary>
        private bool HasTheCookieExpired(string downloadResult, string companyRfc)
        {
            string result = downloadResult?.Trim()?.Replace("\r\n", string.Empty)?.ToUpper();
            // The RFC is upper-cased to match the upper-cased output.
            return result.Contains("ERROR: CONNECTION ERROR WHEN TRY TO LOGIN USING FIEL")
                || result.Contains("IT WAS EXPECTED TO HAVE THE SESSION REGISTERED ON PORTAL HOME PAGE WITH RFC " + companyRfc.ToUpper());
        }

        /// <summary>
        /// Turns metadata rows into UUID and issue date pairs, skipping rows with a null or blank
        /// UUID, a null date or DateTime.MinValue. Duplicates are dropped ignoring case, and the
        /// first row for a UUID keeps its date.
        /// </summary>
        private List<UuidInformation> GetUuidInformation(DataTable metadata)
        {
            List<UuidInformation> uuids = new List<UuidInformation>();
            foreach (DataRow metadataRow in metadata.Rows)
            {
                if (metadataRow["UUID"] == DBNull.Value)
                {
                    continue;
                }
                string uuidStr = metadataRow["UUID"].ToString();

                if (metadataRow["FechaEmision"] == DBNull.Value)
                {
                    continue;
                }
                DateTime billingDate = Convert.ToDateTime(metadataRow["FechaEmision"]);

                if (string.IsNullOrWhiteSpace(uuidStr) || billingDate == DateTime.MinValue)
                {
                    continue;
                }

                UuidInformation uuidInformation = new UuidInformation(uuidStr, billingDate);
                if (!uuids.Any(x => x.UUID.Equals(uuidInformation.UUID, StringComparison.OrdinalIgnoreCase)))
                {
                    uuids.Add(uuidInformation);
                }
            }
            return uuids;
        }

        /// <summary>
        /// Queries the stored metadata one day at a time, emitted or received for the company RFC,
        /// and concatenates the resulting pairs. Duplicate UUIDs are removed within a day, not
        /// across days.
        /// </summary>
        private List<UuidInformation> GetUuidInformationOnDb(List<DateTime> dates, bool isEmited, string companyRfc)
        {
            List<UuidInformation> uuids = new List<UuidInformation>();
            CLS_MetadatosSAT_BAL metadataSatBAL = new CLS_MetadatosSAT_BAL(ConnectionString);
            foreach (DateTime date in dates)
            {
                DateTime startDate = date.GetFlatStartDate();
                DateTime endDate = date.GetFlatEndDate();

                DataTable metadata;
                if (isEmited)
                {
                    metadata = metadataSatBAL.GetEmitedMetadataByDates(startDate, endDate, companyRfc);
                }
                else
                {
                    metadata = metadataSatBAL.GetReceivedMetadataByDate(startDate, endDate, companyRfc);
                }
                
                // Reduced to the two columns that GetUuidInformation reads.
                metadata = metadata.DefaultView.ToTable(false, "UUID", "FechaEmision");

                uuids.AddRange(GetUuidInformation(metadata));
            }
            return uuids;
        }

        #endregion
    }
}
