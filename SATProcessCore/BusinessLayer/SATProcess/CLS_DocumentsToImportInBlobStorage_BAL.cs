/*
 * Copies XML documents queued in a database table into blob storage for one project, and reads
 * single documents back from the blob store or the database. Construction loads the blob settings
 * from file, resolves the book id, and builds the data-access object and a StorageManager. When
 * the settings choose AzCopy, construction also prepares an AzCopy manager, a local staging folder
 * and the document connection, and falls back to the storage client if any of that fails.
 * ExportDocuments takes a lock, fetches a block of pending rows, and uploads them either one by
 * one through StorageManager or as a whole folder through AzCopy. It then records the send
 * attempt. The second class passes gBitacoraSAT log clean-up calls straight to its DAL.
 */
using ConsoftStorage;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using SATProcessCore.DataLayer;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.Configuration.Blobs;
using ConsoftStorage.Entities;
using SATProcessCore.BusinessLayer.Permissions;
using System.Threading;
using SATProcessCore.BusinessLayer.Configuration.Blobs;
using System.Threading.Tasks;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;
using ImportCFDI.BusinessLayer;
using System.Data.SqlClient;
using AZCopyStorage;
using AZCopyStorage.ConfigBlob.Common;
using AZCopyStorage.Entities;
using AZCopyStorage.ConfigBlob.Entities;
using AZCopyStorage.Enums;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    #region Clase: CLS_DocumentsToImportInBlobStorage_BAL

    /// <summary>
    /// An instance is bound to one project and one book; projectId, gMaestraId, the settings object
    /// and the storage clients are shared by every method below.
    /// </summary>
    public class CLS_DocumentsToImportInBlobStorage_BAL
    {
        #region Objetos

        private CLS_DocumentsToImportInBlobStorage_DAL DocumentsToImportInBlobStorageDAL;
        private CLS_BlobConfiguration_BAL BlobConfigurationBAL;
        /// <summary>
        /// Built in InitialProcess with the field name as configured; GetXML rebuilds it with a
        /// lower-cased field name only when it is null.
        /// </summary>
        private StorageManager _storage = null;
        /// <summary>
        /// Set only when the upload method is AzCopy and InitialAzCopy finished without error.
        /// </summary>
        private AzCopyManager _AzCopy = null;
        /// <summary>
        /// Holds the blob connection string and container name used for the AzCopy destination and
        /// passed to the bulk log insert; it stays null unless AzCopy set-up succeeded.
        /// </summary>
        private DocumentConnection _DocumentConnection = null;
        public const string BookName = "DocumentsToImportInBlobStorage";
        /// <summary>
        /// Supplies the lock file and lock calls used by ExportDocuments; only the two-argument
        /// constructor creates it, so ExportDocuments needs that constructor.
        /// </summary>
        private ImportCFDI.BusinessLayer.CLS_ImportCFDI ImportCFDI;

        #endregion


        #region Propiedades

        /// <summary>
        /// Forwards to the DAL, so it works only after InitialProcess has created it; setting it
        /// changes the DAL alone, not _storage or the book id already resolved.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return DocumentsToImportInBlobStorageDAL.ConnectionString;
            }
            set
            {
                DocumentsToImportInBlobStorageDAL.ConnectionString = value;
            }
        }
        /// <summary>
        /// InitialProcess loads this from file only when it is null, so assigning it before calling
        /// InitialProcess again skips the file load.
        /// </summary>
        public CLS_BlobConfiguration_Info BlobConfigurationInfo { get; set; }
        #endregion

        #region Constructores y Destructores
        /// <summary>
        /// projectId is assigned before InitialProcess because the AzCopy staging folder path and
        /// the container name are built from it.
        /// </summary>
        public CLS_DocumentsToImportInBlobStorage_BAL(string ConnectionString, int projectId)
        {
            this.projectId = projectId;
            InitialProcess(ConnectionString);
            ImportCFDI = new ImportCFDI.BusinessLayer.CLS_ImportCFDI(ConnectionString, "Auditanet", projectId, false);
            LockFile = ImportCFDI.LockFile;
        }

        /// <summary>
        /// Leaves projectId at 0 and ImportCFDI and LockFile unset, so this instance serves the
        /// read, lookup and table methods rather than ExportDocuments.
        /// </summary>
        public CLS_DocumentsToImportInBlobStorage_BAL(string ConnectionString)
        {
            InitialProcess(ConnectionString);
        }
        /// <summary>
        /// The steps depend on each other: the settings give the book name, the book id keys the
        /// storage filter, and InitialAzCopy reads ConnectionString, which needs the DAL created
        /// here.
        /// </summary>
        public void InitialProcess(string ConnectionString)
        {
            if (BlobConfigurationInfo == null)
            {
                // Clearing this whenever settings come from file makes uploads carry
                // gUsuario.Iniciales instead of the configured ConsoftUserInitials.
                UseNameConfig = false;
                BlobConfigurationBAL = new CLS_BlobConfiguration_BAL();
                BlobConfigurationInfo = BlobConfigurationBAL.LoadFromFile();
            }

            CLS_MAESTRA GMaestraDAL = new CLS_MAESTRA()
            {
                ConnectionString = ConnectionString
            };
            // Book id for the configured BookName; it keys the StorageManager, every filter and
            // document built below, and the AzCopy connection lookup.
            gMaestraId = GMaestraDAL.GetBookIdbyTableName(BlobConfigurationInfo.BookName);

            DocumentsToImportInBlobStorageDAL = new CLS_DocumentsToImportInBlobStorage_DAL(ConnectionString);
            // The DAL receives these limits; the queries that use them are in the DAL.
            DocumentsToImportInBlobStorageDAL.MaxHours = BlobConfigurationInfo.MaxHours;
            DocumentsToImportInBlobStorageDAL.MaxRetries = BlobConfigurationInfo.MaxRetries;

            _storage = new StorageManager(ConnectionString, new ConsoftStorage.Entities.FilterConnection
            {
                BookId = gMaestraId,
                FieldName = BlobConfigurationInfo.FieldName,
                UserName = "LORVAVEX"
            });
            // Must run after the DAL and gMaestraId are set, since it reads both.
            InitialAzCopy();
        }
        /// <summary>
        /// Any failure during AzCopy set-up is logged, and the shared settings switch to
        /// ConsoftStorageClient, so ExportDocuments takes the per-document path for the rest of
        /// this instance's life.
        /// </summary>
        public void InitialAzCopy()
        {
            if (BlobConfigurationInfo.UploadMethod == UploadMethods.AzCopy)
            {
                try
                {
                    _AzCopy = new AzCopyManager(BlobConfigurationInfo.AzCopyPath);
                    // Creates <base directory>/<FilesToUploadPath>/<projectId>, the folder
                    // AzCopyProcess stages files into.
                    CreateDirectoryPathFilesToUpload();
                    _DocumentConnection = new ConfigHelper(ConnectionString).GetOrDefaultConfiguration(new AZCopyStorage.ConfigBlob.Entities.FilterConnection
                    {
                        BookId = gMaestraId,
                        FieldName = BlobConfigurationInfo.FieldName,
                        UserName = "LORVAVEX"
                    });
                }
                catch (Exception Ex)
                {
                    Funciones.Log("InitialAzCopy: " + Ex.Message, "ErrorAzCopy");
                    BlobConfigurationInfo.UploadMethod = UploadMethods.ConsoftStorageClient;
                }
            }
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Returns the XML text, or an empty string when it can't be found; InClound picks the blob
        /// store, otherwise the DAL is read. Errors from the lookups themselves are swallowed in
        /// both branches; only failures around them are rethrown with a "GetXML:" prefix.
        /// </summary>
        public string GetXML(int DocumentId, string UUID, bool InClound)
        {
            try
            {
                string xml = "";
                int GMaestraIdValidacion = gMaestraId;
                // A book id that is zero or negative is looked up again into a local, leaving
                // gMaestraId unchanged.
                if (gMaestraId <= 0)
                {
                    CLS_MAESTRA GMaestraDAL = new CLS_MAESTRA()
                    {
                        ConnectionString = ConnectionString
                    };
                    GMaestraIdValidacion = GMaestraDAL.GetBookIdbyTableName(BlobConfigurationInfo.BookName);
                }
                if (InClound)
                {
                    // Builds a client lazily with the lower-cased field name when none exists yet.
                    if (_storage == null)
                    {
                        _storage = new StorageManager(ConnectionString, new ConsoftStorage.Entities.FilterConnection
                        {
                            BookId = GMaestraIdValidacion,
                            FieldName = BlobConfigurationInfo.FieldName?.ToLower(),
                            UserName = "LORVAVEX"
                        });
                    }

                    string LogTableName = GetLogTableName(new ConsoftStorage.Entities.Filter
                    {
                        BookId = GMaestraIdValidacion,
                        FieldName = BlobConfigurationInfo.FieldName?.ToLower()
                    });

                    // The UUID + ".xml" name, section "E" and lower-cased field name match what
                    // the upload paths store, so a document saved by ExportDocuments is found with
                    // this filter.
                    ConsoftStorage.Entities.Filter filter = new ConsoftStorage.Entities.Filter
                    {
                        BookId = GMaestraIdValidacion,
                        FieldName = BlobConfigurationInfo.FieldName?.ToLower(),
                        DocumentId = DocumentId,
                        BookSection = "E",
                        FileName = UUID + ".xml",
                        ProjectId = projectId,
                        LogTableName = LogTableName,
                        UseOriginalFileName = true
                    };

                    ConsoftStorage.Entities.Document doc = null;
                    try
                    {
                        // A failing lookup is treated the same as a missing document.
                        doc = _storage.GetDocument(filter);
                    }
                    catch { }

                    if (doc != null)
                    {
                        // Rewinds so the reader decodes the whole stream as UTF-8 from its first
                        // byte.
                        doc.FileData.Position = 0;
                        using (StreamReader streamReader = new StreamReader(doc.FileData, System.Text.Encoding.UTF8))
                        {
                            xml = streamReader.ReadToEnd();
                        }
                    }

                    return xml;
                }
                else
                {
                    try
                    {
                        xml = DocumentsToImportInBlobStorageDAL.GetXML(DocumentId, UUID);
                    }
                    catch { }
                }

                return xml;
            }
            catch (Exception e)
            {
                throw new Exception("GetXML: " + e.Message, e);
            }
        }
        public readonly string LockFile;
        /// <summary>
        /// Zero or negative means the book was not resolved; GetXML then resolves it again.
        /// </summary>
        private int gMaestraId;
        /// <summary>
        /// Stays 0 with the one-argument constructor; it names the blob container and the staging
        /// subfolder.
        /// </summary>
        private int projectId;
        /// <summary>
        /// Being async void, callers can't await it or observe its errors, so every exception is
        /// logged here. The finally block releases the import lock and, whenever rows were fetched,
        /// records the attempt even if the upload failed: up to 3 UpdateSentAttempt calls with a
        /// 60-second wait between failures, two waits at most.
        /// </summary>
        public async void ExportDocuments(bool FileExistsByAzure)
        {
            List<CLS_DocumentsToImportInBlobStorage_Info> ListDocuments = null;
            // Checked before the try, so a run that finds another run's lock leaves it in place.
            if (File.Exists(LockFile))
            {
                return;
            }
            try
            {
                // Takes the import lock only after the existence check above; the finally block
                // below releases it on every path that reaches the try.
                ImportCFDI.ImportLock();
                string LogTableName = GetLogTableName(new ConsoftStorage.Entities.Filter
                {
                    BookId = gMaestraId,
                    FieldName = BlobConfigurationInfo.FieldName?.ToLower()
                });
                // An empty list means either nothing is pending or all three fetch attempts
                // failed; either way the run ends, and the finally block still unlocks but records
                // nothing.
                ListDocuments = GetDocumentsByBlocks(BlobConfigurationInfo.NumberOfRows, LogTableName);
                if (!ListDocuments.Any())
                {
                    return;
                }

                Funciones.Log("Inicia proceso de importacion", $"ImportBlobs-{projectId}");
                // AzCopy is chosen only if InitialAzCopy succeeded, because a failed set-up
                // switched this setting to the storage client.
                switch (BlobConfigurationInfo.UploadMethod)
                {
                    case UploadMethods.AzCopy:
                        await AzCopyProcess(ListDocuments, LogTableName);
                        break;
                    case UploadMethods.ConsoftStorageClient:
                    default:
                        // FileExistsByAzure decides whether existence and size come from the blob
                        // store or from the values fetched with each row.
                        ConsoftStorageClientProcess(FileExistsByAzure, ListDocuments, LogTableName);
                        break;
                }
                Funciones.Log("Finaliza proceso de importacion", $"ImportBlobs-{projectId}");
            }
            catch (Exception e)
            {
                Funciones.Log("ExportDocuments: " + e.Message, "ExportDocuments");
            }
            finally
            {
                try
                {
                    ImportCFDI.ImportUnlock();
                }
                catch { }
                // Runs after either upload path, so the ImportedInCloud and Processing values set
                // on the row objects are what gets persisted.
                if (ListDocuments != null && ListDocuments.Count > 0)
                {
                    int attempts = 3;
                    while (attempts > 0)
                    {
                        try
                        {
                            UpdateSentAttempt(ListDocuments);
                            break;
                        }
                        catch (Exception)
                        {
                            attempts--;
                            if (attempts > 0)
                            {
                                Thread.Sleep(60000);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uploads each row separately with up to 3 tries, 5 seconds apart, setting ImportedInCloud
        /// and Processing on the row objects. A row that fails all tries is left with
        /// ImportedInCloud false, and the loop moves on to the next row.
        /// </summary>
        public void ConsoftStorageClientProcess(bool FileExistsByAzure, List<CLS_DocumentsToImportInBlobStorage_Info> ListDocuments, string LogTableName)
        {
            try
            {
                ConsoftStorage.Entities.Document document;
                foreach (CLS_DocumentsToImportInBlobStorage_Info DocumentToImportInBlobStorage in ListDocuments)
                {
                    int attempts = 3;
                    while (attempts > 0)
                    {
                        try
                        {
                            // ReplaceFile starts true, but every path that reaches SaveDocument
                            // first sets it to false.
                            document = new ConsoftStorage.Entities.Document
                            {
                                BookId = gMaestraId,
                                FieldName = BlobConfigurationInfo.FieldName?.ToLower(),
                                FileData = Funciones.GenerateStreamFromString(DocumentToImportInBlobStorage.Xml),
                                DocumentId = DocumentToImportInBlobStorage.MasterId,
                                FileName = DocumentToImportInBlobStorage.UUID + ".xml",
                                BookSection = "E",
                                UserName = UseNameConfig ? BlobConfigurationInfo.ConsoftUserInitials : gUsuario.Iniciales,
                                ProjectId = projectId,
                                LogTableName = LogTableName,
                                KeepFileName = true,
                                ReplaceFile = true
                            };

                            ConsoftStorage.Entities.Filter filter = new ConsoftStorage.Entities.Filter
                            {
                                FileName = document.FileName,
                                ProjectId = document.ProjectId,
                                BookId = document.BookId,
                                FieldName = document.FieldName?.ToLower(),
                                DocumentId = document.DocumentId,
                                BookSection = document.BookSection,
                                LogTableName = document.LogTableName,
                                UseOriginalFileName = true
                            };

                            bool docExists = false;
                            try
                            {
                                // A failing existence check counts as absent, so the document is
                                // simply saved.
                                docExists = FileExistsByAzure ? _storage.FileExists(filter) : DocumentToImportInBlobStorage.FileExists;
                            }
                            catch { }
                            if (docExists)
                            {
                                var azureDocSize = 0f;
                                try
                                {
                                    // A failing size read leaves 0, which can only match an empty
                                    // stream, so the blob is normally deleted and saved again.
                                    azureDocSize = FileExistsByAzure ? _storage.GetFileSize(filter) : DocumentToImportInBlobStorage.FileSize;
                                }
                                catch { }
                                // Example: a stored size of 2048 against a 2048-byte stream marks
                                // the row imported and skips the upload; 2000 against 2048 deletes
                                // the blob and saves it again.
                                if (azureDocSize == document.FileData.Length)
                                {
                                    DocumentToImportInBlobStorage.ImportedInCloud = true;
                                    break;
                                }
                                // The blob is removed first, and the save below runs with
                                // ReplaceFile false.
                                _storage.DeleteDocument(filter);
                                document.ReplaceFile = false;
                            }
                            else
                            {
                                document.ReplaceFile = false;
                            }
                            _storage.SaveDocument(document);
                            DocumentToImportInBlobStorage.ImportedInCloud = true;
                            DocumentToImportInBlobStorage.Processing = false;

                            // Success ends the retry loop for this row.
                            break;
                        }
                        catch (Exception)
                        {
                            attempts--;
                            DocumentToImportInBlobStorage.ImportedInCloud = false;
                            DocumentToImportInBlobStorage.Processing = false;
                            if (attempts > 0)
                            {
                                Thread.Sleep(5000);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The rethrown exception carries only the message text, with no inner exception
                // attached.
                throw new Exception("Error in ClientConsoftStorageProcess: " + e.Message);
            }
        }
        /// <summary>
        /// Only rows whose FileExists flag is false are staged; with none, it returns true without
        /// uploading. After the folder upload, the rows counted as present are logged in bulk with
        /// their on-disk sizes. The finally block deletes the staging folder on every path,
        /// including that early return and failures.
        /// </summary>
        private async Task<bool> AzCopyProcess(List<CLS_DocumentsToImportInBlobStorage_Info> ListDocuments, string LogTableName)
        {
            try
            {
                CreateDirectoryPathFilesToUpload();
                List<CLS_DocumentsToImportInBlobStorage_Info> DataListDocuments = CreateFilesInDirectory(ListDocuments);
                if (DataListDocuments.Count <= 0)
                {
                    return true;
                }
                FinalJobStatusEnum Result = await UploadDirectoryRecursively();
                // Decides which staged rows count as uploaded from the AzCopy result; see
                // CreateListDocumentFinal.
                List<CLS_DocumentsToImportInBlobStorage_Info> ListDocumentsFinal = CreateListDocumentFinal(DataListDocuments, Result, LogTableName);
                Dictionary<ConsoftStorage.Entities.Document, float> DocumentsProcess = CreateDocumentDictionary(ListDocumentsFinal, LogTableName);
                InsertLogBulk(DocumentsProcess, LogTableName);
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("Error in AzCopyProcess: " + e.Message);
            }
            finally
            {
                // Recursive delete removes every staged file, so the next run starts with an empty
                // folder.
                Directory.Delete(_PathFilesToUpload, true);
            }
        }
        /// <summary>
        /// Set by CreateDirectoryPathFilesToUpload and shared by staging, upload and clean-up.
        /// </summary>
        string _PathFilesToUpload;
        /// <summary>
        /// With the default of 2 it uploads up to 3 times: results 2 and 1 wait 30 seconds and
        /// retry, and a failed attempt 0 returns Error. Success or Exists returns at once.
        /// </summary>
        public async Task<FinalJobStatusEnum> UploadDirectoryRecursively(int CurrentAttempt = 2)
        {
            BlobConfig Config = new BlobConfig
            {
                Connection = _DocumentConnection.ConnectionString,
                ContainerName = projectId.ToString(),
                RouteFolder = ""
            };
            string SasToken = BlobSasTokenGenerator.GenerateSasToken(Config);
            string CompleteRoute = "https://" + ParseConnectionString(_DocumentConnection.ConnectionString) + ".blob.core.windows.net/" + Config.ContainerName + "/" + NormalizeFolderName(_DocumentConnection.Container);
            await _AzCopy.UploadDirectoryAsync(sourcePath: _PathFilesToUpload, destinationUri: CompleteRoute, SasToken: SasToken);
            // The job outcome is read from the AzCopy log after the upload call returns.
            LogResult Respuesta = _AzCopy.GetLogResult();
            if (Respuesta.FinalJobStatus == FinalJobStatusEnum.Success || Respuesta.FinalJobStatus == FinalJobStatusEnum.Exists)
            {
                return Respuesta.FinalJobStatus;
            }
            if (CurrentAttempt <= 0)
            {
                return FinalJobStatusEnum.Error;
            }
            Thread.Sleep(30000);
            return await UploadDirectoryRecursively(CurrentAttempt - 1);
        }
        public bool CreateTableDocumentsToImportInBlobStorage()
        {
            return DocumentsToImportInBlobStorageDAL.CreateTableDocumentsToImportInBlobStorage();
        }
        public bool AlterTableDocumentsToImportInBlobStorage()
        {
            return DocumentsToImportInBlobStorageDAL.AlterTableDocumentsToImportInBlobStorage();
        }
        public List<CLS_DocumentsToImportInBlobStorage_Info> GetDocumentsByBlocks(int NumberOfRows)
        {
            string LogTableName = GetLogTableName(new ConsoftStorage.Entities.Filter
            {
                BookId = gMaestraId,
                FieldName = BlobConfigurationInfo.FieldName?.ToLower()
            });
            return GetDocumentsByBlocks(NumberOfRows, LogTableName);
        }
        /// <summary>
        /// With the default of 2 it queries up to 3 times, waiting 60 seconds after each failure;
        /// if all fail it returns an empty list instead of throwing.
        /// </summary>
        public List<CLS_DocumentsToImportInBlobStorage_Info> GetDocumentsByBlocks(int NumberOfRows, string LogTableName, int AttemptsToGetData = 2)
        {
            try
            {
                return DocumentsToImportInBlobStorageDAL.GetDocumentsByBlocks(NumberOfRows, LogTableName);
            }
            catch
            {
                if (AttemptsToGetData > 0)
                {
                    Thread.Sleep(60000);
                    // The prefix decrement passes the reduced count, e.g. 2 becomes 1, then 0.
                    return GetDocumentsByBlocks(NumberOfRows, LogTableName, --AttemptsToGetData);
                }
                return new List<CLS_DocumentsToImportInBlobStorage_Info>();
            }
        }
        /// <summary>
        /// Passes _DocumentConnection, which is set only after a successful AzCopy set-up.
        /// </summary>
        public bool InsertLogBulk(Dictionary<ConsoftStorage.Entities.Document, float> ListDocuments, string LogTableName)
        {
            return DocumentsToImportInBlobStorageDAL.InsertLogBulk(ListDocuments, LogTableName, _DocumentConnection);
        }
        /// <summary>
        /// Rethrows so ExportDocuments' retry loop sees the failure and tries again.
        /// </summary>
        public bool UpdateSentAttempt(List<CLS_DocumentsToImportInBlobStorage_Info> DocumentsInfo)
        {
            try
            {
                return DocumentsToImportInBlobStorageDAL.UpdateSentAttempt(DocumentsInfo);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Checks through the DAL, whereas FileExistsInBlobs asks the blob store.
        /// </summary>
        public bool FileExists(ConsoftStorage.Entities.Filter filter)
        {
            return DocumentsToImportInBlobStorageDAL.FileExists(filter);
        }
        /// <summary>
        /// Asks the blob store with the same filter shape GetXML uses; any failure is rethrown with
        /// a "FileExistsInBlobs:" prefix.
        /// </summary>
        public bool FileExistsInBlobs(int DocumentId, string UUID)
        {
            try
            {
                string LogTableName = GetLogTableName(new ConsoftStorage.Entities.Filter
                {
                    BookId = gMaestraId,
                    FieldName = BlobConfigurationInfo.FieldName?.ToLower()
                });
                ConsoftStorage.Entities.Filter filter = new ConsoftStorage.Entities.Filter
                {
                    BookId = gMaestraId,
                    FieldName = BlobConfigurationInfo.FieldName?.ToLower(),
                    DocumentId = DocumentId,
                    BookSection = "E",
                    FileName = UUID + ".xml",
                    ProjectId = projectId,
                    LogTableName = LogTableName,
                    UseOriginalFileName = true
                };
                return _storage.FileExists(filter);
            }
            catch (Exception e)
            {
                throw new Exception("FileExistsInBlobs: " + e.Message, e);
            }
        }
        /// <summary>
        /// Reads the size through the DAL, not from the blob store.
        /// </summary>
        public float GetFileSize(ConsoftStorage.Entities.Filter filter)
        {
            return DocumentsToImportInBlobStorageDAL.GetFileSize(filter);
        }
        public string GetLogTableName(ConsoftStorage.Entities.Filter filter)
        {
            return DocumentsToImportInBlobStorageDAL.GetLogTableName(filter);
        }
        public DataTable GetExistingDocumentsToImportInBlobStorage(List<string> UUIDS)
        {
            return DocumentsToImportInBlobStorageDAL.GetExistingDocumentsToImportInBlobStorage(UUIDS);
        }
        /// <summary>
        /// Removes from the caller's own list each UUID the DAL reports as already queued, and
        /// returns that same list. Example: ["a","b","c"] with a row for "b" becomes ["a","c"].
        /// Matching is exact and case-sensitive, and each returned row removes one occurrence.
        /// </summary>
        public List<string> DeleteExistingUUIDS(List<string> UUIDS)
        {
            foreach (DataRow iRow in GetExistingDocumentsToImportInBlobStorage(UUIDS).Rows)
            {
                string UUID = UUIDS.Find(x => x == iRow["UUID"].ToString());
                if (!string.IsNullOrWhiteSpace(UUID))
                {
                    UUIDS.Remove(UUID);
                }
            }
            return UUIDS;
        }
        public void CopyDocumentsToImportInBlobStorage(List<string> UUIDS)
        {
            DocumentsToImportInBlobStorageDAL.CopyDocumentsToImportInBlobStorage(UUIDS);
        }
        /// <summary>
        /// Collects rows across projects, loading the blob settings from file on each call. It
        /// returns null for a null or empty project list, or when no project yields rows. Projects
        /// without an Azure blob connection for the book and field are skipped.
        /// </summary>
        public static DataTable GetDocumentsGMaestraSAT(List<Project> Projects, DateTime StartDate, DateTime EndDate)
        {
            try
            {
                DataTable DocumentsSAT = null;
                if (Projects == null || !Projects.Any())
                {
                    return null;
                }

                CLS_BlobConfiguration_BAL DocumentsBAL = new CLS_BlobConfiguration_BAL();
                CLS_BlobConfiguration_Info DocumentsInfo = DocumentsBAL.LoadFromFile();
                foreach (Project iProject in Projects)
                {
                    // Each project has its own database, so the book id is resolved per project.
                    int gMaestraId = new CLS_MAESTRA
                    {
                        ConnectionString = iProject.EbookConnectionString
                    }.GetBookIdbyTableName(DocumentsInfo.BookName);
                    CLS_StorageFileConfigurations_DAL StorageFileConfigurationsDAL = new CLS_StorageFileConfigurations_DAL(iProject.EbookConnectionString);
                    if (StorageFileConfigurationsDAL.IsThereConnectionAzureBlob(gMaestraId, DocumentsInfo.FieldName))
                    {
                        CLS_DocumentsToImportInBlobStorage_DAL BlobDAL = new CLS_DocumentsToImportInBlobStorage_DAL(iProject.EbookConnectionString)
                        {
                            MaxHours = DocumentsInfo.MaxHours,
                            MaxRetries = DocumentsInfo.MaxRetries
                        };
                        string LogTableName = BlobDAL.GetLogTableName(new ConsoftStorage.Entities.Filter
                        {
                            BookId = gMaestraId,
                            FieldName = DocumentsInfo.FieldName?.ToLower()
                        });
                        DataTable Documents = BlobDAL.GetDocumentsGMaestraSAT(iProject.Id, iProject.Name, LogTableName, StartDate, EndDate);
                        if (Documents != null && Documents.Rows.Count > 0)
                        {
                            // The first non-empty table becomes the accumulator, and later ones
                            // are folded into it with DataTable.Merge.
                            if (DocumentsSAT == null)
                            {
                                DocumentsSAT = Documents;
                            }
                            else
                            {
                                DocumentsSAT.Merge(Documents);
                            }
                        }
                    }
                }

                return DocumentsSAT;
            }
            catch (Exception e)
            {
                throw new Exception("GetDocumentsGMaestraSAT: " + e.Message, e);
            }
        }

        #endregion

        #region AzCopy

        /// <summary>
        /// The initializer is true, but InitialProcess clears it when it loads settings from file;
        /// it picks ConsoftUserInitials over gUsuario.Iniciales for the upload user name.
        /// </summary>
        private bool UseNameConfig = true;
        /// <summary>
        /// Path.Combine drops the base directory when FilesToUploadPath is rooted, so an absolute
        /// setting is used as given.
        /// </summary>
        private void CreateDirectoryPathFilesToUpload()
        {
            _PathFilesToUpload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, BlobConfigurationInfo.FilesToUploadPath, projectId.ToString());
            if (!Directory.Exists(_PathFilesToUpload))
            {
                Directory.CreateDirectory(_PathFilesToUpload);
            }
        }
        /// <summary>
        /// Writes one UUID.xml file per row not flagged FileExists, and records the file's real
        /// byte length in FileSize for the bulk log. File.WriteAllText writes UTF-8 without a byte
        /// order mark, and rows sharing a UUID overwrite the same file.
        /// </summary>
        private List<CLS_DocumentsToImportInBlobStorage_Info> CreateFilesInDirectory(List<CLS_DocumentsToImportInBlobStorage_Info> ListDocuments)
        {
            List<CLS_DocumentsToImportInBlobStorage_Info> DataListDocuments = new List<CLS_DocumentsToImportInBlobStorage_Info>();
            foreach (CLS_DocumentsToImportInBlobStorage_Info DocumentInfo in ListDocuments)
            {
                if (!DocumentInfo.FileExists)
                {
                    string filePath = Path.Combine(_PathFilesToUpload, $"{DocumentInfo.UUID}.xml");
                    File.WriteAllText(filePath, DocumentInfo.Xml);
                    FileInfo fileInfo = new FileInfo(filePath);
                    DocumentInfo.FileSize = fileInfo.Length;
                    DataListDocuments.Add(DocumentInfo);
                }
            }
            return DataListDocuments;
        }
        /// <summary>
        /// On Success it returns the staged list itself. Any other result, including Exists or
        /// Error, keeps only the rows the blob store reports as present, and a failing check
        /// excludes the row.
        /// </summary>
        private List<CLS_DocumentsToImportInBlobStorage_Info> CreateListDocumentFinal(List<CLS_DocumentsToImportInBlobStorage_Info> ListDocuments, FinalJobStatusEnum Result, string LogTableName)
        {
            List<CLS_DocumentsToImportInBlobStorage_Info> ListDocumentsFinal = new List<CLS_DocumentsToImportInBlobStorage_Info>();
            if (Result == FinalJobStatusEnum.Success)
            {
                ListDocumentsFinal = ListDocuments;
            }
            else
            {
                foreach (CLS_DocumentsToImportInBlobStorage_Info DocumentInfo in ListDocuments)
                {
                    ConsoftStorage.Entities.Filter filter = new ConsoftStorage.Entities.Filter
                    {
                        FileName = DocumentInfo.UUID + ".xml",
                        ProjectId = projectId,
                        BookId = gMaestraId,
                        FieldName = BlobConfigurationInfo.FieldName?.ToLower(),
                        DocumentId = DocumentInfo.MasterId,
                        BookSection = "E",
                        LogTableName = LogTableName,
                        UseOriginalFileName = true
                    };
                    bool docExists = false;
                    try
                    {
                        docExists = _storage.FileExists(filter);
                    }
                    catch { }
                    if (docExists)
                    {
                        ListDocumentsFinal.Add(DocumentInfo);
                    }
                }
            }
            return ListDocumentsFinal;
        }
        /// <summary>
        /// Builds the same document shape the storage-client path saves, each paired with its
        /// staged byte size, for InsertLogBulk.
        /// </summary>
        private Dictionary<ConsoftStorage.Entities.Document, float> CreateDocumentDictionary(List<CLS_DocumentsToImportInBlobStorage_Info> ListDocumentsFinal, string LogTableName)
        {
            Dictionary<ConsoftStorage.Entities.Document, float> DocumentsProcess = new Dictionary<ConsoftStorage.Entities.Document, float>();
            foreach (CLS_DocumentsToImportInBlobStorage_Info DocumentInfo in ListDocumentsFinal)
            {
                ConsoftStorage.Entities.Document document = new ConsoftStorage.Entities.Document
                {
                    BookId = gMaestraId,
                    FieldName = BlobConfigurationInfo.FieldName?.ToLower(),
                    FileData = Funciones.GenerateStreamFromString(DocumentInfo.Xml),
                    DocumentId = DocumentInfo.MasterId,
                    FileName = DocumentInfo.UUID + ".xml",
                    BookSection = "E",
                    UserName = UseNameConfig ? (BlobConfigurationInfo.ConsoftUserInitials) : gUsuario.Iniciales,
                    ProjectId = projectId,
                    LogTableName = LogTableName,
                    KeepFileName = true,
                    ReplaceFile = true
                };
                DocumentsProcess.Add(document, DocumentInfo.FileSize);
            }
            return DocumentsProcess;
        }
        /// <summary>
        /// Example: " My Docs " becomes "my-docs".
        /// </summary>
        private string NormalizeFolderName(string folderName)
        {
            return folderName.Trim().Replace(" ", "-").ToLower();
        }
        /// <summary>
        /// Returns the AccountName value, or an empty string if it is absent. Example:
        /// "DefaultEndpointsProtocol=https;AccountName=acct" gives "acct". A segment whose value
        /// contains "=" splits into more than two parts and is ignored. Keys are matched
        /// case-insensitively.
        /// </summary>
        private static string ParseConnectionString(string connectionString)
        {
            string accountName = "";
            var keyValuePairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in connectionString.Split(';'))
            {
                var keyValue = pair.Split('=');
                if (keyValue.Length == 2)
                {
                    var key = keyValue[0].Trim();
                    var value = keyValue[1].Trim();
                    keyValuePairs[key] = value;
                }
            }

            if (keyValuePairs.TryGetValue("AccountName", out var accountNameValue))
            {
                accountName = accountNameValue;
            }

            return accountName;
        }
        #endregion
    }

    #endregion

    #region Clase: CLS_gBitacoraSAT_BAL

    /// <summary>
    /// Holds no logic of its own; each call goes straight to the DAL.
    /// </summary>
    public class CLS_gBitacoraSAT_BAL
    {
        #region Objetos

        public const string BookName = "gBitacoraSAT";
        private CLS_gBitacoraSAT_DAL gLogSATDAL;

        #endregion


        #region Propiedades

        public string ConnectionString
        {
            get
            {
                return gLogSATDAL.ConnectionString;
            }
            set
            {
                gLogSATDAL.ConnectionString = value;
            }
        }

        #endregion



        #region Constructores y Destructores

        /// <summary>
        /// The default empty string goes to the DAL unchanged; ConnectionString can be set
        /// afterwards through the property.
        /// </summary>
        public CLS_gBitacoraSAT_BAL(string connectionString = "")
        {
            gLogSATDAL = new CLS_gBitacoraSAT_DAL(connectionString);
        }

        #endregion


        #region Métodos Públicos
        public void DeleteOldLogs()
        {
            gLogSATDAL.DeleteOldLogs();
        }
        public void DeleteSuccessfulLogs()
        {
            gLogSATDAL.DeleteSuccessfulLogs();
        }

        #endregion

    }

    #endregion

}
