using System;
using System.Data;
using System.Reflection;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;
using Xunit;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// The notice of that code kept (dbNOTIFICACIONES) for the document, with the document's Sent.
        /// </summary>
        private static DataRow Notice(string Code, int Document)
        {
            return Query("SELECT N.TITULO, N.DESCRIPCION, N.DETALLE, D.Sent FROM dbNOTIFICACIONES N INNER JOIN SchedulingDocument D ON D.NUM_DOC = " + Document +
                " WHERE N.CODIGO = '" + Code + "' AND (N.DETALLE LIKE '%' + D.SchedulingKey + '%' OR N.DATA0 = D.SchedulingKey OR N.DATA2 = D.SchedulingKey)").Rows[0];
        }

        /// <summary>
        /// Drops the document, its companies and requests, which the download center would start again.
        /// </summary>
        private static void Forget(int Document)
        {
            Query(string.Format("DELETE FROM SolicitudUsuario WHERE ScheduledDocumentID = {0}; DELETE FROM SchedulingCompanies WHERE SchedulingDocumentId = {0}; DELETE FROM SchedulingDocument WHERE NUM_DOC = {0}", Document));
        }

        /// <summary>
        /// The notice of the day's download-center errors (task NOTIFICACION_DOWNLOAD_CENTER_ERROR)
        /// lists a document of today that ended in error and marks it as sent.
        /// </summary>
        [Fact]
        public void Notification_DownloadCenterErrorsOfTheDay()
        {
            Run(() =>
            {
                int document = Schedule(false, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31, 23, 59, 59));
                new CLS_SchedulingDocument_BAL("").UpdateStatus(document, eStatus.DOWNLOAD_ERROR);

                try
                {
                    new CLS_Notification_BAL().CheckingSendingNotification(CLS_Notification_BAL.DownloadCenterErrorNotification);

                    DataRow notice = Notice("DOWNLOAD_CENTER_ERRORS", document);
                    Assert.Equal("Descargas del centro de descargas con error", notice["TITULO"]);
                    Assert.Equal(true, notice["Sent"]);
                }
                finally
                {
                    Forget(document);
                }
            });
        }

        /// <summary>
        /// The check of the scheduled documents' requests (VerifyScheduledUserRequests): a CD_CFDI
        /// document whose request stopped with an internal error gets the notice that its
        /// verification could not be finished, naming its company, and is marked as sent.
        /// </summary>
        [Fact]
        public void Notification_IncorrectVerificationOfAScheduledDocument()
        {
            Run(() =>
            {
                int document = Schedule(false, new DateTime(2024, 4, 1), new DateTime(2024, 4, 30, 23, 59, 59));
                new CLS_SolicitudUsuario_BAL("").Save(new CLS_SolicitudUsuario_Info
                {
                    IdInterno = Guid.NewGuid().ToString(), IdProject = 1, IsScheduled = true, ScheduledDocumentID = document, Fecha = SATProcessCore.Global.Funciones.GetDateTimeNow(),
                    FechaInicial = new DateTime(2024, 4, 1), FechaFinal = new DateTime(2024, 4, 30, 23, 59, 59), TipoSolicitud = "CFDI",
                    EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido, Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError
                });
                // Started by the download center, as its request shows.
                Query(string.Format("UPDATE SchedulingDocument SET Status = {1} WHERE NUM_DOC = {0}; UPDATE SchedulingCompanies SET Status = {1} WHERE SchedulingDocumentId = {0}", document, (int)eStatus.INPROGRESS));

                // The projects of the service user, as the monitor keeps them, then its pass over the documents' requests.
                var monitor = Monitor(TaskCode.Projects, TaskCode.ScheduledDocumentStatus);
                FieldInfo verify = typeof(CLS_MonitorSolicitudesSat_BAL).GetField("Verify", BindingFlags.NonPublic | BindingFlags.Instance);
                verify.SetValue(monitor, Activator.CreateInstance(verify.FieldType));
                Pass(monitor, "VerifyProjects", false);
                try
                {
                    Pass(monitor, "VerifyScheduledUserRequests");

                    DataRow notice = Notice("METADATA_VERIFICATION_NOT_COMPLETED", document);
                    Assert.Contains("<li>Pruebas</li>", (string)notice["DESCRIPCION"]);
                    Assert.Equal(true, notice["Sent"]);
                }
                finally
                {
                    CLS_ServiceSettings.ProjectsMonitored.Clear();
                    Forget(document);
                }
            });
        }

        /// <summary>
        /// The check of cancelled CFDI finds a verification left in process before the service
        /// started whose period can't be verified today again: the document ends in error and
        /// its notice is kept with its company.
        /// </summary>
        [Fact]
        public void Notification_CancellationsVerificationLeftInProcess()
        {
            Run(() =>
            {
                DateTime start = SATProcessCore.Global.Funciones.GetDateTimeNow().AddMonths(-30);
                int document = Schedule("CD_VERIFICACION_CANCELADOS", false, start, start.AddMonths(29), eDownloadBy.WebService);
                new CLS_SchedulingDocument_BAL("").UpdateStatus(document, eStatus.INPROGRESS);

                Pass(Monitor(TaskCode.CanceledVerification), "ExecuteVerificationCancellationsTask");
                for (int i = 0; i < 60 && Query("SELECT 1 FROM SchedulingDocument WHERE Sent = 1 AND NUM_DOC = " + document).Rows.Count == 0; i++) Thread.Sleep(500);

                DataRow notice = Notice("DOWNLOAD_CENTER_CANCELLATIONS", document);
                Assert.Equal("Se intentó la verificación de cancelados pero no se pudo completar, se reintentará en la siguiente ejecución.", notice["DESCRIPCION"]);
                Assert.Contains("DetData0=\"Pruebas\"", (string)notice["DETALLE"]);
                Assert.Equal(true, notice["Sent"]);
            });
        }
    }
}
