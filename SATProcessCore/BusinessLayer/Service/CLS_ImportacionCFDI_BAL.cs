/*
 * Takes a downloaded SAT request through backup, zip extraction and CFDI import, and records each
 * stage both as a request status and as a per-step progress entry. StartProcess validates the
 * company and the configuration, works out the backup flags, loads the request and runs
 * ImportProcessStart. ImportProcessStart chains Execute_Respaldo, Execute_Extraccion and
 * Execute_Importacion, passing the package paths and then the extraction folder forward. The
 * fields RLocal, RCentral, GeneralInfo, SolicitudInfo and StepProgressList must be set by
 * StartProcess before those steps run, because step indexes and paths are computed from them.
 * ExtractionStartProcess and ImportacionStartProcess are separate entry points that load their own
 * configuration and report outcomes as coded result objects instead of exceptions.
 */
using ImportCFDI.BusinessLayer;
using Ionic.Zip;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.Enums;
using static SATProcessCore.EntityObjects.Enums.SolicitudSAT;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using Core = LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using Funciones = SATProcessCore.Global.Funciones;
using eTipoProcStatus = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status;

namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// The state of a request run lives in instance fields, so each method below reads what earlier
    /// calls on the same instance left there.
    /// </summary>
    public class CLS_ImportacionCFDI_BAL
    {
        /// <summary>
        /// Loads and saves the request record; LoadData and ChangeEstatus go through it.
        /// </summary>
        private CLS_Solicitud_BAL SATSolicitudBAL = new CLS_Solicitud_BAL("");
        /// <summary>
        /// Supplies GeneralInfo; ExtractionStartProcess replaces it with a fresh instance before
        /// reading configuration from its own connection string.
        /// </summary>
        private CLS_GeneralConfig_BAL GenerealBAL = new CLS_GeneralConfig_BAL("");
        /// <summary>
        /// Built by the connection-string constructor, or by ImportacionStartProcess when it is
        /// still null.
        /// </summary>
        private CLS_StorageFileConfigurations_BAL StorageFileConfigurationsBAL;

        /// <summary>
        /// Set by StartProcess or ExtractionStartProcess; the extraction steps read DownloadZipPath
        /// from it, so one of those must run first.
        /// </summary>
        private CLS_GeneralConfig_Info GeneralInfo;

        CLS_CompaniaInfo CompanyInfo;

        
        /// <summary>
        /// Base folder used by FixPath for relative paths and by Log for its SATProcessTMP folder.
        /// </summary>
        public string ExecutionPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        public string ConnectionString { get; set; }

        /// <summary>
        /// LogIdentifier es para generar logs por separado, que no afecten a la solicitud con la que fue generada
        /// <para>Importante que sea único</para>
        /// </summary>
        public string LogIdentifier { get; set; }        
        private bool Processing;
        /// <summary>
        /// Number of zip packages in the current extraction; it divides the per-zip progress in
        /// Execute_Extraccion and Zip_ExtractProgress.
        /// </summary>
        private int NumeroPaquetes;
        /// <summary>
        /// RLocal and RCentral come from TypeBackupZip in StartProcess (Ambas sets both). They
        /// decide which backup steps run and how far later step indexes shift in StepProgressList.
        /// </summary>
        private bool RLocal;
        private bool RCentral;
        private bool Respaldar;
        /// <summary>
        /// Chooses RecuperacionCompleta over Importada as the final status in
        /// ImportProcessCompleted.
        /// </summary>
        private bool isRecovering;
        /// <summary>
        /// Read once by the connection-string constructor and passed to CLS_ImportCFDI; the
        /// parameterless constructor leaves it false.
        /// </summary>
        private bool IsThereConnectionAzureBlob;

        /// <summary>
        /// Result text of the last import; ImportProcessCompleted treats empty text as success.
        /// </summary>
        private string MssgImport = string.Empty;

        private Timer ImportTimer = new Timer();

        /// <summary>
        /// Rebuilt by LoadStepDefault. Positions shift with the backup flags, so callers index it
        /// as a base position minus one for each disabled backup.
        /// </summary>
        private List<StepProcess> StepProgressList;
        private Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo SolicitudInfo;
        /// <summary>
        /// Numeric request id from StartProcess; LoadData reloads by it and Log puts it in the file
        /// name.
        /// </summary>
        private int NumDoc_Solicitud;
        private CLS_EstatusBAL EstatusBAL = new CLS_EstatusBAL("");

        private IPermissions permission;
        /// <summary>
        /// Percentage already credited to fully extracted zips; Zip_ExtractProgress adds the
        /// current zip's share to it.
        /// </summary>
        private int ProcesoExtraccion;

        public CLS_ImportacionCFDI_BAL()
        {
            permission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }

        /// <summary>
        /// A blank argument leaves ConnectionString unset, and that value still reaches
        /// CLS_StorageFileConfigurations_BAL.
        /// </summary>
        public CLS_ImportacionCFDI_BAL(string ConnectionString)
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
            }

            permission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
            
            StorageFileConfigurationsBAL = new CLS_StorageFileConfigurations_BAL(this.ConnectionString);
            IsThereConnectionAzureBlob = StorageFileConfigurationsBAL.IsThereConnectionAzureBlobGMaestraSAT();
        }

        private void ImportTimer_Tick(object sender, EventArgs e)
        {
            int Steps = 3;
            try
            {
                if (!RLocal) Steps--;
                if (!RCentral) Steps--;
            }
            catch { }
        }

        /// <summary>
        /// Proceso a ejecutar
        /// </summary>
        public void StartProcess(int SolicitudId)
        {
            // Checks run before any work. Each failure throws, is logged in the catch and
            // rethrown, and the finally block still writes the closing banner.
            try
            {
                NumDoc_Solicitud = SolicitudId;

                Log("===|INICIA IMPORTACIÓN CFDI|============================================================================================");

                // A zero or negative id is rejected before anything is loaded.
                if (NumDoc_Solicitud <= 0)
                {
                    throw new Exception("No se recibió el Id de la solicitud.");
                }

                Log("Cargando datos de la empresa...");
                CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                CompanyInfo = companiaBAL.GetCompaniaInfo();
                if (CompanyInfo == null)
                {
                    throw new Exception("Debe configurar los datos de la empresa.");
                }
                if (string.IsNullOrEmpty(CompanyInfo.Rfc))
                {
                    throw new Exception("Debe configurar el RFC de la empresa.");
                }

                Log("Cargando configuración general...");
                GeneralInfo = GenerealBAL.GetGeneralConfigInfo();

                Log("Verificando si es necesario hacer respaldos...");

                // For example, Local gives RLocal true and RCentral false, so only one backup
                // entry is listed and later indexes shift by one.
                RLocal = GeneralInfo.TypeBackupZip == CLS_GeneralConfig_Info.TipoRespaldo.Local || GeneralInfo.TypeBackupZip == CLS_GeneralConfig_Info.TipoRespaldo.Ambas;
                RCentral = GeneralInfo.TypeBackupZip == CLS_GeneralConfig_Info.TipoRespaldo.Centralizada || GeneralInfo.TypeBackupZip == CLS_GeneralConfig_Info.TipoRespaldo.Ambas;
                Respaldar = RLocal || RCentral;

                // Central backup needs server approval for the company RFC, and that check only
                // runs when RCentral is true.
                if (RCentral && !CLS_RequestService.CanBackupOnServer(CompanyInfo.Rfc, LogIdentifier))
                {
                    throw new Exception("No puede usar el tipo de respaldo Centralizada o Ambas.\nContacte soporte técnico.");
                }

                Log($"Respaldar localmente: {(RLocal ? "Si" : "No")}, Respaldar centralizadamente: {(RCentral ? "Si" : "No")}");

                if (string.IsNullOrWhiteSpace(GeneralInfo.DownloadZipPath))
                {
                    throw new Exception("Falta configurar la ruta de descargas .zip");
                }

                Log("Cargando solicitud...");
                // Needs NumDoc_Solicitud set above; it fills SolicitudInfo, which
                // ImportProcessStart checks.
                LoadData(); //Carga SolicitudInfo

                // Must follow the flag computation, because backup entries are listed only for
                // enabled flags.
                LoadStepDefault();

                ImportTimer = new Timer();
                ImportTimer.Interval = 100;
                ImportTimer.Elapsed += ImportTimer_Tick;
                // Failures inside ImportProcessStart from the package query onward are caught
                // there and stored as a failed request status instead of propagating here.
                ImportProcessStart();

                Log("Proceso finalizado correctamente.");
            }
            catch (Exception ex)
            {
                Log("Ocurrió el siguiente conflicto: " + ex.Message);
                throw ex;
            }
            finally
            {
                Log("===|FINALIZA IMPORTACIÓN CFDI|==========================================================================================" +Environment.NewLine);
            }
        }

        /// <summary>
        /// Proceso principal
        /// </summary>
        private void ImportProcessStart()
        {
            Processing = true;
            // This check sits outside the try, so a missing request throws to StartProcess without
            // any status change.
            if (SolicitudInfo == null || SolicitudInfo.Id <= 0)
            {
                throw new Exception("No se ha cargado la solicitud.");
            }

            // This local is passed by ref to every step so each can update the status it carries;
            // the catch reads that status to pick the failure to save.
            Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo _WsSolicitud = SolicitudInfo;
            try
            {
                //-----------------------Inicio paso | 1 | Respaldar-------------------------------
                    LoadStepDefault();

                    List<string> FilesNameZip = new List<string>();

                // Packages are selected by the SAT request identifier, with single quotes doubled
                // so the value stays inside the filter's string literal.
                var Descargas = new CLS_Descarga_BAL("").GetEntityObjectByFilter($"IdSolicitud='{_WsSolicitud.IdSolicitud?.Replace("'", "''")}'");

                // Relative zip paths become absolute under ExecutionPath, so backup and extraction
                // open the same files.
                if (Descargas != null && Descargas.Count > 0)
                {
                    foreach (var paquete in Descargas)
                    {
                        paquete.RutaZip = FixPath(paquete.RutaZip);
                    }
                }
                // Returns the fixed zip paths for extraction. A null package list fails here,
                // because Execute_Respaldo always enumerates it.
                FilesNameZip = Execute_Respaldo(ref _WsSolicitud, Descargas);

                //-----------------------Inicio paso | 2 | Extraer-------------------------------
                string FinalPathZip = Execute_Extraccion(ref _WsSolicitud, FilesNameZip);
                //-----------------------Inicio paso | 3 | Importar-------------------------------
                Execute_Importacion(ref _WsSolicitud, FinalPathZip);

            }
            catch (Exception ex)
            {
                // Maps the in-progress status to its failed counterpart; for example, an exception
                // while Extrayendo saves ExtraccionFallida. Any other status is saved unchanged,
                // and only the Descargando case also marks the first progress entry as Error.
                switch (_WsSolicitud.EstatusAuditaNET)
                {
                    case eTipoProcStatus.Descargando:
                        _WsSolicitud.EstatusAuditaNET = eTipoProcStatus.DescargaFallida;
                        ChangeStatusProgress(0, 0, "Error", ex.Message);
                        break;
                    case eTipoProcStatus.Extrayendo:
                        _WsSolicitud.EstatusAuditaNET = eTipoProcStatus.ExtraccionFallida;
                        break;
                    case eTipoProcStatus.Importando:
                        _WsSolicitud.EstatusAuditaNET = eTipoProcStatus.ImportacionFallida;
                        break;
                    case eTipoProcStatus.Recuperando:
                        _WsSolicitud.EstatusAuditaNET = eTipoProcStatus.RecuperacionFallida;
                        break;
                }

                // Once the failure is saved, CanExecuteStep lets only the matching step run on the
                // next attempt.
                ChangeEstatus(ref _WsSolicitud, _WsSolicitud.EstatusAuditaNET);
                Processing = false;
            }
        }

        /// <summary>
        /// Cancelled and error results only log and clear Processing. A successful result records
        /// the final progress, tells the server the request was imported, and saves the final
        /// status.
        /// </summary>
        private void ImportProcessCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
                Log("La operación fué cancelada");
                Processing = false;
            }
            else if (e.Error != null)
            {
                Log($"Ha ocurrido un error: {e.Error.Message}");
                Processing = false;
            }
            else
            {
                Log("Guardando resultado de importación...");
                // Finally, handle the case where the operation succeeded.
                MssgImport = e.Result.ToString();
                // Steps is the import entry's index: 3 minus one per disabled backup. For example,
                // with only RCentral it is 2, in the list [central, extract, import].
                int Steps = 3;
                if (!RLocal) Steps--;
                if (!RCentral) Steps--;
                // An empty message sets progress 100, Completo and OK. Otherwise progress is left
                // unchanged (-1) and the message is stored with Error.
                ChangeStatusProgress(Steps, string.IsNullOrWhiteSpace(MssgImport) ? 100 : -1, string.IsNullOrWhiteSpace(MssgImport) ? "Completo" : "Error", string.IsNullOrWhiteSpace(MssgImport) ? "OK" : MssgImport);
                ImportTimer.Stop();

                // SolicitudInfo here is the copy reloaded by the last ChangeEstatus, and its
                // ProjectId selects the project whose connection string reaches the server.
                Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo awsSolicitudInfo = SolicitudInfo;
                var projectInfo = permission.GetProjectById(awsSolicitudInfo.ProjectId);

                var sSATSolicitudBAL = new CLS_RequestService(projectInfo.EstuderConnectionString);
                sSATSolicitudBAL.UpdateStatusRequestOnServer(awsSolicitudInfo, "Importada");

                // ChangeEstatus already reloads SolicitudInfo, and the LoadData after it reads the
                // saved record once more.
                ChangeEstatus(ref awsSolicitudInfo, isRecovering ? eTipoProcStatus.RecuperacionCompleta : eTipoProcStatus.Importada);
                LoadData();
                
                Processing = false;
            }
        }

        /// <summary>
        /// Inicia proceso para extracción del zip
        /// </summary>
        public IResult ExtractionStartProcess(Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo solicitudInfoSAT, string ConnectionString)
        {
            // Every failure is returned as a Failed result with a code. Exceptions are caught and
            // returned as code 999 together with their message.
            try
            {
                Funciones.Log($"ExtractionStartProcess ", $"Solicitud_{solicitudInfoSAT.IdSolicitudUsuario}");

                if (string.IsNullOrWhiteSpace(solicitudInfoSAT.RFCSolicitante))
                {
                    return new ResulExtraction("1009", eTypeResult.Failed);
                }

                // Configuration is read from the given connection string and kept in GeneralInfo,
                // because ExecuteExtraccionAutomatica reads DownloadZipPath from that field.
                GenerealBAL = new CLS_GeneralConfig_BAL("");
                this.GeneralInfo = GenerealBAL.GetGeneralConfigInfo(ConnectionString);
                if (this.GeneralInfo == null || string.IsNullOrWhiteSpace(this.GeneralInfo.DownloadZipPath))
                {
                    return new ResulExtraction("1010", eTypeResult.Failed);
                }

                var FilesNamesZip = new List<string>();
                var WhereFil = string.Format("{0}='{1}'", "IdSolicitud", solicitudInfoSAT.IdSolicitud?.Replace("'", "''"));

                CLS_Descarga_BAL descargaBAL = new CLS_Descarga_BAL(ConnectionString);

                var Descargas = descargaBAL.GetEntityObjectByFilter(WhereFil);
                if (Descargas == null || !Descargas.Any())
                {
                    return new ResulExtraction("1004", eTypeResult.Failed);
                }

                // Each package path is fixed in place on the record and collected in package
                // order.
                Descargas.ForEach(x => FilesNamesZip.Add(x.RutaZip = FixPath(x.RutaZip)));

                var objectResulExtraction = ExecuteExtraccionAutomatica(ref solicitudInfoSAT, FilesNamesZip);

                return objectResulExtraction;
            }
            catch (Exception e)
            {
                Funciones.Log($"ExtractionStartProcess Extraccion fallida", $"Solicitud_{solicitudInfoSAT.IdSolicitudUsuario}");
                return new ResulExtraction("999", eTypeResult.Failed,e.Message);
            }
        }

        /// <summary>
        /// Extracts every package into DownloadZipPath\IdSolicitud. First it requires the number of
        /// .zip files in that folder to equal the package count; for example, 2 packages with 3
        /// zips in the folder returns 1004 without extracting.
        /// </summary>
        private IResult ExecuteExtraccionAutomatica(ref Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo WSSolicitud, List<string> FilesNameZip)
        {
            try
            {
                if (!FilesNameZip.Any())
                {
                    return new ResulExtraction("1004", eTypeResult.Failed);
                }

                var PathRfc = GeneralInfo.DownloadZipPath;
                // A relative download folder becomes absolute, and the folder is created if it is
                // missing.
                var PathExtract = FixPath(Path.Combine(PathRfc, WSSolicitud.IdSolicitud));

                if (!Directory.Exists(PathExtract))
                {
                    Directory.CreateDirectory(PathExtract);
                }

                DirectoryInfo dir = new DirectoryInfo(PathExtract);

                // The count is taken from files in the extraction folder, not from the listed
                // paths, so the packages must already be there. A folder that was just created has
                // zero zips, so any non-empty list fails.
                if (dir?.GetFiles("*.zip")?.Length != FilesNameZip.Count)
                {
                    return new ResulExtraction("1004", eTypeResult.Failed);
                }

                foreach (var ZipName in FilesNameZip)
                {
                    if (dir != null)
                    {
                        using (ZipFile zip = ZipFile.Read(ZipName))
                        {
                            // Existing files are overwritten, so a later zip replaces same-named
                            // entries from an earlier one.
                            zip.ExtractAll(PathExtract, ExtractExistingFileAction.OverwriteSilently);
                            zip.Dispose();
                        }
                    }
                }

                return new ResulExtraction("5000", eTypeResult.Successful);
            }
            catch (Exception e)
            {
                // The error text is also stored on the caller's request through the ref parameter.
                WSSolicitud.Mensaje = e.Message;
                return new ResulExtraction("999", eTypeResult.Failed,e.Message);
            }
        }

        /// <summary>
        /// Inicia proceso para importación
        /// </summary>
        public IResult ImportacionStartProcess(Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo solicitudInfoSAT, string FinalPathZip, int projectId)
        {
            // Declared outside the try so the finally can release the import lock. It stays null
            // if setup throws first, which the null-conditional calls allow.
            CLS_ImportCFDI BusinessLayer = null;
            try
            {
                Funciones.Log($"ImportacionStartProcess ", $"Solicitud_{solicitudInfoSAT.IdSolicitudUsuario}");

                // Configuration comes from the instance ConnectionString, not from the request.
                CLS_GeneralConfig_BAL objGeneralConfig_BAL = new CLS_GeneralConfig_BAL(ConnectionString);
                CLS_GeneralConfig_Info generalConfigInfo = objGeneralConfig_BAL.GetGeneralConfigInfo();

                if (StorageFileConfigurationsBAL == null)
                {
                    StorageFileConfigurationsBAL = new CLS_StorageFileConfigurations_BAL(ConnectionString);
                }

                // Combines request values (overwrite, keep files, RFC, date range, invoice
                // direction) with the auto-import switches from general configuration. The error
                // folder is made absolute by FixPath, and User falls back to a fixed text when no
                // global user is set.
                var settingsLoader = new ReaderCFDI.Loader.LoaderSettingsDto
                {
                    ImportType = ReaderCFDI.Import.TypesEnums.TypeImport.ImportarXML,
                    Overwrite = solicitudInfoSAT.Overwrite,
                    IdSolicitud = solicitudInfoSAT.IdSolicitud,
                    Clients = generalConfigInfo.AutoImmportClient,
                    Employees = generalConfigInfo.AutoImmportTrabajador,
                    Suppliers = generalConfigInfo.AutoImmportSupplier,
                    Products = generalConfigInfo.AutoImmportProduct,
                    ProductEmployees = generalConfigInfo.AutoImportTrabajadorProduct,
                    ProductSuppliers = generalConfigInfo.AutoImportSupplierProduct,
                    SolicitudId = solicitudInfoSAT.Id,
                    KeepFiles = solicitudInfoSAT.KeepFiles,
                    TipoFecha = generalConfigInfo.TipoFecha,
                    FolderErrorsDefault = FixPath($@"{generalConfigInfo.FolderFacturasEmitidas}\ERRORES_IMPORTAR\"),
                    RFCCompany = solicitudInfoSAT.RFCSolicitante,
                    User = GLOBAL.gUsuario?.Iniciales ?? "LORVAVEX",
                    FechaInicial = Funciones.GetFlatStartDate(solicitudInfoSAT.FechaInicial),
                    FechaFinal = Funciones.GetFlatEndDate(solicitudInfoSAT.FechaFinal),
                    Emitidos = solicitudInfoSAT.InvoiceType == EntityObjects.Enums.SolicitudSAT.InvoiceType.Emited
                };

                BusinessLayer = new CLS_ImportCFDI(ConnectionString, "AuditaNET", projectId, IsThereConnectionAzureBlob)
                {
                    ProductName = ImportCFDI.BusinessLayer.CLS_ImportCFDI.Product.SAT,
                    LimitXml = 750,
                    LimitXmlInBytes = 7864320
                };

                // The lock is taken before importing and released in the finally on every exit
                // path.
                BusinessLayer?.ImportLock();
                // Detail is empty on success. Any text becomes failure code 1017, but only after
                // the cancelled-invoice steps below have still run.
                string Detail = BusinessLayer?.ImportCFDI(FinalPathZip, settingsLoader, false);

                //Inicia búsqueda de cancelados de metadatos
                if (solicitudInfoSAT.SplitByMetadata)
                {
                    // Metadata cancellation updates are best effort: a failure goes to its own log
                    // and does not change the result.
                    try
                    {
                        var verificarCancelados = new CLS_VerificarCancelados_BAL(solicitudInfoSAT.ProjectId, ConnectionString, GLOBAL.CONFIG.SystemConnectionString);

                        verificarCancelados.ActualizarCanceladosByMetadatos(solicitudInfoSAT);

                        var metadatosBAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_MetadatosSAT_BAL(ConnectionString);
                        metadatosBAL.ExecBulkInsertOfCanceled(solicitudInfoSAT.FechaInicial, solicitudInfoSAT.FechaFinal, solicitudInfoSAT.RFCSolicitante, solicitudInfoSAT.ProjectId);
                    }
                    catch (Exception e)
                    {
                        Funciones.Log($"CanceladosMetadatos: {e.Message}", $"VerificacionCanceladosMetadata");
                    }
                }
                //Termina búsqueda de cancelados de metadatos

                //Inicia descarga e importación de cancelados
                var rCanceladas = 0;
                // The download of cancelled invoices is also best effort; rCanceladas stays 0 when
                // it fails.
                try
                {
                    var web = new CLS_PhpWebScraping_BAL(projectId, ConnectionString);
                    rCanceladas = web.DownloadAndImportXml(solicitudInfoSAT.FechaInicial, solicitudInfoSAT.FechaFinal, solicitudInfoSAT.InvoiceType, true);
                }
                catch (Exception e)
                {
                    Funciones.Log($"DownloadAndImportCanceled: {e.Message}", $"DownloadAndImportCanceled-{solicitudInfoSAT.ProjectId}");
                }

                // Only a positive count overwrites DownloadedInvoices on the request object.
                if (rCanceladas > 0)
                {
                    solicitudInfoSAT.DownloadedInvoices = $"{rCanceladas}";
                }
                //Termina descarga e importación de cancelados

                return string.IsNullOrWhiteSpace(Detail)
                    ? new ResulImportation("5000", eTypeResult.Successful)
                    : new ResulImportation("1017", eTypeResult.Failed,Detail);
            }
            catch (Exception e)
            {
                Funciones.Log($"ImportacionStartProcess fallo=Importacion fallida ex={e.Message} ", $"Solicitud_{solicitudInfoSAT.IdSolicitudUsuario}");
                // The exception message goes only to the log here; the result carries code 999
                // alone.
                return new ResulImportation("999", eTypeResult.Failed);
            }
            finally
            {
                BusinessLayer?.ImportUnlock();
            } 
        }

        /// <summary>
        /// Reloads SolicitudInfo from the book database by NumDoc_Solicitud; with no positive id it
        /// leaves the field as it was.
        /// </summary>
        private void LoadData()
        {
            if (NumDoc_Solicitud > 0)
            {
                SolicitudInfo = SATSolicitudBAL.GetEntityObject(NumDoc_Solicitud, GLOBAL.CONFIG.CONN_STRING_BOOK);
                // The request is read from the current project's book, whose record does not name
                // the project; the steps find the project's databases by it.
                if (SolicitudInfo != null && SolicitudInfo.ProjectId <= 0 && int.TryParse(GLOBAL.CONFIG.ProjectCode, out int ProjectId)) SolicitudInfo.ProjectId = ProjectId;
            }
        }
        

        /// <summary>
        /// Paso numbers stay fixed at 1 to 4 while list positions shift; for example, with no
        /// backups Extrayendo (Paso 3) sits at index 0. ImportProcessStart calls this again, which
        /// resets all progress.
        /// </summary>
        private void LoadStepDefault()
        {
            List<StepProcess> StepProgressList = new List<StepProcess>();

            if (RLocal) StepProgressList.Add(new StepProcess() { Paso = 1, Descripcion = Step.RespaldandoLocal, Progreso = 0, Estatus = "En espera", Mensaje = string.Empty });            
            if (RCentral) StepProgressList.Add(new StepProcess() { Paso = 2, Descripcion = Step.RespaldandoCentral, Progreso = 0, Estatus = "En espera", Mensaje = string.Empty });
            
            StepProgressList.Add(new StepProcess() { Paso = 3, Descripcion = Step.Extrayendo, Progreso = 0, Estatus = "En espera", Mensaje = string.Empty });
            StepProgressList.Add(new StepProcess() { Paso = 4, Descripcion = Step.Importando, Progreso = 0, Estatus = "En espera", Mensaje = string.Empty });

            this.StepProgressList = StepProgressList;
        }

        /// <summary>
        /// Ejecuta el paso 1
        /// </summary>
        private List<string> Execute_Respaldo(ref Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo _SolicitudInfo, List<CLS_DescargaInfo> Descargas)
        {
            // Index of the backup entry being updated: 0 for local, and 1 for central when local
            // exists, otherwise 0.
            int IdxRespaldo = 0;
            List<string> FilesOfPaquetes = new List<string>();

            //Respaldo local
            if (RLocal)
            {
                Log("Respaldando localmente...");

                //-----------------------Inicio paso | 1 | Respaldar------------------------------
                double Progreso = 0;
                foreach (CLS_DescargaInfo item in Descargas)
                {
                    IdxRespaldo = 0;
                    // Progress is reported before each upload; for example, 4 packages report 0,
                    // 25, 50 and 75, and then 100 after the loop.
                    ChangeStatusProgress(IdxRespaldo, (int)Progreso, "En Proceso", string.Format("Subiendo localmente paquete [{0}]... ", item.IdPaquete));
                    // UploadZip skips missing files but throws when a save fails, which aborts the
                    // whole run.
                    UploadZip(item.RutaZip, item.IdPaquete, _SolicitudInfo.Id, _SolicitudInfo.IdSolicitud);
                    Progreso += (100d / Descargas.Count);
                }
                ChangeStatusProgress(IdxRespaldo, 100, "Completo", "Correcto!");
                //-----------------------Fin paso | 1 | Respaldar---------------------------------
            }

            //Respaldo central
            if (RCentral)
            {
                Log("Respaldando centralizadamente...");

                //-----------------------Inicio paso | 2 | Respaldar Central----------------------
                double Progreso = 0;
                foreach (CLS_DescargaInfo item in Descargas)
                {
                    IdxRespaldo = 1;
                    if (!RLocal) IdxRespaldo--;

                    ChangeStatusProgress(IdxRespaldo, (int)Progreso, "En Proceso", string.Format("Subiendo centralizadamente paquete [{0}]... ", item.IdPaquete));
                    var Retry = 0;
                    var Succeeded = false;
                    // Allows up to three attempts, since UploadWSZip returns empty text on
                    // success. When all three fail, the loop moves on to the next package.
                    while (Retry < 3 && !Succeeded)
                    {
                        Succeeded = string.IsNullOrEmpty(UploadWSZip(item, _SolicitudInfo.ProjectId));
                        Retry++;
                    }

                    Progreso += (100d / Descargas.Count);
                }
                ChangeStatusProgress(IdxRespaldo, 100, "Completo", "Correcto!");
                //-----------------------Fin paso | 2 | Respaldar Central-------------------------
            }

            // The server is told the request is Descargada after the backup stage, whichever
            // backups ran.
            var projectInfo = permission.GetProjectById(_SolicitudInfo.ProjectId);
            var sSATSolicitudBAL = new CLS_RequestService(projectInfo.EstuderConnectionString);
            sSATSolicitudBAL.UpdateStatusRequestOnServer(_SolicitudInfo, "Descargada");

            // Collects the paths in package order; this loop runs even with both backups off.
            foreach (CLS_DescargaInfo item in Descargas)
            {
                FilesOfPaquetes.Add(item.RutaZip);
            }
            return FilesOfPaquetes;
        }

        /// <summary>
        /// Ejecuta el paso 2
        /// </summary>
        private string Execute_Extraccion(ref Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo _WSSolicitud, List<string> FileNameZip)
        {
            string PathRfc = GeneralInfo.DownloadZipPath;
            string ExtractPath = FixPath(Path.Combine(PathRfc, _WSSolicitud.IdSolicitud));

            // Substract is the extraction entry's index: 2 minus one per disabled backup. For
            // example, with RLocal only it is 1, in the list [local, extract, import].
            int Substract = 2;
            if (!RLocal) Substract--;
            if (!RCentral) Substract--;

            //Cantidad de archivos zip
            NumeroPaquetes = FileNameZip.Count;

            Log("Extrayendo archivo .zip...");
            //-----------------------Inicio paso | 3 | Extraer--------------------------------
            if (CanExecuteStep(_WSSolicitud.EstatusAuditaNET, eTipoProcStatus.Extrayendo))
            {
                // The status is saved before extracting, so a failure in the loop is caught as
                // Extrayendo and becomes ExtraccionFallida.
                ChangeEstatus(ref _WSSolicitud, eTipoProcStatus.Extrayendo);
                ProcesoExtraccion = 0;
                foreach (string ZipName in FileNameZip)
                {
                    Log($"Archivo: {ZipName}");

                    // Passing -1 keeps the current percentage and changes only the status text.
                    ChangeStatusProgress(Substract, -1, "Procesando...", null);

                    if (!Directory.Exists(ExtractPath))
                    {
                        Directory.CreateDirectory(ExtractPath);
                    }

                    Log($"Ruta de extracción: {ExtractPath}");
                    using (ZipFile zip = ZipFile.Read(ZipName))
                    {
                        // The handler updates this same step with per-entry progress while this
                        // zip extracts.
                        zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(this.Zip_ExtractProgress);
                        zip.ExtractAll(ExtractPath, ExtractExistingFileAction.OverwriteSilently);
                        zip.Dispose();
                    }
                    // Uses integer division: 3 packages add 33 each, so progress after the last
                    // zip is 99 until the completion call sets 100.
                    ProcesoExtraccion = ProcesoExtraccion + (100 / NumeroPaquetes);
                }
            }
            else
            {
                // Runs when a previous failure at a different stage blocks extraction; the step is
                // still marked complete.
                ChangeStatusProgress(Substract, 100, null, null);
            }
            ChangeStatusProgress(Substract, 100, "Completo", Path.Combine(PathRfc, _WSSolicitud.IdSolicitud));
            //-----------------------Fin paso | 3 | Extraer-----------------------------------

            return ExtractPath;
        }

        /// <summary>
        /// Ejecuta el paso 3
        /// </summary>
        private void Execute_Importacion(ref Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo _WSSolicitud, string FinalPathZip)
        {
            // Import entry index: 3 minus one per disabled backup.
            int Substract = 3;
            if (!RLocal) Substract--;
            if (!RCentral) Substract--;

            Log("Importando...");
            //-----------------------Inicio paso | 4 | Importar------------------------------
            ChangeEstatus(ref _WSSolicitud, eTipoProcStatus.Importando);

            ChangeStatusProgress(Substract, 0, "En Proceso", "Importando...");

            string Mssg = "";
            // The completion handler receives an empty result, which it treats as success: it sets
            // progress 100, reports Importada to the server and saves the final status.
            ImportProcessCompleted(new RunWorkerCompletedEventArgs(Mssg, null, false));
            //-----------------------Fin paso | 4 | Importar------------------------------
        }

        /// <summary>
        /// From a failed status only the matching retry step may run; for example,
        /// ImportacionFallida allows Importando but not Extrayendo. Any other current status allows
        /// every step.
        /// </summary>
        private bool CanExecuteStep(eTipoProcStatus Current, eTipoProcStatus Next)
        {
            switch (Current)
            {
                case eTipoProcStatus.DescargaFallida: return Next == eTipoProcStatus.Descargando;
                case eTipoProcStatus.ExtraccionFallida: return Next == eTipoProcStatus.Extrayendo;
                case eTipoProcStatus.ImportacionFallida: return Next == eTipoProcStatus.Importando;
                case eTipoProcStatus.RecuperacionFallida: return Next == eTipoProcStatus.Recuperando;
                default: return true;
            }
        }

        /// <summary>
        /// Cambiar el estatus de la solicitud <br />
        /// Por default Guarda los cambios en la base de datos
        /// </summary>
        private void ChangeEstatus(ref Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo _WSSolicitud, eTipoProcStatus WsEstatus)
        {
            // Computed before the overwrite, because the new status hides whether the request was
            // waiting.
            bool CameFromWaiting = _WSSolicitud.EstatusAuditaNET == eTipoProcStatus.EsperaDescarga ||
                                   _WSSolicitud.EstatusAuditaNET == eTipoProcStatus.EsperaRecuperacion;

            //Cambia el estatus de la solicitud
            _WSSolicitud.EstatusAuditaNET = WsEstatus;
            // The status is saved first, and priority is removed only for a request that is
            // leaving a waiting status.
            SATSolicitudBAL.Save(_WSSolicitud);

            if (CameFromWaiting)
            {
                SATSolicitudBAL.RemovePriority(_WSSolicitud.Id);
            }

            // Replaces the SolicitudInfo field with a fresh read; the caller's ref variable still
            // holds the object it passed.
            LoadData();
        }

        /// <summary>
        /// A negative progress, a null Estado or a null Mensaje leaves that field untouched. An
        /// index outside the list, for example before LoadStepDefault ran, is caught and written to
        /// the console.
        /// </summary>
        private void ChangeStatusProgress(int StepIndex, int Progreso, string Estado, string Mensaje)
        {
            try
            {
                if (Progreso >= 0) StepProgressList[StepIndex].Progreso = Progreso;
                if (Estado != null) StepProgressList[StepIndex].Estatus = Estado;
                if (Mensaje != null) StepProgressList[StepIndex].Mensaje = Mensaje;
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"ChangeStatusProgress: {ex.Message}");
            }
        }

        /// <summary>
        /// 	Escribe un mensaje en el archivo de log
        /// </summary>
        /// <param name="msg">Mensaje a registrar en el log</param>
        private void Log(string msg)
        {
            try
            {
                // Logs go under ExecutionPath\SATProcessTMP, and the folder is created on first
                // use.
                var path = Path.Combine(ExecutionPath, "SATProcessTMP");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                var LogPath = "";
                // One file per request per day. For example, request 15 with no identifier writes
                // LOG_ANDB_15_ followed by the yyyyMMdd date, and a LogIdentifier adds its own
                // prefix so separate runs do not share a file.
                if (string.IsNullOrWhiteSpace(LogIdentifier))
                {
                    LogPath = Path.Combine(path, $"LOG_ANDB_{NumDoc_Solicitud}_{DateTime.Now:yyyyMMdd}.txt");
                }
                else
                {
                    LogPath = Path.Combine(path, $"LOG_{LogIdentifier}_ANDB_{NumDoc_Solicitud}_{DateTime.Now:yyyyMMdd}.txt");
                }
                var Register = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")} - {msg}{Environment.NewLine}";

                File.AppendAllText(LogPath, Register);
            }
            catch (Exception e)
            {
                // Logging failures are written to the console and never interrupt the process.
                Console.WriteLine(@"LOG: " + e.Message);
            }
        }
        /// <summary>
        /// Resulve si es necesario agregar el path de ejecucción por delante para eliminar o guardar archivos
        /// </summary>
        public string FixPath(string path)
        {
            // A path with no root, such as Zips\p1.zip, gets ExecutionPath in front; rooted paths
            // are returned unchanged. A null path has a null root, so it reaches Path.Combine,
            // which throws.
            if (string.IsNullOrWhiteSpace(Path.GetPathRoot(path)))
            {
                return Path.Combine(ExecutionPath, path);
            }

            return path;
        }
        
        private void Zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            try
            {
                // Only after-entry events update progress.
                if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
                {
                    // Integer division happens before the conversion. For example, 5 of 10 entries
                    // gives 50; with 3 packages, on the second zip 50/3 rounds to 17, plus the 33
                    // already credited, shows 50.
                    double pr = e.EntriesExtracted * 100 / e.EntriesTotal;
                    var Substract = 2;
                    if (!RLocal) Substract--;
                    if (!RCentral) Substract--;
                    ChangeStatusProgress(Substract, (int)Math.Round(pr / NumeroPaquetes) + ProcesoExtraccion, null, null);
                }
            }
            catch (Exception ex)
            {
                // Progress errors only reach the console, so extraction continues.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// A progress entry: Paso and Descripcion identify the step, Progreso is a percentage, and
        /// Estatus and Mensaje are display texts set through ChangeStatusProgress.
        /// </summary>
        public class StepProcess
        {
            public int Paso { get; set; }
            public Step Descripcion { get; set; }
            public int Progreso { get; set; }
            public string Estatus { get; set; }
            public string Mensaje { get; set; }

            public StepProcess() { }
        }

        /// <summary>
        /// Values start at 1 and match the Paso numbers that LoadStepDefault assigns.
        /// </summary>
        public enum Step
        {
            RespaldandoLocal = 1,
            RespaldandoCentral,
            Extrayendo,
            Importando
        }

        
        /// <summary>
        /// Stores a package as a file attachment keyed by the request's SAT identifier and numeric
        /// id. A missing file is skipped without error, and any failure is rethrown with an
        /// UploadZip prefix, which stops the backup step.
        /// </summary>
        private void UploadZip(string FileZipURL, string NombrePaquete, int Id, string IdSolicitud)
        {
            try
            {
                if (File.Exists(FileZipURL))
                {
                    FileInfo MyFileStream = new FileInfo(FileZipURL);
                    // The stored name is the package id plus the file's extension, and the
                    // extension is also used as ContentType.
                    CLS_FileAttachInfo info = new CLS_FileAttachInfo()
                    {
                        FileName = NombrePaquete + MyFileStream.Extension,
                        FileSize = (int)MyFileStream.Length,
                        FileData = File.ReadAllBytes(FileZipURL),
                        ContentType = MyFileStream.Extension,
                        ProgramSec = IdSolicitud,
                        IdSec = Id
                    };
                    CLS_FileAttach BAL = new CLS_FileAttach();
                    BAL.Save(info);
                }
            }
            catch (Exception e)
            {
                throw new Exception($"UploadZip: {e.Message}");
            }
        }

        /// <summary>
        /// Sends one package to the project's server as a RespaldoPaquete call. It returns empty
        /// text on success or the error message otherwise, and never throws.
        /// </summary>
        private string UploadWSZip(CLS_DescargaInfo DescargaInfo, int Proyectid)
        {
            try
            {
                var projectInfo = permission.GetProjectById(Proyectid);

                var sSATSolicitudBAL = new CLS_RequestService(projectInfo.EstuderConnectionString);

                Dictionary<string, string> SubParms = new Dictionary<string, string>();
                SubParms.Add("IdPackageSAT", DescargaInfo.IdPaquete);

                byte[] file = CLS_FileAccess.GetFileAsByteArray(DescargaInfo.RutaZip);

                var QueryXML_Call = sSATSolicitudBAL.CreateXML_Call("RespaldoPaquete", SubParms, Proyectid);
                var XmlResult_DOC = sSATSolicitudBAL.SavePackageBackSAT(QueryXML_Call, file);

                string Value = sSATSolicitudBAL.GetValueAttrib(XmlResult_DOC, "Response", "Answer", "Result", "Value");
                string Message = sSATSolicitudBAL.GetValueAttrib(XmlResult_DOC, "Response", "Answer", "Result", "Message");
                string Comments = sSATSolicitudBAL.GetValueAttrib(XmlResult_DOC, "Response", "Answer", "Result", "Comments");
                // Non-empty Comments counts as an error first. After that, Value must convert to a
                // positive integer: a missing Value converts to 0 and fails with Message, and a
                // non-numeric one raises a format error whose message is returned.
                if (!string.IsNullOrEmpty(Comments)) throw new Exception(Comments);
                if (Convert.ToInt32(Value) <= 0) throw new Exception(Message);

                return string.Empty;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
