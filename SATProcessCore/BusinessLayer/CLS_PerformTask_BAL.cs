/*
 * Runs a service's scheduled jobs over every project a service user can reach, and logs each run
 * as one "Encabezado" header record plus per-project "Detalle" records that share one execution
 * key. The periodic jobs first check each project's FIEL expiry date, then request a daily CFDI
 * download or a weekly or monthly metadata review. The daily squaring job imports metadata-vs-CFDI
 * reconciliations for a date window. The fill job takes that squaring's per-project results and
 * schedules one-off download documents for days still marked incomplete. Header methods save the
 * header before working and again in a finally block, with an execution file whose attempt counter
 * is reset on success and incremented on failure.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Procesos;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using System;
using System.Collections.Generic;
using System.Linq;


namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// One instance represents one execution: its key is fixed when the instance is built, so every
    /// header and detail written through the same instance groups under one ExecutionKey, and a new
    /// instance starts a new group.
    /// </summary>
    public class CLS_PerformTask_BAL
    {
        public List<CLS_Bitacora_Info> BitacoraListInfo = new List<CLS_Bitacora_Info>();
        /// <summary>
        /// Each header-producing method replaces this with a fresh CLS_Execution_BAL at its start
        /// and uses it in its finally block to persist the execution info with its updated
        /// CurrentAttempt.
        /// </summary>
        public CLS_Execution_BAL ExecutionBal;
        /// <summary>
        /// Read in RepasoMetadatos, which adds its current value to a local result list once for
        /// every project that completes without an exception.
        /// </summary>
        private CLS_TaskResult_Info TaskResult_Info;

        /// <summary>
        /// Generated once per instance by Funciones.GenerateId and stamped as ExecutionKey on every
        /// header and detail record, so the records of one run can be matched together later.
        /// </summary>
        private string CurrentExecutionKey = Funciones.GenerateId();

        #region PERIODICAS

        /// <summary>
        /// Chooses the work by the task's periodicity: Diaria runs CreateDescargaDiaria, Semanal
        /// runs RepasoMetadatos one week back, and Mensual runs it one month back.
        /// ConfigurationInfo is not read by this method. The header is returned with its
        /// description but without a details list, because the per-project details are saved on
        /// their own by the called methods.
        /// </summary>
        public CLS_Bitacora_Info PerformTask(CLS_Task_Info ScheduledTaskInfo, CLS_Execution_Info ExecutionInfo, CLS_Configuration_Info ConfigurationInfo)
        {
            try
            {
                // A new execution BAL for each call, so the finally block below always has one to
                // persist ExecutionInfo with.
                ExecutionBal = new CLS_Execution_BAL();

                // Description is left empty here and filled in by the switch case that runs, just
                // before the header is first saved.
                CLS_Bitacora_Info BitacoraInfo = new CLS_Bitacora_Info()
                {
                    GroupName = "Encabezado",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = ScheduledTaskInfo.Key,
                    ExecutionKey = this.CurrentExecutionKey
                };

                // Errors from the chosen job are caught here and turned into a failed attempt;
                // they are not rethrown, so the caller still gets the header back.
                try
                {
                    //1-Unica, 2-Diaria, 3-Semanal, 4-Mensual
                    switch (ScheduledTaskInfo.Periodicity)
                    {
                        case ServerZeroCore.Global.Enumeradores.ePeriodicidad.Diaria:

                            BitacoraInfo.Description = "Tarea Diaria";
                            // The header is saved before the downloads start, so it exists even if
                            // the job fails partway. CreateDescargaDiaria catches errors for each
                            // project, so most failures land in detail records rather than here.
                            CLS_Bitacora_BAL.Save(BitacoraInfo);
                            CreateDescargaDiaria(ScheduledTaskInfo);
                            break;
                        case ServerZeroCore.Global.Enumeradores.ePeriodicidad.Semanal:

                            BitacoraInfo.Description = "Repaso Semanal";
                            CLS_Bitacora_BAL.Save(BitacoraInfo);
                            // RepasoMetadatos rethrows only errors that happen outside its
                            // per-project handling, with a "PerformRepasoMetadatos:" prefix; such
                            // an error reaches the catch below and counts as a failed attempt.
                            RepasoMetadatos(CLS_VerificacionCFDIBAL.TipoEjecucion.SemanaAtras, ScheduledTaskInfo.Key);
                            break;
                        case ServerZeroCore.Global.Enumeradores.ePeriodicidad.Mensual:

                            BitacoraInfo.Description = "Repaso Mensual";
                            CLS_Bitacora_BAL.Save(BitacoraInfo);
                            RepasoMetadatos(CLS_VerificacionCFDIBAL.TipoEjecucion.MesAtras, ScheduledTaskInfo.Key);
                            break;
                    }

                    // Reached only when the chosen branch finished without throwing, so
                    // CurrentAttempt counts consecutive failed runs and goes back to 0 after any
                    // good one.
                    ExecutionInfo.CurrentAttempt = 0;
                }
                catch (Exception)
                {
                    // Only the counter records the failure; the exception message is not written
                    // to the header or logged here.
                    ExecutionInfo.CurrentAttempt++;
                }
                finally
                {
                    // Runs on both paths, so the reset or incremented counter is persisted whether
                    // the job succeeded or failed.
                    ExecutionBal.SaveFile(ExecutionInfo);
                }

                return BitacoraInfo;
            }
            catch (Exception)
            {
                // Only errors outside the inner try reach the caller, for example a failure in
                // SaveFile inside the finally block.
                throw;
            }
        }

        /// <summary>
        /// Descargas Diarias
        /// </summary>
        public void CreateDescargaDiaria(CLS_Task_Info ScheduledTask)
        {
            // For each project visible to the service user's initials: checks the FIEL, reads the
            // company name, connects, and starts one metadata-plus-CFDI request that ends at
            // yesterday 23:59:59. Each project gets its own detail record, saved in the finally
            // block, with the exception message when something failed. An error in one project is
            // recorded in its detail and the loop goes on to the next project.
            foreach (Project ProjectInfo in CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(CLS_ServiceSettings.ServiceUserInitials, "").Projects)

            {
                // Waits 100 ms before handling each project.
                System.Threading.Thread.Sleep(100);

                string ConnectionString = ProjectInfo.EbookConnectionString;
                // Built before the try below, so an exception from this constructor is not
                // recorded in a detail record and leaves the loop, ending the remaining projects.
                CLS_EnvioSolicitudUsuario CLS_EnvioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(ConnectionString, "");

                // IdInterno and ProyectName are filled in only after the request is built. If the
                // FIEL check or the company lookup throws first, the saved detail carries only the
                // message.
                CLS_Bitacora_Info DetailInfo = new CLS_Bitacora_Info()
                {
                    GroupName = "Detalle",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = ScheduledTask.Key,
                    ExecutionKey = CurrentExecutionKey,
                    IdProject = ProjectInfo.Id,
                    Description = "TareaDiaria"
                };
                try
                {
                    CLS_FielTemporal_BAL CLS_FielTemporalBAL = new CLS_FielTemporal_BAL(ProjectInfo.EbookConnectionString);
                    CLS_FielTemporalInfo CLS_FielTemporalInfo = CLS_FielTemporalBAL.GetFIELInfo();

                    // DateTime.MinValue is how an unset expiry date shows up. Throwing here sends
                    // the message into the detail record and skips the request for this project.
                    if (CLS_FielTemporalInfo.ValidoHasta == DateTime.MinValue)
                    {
                        throw new Exception("Falta configurar la fecha de expiracion de la FIEL.");
                    }
                    else if (CLS_FielTemporalInfo.ValidoHasta.Date <= Global.Funciones.GetDateTimeNow().Date)
                    {
                        throw new Exception("La FIEL ha expirado o sido revocada.");
                    }


                    CLS_CompaniaBAL CLS_CompaniaBAL = new CLS_CompaniaBAL();
                    CLS_CompaniaBAL.ConnectionString = ConnectionString;
                    // The company info supplies the project name sent with the request:
                    // RazonSocial, or NombreComercial when RazonSocial is null or blank.
                    CLS_CompaniaInfo CLS_CompaniaInfo = CLS_CompaniaBAL.GetCompaniaInfo();

                    CLS_EnvioSolicitudUsuario.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
                    // Each connection uses a freshly generated GUID string as its identifier.
                    CLS_EnvioSolicitudUsuario.ServerZeroConnect(Guid.NewGuid().ToString());

                    int DaysAgo = ScheduledTask.DaysAgo;

                    // Yesterday is taken from the local clock (DateTime.Now), not from
                    // Funciones.GetDateTimeNow as in the FIEL check above.
                    DateTime dtFechaDayAgo = DateTime.Now.AddDays(-1);
                    // Converting yesterday to a short date string and back removes its time,
                    // leaving midnight. This round trip relies on the current culture's date
                    // format parsing back the same way.
                    DateTime StartDate = Convert.ToDateTime(dtFechaDayAgo.ToShortDateString());

                    // The window ends at yesterday 23:59:59.
                    DateTime EndDate = StartDate.Add(new TimeSpan(23, 59, 59));

                    // DaysAgo counts yesterday itself, so one day is taken off before going back.
                    // Example: DaysAgo 3 on day 10 gives StartDate day 9 00:00, DaysAgo becomes 2,
                    // and Fecha2 is day 7 00:00. The window is then days 7 to 9, three whole days.
                    // DaysAgo 0 or 1 both give yesterday alone.
                    if (DaysAgo > 0)
                        DaysAgo -= 1;

                    DateTime Fecha2 = StartDate.AddDays(-DaysAgo);

                    // Requests both Metadatos and CFDI with no checks done yet and 0% progress. It
                    // is marked as waiting, is sent in AuditaNetService mode, and carries a new
                    // internal GUID that also goes into the detail record.
                    CLS_SolicitudUsuario_Info infoSAT = new CLS_SolicitudUsuario_Info
                    {
                        IdInterno = Guid.NewGuid().ToString(),
                        Fecha = DateTime.Now,
                        FechaInicial = Fecha2,
                        FechaFinal = EndDate,
                        TipoSolicitud = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI.ToString(),
                        ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService,
                        EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                        Metadatos = true,
                        CFDI = true,
                        CheckMetadatos = false,
                        CheckCFDI = false,
                        CheckSolicitudesSAT = false,
                        PorcentajeDescarga = 0,
                        IdProject = ProjectInfo.Id,
                        NombreProyecto = !(String.IsNullOrWhiteSpace(CLS_CompaniaInfo.RazonSocial)) ? CLS_CompaniaInfo.RazonSocial : CLS_CompaniaInfo.NombreComercial,
                    };
                    // Copied before Start, so the detail record ties back to the request even when
                    // Start throws.
                    DetailInfo.IdInterno = infoSAT.IdInterno;
                    DetailInfo.ProyectName = infoSAT.NombreProyecto;

                    CLS_EnvioSolicitudUsuario.Start(infoSAT, true);
                }
                catch (Exception ex)
                {
                    // Only the message is recorded; this method never sets Success on the detail.
                    DetailInfo.Message = ex.Message.ToString();
                }
                finally
                {
                    // Saved for every project, whatever the outcome, under the shared execution
                    // key.
                    CLS_Bitacora_BAL.Save(DetailInfo);
                }
            }
        }

        /// <summary>
        /// For each project visible to the service user: checks the FIEL, configures a CFDI
        /// verifier with the project and system connection strings, and lets it compute a window of
        /// one week or one month back before starting it. Each project's detail is saved in the
        /// finally block, with the message on failure. Per-project errors do not stop the loop. The
        /// outer catch only sees errors such as a failure to load the project list.
        /// </summary>
        public void RepasoMetadatos(CLS_VerificacionCFDIBAL.TipoEjecucion TipoEjecucion, string ScheduledTaskKey)
        {
            try
            {
                DateTime Mi_Fecha1 = new DateTime();
                DateTime Mi_Fecha2 = new DateTime();
                List<CLS_TaskResult_Info> TaskResultsInfo = new List<CLS_TaskResult_Info>();

                // Projects come from CLS_ServiceSettings.ServiceUserInitials, the same source
                // CreateDescargaDiaria uses. PerformCierre and the later methods use
                // gUsuario.Iniciales instead.
                foreach (Project ProjectInfo in CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(CLS_ServiceSettings.ServiceUserInitials, "").Projects)
                {
                    CLS_Bitacora_Info DetailInfo = new CLS_Bitacora_Info()
                    {
                        GroupName = "Detalle",
                        ExecutionDate = DateTime.Now,
                        ScheduledTaskKey = ScheduledTaskKey,
                        ExecutionKey = CurrentExecutionKey,
                        IdProject = ProjectInfo.Id
                    };

                    try
                    {
                        string ConnectionString = ProjectInfo.EbookConnectionString;

                        CLS_FielTemporal_BAL CLS_FielTemporalBAL = new CLS_FielTemporal_BAL(ProjectInfo.EbookConnectionString);
                        CLS_FielTemporalInfo CLS_FielTemporalInfo = CLS_FielTemporalBAL.GetFIELInfo();

                        // Same FIEL rule as CreateDescargaDiaria: no expiry date, or an expiry on
                        // or before today, stops this project with a message in its detail.
                        if (CLS_FielTemporalInfo.ValidoHasta == DateTime.MinValue)
                        {
                            throw new Exception("Falta configurar la fecha de expiracion de la FIEL.");
                        }
                        else if (CLS_FielTemporalInfo.ValidoHasta.Date <= Global.Funciones.GetDateTimeNow().Date)
                        {
                            throw new Exception("La FIEL ha expirado o sido revocada.");
                        }


                        // The verifier is given both the project's ebook connection string and the
                        // system connection string from CONFIG.
                        CLS_VerificacionCFDIBAL VerificacionCFDIBAL = new CLS_VerificacionCFDIBAL(ConnectionString, CONFIG.SystemConnectionString);
                        CLS_CompaniaBAL CLS_CompaniaBAL = new CLS_CompaniaBAL();
                        CLS_CompaniaBAL.ConnectionString = ConnectionString;
                        CLS_CompaniaInfo CLS_CompaniaInfo = CLS_CompaniaBAL.GetCompaniaInfo();

                        VerificacionCFDIBAL.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
                        VerificacionCFDIBAL.ServerZeroConnect(Guid.NewGuid().ToString());

                        // The verifier is fully set up before the switch, with connection, send
                        // mode, execution type, project id and name, because the switch only
                        // computes dates and starts it.
                        VerificacionCFDIBAL.LoadConnectionString(ConnectionString);
                        VerificacionCFDIBAL.ModoDeEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService;

                        VerificacionCFDIBAL.TipoDeEjecucion = TipoEjecucion;
                        VerificacionCFDIBAL.ProjectID = ProjectInfo.Id;
                        // Same naming rule as the daily request: RazonSocial, or NombreComercial
                        // when RazonSocial is blank.
                        VerificacionCFDIBAL.ProjectName = !(String.IsNullOrWhiteSpace(CLS_CompaniaInfo.RazonSocial)) ? CLS_CompaniaInfo.RazonSocial : CLS_CompaniaInfo.NombreComercial;


                        // The review window is not computed here. CalcularFechaBySemanaAtras or
                        // CalcularFechaByMesAtras fill the verifier's FechaInicial and FechaFinal,
                        // and those go straight into Start. Any other TipoEjecucion leaves the
                        // description empty and starts nothing, but the detail is still saved.
                        switch (TipoEjecucion)
                        {
                            case CLS_VerificacionCFDIBAL.TipoEjecucion.SemanaAtras:
                                DetailInfo.Description = "Repaso Semanal";
                                VerificacionCFDIBAL.CalcularFechaBySemanaAtras();

                                DateTime StartDate = VerificacionCFDIBAL.FechaInicial;

                                Mi_Fecha1 = VerificacionCFDIBAL.FechaInicial;
                                Mi_Fecha2 = VerificacionCFDIBAL.FechaFinal;

                                VerificacionCFDIBAL.Start(Mi_Fecha1, Mi_Fecha2);
                                break;
                            case CLS_VerificacionCFDIBAL.TipoEjecucion.MesAtras:
                                DetailInfo.Description = "Repaso Mensual";
                                VerificacionCFDIBAL.CalcularFechaByMesAtras();

                                DateTime StartDate2 = VerificacionCFDIBAL.FechaInicial;

                                Mi_Fecha1 = VerificacionCFDIBAL.FechaInicial;
                                Mi_Fecha2 = VerificacionCFDIBAL.FechaFinal;

                                VerificacionCFDIBAL.Start(Mi_Fecha1, Mi_Fecha2);
                                break;
                        }

                        // Adds the TaskResult_Info field once for each project that got this far
                        // without an exception; the list is local to this call.
                        TaskResultsInfo.Add(TaskResult_Info);
                    }
                    catch (Exception ex)
                    {
                        // Only the message is stored; Success is not set on review details.
                        DetailInfo.Message = ex.Message;
                    }
                    finally
                    {
                        CLS_Bitacora_BAL.Save(DetailInfo);
                    }
                }
            }
            catch (Exception exo)
            {
                // Wraps the error with a method prefix; only the message is carried over, not the
                // original exception as inner exception.
                throw new Exception("PerformRepasoMetadatos: " + exo.Message);
            }
        }

        /// <summary>
        /// Runs the global metadata-vs-CFDI reconciliation for the task key through
        /// CLS_CuadreMetaVsCFDI_BAL. Once that returns, it adds one descriptive detail per project
        /// to the header's Detalles, which are saved with the header and not one by one.
        /// lightweightMode is passed to the reconciler and also picks the wording of the
        /// descriptions.
        /// </summary>
        public CLS_Bitacora_Info PerformCierre(CLS_Task_Info ScheduledTaskInfo, CLS_Execution_Info ExecutionInfo, bool lightweightMode)
        {
            try
            {
                ExecutionBal = new CLS_Execution_BAL();

                CLS_Bitacora_Info BitacoraInfo = new CLS_Bitacora_Info()
                {
                    GroupName = "Encabezado",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = ScheduledTaskInfo.Key,
                    ExecutionKey = CurrentExecutionKey,
                    Description = $"Cuadre de {(lightweightMode ? "SAT CFDI Diario" : "Metadatos")} vs CFDI",
                    IdProject = Convert.ToInt32(CONFIG.ProjectCode)
                };
                // First save, before the reconciliation, so a header exists even if the work
                // throws.
                CLS_Bitacora_BAL.Save(BitacoraInfo);

                try
                {
                    string ScheduledTaskKey = ScheduledTaskInfo.Key;

                    // The callback given to StartReconcileMetaVsCFDI returns immediately. The
                    // detail list below is built only after this call returns without throwing.
                    new CLS_CuadreMetaVsCFDI_BAL(ScheduledTaskKey) { LightweightMode = lightweightMode }.StartReconcileMetaVsCFDI(() =>
                    {
                        return;
                    });

                    // The counter is reset as soon as the reconciliation returns, before the
                    // per-project details are built.
                    ExecutionInfo.CurrentAttempt = 0;
                    BitacoraInfo.Detalles = new List<CLS_Bitacora_Info>();

                    foreach (Project ProjectInfo in CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance()
                        .GetByUserInitials(gUsuario.Iniciales, "").Projects)
                    {
                        // These details carry only a description such as "Cuadres Globales
                        // Ligeros" plus the project name; Success is not set on them. Every listed
                        // project gets one, whatever the reconciliation did for it.
                        CLS_Bitacora_Info DetailInfo = new CLS_Bitacora_Info()
                        {
                            GroupName = "Detalle",
                            ExecutionDate = DateTime.Now,
                            ScheduledTaskKey = ScheduledTaskKey,
                            ExecutionKey = CurrentExecutionKey,
                            IdProject = ProjectInfo.Id,
                            Description = $"Cuadres Globales {(lightweightMode ? "Ligeros" : "Completos")} {ProjectInfo.Name}"
                        };
                        BitacoraInfo.Detalles.Add(DetailInfo);
                    }
                }
                catch (Exception)
                {
                    ExecutionInfo.CurrentAttempt++;
                }
                finally
                {
                    // Second save of the same header, now carrying Detalles. It runs also after a
                    // failure, and then Detalles is null if the reconciliation threw.
                    CLS_Bitacora_BAL.Save(BitacoraInfo);
                    ExecutionBal.SaveFile(ExecutionInfo);
                }
                return BitacoraInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region UNICAS O CON PERIOCIDAD ACTIVADA

        /// <summary>
        /// Cuadre Diario
        /// </summary>
        /// <param name="scheduledTaskKey"> Clave de la tarea </param>
        public CLS_Bitacora_Info PerformDailySquares(string scheduledTaskKey, CLS_Execution_Info execution)
        {

            // For each project visible to gUsuario: reads the company RFC, picks a date window,
            // and runs two imports, the daily metadata-vs-CFDI squaring and the missing-CFDI list.
            // The detail is marked Success only when both returned blank strings. Details collect
            // in the header's Detalles, and the header's own Success is computed from them in the
            // finally block. PerformFillMissingPeriods later reads these details to decide which
            // projects it may fill.
            try
            {
                ExecutionBal = new CLS_Execution_BAL();

                // Header identity comes from CONFIG's project code and name, not from any single
                // project.
                CLS_Bitacora_Info bitacoraInfo = new CLS_Bitacora_Info
                {
                    GroupName = "Encabezado",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = scheduledTaskKey,
                    ExecutionKey = this.CurrentExecutionKey,
                    Description = $"Cuadres Diarios - [{CONFIG.ProjectCode} - {CONFIG.ProjectName}]",
                    IdProject = Convert.ToInt32(CONFIG.ProjectCode),
                };

                //Guarda la ejecución actual
                CLS_Bitacora_BAL.Save(bitacoraInfo);

                try
                {
                    //Setea como exitoso la descarga anterior
                    execution.CurrentAttempt = 0;

                    // Created before any project is handled, so the finally block always has a
                    // list to evaluate.
                    bitacoraInfo.Detalles = new List<CLS_Bitacora_Info>();

                    foreach (Project ProjectInfo in CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance()
                        .GetByUserInitials(gUsuario.Iniciales, "").Projects)
                    {
                        string ConnectionString = ProjectInfo.EbookConnectionString;


                        CLS_CompaniaBAL CLS_CompaniaBAL = new CLS_CompaniaBAL();
                        CLS_CompaniaBAL.ConnectionString = ConnectionString;
                        // The ?. gives a null RFC when no company info is returned. That null is
                        // passed to both imports and shows as blank in the description.
                        string projectRfc = CLS_CompaniaBAL.GetCompaniaInfo()?.Rfc;

                        CLS_Bitacora_Info DetailInfo = new CLS_Bitacora_Info()
                        {
                            GroupName = "Detalle",
                            ExecutionDate = DateTime.Now,
                            ScheduledTaskKey = scheduledTaskKey,
                            ExecutionKey = this.CurrentExecutionKey,
                            IdProject = ProjectInfo.Id,
                            Description = $"Cuadres Diarios - [{ProjectInfo.Id} - {ProjectInfo.Name} - {projectRfc}]"
                        };

                        // Window arithmetic uses Funciones.GetDateTimeNow, while record timestamps
                        // use DateTime.Now.
                        DateTime currentDate = Funciones.GetDateTimeNow();
                        DateTime startDate = DateTime.MinValue;

                        string successfullMetadataDailySquare = string.Empty;
                        string successfullCFDIDailySquare = string.Empty;

                        // On days 1–3 the squaring covers the previous two whole months. For
                        // example, on March 2 it runs from January 1 00:00 to February 28/29
                        // 23:59:59. An error is kept in the metadata result string, and the message
                        // below is always the fixed "first 3 days" text.
                        if (currentDate.Day <= 3)
                        {
                            try
                            {
                                startDate = currentDate.Date.AddMonths(-2);
                                // The start is day 1 of the month two back. The end, below, is
                                // built with DaysInMonth, so 28-, 29-, 30- and 31-day months all
                                // end on their last day at 23:59:59.
                                DateTime metadataSquareStartDate = new DateTime(startDate.Year, startDate.Month, 1, 0, 0, 0);
                                startDate = currentDate.Date.AddMonths(-1);
                                DateTime metadataSquareEndDate = new DateTime(startDate.Year, startDate.Month, DateTime.DaysInMonth(startDate.Year, startDate.Month), 23, 59, 59);

                                CLS_CuadresDiariosBAL cuadresDiariosBAL = new CLS_CuadresDiariosBAL(ConnectionString);
                                successfullMetadataDailySquare = cuadresDiariosBAL.ImportarCuadresDiariosMetadatosVsCFDIs(metadataSquareStartDate, metadataSquareEndDate, projectRfc, ConnectionString, ProjectInfo.Id);

                                CLS_CFDIsFaltantesBAL cfdisFaltantesBAL = new CLS_CFDIsFaltantesBAL(ConnectionString);
                                // Runs only if the metadata import did not throw. If either import
                                // throws, the catch puts the message into the metadata string and
                                // the CFDI string keeps what it had, usually empty.
                                successfullCFDIDailySquare = cfdisFaltantesBAL.ImportarCFDIsFaltantes(metadataSquareStartDate, metadataSquareEndDate, projectRfc, ConnectionString, ProjectInfo.Id);
                            }
                            catch (Exception ex)
                            {
                                successfullMetadataDailySquare = ex.Message;
                            }
                            // An empty result string means no error. If an exception occurs, its
                            // message makes the metadata result non-empty.
                            DetailInfo.Success = string.IsNullOrWhiteSpace(successfullMetadataDailySquare) && string.IsNullOrWhiteSpace(successfullCFDIDailySquare);
                            DetailInfo.Message = "Por convención, no se puede realizar el cuadre diario de los primeros 3 dias del mes en curso.";
                            // Unlike the later-day branch, this branch writes no row through
                            // InsertBitacora.
                            bitacoraInfo.Detalles.Add(DetailInfo);
                        }
                        else
                        {
                            // From day 4 on, the window runs from the first day of the previous
                            // month up to yesterday. Example: on the 15th, it is the 1st of last
                            // month 00:00 through the 14th 23:59:59. The value is built as today's
                            // midnight minus one second.
                            CLS_CuadresDiariosBAL cuadresDiariosBAL = new CLS_CuadresDiariosBAL(ConnectionString);
                            CLS_CFDIsFaltantesBAL cfdisFaltantesBAL = new CLS_CFDIsFaltantesBAL(ConnectionString);

                            startDate = currentDate.Date.AddMonths(-1);
                            DateTime metadataSquareStartDate = new DateTime(startDate.Year, startDate.Month, 1, 0, 0, 0);
                            DateTime metadataSquareEndDate = currentDate.Date.AddSeconds(-1);

                            // This branch has no try of its own. An exception from either import
                            // leaves the project loop for the outer catch, so the remaining
                            // projects are skipped and the attempt counter goes up.
                            successfullMetadataDailySquare = cuadresDiariosBAL.ImportarCuadresDiariosMetadatosVsCFDIs(
                                metadataSquareStartDate,
                                metadataSquareEndDate,
                                projectRfc,
                                ConnectionString,
                                ProjectInfo.Id);

                            successfullCFDIDailySquare = cfdisFaltantesBAL.ImportarCFDIsFaltantes(
                                metadataSquareStartDate,
                                metadataSquareEndDate,
                                projectRfc,
                                ConnectionString,
                                ProjectInfo.Id);

                            // Both imports report errors as text, and blank means success.
                            // Example: a metadata error "X" with a blank CFDI result gives Success
                            // false and the message "Error:\nX\n".
                            DetailInfo.Success = string.IsNullOrWhiteSpace(successfullMetadataDailySquare) && string.IsNullOrWhiteSpace(successfullCFDIDailySquare);
                            DetailInfo.Message = DetailInfo.Success ? "Proceso completado correctamente" : $"Error:\n{successfullMetadataDailySquare}\n{successfullCFDIDailySquare}";
                            // After this, InsertBitacora writes status 1 with "Importacion Ok" for
                            // the project whatever Success was.
                            bitacoraInfo.Detalles.Add(DetailInfo);

                            //Descargas relacionadas al actualizado.
                            InsertBitacora(ProjectInfo.Id, "Importacion Ok", 1);
                        }
                    }
                }
                catch (Exception)
                {
                    //Asigna algun error que haya sucedido.
                    execution.CurrentAttempt++;
                }
                finally
                {
                    // All over an empty list is true, so a run with no projects counts as
                    // successful. If the loop broke off early, only the details added so far
                    // decide the result.
                    bitacoraInfo.Success = bitacoraInfo.Detalles.All(x => x.Success);
                    //Guarda el registro de ejecución
                    CLS_Bitacora_BAL.Save(bitacoraInfo);
                    // Persists the counter: 0 after a full pass, incremented when the outer catch
                    // ran.
                    ExecutionBal.SaveFile(execution);
                }

                return bitacoraInfo;
            }
            catch (Exception)
            {
                // Only failures outside the inner try reach callers, such as the first header save
                // or the saves in the finally block.
                throw;
            }
        }

        /// <summary>
        /// Guarda las descargas ejecutadas actualmente.
        /// </summary>
        /// <param name="Estatus">1: Exito, 0: Error</param>
        public int InsertBitacora(int ProjectID, string MsgRespuesta, int Estatus)
        {
            // Builds one daily-squaring log row from the arguments plus the current time from
            // Funciones.GetDateTimeNow. It inserts the row through a BAL created with an empty
            // string and returns whatever Insert returns.
            try
            {
                CLS_BitacoraCuadresDiariosBAL BitacoraCuadresDiariosBAL = new CLS_BitacoraCuadresDiariosBAL("");
                CLS_BitacoraCuadresDiariosInfo BitacoraCuadresDiariosInfo = new CLS_BitacoraCuadresDiariosInfo();
                BitacoraCuadresDiariosInfo.ProjectID = ProjectID;
                BitacoraCuadresDiariosInfo.FechaDescarga = Funciones.GetDateTimeNow();
                BitacoraCuadresDiariosInfo.MsgRespuesta = MsgRespuesta;
                BitacoraCuadresDiariosInfo.Estatus = Estatus;

                return BitacoraCuadresDiariosBAL.Insert(BitacoraCuadresDiariosInfo);
            }
            catch (Exception ex)
            {
                // Re-throws with an "InsertBitacora:" prefix; only the message is kept, not the
                // inner exception.
                throw new Exception("InsertBitacora: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Descargas faltantes a partir del cuadre diario anterior.
        /// </summary>
        /// <param name="scheduledTaskKey">Clave de la tarea programada.</param>
        /// <returns>Registro de ejecución en la bitácora general del servicio.</returns>
        public CLS_Bitacora_Info PerformFillMissingPeriods(CLS_Bitacora_Info dailySquaringExecution, string scheduledTaskKey)
        {
            // Takes the daily-squaring header from PerformDailySquares and, for each project whose
            // squaring detail succeeded, looks at that window's daily squarings still marked
            // Estatus 0. For each such day it lists the missing UUIDs and schedules one-off
            // download documents, either carrying explicit UUID lists or a bare date range when
            // limits are exceeded. Days already covered by pending scheduled documents are
            // skipped. This method does not touch an execution attempt counter. Failures end up as
            // detail messages, and header Success is the AND of the details.
            try
            {
                ExecutionBal = new CLS_Execution_BAL();

                CLS_Bitacora_Info generalInfo = new CLS_Bitacora_Info()
                {
                    GroupName = "Encabezado",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = scheduledTaskKey,
                    ExecutionKey = this.CurrentExecutionKey,
                    Description = $"Cuadrar Periodos Faltantes - [{CONFIG.ProjectCode} - {CONFIG.ProjectName}]",
                    IdProject = Convert.ToInt32(CONFIG.ProjectCode),
                };

                //Guarda la ejecución actual
                CLS_Bitacora_BAL.Save(generalInfo);

                try
                {
                    generalInfo.Detalles = new List<CLS_Bitacora_Info>();

                    // Unlike the periodic methods, projects here come from the global user's
                    // initials.
                    ProjectPermission projectPermission = CLS_ProjectPermissionFactory_BAL
                        .GetPermissionsInstance()
                        .GetByUserInitials(gUsuario.Iniciales, "");
                    // These BALs are built once with empty-string arguments and shared by every
                    // project and every day in the loop below.
                    CLS_StandardSchedulingDocument standardSchedulingDocument = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(""), new CLS_SchedulingCompanies_BAL(""), "");
                    CLS_DownloadCenterTemplateFields_BAL downloadCenterTemplateFieldsBAL = new CLS_DownloadCenterTemplateFields_BAL("");
                    CLS_ScrapingControl_BAL scrapingControlBAL = new CLS_ScrapingControl_BAL("");
                    CLS_UUIDToDownload_BAL uuidsToDownloadBAL = new CLS_UUIDToDownload_BAL("");

                    // Same window as PerformDailySquares, so the squarings it imported are the
                    // ones found here. Example: on day 2 of a month the window covers the two
                    // previous whole months. On day 20 it runs from the 1st of last month 00:00 to
                    // the 19th 23:59:59.
                    DateTime currentDate = Funciones.GetDateTimeNow();
                    bool currentDateBeforeThirdDay = currentDate.Day <= 3;
                    DateTime fillStartDate = currentDate.Date.AddMonths(currentDateBeforeThirdDay ? -2 : -1);
                    DateTime fillStartPeriod = new DateTime(fillStartDate.Year, fillStartDate.Month, 1, 0, 0, 0);
                    DateTime fillEndDate = currentDate.Date.AddMonths(currentDateBeforeThirdDay ? -1 : 0);
                    DateTime fillEndPeriod = currentDateBeforeThirdDay
                        ? new DateTime(fillEndDate.Year, fillEndDate.Month, DateTime.DaysInMonth(fillEndDate.Year, fillEndDate.Month), 23, 59, 59)
                        : currentDate.Date.AddSeconds(-1);

                    // Count limit used only for days whose missing UUIDs all have Ubicacion 1;
                    // other days use a fixed limit of 1000.
                    int UuidLimit = Global.Funciones.GetMetadataLimitForFillingProcess();
                    bool SkipProcess = Funciones.SkipFillingProcess();
                    List<int> SkipIDs = Global.Funciones.GetProjectsToSkip();
                    // Skipping enabled with no project list means every project is skipped. The
                    // return still passes through the finally block, which saves the header with
                    // no details, and All over an empty list makes it a success.
                    if (SkipProcess && !SkipIDs.Any())
                    {
                        return generalInfo;
                    }

                    // Pending documents in the window are read once, before the loop. Documents
                    // created during this run are not added to this list, so the duplicate checks
                    // below only see documents that already existed.
                    var scheduledDocumentInformation = GetScheduledDocumentInformation(standardSchedulingDocument, downloadCenterTemplateFieldsBAL, projectPermission.Projects, fillStartPeriod, fillEndPeriod);

                    foreach (Project project in projectPermission.Projects)
                    {
                        try
                        {
                        var projectSettings = Global.CLS_ServiceSettings.DownloadParametersByProjectId(project.Id);
                        // The per-project download cap falls back to 10000 when the project has no
                        // download settings or its LimiteCfdi is null.
                        int downloadLimit = projectSettings?.LimiteCfdi ?? 10000;
                        string projectConnectionString = project.EbookConnectionString;
                        CLS_CompaniaBAL CLS_CompaniaBAL = new CLS_CompaniaBAL();
                        CLS_CompaniaBAL.ConnectionString = projectConnectionString;
                        string projectRfc = CLS_CompaniaBAL.GetCompaniaInfo()?.Rfc;

                        CLS_Bitacora_Info detailInfo = new CLS_Bitacora_Info()
                        {
                            GroupName = "Detalle",
                            ExecutionDate = DateTime.Now,
                            ScheduledTaskKey = scheduledTaskKey,
                            ExecutionKey = this.CurrentExecutionKey,
                            IdProject = project.Id,
                            Description = $"Cuadrar Periodos Faltantes - [{project.Id} - {project.Name} - {projectRfc}]"
                        };

                        // A project is processed unless skipping is on and its id is listed.
                        // Skipped projects add no detail at all, so they cannot turn the header's
                        // Success false.
                        if (!SkipProcess || !SkipIDs.Any(x => x == project.Id))
                        {
                            // Fills only projects whose detail in the given squaring run has
                            // Success true. A missing or failed squaring gives a detail with an
                            // explanation and Success left unset.
                            CLS_Bitacora_Info projectSquaringResult = dailySquaringExecution.Detalles.Find(x => x.IdProject == project.Id && x.Success);
                            if (projectSquaringResult == null)
                            {
                                detailInfo.Message = "Ocurrió un error en el calculo del cuadre diario del proyecto, por lo que no se puede ejecutar este proceso.";
                                generalInfo.Detalles.Add(detailInfo);
                            }
                            else
                            {
                                CLS_PhpWebScraping_BAL phpWebScrapingBAL = new CLS_PhpWebScraping_BAL(project.Id, projectConnectionString, "");
                                CLS_CuadresDiariosBAL cuadresDiariosBAL = new CLS_CuadresDiariosBAL(projectConnectionString);
                                CLS_CFDIsFaltantesBAL cfdisFaltantesMetaBAL = new CLS_CFDIsFaltantesBAL(projectConnectionString);
                                List<CLS_CuadresDiariosInfo> dailySquaringsInfo = cuadresDiariosBAL.GetDailySquaringsByDates(fillStartPeriod, fillEndPeriod);

                                // No squaring rows in the window is treated as success, and the
                                // message names the book that was read.
                                if (!dailySquaringsInfo.Any())
                                {
                                    detailInfo.Success = true;
                                    detailInfo.Message = $"Sin registros en el book {cuadresDiariosBAL.BookName}";
                                    generalInfo.Detalles.Add(detailInfo);
                                }
                                else
                                {
                                    bool detailError = false;
                                    // When every day is already Estatus 1 nothing is scheduled;
                                    // detailError stays false, so the detail ends as a success.
                                    if (dailySquaringsInfo.All(x => x.Estatus == 1))
                                    {
                                        detailInfo.Message = $"Periodo completo, no se genero ningun documento programado";
                                    }
                                    else
                                    {
                                        // Starts from the project's total already downloaded, or 0
                                        // when no scraping control exists. Each Ubicacion 0 batch
                                        // queued below adds to it, so later days in the same
                                        // project see the UUIDs scheduled earlier in this run when
                                        // checked against downloadLimit.
                                        int bookUuidCount = scrapingControlBAL.GetCurrentEntityObject(project.Id)?.TotalDownloaded ?? 0;

                                        foreach (CLS_CuadresDiariosInfo DailySquaringInfo in dailySquaringsInfo.FindAll(x => x.Estatus == 0))
                                        {
                                            try
                                            {
                                                // The day's flat start and end bound both the
                                                // missing-UUID query and the FechaInicial and
                                                // FechaFinal of every document created for that day.
                                                DateTime start = Funciones.GetFlatStartDate(DailySquaringInfo.Fecha);
                                                DateTime end = Funciones.GetFlatEndDate(DailySquaringInfo.Fecha);

                                                List<CLS_CFDIsFaltantesInfo> uuidsDifference = cfdisFaltantesMetaBAL.GetMissingUUIDs(start, end);
                                                if (!uuidsDifference.Any())
                                                {
                                                    continue;
                                                }

                                                // groupIsCanceled is true when every missing UUID
                                                // has Ubicacion 1, and allCanceled when every one
                                                // has status Cancelado. The count compared with the
                                                // limits comes from the squaring row's two
                                                // differences, not from the UUID list. A total of
                                                // zero or less skips the day.
                                                bool groupIsCanceled = uuidsDifference.All(x => x.Ubicacion == 1);
                                                bool allCanceled = uuidsDifference.All(x => x.Estatus == eVoucherStatus.Cancelado);
                                                int currentMissingUuid = DailySquaringInfo.DiferenciaEmitidasMetaVsCFDI + DailySquaringInfo.DiferenciaRecibidasMetaVsCFDI;
                                                if (currentMissingUuid <= 0) continue;
                                                int missingUuidLimit = groupIsCanceled ? UuidLimit : 1000;

                                                bool createDocuments = false;
                                                // Example for a mixed group: 800 missing,
                                                // bookUuidCount 9500, downloadLimit 10000. 800 <=
                                                // 1000 passes, but 9500 + 800 = 10300 > 10000 fails,
                                                // so no UUID lists are sent unless every UUID is
                                                // Cancelado. A group entirely in Ubicacion 1 is only
                                                // checked against UuidLimit.
                                                if (!groupIsCanceled)
                                                {
                                                    createDocuments = (currentMissingUuid <= missingUuidLimit && !(bookUuidCount + currentMissingUuid > downloadLimit)) || allCanceled;
                                                }
                                                else
                                                {
                                                    createDocuments = currentMissingUuid <= missingUuidLimit || allCanceled;
                                                }

                                                // invoiceType and documentType are used for the
                                                // duplicate checks: metadata documents for groups
                                                // entirely in Ubicacion 1, CFDI documents otherwise.
                                                CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType
                                                    = (CLS_SolicitudUsuario_Info.Tipo_Comprobante)DailySquaringInfo.TipoComprobantesFaltantes;
                                                eDocumentType documentType = groupIsCanceled ? eDocumentType.CD_METADATOS : eDocumentType.CD_CFDI;
                                                // Stored as CriterioDescarga on the template fields:
                                                // 1 for documents carrying a UUID list, 0 for the
                                                // single range document in the else branch.
                                                int downloadTypeAuxiliar = -1;

                                                List<string> uuids;

                                                CLS_SchedulingDocument_Info scheduledDocumentInfo;
                                                CLS_DownloadCenterTemplateFields_Info downloadTemplateFieldsInfo;
                                                List<CLS_CFDIsFaltantesInfo> filteredUuids;

                                                if (createDocuments)
                                                {
                                                    downloadTypeAuxiliar = 1;

                                                    // Skips the whole day when a pending document for
                                                    // this project and type lies inside the day's bounds
                                                    // and covers both invoice types or this day's type.
                                                    // Example: an existing CD_CFDI document for
                                                    // Emitidos_Recibidos on that day blocks a new
                                                    // CD_CFDI document for Recibidos.
                                                    if (scheduledDocumentInformation.Exists(x => x.StartDate >= start && x.EndDate <= end
                                                        && x.ProjectId == project.Id && x.DocumentType == documentType
                                                        && (x.InvoiceType == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos || x.InvoiceType == invoiceType)))
                                                    {
                                                        continue;
                                                    }
                                                    // First pass: UUIDs with Ubicacion 1 go into
                                                    // metadata documents. Emitidos or Recibidos gets one
                                                    // document with the squaring's type code. Ambos is
                                                    // split by each UUID's TipoComprobante into an
                                                    // emitted document (type 0) and a received document
                                                    // (type 1), and an empty side creates nothing.
                                                    if (uuidsDifference != null && uuidsDifference.Any(x => x.Ubicacion == 1))
                                                    {
                                                        filteredUuids = uuidsDifference.FindAll(x => x.Ubicacion == 1);
                                                        if (filteredUuids != null && filteredUuids.Any())
                                                        {
                                                            switch (DailySquaringInfo.TipoComprobantesFaltantes)
                                                            {
                                                                case eMissingInvoiceType.Emitidos:
                                                                    {
                                                                        uuids = filteredUuids?.Select(x => x.UUID).ToList();
                                                                        if (uuids.Any())
                                                                        {
                                                                            scheduledDocumentInfo = GenerateDocument(project, true);
                                                                            // The order matters: the document is saved first to
                                                                            // get its Id, the template fields are saved pointing
                                                                            // at that Id to get their own Id, and the UUID list
                                                                            // is bulk-inserted against the fields' Id.
                                                                            scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                            downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, true, (int)DailySquaringInfo.TipoComprobantesFaltantes, downloadTypeAuxiliar);
                                                                            downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                            uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                        }
                                                                        break;
                                                                    }
                                                                case eMissingInvoiceType.Recibidos:
                                                                    {
                                                                        uuids = filteredUuids?.Select(x => x.UUID).ToList();
                                                                        if (uuids.Any())
                                                                        {
                                                                            scheduledDocumentInfo = GenerateDocument(project, true);
                                                                            scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                            downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, true, (int)DailySquaringInfo.TipoComprobantesFaltantes, downloadTypeAuxiliar);
                                                                            downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                            uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                        }
                                                                        break;
                                                                    }
                                                                case eMissingInvoiceType.Ambos:
                                                                    {
                                                                        uuids = filteredUuids.FindAll(x => x.TipoComprobante == eInvoiceType.Emitidos).Select(x => x.UUID).ToList();
                                                                        if (uuids.Any())
                                                                        {
                                                                            scheduledDocumentInfo = GenerateDocument(project, true);
                                                                            scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                            downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, true, 0, downloadTypeAuxiliar);
                                                                            downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                            uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                        }

                                                                        uuids = filteredUuids.FindAll(x => x.TipoComprobante == eInvoiceType.Recibidos).Select(x => x.UUID).ToList();
                                                                        if (uuids.Any())
                                                                        {
                                                                            scheduledDocumentInfo = GenerateDocument(project, true);
                                                                            scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                            downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, true, 1, downloadTypeAuxiliar);
                                                                            downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                            uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                        }
                                                                        break;
                                                                    }
                                                            }
                                                        }
                                                    }
                                                    // Second pass, for groups not entirely in Ubicacion
                                                    // 1: UUIDs with Ubicacion 0 go into CFDI documents,
                                                    // split by invoice type the same way as the metadata
                                                    // pass.
                                                    if (!groupIsCanceled || uuidsDifference.Any(x => x.Ubicacion == 0))
                                                    {
                                                        filteredUuids = uuidsDifference.FindAll(x => x.Ubicacion == 0);
                                                        // With no Ubicacion 0 UUIDs the day ends here. Any
                                                        // metadata documents from the first pass have
                                                        // already been saved.
                                                        if (filteredUuids == null || !filteredUuids.Any()) { continue; }
                                                        // The batch is counted toward the project's download
                                                        // total before its documents are saved, and it
                                                        // counts even if a save below throws.
                                                        bookUuidCount += filteredUuids.Count;
                                                        switch (DailySquaringInfo.TipoComprobantesFaltantes)
                                                        {
                                                            case eMissingInvoiceType.Emitidos:
                                                                {
                                                                    uuids = filteredUuids?.Select(x => x.UUID).ToList();
                                                                    if (uuids.Any())
                                                                    {
                                                                        scheduledDocumentInfo = GenerateDocument(project, false);
                                                                        scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                        downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, false, (int)DailySquaringInfo.TipoComprobantesFaltantes, downloadTypeAuxiliar);
                                                                        downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                        uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                    }
                                                                    break;
                                                                }
                                                            case eMissingInvoiceType.Recibidos:
                                                                {
                                                                    uuids = filteredUuids?.Select(x => x.UUID).ToList();
                                                                    if (uuids.Any())
                                                                    {
                                                                        scheduledDocumentInfo = GenerateDocument(project, false);
                                                                        scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                        downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, false, (int)DailySquaringInfo.TipoComprobantesFaltantes, downloadTypeAuxiliar);
                                                                        downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                        uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                    }
                                                                    break;
                                                                }
                                                            case eMissingInvoiceType.Ambos:
                                                                {
                                                                    uuids = filteredUuids.FindAll(x => x.TipoComprobante == eInvoiceType.Emitidos).Select(x => x.UUID).ToList();
                                                                    if (uuids.Any())
                                                                    {
                                                                        scheduledDocumentInfo = GenerateDocument(project, false);
                                                                        scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                        downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, false, 0, downloadTypeAuxiliar);
                                                                        downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                        uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                    }

                                                                    uuids = filteredUuids.FindAll(x => x.TipoComprobante == eInvoiceType.Recibidos).Select(x => x.UUID).ToList();
                                                                    if (uuids.Any())
                                                                    {
                                                                        scheduledDocumentInfo = GenerateDocument(project, false);
                                                                        scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                                        downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, false, 1, downloadTypeAuxiliar);
                                                                        downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);

                                                                        uuidsToDownloadBAL.BulkInsertUUIDs(downloadTemplateFieldsInfo.Id, uuids);
                                                                    }
                                                                    break;
                                                                }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Over a limit: one document with no UUID list,
                                                    // flagged 0, asks for the whole day range with the
                                                    // squaring's invoice type. It is a metadata document
                                                    // when the group is entirely in Ubicacion 1 and a
                                                    // CFDI document otherwise.
                                                    downloadTypeAuxiliar = 0;
                                                    if (scheduledDocumentInformation.Exists(x => x.StartDate >= start && x.EndDate <= end
                                                        && x.ProjectId == project.Id && x.DocumentType == documentType
                                                        && (x.InvoiceType == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos || x.InvoiceType == invoiceType)))
                                                    {
                                                        continue;
                                                    }
                                                    scheduledDocumentInfo = GenerateDocument(project, groupIsCanceled);
                                                    scheduledDocumentInfo.Id = standardSchedulingDocument.SaveSchedulingDocument(scheduledDocumentInfo);

                                                    downloadTemplateFieldsInfo = GetDownloadFields(scheduledDocumentInfo.Id, start, end, groupIsCanceled, (int)DailySquaringInfo.TipoComprobantesFaltantes, downloadTypeAuxiliar);
                                                    downloadTemplateFieldsInfo.Id = downloadCenterTemplateFieldsBAL.Save(downloadTemplateFieldsInfo);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // A failure on one day only flags the project; the
                                                // loop goes on with the next day, and documents
                                                // already saved for the failed day stay saved.
                                                detailError = true;
                                            }
                                        }
                                        detailInfo.Message = detailError ? "Se presentaron uno o varios errores durante el proceso" : "Proceso completado correctamente";
                                    }
                                    // Also reached from the "Periodo completo" branch, where
                                    // detailError is still false and the detail ends as a success.
                                    detailInfo.Success = !detailError;
                                    generalInfo.Detalles.Add(detailInfo);
                                }
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                            // Errors outside the per-day loop, such as reading settings, company
                            // info or squarings, become a failed detail with only the exception
                            // message and no description.
                            generalInfo.Detalles.Add(new CLS_Bitacora_Info()
                            {
                                GroupName = "Detalle",
                                ExecutionDate = DateTime.Now,
                                ScheduledTaskKey = scheduledTaskKey,
                                ExecutionKey = this.CurrentExecutionKey,
                                IdProject = project.Id,
                                Success = false,
                                Message = ex.Message
                            });
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // A detail whose Success was never set counts as not successful here, assuming
                    // the usual false default.
                    generalInfo.Success = generalInfo.Detalles.All(x => x.Success);
                    CLS_Bitacora_BAL.Save(generalInfo);
                }

                return generalInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Genera información de documentos programados estándar - CD_METADATOS | CD_CFDI.
        /// </summary>
        /// <param name="project"> Información del proyecto.</param>
        /// <param name="metadataDocument"><c>true</c> Son requerimientos de metadatos.</param>
        private CLS_SchedulingDocument_Info GenerateDocument(Project project, bool metadataDocument)
        {
            // Builds a manual, one-time (UNICA) document for one company, the project itself,
            // scheduled 30 minutes after now. Its general, download and verification statuses all
            // start as TOSTART, and it is processed as RELLENO_DIARIO. The key is CD_METADATOS
            // when metadataDocument is true and CD_CFDI otherwise. The RFC is read without ?., so
            // missing company info throws here, and the caller's per-day catch absorbs it.
            return new CLS_SchedulingDocument_Info
            {
                Automatic = false,
                Manual = true,
                DocumentKey = $"{(metadataDocument ? eDocumentType.CD_METADATOS : eDocumentType.CD_CFDI)}",
                ExecutionDate = Funciones.GetDateTimeNow().AddMinutes(30),
                ExecutionType = eExecutionType.UNICA,
                Status = eStatus.TOSTART,
                DownloadStatus = eStatus.TOSTART,
                VerificationStatus = eStatus.TOSTART,
                ProcessAs = eProcessAs.RELLENO_DIARIO,
                //Se guarda solamente la compañía actual
                Companies = new List<CLS_SchedulingCompanies_Info>
                {
                    new CLS_SchedulingCompanies_Info
                    {
                        // The project's Id is used as the company id, which is how
                        // GetScheduledDocumentInformation later matches documents to projects.
                        CompanyId = project.Id,
                        Company = project.Name,
                        Status = eStatus.TOSTART,
                        DownloadStatus = eStatus.TOSTART,
                        VerificationStatus = eStatus.TOSTART,
                        //Busca el Rfc dentro de las compañías del proyecto
                        Rfc = new CLS_CompaniaBAL { ConnectionString = project.EbookConnectionString }.GetCompaniaInfo().Rfc
                    }
                }
            };
        }

        /// <summary>
        /// Genera información de parametros de descarga para candados y mas.
        /// </summary>
        /// <param name="documentId"> Identificador del documento.</param>
        /// <param name="startDate"> Fecha inicial.</param>
        /// <param name="endDate"> Fecha final.</param>
        /// <param name="metadataDocument"><c>true</c> Son requerimientos de metadatos</param>
        /// <param name="invoiceType"> Tipo de comprobantes CFDI.</param>
        private CLS_DownloadCenterTemplateFields_Info GetDownloadFields(int documentId, DateTime startDate, DateTime endDate, bool metadataDocument, int invoiceType, int downloadType)
        {
            // TipoDocumento is the enum name, and TipoComprobante and CriterioDescarga are plain
            // decimal strings. Example: invoiceType 1 and downloadType 0 give "1" and "0".
            return new CLS_DownloadCenterTemplateFields_Info
            {
                FechaInicial = startDate,
                FechaFinal = endDate,
                IdDocumentoProgramado = documentId,
                TipoDocumento = $@"{(metadataDocument ? eDocumentType.CD_METADATOS : eDocumentType.CD_CFDI)}",
                TipoComprobante = $"{invoiceType}",
                CriterioDescarga = Convert.ToString(downloadType)
            };
        }


        /// <summary>
        /// Calls the automatic-parameter BAL to download and create parameters through the web
        /// service. A single detail is added only when that call returns without throwing, so a
        /// failed run saves a header with an empty detail list. The header is saved before the work
        /// and again in the finally block, next to the execution file.
        /// </summary>
        public CLS_Bitacora_Info PerformDownloadParametersByWS(CLS_Task_Info ScheduledTaskInfo, CLS_Execution_Info ExecutionInfo)
        {
            try
            {
                ExecutionBal = new CLS_Execution_BAL();

                CLS_Bitacora_Info BitacoraInfo = new CLS_Bitacora_Info()
                {
                    GroupName = "Encabezado",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = ScheduledTaskInfo.Key,
                    ExecutionKey = this.CurrentExecutionKey,
                    Description = $"Descarga de parametros por WS",
                    IdProject = Convert.ToInt32(CONFIG.ProjectCode)
                };
                CLS_Bitacora_BAL.Save(BitacoraInfo);

                try
                {
                    BitacoraInfo.Detalles = new List<CLS_Bitacora_Info>();

                    CLS_AutomaticDownloadParams2_BAL automaticDownloadParams2BAL = new CLS_AutomaticDownloadParams2_BAL("");
                    // Any exception from this call skips the detail below and raises
                    // CurrentAttempt in the catch.
                    automaticDownloadParams2BAL.downloadAndCreateParametersByWS(true);

                    CLS_Bitacora_Info DetailInfo = new CLS_Bitacora_Info()
                    {
                        GroupName = "Detalle",
                        ExecutionDate = DateTime.Now,
                        ScheduledTaskKey = ScheduledTaskInfo.Key,
                        ExecutionKey = this.CurrentExecutionKey,
                        IdProject = Convert.ToInt32(CONFIG.ProjectCode),
                        Description = "Descarga de parametros por WS"
                    };

                    BitacoraInfo.Detalles.Add(DetailInfo);
                }
                catch (Exception)
                {
                    ExecutionInfo.CurrentAttempt++;
                }
                finally
                {
                    CLS_Bitacora_BAL.Save(BitacoraInfo);
                    ExecutionBal.SaveFile(ExecutionInfo);
                }
                return BitacoraInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Recupera información de los documentos programados dentro del lapso de búsqueda proporcionado.
        /// </summary>
        /// <param name="projects">Proyectos actualmente disponibles en el servicio.</param>
        /// <param name="startDate">Fecha inicial.</param>
        /// <param name="endDate">Fecha final.</param>
        /// <returns>Información general (ProjectId - Tipo - Rango de fechas - Tipo de comprobantes - Id's) de documentos programados.</returns>
        private List<ScheduledDocumentInformation> GetScheduledDocumentInformation(CLS_StandardSchedulingDocument standardSchedulingDocument, CLS_DownloadCenterTemplateFields_BAL downloadCenterTemplateFieldsBAL, List<SATProcessCore.EntityObjects.Permissions.Project> projects, DateTime startDate, DateTime endDate)
        {
            // Flattens scheduled documents that are still pending into one record per matching
            // project. For each document it loads the companies and its template fields. Then, for
            // each project listed as a company of a document that has fields, it adds a record
            // with that document's range, type and statuses. Any exception returns whatever was
            // collected so far, possibly an empty list.
            List<ScheduledDocumentInformation> scheduledDocumentInformation = new List<ScheduledDocumentInformation>();
            try
            {
                List<eStatus> statusFilter = new List<eStatus> { eStatus.TOSTART, eStatus.INPROGRESS, eStatus.RETRY, eStatus.RESCHEDULE };
                // Only TOSTART, INPROGRESS, RETRY and RESCHEDULE documents count. The end passed
                // to the query is one day later than endDate: a window ending on day 19 at
                // 23:59:59 queries up to day 20 at 23:59:59. A null result is treated as empty.
                List<CLS_SchedulingDocument_Info> scheduledDocuments = standardSchedulingDocument.SchedulingDocument.GetScheduledDocumentsByDateRange(startDate, endDate.AddDays(1), statusFilter) ?? new List<CLS_SchedulingDocument_Info>();
                if (!scheduledDocuments.Any()) { return scheduledDocumentInformation; }

                List<CLS_DownloadCenterTemplateFields_Info> downloadTemplateFields = new List<CLS_DownloadCenterTemplateFields_Info>();

                foreach (CLS_SchedulingDocument_Info scheduledDocument in scheduledDocuments)
                {
                    scheduledDocument.Companies = standardSchedulingDocument.SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(scheduledDocument.Id);
                    CLS_DownloadCenterTemplateFields_Info downloadTemplateFielsInfo = downloadCenterTemplateFieldsBAL.GetEntityObjectByIdDocumentoProgramado(scheduledDocument.Id);
                    // A document with no template fields gets no entry here, so it produces no
                    // record below and cannot block new documents.
                    if (downloadTemplateFielsInfo != null && !downloadTemplateFields.Contains(downloadTemplateFielsInfo))
                    {
                        downloadTemplateFields.Add(downloadTemplateFielsInfo);
                    }
                }

                foreach (Project project in projects)
                {
                    foreach (CLS_SchedulingDocument_Info currentDocument in scheduledDocuments)
                    {
                        if (currentDocument.Companies.Exists(x => x.CompanyId == project.Id))
                        {
                            CLS_DownloadCenterTemplateFields_Info filledTempaltes = downloadTemplateFields.Find(x => x.IdDocumentoProgramado == currentDocument.Id);
                            if (filledTempaltes != null)
                            {
                                // A blank TipoComprobante becomes 2 before it is cast to
                                // Tipo_Comprobante.
                                int invoiceType = string.IsNullOrWhiteSpace(filledTempaltes.TipoComprobante) ? 2 : Convert.ToInt32(filledTempaltes.TipoComprobante);
                                // Parses DocumentKey ignoring case. A key that is not an
                                // eDocumentType name throws, and the catch returns the records
                                // gathered up to that point.
                                eDocumentType DocumentType = (eDocumentType)Enum.Parse(typeof(eDocumentType), currentDocument.DocumentKey, true);
                                ScheduledDocumentInformation flatDocumentInfo = new ScheduledDocumentInformation
                                {
                                    DocumentId = currentDocument.Id,
                                    DocumentType = DocumentType,
                                    ProjectId = project.Id,
                                    StartDate = filledTempaltes.FechaInicial,
                                    EndDate = filledTempaltes.FechaFinal,
                                    InvoiceType = (CLS_SolicitudUsuario_Info.Tipo_Comprobante)invoiceType,
                                    GeneralStatus = currentDocument.Status,
                                    DownloadStatus = currentDocument.DownloadStatus,
                                    VerificationStatus = currentDocument.VerificationStatus,
                                };
                                scheduledDocumentInformation.Add(flatDocumentInfo);
                            }
                        }
                    }
                }

                return scheduledDocumentInformation;
            }
            catch (Exception)
            {
                return scheduledDocumentInformation;
            }
        }

        /// <summary>
        /// Verifica si existen documentos programados recurrentes para dar cumplimiento con la política de descargas.
        /// </summary>
        public void VerifyRecurrentScheduledDocuments()
        {
            // Groups recurrent scheduled documents by SchedulingKey and takes the one with the
            // latest ExecutionDate as the reference for each group. The target number of future
            // schedulings depends on ProcessAs: 30 for NINGUNO or ORDINARIA, 4 for REPASO_SEMANAL,
            // 3 for REPASO_ESPECIAL or REPASO_MENSUAL, and 0 for anything else. When the target is
            // not met, the reference's companies are loaded and CheckPreregistrationsExist is
            // called for it. A failure for one group is logged and the other groups continue.
            try
            {
                CLS_StandardSchedulingDocument standardSchedulingDocument = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(""), new CLS_SchedulingCompanies_BAL(""), "");
                List<CLS_SchedulingDocument_Info> recurrentDocuments = standardSchedulingDocument.SchedulingDocument.GetRecurrentScheduledDocuments();
                if (recurrentDocuments == null || !recurrentDocuments.Any())
                {
                    return;
                }

                foreach (IGrouping<string, CLS_SchedulingDocument_Info> documentGroup in recurrentDocuments.GroupBy(x => x.SchedulingKey))
                {
                    int DesiredSchedulings = 0;
                    // Ordering by ExecutionDate and taking the last picks the latest document, so
                    // a group whose latest date is past has no future documents at all.
                    CLS_SchedulingDocument_Info documentData = documentGroup.OrderBy(x => x.ExecutionDate).Last();

                    switch (documentData.ProcessAs)
                    {
                        case eProcessAs.NINGUNO:
                        case eProcessAs.ORDINARIA:
                            {
                                DesiredSchedulings = 30;
                                break;
                            }
                        case eProcessAs.REPASO_SEMANAL:
                            {
                                DesiredSchedulings = 4;
                                break;
                            }
                        case eProcessAs.REPASO_ESPECIAL:
                        case eProcessAs.REPASO_MENSUAL:
                            {
                                DesiredSchedulings = 3;
                                break;
                            }
                    }

                    DateTime currentDate = Funciones.GetDateTimeNow();
                    // Once now is after the latest ExecutionDate, the future count is 0. The check
                    // then runs whenever the target is above 0. Example: a weekly review last
                    // executed yesterday gives 0 < 4, so it is checked, while an unlisted
                    // ProcessAs gives 0 < 0 and is left alone.
                    if (currentDate > documentData.ExecutionDate
                        && documentGroup.ToList().FindAll(x => x.ExecutionDate > currentDate).Count < DesiredSchedulings)
                    {
                        try
                        {
                            documentData.Companies = standardSchedulingDocument.SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(documentData.Id);
                            standardSchedulingDocument.CheckPreregistrationsExist(documentData);
                        }
                        catch (Exception data)
                        {
                            Funciones.Log($"CheckPreregistrationsExist [{documentData.SchedulingKey}]: {data.Message}", "VerifyRecurrentScheduledDocuments");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike InsertBitacora, this keeps the original exception as the inner exception.
                throw new Exception($"VerifyRecurrentScheduledDocuments: {ex.Message}", ex);
            }
        }

        #region metodos de depuracion

        /// <summary>
        /// Runs four purges in a fixed order. Each one wraps its own failure, so an exception from
        /// one stops the ones after it.
        /// </summary>
        public void PurgeHistoricalRegisters()
        {
            PurgeImportationLogs();
            PurgeTablesReferencesToUUIDs();
            PurgeHistoricalRequests();
            PurgeHistoricalWebScrapingControls();
        }

        /// <summary>
        /// Per-project failures are only logged, so this throws only when the project list itself
        /// cannot be loaded.
        /// </summary>
        private void PurgeImportationLogs()
        {
            try
            {
                ProjectPermission projectPermission = CLS_ProjectPermissionFactory_BAL
                        .GetPermissionsInstance()
                        .GetByUserInitials(gUsuario.Iniciales, "");
                foreach (Project project in projectPermission.Projects)
                {
                    try
                    {
                        CLS_gBitacoraSAT_BAL gBitacoraSATBAL = new CLS_gBitacoraSAT_BAL(project.EbookConnectionString);
                        // Deletes old logs first, then successful ones, in each project's ebook
                        // database.
                        gBitacoraSATBAL.DeleteOldLogs();
                        gBitacoraSATBAL.DeleteSuccessfulLogs();
                    }
                    catch (Exception exInner)
                    {
                        Funciones.Log($"[{project.Name} - {project.Id}]: {exInner.Message}", "PurgeImportationLogs");
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception($"PurgeImportationLogs: {ex.Message}", ex);
            }
        }

        private void PurgeTablesReferencesToUUIDs()
        {
            try
            {
                #region Logs UUIDs

                LogUUIDsBAL logUUIDsBAL = new LogUUIDsBAL("");
                // Status "2" rows older than 15 days, and rows with statuses "0,1,3,4,5,6" older
                // than 30 days, are deleted in two calls, each with its own boolean flag.
                logUUIDsBAL.DeleteLogs(Funciones.GetDateTimeNow().AddDays(-15), "2", false);
                logUUIDsBAL.DeleteLogs(Funciones.GetDateTimeNow().AddDays(-30), "0,1,3,4,5,6", true);

                #endregion

                #region UUIDs a Descargar

                CLS_UUIDToDownload_BAL uuidsToDownloadBAL = new CLS_UUIDToDownload_BAL("");
                // Same two cutoffs and status sets as the UUID logs above, applied to the UUIDs
                // queued for download.
                uuidsToDownloadBAL.DeleteByParameters(Funciones.GetDateTimeNow().AddDays(-15), "2", false);
                uuidsToDownloadBAL.DeleteByParameters(Funciones.GetDateTimeNow().AddDays(-30), "0,1,3,4,5,6", true);

                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception($"PurgeTablesReferencesToUUIDs: {ex.Message}", ex);
            }
        }

        private void PurgeHistoricalRequests()
        {
            try
            {
                ProjectPermission projectPermission = CLS_ProjectPermissionFactory_BAL
                        .GetPermissionsInstance()
                        .GetByUserInitials(gUsuario.Iniciales, "");

                CLS_SolicitudUsuario_BAL SolicitudUsuarioBAL = new CLS_SolicitudUsuario_BAL(CONFIG.SystemConnectionString);
                // The cutoff is one second before the first day of last month. Example: a run on
                // day 20 of a month goes back to day 20 of the previous month, takes its day 1 at
                // 00:00, and subtracts a second, landing on the last day of the month before at
                // 23:59:59.
                DateTime currentDate = Funciones.GetDateTimeNow().AddMonths(-1);
                DateTime startDateParam = new DateTime(currentDate.Year, currentDate.Month, 1, 0, 0, 0).AddSeconds(-1);

                foreach (Project project in projectPermission.Projects)
                {
                    try
                    {
                        List<string> requestIds = SolicitudUsuarioBAL.GetHistoricalRequestsToPurge(project.Id, startDateParam);
                        // Projects with no matching requests are skipped without calling the
                        // purge.
                        if (requestIds == null || !requestIds.Any()){ continue; }

                        // A failure for one project is logged by the catch below and the next
                        // project is still handled.
                        SolicitudUsuarioBAL.PurgeHistoricalRequests(requestIds);
                    }
                    catch (Exception exInner)
                    {
                        Funciones.Log($"[{project.Name} - {project.Id}]: {exInner.Message}", "PurgeHistoricalRequests");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"PurgeHistoricalRequests: {ex.Message}", ex);
            }
        }

        private void PurgeHistoricalWebScrapingControls()
        {
            try
            {
                string systemConnectionString = CONFIG.SystemConnectionString;
                
                DateTime currentDate = Funciones.GetDateTimeNow().AddMonths(-1);
                // Same cutoff rule as PurgeHistoricalRequests. It is applied once to the scraping
                // controls in the system database, not per project.
                DateTime startDateParam = new DateTime(currentDate.Year, currentDate.Month, 1, 0, 0, 0).AddSeconds(-1);

                CLS_ScrapingControl_BAL scrapingControlBAL = new CLS_ScrapingControl_BAL(systemConnectionString);
                scrapingControlBAL.DeleteHistoricalRegisters(startDateParam);
            }
            catch (Exception ex)
            {
                throw new Exception($"PurgeHistoricalWebScrapingControls: {ex.Message}", ex);
            }
        }

        #endregion metodos de depuracion

        /// <summary>
        /// Flat view of one pending scheduled document for one project. PerformFillMissingPeriods
        /// uses it in its duplicate checks on type, invoice type and date bounds, and the status
        /// fields are filled in alongside.
        /// </summary>
        private class ScheduledDocumentInformation
        {
            public int DocumentId { get; set; }
            public eDocumentType DocumentType { get; set; }
            public int ProjectId { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public CLS_SolicitudUsuario_Info.Tipo_Comprobante InvoiceType { get; set; }
            public eStatus GeneralStatus { get; set; }
            public eStatus DownloadStatus { get; set; }
            public eStatus VerificationStatus { get; set; }
        }
    }
}
