/*
 * Takes a user request for invoice metadata through to imported data, using two entry points,
 * ProcessMetadataUserRequest and ProcessCfdiUserRequest. Each loads the company record and the
 * stored request history. It then either returns existing requests or hands them to a recursive
 * worker that sends, polls, splits by date range, downloads and imports. A request that hits a
 * size-limit error is marked Dividida and rebuilt as child requests over smaller ranges, each
 * processed depth-first before the next sibling. Status changes are saved through SATRequestBAL
 * and VerificationBAL, and the workers catch their own failures as Detenido or a -2 result.
 */
namespace SATProcessCore.BusinessLayer.WebService
{
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
    using SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services;
    using SATProcessCore.BusinessLayer.SATProcess;
    using SATProcessCore.BusinessLayer.SATWSProcess;
    using SATProcessCore.BusinessLayer.Validations;
    using SATProcessCore.DataLayer.Customers;
    using SATProcessCore.EntityObjects.AutomaticDownloadParams;
    using SATProcessCore.EntityObjects.Customers;
    using SATProcessCore.EntityObjects.Enums;
    using SATProcessCore.EntityObjects.Miscellaneous;
    using SATProcessCore.Global;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Holds the collaborators built in the constructor and a MarkAsExpired flag that
    /// ProcessMetadataUserRequest sets for the recursive worker. One instance therefore carries
    /// per-call state between those methods.
    /// </summary>
    public class CLS_MetadataProcesses_BAL
    {
        /// <summary>
        /// Property initializers run before the constructor body, so the base directory is the
        /// value handed to SendUserRequest and MetadataAnalysisBAL. Setting ExecutionPath
        /// afterwards does not change the path those objects already received.
        /// </summary>
        public string ExecutionPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Split depth used by the metadata flow when the project's download parameters give no
        /// TotalDeDivisionesMetadatos. A request whose NivelDivision + 1 equals this value is not
        /// split again.
        /// </summary>
        private const int MaxDivisionLevel = 10;
        private const int MetadataLifeHours = 2;
        /// <summary>
        /// Age in hours, measured from FechaSolicitud, after which ProcessCfdiUserRequest marks a
        /// stored request Vencida and purges it, unless the request is Dividida.
        /// </summary>
        private const int RequestLifeHours = 72;
        /// <summary>
        /// Divisor in RecalculateDates: the known or estimated CFDI total is divided by it to
        /// decide how many date intervals a request is split into.
        /// </summary>
        private const int MetadataPackageLimit = 1000000;

        private readonly CLS_EnvioSolicitudUsuario SendUserRequest;
        private readonly CLS_AnalisisMetadatos MetadataAnalysisBAL;
        private readonly CLS_MetadatosSAT_BAL MetadataBAL;
        private readonly CLS_Solicitud_BAL SATRequestBAL;
        private readonly CLS_Verificacion_BAL VerificationBAL;
        private readonly CustomersService CustomersService;
        /// <summary>
        /// Built with the central connection string and used only by ImportMetadata to check
        /// canceled metadata rows.
        /// </summary>
        private readonly CLS_VerificarCancelados_BAL VerificarCancelados;

        /// <summary>
        /// Passed only to SendUserRequest and VerificarCancelados; every other collaborator uses
        /// ConnectionString.
        /// </summary>
        private string CentralConnectionString { get; set; }
        private string ConnectionString { get; set; }

        /// <summary>
        /// Set at the start of each ProcessMetadataUserRequest call and read inside
        /// VerificateMetadataSATRequests, including its recursive calls on child requests. The CFDI
        /// flow neither sets nor reads it.
        /// </summary>
        private bool MarkAsExpired { get; set; }

        #region Constructor
        public CLS_MetadataProcesses_BAL(string connectionString, string centralConnectionString = "")
        {
            ConnectionString        = connectionString;
            // Whitespace counts as absent, so both the empty default and a blank argument fall
            // back to the global system connection string.
            CentralConnectionString = !String.IsNullOrWhiteSpace(centralConnectionString) ? centralConnectionString : LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

            // Each collaborator is created once per instance and reused for every request the
            // instance processes, including recursive child requests.
            SendUserRequest = new CLS_EnvioSolicitudUsuario(ConnectionString, CentralConnectionString) { ExecutionPath = ExecutionPath };
            MetadataAnalysisBAL = new CLS_AnalisisMetadatos(ConnectionString) { ExecutionPath = ExecutionPath };
            MetadataBAL = new CLS_MetadatosSAT_BAL(ConnectionString);
            SATRequestBAL = new CLS_Solicitud_BAL(ConnectionString);
            VerificationBAL = new CLS_Verificacion_BAL(ConnectionString);
            CustomersService = new CustomersService(new CLS_Customer_DAL());
            VerificarCancelados = new CLS_VerificarCancelados_BAL(0, ConnectionString, CentralConnectionString);
        }
        #endregion

        #region Metadatos
        /// <summary>
        /// Returns the stored or newly processed metadata requests for one user request.
        /// All-Vencida history is returned untouched, an empty history starts a new request, and
        /// otherwise each stored request is either passed through or verified again. Exceptions are
        /// logged to a project-specific log and rethrown.
        /// </summary>
        public List<CLS_SolicitudInfo> ProcessMetadataUserRequest(CLS_SolicitudUsuario_Info userRequest, bool markAsExpired)
        {
            try
            {
                // Must be assigned before the first VerificateMetadataSATRequests call below,
                // because that method reads the field rather than a parameter.
                MarkAsExpired = markAsExpired;
                //se obtiene la informacion de la empresa
                CLS_CompaniaInfo companyInfo = TryToGetCompanyInformation() ?? throw new Exception("No se pudo cargar la informacion de la compañia.");

                //Se consulta en la base el historial de las solicitudes de metadatos
                List<CLS_SolicitudInfo> satRequests = SATRequestBAL.GetMetadataRequests(userRequest.IdInterno);
                foreach (CLS_SolicitudInfo dr in satRequests)
                {
                    // Stored requests are stamped with the caller's project, so later saves and
                    // RecalculateDates' customer lookup by ProjectId see it.
                    dr.ProjectId = userRequest.IdProject;
                }

                //Si todas las solicitudes previas estan vencidas se devuelven tal cual
                if (satRequests.Any() && satRequests.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.Vencida))
                    return satRequests;

                //verficia si ya existen solicitudes de metadatos, si es asi, ignora el proceso de solicitud y validacion
                if (!satRequests.Any())
                {
                    //Si no existen solicitudes previas realiza la solicitud
                    CLS_SolicitudInfo satRequest = BuildSATRequest(userRequest, companyInfo.Rfc);

                    // A new web-scraping request is neither sent nor saved here. It gets a fresh
                    // GUID from BuildSATRequest and is returned at once as Vencida with code 1008
                    // and -1 CFDIs.
                    if(userRequest.ByWebScraping)
                    {
                        satRequest.CodEstatus = "1008";
                        satRequest.NumeroCFDIs = -1;
                        satRequest.EstatusAuditaNET = SolicitudSAT.Status.Vencida;

                        return new List<CLS_SolicitudInfo> { satRequest };
                    }
                    else
                    {
                        // The new request goes through the full send, poll, split and download
                        // cycle. The returned list holds whatever requests the worker added, which
                        // after a split are the children rather than the Dividida parent.
                        return VerificateMetadataSATRequests(satRequest, userRequest, companyInfo.Rfc);
                    }
                }

                //devuelve el estatus de las solicitudes previas en caso de que no se puedan recuperar (Estatus: Aceptada, EnProceso, Terminada, Dividida)
                if (userRequest.ByWebScraping)
                {
                    // For web scraping, stored requests other than Finalizado are relabelled
                    // Vencida with code 1008 and -1 CFDIs in memory only. Nothing is saved, so the
                    // database keeps their previous status.
                    foreach (CLS_SolicitudInfo satRequest in satRequests)
                    {
                        if (satRequest.EstatusAuditaNET == SolicitudSAT.Status.Finalizado)
                            continue;

                        satRequest.CodEstatus = "1008";
                        satRequest.NumeroCFDIs = -1;
                        satRequest.EstatusAuditaNET = SolicitudSAT.Status.Vencida;
                    }

                    return satRequests;
                }
                else
                {
                    // Collects the output in history order; a request sent for verification may be
                    // replaced in this list by the child requests it splits into.
                    List<CLS_SolicitudInfo> withoutExpirationSolicitudes = new List<CLS_SolicitudInfo>();
                    foreach (CLS_SolicitudInfo satRequest in satRequests)
                    {
                        // Finalizado and Vencida requests, and Dividida parents that already have
                        // children, are returned as they are. Any other status is verified again
                        // and may expand into child requests.
                        if (satRequest.EstatusAuditaNET == SolicitudSAT.Status.Finalizado || satRequest.EstatusAuditaNET == SolicitudSAT.Status.Vencida || (satRequest.EstatusAuditaNET == SolicitudSAT.Status.Dividida && SATRequestBAL.GetSATRequestsByParentID(satRequest).Any()))
                        {
                            withoutExpirationSolicitudes.Add(satRequest);
                        }
                        else
                        {
                            withoutExpirationSolicitudes.AddRange(VerificateMetadataSATRequests(satRequest, userRequest, companyInfo.Rfc));
                        }
                    }

                    return withoutExpirationSolicitudes;
                }
            }
            catch (Exception ex)
            {
                // The log id includes the project, and the bare throw keeps the original exception
                // and stack trace for the caller.
                Funciones.Log("ProcessMetadataUserRequest: " + ex.Message, $"ProcessMetadataUserRequest-Documents-{userRequest.IdProject}");
                throw;
            }
        }

        /// <summary>
        /// Drives one metadata request to an end state and returns the requests to report for it.
        /// The order is an optional send, a polling loop, then three independent checks on the last
        /// verification: division by limit errors, ready for download, and no packages. Each check
        /// may add to the result. Children from a split are handled by recursive calls before this
        /// method returns, with NivelDivision one higher per level. An exception raised in this
        /// call marks this request Detenido with -2 CFDIs and adds it to the result instead of
        /// propagating.
        /// </summary>
        private List<CLS_SolicitudInfo> VerificateMetadataSATRequests(CLS_SolicitudInfo satRequest, CLS_SolicitudUsuario_Info userRequest, string companyRfc)
        {
            Funciones.Log($"VerificateMetadataSATRequests {userRequest.IdProject}-{userRequest.IdInterno}-{satRequest.IdSolicitud} ", $"VerificateMetadataSATRequests-{userRequest.IdProject}");

            //configuración de requests
            IAutomaticDownloadParamsInfo configuracion = Global.CLS_ServiceSettings.DownloadParametersByProjectId(userRequest.IdProject);

            List<CLS_SolicitudInfo> satDividedRequests = new List<CLS_SolicitudInfo>();
            try
            {
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.SendSatRequest(satRequest))
                {
                    MetadataAnalysisBAL.ExecEnviarSolicitud(satRequest);
                }

                // Starts from the verification already stored for this IdSolicitud, or an empty
                // one when none exists. KeepChecking then decides whether a stored request still
                // needs polling.
                CLS_VerificacionInfo verification = VerificationBAL?.GetVerificacionbyIdSolicitudSAT(satRequest.IdSolicitud) ?? new CLS_VerificacionInfo();
                while (BusinessLayer.Validations.CLS_RequestValidations_BAL.KeepChecking(verification))
                {
                    // Each pass replaces the verification with a fresh one and saves it and the
                    // request. Its CFDI count is copied onto the request, so the stored rows
                    // reflect the latest check even if a later step throws.
                    verification = MetadataAnalysisBAL.ExecVerificarSolicitud(satRequest);

                    verification.Id = VerificationBAL.Save(verification);

                    satRequest.NumeroCFDIs = verification.NumeroCFDIs;
                    satRequest.NumVerificaciones++;

                    satRequest.Id = SATRequestBAL.Save(satRequest);

                    // A certificate error is saved and then thrown, so the catch block below turns
                    // the request into Detenido carrying the message text.
                    if (BusinessLayer.Validations.CLS_RequestValidations_BAL.HasCertificateErrors(satRequest))
                    {
                        satRequest.Id = SATRequestBAL.Save(satRequest);
                        throw new Exception(satRequest.Mensaje);
                    }

                    if (BusinessLayer.Validations.CLS_RequestValidations_BAL.StopChecking(satRequest, verification))
                        break;

                    // The break leaves only the loop. The division, download and no-package checks
                    // below still run on the last verification after the expired request has been
                    // saved and added.
                    if (MarkAsExpired && BusinessLayer.Validations.CLS_RequestValidations_BAL.ExpireRequest(satRequest))
                    {
                        satRequest.Id = SATRequestBAL.Save(satRequest);
                        satDividedRequests.Add(satRequest);

                        break;
                    }

                    // NumVerificaciones rises by one per pass on top of any count the request was
                    // loaded with. Reaching the limit throws, and the catch below ends the request
                    // as Detenido.
                    if (satRequest.NumVerificaciones >= (configuracion?.TotalDeVerificaciones ?? Properties.Settings.Default.MaxIntentsMetadata))
                        throw new Exception($"Solicitud detenida por máximo de reintentos ({Properties.Settings.Default.MaxIntentsMetadata / 2} Hrs)");

                    // Pauses one second between verification calls; the first call in the loop
                    // happens without a pause.
                    Thread.Sleep(1000);
                }

                // On a limit error the request is split unless it sits at the depth limit. With
                // the default of 10, a request at NivelDivision 9 gives 9 + 1 == 10, so it is
                // saved as DivisionMaximaAlcanzada with code 1015 and -1 CFDIs. A request at level
                // 8 is split into level-9 children.
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.DivideByLimitErrors(verification))
                {
                    if (satRequest.NivelDivision + 1 == (configuracion?.TotalDeDivisionesMetadatos ?? MaxDivisionLevel))
                    {
                        satRequest.CodEstatus = "1015";
                        satRequest.Mensaje = "Se ha alcanzado el nivel de maximo de divisiones permitidas";
                        satRequest.NumeroCFDIs = -1;
                        satRequest.EstatusAuditaNET = SolicitudSAT.Status.DivisionMaximaAlcanzada;
                        satRequest.Id = SATRequestBAL.Save(satRequest);
                        satDividedRequests.Add(satRequest);
                    }

                    if (satRequest.CodEstatus != "1015")
                    {
                        // Dates are computed before the parent is saved as Dividida. A
                        // RecalculateDates failure therefore leaves the parent to be marked
                        // Detenido by the catch instead.
                        List<DateRange> divisionFechasRango = RecalculateDates(satRequest, verification);

                        satRequest.EstatusAuditaNET = SolicitudSAT.Status.Dividida;
                        satRequest.Id = SATRequestBAL.Save(satRequest);

                        // Each range gets a cloned user request with Id 0 and a fresh IdInterno
                        // GUID, plus a child request whose Padre is this request's IdSolicitud.
                        // Children are processed one at a time and their results appended in range
                        // order.
                        foreach (DateRange dr in divisionFechasRango)
                        {
                            CLS_SolicitudUsuario_Info newUserRequest = userRequest.Clone() as CLS_SolicitudUsuario_Info;
                            newUserRequest.Id = 0;
                            newUserRequest.IdInterno = Guid.NewGuid().ToString();
                            newUserRequest.FechaInicial = dr.StartDate;
                            newUserRequest.FechaFinal = dr.EndDate;

                            CLS_SolicitudInfo newSatRequest = BuildSATRequest(satRequest, dr.StartDate, dr.EndDate);
                            satDividedRequests.AddRange(VerificateMetadataSATRequests(newSatRequest, newUserRequest, companyRfc));
                        }
                    }
                }

                // The request is saved as Terminada before the package is fetched, then imported,
                // then saved as Finalizado. The verification's CFDI count is used for both
                // downloaded metadata and downloaded invoices.
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.ReadyForDownload(satRequest, verification))
                {
                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Terminada;
                    satRequest.Mensaje = "Solicitud Terminada.";
                    satRequest.NumeroCFDIs = verification.NumeroCFDIs;
                    satRequest.Id = SATRequestBAL.Save(satRequest);

                    verification.Id = VerificationBAL.SaveVerificacionInfo(verification);
                    string fileName = String.Empty;

                    // When Error404InDownload matches the exception message, the download is
                    // retried exactly once after 15 seconds. A second failure, or any other
                    // exception, goes to the outer catch.
                    try
                    {
                        fileName = SendUserRequest.DownloadPackage(satRequest, verification);
                    }
                    catch (Exception ex) when (BusinessLayer.Validations.CLS_RequestValidations_BAL.Error404InDownload(ex.Message))
                    {
                        Thread.Sleep(15000);
                        fileName = SendUserRequest.DownloadPackage(satRequest, verification);
                    }

                    // An empty or whitespace file name counts as a failed download and ends the
                    // request as Detenido through the catch.
                    if (String.IsNullOrWhiteSpace(fileName))
                        throw new Exception("Los metadatos no fueron descargados");

                    // ImportMetadata blocks until the import task ends and rethrows its error, so
                    // Finalizado is only written after a successful import.
                    ImportMetadata(userRequest, satRequest, fileName);

                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    satRequest.Mensaje = "Solicitud Finalizada";
                    satRequest.NumeroCFDIs = verification.NumeroCFDIs;
                    satRequest.DownloadedMetadata = $"{verification.NumeroCFDIs}";
                    satRequest.DownloadedInvoices = $"{verification.NumeroCFDIs}";
                    satRequest.InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(verification.NumeroCFDIs, verification.NumeroCFDIs);
                    satRequest.ImportationPercentage = "100 %";
                    satRequest.Id = SATRequestBAL.Save(satRequest);

                    verification.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    verification.EstadoSolicitud = $"{(Int32)verification.EstatusAuditaNET}";
                    verification.Mensaje = "Solicitud Finalizada";
                    verification.Id = VerificationBAL.SaveVerificacionInfo(verification);

                    // For a child request, the parent is finalized once every request returned by
                    // GetSATRequestsByParentID is Finalizado. An empty list also passes this test,
                    // since 0 equals 0.
                    if (!String.IsNullOrWhiteSpace(satRequest.Padre))
                    {
                        List<CLS_SolicitudInfo> related = SATRequestBAL.GetSATRequestsByParentID(satRequest);

                        if (related.Count == related.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                        {
                            CLS_SolicitudInfo parentInfo = SATRequestBAL.GetByIdGenerico(satRequest.Padre);

                            if (parentInfo != null)
                            {
                                parentInfo.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                                parentInfo.Mensaje = "Solicitud finalizada correctamente";

                                SATRequestBAL.Save(parentInfo);
                            }
                        }
                    }

                    satDividedRequests.Add(satRequest);
                }

                // Runs independently of the download branch. It passes a new Metadata table, set
                // up by CargarEstructuraTabla with no rows added here, to SaveCfdiDiario, then
                // finalizes the request with zero CFDIs.
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.DontGeneratePackages(verification))
                {
                    DataTable retailTable = new DataTable("Metadata");
                    SendUserRequest.CargarEstructuraTabla(retailTable);
                    SendUserRequest.SaveCfdiDiario(retailTable, userRequest, true);

                    satRequest.EstatusAuditaNET         = SolicitudSAT.Status.Finalizado;
                    satRequest.NumeroCFDIs              = 0;
                    satRequest.Mensaje                  = "No hay metadatos a descargar.";
                    satRequest.DownloadedMetadata       = "0";
                    satRequest.DownloadedInvoices       = "0";
                    satRequest.InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(0, 0);
                    satRequest.ImportationPercentage    = "100 %";
                    satRequest.Id                       = SATRequestBAL.Save(satRequest);

                    verification.EstatusAuditaNET   = SolicitudSAT.Status.Finalizado;
                    verification.EstadoSolicitud    = $"{(Int32)verification.EstatusAuditaNET}";
                    verification.Mensaje            = "No hay metadatos a descargar.";
                    verification.Id                 = VerificationBAL.SaveVerificacionInfo(verification);

                    satDividedRequests.Add(satRequest);
                }
            }
            catch (Exception ex)
            {
                // Keeps only the text after the last ':' or '='. For example, "Error: SAT=timeout"
                // gives "timeout". If splitting leaves nothing, as with a message of ":" alone,
                // the full message is used.
                var messages = ex?.Message?.Split(new String[] { ":", "=" }, StringSplitOptions.RemoveEmptyEntries)
                                          ?.ToList();

                // Detenido with -2 CFDIs marks a request stopped by an exception, apart from the
                // -1 used for expired or unsplittable requests.
                satRequest.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                satRequest.NumeroCFDIs = -2;
                satRequest.Mensaje = messages?.LastOrDefault()?.Trim() ?? ex.Message;
                satRequest.Id = SATRequestBAL.Save(satRequest);

                satDividedRequests.Add(satRequest);
            }

            return satDividedRequests;
        }

        /// <summary>
        /// Builds a root metadata request from the user request. Only web-scraping requests get an
        /// IdSolicitud here, a new GUID; the others start with an empty one. The company RFC fills
        /// the emitter field for Emitidos and the receiver field for any other comprobante type,
        /// leaving the other side empty.
        /// </summary>
        private CLS_SolicitudInfo BuildSATRequest(CLS_SolicitudUsuario_Info userRequest, string companyRfc)
        {
            try
            {
                return new CLS_SolicitudInfo
                {
                    IdSolicitud = userRequest.ByWebScraping ? Guid.NewGuid().ToString() : String.Empty,
                    IdSolicitudUsuario = userRequest.IdInterno,
                    FechaSolicitud = Funciones.GetDateTimeNow(),
                    FechaInicial = userRequest.FechaInicial,
                    FechaFinal = userRequest.FechaFinal,
                    RFCSolicitante = companyRfc,
                    RFCEmisor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? companyRfc : String.Empty,
                    RFCReceptor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? String.Empty : companyRfc,
                    TipoSolicitud = "Metadatos",
                    ProjectId = userRequest.IdProject,
                    ByWebScraping = userRequest.ByWebScraping
                };
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps only the message, prefixed with the method name,
                // not the original type or stack trace.
                throw new Exception("BuildSATRequest: " + ex.Message);
            }
        }

        /// <summary>
        /// Splits a request's date span into intervals whose count is a CFDI total divided by
        /// MetadataPackageLimit. The split mode follows the span: over one day uses
        /// Dividir_en_Minutos, over one hour Dividir_en_Horas, and anything shorter
        /// Dividir_en_Segundos. Spans of one minute or less throw. The total is the verification's
        /// count when it has code 5003, or otherwise an estimate from the customer's daily average.
        /// </summary>
        private List<DateRange> RecalculateDates(CLS_SolicitudInfo satRequest, CLS_VerificacionInfo verification)
        {
            try
            {
                List<DateRange> newDates = new List<DateRange>();
                Int32 numberOfIntervals = MetadataLifeHours;
                TimeSpan diference = satRequest.FechaFinal - satRequest.FechaInicial;
                LORVAVEX.PROCNASA.Funciones.eSplitDateMode modoDivision = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Dividir_en_Fechas;

                if (diference.TotalMinutes <= 1)
                    throw new Exception("No se puede dividir por segundos");

                if (diference.TotalDays > 1)
                    modoDivision = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Dividir_en_Minutos;
                else if (diference.TotalHours > 1)
                    modoDivision = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Dividir_en_Horas;
                else
                    modoDivision = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Dividir_en_Segundos;


                // For example, 2,500,000 CFDIs gives paquetes 2.5; Convert.ToInt32 rounds half to
                // even, giving 2, and IEEERemainder gives 500,000, which is non-zero, so 3
                // intervals. An exact 2,000,000 gives 2 with a remainder of 0, so 2 intervals.
                if (verification.NumeroCFDIs > 0 && verification.CodEstatus == "5003")
                {
                    Double paquetes = verification.NumeroCFDIs / (Double)MetadataPackageLimit;
                    Double residuo = Math.IEEERemainder(verification.NumeroCFDIs, MetadataPackageLimit);
                    numberOfIntervals = Convert.ToInt32(paquetes) + (residuo == 0 ? 0 : 1);

                }
                else
                {
                    Double? resultadoConPromedioRecibidoYEmitido = 0;

                    // The customer is matched by the request's ProjectId. With no customer or a
                    // null average the estimate is 0, which still yields one interval, because
                    // paquetes is clamped to 1 and the remainder is 0.
                    ICustomerWithAverage metadatosProcesados = CustomersService.find()?.Find(x => x.ProjectId == satRequest.ProjectId);

                    // InvoiceType 0 uses the emitted averages and any other value the received
                    // ones. TipoPromedio 1 picks the calculated average and any other value the
                    // configured one.
                    if (satRequest.InvoiceType == 0)
                    {
                        resultadoConPromedioRecibidoYEmitido = metadatosProcesados?.TipoPromedio == 1 ? metadatosProcesados?.PromedioCalculadoEmitido : metadatosProcesados?.PromedioConfiguradoEmitido;
                    }
                    else
                    {
                        resultadoConPromedioRecibidoYEmitido = metadatosProcesados?.TipoPromedio == 1 ? metadatosProcesados?.PromedioCalculadoRecibido : metadatosProcesados?.PromedioConfiguradoRecibido;
                    }

                    // In minutes mode one second is added to the span before converting to days.
                    // At 200,000 a day over 10 days the estimate is about 2,000,002; paquetes
                    // rounds to 2 and the remainder is non-zero, so 3 intervals. At 100,000 a day
                    // over 3 days, 0.3 is clamped to 1, plus 1 for the remainder, giving 2.
                    int usuarioDeDivision = modoDivision == LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Dividir_en_Minutos ? 1 : 0;

                    Double totalEstimado = resultadoConPromedioRecibidoYEmitido.GetValueOrDefault() * diference.Add(new TimeSpan(0, 0, usuarioDeDivision)).TotalDays;
                    Double paquetes = totalEstimado / MetadataPackageLimit;
                    Double residuo = Math.IEEERemainder(totalEstimado, MetadataPackageLimit);

                    numberOfIntervals = ((Convert.ToInt32(paquetes) <= 0 ? 1 : Convert.ToInt32(paquetes)) + (residuo == 0 ? 0 : 1));
                }

                // SplitDate returns rows whose first two columns are read as start and end dates
                // through their string form. Each row becomes one DateRange and later one child
                // request.
                foreach (DataRow dr in LORVAVEX.PROCNASA.Funciones.SplitDate(satRequest.FechaInicial, satRequest.FechaFinal, numberOfIntervals, modoDivision).Rows)
                {
                    newDates.Add(new DateRange(Convert.ToDateTime(dr[0].ToString()), Convert.ToDateTime(dr[1].ToString())));
                }

                return newDates;
            }
            catch (Exception ex)
            {
                // Any failure, including the one-minute guard, surfaces with a "RecalculateDates:"
                // prefix and is handled by the calling worker's catch.
                throw new Exception("RecalculateDates: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a child request for one date range. The RFCs, user-request id and import flags
        /// are copied from the parent, NivelDivision is the parent's plus one, and Padre holds the
        /// parent's IdSolicitud, which links children back for the parent-finalizing check.
        /// </summary>
        private CLS_SolicitudInfo BuildSATRequest(CLS_SolicitudInfo satRequest, DateTime startDate, DateTime endDate)
        {
            try
            {
                return new CLS_SolicitudInfo
                {
                    IdSolicitudUsuario = satRequest.IdSolicitudUsuario,
                    FechaSolicitud = Funciones.GetDateTimeNow(),
                    FechaInicial = startDate,
                    FechaFinal = endDate,
                    RFCSolicitante = satRequest.RFCSolicitante,
                    RFCEmisor = satRequest.RFCEmisor,
                    RFCReceptor = satRequest.RFCReceptor,
                    TipoSolicitud = "Metadatos",
                    ImportClients = satRequest.ImportClients,
                    ImportEmployesProduct = satRequest.ImportEmployesProduct,
                    ImportEmployes = satRequest.ImportEmployes,
                    ImportProducts = satRequest.ImportProducts,
                    ImportSuplierProduct = satRequest.ImportSuplierProduct,
                    ImportSuppliers = satRequest.ImportSuppliers,
                    NivelDivision = satRequest.NivelDivision + 1,
                    Padre = satRequest.IdSolicitud
                };
            }
            catch (Exception ex)
            {
                throw new Exception("BuildSATRequest: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the company record with up to three attempts. An exception costs a 30-second pause
        /// before the next attempt, while a null result is retried at once. After three failed
        /// attempts it returns null, which both entry points turn into an exception. If every call
        /// throws, the total wait is about 90 seconds.
        /// </summary>
        private CLS_CompaniaInfo TryToGetCompanyInformation()
        {
            CLS_CompaniaBAL generalBAL = new CLS_CompaniaBAL
            {
                ConnectionString = ConnectionString
            };

            CLS_CompaniaInfo companyInfo = null;

            Int32 intentos = 3;
            while (intentos > 0)
            {
                try
                {
                    companyInfo = generalBAL.GetCompaniaInfo();
                    if (companyInfo != null)
                    {
                        return companyInfo;
                    }
                    intentos--;
                }
                catch
                {
                    Thread.Sleep(30 * 1000);
                    intentos--;
                }
            }

            return companyInfo;
        }
        #endregion

        #region CFDIs
        /// <summary>
        /// Returns one (Import, Description) tuple per processed request. Import is the imported
        /// row count, or -1 after a polling timeout, or -2 after a failure, and Description holds
        /// the stop reason or error text. When every stored request is already Finalizado, their
        /// stored counts are returned without any service call.
        /// </summary>
        public List<(int Import, string Description)> ProcessCfdiUserRequest(CLS_SolicitudUsuario_Info userRequest)
        {
            try
            {
                //se obtiene la informacion de la empresa
                CLS_CompaniaInfo companyInfo = TryToGetCompanyInformation() ?? throw new Exception("No se pudo cargar la informacion de la compañia.");

                //Se consulta en la base el historial de las solicitudes de metadatos
                List<CLS_SolicitudInfo> satRequests = SATRequestBAL.GetMetadataRequests(userRequest.IdInterno);
                foreach (CLS_SolicitudInfo req in satRequests) req.ProjectId = userRequest.IdProject;

                //verficia si ya existen solicitudes de metadatos, si es asi, ignora el proceso de solicitud y validacion
                if (!satRequests.Any())
                {
                    //Si no existen solicitudes previas realiza la solicitud
                    CLS_SolicitudInfo satRequest = BuildSATRequest(userRequest, companyInfo.Rfc);
                    List<(int Import, string Description)> importes = DownloadAndImportMetadata(satRequest, userRequest);

                    return importes;
                }
                else
                {
                    List<(int Import, string Description)> results = new List<(int Import, string Description)>();

                    // si todas las solicitudes previas ya finalizaron se devuelven sus totales
                    if (satRequests.Any() && satRequests.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                    {
                        // Each finalized request contributes its stored NumeroCFDIs with an empty
                        // description.
                        satRequests.ForEach(x => results.Add((x.NumeroCFDIs, "")));

                        return results;
                    }

                    //devuelve el estatus de las solicitudes previas en caso de que no se puedan recuperar (Estatus: Aceptada, EnProceso, Terminada, Dividida)
                    satRequests = satRequests.OrderBy(x => x.FechaSolicitud).ToList();
                    foreach (CLS_SolicitudInfo req in satRequests)
                    {
                        req.ProjectId = userRequest.IdProject;

                        // For example, an EnProceso request made 80 hours ago is relabelled
                        // Vencida with code 1008 and purged, while a Dividida one of the same age
                        // is kept. Purging is immediate, but the in-memory entries are dropped
                        // only by the RemoveAll below.
                        if ((Funciones.GetDateTimeNow() - req.FechaSolicitud).TotalHours >= RequestLifeHours && req.EstatusAuditaNET != SolicitudSAT.Status.Dividida)
                        {
                            req.EstatusAuditaNET = SolicitudSAT.Status.Vencida;
                            req.CodEstatus = "1008";
                            req.Mensaje = "La solicitud ha vencido";
                            req.NumeroCFDIs = -1;
                        }

                        if (req.EstatusAuditaNET == SolicitudSAT.Status.Vencida)
                        {
                            SATRequestBAL.Purge(req.IdSolicitud);
                            VerificationBAL.Purge(req.IdSolicitud);
                        }
                    }

                    // Keeps Aceptada, EnProceso, Terminada, Finalizado and Dividida. Every other
                    // status, including the Vencida requests just purged, is dropped.
                    satRequests.RemoveAll(x => x.EstatusAuditaNET != SolicitudSAT.Status.Aceptada && x.EstatusAuditaNET != SolicitudSAT.Status.EnProceso && x.EstatusAuditaNET != SolicitudSAT.Status.Terminada && x.EstatusAuditaNET != SolicitudSAT.Status.Finalizado && x.EstatusAuditaNET != SolicitudSAT.Status.Dividida);
                    if (satRequests.Any())
                    {
                        // Finalizado requests are not reprocessed. When they are all that remains,
                        // a fresh root request is built and processed instead.
                        List<CLS_SolicitudInfo> newListSatRequests = satRequests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Aceptada || x.EstatusAuditaNET == SolicitudSAT.Status.EnProceso || x.EstatusAuditaNET == SolicitudSAT.Status.Terminada || x.EstatusAuditaNET == SolicitudSAT.Status.Dividida);

                        if (newListSatRequests.Count == 0)
                        {
                            newListSatRequests = new List<CLS_SolicitudInfo>();
                            newListSatRequests.Add(BuildSATRequest(userRequest, companyInfo.Rfc));
                        }

                        foreach (CLS_SolicitudInfo item in newListSatRequests)
                        {
                            // A Dividida request whose children already exist is skipped, so those
                            // children are not recreated. One without children is polled again and
                            // may be split.
                            if (item.EstatusAuditaNET == SolicitudSAT.Status.Dividida && SATRequestBAL.GetSATRequestsByParentID(item).Any())
                                continue;

                            results.AddRange(DownloadAndImportMetadata(item, userRequest));
                        }
                    }
                    else
                    {
                        // With nothing usable left in the history, a new root request is built and
                        // processed from scratch.
                        CLS_SolicitudInfo satRequest = BuildSATRequest(userRequest, companyInfo.Rfc);
                        results.AddRange(DownloadAndImportMetadata(satRequest, userRequest));
                    }

                    return results;
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("ProcessCheckUserRequest: " + ex.Message, $"ProcessCheckUserRequest-Documents-{userRequest.IdProject}");
                throw;
            }
        }

        /// <summary>
        /// Worker for the CFDI flow, with the same send, poll, split and download order as
        /// VerificateMetadataSATRequests, but it returns count tuples instead of requests. It
        /// sleeps before each poll and saves per-pass state only for scheduled requests that are
        /// not checks. Its own tuple is appended after any children's tuples, and an exception
        /// becomes a single (-2, message) tuple.
        /// </summary>
        private List<(int Import, string Description)> DownloadAndImportMetadata(CLS_SolicitudInfo satRequest, CLS_SolicitudUsuario_Info userRequest)
        {
            Funciones.Log($"DownloadAndImportMetadata {userRequest.IdProject}-{userRequest.IdInterno}-{satRequest.IdSolicitud} ", $"DownloadAndImportMetadata-{userRequest.IdProject}");

            IAutomaticDownloadParamsInfo configuracion = Global.CLS_ServiceSettings.DownloadParametersByProjectId(userRequest.IdProject);
            int MaxIntentsCFDI = configuracion?.TotalDeVerificaciones ?? Properties.Settings.Default.MaxIntentsMetadata;

            // For anything but a check, the configured limit applies only when the request arrives
            // with exactly two verifications counted; otherwise the limit is 2. For example, a
            // fresh request with NumVerificaciones 0 reaches the limit after its second poll.
            if (!userRequest.IsACheck)
            {
                MaxIntentsCFDI = satRequest.NumVerificaciones == 2 ? MaxIntentsCFDI : 2;
            }

            List<(int Import, string Description)> processedRequests = new List<(int Import, string Description)>();

            try
            {
                int imported = 0;
                String stopReason = String.Empty;

                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.SendSatRequest(satRequest))
                {
                    MetadataAnalysisBAL.ExecEnviarSolicitud(satRequest);
                }

                CLS_VerificacionInfo verification = VerificationBAL?.GetVerificacionbyIdSolicitudSAT(satRequest.IdSolicitud) ?? new CLS_VerificacionInfo();
                while (BusinessLayer.Validations.CLS_RequestValidations_BAL.KeepChecking(verification))
                {
                    // The pause comes before each verification, so even the first poll waits one
                    // second.
                    Thread.Sleep(1000);

                    verification = MetadataAnalysisBAL.ExecVerificarSolicitud(satRequest);


                    // Verification and request are saved per pass only for scheduled requests that
                    // are not checks. Other runs keep these changes in memory until a later save.
                    if (userRequest.IsScheduled && !userRequest.IsACheck)
                    {
                        verification.Id = VerificationBAL.SaveVerificacionInfo(verification);
                    }

                    satRequest.NumVerificaciones++;
                    satRequest.NumeroCFDIs = verification.NumeroCFDIs;

                    if (userRequest.IsScheduled && !userRequest.IsACheck)
                    {
                        satRequest.Id = SATRequestBAL.Save(satRequest);
                    }

                    // Unlike the metadata flow, the request is saved as Detenido here before
                    // throwing. The catch then reports (-2, message) without saving again.
                    if (BusinessLayer.Validations.CLS_RequestValidations_BAL.HasCertificateErrors(satRequest))
                    {
                        satRequest.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                        satRequest.Id = SATRequestBAL.Save(satRequest);

                        throw new Exception(satRequest.Mensaje ?? "");
                    }

                    if (BusinessLayer.Validations.CLS_RequestValidations_BAL.StopChecking(satRequest, verification))
                        break;

                    // Together the two limit checks cover scheduled requests whether or not they
                    // are checks, and fire only while the verification still reports -1 CFDIs.
                    // They set imported to -1 with a stop reason showing the limit divided by two
                    // as hours. Unscheduled requests never leave the loop here, so KeepChecking,
                    // StopChecking or an exception ends their polling.
                    if (satRequest.NumVerificaciones >= MaxIntentsCFDI)
                    {
                        if (verification.NumeroCFDIs.Equals(-1) && userRequest.IsScheduled && !userRequest.IsACheck)
                        {
                            imported = -1;
                            stopReason = $"Tiempo de espera superado ({MaxIntentsCFDI / 2} Hr)";
                            break;
                        }
                    }

                    if (satRequest.NumVerificaciones >= MaxIntentsCFDI)
                    {
                        if (verification.NumeroCFDIs.Equals(-1) && userRequest.IsScheduled && userRequest.IsACheck)
                        {
                            imported = -1;
                            stopReason = $"Tiempo de espera superado ({MaxIntentsCFDI / 2} Hr)";
                            break;
                        }
                    }
                }

                // On a limit error the request is saved as Dividida with the verification's code,
                // and each date range becomes a child processed recursively. The children's tuples
                // come first, and this request's own tuple, appended last, counts only what it
                // imported itself.
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.DivideByLimitErrors(verification))
                {
                    List<DateRange> divisionFechasRango = RecalculateDates(satRequest, verification);

                    //solicitud original dividida
                    satRequest.CodEstatus = verification.CodEstatus;
                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Dividida;
                    satRequest.Id = SATRequestBAL.Save(satRequest);

                    verification.Id = VerificationBAL.Save(verification);

                    foreach (DateRange dr in divisionFechasRango)
                    {
                        CLS_SolicitudUsuario_Info newUserRequest = userRequest.Clone() as CLS_SolicitudUsuario_Info;
                        newUserRequest.Id = 0;
                        newUserRequest.IdInterno = Guid.NewGuid().ToString();
                        newUserRequest.FechaInicial = dr.StartDate;
                        newUserRequest.FechaFinal = dr.EndDate;

                        CLS_SolicitudInfo newSatRequest = BuildSATRequest(satRequest, dr.StartDate, dr.EndDate);
                        processedRequests.AddRange(DownloadAndImportMetadata(newSatRequest, newUserRequest));
                    }
                }

                // Same download sequence as the metadata flow. The value added to imported is the
                // number of rows ImportMetadata loaded from the package folder.
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.ReadyForDownload(satRequest, verification))
                {
                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Terminada;
                    satRequest.Mensaje = "Solicitud Terminada.";
                    satRequest.NumeroCFDIs = verification.NumeroCFDIs;
                    satRequest.Id = SATRequestBAL.Save(satRequest);
                    verification.Id = VerificationBAL.Save(verification);

                    string compressedFilePath = String.Empty;

                    // Retried once after 15 seconds when Error404InDownload matches the message;
                    // any other failure goes to the catch.
                    try
                    {
                        compressedFilePath = SendUserRequest.DownloadPackage(satRequest, verification);
                    }
                    catch (Exception ex) when (BusinessLayer.Validations.CLS_RequestValidations_BAL.Error404InDownload(ex.Message))
                    {
                        Thread.Sleep(15000);
                        compressedFilePath = SendUserRequest.DownloadPackage(satRequest, verification);
                    }

                    if (String.IsNullOrWhiteSpace(compressedFilePath))
                        throw new Exception("Los metadatos no fueron descargados");

                    imported += ImportMetadata(userRequest, satRequest, compressedFilePath);

                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    satRequest.Mensaje = "Solicitud Finalizada";
                    satRequest.NumeroCFDIs = verification.NumeroCFDIs;
                    satRequest.DownloadedMetadata = $"{verification.NumeroCFDIs}";
                    satRequest.DownloadedInvoices = $"{verification.NumeroCFDIs}";
                    satRequest.InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(verification.NumeroCFDIs, verification.NumeroCFDIs);
                    satRequest.ImportationPercentage = "100 %";
                    satRequest.Id = SATRequestBAL.Save(satRequest);

                    verification.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    verification.EstadoSolicitud = $"{(Int32)verification.EstatusAuditaNET}";
                    verification.Mensaje = "Solicitud Finalizada";
                    verification.Id = VerificationBAL.SaveVerificacionInfo(verification);

                    // Same parent-finalizing rule as the metadata flow: an all-Finalizado result
                    // from GetSATRequestsByParentID, including an empty one, finalizes the parent
                    // found by Padre.
                    if (!String.IsNullOrWhiteSpace(satRequest.Padre))
                    {
                        List<CLS_SolicitudInfo> related = SATRequestBAL.GetSATRequestsByParentID(satRequest);

                        if (related.Count == related.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                        {
                            CLS_SolicitudInfo parentInfo = SATRequestBAL.GetByIdGenerico(satRequest.Padre);

                            if (parentInfo != null)
                            {
                                parentInfo.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                                parentInfo.Mensaje = "Solicitud finalizada correctamente";

                                SATRequestBAL.Save(parentInfo);
                            }
                        }
                    }
                }

                // Finalizes with zero CFDIs and saves a structure-only Metadata table as the daily
                // record; imported keeps whatever value it already had.
                if (BusinessLayer.Validations.CLS_RequestValidations_BAL.DontGeneratePackages(verification))
                {
                    DataTable retailTable = new DataTable("Metadata");
                    SendUserRequest.CargarEstructuraTabla(retailTable);
                    SendUserRequest.SaveCfdiDiario(retailTable, userRequest, true);

                    satRequest.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    satRequest.Mensaje = "Solicitud Finalizada";
                    satRequest.NumeroCFDIs = 0;
                    satRequest.DownloadedMetadata = $"0";
                    satRequest.DownloadedInvoices = $"0";
                    satRequest.InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(0, 0);
                    satRequest.ImportationPercentage = "100 %";
                    satRequest.Id = SATRequestBAL.Save(satRequest);

                    verification.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    verification.EstadoSolicitud = $"{(Int32)verification.EstatusAuditaNET}";
                    verification.Mensaje = "Solicitud Finalizada";
                    verification.Id = VerificationBAL.SaveVerificacionInfo(verification);
                }

                // Adds one tuple per call for this request, after any children's tuples. A request
                // that was only polled and stopped reports (0, "").
                processedRequests.Add((imported, stopReason));
            }
            catch (Exception ex)
            {
                Int32 projectId = userRequest.IdProject;
                // Checks and CFDI runs log to separate per-project ids; the reported text keeps
                // only what follows the last ':' or '=', as in the metadata flow.
                String logFileId = userRequest.IsACheck ? $"DownloadAndImportMetadata-Checks-{projectId}" : $"DownloadAndImportMetadata-CFDI-{projectId}";

                Funciones.Log("DownloadAndImportMetadata: " + ex.Message, logFileId);

                var messages = ex?.Message?.Split(new String[] { ":", "=" }, StringSplitOptions.RemoveEmptyEntries)
                                          ?.ToList();

                processedRequests.Add((-2, messages?.LastOrDefault()?.Trim() ?? ex.Message));
            }

            return processedRequests;
        }

        /// <summary>
        /// Loads the extracted files from the folder holding the downloaded package, imports them
        /// as metadata for the project and saves them as a daily CFDI record. When AreDatesFlat
        /// holds or the request is a check, it also verifies cancellations on rows with Estatus 0.
        /// The work runs on a task that the caller waits on, any exception is carried out in
        /// ImportationResult and rethrown here, and the return value is the number of rows loaded.
        /// </summary>
        private int ImportMetadata(CLS_SolicitudUsuario_Info userRequest, CLS_SolicitudInfo satRequest, string zipFilePath)
        {
            var tasks = Task<ImportationResult>.Factory.StartNew(() =>
            {
                DataTable retailTable = null;
                DataTable purchaseTable = null;

                try
                {
                    string filesFolderPath = Path.GetDirectoryName(zipFilePath);
                    // Only the directory of the zip path is used; LoadFiles reads the files found
                    // in that folder.
                    retailTable = SendUserRequest.LoadFiles(filesFolderPath, 0);
                    MetadataBAL.ImportMetadata(retailTable, userRequest.IdProject);

                    // The daily record uses a separate user request with only the dates and
                    // comprobante type copied, and the method fixed to WebService over a
                    // DateRange. It is saved as a web-service download whatever the caller's
                    // ByWebScraping setting.
                    CLS_SolicitudUsuario_Info cfdiDiarioSolicitud = new CLS_SolicitudUsuario_Info
                    {
                        FechaInicial = userRequest.FechaInicial,
                        FechaFinal = userRequest.FechaFinal,
                        TipoComprobante = userRequest.TipoComprobante,
                        ByWebScraping = false,
                        DownloadMethod = GlobalEnums.DownloadMethod.WebService,
                        DownloadType = GlobalEnums.DownloadType.DateRange,
                    };

                    SendUserRequest.SaveCfdiDiario(retailTable, cfdiDiarioSolicitud, true);

                    if (Funciones.AreDatesFlat(userRequest.FechaInicial, userRequest.FechaFinal) || userRequest.IsACheck)
                    {
                        try
                        {
                            // When Select finds no rows, CopyToDataTable throws
                            // InvalidOperationException. This inner catch logs it, so an import
                            // with no Estatus 0 rows still succeeds. Only the Estatus, UUID and
                            // FechaCancelacion columns are passed on.
                            purchaseTable = retailTable.Select("Estatus = 0").CopyToDataTable().DefaultView.ToTable(false, new string[] { "Estatus", "UUID", "FechaCancelacion" });
                            if (purchaseTable != null && purchaseTable.Rows.Count > 0)
                            {
                                VerificarCancelados.VerifyAndUpdateCanceledMetadata(satRequest, purchaseTable);
                            }
                        }
                        catch (Exception ex)
                        {
                            Funciones.Log("VerifyAndUpdateCanceledMetadata msj: " + ex.Message, "ImportMetadata");
                        }
                    }

                    // Rows.Count is read when the result is built, before the finally block clears
                    // the table, so the count survives the cleanup.
                    return new ImportationResult(null, retailTable.Rows.Count);
                }
                catch (Exception ex)
                {
                    // A failure returns -1 together with the exception instead of throwing inside
                    // the task, so Wait below does not wrap it in an AggregateException.
                    return new ImportationResult(ex, -1);
                }
                finally
                {
                    ClearData(retailTable);
                    ClearData(purchaseTable);
                }
            });

            // Blocks the calling thread until the import finishes, so the import never overlaps
            // the caller's next step.
            tasks.Wait();

            // Rethrowing the stored exception lets the worker's catch mark the request Detenido or
            // report -2.
            if (tasks.Result.Exception != null) throw tasks.Result.Exception;

            return tasks.Result.Total;
        }
        #endregion

        /// <summary>
        /// Empties and disposes a table: rows are cleared, each column disposed, columns cleared,
        /// then the table disposed. A null table is ignored.
        /// </summary>
        private void ClearData(DataTable dataTable)
        {
            if (dataTable != null)
            {
                dataTable.Rows.Clear();
                foreach (DataColumn dataColumn in dataTable.Columns) dataColumn.Dispose();
                dataTable.Columns.Clear();
                dataTable.Dispose();
                dataTable = null;
            }
        }

        /// <summary>
        /// Carries the import task's outcome: Total is the loaded row count on success or -1 on
        /// failure, and Exception is set only on failure.
        /// </summary>
        private class ImportationResult
        {
            public int Total { get; set; }
            public Exception Exception { get; set; }

            public ImportationResult()
            {
            }

            public ImportationResult(Exception exception, int total)
            {
                Exception = exception;
                Total = total;
            }
        }
    }
}
