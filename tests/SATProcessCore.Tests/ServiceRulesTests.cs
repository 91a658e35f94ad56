extern alias SATProcessWSStandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.SystemResources;
using SATProcessCore.BusinessLayer.Validations;
using SATProcessCore.Global;
using SATProcessCore.SATProcessWS;
using Xunit;
using Status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status;
using CLS_SolicitudUsuario_Info = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The rules the monitor's jobs rest on that need no database: what to do with a SAT request
    /// after its verification, when a stored procedure script replaces the installed one, whole-day
    /// ranges, the in-memory list of pending requests, the resources status file, and the scheduled
    /// documents kept on the central service.
    /// </summary>
    public class ServiceRulesTests
    {
        /// <summary>
        /// SAT's verification codes: 5002/5003/5008/5009 (limits) or an accepted request SAT then
        /// rejected split it; 5004 (no packages) splits it unless it was rejected, which is a SAT
        /// fault; 5000 with both sides Terminada is ready to download.
        /// </summary>
        [Theory]
        [InlineData("5002", Status.EnProceso, true, false, false, false)]
        [InlineData("5000", Status.Rechazada, true, false, false, false)]
        [InlineData("5004", Status.Terminada, false, true, false, false)]
        [InlineData("5004", Status.Rechazada, false, false, true, false)]
        [InlineData(" 5000 ", Status.Terminada, false, false, false, true)]
        [InlineData("5000", Status.EnProceso, false, false, false, false)]
        public void RequestValidations_DecideFromTheVerification(string Code, Status VerificationStatus, bool DivideByLimit, bool DivideByRejected, bool WSError, bool Ready)
        {
            CLS_VerificacionInfo verification = new CLS_VerificacionInfo { CodEstatus = Code, EstatusAuditaNET = VerificationStatus };
            CLS_SolicitudInfo request = new CLS_SolicitudInfo { CodEstatus = "5000", EstatusAuditaNET = Status.Terminada };

            Assert.Equal(DivideByLimit, CLS_RequestValidations_BAL.DivideByLimitErrors(verification));
            Assert.Equal(DivideByRejected, CLS_RequestValidations_BAL.DivideByRejected(verification));
            Assert.Equal(WSError, CLS_RequestValidations_BAL.DontGeneratePackagesDueToWSError(verification));
            Assert.Equal(Ready, CLS_RequestValidations_BAL.ReadyForDownload(request, verification));
        }

        /// <summary>
        /// A script replaces the installed procedure only when its [VERSION=...] is newer; an
        /// installed procedure without version is always replaced, a script without one never.
        /// </summary>
        [Theory]
        [InlineData("-- [VERSION=1.0.0.0]", "-- [VERSION=1.0.0.1]", true)]
        [InlineData("-- [VERSION=1.0.0.1]", "-- [VERSION=1.0.0.1]", false)]
        [InlineData("-- [VERSION=1.2.0.0]", "-- [VERSION=1.1.9.9]", false)]
        [InlineData("-- [VERSION=5.9.0.0]", "-- [VERSION=5.10.0.0]", true)]
        [InlineData("CREATE PROCEDURE dbo.X AS SELECT 1", "-- [VERSION=1.0.0.0]", true)]
        [InlineData("-- [VERSION=1.0.0.0]", "CREATE PROCEDURE dbo.X AS SELECT 1", false)]
        public void StoredProcedure_IsReplacedOnlyByANewerVersion(string Installed, string Script, bool Expected)
        {
            Assert.Equal(Expected, Funciones.RequireVersionUpdate(Funciones.GetVersionFromText(Installed), Funciones.GetVersionFromText(Script)));
        }

        /// <summary>
        /// Ranges are widened to whole days: 00:00:00 to 23:59:59.
        /// </summary>
        [Theory]
        [InlineData("2024-01-03 10:00:00", "2024-01-04 08:00:00", false, 48)]
        [InlineData("2024-01-03 00:00:00", "2024-01-03 23:59:59", true, 24)]
        [InlineData("2024-01-03 00:00:00", "2024-01-03 23:59:58", false, 24)]
        public void FlatDates_CoverWholeDays(string Start, string End, bool Flat, int Hours)
        {
            DateTime start = DateTime.Parse(Start), end = DateTime.Parse(End);
            Assert.Equal(Flat, Funciones.AreDatesFlat(start, end));
            Assert.Equal(TimeSpan.FromHours(Hours), Funciones.GetFixedTimeSpan(start, end));
            Assert.Equal(end.Date.AddDays(1).AddSeconds(-1), end.GetFlatEndDate());
        }

        /// <summary>
        /// The requests handed out for metadata are the waiting ones not yet checked and ready; a
        /// project's count is by priority.
        /// </summary>
        [Fact]
        public void PendingCfdiUserRequests_HandsOutOnlyTheReadyOnes()
        {
            // The list is internal to the service; it is reached as the monitor holds it, through its interface.
            IPendingUserRequests pending = (IPendingUserRequests)Activator.CreateInstance(typeof(IPendingUserRequests).Assembly.GetType("SATProcessCore.BusinessLayer.PendingCfdiUserRequests"));
            CLS_SolicitudUsuario_Info ready = new CLS_SolicitudUsuario_Info { Id = 1, IdInterno = "A", IdProject = 7, Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata };
            CLS_SolicitudUsuario_Info checkedOne = new CLS_SolicitudUsuario_Info { Id = 2, IdInterno = "B", IdProject = 7, CheckMetadatos = true, Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata };
            pending.Add(ready);
            pending.Add(checkedOne);

            Assert.Equal(new[] { ready }, pending.GetAll(true));
            Assert.Equal(2, pending.Count(7, ready.Priority));
            Assert.Same(checkedOne, pending.Find("B"));
            pending.Remove(checkedOne);
            Assert.Null(pending.Find("B"));
        }

        /// <summary>
        /// The resources status file (TEMP\RESOURCE_STATUS.json) is read back as it was written.
        /// </summary>
        [Fact]
        public void ResourcesStatusFile_IsReadBackAsWritten()
        {
            CLS_Resources_BAL resources = new CLS_Resources_BAL();
            resources.SaveFile(new List<CLS_VerifyResources.ResourceInfo>
            {
                new CLS_VerifyResources.ResourceInfo(CLS_VerifyResources.eResources.DATABASE) { Success = false, ErrorMessage = "Sin conexión" },
                new CLS_VerifyResources.ResourceInfo(CLS_VerifyResources.eResources.INTERNET) { Success = true }
            });

            List<CLS_VerifyResources.ResourceInfo> read = resources.ReadFile();

            Assert.Equal(new[] { CLS_VerifyResources.eResources.DATABASE, CLS_VerifyResources.eResources.INTERNET }, read.ConvertAll(x => x.Resource).ToArray());
            Assert.Equal(new bool?[] { false, true }, read.ConvertAll(x => x.Success).ToArray());
            Assert.Equal("Sin conexión", read[0].ErrorMessage);
        }

        /// <summary>
        /// A task header saved when the task starts is replaced when it is saved again at the end,
        /// and its project details go into the same day's log.
        /// </summary>
        [Fact]
        public void TaskLog_HeaderIsUpdatedAndDetailsAreAdded()
        {
            DateTime day = new DateTime(1999, 12, 31, 8, 0, 0);
            string file = new SATProcessCore.DataLayer.CLS_Bitacora_DAL().GetFileName(day);
            if (File.Exists(file)) File.Delete(file);

            SATProcessCore.EntityObjects.CLS_Bitacora_Info header = new SATProcessCore.EntityObjects.CLS_Bitacora_Info
            {
                GroupName = "Encabezado", ExecutionDate = day, ScheduledTaskKey = "TAREA", ExecutionKey = "EJEC-1", Description = "Cuadres Diarios"
            };
            CLS_Bitacora_BAL.Save(header);
            header.Success = true;
            header.Detalles = new List<SATProcessCore.EntityObjects.CLS_Bitacora_Info>
            {
                new SATProcessCore.EntityObjects.CLS_Bitacora_Info { GroupName = "Detalle", ExecutionDate = day, ScheduledTaskKey = "TAREA", ExecutionKey = "EJEC-1", IdProject = 7, Description = "Proyecto 7" }
            };
            CLS_Bitacora_BAL.Save(header);

            System.Data.DataTable log = new SATProcessCore.DataLayer.CLS_Bitacora_DAL().Load(day);
            Assert.Equal(2, log.Rows.Count);
            System.Data.DataRow savedHeader = log.Select("GroupName = 'Encabezado'")[0];
            Assert.True((bool)savedHeader["Success"]);
            Assert.Equal(7, (int)log.Select("GroupName = 'Detalle'")[0]["IdProject"]);
            Assert.Equal(new[] { "EJEC-1", "EJEC-1" }, new[] { (string)log.Rows[0]["ExecutionKey"], (string)log.Rows[1]["ExecutionKey"] });
            File.Delete(file);
        }

        /// <summary>
        /// A scheduled document sent to the central service (the endpoint of this test's
        /// configuration, served here by the service's stand-in) is found by its key and deleted.
        /// </summary>
        [Fact]
        public void CentralService_KeepsAndDeletesScheduledDocuments()
        {
            string data = Path.Combine(Path.GetTempPath(), "SATProcessWS-" + Guid.NewGuid().ToString("N"));
            int id, deleted;
            using (ServiceHost host = SATProcessWSStandIn::SATProcessWS.Program.Start(8660, data))
            {
                CLS_SATProcessWS central = new CLS_SATProcessWS("usuario", "clave");
                DateTime execution = new DateTime(2024, 3, 4, 22, 0, 0);
                CLS_SchedulingDocument_Info document = new CLS_SchedulingDocument_Info { SchedulingKey = "AGENDA-1", DocumentKey = "CD_CFDI", ExecutionDate = execution, Companies = new CLS_SchedulingCompanies_Info[0] };
                id = central.SaveScheduledDocument(document, new CLS_DownloadCenterTemplateFields_Info { Ejercicio = "2024" });
                deleted = central.DeleteScheduledDocument("AGENDA-1", execution);
            }

            Assert.True(id > 0);
            Assert.Equal(1, deleted);
            Directory.Delete(data, true);
        }
    }
}
