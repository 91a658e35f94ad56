/*
 * Finds invoices that the SAT reports as cancelled and marks them cancelled in the local metadata
 * and gMaestraSAT tables, either directly from rows it is given or by running a metadata analysis
 * per project, date range and invoice type. The daily scheduler, VerificarMetadatosCancelados,
 * picks the projects that are due, flags each one as executing and runs
 * SolicitarMetadatosCancelados on its own task. ProcessVerificationsCanceled and
 * RequestCanceledMetadata start the same work for one scheduled document or for projects picked by
 * a user. Every path funnels into VerificarCancelados, which reports failure as a message string
 * instead of throwing, and ends by writing a bitacora entry.
 */
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.BackgroundTask;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using static SATProcessCore.EntityObjects.Enums.SolicitudSAT;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATWSProcess;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using static ServerZeroCore.Global.Enumeradores;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SATProcessCore.EntityObjects.SATWSProcess;
using static SATProcessCore.EntityObjects.Enums.SolicitudSAT;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_MetadatosSAT_BAL;
using SATProcessCore.BusinessLayer.WebScraping;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;
using SATProcessCore.Global;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.DownloadCenter;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Keeps the connection strings, the verification log and an optional web-scraping helper for
    /// its whole life, so one instance is meant to serve one project.
    /// </summary>
    public class CLS_VerificarCancelados_BAL
    {
        /// <summary>
        /// Receives the step-by-step entries tied to a scheduling document and company RFC; only
        /// CheckCancelledWithHandlingErrors and ProcessVerificationsCanceled write to it.
        /// </summary>
        private LogVerificationCancelledBAL LogBAL;

        /// <summary>
        /// Stays null unless the constructor got a nonzero project id; the Recommended fallback and
        /// the WebScraping branch of CheckCancelledWithHandlingErrors call it, so those need an
        /// instance built with a project id.
        /// </summary>
        private CLS_PhpWebScraping_BAL PhpWebScraping;

        /// <summary>
        /// Database used for the metadata and gMaestraSAT updates and handed to the scraping
        /// helper.
        /// </summary>
        private string ConnectionString { get; set; }

        private string ConnectionStringCentral { get; set; }

        /// <summary>
        /// All arguments are optional, so a parameterless instance can still run the per-project
        /// paths, which take their connection from each Project.
        /// </summary>
        public CLS_VerificarCancelados_BAL(
            int ProjectId = 0,
            string ConnectionString = "",
            string ConnectionStringCentral = "")
        {
            // A null, empty or whitespace argument falls back to the system connection; the
            // central string falls back the same way.
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
            this.ConnectionStringCentral = string.IsNullOrWhiteSpace(ConnectionStringCentral) ? CONFIG.SystemConnectionString : ConnectionStringCentral;

            LogBAL = new LogVerificationCancelledBAL("");

            // Zero is the default for ProjectId, so passing no id skips building the scraping
            // helper.
            if (ProjectId != default)
            {
                PhpWebScraping = new CLS_PhpWebScraping_BAL(ProjectId, this.ConnectionString, this.ConnectionStringCentral);
            }
        }

        /// <summary>
        /// Marks every invoice that the metadata store lists as cancelled for the request's dates,
        /// invoice type and trimmed RFC, issuing one UPDATE per returned row.
        /// </summary>
        public void ActualizarCanceladosByMetadatos(CLS_SolicitudInfo solicitud)
        {
            try
            {
                var bal = new CLS_MetadatosSAT_BAL(ConnectionString);
                var start = solicitud.FechaInicial;
                var finish = solicitud.FechaFinal;
                var type = solicitud.InvoiceType;
                // Taken once, so every row updated in this call gets the same FHA_CAMBIO
                // timestamp.
                var updateTime = Funciones.GetDateTimeNow();
                var mdt = bal.GetCanceled(start, finish, type, solicitud.RFCSolicitante?.Trim());
                var sb = new StringBuilder();
                var columnCancellationDateName = "FechaCancelacion"; //CANCELLATIONDATE
                var cUUID = "UUID"; //UUID
                // An empty result table makes the loop do nothing and the method returns without
                // touching the database.
                foreach (DataRow row in mdt.Rows)
                {
                    sb.Clear();
                    // Stays the unquoted SQL keyword NULL when the row has no cancellation date;
                    // otherwise it becomes a quoted literal in yyyy-MM-dd HH:mm:ss form.
                    var cancellationDate = "NULL";
                    if (row[columnCancellationDateName] != DBNull.Value)
                    {
                        var date = Convert.ToDateTime(row[columnCancellationDateName].ToString());
                        cancellationDate = string.Format("'{0:yyyy-MM-dd HH:mm:ss}'", date);
                    }

                    sb.AppendLine("UPDATE gMaestraSAT");
                    sb.AppendLine("SET CanceladoSAT = 1");
                    // Single quotes in the user initials and in the UUID are doubled so they stay
                    // inside the SQL string literals.
                    sb.AppendLine(", ULTIMOUSR = '" + gUsuario.Iniciales?.Replace("'", "''") + "'");
                    sb.AppendLine(string.Format(", FHA_CAMBIO = '{0:yyyy-MM-dd HH:mm:ss}'", updateTime));
                    sb.AppendLine(", FechaCancelacionSAT = " + cancellationDate);
                    sb.AppendLine(string.Format("WHERE UUIDSAT = '{0}'", row[cUUID].ToString().Replace("'", "''")));
                    // Restricts the update to master rows with a positive NUM_DOC, so matching
                    // rows with zero or negative NUM_DOC are left unmarked.
                    sb.AppendLine("AND NUM_DOC > 0");
                    LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the cancelled rows returned by the web service and updates both the metadata table
        /// and gMaestraSAT for each UUID, touching only rows that are not yet marked. Errors on one
        /// UUID are ignored so the rest still run; any other failure is logged, not thrown.
        /// </summary>
        public void VerifyAndUpdateCanceledMetadata(CLS_SolicitudInfo satRequest, DataTable MetadataCanceledWS)
        {
            try
            {
                // With no cancelled rows, nothing is loaded from the database.
                if (MetadataCanceledWS.Rows.Count <= 0)
                    return;

                var bal = new CLS_MetadatosSAT_BAL(ConnectionString);
                var type = satRequest.InvoiceType;
                var lastUser = gUsuario.Iniciales;
                var from = satRequest.FechaInicial;
                var to = satRequest.FechaFinal;

                // Both lookups are done once before the loop and then filtered in memory per UUID,
                // instead of querying the database for each row.
                var metadataFromDatabase = bal.GetUUIDAndStatusMetadata(
                        type,
                        from,
                        to,
                        satRequest.RFCSolicitante?.Trim(),
                        MetadataCanceledWS
                        );

                var metadataCanceledSatCFDI = bal.GetUUIDSatAndCanceledSatCFDI(type, satRequest.RFCSolicitante?.Trim(), MetadataCanceledWS);

                foreach (DataRow rowWS in MetadataCanceledWS.Rows)
                {
                    var uuid = rowWS["UUID"].ToString();
                    // Kept as object because it is either DBNull or, after the next block, a
                    // quoted date string; the update methods receive it in that form.
                    object cancellationDateColumnWS = rowWS["FechaCancelacion"];

                    // Per-row guard: a bad date or a failed update for one UUID is swallowed and
                    // the loop moves on to the next UUID.
                    try
                    {
                        if (cancellationDateColumnWS != DBNull.Value)
                        {
                            var date = Convert.ToDateTime(cancellationDateColumnWS.ToString());
                            cancellationDateColumnWS = string.Format("'{0:yyyy-MM-dd HH:mm:ss}'", date);
                        }

                        // DataTable.Select returns every row whose UUID matches, so duplicates in
                        // the database are each updated.
                        if (metadataFromDatabase.Rows.Count > 0)
                            foreach (DataRow rowGmaestraBD in metadataFromDatabase.Select(
                                $"UUID = '{uuid}'"))
                            {
                                var status = Convert.ToInt32(rowGmaestraBD["Estatus"]);
                                var UUID = rowGmaestraBD["UUID"].ToString();

                                // Rows with Estatus 0 are skipped; every other status is sent to
                                // UpdateMetadataByUUID with the web service's cancellation date.
                                if (status != 0)
                                {
                                    bal.UpdateMetadataByUUID(UUID, lastUser, cancellationDateColumnWS);
                                }
                            }

                        // Same pattern for gMaestraSAT: the rows matching UUIDSAT are passed on,
                        // and ProcessUpdateCanceledCfdi decides which to change.
                        if (metadataCanceledSatCFDI.Rows.Count > 0)
                        {
                            var filterCfdiCanceledBD = metadataCanceledSatCFDI.Select($"UUIDSAT = '{uuid}'");
                            ProcessUpdateCanceledCfdi(bal, filterCfdiCanceledBD, lastUser, cancellationDateColumnWS);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("VerifyAndUpdateCanceledGmaestra msj: " + ex.Message, "VerifyAndUpdateCanceledGmaestra");
            }
        }

        /// <summary>
        /// Updates each given gMaestraSAT row whose CanceladoSAT is not 1, so rows already marked
        /// are not written again. A failure is logged and stops the remaining rows of this array
        /// only.
        /// </summary>
        private void ProcessUpdateCanceledCfdi(CLS_MetadatosSAT_BAL MetadataBAL, DataRow[] filterCfdiCanceledBD, string lastUser, object cancellationDateColumnWS)
        {
            try
            {
                foreach (DataRow rowCfdiBD in filterCfdiCanceledBD)
                {
                    var cancelStatus = Convert.ToInt32(rowCfdiBD["CanceladoSAT"]);
                    var UUIDSAT = rowCfdiBD["UUIDSAT"].ToString();

                    if (cancelStatus != 1)
                    {
                        MetadataBAL.UpdateGMaestraByUUID(UUIDSAT, lastUser, cancellationDateColumnWS);
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("ProcessUpdateCanceledCfdi msj: " + ex.Message, "ProcessUpdateCanceledCfdi");
            }
        }

        /// <summary>
        /// Runs the scheduler with a fixed 2:00 AM execution time.
        /// </summary>
        public void VerificarMetadatosCancelados(CancellationTokenSource MonitoringTokenSource)
        {
            var time = new DateTime(2000, 01, 01, 02, 00, 00); //<- 2:00 AM
            VerificarMetadatosCancelados(MonitoringTokenSource, time);
        }

        /// <summary>
        /// Scheduler pass: for each project the service user can see, asks the execution store
        /// whether its daily cancelled-invoice task is due and, if so, starts it in the background.
        /// Each project is handled in its own try, so one failing project does not stop the others.
        /// </summary>
        public void VerificarMetadatosCancelados(CancellationTokenSource MonitoringTokenSource, DateTime time)
        {
            CLS_Execution_BAL exec_bal = null;
            try
            {
                // The project list comes from the permissions of the configured service user, not
                // from the current caller.
                var pp = Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ServiceSettings.SourcePermissions).GetByUserInitials(CLS_ServiceSettings.ServiceUserInitials);
                exec_bal = new CLS_Execution_BAL();

                foreach (var iproject in pp.Projects)
                {
                    try
                    {
                        // Projects without a positive id are skipped.
                        if (iproject.Id <= 0) continue;

                        var task_info = new CLS_ScheduledTask_Info();
                        // One task key per project, so each project keeps its own last-run time
                        // and Executing flag.
                        task_info.Key = $"CANCELADOS_{iproject.Id}";
                        task_info.Periodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Diario;
                        task_info.Time = time;
                        var exec_info = exec_bal.IsTimeToExecuteTask(task_info);

                        // A project is skipped when no execution info comes back, when it is not
                        // yet due, or when a previous run is still flagged as executing.
                        if (exec_info == null || !exec_info.IsTimeToExecute || exec_info.Executing)
                            continue;

                        // The flag is saved before the task starts, so a scheduler pass that runs
                        // while this one is working sees Executing and does not start a second run
                        // for the same project.
                        exec_info.LastExecution = DateTime.Now;
                        exec_info.Executing = true;
                        exec_bal.SaveFile(exec_info);

                        // Each project runs on its own long-running task, so projects can be
                        // checked at the same time. If the token is already cancelled, the task
                        // never starts and the Executing flag is cleared again.
                        Task.Factory.StartNew(() =>
                        {
                            SolicitarMetadatosCancelados(iproject, exec_bal, exec_info);
                        }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default)
                        .ContinueWith(t =>
                        {
                            // Runs only when the task was cancelled; after a normal run,
                            // SolicitarMetadatosCancelados clears the flag in its own finally
                            // block.
                            try
                            {
                                exec_info.Executing = false;
                                exec_bal.SaveFile(exec_info);
                            }
                            catch (Exception ex)
                            {
                                Funciones.Log("Verificación de cancelados: " + ex.Message, EventLogEntryType.Error);
                            }
                        }, TaskContinuationOptions.OnlyOnCanceled);
                    }
                    catch (Exception ex)
                    {
                        Funciones.Log("Verificación de cancelados: " + ex.Message, EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("VerificarMetadatosCancelados: " + ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Checks cancelled invoices for one project from January 1 up to now, range by range and
        /// for both issued and received invoices. It always clears the Executing flag and writes a
        /// bitacora entry at the end, even on failure.
        /// </summary>
        private void SolicitarMetadatosCancelados(Project project, CLS_Execution_BAL exec_bal, CLS_Execution_Info exec_info)
        {
            // Initialised before the try so the finally block can record them; if the failure
            // happens before they are set, the bitacora gets DateTime.MinValue.
            DateTime start_date = DateTime.MinValue, end_date = DateTime.MinValue;
            try
            {
                var rango = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.MesesCompletos_SinFechasFuturas;

                //Creando la fecha de inicio...
                DateTime todayDate = DateTime.Now;
                start_date = new DateTime(todayDate.Year, 1, 1);
                // In January through April the previous year is included: a run in March starts at
                // January 1 of last year, a run in June starts at January 1 of this year.
                if (todayDate.Month <= 4) //Hasta abril se incluye también el año anterior
                    start_date = start_date.AddYears(-1);

                end_date = todayDate;

                var rangofechas = LORVAVEX.PROCNASA.Funciones.SplitDate(start_date, end_date, 100, rango);
                // Walks the split ranges from the last row to the first.
                for (int i = rangofechas.Rows.Count - 1; i >= 0; i--)
                {
                    var dr = rangofechas.Rows[i];
                    var StartDateValue = Convert.ToDateTime(dr["StartDate"]);
                    var EndDateValue = Convert.ToDateTime(dr["EndDate"]);
                    // Issued and received invoices each have their own try, so an error in one
                    // does not skip the other or the next range.
                    try
                    {
                        var error = VerificarCancelados(project, StartDateValue, EndDateValue, CLS_SatCfdiDiarioInfo.Tipo.Emitidos);
                        // VerificarCancelados returns an error message instead of throwing;
                        // turning it into an exception sends it to the same logging catch.
                        if (!string.IsNullOrEmpty(error)) throw new Exception(error);
                    }
                    catch (Exception ex)
                    {
                        Funciones.Log($"Verificar Emitidos Cancelados: ProjectId={project.Id}, ProjectName={project.Name}, FechaInicial={StartDateValue}, FechaFinal={EndDateValue}, Error={ex.Message}", EventLogEntryType.Error);
                    }

                    try
                    {
                        var error = VerificarCancelados(project, StartDateValue, EndDateValue, CLS_SatCfdiDiarioInfo.Tipo.Recibidos);
                        if (!string.IsNullOrEmpty(error)) throw new Exception(error);
                    }
                    catch (Exception ex)
                    {
                        Funciones.Log($"Verificar Recibidos Cancelados: ProjectId={project.Id}, ProjectName={project.Name}, FechaInicial={StartDateValue}, FechaFinal={EndDateValue}, Error={ex.Message}", EventLogEntryType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("SolicitarMetadatosCancelados: " + ex.Message, EventLogEntryType.Error);
            }
            finally
            {
                // Errors while saving the flag are ignored so the bitacora entry below is still
                // written.
                try
                {
                    exec_info.Executing = false;
                    exec_bal.SaveFile(exec_info);
                }
                catch { }
                SaveExecutionInBitacora(project, start_date, end_date);
            }
        }

        /// <summary>
        /// Runs the cancelled-invoice check for one scheduled document, month by month over the
        /// template's dates. It returns (successful checks, checks attempted): three months of type
        /// other than Emitidos or Recibidos count 6 attempts, and one check that throws leaves 5
        /// successes. On an error outside the checks it returns the counts reached so far.
        /// </summary>
        public (int, int) ProcessVerificationsCanceled(Project project, CLS_StandardSchedulingDocument StandardSchedulingDocumentBal, CLS_SchedulingDocument_Info SchedulingDocument, CLS_SchedulingCompanies_Info Company, CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFieldsInfo)
        {
            int NumVerificationsOk = 0;
            int NumVerifications = 0;
            try
            {
                var daterangeCollection = StandardSchedulingDocumentBal.GenerateDateRangeByMonth(DownloadCenterTemplateFieldsInfo.FechaInicial, DownloadCenterTemplateFieldsInfo.FechaFinal);
                // Reversed so the months are processed from the last generated range back to the
                // first.
                daterangeCollection.Reverse();

                foreach (var daterange in daterangeCollection)
                {
                    var InitialDate = daterange.StartDate;
                    var FinalDate = daterange.EndDate;
                    // TipoComprobante is held as a string; a value that is not numeric throws here
                    // and ends the whole method through the catch below.
                    var InvoiceTypeValue = Convert.ToInt32(DownloadCenterTemplateFieldsInfo.TipoComprobante);
                    var MethodDownloadValue = DownloadCenterTemplateFieldsInfo.MetodoDescarga;

                    switch (InvoiceTypeValue)
                    {
                        case (int)CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:

                            NumVerifications++;
                            CheckCancelledWithHandlingErrors(project, InitialDate, FinalDate, CLS_SatCfdiDiarioInfo.Tipo.Emitidos, SchedulingDocument, Company, MethodDownloadValue, ref NumVerificationsOk);
                            break;

                        case (int)CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:

                            NumVerifications++;
                            CheckCancelledWithHandlingErrors(project, InitialDate, FinalDate, CLS_SatCfdiDiarioInfo.Tipo.Recibidos, SchedulingDocument, Company, MethodDownloadValue, ref NumVerificationsOk);
                            break;

                        // Any other type value runs both kinds, so it adds 2 attempts per month.
                        default:

                            NumVerifications += 2;
                            CheckCancelledWithHandlingErrors(project, InitialDate, FinalDate, CLS_SatCfdiDiarioInfo.Tipo.Emitidos, SchedulingDocument, Company, MethodDownloadValue, ref NumVerificationsOk);
                            CheckCancelledWithHandlingErrors(project, InitialDate, FinalDate, CLS_SatCfdiDiarioInfo.Tipo.Recibidos, SchedulingDocument, Company, MethodDownloadValue, ref NumVerificationsOk);
                            break;
                    }
                }

                return (NumVerificationsOk, NumVerifications);
            }
            catch (Exception ex)
            {
                Funciones.Log("ProcessVerificationsCanceled: " + ex.Message, EventLogEntryType.Error);
                // The template's type string is parsed again to label the error entry with its
                // invoice type.
                LogBAL.PushLog(
                            SchedulingDocument.Id,
                            Company.Rfc,
                            (Tipo_Comprobante)Enum.Parse(typeof(Tipo_Comprobante), DownloadCenterTemplateFieldsInfo.TipoComprobante),
                            $"Proceso de verificaciones de cancelados",
                            false,
                            "ProcessVerificationsCanceled: " + ex.Message,
                            eLogType.Error, eLogLevel.UserAndSupport
                        );
                return (NumVerificationsOk, NumVerifications);
            }
            finally
            {
                // Runs on success and failure alike, recording the template's full date range.
                SaveExecutionInBitacora(project, DownloadCenterTemplateFieldsInfo.FechaInicial, DownloadCenterTemplateFieldsInfo.FechaFinal);
            }
        }

        /// <summary>
        /// User-started run over a chosen date range for a list of projects, reporting progress
        /// through the callback. The ranges are split once and reused for every project; each
        /// project and range checks issued then received invoices, and errors in one check are
        /// logged and the loop continues.
        /// </summary>
        public void RequestCanceledMetadata(List<Project> projects, DateTime startDate, DateTime endDate, CLS_BackgroundCallBack callBack)
        {
            DateTime start_date = startDate;
            DateTime end_date = endDate;
            Project project = null;

            try
            {
                // The CONTROLS event with false is paired with the true event in the finally
                // block, so controls are re-enabled however the run ends.
                callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLS", BoolValue = false });
                callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgGral = "Verificando Cancelados", MssgDet = "Iniciando proceso" });

                var rango = LORVAVEX.PROCNASA.Funciones.eSplitDateMode.MesesCompletos_SinFechasFuturas;

                // Splitting happens once, before the project loop, so every project is checked
                // over the same ranges.
                var rangofechas = LORVAVEX.PROCNASA.Funciones.SplitDate(start_date, end_date, 100, rango);
                foreach (var ip in projects)
                {
                    project = ip;
                    for (int i = rangofechas.Rows.Count - 1; i >= 0; i--)
                    {
                        var dr = rangofechas.Rows[i];
                        var StartDateValue = Convert.ToDateTime(dr["StartDate"]);
                        var EndDateValue = Convert.ToDateTime(dr["EndDate"]);
                        try
                        {
                            callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgGral = "Verificando emitidos cancelados", MssgDet = $"Fechas: {StartDateValue.ToShortDateString()} - {EndDateValue.ToShortDateString()}" });
                            var error = VerificarCancelados(ip, StartDateValue, EndDateValue, CLS_SatCfdiDiarioInfo.Tipo.Emitidos);
                            if (!string.IsNullOrEmpty(error)) throw new Exception(error);
                        }
                        catch (Exception ex)
                        {
                            Funciones.Log($"Verificar Emitidos Cancelados: ProjectId={ip.Id}, ProjectName={ip.Name}, FechaInicial={StartDateValue}, FechaFinal={EndDateValue}, Error={ex.Message}", "VerifyEmitedMetadata");
                        }

                        try
                        {
                            callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgGral = "Verificando recibidos cancelados", MssgDet = $"Fechas: {StartDateValue.ToShortDateString()} - {EndDateValue.ToShortDateString()}" });
                            var error = VerificarCancelados(ip, StartDateValue, EndDateValue, CLS_SatCfdiDiarioInfo.Tipo.Recibidos);
                            if (!string.IsNullOrEmpty(error)) throw new Exception(error);
                        }
                        catch (Exception ex)
                        {
                            Funciones.Log($"Verificar Recibidos Cancelados: ProjectId={ip.Id}, ProjectName={ip.Name}, FechaInicial={StartDateValue}, FechaFinal={EndDateValue}, Error={ex.Message}", "VerifyReceivedMetadata");
                        }
                    }
                }

                // FINISHED is sent even if some checks failed, because those errors were only
                // logged inside the loop.
                callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", MssgGral = $"Proceso finalizado correctamente." });
            }
            catch (Exception ex)
            {
                // Only failures outside the per-check try blocks arrive here and are reported with
                // the ERROR event.
                Funciones.Log("RequestCanceledMetadata: " + ex.Message, "RequestCanceledMetadata");
                callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = ex.Message });
            }
            finally
            {
                callBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLS", BoolValue = true });
                // Records only the last project reached. With an empty list project is still null,
                // and SaveExecutionInBitacora fails on project.Id inside its own try and only
                // logs.
                SaveExecutionInBitacora(project, start_date, end_date);
            }
        }

        /// <summary>
        /// Runs the metadata analysis for one project, date range and invoice type, then applies
        /// the cancellation check to its result. Returns an empty string on success and the
        /// exception message on failure, so callers test the string instead of catching.
        /// </summary>
        private string VerificarCancelados(Project project, DateTime InitialDate, DateTime FinalDate, CLS_SatCfdiDiarioInfo.Tipo TipoComprobante, CLS_SchedulingDocument_Info SchedulingDocument = null, CLS_SchedulingCompanies_Info Company = null)
        {
            try
            {
                var bal = new CLS_AnalisisMetadatos(project.EbookConnectionString)
                {
                    ConnectionString = project.EbookConnectionString,
                    ExecutionPath = AppDomain.CurrentDomain.BaseDirectory,
                    LogSubdir = $"CANCELADOS.{project.Id}",
                    InitialDate = InitialDate,
                    FinalDate = FinalDate,
                    Tipo = TipoComprobante,
                    SchedulingDocument = SchedulingDocument,
                    Company = Company
                };

                // Every invoice state is requested so the analysis result holds the data
                // VerificacionCancelados compares against.
                var result = bal.StartProcess(ConnectorSATCore.EntityObjects.Enumeradores.Estado_Comprobante.Todos, false);
                // Maps the daily CFDI type to the InvoiceType the verification expects: Emitidos
                // becomes sent invoices and everything else received invoices.
                var invoiceType = TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitidos ? InvoiceType.SentInvoices : InvoiceType.ReceivedInvoices;
                bal.VerificacionCancelados(project, invoiceType, result);

                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Writes a general bitacora entry for the current user with the project and the date range
        /// that was checked.
        /// </summary>
        private void SaveExecutionInBitacora(Project project, DateTime start_date, DateTime end_date)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Se ejecutó la verificación de cancelados de forma autompatica: ProjectId={0}, ProjectName={1}, FechaInicial={2}, FechaFinal={3}", project.Id, project.Name, start_date.ToString("yyyy-MM-dd HH:mm:ss"), end_date.ToString("yyyy-MM-dd HH:mm:ss"));
                new CLS_Bitacora().PushBitacora(gUsuario, CLS_BitacoraInfo.eType.General, sb.ToString(), "VerificacionCanceladosAuto");
            }
            catch (Exception ex)
            {
                // Errors are logged, not thrown, because this is called from finally blocks where
                // an exception would replace the original outcome.
                Funciones.Log("SaveExecutionInBitacora: " + ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Runs one check for one period and invoice type by the chosen download method and logs
        /// each step against the scheduling document and company. NumVerificationsOk goes up by one
        /// whenever no exception escapes, including a Web Service pass whose error was only logged
        /// as a warning and a downloadBy value that matches no case.
        /// </summary>
        private void CheckCancelledWithHandlingErrors(Project project, DateTime initialDate, DateTime finalDate, CLS_SatCfdiDiarioInfo.Tipo tipo, CLS_SchedulingDocument_Info SchedulingDocument, CLS_SchedulingCompanies_Info Company, eDownloadBy downloadBy, ref int NumVerificationsOk)
        {
            try
            {
                switch (downloadBy)
                {
                    // Recommended tries the Web Service first and falls back to PHP web scraping
                    // only when VerificarCancelados returns a message.
                    case eDownloadBy.Recommended:
                        var messageError = VerificarCancelados(project, initialDate, finalDate, tipo, SchedulingDocument, Company);
                        if (!String.IsNullOrEmpty(messageError))
                        {
                            LogBAL.PushLog(
                                SchedulingDocument.Id,
                                Company.Rfc,
                                (Tipo_Comprobante)tipo,
                                $"Verificando cancelados por Web Service tipo comprobante: {tipo}",
                                false,
                                messageError,
                                eLogType.Warning, eLogLevel.UserAndSupport
                            );

                            LogBAL.PushLog(
                                SchedulingDocument.Id,
                                Company.Rfc,
                                (Tipo_Comprobante)tipo,
                                $"Reintentado verificación por PHP WebScrapping tipo comprobante: {tipo}",
                                true,
                                $"Período {initialDate} al {finalDate}",
                                eLogType.Information, eLogLevel.UserAndSupport
                            );

                            // The invoice type is cast to InvoiceType by its underlying value.
                            var numRows = PhpWebScraping.DownloadAndImportXml(initialDate, finalDate, (InvoiceType)tipo, true);
                            // Zero or more imported rows count as a finished scraping and get the
                            // success entry; a negative count leaves only the earlier entries.
                            if (numRows >= 0)
                            {
                                LogBAL.PushLog(
                                    SchedulingDocument.Id,
                                    Company.Rfc,
                                    (Tipo_Comprobante)tipo,
                                    $"Finalizando correctamente la verificación por PHP WebScrapping tipo comprobante: {tipo}",
                                    true,
                                    $"Período {initialDate} al {finalDate}",
                                    eLogType.Information, eLogLevel.UserAndSupport
                                );
                            }
                        }
                        break;
                    // Web Service only: an error message is logged as a warning and there is no
                    // fallback.
                    case eDownloadBy.WebService:
                        var error = VerificarCancelados(project, initialDate, finalDate, tipo, SchedulingDocument, Company);
                        if (!String.IsNullOrWhiteSpace(error))
                        {
                            LogBAL.PushLog(
                                SchedulingDocument.Id,
                                Company.Rfc,
                                (Tipo_Comprobante)tipo,
                                $"Verificando cancelados por Web Service tipo comprobante: {tipo}",
                                false,
                                error,
                                eLogType.Warning, eLogLevel.UserAndSupport
                            );
                        }
                        break;
                    // Web scraping only, with start and finish entries around the import.
                    case eDownloadBy.WebScraping:

                        LogBAL.PushLog(
                                SchedulingDocument.Id,
                                Company.Rfc,
                                (Tipo_Comprobante)tipo,
                                $"Iniciando la verificación de cancelados por Web Scrapping tipo comprobante: {tipo}",
                                true,
                                $"Período {initialDate} al {finalDate}",
                                eLogType.Information, eLogLevel.UserAndSupport
                            );

                        var importedRows = PhpWebScraping.DownloadAndImportXml(initialDate, finalDate, (InvoiceType)tipo, true);
                        if (importedRows >= 0)
                        {
                            LogBAL.PushLog(
                                SchedulingDocument.Id,
                                Company.Rfc,
                                (Tipo_Comprobante)tipo,
                                $"Finalizando la verificación de cancelados por Web Scrapping tipo comprobante: {tipo}",
                                true,
                                $"Período {initialDate} al {finalDate}",
                                eLogType.Information, eLogLevel.UserAndSupport
                            );
                        }

                        break;
                }

                // Reached only when the chosen branch raised no exception.
                NumVerificationsOk += 1;
            }
            catch (Exception ex)
            {
                // Exceptions from the verification, the scraping or the log calls end here and are
                // recorded in both the event log and the verification log.
                Funciones.Log($"Verificar {tipo} Cancelados: ProjectId={project.Id}, ProjectName={project.Name}, FechaInicial={initialDate}, FechaFinal={finalDate}, Error={ex.Message}", EventLogEntryType.Error);
                LogBAL.PushLog(
                                SchedulingDocument.Id,
                                Company.Rfc,
                                (Tipo_Comprobante)tipo,
                                $"Verificando cancelados tipo comprobante: {tipo}",
                                false,
                                ex.Message,
                                eLogType.Error, eLogLevel.UserAndSupport
                            );
            }
        }
    }
}
