/*
 * Static predicates that decide each next step for a SAT download request from its status codes
 * and its AuditaNET status: whether to send, keep or stop polling, divide, download, or treat the
 * request as expired. Codes are trimmed and then compared as exact strings against fixed lists, so
 * a null code throws. DownloadMetadata checks the project's stored daily records to decide whether
 * a date range is already covered. ExpireRequest is the only method that changes its argument.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.BusinessLayer.Validations
{
    public static class CLS_RequestValidations_BAL
    {
        /// <summary>
        /// Used when the project has no download settings.
        /// </summary>
        private const int MetadataLifeHours = 2;

        private static readonly string Error404 = "404";

        private static readonly List<string> CertificateErrorCodes = new List<string> { "300", "301", "302", "303", "304", "305" };

        private static readonly List<string> DivisionErrorCodes = new List<string>() { "5002", "5003", "5008", "5009" };

        private static readonly string NoPackagesCode = "5004";

        private static readonly string ValidCode = "5000";



        public static bool SendSatRequest(CLS_SolicitudInfo satRequest)
        {
            // A blank status code means the request has not been sent to SAT yet.
            return string.IsNullOrWhiteSpace(satRequest.CodEstatus);
        }

        public static bool DownloadMetadata(CLS_SolicitudUsuario_Info userRequest)
        {
            try
            {
                var project = BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL
                                            .GetPermissionsInstance()
                                            .GetProjectById(userRequest.IdProject, "")
                                            ?.EbookConnectionString;

                if (project == null)
                {
                    // Both a missing project and a project with a null connection string lead
                    // here.
                    throw new Exception("No se encontro la informacion del proyecto");
                }

                var diario_bal = new SATWSProcess.CLS_SatCfdiDiario_BAL(project);
                var _duplicates = diario_bal.GetEntityObjectByRankType(userRequest.FechaInicial, userRequest.FechaFinal, (int)userRequest.TipoComprobante);
                // The added second makes an end time of 23:59:59 count its own day. For example,
                // day 1 at 00:00:00 through day 3 at 23:59:59 gives 3 days.
                var _days = (userRequest.FechaFinal.AddSeconds(1) - userRequest.FechaInicial).Days;

                // Returns true only when there are stored rows and their count equals the number
                // of days in the range. An empty range with no rows returns false.
                return _duplicates.Any() && _duplicates.Count == _days;
            }
            catch (Exception ex)
            {
                throw new Exception($"{nameof(DownloadMetadata)}: {ex.Message}", ex);
            }
        }

        public static bool HasCertificateErrors(CLS_SolicitudInfo satRequest)
        {
            return CertificateErrorCodes.Contains(satRequest.CodEstatus.Trim());
        }

        public static bool DivideByLimitErrors(CLS_VerificacionInfo verification)
        {
            // A request is split when its code is in the division list, or when SAT returned the
            // valid code but AuditaNET rejected the request.
            return DivisionErrorCodes.Contains(verification.CodEstatus.Trim()) ||
                  (verification.CodEstatus.Trim() == ValidCode && verification.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Rechazada);
        }

        public static bool DivideByRejected(CLS_VerificacionInfo verification)
        {
            // This is the non-rejected half of the no-packages code.
            // DontGeneratePackagesDueToWSError covers the rejected half, and DontGeneratePackages
            // covers both.
            return verification.CodEstatus.Trim().Equals(NoPackagesCode) && verification.EstatusAuditaNET != EntityObjects.Enums.SolicitudSAT.Status.Rechazada;
        }

        public static bool KeepChecking(CLS_VerificacionInfo verification)
        {
            // This is not the exact inverse of StopChecking, which also stops when the request
            // itself is Detenido.
            return verification.EstatusAuditaNET != EntityObjects.Enums.SolicitudSAT.Status.Terminada &&
                  verification.EstatusAuditaNET != EntityObjects.Enums.SolicitudSAT.Status.Rechazada;
        }

        public static bool StopChecking(CLS_SolicitudInfo satRequest, CLS_VerificacionInfo verification)
        {
            return verification.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Terminada ||
                  verification.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Rechazada ||
                  satRequest.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Detenido;
        }

        public static bool Error404InVerification(CLS_VerificacionInfo verification)
        {
            return verification.CodEstatus.Trim().Equals(Error404);
        }

        public static bool Error404InDownload(string message)
        {
            // This is a substring match, so any message containing "404" anywhere counts.
            return message.Contains(Error404);
        }

        public static bool DontGeneratePackages(CLS_VerificacionInfo verification)
        {
            return verification.CodEstatus.Trim().Equals(NoPackagesCode);
        }

        public static bool DontGeneratePackagesDueToWSError(CLS_VerificacionInfo verification)
        {
            return verification.CodEstatus.Trim().Equals(NoPackagesCode) && verification.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Rechazada;
        }

        public static bool ExpireRequest(CLS_SolicitudInfo satRequest)
        {
            var downloadSettings = Global.CLS_ServiceSettings.DownloadParametersByProjectId(satRequest.ProjectId);
            var span = Global.Funciones.GetDateTimeNow() - satRequest.FechaSolicitud;
            // With no settings the limit is 2 hours. A request 3 hours old expires, while one
            // exactly 2 hours old does not, because the comparison is strict.
            int lifeOfTheRequest = downloadSettings?.HorasDeVidaMetadatos ?? MetadataLifeHours;
            var expire = span.TotalHours > lifeOfTheRequest;

            if (expire)
            {
                // The request object is changed in place, so the caller must save it for the
                // expiry to be recorded.
                satRequest.EstatusAuditaNET = EntityObjects.Enums.SolicitudSAT.Status.Vencida;
                satRequest.CodEstatus = "1008";
                satRequest.Mensaje = "La solicitud se ha vencido";
                satRequest.NumeroCFDIs = -1;
            }

            return expire;
        }

        public static bool ReadyForDownload(CLS_SolicitudInfo satRequest, CLS_VerificacionInfo verification)
        {
            // Both the request and its verification must carry the valid code and be Terminada.
            return verification.CodEstatus.Trim().Equals(ValidCode) &&
                   verification.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Terminada &&
                   satRequest.CodEstatus.Trim().Equals(ValidCode) &&
                   satRequest.EstatusAuditaNET == EntityObjects.Enums.SolicitudSAT.Status.Terminada;
        }
    }
}
