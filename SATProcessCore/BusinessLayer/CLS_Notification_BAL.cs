using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;
using LORVAVEX.PROCNASA.DataAccess;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The download center's notices: the daily one of the scheduled documents whose download
    /// failed, and the result of a document's cancellation verification. Each notice is kept for
    /// immediate sending through CLS_Notifications_BAL.
    /// </summary>
    public class CLS_Notification_BAL
    {
        public const string DownloadCenterErrorNotification = "NOTIFICACION_DOWNLOAD_CENTER_ERROR";

        private readonly CLS_StandardSchedulingDocument SchedulingDocumentBAL = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(""), new CLS_SchedulingCompanies_BAL(""), "");

        /// <summary>
        /// NOTIFICACION_DOWNLOAD_CENTER_ERROR: one notice with today's scheduled documents that ended
        /// in download error and were not notified yet; they are then marked as sent.
        /// </summary>
        public void CheckingSendingNotification(string NotificationKey)
        {
            if (NotificationKey != DownloadCenterErrorNotification)
                throw new ArgumentException("Notificación desconocida: " + NotificationKey);

            DateTime Today = Funciones.GetDateTimeNow().Date;
            List<CLS_SchedulingDocument_Info> Documents = SchedulingDocumentBAL.SchedulingDocument
                .GetScheduledDocumentsByDateRange(Today, Today.AddDays(1).AddSeconds(-1), new List<eStatus> { eStatus.DOWNLOAD_ERROR })
                .FindAll(x => !x.Sent);
            if (!Documents.Any())
                return;

            CLS_ResultadoProceso_Info Result = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_ERRORS")
            {
                Caption = "Descargas del centro de descargas con error",
                Description = string.Format("{0} documento(s) programado(s) no terminaron correctamente.", Documents.Count),
                Data0 = Documents.Count.ToString(),
                FieldsRelations = Documents.Select(x => new CLS_ResultadoProceso_Info.CLS_FieldRelation_Info
                {
                    DetData0 = x.DocumentKey,
                    DetData1 = x.SchedulingKey,
                    DetData2 = x.ExecutionDate.ToString("dd-MM-yyyy hh:mm:ss tt"),
                    DetData3 = x.Information ?? x.Result ?? string.Empty
                }).ToList()
            };
            Keep(Result);
            SchedulingDocumentBAL.SchedulingDocument.UpdateSentField(Documents, true);
        }

        /// <summary>
        /// The result of a document's cancellation verification, company by company; true once the
        /// notice is kept.
        /// </summary>
        public bool SendNotificationCancellation(CLS_SchedulingDocument_Info SchedulingDocument)
        {
            CLS_ResultadoProceso_Info Result = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_CANCELLATIONS")
            {
                Caption = "Verificación de cancelados",
                Description = SchedulingDocument.Information ?? string.Empty,
                Data0 = SchedulingDocument.SchedulingKey,
                Data1 = SchedulingDocument.Status.ToString(),
                SuccessExecution = SchedulingDocument.Status == eStatus.FINISHED,
                FieldsRelations = (SchedulingDocument.Companies ?? new List<CLS_SchedulingCompanies_Info>()).Select(x => new CLS_ResultadoProceso_Info.CLS_FieldRelation_Info
                {
                    DetData0 = x.Company,
                    DetData1 = x.Rfc,
                    DetData2 = x.Status.ToString(),
                    DetData3 = x.Result ?? x.Information ?? string.Empty
                }).ToList()
            };
            Keep(Result);
            return true;
        }

        /// <summary>
        /// The default notification groups (general, historics, download center), each with the
        /// default sender, in the system's table dbNOTIFICACIONES_GRUPOS (created the first time).
        /// A group already there keeps its sender and addresses.
        /// </summary>
        public void VerifyDefaultNotifications()
        {
            string Sql =
                "IF OBJECT_ID('dbNOTIFICACIONES_GRUPOS') IS NULL CREATE TABLE dbNOTIFICACIONES_GRUPOS (ID INT IDENTITY(1,1) PRIMARY KEY, " +
                "GRUPO NVARCHAR(100) NOT NULL, REMITENTE NVARCHAR(200), CORREOS NVARCHAR(MAX)); " +
                "IF NOT EXISTS (SELECT 1 FROM dbNOTIFICACIONES_GRUPOS WHERE GRUPO = @GRUPO) " +
                "INSERT INTO dbNOTIFICACIONES_GRUPOS (GRUPO, REMITENTE, CORREOS) VALUES (@GRUPO, @REMITENTE, '')";
            foreach (string Group in new[] { GeneralProperties.DefaultNotificationGroup, GeneralProperties.DefaultNotificationGroupHistoricals, GeneralProperties.DefaultNotificationGroupDownloadCenter })
            {
                SqlHelper.ExecuteDatatable(Sql, new Hashtable { { "@GRUPO", Group }, { "@REMITENTE", GeneralProperties.DefaultNotificationSender } },
                    LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
            }
        }

        private static void Keep(CLS_ResultadoProceso_Info Result)
        {
            CLS_Notifications_BAL NotificationsBAL = new CLS_Notifications_BAL();
            NotificationsBAL.EndProcess(NotificationsBAL.StartProcess(), Result, true);
        }
    }
}
