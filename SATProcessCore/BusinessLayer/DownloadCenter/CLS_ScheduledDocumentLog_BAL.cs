using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Bitácora de las solicitudes de usuario de los documentos programados. Cada paso se escribe
    /// en el log del documento; con saveDb también se guarda en la base central (encabezado por
    /// solicitud y un detalle por paso).
    /// </summary>
    public class CLS_ScheduledDocumentLog_BAL
    {
        private readonly CLS_ScheduledDocumentLog_DAL ScheduledDocumentLogDAL;

        public CLS_ScheduledDocumentLog_BAL(string connectionString = "")
        {
            ScheduledDocumentLogDAL = new CLS_ScheduledDocumentLog_DAL(connectionString);
        }

        public CLS_ScheduledDocumentLog_Info SaveLog(CLS_SolicitudUsuario_Info userRequest, eLogType logType, string step, string message, bool saveDb, eLogLevel logLevel = eLogLevel.User)
        {
            // One timestamp fills both dates, so each detail records a single step, with Attempts
            // 1 and Processed true.
            DateTime now = Funciones.GetDateTimeNow();
            var detail = new CLS_ScheduledDocumentDetailLog_Info
            {
                InitialDate = now,
                EndDate = now,
                LogType = logType,
                Step = step,
                Attempts = 1,
                Message = message,
                Processed = true,
                LogLevel = logLevel
            };

            // The file log is always written, whether or not saveDb is set. Its second argument
            // combines the scheduled document id with the request's IdInterno.
            Funciones.Log($"[{logType}] {step}: {message}", $"ScheduledDocument-{userRequest.ScheduledDocumentID}-{userRequest.IdInterno}");

            CLS_ScheduledDocumentLog_Info log = null;
            if (saveDb)
            {
                // The header is found by the request's IdInterno. Repeated calls for one request
                // share that header and only add a detail each time.
                log = ScheduledDocumentLogDAL.GetByUserRequestGuid(userRequest.IdInterno);
                if (log == null)
                {
                    log = new CLS_ScheduledDocumentLog_Info { ScheduledDocumentId = userRequest.ScheduledDocumentID, UserRequestGuid = userRequest.IdInterno };
                    log.Id = ScheduledDocumentLogDAL.Insert(log);
                }
                detail.ScheduledDocumentLogId = log.Id;
                detail.Id = ScheduledDocumentLogDAL.InsertDetail(detail);
            }

            // Without saveDb, an unsaved header is built so the caller still gets this step's
            // detail. Its Id keeps its default value.
            log = log ?? new CLS_ScheduledDocumentLog_Info { ScheduledDocumentId = userRequest.ScheduledDocumentID, UserRequestGuid = userRequest.IdInterno };
            log.Details.Add(detail);
            return log;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_ScheduledDocumentLog_DAL.BookName, "1.0.0",
                CLS_ScheduledDocumentLog_Info.FieldNames.ScheduledDocumentId + "|Documento programado|NUMERO",
                CLS_ScheduledDocumentLog_Info.FieldNames.UserRequestGuid + "|Solicitud de usuario",
                CLS_ScheduledDocumentLog_Info.FieldNames.Sent + "|Enviado|SINO");
        }
    }
}
