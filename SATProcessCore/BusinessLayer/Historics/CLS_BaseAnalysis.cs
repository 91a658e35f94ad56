using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Configuration.Historics;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using InvoiceType = SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Un análisis histórico de un proyecto. Cada mes del periodo pasa por dos vueltas: en la
    /// primera se piden al SAT sus metadatos y sus CFDI (solicitudes históricas, que importan los
    /// CFDI del mes); cuando esas solicitudes terminan, una vuelta con FindIncidents compara los
    /// metadatos históricos contra gMaestraSAT y guarda como incidencias los que faltan, y pide los
    /// CFDI de esas incidencias. Cuando ningún análisis de la ejecución tiene meses pendientes, la
    /// ejecución se cierra y se envían los resultados por correo.
    /// </summary>
    public abstract class CLS_BaseAnalysis
    {
        private static readonly object ExecutionLock = new object();

        protected readonly CLS_HistoricProcesses_BAL HistoricProcesses;
        protected readonly CLS_AnalysisLog_BAL AnalysisLogBAL;

        /// <summary>
        /// Busca las incidencias de los meses cuyas solicitudes al SAT ya terminaron.
        /// </summary>
        public bool FindIncidents { get; set; }

        protected CLS_BaseAnalysis(CLS_HistoricProcesses_BAL historicProcesses)
        {
            HistoricProcesses = historicProcesses;
            AnalysisLogBAL = new CLS_AnalysisLog_BAL(historicProcesses.CurrentProject.EbookConnectionString);
        }

        public virtual void StartAnalysis(CLS_Analysis_Info analysis)
        {
            try
            {
                DateTime now = Funciones.GetDateTimeNow();
                // The months are read again with their incidents: the caller may hold them without.
                analysis.Details = HistoricProcesses.AnalysisDetailBAL.GetDetailsByAnalysisID(analysis.ID, true);
                AnalysisLogBAL.Save(analysis.ID, "Inicio", FindIncidents ? "Búsqueda de incidencias" : "Solicitud de los meses al SAT");
                string companyRfc = HistoricProcesses.GetCompanyRfc();

                foreach (DateTime month in CLS_HistoricProcesses_BAL.GetMonths(HistoricProcesses.HistoricProject, now))
                {
                    CLS_AnalysisDetail_Info detail = analysis.Details.Find(x => x.Year == month.Year && x.MonthNumber == month.Month);
                    if (detail == null)
                    {
                        detail = new CLS_AnalysisDetail_Info { AnalysisID = analysis.ID, Year = month.Year, MonthNumber = month.Month, Step = eHistoricStep.Pending, StartDate = now };
                        detail.ID = HistoricProcesses.AnalysisDetailBAL.Save(detail);
                        analysis.Details.Add(detail);
                    }

                    if (detail.Step != eHistoricStep.Pending)
                        continue;

                    try
                    {
                        AnalyzeMonth(analysis, detail, companyRfc, now);
                    }
                    catch (Exception ex)
                    {
                        // A month that fails is stopped, so the others still go on.
                        detail.Step = eHistoricStep.Stopped;
                        detail.Result = ex.Message;
                        detail.EndDate = now;
                        HistoricProcesses.AnalysisDetailBAL.Save(detail);
                        AnalysisLogBAL.Save(analysis.ID, $"{detail.Year}-{detail.MonthNumber:00}", "Detenido: " + ex.Message);
                    }
                }

                CloseAnalysis(analysis);

                if (analysis.Details.Any() && analysis.Details.All(x => x.Step != eHistoricStep.Pending))
                    CloseExecution(analysis.ExecutionID);
            }
            catch (Exception ex)
            {
                Funciones.Log("StartAnalysis: " + ex.Message, "HistoricAnalysis");
            }
        }

        /// <summary>
        /// First pass: the month's two historic requests (issued, received). With FindIncidents,
        /// once every request of the month is complete: the month's incidents and its invoice count.
        /// A month with no incidents is done; one with incidents asks SAT for them and stays
        /// processed until they are incorporated, or is done when the project does not import them.
        /// </summary>
        protected virtual void AnalyzeMonth(CLS_Analysis_Info analysis, CLS_AnalysisDetail_Info detail, string companyRfc, DateTime now)
        {
            string step = $"{detail.Year}-{detail.MonthNumber:00}";
            List<CLS_SolicitudUsuario_Info> requests = HistoricProcesses.GetUserRequests(detail);
            if (!requests.Any())
            {
                HistoricProcesses.RequestInvoices(detail, InvoiceType.Issued);
                HistoricProcesses.RequestInvoices(detail, InvoiceType.Received);
                AnalysisLogBAL.Save(analysis.ID, step, "Metadatos y CFDI del mes solicitados al SAT");
                return;
            }

            if (!FindIncidents || requests.Any(x => x.EstatusSolicitud != CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado))
                return;

            DateTime start = new DateTime(detail.Year, detail.MonthNumber, 1);
            detail.Invoices = HistoricProcesses.MetadatosHistoricosBAL.GetCount(start, start.AddMonths(1).AddSeconds(-1), companyRfc);
            detail.Incidents = HistoricProcesses.GetIncidents(detail, companyRfc, now);

            if (!detail.Incidents.Any())
            {
                detail.Step = eHistoricStep.Done;
                detail.Solved = true;
                detail.Result = "OK";
                detail.WhoSolved = LORVAVEX.PROCNASA.GLOBAL.gUsuario?.Iniciales;
                detail.EndDate = now;
            }
            else
            {
                detail.Step = HistoricProcesses.HistoricProject.ImportIncidents ? eHistoricStep.Processed : eHistoricStep.Done;
                detail.Result = $"{detail.Incidents.Count} comprobantes faltantes";
                if (detail.Step == eHistoricStep.Done)
                    detail.EndDate = now;
            }

            HistoricProcesses.AnalysisDetailBAL.SaveDetailWithIncidents(detail);
            foreach (InvoiceType invoiceType in detail.Incidents.Select(x => x.InvoiceType).Distinct())
                HistoricProcesses.RequestInvoices(detail, invoiceType);

            AnalysisLogBAL.Save(analysis.ID, step, $"{detail.Invoices} comprobantes en el SAT, {detail.Incidents.Count} faltantes");
        }

        /// <summary>
        /// The analysis is solved when every month is done.
        /// </summary>
        private void CloseAnalysis(CLS_Analysis_Info analysis)
        {
            if (analysis.Details.Any() && analysis.Details.All(x => x.Step == eHistoricStep.Done))
            {
                analysis.Solved = true;
                analysis.Result = "OK";
            }
            else if (analysis.Details.Any() && analysis.Details.All(x => x.Step != eHistoricStep.Pending))
            {
                analysis.Result = $"{analysis.Details.Sum(x => x.Incidents.Count(y => !y.Incorporated))} comprobantes faltantes";
            }
            HistoricProcesses.AnalysisBAL.Save(analysis);
            AnalysisLogBAL.Save(analysis.ID, "Fin", string.IsNullOrWhiteSpace(analysis.Result) ? "Meses pendientes" : analysis.Result);
        }

        /// <summary>
        /// Closes the execution (Status) once no analysis of it has a pending month, and sends the
        /// results to the configured e-mails. The analyses of one execution run side by side, so
        /// this runs one at a time and only once.
        /// </summary>
        private static void CloseExecution(int executionID)
        {
            lock (ExecutionLock)
            {
                var executionLogBAL = new CLS_HistoricalExecutionLog_BAL();
                CLS_HistoricalExecutionLog_Info execution = executionLogBAL.GetEntityObject(executionID);
                if (execution == null || execution.Status)
                    return;

                CLS_HistoricsConfiguration_Info configuration = new CLS_HistoricsConfiguration_BAL().GetConfiguration();
                if (configuration == null || configuration.HistoricProjects == null)
                    return;

                IPermissions source = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                foreach (CLS_HistoricProject_Info historicProject in configuration.HistoricProjects.FindAll(x => x.Process))
                {
                    Project project = source.GetProjectById(historicProject.ID, "");
                    if (project == null)
                        continue;

                    CLS_Analysis_Info analysis = new CLS_Analysis_BAL(project.EbookConnectionString).GetAnalysisByExecutionID(executionID, true);
                    if (!analysis.IsNullObject && (!analysis.Details.Any() || analysis.Details.Any(x => x.Step == eHistoricStep.Pending)))
                        return;
                }

                execution.Status = true;
                executionLogBAL.Save(execution);
                new CLS_SendResultsByEmail().SendEmail(configuration.Email, executionID);
            }
        }
    }
}
