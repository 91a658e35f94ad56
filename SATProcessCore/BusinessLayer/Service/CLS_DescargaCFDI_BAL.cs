/*
 * Downloads the zip packages of a request that has already been verified, one package at a time,
 * and records each download in the local download table and on the project's server. There are two
 * ways in. StartProcess loads the company, the configuration and the request, then runs
 * DownloadProcess and Execute_Descarga; it logs to a text file per request, moves the request
 * through its statuses, and throws on failure. StartProcessDowloadAutomatic runs
 * Execute_DescargaAutomatica and reports every outcome as a result code instead. Both need
 * GeneralInfo loaded and its DownloadZipPath made absolute before they download, and they share
 * the instance fields set along the way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml.Linq;
using System.Data.SqlClient;
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using System.Security.Cryptography.X509Certificates;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.SATWSProcess;
using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.Requester;
using ConnectorSATCore.EntityObjects.Interfaces;
using ConnectorSATCore.EntityObjects.Enumeradores;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;

namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Each entry point overwrites the instance fields below, so they always describe the request
    /// most recently started on this instance.
    /// </summary>
    public class CLS_DescargaCFDI_BAL
    {
        private CLS_Solicitud_BAL SATSolicitudBAL;
        private CLS_GeneralConfig_BAL GeneralConfigBAL;
        private CLS_GeneralConfig_Info GeneralInfo;
        private CLS_CompaniaInfo CompanyInfo;
        private bool Processing = false;
        /// <summary>
        /// Both execute methods reset this to false, and DownloadProcess reads it after
        /// Execute_Descarga to pick the next waiting status.
        /// </summary>
        private bool isRecovering = false;
        private CLS_EstatusBAL EstatusBAL;
        private CLS_SolicitudInfo SolicitudInfo;
        private List<StepProcess> StepProgressList;
        /// <summary>
        /// The request's numeric Id. LoadData reads the request by this value, and Log puts it in
        /// the log file name.
        /// </summary>
        private int NumDoc_Solicitud;
        /// <summary>
        /// When set, this value is inserted into the log file name, so separate runs for the same
        /// request write to separate files.
        /// </summary>
        public string LogIdentifier { get; set; }
        private String _ConnectionString = "";
        /// <summary>
        /// Base folder for relative download paths (see FixPath) and for the SATProcessTMP log
        /// folder. Callers may change it before starting a run.
        /// </summary>
        public string ExecutionPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// An empty or whitespace connection string falls back to the global system connection
        /// string. The request and configuration BALs are bound to the chosen string, and it is
        /// kept for certificate lookups.
        /// </summary>
        public CLS_DescargaCFDI_BAL(string ConnectionString = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                _ConnectionString = ConnectionString;
            }
            else
            {
                _ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            SATSolicitudBAL = new CLS_Solicitud_BAL(_ConnectionString);
            GeneralConfigBAL = new CLS_GeneralConfig_BAL(_ConnectionString);
            EstatusBAL = new CLS_EstatusBAL("");
        }

        #region Descarga por tarea programada
        /// <summary>
        /// Entry point for scheduled runs. It never throws: each failure becomes a ResultProcess
        /// with a code and a Failed type. The connection string passed here is used for
        /// configuration, verification and download records, while certificates are still read
        /// through the constructor's _ConnectionString.
        /// </summary>
        public IResult StartProcessDowloadAutomatic(CLS_SolicitudInfo solicitudInfoSAT, string ConnectionString)
        {
            try
            {
                NumDoc_Solicitud = solicitudInfoSAT.Id;

                Funciones.Log("StartProcessDowloadAutomatic ", $"Solicitud_{solicitudInfoSAT.Id}");

                //1005: Información de la solicitud vacía
                if (solicitudInfoSAT == null || solicitudInfoSAT.Id <= 0)
                {
                    return new ResultProcess("1005", eTypeResult.Failed);
                }

                //1009: No se encontraron los paquetes de la solicitud
                if (string.IsNullOrWhiteSpace(solicitudInfoSAT.RFCSolicitante))
                {
                    return new ResultProcess("1009", eTypeResult.Failed);
                }

                // Replacing GeneralConfigBAL means any later call on this instance also uses the
                // connection string passed here.
                GeneralConfigBAL = new CLS_GeneralConfig_BAL(ConnectionString);
                GeneralInfo = GeneralConfigBAL.GetGeneralConfigInfo(ConnectionString);

                //Validate Download zip path
                if (string.IsNullOrWhiteSpace(GeneralInfo.DownloadZipPath))
                {
                    // Without a download folder nothing can be stored, so the run stops before any
                    // certificate or service call is made.
                    return new ResultProcess("1010", eTypeResult.Failed);
                }

                //Fix Path
                GeneralInfo.DownloadZipPath = FixPath(GeneralInfo.DownloadZipPath);

                // Zips are backed up as attachments only for the Local or Ambas backup types. Any
                // other type skips BackupLocalZips.
                bool backup = (GeneralInfo.TypeBackupZip == CLS_GeneralConfig_Info.TipoRespaldo.Local || GeneralInfo.TypeBackupZip == CLS_GeneralConfig_Info.TipoRespaldo.Ambas);

                var result = Execute_DescargaAutomatica(solicitudInfoSAT, ConnectionString, backup);

                return result;
            }
            catch (Exception ex)
            {
                // The message is copied onto the request object so the caller can persist or
                // display it alongside the "999" result.
                solicitudInfoSAT.Mensaje = ex.Message;
                return new ResultProcess("999", eTypeResult.Failed, ex.Message);
            }
        }
        #endregion

        #region Descarga por paqutes EXE

        /// <summary>
        /// Entry point for a run by request Id. The order matters: company and configuration are
        /// checked first, then the request is loaded and the step list reset, because
        /// DownloadProcess relies on SolicitudInfo and StepProgressList. Errors are logged and then
        /// rethrown, and the closing banner is always written.
        /// </summary>
        public void StartProcess(int SolicitudId)
        {
            try
            {
                NumDoc_Solicitud = SolicitudId;

                Log("===|INICIA DESCARGA CFDI|=============================================================================================");

                if (NumDoc_Solicitud <= 0)
                {
                    throw new Exception("No se recibió el Id de la solicitud.");
                }

                Log("Cargando datos de la empresa...");
                CLS_CompaniaBAL compaBAL = new CLS_CompaniaBAL();
                // The company BAL is built without a connection string, unlike the BALs created in
                // the constructor.
                CompanyInfo = compaBAL.GetCompaniaInfo();
                if (CompanyInfo == null)
                {
                    throw new Exception("Debe configurar los datos de la empresa.");
                }
                if (string.IsNullOrEmpty(CompanyInfo.Rfc))
                {
                    throw new Exception("Debe configurar el RFC de la empresa.");
                }

                Log("Cargando configuración general...");
                GeneralInfo = GeneralConfigBAL.GetGeneralConfigInfo();
                Log("Verificando ruta de descarga...");
                if (string.IsNullOrEmpty(GeneralInfo.DownloadZipPath))
                {
                    throw new Exception("Falta configurar la ruta de descargas .zip");
                }
                GeneralInfo.DownloadZipPath = FixPath(GeneralInfo.DownloadZipPath);

                Log("Cargando solicitud...");
                // LoadData reads through the book connection string, not _ConnectionString.
                LoadData();

                LoadStepDefault();

                DownloadProcess();
                Log("Proceso finalizado correctamente.");
            }
            catch (Exception ex)
            {
                Log("Ocurrió el siguiente conflicto: " + ex.Message);
                throw ex;
            }
            finally
            {
                Log("===|FINALIZA DESCARGA CFDI|===========================================================================================");
            }
        }

        /// <summary>
        /// Runs the download for the loaded request and sets its next status. On success the status
        /// becomes EsperaExtraccion, because Execute_Descarga leaves isRecovering false. On
        /// failure, the in-progress status is turned into its failed counterpart and saved.
        /// </summary>
        private void DownloadProcess()
        {
            Processing = true;
            if (SolicitudInfo == null || SolicitudInfo.Id <= 0)
            {
                throw new Exception("No se ha cargado la solicitud.");
            }

            CLS_SolicitudInfo ws = SolicitudInfo;

            try
            {
                Log("Descargando...");
                // Resets the single progress row, since ChangeStatusProgress writes to index 0 of
                // StepProgressList.
                LoadStepDefault();
                List<string> filesDownload = new List<string>();
                filesDownload = Execute_Descarga(ws);
                ChangeEstatus(ws, isRecovering ? SolicitudSAT.Status.EsperaImportacion : SolicitudSAT.Status.EsperaExtraccion);

                // Reloads the request, because the status save may have changed stored fields.
                LoadData();
                Processing = false;
            }
            catch (Exception ex)
            {
                Log("Ocurrió el siguiente conflicto al intentar la descarga: " + ex.Message);
                // Maps the status at the moment of failure. Any status other than these four is
                // saved back unchanged.
                switch (ws.EstatusAuditaNET)
                {
                    case SolicitudSAT.Status.Descargando:
                        ws.EstatusAuditaNET = SolicitudSAT.Status.DescargaFallida;
                        ChangeStatusProgress(0, 0, "Error", ex.Message);
                        break;
                    case SolicitudSAT.Status.Extrayendo: ws.EstatusAuditaNET = SolicitudSAT.Status.ExtraccionFallida; break;
                    case SolicitudSAT.Status.Importando: ws.EstatusAuditaNET = SolicitudSAT.Status.ImportacionFallida; break;
                    case SolicitudSAT.Status.Recuperando: ws.EstatusAuditaNET = SolicitudSAT.Status.RecuperacionFallida; break;
                }

                if (ws.EstatusAuditaNET == SolicitudSAT.Status.DescargaFallida)
                {
                    // Re-verifies the request with the service using the project certificate. The
                    // temporary PFX is deleted in finally, and if verification itself throws, that
                    // exception leaves this catch before the status is saved.
                    CLS_Certificate_BAL verificationCertificateBAL = new CLS_Certificate_BAL();
                    ICertificate verificationCertificate = verificationCertificateBAL.GetByConnection(_ConnectionString, ws.ProjectId);
                    CLS_SATWS_Peticiones WSVerification = new CLS_SATWS_Peticiones(verificationCertificate);
                    try
                    {
                        WSVerification.VerifyRequestWSSATNew(ws, TipoDescargaMasivaTerceros.CFDI, Estado_Comprobante.Vigente, Complemento.NoAplica);
                    }
                    finally
                    {
                        verificationCertificateBAL.DeleteTemporaryPFX(verificationCertificate);
                    }
                    // Verification may have marked the request Vencida. Any other status it wrote
                    // is replaced again by DescargaFallida.
                    if (ws.EstatusAuditaNET != SolicitudSAT.Status.Vencida) { ws.EstatusAuditaNET = SolicitudSAT.Status.DescargaFallida; }

                    // For an error message containing "72hrs.", the verification record's FHA_ALTA
                    // is read. If FHA_ALTA plus 259200 seconds (72 hours) is not yet past, the
                    // request goes back to Aceptada. For example, a record created at 10:00 on day
                    // 1 gives Aceptada at 09:59 on day 4, but stays DescargaFallida at 10:01.
                    if (ex.Message.Contains("72hrs."))
                    {
                        string filter;
                        // Single quotes in IdSolicitud are doubled so the value stays inside the
                        // filter's quoted literal.
                        filter = $"IdSolicitud='{ws.IdSolicitud?.Replace("'", "''")}'";
                        CLS_BookDataset bookDataset = new CLS_BookDataset("SATProcessVerification", filter);
                        if (bookDataset != null && bookDataset.HeaderTable != null && bookDataset.HeaderTable.Rows.Count > 0)
                        {
                            // The current time is rebuilt without milliseconds, so the comparison
                            // works to whole seconds.
                            if (Convert.ToDateTime(bookDataset.HeaderTable.Rows[0]["FHA_ALTA"]).AddSeconds(259200) >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second))
                            {
                                ws.EstatusAuditaNET = SolicitudSAT.Status.Aceptada;
                            }
                        }
                    }
                }
                ChangeEstatus(ws, ws.EstatusAuditaNET);
                Processing = false;
            }
        }

        /// <summary>
        /// Does nothing while no Id is set. The as-cast yields null if the stored entity is not a
        /// CLS_SolicitudInfo, and DownloadProcess then rejects the request.
        /// </summary>
        private void LoadData()
        {
            if (NumDoc_Solicitud > 0)
            {
                SolicitudInfo = SATSolicitudBAL.GetEntityObject(NumDoc_Solicitud, LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK) as CLS_SolicitudInfo;
            }
        }

        /// <summary>
        /// Builds a single step, Descargando, at index 0, waiting with 0 progress. Every StepIndex
        /// used in this class is 0.
        /// </summary>
        private void LoadStepDefault()
        {
            List<StepProcess> list = new List<StepProcess>();
            list.Add(new StepProcess { Paso = 1, Descripcion = Step.Descargando, Progreso = 0, Estatus = "En espera", Mensaje = string.Empty });
            StepProgressList = list;
        }

        /// <summary>
        /// Downloads every package listed in the verification record, stopping at the first error.
        /// Nothing is skipped as already downloaded. A folder named after IdSolicitud is created
        /// under the download path, while downloadPath itself is what the connector receives.
        /// Returns the zip paths downloaded, or an empty list when the step is not allowed.
        /// </summary>
        private List<string> Execute_Descarga(CLS_SolicitudInfo _SolicitudInfo)
        {
            isRecovering = false;
            List<string> files = new List<string>();
            string error = string.Empty;
            String downloadPath = GeneralInfo.DownloadZipPath; 
            String downloadPathWithoutExtension = Path.Combine(downloadPath, _SolicitudInfo.IdSolicitud);
            
            if (!System.IO.Directory.Exists(downloadPathWithoutExtension))
            {
                System.IO.Directory.CreateDirectory(downloadPathWithoutExtension);
            }

            int StepIndex = 0;

            //Descarga de SW
            if (CanExecuteStep(_SolicitudInfo.EstatusAuditaNET, SolicitudSAT.Status.Descargando))
            {
                // Reached only when CanExecuteStep allows downloading from the current status.
                // Otherwise no status or progress changes and an empty list is returned.
                ChangeStatusProgress(StepIndex, 0, "En Proceso", "Descargando...");
                // Descargando is saved before the first package, so a failure in DownloadProcess
                // maps to DescargaFallida.
                ChangeEstatus(_SolicitudInfo, SolicitudSAT.Status.Descargando);
                List<CLS_DescargaInfo> downloads = new List<CLS_DescargaInfo>();
                CLS_Verificacion_BAL verifyBAL = new CLS_Verificacion_BAL("");

                // This BAL was built with an empty connection string, so it does not use the one
                // chosen in the constructor.
                CLS_VerificacionInfo verificationInfo = verifyBAL.GetEntityObjectByFilter($"IdSolicitud='{_SolicitudInfo.IdSolicitud?.Replace("'", "''")}'");
                // A missing record, a null package list or an empty one all stop the download with
                // an exception that DownloadProcess turns into a failed status.
                if (verificationInfo == null) { throw new Exception("No se encontró la información de la verificación de la solicitud"); }
                if (verificationInfo.Paquetes == null) { throw new Exception("No se encontraron los paquetes de la solicitud"); }
                if (verificationInfo.Paquetes.Count == 0) { throw new Exception("No se encontraron los paquetes de la solicitud"); }

                CLS_Descarga_BAL SATWSDescargaBAL = new CLS_Descarga_BAL("");
                CLS_Certificate_BAL certificateBAL = new CLS_Certificate_BAL();
                ICertificate Certificate = certificateBAL.GetByConnection(_ConnectionString, _SolicitudInfo.ProjectId);
                CLS_SATWS_Peticiones WSPeticiones = new CLS_SATWS_Peticiones(Certificate);
                int Downloaded = 0;

                try
                {
                foreach (CLS_PaqueteInfo iPaquete in verificationInfo.Paquetes)
                {
                    CLS_DescargaInfo descarga = new CLS_DescargaInfo();
                    // The connector answers with its own download entity: its fields are copied.
                    descarga = new CLS_DescargaInfo(WSPeticiones.DownloadFromSWSATOneByOne(_SolicitudInfo, downloadPath, ref error, iPaquete) ?? new CLS_DescargaInfo());
                    // A non-empty error from the connector aborts the loop. Packages already saved
                    // and sent to the server stay recorded.
                    if (!string.IsNullOrEmpty(error)) { throw new Exception(error); }
                    downloads.Add(descarga);
                    Log("Zip descargado: " + descarga.RutaZip);
                    files.Add(descarga.RutaZip);
                    // Each package is saved locally and then sent to the server before the next
                    // one is requested, so an abort keeps earlier packages.
                    SATWSDescargaBAL.Save(descarga);
                    //Guardar descarga en el servidor
                    SaveDownloadOnServer(descarga, _SolicitudInfo);


                    Downloaded++;
                    // Integer percentage of packages done. With 3 packages the values are 33, 66
                    // and 100.
                    int PercentProcess = (Downloaded * 100) / verificationInfo.Paquetes.Count;
                    ChangeStatusProgress(StepIndex, PercentProcess, "En Proceso", "Descargando...");
                }
                }
                finally
                {
                    // The temporary PFX is removed whether the loop completes or throws.
                    certificateBAL?.DeleteTemporaryPFX(Certificate);
                }

                // Marks the step complete and puts the folder path in its message.
                ChangeStatusProgress(StepIndex, 100, "Completo", downloadPathWithoutExtension);
            }
            return files;
        }

        /// <summary>
        /// A failed status allows only a retry of its own stage. For example, ExtraccionFallida
        /// with Next Descargando returns false. Every other current status allows any step.
        /// </summary>
        private bool CanExecuteStep(SolicitudSAT.Status Current, SolicitudSAT.Status Next)
        {
            switch (Current)
            {
                case SolicitudSAT.Status.DescargaFallida: return Next == SolicitudSAT.Status.Descargando;
                case SolicitudSAT.Status.ExtraccionFallida: return Next == SolicitudSAT.Status.Extrayendo;
                case SolicitudSAT.Status.ImportacionFallida: return Next == SolicitudSAT.Status.Importando;
                case SolicitudSAT.Status.RecuperacionFallida: return Next == SolicitudSAT.Status.Recuperando;
                default: return true;
            }
        }

        /// <summary>
        /// Saves the new status on the given object. Whether the request was waiting
        /// (EsperaDescarga or EsperaRecuperacion) is checked before the overwrite, and in that case
        /// its priority entry is removed after saving. LoadData then replaces SolicitudInfo with a
        /// fresh copy, while the caller keeps the object it passed in.
        /// </summary>
        private void ChangeEstatus(CLS_SolicitudInfo _WSSolicitud, SolicitudSAT.Status WsEstatus)
        {
            // This has to be read before the assignment below, or the waiting status would already
            // be gone.
            bool isPriority = _WSSolicitud.EstatusAuditaNET == SolicitudSAT.Status.EsperaDescarga ||
                _WSSolicitud.EstatusAuditaNET == SolicitudSAT.Status.EsperaRecuperacion;
            _WSSolicitud.EstatusAuditaNET = WsEstatus;
            SATSolicitudBAL.Save(_WSSolicitud);
            if (isPriority)
            {
                SATSolicitudBAL.RemovePriority(_WSSolicitud.Id);
            }
            LoadData();
        }


        /// <summary>
        /// A negative progress, or a null state or message, leaves that field unchanged. An
        /// out-of-range index or missing list is caught and only written to the console.
        /// </summary>
        private void ChangeStatusProgress(int StepIndex, int Progreso, string Estado, string Mensaje)
        {
            try
            {
                if (Progreso >= 0)
                {
                    StepProgressList[StepIndex].Progreso = Progreso;
                }
                if (Estado != null)
                {
                    StepProgressList[StepIndex].Estatus = Estado;
                }
                if (Mensaje != null)
                {
                    StepProgressList[StepIndex].Mensaje = Mensaje;
                }
            }
            catch (Exception ex) { Console.WriteLine("ChangeStatusProgress: " + ex.Message); }
        }

        /// <summary>
        /// Appends a timestamped line to one file per request per day under
        /// ExecutionPath/SATProcessTMP. With no LogIdentifier and request 42, the name follows
        /// LOG_ANDA_42_yyyyMMdd.txt. Logging failures go to the console and never interrupt the
        /// download.
        /// </summary>
        private void Log(string msg)
        {
            try
            {
                string folderLogPath = Path.Combine(ExecutionPath, "SATProcessTMP");
                if (!Directory.Exists(folderLogPath))
                {
                    Directory.CreateDirectory(folderLogPath);
                }
                
                string path;
                if (string.IsNullOrWhiteSpace(LogIdentifier))
                {
                    path = Path.Combine(folderLogPath, $"LOG_ANDA_{NumDoc_Solicitud}_{DateTime.Now.ToString("yyyyMMdd")}.txt");
                }
                else
                {
                    path = Path.Combine(folderLogPath, $"LOG_{LogIdentifier}_ANDA_{NumDoc_Solicitud}_{DateTime.Now.ToString("yyyyMMdd")}.txt");
                }
                string message = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")} - {msg}{Environment.NewLine}";
                File.AppendAllText(path, message);
            }
            catch (Exception ex) { Console.WriteLine("LOG: " + ex.Message); }
        }

        /// <summary>
        /// A path with no root is combined with ExecutionPath, so "Zips" becomes
        /// ExecutionPath/Zips. Rooted paths are returned unchanged.
        /// </summary>
        private string FixPath(string path)
        {
            if (string.IsNullOrWhiteSpace(Path.GetPathRoot(path)))
            {
                return Path.Combine(ExecutionPath, path);
            }
            return path;
        }

        /// <summary>
        /// One row of progress for a step. Paso is the step number, Progreso is a 0–100 value, and
        /// Estatus and Mensaje are display texts.
        /// </summary>
        public class StepProcess
        {
            public int Paso { set; get; }
            public Step Descripcion { set; get; }
            public int Progreso { set; get; }
            public string Estatus { set; get; }
            public string Mensaje { set; get; }
        }

        public enum Step
        {
            Descargando = 1
        }
        #endregion
        /// <summary>
        /// Scheduled download. It skips packages already marked Downloaded, reuses download records
        /// that already exist, checks certificate expiry, and validates each zip. A failing package
        /// only records its error on the package, and the loop moves on. Success code "5000" is
        /// returned only when every package ends up downloaded; after that, the zips are backed up
        /// if requested.
        /// </summary>
        private ResultDonwload Execute_DescargaAutomatica(CLS_SolicitudInfo solicitudInfoSAT, string ConnectionString, bool backup)
        {
            List<string> files = new List<string>();

            Funciones.Log("Execute_DescargaAutomatica ", $"Solicitud_{solicitudInfoSAT.Id}");

            CLS_Certificate_BAL certificateBAL = null;
            ICertificate Certificate = null;
            try
            {
                isRecovering = false;
                String downloadPath = GeneralInfo.DownloadZipPath;
                String downloadPathWithoutExtension = Path.Combine(downloadPath, solicitudInfoSAT.IdSolicitud);

                if (!System.IO.Directory.Exists(downloadPathWithoutExtension))
                {
                    System.IO.Directory.CreateDirectory(downloadPathWithoutExtension);
                }

                #region "Descarga de SW"
                
                List<CLS_DescargaInfo> downloads = new List<CLS_DescargaInfo>();
                CLS_Verificacion_BAL verifyBAL = new CLS_Verificacion_BAL(ConnectionString);

                CLS_VerificacionInfo verificationInfo = verifyBAL.GetEntityObjectByFilter("IdSolicitud = '" + solicitudInfoSAT.IdSolicitud?.Replace("'", "''") + "'");
                // Returns "1003" when there is no verification record, IdsPaquete is blank, or the
                // package list is empty.
                if (verificationInfo == null || string.IsNullOrWhiteSpace(verificationInfo.IdsPaquete) || !verificationInfo.Paquetes.Any())
                {
                    return new ResultDonwload("1003", eTypeResult.Failed);
                }

                ////Si ya se descargo algun zip, no volver a descargarlo
                CLS_Descarga_BAL SATWSDescargaBAL = new CLS_Descarga_BAL(ConnectionString);
                // Earlier download records for this request. A package whose IdPaquete matches one
                // of them, ignoring case, is not requested again.
                List<CLS_DescargaInfo> alreadyDownloaded =  SATWSDescargaBAL.GetEntityObjectByFilter("IdSolicitud = '" + solicitudInfoSAT.IdSolicitud?.Replace("'", "''") + "'");

                /*Aqui va la solicitud */
                certificateBAL = new CLS_Certificate_BAL();
                // The certificate is looked up through the constructor's connection string, not
                // the one passed in.
                Certificate = certificateBAL.GetByConnection(_ConnectionString, solicitudInfoSAT.ProjectId);

                /*Verificar la caducidad del certificado*/
                if (Funciones.GetDateTimeNow() >= Certificate.NotAfter)
                {
                    // An expired certificate reaches the outer catch, so the result is "999" and
                    // the finally block still removes the PFX.
                    throw new Exception("Certificado revocado o caduco");
                }

                CLS_SATWS_Peticiones WSPeticiones = new CLS_SATWS_Peticiones(Certificate);
                ResultDonwload res = new ResultDonwload("5000", eTypeResult.Successful);
                // OfType drops entries that are not CLS_PaqueteInfo. ToList takes a snapshot
                // before the loop starts changing Downloaded flags.
                foreach (CLS_PaqueteInfo iPaquete in verificationInfo.Paquetes.OfType<CLS_PaqueteInfo>().Where(x => x.Downloaded == false).ToList())
                {
                    string error = string.Empty;

                    try
                    {
                        /*Verificar Paquetes ya descargados o existentes*/
                        CLS_DescargaInfo iDownloaded = alreadyDownloaded?.Find(x => x.IdPaquete.Equals(iPaquete.IdPaquete, StringComparison.OrdinalIgnoreCase));
                        // A package already recorded is marked downloaded and its existing zip
                        // path is reused. It is not saved again, sent to the server, or checked as
                        // a zip.
                        if (iDownloaded != null)
                        {
                            iPaquete.Downloaded = true;
                            /*Guardar mensaje por si se realiza la descarga desde la aplicacion exe*/
                            iPaquete.Message = "Paquete descargado correctamente";
                            
                            downloads.Add(iDownloaded);
                            files.Add(iDownloaded.RutaZip);
                            continue;
                        }

                        CLS_DescargaInfo descarga = null;
                        IDescarga iDescarga = WSPeticiones.DownloadFromSWSATOneByOneNew(solicitudInfoSAT, downloadPath, ref error, (IPaquete)iPaquete);
                        if (!string.IsNullOrWhiteSpace(error)) { throw new Exception(error); }
                        // A null result with no error skips the package and leaves it not
                        // downloaded, so the final count check returns "1018".
                        if (iDescarga == null) { continue; }

                        descarga = new CLS_DescargaInfo(iDescarga);
                        /*Validar que el archivo contenga paquetes*/
                        FileInfo zipFileInfo = new FileInfo(descarga.RutaZip);

                        // FileInfo.Length throws for a missing file, and an empty file is rejected
                        // here. Both cases end in the per-package catch.
                        if (zipFileInfo == null || zipFileInfo.Length <= 0)
                        {
                            throw new Exception("El paquete no tiene ningun contenido o tamaño valido, intente descargarlo nuevamente.");
                        }

                        // Verificar que es posible abrir el Zip
                        int ZipCount = 0;
                        // DotNetZip reads the zip's entry list when it opens the file. An
                        // unreadable archive throws, and an archive with no entries is rejected
                        // below.
                        using (ZipFile zip = new ZipFile(descarga.RutaZip))
                        {
                            ZipCount = zip.Entries.Count;
                            zip.Dispose();
                        }                        
                        if (ZipCount == 0)
                        {
                            throw new Exception("Paquete dañado o corrupto, intente descargarlo nuevamente.");
                        }
                        
                        iPaquete.Downloaded = true;
                        /*Guardar mensaje por si se realiza la descarga desde la aplicacion exe*/
                        iPaquete.Message = "Paquete descargado correctamente";

                        // The number of zip entries is stored as the XML count for this download.
                        descarga.Xmls = ZipCount;
                        downloads.Add(descarga);
                        files.Add(descarga.RutaZip);
                        SATWSDescargaBAL.Save(descarga);
                        SaveDownloadOnServer(descarga, solicitudInfoSAT);
                    }
                    catch (Exception ex)//Descargar el siguiente paquete
                    {
                        // The package keeps Downloaded false and carries the error text, so a
                        // later run retries it.
                        iPaquete.Message = ex.Message;
                    }
                }
                //Guardar Verificacion
                verifyBAL.Save(verificationInfo);

                // Counts over the whole package list, so any entry that is not a CLS_PaqueteInfo
                // counts as not downloaded.
                if (verificationInfo.Paquetes.Count != verificationInfo.Paquetes.Count(x => x is CLS_PaqueteInfo p && p.Downloaded))
                {
                    return new ResultDonwload("1018", eTypeResult.Failed, "Uno o varios paquetes no se descargaron correctamente.");
                }

                /*Se descargo con exito al 100% respaldar archivos*/
                if (backup) { BackupLocalZips(downloads, solicitudInfoSAT, ConnectionString); }

                res.FilesDownload = files;
                return res;
                #endregion
            }
            catch (Exception ex)
            {
                Funciones.Log("Execute_DescargaAutomatica fallo=" + ex.Message, $"Solicitud_{solicitudInfoSAT.Id}");
                // Line breaks are removed so the message fits on a single line when stored.
                solicitudInfoSAT.Mensaje = ex.Message.Replace(Environment.NewLine, "");
                return new ResultDonwload("999", eTypeResult.Failed, ex.Message);
            }
            finally
            {
                // certificateBAL stays null when the run ends before the certificate step, so no
                // deletion is attempted.
                certificateBAL?.DeleteTemporaryPFX(Certificate);
            }          
        }

        /// <summary>
        /// Stores each zip as a file attachment keyed by the request's IdSolicitud (ProgramSec) and
        /// Id (IdSec). Missing or empty files are skipped. A failure on one file is logged and the
        /// next file is still tried. Nothing is thrown to the caller.
        /// </summary>
        private void BackupLocalZips(List<CLS_DescargaInfo> downloads, CLS_SolicitudInfo satRequest, String connectionString)
        {
            try
            {
                if (downloads == null || !downloads.Any()) { return; }
                CLS_FileAttach fileProcess = new CLS_FileAttach() { ConnectionString = connectionString };
                foreach (CLS_DescargaInfo iDownload in downloads)
                {
                    try
                    {
                        if (!File.Exists(iDownload.RutaZip)) { continue; }
                        FileInfo fileInfo = new FileInfo(iDownload.RutaZip);
                        if (fileInfo == null || fileInfo.Length <= 0) { continue; }

                        // ContentType receives the file extension, such as ".zip". FileSize is
                        // cast from long to int.
                        CLS_FileAttachInfo zipFile = new CLS_FileAttachInfo()
                        {
                            FileName = Path.GetFileName(iDownload.RutaZip),
                            FileSize = (int)fileInfo.Length,
                            FileData = File.ReadAllBytes(iDownload.RutaZip),
                            ContentType = fileInfo.Extension,
                            ProgramSec = satRequest.IdSolicitud,
                            IdSec = satRequest.Id
                        };
                        fileProcess.Save(zipFile);
                    }
                    catch (Exception ex) { Funciones.Log("BackupLocalZip-" + iDownload.IdPaquete + ": " + ex.Message, $"BackupLocalZips-{satRequest.ProjectId}"); }
                }
            }
            catch (Exception ex) { Funciones.Log("BackupLocalZips-" + satRequest.IdSolicitud + ": " + ex.Message, $"BackupLocalZips-{satRequest.ProjectId}"); }
        }

        /// <summary>
        /// Registers a download on the server of the request's project. It builds a "Descarga" call
        /// with the server's request Id and the package Id, zip name and zip path. It returns the
        /// server's download Id, or -1 on any failure, including non-numeric Values and replies
        /// carrying Comments.
        /// </summary>
        private int SaveDownloadOnServer(CLS_DescargaInfo SATWSDescargaInfo, CLS_SolicitudInfo SATWSSolicitudInfo)
        {
            int DowmloadId = -1;
            try
            {
                // The server connection string comes from the project permissions for the
                // request's ProjectId.
                CLS_RequestService RequestService = new CLS_RequestService(SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(SATWSSolicitudInfo.ProjectId, "").EstuderConnectionString);
                Dictionary<string, string> Attributes = new Dictionary<string, string>();
                Attributes.Add("RequestId", RequestService.GetRequestIdOnServer(SATWSSolicitudInfo).ToString());
                Attributes.Add("IdPackageSAT", SATWSDescargaInfo.IdPaquete);
                Attributes.Add("NameZip", SATWSDescargaInfo.NombreZip);
                Attributes.Add("PathZip", SATWSDescargaInfo.RutaZip);
                XDocument XmlDoc = RequestService.CreateXML_Call("Descarga", Attributes, SATWSSolicitudInfo.ProjectId);
                XDocument ReturnXmlDoc = RequestService.SaveDownloadSAT(XmlDoc);
                string idDownload = RequestService.GetValueAttrib(ReturnXmlDoc, new string[] { "Response", "Answer", "Result", "Value" });
                string message = RequestService.GetValueAttrib(ReturnXmlDoc, new string[] { "Response", "Answer", "Result", "Message" });
                string comments = RequestService.GetValueAttrib(ReturnXmlDoc, new string[] { "Response", "Answer", "Result", "Comments" });

                // Any text in the reply's Comments is treated as an error, which lands in the
                // catch and gives -1.
                if (!string.IsNullOrEmpty(comments))
                {
                    throw new Exception(comments);
                }

                // Convert.ToInt32 returns 0 for a null Value and throws for non-numeric text,
                // which also gives -1.
                DowmloadId = Convert.ToInt32(idDownload);
            }
            catch (Exception)
            {
                DowmloadId = -1;
            }
            return DowmloadId;
        }
    }
}
