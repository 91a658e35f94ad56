/*
 * Splits CFDI download requests into smaller date ranges so that each piece can be requested on
 * its own, and decides for each piece whether it goes through web scraping or the web service. For
 * a new user request, existing requests are reused if there are any. Otherwise the invoice count
 * is estimated from customer averages, daily records or metadata, and the range is divided against
 * the SAT limit. SplitBySATRequest instead halves a failed request recursively until every range
 * passes IsValidDate, then saves the pieces as children. On web-scraping paths,
 * SwitchDownloadMethod runs last: it checks the portal, then weighs the estimates of all of the
 * project's in-process user requests against a CFDI limit.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_EnvioSolicitudUsuario;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.DataLayer.Customers;
using SATProcessCore.BusinessLayer.Configuration.InvoiceVolume.Services;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.Miscellaneous;
using SATProcessCore.BusinessLayer.WebScraping;

namespace SATProcessCore.BusinessLayer.Divisions
{
    using DownloadCenter = SATProcessCore.EntityObjects.Enums.DownloadCenter;
    using DateRange = SATProcessCore.EntityObjects.Miscellaneous.DateRange;

    /// <summary>
    /// Each instance serves one project. Set IsDemo, DailyInvoices and SplitLevel before calling
    /// the split methods, because they are read at call time to replace database estimates with
    /// fixed ones, assign Guid ids with status 5000, and override the division limit.
    /// </summary>
    public class CLS_Division_BAL
    {
        private readonly CLS_EnvioSolicitudUsuario SendUserRequest;
        private readonly CLS_SolicitudUsuario_BAL UserRequestBAL;
        private readonly CLS_Solicitud_BAL SATRequestBAL;
        /// <summary>
        /// Loaded once in the constructor and may be null; every use goes through ?. with a
        /// fallback, TotalDivisiones to MaxLevelOfDivision and LimiteCfdi to 10000.
        /// </summary>
        private readonly IAutomaticDownloadParamsInfo AutomaticDownloadParams;
        private readonly CLS_MetadatosSAT_BAL MetadataBAL;

        /// <summary>
        /// Fallback limit on division level, used when neither a positive demo SplitLevel nor the
        /// project's TotalDivisiones applies. SplitBySATRequest refuses to split once the recorded
        /// level reaches the limit.
        /// </summary>
        public static readonly int MaxLevelOfDivision = 4;
        /// <summary>
        /// Cap on the count of valid leaf ranges that SplitDates accepts in one split; it is only
        /// checked while splitting spans shorter than one whole day.
        /// </summary>
        public static readonly int MaxDivisionsPerDay = 24;

        private string ConnectionString { get; set; }
        private string CentralConnectionString { get; set; }
        private  int ProjectId { get; set; }
        /// <summary>
        /// Invoices per day assumed in demo mode; CalculateDivisions multiplies this by the number
        /// of days instead of querying averages.
        /// </summary>
        public int DailyInvoices { get; set; }
        /// <summary>
        /// Demo-only replacement for the division limit, used only when IsDemo is set and the value
        /// is positive.
        /// </summary>
        public int SplitLevel { get; set; }
        public TimeSpan LifeHours { get; set; }
        public bool IsDemo { get; set; }

        public CLS_Division_BAL(int projectId, string connectionString, string centralConnectionString = "")
        {
            ProjectId = projectId;
            ConnectionString = connectionString;
            // A blank central connection string falls back to the global system connection string.
            // The central string, not the project one, serves user requests and download
            // parameters.
            CentralConnectionString = string.IsNullOrWhiteSpace(centralConnectionString) ? global::LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : centralConnectionString;
            SATRequestBAL = new CLS_Solicitud_BAL(ConnectionString);
            UserRequestBAL = new CLS_SolicitudUsuario_BAL(CentralConnectionString);
            // The sender gets both connection strings, and the application base directory as its
            // ExecutionPath.
            SendUserRequest = new CLS_EnvioSolicitudUsuario(ConnectionString, CentralConnectionString) { ExecutionPath = AppDomain.CurrentDomain.BaseDirectory };
            // The project's automatic download parameters are read once here; the result may be
            // null.
            AutomaticDownloadParams = new CLS_AutomaticDownloadParams2_BAL(CentralConnectionString).findOneByProjectId(projectId);
            MetadataBAL = new CLS_MetadatosSAT_BAL(ConnectionString);
        }

        public void SplitBySATRequest(CLS_SolicitudInfo satRequest)
        {
            try
            {
                // Compares the level from GetMaxLevelOfDivision with the allowed total. That total
                // is the demo SplitLevel when positive, else the project's TotalDivisiones, else
                // MaxLevelOfDivision.
                var maxLevelOfDivision = SATRequestBAL.GetMaxLevelOfDivision(satRequest);
                var totalDivisions = IsDemo && SplitLevel > 0 ? SplitLevel : AutomaticDownloadParams?.TotalDivisiones ?? MaxLevelOfDivision;

                // At or past the limit the request stays unsplit with code 1015 and a reschedule
                // message, and nothing is saved. Example: a recorded level of 4 against the
                // fallback limit of 4 stops here.
                if (maxLevelOfDivision >= totalDivisions)
                {
                    satRequest.Mensaje = "La solicitud ya no podra dividirse a sobrepasado el limite permitido, se reprogramara el periodo fallido";
                    satRequest.CodEstatus = "1015";
                    return;
                }

                var startDate = satRequest.FechaInicial;
                var endDate = satRequest.FechaFinal;
                var splitRequests = new List<CLS_SolicitudesDivididasInfo>();
                var numberOfDivisions = 0;
                // SplitDates adds every range it visits, valid or not, to splitRequests and counts
                // valid leaves in numberOfDivisions. Saving happens only after it returns, so an
                // exception anywhere in the recursion leaves nothing saved and ends as code 999.
                SplitDates(startDate, endDate, satRequest, splitRequests, ref numberOfDivisions);

                // Only entries flagged FechaValida become child requests; entries for ranges that
                // were split further stay in the list but are skipped. If a save fails partway,
                // earlier children remain saved and the catch reports 999.
                foreach (var reques in splitRequests.FindAll(x => x.FechaValida))
                {
                    BuildAndSaveSATRequest(satRequest, reques.FechaInicial, reques.FechaFinal);
                }

                // Code 1007 is set only on the in-memory parent; this method does not save the
                // parent itself.
                satRequest.Mensaje = "Se ha dividido la solicitud";
                satRequest.CodEstatus = "1007";
            }
            catch (Exception ex)
            {
                // Any failure, including the one-minute floor and the per-day cap thrown by
                // SplitDates, becomes code 999 with the exception text instead of propagating.
                satRequest.Mensaje = "Error interno: " + ex.Message;
                satRequest.CodEstatus = "999";
            }
        }

        private void SplitDates(DateTime startDate, DateTime endDate, CLS_SolicitudInfo satRequest, List<CLS_SolicitudesDivididasInfo> splitRequests, ref int numberOfDivisions)
        {
            try
            {
                // Each recursive call writes a log entry with the project, user-request and
                // request ids, under a name built from the project id.
                Funciones.Log($"SplitDates {satRequest.ProjectId}-{satRequest.IdSolicitudUsuario}-{satRequest.IdSolicitud} ", $"SplitDates-{satRequest.ProjectId}");
                var subtraction = endDate - startDate;

                // A range of one minute or less cannot be halved further. Recursion therefore ends
                // by throwing, which aborts the whole split, not just this branch.
                if (subtraction.TotalMinutes <= 1)
                {
                    throw new Exception("Se ha alcanzado el rango de tiempo minimo para la division actual (Menor o igual a un minuto)");
                }

                // Granularity is the largest unit the span exceeds: more than one day splits by
                // days, more than one hour by hours, otherwise by minutes. Example: 3 days gives
                // Days, 5 hours gives Hours, 40 minutes gives Minutes.
                var splitMode = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Minutes;
                // sameDate is true when the span holds at least one whole day (Days > 0); the
                // MaxDivisionsPerDay check below applies only when it is false.
                var sameDate = subtraction.Days > 0;
                // Each level halves the current range; finer pieces come from deeper recursion,
                // not from more pieces per level.
                var divisions = 2;
                if (subtraction.TotalDays > 1)
                {
                    splitMode = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Days;
                }
                else if (subtraction.TotalHours > 1)
                {
                    splitMode = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Hours;
                }

                var dateRanges = RecalculateDates(startDate, endDate, divisions, splitMode);
                foreach (var range in dateRanges)
                {
                    var request = new CLS_SolicitudesDivididasInfo() { IdSolicitud = satRequest.IdSolicitud };
                    var splitStartDate = range.StartDate;
                    var splitEndDate = range.EndDate;

                    // The user request is reloaded on every iteration and passed to IsValidDate
                    // together with the new request object. Only IdSolicitud is set here; the
                    // FechaValida flag and dates later read by SplitBySATRequest are left to
                    // IsValidDate, which receives this object.
                    CLS_SolicitudUsuario_Info userRequest = UserRequestBAL.getSolicitudUsuarioInfobyId(satRequest.IdSolicitudUsuario);

                    // A range that fails validation is still recorded, then split again. A range
                    // that passes is a leaf and increments the counter shared across the
                    // recursion.
                    if (!SendUserRequest.IsValidDate(splitStartDate, splitEndDate, userRequest, ConnectionString, request))
                    {
                        splitRequests.Add(request);

                        // The cap counts valid leaves from the whole recursion, not per branch,
                        // and is checked only for spans under a day. Example: while splitting a
                        // 12-hour range, an invalid sub-range met after 24 valid leaves throws and
                        // abandons the split.
                        if (!sameDate && numberOfDivisions >= MaxDivisionsPerDay)
                        {
                            throw new Exception($"Se ha excedido el máximo de divisiones por día.");
                        }

                        // Recursion depth is bounded by the one-minute floor above, since each
                        // call works on one half of its parent range.
                        SplitDates(splitStartDate, splitEndDate, satRequest, splitRequests, ref numberOfDivisions);
                    }
                    else
                    {
                        numberOfDivisions++;
                        splitRequests.Add(request);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void BuildAndSaveSATRequest(CLS_SolicitudInfo satRequest, DateTime startDate, DateTime endDate)
        {
            try
            {
                // BuildSATRequest copies neither status nor level, so Nueva and the parent's level
                // plus one are set here; the child is saved immediately, which gives it its Id.
                var newRequest = BuildSATRequest(satRequest, startDate, endDate);
                newRequest.EstatusAuditaNET = SolicitudSAT.Status.Nueva;
                newRequest.NivelDivision = satRequest.NivelDivision + 1;
                SaveSATRequest(newRequest);
            }
            catch (Exception)
            {
                // The parent is marked 999 before rethrowing; SplitBySATRequest's catch then also
                // replaces its message with the error text.
                satRequest.CodEstatus = "999";
                throw;
            }
        }

        private void SwitchDownloadMethod(List<CLS_SolicitudInfo> satRequests)
        {
            try
            {
                // When the portal still fails after IsPortalAvailable's retries, every request is
                // moved off scraping: its id is cleared and it is set to a web-service, date-range
                // download.
                if (!IsPortalAvailable())
                {
                    satRequests.ForEach(x =>
                    {
                        x.IdSolicitud = string.Empty;
                        x.ByWebScraping = false;
                        x.DownloadMethod = GlobalEnums.DownloadMethod.WebService;
                        x.DownloadType = GlobalEnums.DownloadType.DateRange;
                    });
                    return;
                }

                // The scraping limit comes from the project's service settings, with 10000 as
                // fallback. This source differs from the AutomaticDownloadParams LimiteCfdi used
                // in SplitByUserRequest.
                var webScrapigLimit = Global.CLS_ServiceSettings.DownloadParametersByProjectId(ProjectId)?.LimiteCfdi ?? 10000;
                var totalToDownload = 0;
                var solicitudesEnProceso = UserRequestBAL.GetCfdiUserRequestsInProcess(ProjectId);
                // First() needs a non-empty list. The first request's user-request id marks which
                // in-process user request is the one being built now.
                var parentIdRequest = satRequests.First().IdSolicitudUsuario;

                // With an empty list of in-process user requests, the requests are returned
                // unchanged, keeping the choices already made.
                if (solicitudesEnProceso != null && !solicitudesEnProceso.Any()) { return; }

                foreach (var solicitudEnProceso in solicitudesEnProceso)
                {
                    // For the user request being split, its in-memory, not yet saved list stands
                    // in for stored requests; other user requests are loaded by id and type.
                    var current = parentIdRequest.Equals(solicitudEnProceso.IdInterno, StringComparison.OrdinalIgnoreCase)
                        ? satRequests
                        : SATRequestBAL.GetAllSATRequestsByIDRequest(solicitudEnProceso.IdInterno, solicitudEnProceso.TipoSolicitud);

                    // Child requests, those with Padre set, are dropped so that only top-level
                    // ranges count. When current is the caller's list, the removal acts on that
                    // same list.
                    current?.RemoveAll(x => !string.IsNullOrWhiteSpace(x.Padre));

                    if (current.Any(x => x.ByWebScraping))
                    {
                        var esEmitido = solicitudEnProceso.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                        var startDate = solicitudEnProceso.FechaInicial;
                        var endDate = solicitudEnProceso.FechaFinal;
                        var metadataDescargada = solicitudEnProceso.DownloadedMetadata;
                        var esMismaFecha = Funciones.AreDatesFlat(startDate, endDate);

                        var requestCurrent = current?.FindAll(x => x.ByWebScraping == true);
                        if (requestCurrent?.Any() ?? false)
                        {
                            GlobalEnums.ValidationSource validationSource = GlobalEnums.ValidationSource.None;

                            // With metadata downloaded, the estimate comes from metadata when
                            // AreDatesFlat holds for the user request's dates, and from the master
                            // tables otherwise. Without metadata it falls back to customer
                            // averages.
                            validationSource = metadataDescargada ? (esMismaFecha ? GlobalEnums.ValidationSource.Metadata : GlobalEnums.ValidationSource.Master) : GlobalEnums.ValidationSource.Average;

                            // A single scraping request is estimated over the whole user-request
                            // range, while several are estimated range by range. Every in-process
                            // user request adds into the same total.
                            if (requestCurrent.Count == 1)
                            {
                                totalToDownload += CalculateTotalInvoices(startDate, endDate, esEmitido, validationSource);
                            }
                            else
                            {
                                foreach (var item in requestCurrent)
                                {
                                    startDate = item.FechaInicial;
                                    endDate = item.FechaFinal;
                                    totalToDownload += CalculateTotalInvoices(startDate, endDate, esEmitido, validationSource);
                                }
                            }
                        }
                    }
                }

                // An estimate of zero leaves every request as it was.
                if (totalToDownload <= 0) { return; }

                satRequests.ForEach(x =>
                {
                    // The test uses the combined total, so reaching the limit moves the whole list
                    // to the web service at once; requests already on the web service stay there
                    // with ids cleared. Example: limit 10000 and total 10400 means all use the web
                    // service; a total of 6000 lets scraping requests keep or get a Guid id.
                    if (totalToDownload >= webScrapigLimit || !x.ByWebScraping)
                    {
                        x.ByWebScraping = false;
                        if (!string.IsNullOrWhiteSpace(x.IdSolicitud)) { x.IdSolicitud = string.Empty; }
                        x.DownloadMethod = GlobalEnums.DownloadMethod.WebService;
                        x.DownloadType = GlobalEnums.DownloadType.DateRange;
                    }
                    else
                    {
                        x.ByWebScraping = true;
                        if (string.IsNullOrWhiteSpace(x.IdSolicitud)) { x.IdSolicitud = Guid.NewGuid().ToString(); }
                        x.DownloadMethod = GlobalEnums.DownloadMethod.WebScraping;
                        x.DownloadType = GlobalEnums.DownloadType.DateRange;
                    }
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// :: GENERA LAS DIVISIONES DE UNA SOLICITUD PADRE ::
        /// </summary>
        /// <param name="userRequest"></param>
        /// <returns></returns>
        public List<CLS_SolicitudInfo> SplitByUserRequest(CLS_SolicitudUsuario_Info userRequest, bool hasMetadata, DownloadCenter.eDownloadBy downloadBy)
        {
            // Existing requests for this user request, ignoring metadata-type ones, are returned
            // as they are, so repeated calls give the same list. Otherwise the range is cut by
            // SplitDate into the count from CalculateDivisions. The web-scraping path then passes
            // the result through SwitchDownloadMethod.
            try
            {
                var existingSatRequests = SATRequestBAL.GetAllSATRequestsByIDRequest(userRequest.IdInterno);
                existingSatRequests.RemoveAll(x => x.TipoSolicitud == "Metadatos");
                if (existingSatRequests.Any()) { return existingSatRequests; }

                var satRequests = new List<CLS_SolicitudInfo>();
                if (hasMetadata) { satRequests = SplitUserRequestByMetadata(userRequest); }
                var numberOfDivisions = CalculateDivisions(userRequest);
                satRequests = BuildSATRequestByDivision(userRequest, numberOfDivisions);
                if (downloadBy == DownloadCenter.eDownloadBy.WebScraping)
                { SwitchDownloadMethod(satRequests); }

                return satRequests;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// :: CALCULA LA CANTIDAD DE FACTURAS QUE SE ESTIMAN DESCARGAR DE ACUERDO A LA FUENTE SELECCIONADA ::
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="isEmited"></param>
        /// <param name="validationSource"></param>
        /// <returns></returns>
        public int CalculateTotalInvoices(DateTime startDate, DateTime endDate, bool isEmited, GlobalEnums.ValidationSource validationSource)
        {
            // Errors from any source are rethrown with a CalculateTotalInvoices prefix and the
            // original as inner exception. This includes an unsupported source such as None.
            try
            {
                switch (validationSource)
                {
                    case GlobalEnums.ValidationSource.Daily:
                        {
                            return CalculateTotalInvoicesByDaily(startDate, endDate, isEmited);
                        }
                    case GlobalEnums.ValidationSource.DailySquare:
                        {
                            return CalculateTotalInvoicesByDailySquare(startDate, endDate, isEmited);
                        }
                    case GlobalEnums.ValidationSource.Average:
                        {
                            return CalculateTotalInvoicesByAverage(startDate, endDate, isEmited);
                        }
                    case GlobalEnums.ValidationSource.Metadata:
                        {
                            return CalculateTotalInvoicesByMetadata(startDate, endDate, isEmited);
                        }
                    case GlobalEnums.ValidationSource.Master:
                        {
                            return CalculateTotalInvoicesByMaster(startDate, endDate, isEmited);
                        }
                    default:
                        throw new Exception("La fuente para validar no es valida");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CalculateTotalInvoices: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// :: CALCULA LAS DIVISIONES QUE SE REQUIEREN DE ACUERDO A LAS FUENTES Y A LA CANTIDAD MAXIMA POR RANGO ::
        /// </summary>
        /// <param name="userRequest"></param>
        /// <returns></returns>
        private int CalculateDivisions(CLS_SolicitudUsuario_Info userRequest)
        {
            // The result is the ceiling of the estimate over _LimiteCFDIsSAT, and at least 1.
            // Example: an estimate 2.5 times the limit gives truncation 2 plus 1 for the nonzero
            // remainder, so 3; an estimate of 0 returns 1. IEEERemainder can be negative, but it
            // is zero exactly when the estimate is a multiple of the limit.
            var days = Funciones.GetFixedTimeSpan(userRequest.FechaInicial, userRequest.FechaFinal).Days;
            var isEmited = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
            // Demo mode skips the database and uses days times DailyInvoices, where days is the
            // whole-day part from GetFixedTimeSpan.
            var totalInvoices = IsDemo ? days * DailyInvoices : CalculateTotalInvoices(userRequest.FechaInicial, userRequest.FechaFinal, isEmited, GlobalEnums.ValidationSource.Average);
            double divisions = (double)totalInvoices / CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT;
            double remainder = Math.IEEERemainder(totalInvoices, CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT);
            var result = Convert.ToInt32(Math.Truncate(divisions)) + (remainder == 0 ? 0 : 1);

            return divisions != 0 ? result : 1;
        }

        private int CalculateTotalInvoicesByAverage(DateTime startDate, DateTime endDate, bool isEmited)
        {
            // Fractional days count here. In demo mode the average stays 0, so the estimate is 0.
            // Otherwise all customers are loaded and the one matching ProjectId is used:
            // TipoPromedio 1 selects the calculated average, any other value the configured one. A
            // missing customer or value gives 0.
            var subtraction = endDate - startDate;
            double average = 0;
            if (!IsDemo)
            {
                var customerService = string.IsNullOrEmpty(this.CentralConnectionString) ? new CustomersService(new CLS_Customer_DAL()) : new CustomersService(new CLS_Customer_DAL(CentralConnectionString));
                var customer = customerService.find()?.Find(x => x.ProjectId == ProjectId);
                if (isEmited)
                {
                    average = (customer?.TipoPromedio == 1 ? customer?.PromedioCalculadoEmitido : customer?.PromedioConfiguradoEmitido) ?? 0;
                }
                else
                {
                    average = (customer?.TipoPromedio == 1 ? customer?.PromedioCalculadoRecibido : customer?.PromedioConfiguradoRecibido) ?? 0;
                }
            }

            // The daily average is scaled by fractional days and rounded by Convert.ToInt32, with
            // negatives clamped to 0. Example: 120 per day over 2.5 days gives 300.
            var total = average * subtraction.TotalDays;
            return total < 0 ? 0 : Convert.ToInt32(total);
        }

        private int CalculateTotalInvoicesByDaily(DateTime startDate, DateTime endDate, bool isEmited)
        {
            var service = new CLS_SatCfdiDiario_BAL(ConnectionString);
            // The type argument is 0 for emitted and 1 for received, as in GetDaily; the estimate
            // is the sum of Cantidad over the daily records returned.
            return service.GetEntityObjectByRankType(startDate, endDate, Convert.ToInt32(!isEmited)).Sum(x => x.Cantidad);
        }

        private int CalculateTotalInvoicesByDailySquare(DateTime startDate, DateTime endDate, bool isEmited)
        {
            var bal = new SATProcessCore.BusinessLayer.SATProcess.CLS_CuadresDiariosBAL(ConnectionString);
            var result = bal.GetDailySquaringsByDates(startDate, endDate);

            // With no squarings the estimate is 0. Only rows with Estatus 0 are summed, taking
            // RecibidasMeta for received and EmitidasMeta for emitted.
            if (result == null || !result.Any()) { return 0; }
            var daisquaring = result.FindAll(x => x.Estatus == 0);

            if (!isEmited) { return daisquaring.Sum(x => x.RecibidasMeta); }

            return daisquaring.Sum(x => x.EmitidasMeta);
        }

        private int CalculateTotalInvoicesByMetadata(DateTime startDate, DateTime endDate, bool isEmited)
        {
            var metadaBal = new CLS_MetadatosSAT_BAL(ConnectionString);
            CLS_CompaniaBAL bal = new CLS_CompaniaBAL();
            bal.ConnectionString = ConnectionString;
            var compania = bal.GetCompaniaInfo();
            var rfc = compania?.Rfc;

            DataTable result = isEmited ? metadaBal.GetTableEmitidos(startDate, endDate, rfc, true) : metadaBal.GetTableRecibidos(startDate, endDate, rfc, true);
            // The query is scoped by the company RFC. An empty table makes SUM return DBNull,
            // which maps to 0.
            var currentCount = result.Compute("SUM(CANTIDAD)", string.Empty);
            return currentCount == DBNull.Value ? 0 : Convert.ToInt32(currentCount);
        }

        private int CalculateTotalInvoicesByMaster(DateTime startDate, DateTime endDate, bool isEmited)
        {
            var metadaBal = new CLS_MetadatosSAT_BAL(ConnectionString);
            CLS_CompaniaBAL bal = new CLS_CompaniaBAL();
            bal.ConnectionString = ConnectionString;
            var compania = bal.GetCompaniaInfo();
            var rfc = compania?.Rfc;

            // Same as the metadata estimate, but reading through the BD queries with the
            // connection string passed explicitly.
            DataTable result = isEmited ? metadaBal.ConsultarEmitidosBD(startDate, endDate, rfc, ConnectionString, true) : metadaBal.ConsultarRecibidosBD(startDate, endDate, rfc, ConnectionString, true);
            var currentCount = result.Compute("SUM(CANTIDAD)", string.Empty);
            return currentCount == DBNull.Value ? 0 : Convert.ToInt32(currentCount);
        }

        public bool DownloadByDateRange(DateTime startDate, DateTime endDate, bool isEmited)
        {
            var service = new CLS_SatCfdiDiario_BAL(ConnectionString);
            // True only when no daily record in the range has MasQuinientos set; an empty result
            // also gives true.
            return !service.GetEntityObjectByRankType(startDate, endDate, Convert.ToInt32(!isEmited)).Any(x => x.MasQuinientos);
        }

        /// <summary>
        /// :: CONSTRUYE UNA LISTA DE SOLICITUD POR DIVISION ::
        /// </summary>
        /// <param name="userRequest"></param>
        /// <param name="divisions"></param>
        /// <returns></returns>
        private List<CLS_SolicitudInfo> BuildSATRequestByDivision(CLS_SolicitudUsuario_Info userRequest, int divisions)
        {
            try
            {
                var companiaBal = new CLS_CompaniaBAL() { ConnectionString = ConnectionString };
                var companiaInfo = companiaBal.GetCompaniaInfo();
                // Spans whose whole-day part is at most 1, that is under two days, split by hours;
                // longer ones split by days. Example: 1 day 20 hours gives Hours; 2 days gives
                // Days.
                var splitMode = (userRequest.FechaFinal - userRequest.FechaInicial).Days <=1 ? LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Hours : LORVAVEX.PROCNASA.Funciones.eSplitDateMode.Days;
                var dates = LORVAVEX.PROCNASA.Funciones.SplitDate(userRequest.FechaInicial, userRequest.FechaFinal, divisions, splitMode);
                // SplitDate rows hold the start in column 0 and the end in column 1, read back
                // through their string form; having no rows is an error, not an empty result.
                if (dates.Rows.Count == 0) { throw new Exception("La lista de fechas esta vacia"); }
                var result = new List<CLS_SolicitudInfo>();

                foreach (DataRow item in dates.Rows)
                {
                    // The company RFC becomes the requester and, depending on TipoComprobante, the
                    // issuer or receiver, with the other left empty. Scraping requests get a Guid
                    // id up front, while web-service ones start empty.
                    var newRequest = new CLS_SolicitudInfo()
                    {
                        IdSolicitud = userRequest.ByWebScraping ? Guid.NewGuid().ToString() : string.Empty,
                        IdSolicitudUsuario = userRequest.IdInterno,
                        FechaSolicitud = Funciones.GetDateTimeNow(),
                        FechaInicial = Convert.ToDateTime(item[0].ToString()),
                        FechaFinal = Convert.ToDateTime(item[1].ToString()),
                        RFCSolicitante = companiaInfo.Rfc,
                        RFCEmisor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? companiaInfo.Rfc : "",
                        RFCReceptor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? companiaInfo.Rfc : "",
                        EstatusAuditaNET = SolicitudSAT.Status.Nueva,
                        TipoSolicitud = "CFDI",
                        ProjectId = userRequest.IdProject,
                        SplitByMetadata = false,
                        ByWebScraping = userRequest.ByWebScraping,
                    };

                    // Demo requests always get a Guid id and status 5000, whatever the scraping
                    // choice.
                    if (IsDemo)
                    {
                        newRequest.IdSolicitud = Guid.NewGuid().ToString();
                        newRequest.CodEstatus = "5000";
                    }
                    result.Add(newRequest);
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private CLS_SolicitudInfo BuildSATRequest(CLS_SolicitudInfo satRequest, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Children inherit the parent's RFCs and import flags. Padre records the parent's
                // IdSolicitud when it has one, which is how SwitchDownloadMethod leaves children
                // out of its totals.
                var newRequest = new CLS_SolicitudInfo()
                {
                    IdSolicitud = satRequest.ByWebScraping ? Guid.NewGuid().ToString() : string.Empty,
                    IdSolicitudUsuario = satRequest.IdSolicitudUsuario,
                    FechaSolicitud = Funciones.GetDateTimeNow(),
                    FechaInicial = startDate,
                    FechaFinal = endDate,
                    RFCSolicitante = satRequest.RFCSolicitante,
                    RFCEmisor = satRequest.RFCEmisor,
                    RFCReceptor = satRequest.RFCReceptor,
                    TipoSolicitud = "CFDI",
                    ImportClients = satRequest.ImportClients,
                    ImportEmployesProduct = satRequest.ImportEmployesProduct,
                    ImportEmployes = satRequest.ImportEmployes,
                    ImportProducts = satRequest.ImportProducts,
                    ImportSuplierProduct = satRequest.ImportSuplierProduct,
                    ImportSuppliers = satRequest.ImportSuppliers,
                    Padre = !string.IsNullOrWhiteSpace(satRequest.IdSolicitud) ? satRequest.IdSolicitud : string.Empty,
                    SplitByMetadata = satRequest.SplitByMetadata,
                    ByWebScraping = satRequest.ByWebScraping,
                };

                if (IsDemo)
                {
                    newRequest.IdSolicitud = Guid.NewGuid().ToString();
                    newRequest.CodEstatus = "5000";
                }
                return newRequest;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// :: GUARDAR EN BD UNA LISTA DE SOLICITUDES ::
        /// </summary>
        /// <param name="satRequests"></param>
        /// <returns></returns>
        public bool SaveSATRequests(List<CLS_SolicitudInfo> satRequests)
        {
            // Each request receives the Id returned by Save, in list order. The result is always
            // true; a failing save throws and leaves earlier requests saved.
            satRequests.ForEach((x) => x.Id = SATRequestBAL.Save(x));
            return true;
        }

        /// <summary>
        /// :: GUARDAR EN BD UNA SOLICITUD ::
        /// </summary>
        /// <param name="satRequest"></param>
        /// <returns></returns>
        public bool SaveSATRequest(CLS_SolicitudInfo satRequest)
        {
            satRequest.Id = SATRequestBAL.Save(satRequest);
            return true;
        }

        /// <summary>
        /// :: CONSTRUYE LA LISTA DE SOLICITUDES BASADOS EN LOS RANGOS DE FECHAS DE UN METADATO ::
        /// </summary>
        /// <param name="userRequest"></param>
        /// <returns></returns>
        private List<CLS_SolicitudInfo> SplitUserRequestByMetadata(CLS_SolicitudUsuario_Info userRequest)
        {
            try
            {
                var satRequests = new List<CLS_SolicitudInfo>();
                var metadataTable = new DataTable();
                CLS_CompaniaBAL bal = new CLS_CompaniaBAL();
                bal.ConnectionString = ConnectionString;
                var compania = bal.GetCompaniaInfo();
                var rfc = compania?.Rfc;

                if (userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
                {
                    metadataTable = MetadataBAL.GetTableEmitidos(userRequest.FechaInicial, userRequest.FechaFinal, rfc, true);
                }
                else
                {
                    metadataTable = MetadataBAL.GetTableRecibidos(userRequest.FechaInicial, userRequest.FechaFinal, rfc, true);
                }

                // No metadata rows yields an empty list rather than an error.
                if (metadataTable.Rows.Count == 0) { return new List<CLS_SolicitudInfo>(); }

                var metadataInvoices = metadataTable.Compute("SUM(Cantidad)", string.Empty);
                var invoiceCount = Convert.ToInt32(metadataInvoices == DBNull.Value ? 0 : metadataInvoices);

                // Over the SAT limit, the ranges come from the metadata rows; at or under it, one
                // request covers the whole user range. Both paths mark SplitByMetadata true.
                if (invoiceCount > CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT)
                {
                    satRequests = BuildSATRequestsByRange(userRequest, rfc, metadataTable);
                }
                else
                {
                    var newRequest = new CLS_SolicitudInfo()
                    {
                        IdSolicitud = userRequest.ByWebScraping ? Guid.NewGuid().ToString() : string.Empty,
                        IdSolicitudUsuario = userRequest.IdInterno,
                        FechaSolicitud = Funciones.GetDateTimeNow(),
                        FechaInicial = userRequest.FechaInicial,
                        FechaFinal = userRequest.FechaFinal,
                        RFCSolicitante = rfc,
                        RFCEmisor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? rfc : "",
                        RFCReceptor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? rfc : "",
                        EstatusAuditaNET = SolicitudSAT.Status.Nueva,
                        TipoSolicitud = "CFDI",
                        SplitByMetadata = true,
                        ByWebScraping = userRequest.ByWebScraping,
                        ProjectId = userRequest.IdProject,
                    };

                    if (IsDemo)
                    {
                        newRequest.IdSolicitud = Guid.NewGuid().ToString();
                        newRequest.CodEstatus = "5000";
                    }
                    satRequests.Add(newRequest);
                }

                return satRequests;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// :: CONSTRUYE LA LISTA DE SOLICITUDES BASADOS EN UN DETERMINADO RANGO DE FECHAS ::
        /// </summary>
        /// <param name="userRequest"></param>
        /// <param name="rfc"></param>
        /// <param name="metadataTable"></param>
        private List<CLS_SolicitudInfo> BuildSATRequestsByRange(CLS_SolicitudUsuario_Info userRequest, string rfc, DataTable metadataTable)
        {
            try
            {
                // A null or empty range list from GenerarRangosFechas is an error. Each range
                // becomes one CFDI request with the same RFC, scraping and demo handling as the
                // other builders.
                var ranges = SendUserRequest.GenerarRangosFechas(userRequest, metadataTable);
                if (ranges == null || !ranges.Any()) { throw new Exception("La lista de fechas esta vacia"); }
                var result = new List<CLS_SolicitudInfo>();
                foreach (var range in ranges)
                {
                    var newRequest = new CLS_SolicitudInfo()
                    {
                        IdSolicitud = userRequest.ByWebScraping ? Guid.NewGuid().ToString() : string.Empty,
                        IdSolicitudUsuario = userRequest.IdInterno,
                        FechaSolicitud = Funciones.GetDateTimeNow(),
                        FechaInicial = range.Inicial,
                        FechaFinal = range.Final,
                        RFCSolicitante = rfc,
                        RFCEmisor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? rfc : "",
                        RFCReceptor = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? rfc : "",
                        EstatusAuditaNET = SolicitudSAT.Status.Nueva,
                        TipoSolicitud = "CFDI",
                        SplitByMetadata = true,
                        ByWebScraping = userRequest.ByWebScraping,
                    };

                    if (IsDemo)
                    {
                        newRequest.IdSolicitud = Guid.NewGuid().ToString();
                        newRequest.CodEstatus = "5000";
                    }

                    result.Add(newRequest);
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// :: CALCULA NUEVAMENTE LOS RANGOS SOBRE LA BASE DE LAS DIVISIONES ::
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="divisions"></param>
        /// <param name="splitDateMode"></param>
        /// <returns></returns>
        private List<DateRange> RecalculateDates(DateTime startDate, DateTime endDate, int divisions, LORVAVEX.PROCNASA.Funciones.eSplitDateMode splitDateMode)
        {
            try
            {
                var result = new List<DateRange>();
                // SplitDate rows become DateRange values in order; any failure is rethrown with a
                // RecalculateDates prefix.
                var dates = LORVAVEX.PROCNASA.Funciones.SplitDate(startDate, endDate, divisions, splitDateMode);

                foreach (DataRow item in dates.Rows)
                {
                    result.Add(new DateRange(Convert.ToDateTime(item[0].ToString()), Convert.ToDateTime(item[1].ToString())));
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("RecalculateDates: " + ex.Message);
            }
        }

        public List<CLS_SolicitudInfo> SplitByUserRequest(CLS_SolicitudUsuario_Info userRequest, DownloadCenter.eProcessAs processAs, DownloadCenter.eDownloadBy downloadBy)
        {
            try
            {
                // As in the other overload, existing non-metadata requests short-circuit
                // everything, including the download-method decision.
                var existingSatRequests = SATRequestBAL.GetAllSATRequestsByIDRequest(userRequest.IdInterno);
                existingSatRequests.RemoveAll(x => x.TipoSolicitud == "Metadatos");
                if (existingSatRequests.Any()) { return existingSatRequests; }
                var satRequests = new List<CLS_SolicitudInfo>();
                // Daily backfill returns the division by invoice estimate and never weighs
                // scraping.
                if (processAs == DownloadCenter.eProcessAs.RELLENO_DIARIO)
                {
                    if (userRequest.DownloadedMetadata)
                    {
                        satRequests = SplitUserRequestByMetadata(userRequest);
                    }
                    var divisions = CalculateDivisions(userRequest);
                    satRequests = BuildSATRequestByDivision(userRequest, divisions);
                    return satRequests;
                }

                var dailyBAL = new CLS_SatCfdiDiario_BAL(ConnectionString);
                var scrapingBal = new CLS_ScrapingControl_BAL("");

                var esEmitido = userRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                var dias = Funciones.GetFixedTimeSpan(userRequest.FechaInicial, userRequest.FechaFinal).Days;

                // The CFDI allowance comes from AutomaticDownloadParams, defaulting to 10000. The
                // amount already downloaded, per the project's current scraping-control record, is
                // subtracted to get cfdisDisponibles.
                var limiteCFDI = AutomaticDownloadParams?.LimiteCfdi ?? 10000;
                
                var numberOfDivisions = CalculateDivisions(userRequest);
                var startDate = userRequest.FechaInicial;
                var endDate = userRequest.FechaFinal;
                var typeCFDI = Convert.ToInt32(userRequest.TipoComprobante);
                CLS_CompaniaBAL bal = new CLS_CompaniaBAL();
                bal.ConnectionString = ConnectionString;
                var rfc = bal.GetCompaniaInfo()?.Rfc;
                // When AreDatesFlat holds, the daily table is queried with Convert.ToInt32 of
                // TipoComprobante as the type; otherwise a per-day series is derived from
                // metadata.
                var diasCfdi = Funciones.AreDatesFlat(startDate, endDate) ? dailyBAL.GetEntityObjectByRankType(startDate, endDate, typeCFDI) : MetadataBAL.GetDailyByMetadata(startDate, endDate, esEmitido);
                // The report counts as full only when the number of entries equals the day count
                // from GetFixedTimeSpan. A full report's Cantidad sum becomes the total; otherwise
                // the customer-average estimate is used. Example: a 10-day range with 10 entries
                // is full, with 9 it is not.
                bool reporteLleno = diasCfdi.Any() && diasCfdi.Count == dias;
                var totalCFDIs = reporteLleno ? diasCfdi.Sum(x => x.Cantidad) : CalculateTotalInvoices(startDate, endDate, esEmitido, GlobalEnums.ValidationSource.Average);
                var cfdisDisponibles = limiteCFDI - scrapingBal.GetCurrentEntityObject(userRequest.IdProject).TotalDownloaded;

                // A full report splits along metadata ranges; otherwise the range is divided by
                // CalculateDivisions. Callers not using web scraping stop here.
                satRequests = reporteLleno ? SplitUserRequestByMetadata(userRequest) : BuildSATRequestByDivision(userRequest, numberOfDivisions);
                if (downloadBy != DownloadCenter.eDownloadBy.WebScraping) { return satRequests; }

                DataTable metadataInfo = null;
                if (reporteLleno)
                {
                    // The metadata table is loaded only for a full report, and the per-request
                    // checks below read it only then.
                    metadataInfo = esEmitido ? MetadataBAL.GetTableEmitidos(startDate, endDate, rfc, true) : MetadataBAL.GetTableRecibidos(startDate, endDate, rfc, true);
                }

                foreach (var satRequest in satRequests)
                {
                    var hasFactor500 = false;
                    var factor500 = 0;
                    var cfdiTotal = 0;
                    // With one request the flags cover the whole range. With several, each request
                    // uses only the days inside its own range, compared by date with the end day
                    // included.
                    if (satRequests.Count == 1)
                    {
                        hasFactor500 = diasCfdi.Any(x => x.MasQuinientos);
                        factor500 = reporteLleno ? Convert.ToInt32(metadataInfo.Compute("SUM(Cantidad)", string.Empty)) : -1;
                        cfdiTotal = reporteLleno ? diasCfdi.Sum(x => x.Cantidad) : -1;
                    }
                    else
                    {
                        DateTime start = satRequest.FechaInicial.Date;
                        DateTime end = satRequest.FechaFinal.Date;
                        // The filter keeps metadata rows whose Fecha lies between the start and
                        // end dates at midnight. CopyToDataTable throws when no row matches, which
                        // ends the whole call.
                        string filter = $"Fecha >= '{start:yyyy-MM-dd 00:00:00}' AND Fecha <= '{end:yyyy-MM-dd 00:00:00}'";
                        hasFactor500 = diasCfdi.FindAll(x => x.Fecha >= start && x.Fecha <= end).Any(x => x.MasQuinientos);
                        factor500 = reporteLleno ? Convert.ToInt32(metadataInfo.Select(filter).CopyToDataTable().Compute("SUM(Cantidad)", string.Empty)) : -1;
                        cfdiTotal = reporteLleno ? diasCfdi.FindAll(x => x.Fecha >= satRequest.FechaInicial.Date && x.Fecha <= satRequest.FechaFinal.Date).Sum(x => x.Cantidad) : -1;
                    }

                    // Scraping is chosen when the total fits the remaining allowance and either no
                    // day in range is flagged MasQuinientos, or the metadata sum equals the daily
                    // sum and both are positive. Without a full report both sums are -1, so any
                    // flagged day forces the web service. Example: allowance 7500 with total 8000
                    // means web service.
                    satRequest.ByWebScraping =
                        totalCFDIs <= cfdisDisponibles &&
                        (!hasFactor500 || (factor500 > 0 && cfdiTotal > 0 && factor500 == cfdiTotal));

                    // The id follows the choice: cleared for the web service, and a new Guid for
                    // scraping when none is set.
                    if (!satRequest.ByWebScraping) { satRequest.IdSolicitud = string.Empty; }
                    if (satRequest.ByWebScraping && string.IsNullOrWhiteSpace(satRequest.IdSolicitud)) { satRequest.IdSolicitud = Guid.NewGuid().ToString(); }
                }

                // SwitchDownloadMethod then reweighs these choices against all of the project's
                // in-process requests and may move them to the web service.
                SwitchDownloadMethod(satRequests);
                return satRequests;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public List<CLS_SatCfdiDiarioInfo> GetDaily(DateTime startDate, DateTime endDate, bool isEmited)
        {
            try
            {
                var daily = new CLS_SatCfdiDiario_BAL(ConnectionString);
                var result = new List<CLS_SatCfdiDiarioInfo>();
                var esMismaFecha = Funciones.AreDatesFlat(startDate, endDate);
                var tipoCFDI = isEmited ? 0 : 1;

                // Chooses the source the same way as SplitByUserRequest: the daily table when
                // AreDatesFlat holds, a metadata-derived series otherwise. Type 0 is emitted and 1
                // is received.
                return esMismaFecha ? daily.GetEntityObjectByRankType(startDate, endDate, tipoCFDI) : MetadataBAL.GetDailyByMetadata(startDate, endDate, isEmited);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public bool IsPortalAvailable()
        {
            // Up to three GET attempts, each with a five-minute timeout; a non-success status
            // counts as a failure. After every failure, the last included, the thread sleeps 20
            // seconds, so a fully failing check can block for about 16 minutes.
            var intentos = 3;
            var tiempoIntentos = 20;
            var url = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
            var isAvailable = false;
            while (intentos > 0)
            {
                try
                {
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        // Sets the process-wide ServicePointManager protocols to TLS 1.2 and 1.1
                        // on every attempt, not just for this client.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                        client.Timeout = TimeSpan.Parse("00:05:00");
                        // Blocks on .Result; the using disposes the client after each attempt.
                        var response = client?.GetAsync(url).Result;
                        response.EnsureSuccessStatusCode();
                    }
                    isAvailable = true;
                    break;
                }
                catch
                {
                    isAvailable = false;
                    Thread.Sleep(tiempoIntentos * 1000);
                }
                finally
                {
                    intentos--;
                }
            }
            return isAvailable;
        }
    }
}
