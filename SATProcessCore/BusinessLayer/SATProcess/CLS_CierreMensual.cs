using System;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Automatic monthly closings: from DiaVerificacion of each month on, the previous month of
    /// every monitored project is closed once its global reconciliation (metadata vs CFDI) is
    /// closed, keeping the month's totals. A month that already has a closing, closed or reopened,
    /// is left as it is.
    /// </summary>
    public class CLS_CierreMensual
    {
        private readonly string ConnectionString;

        public int DiaVerificacion { get; set; } = 5;

        public CLS_CierreMensual(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public void VerificarCierresMensuales()
        {
            DateTime Now = Funciones.GetDateTimeNow();
            // Nothing runs before that day of the month; with the default of 5, days 1 to 4 return
            // here. A value of 1 or less checks every day.
            if (Now.Day < DiaVerificacion)
                return;

            // Always the month before Now; a run in January closes December of the previous year.
            DateTime Month = Now.AddMonths(-1);
            CLS_GlobalClosings_BAL GlobalClosingsBAL = new CLS_GlobalClosings_BAL(ConnectionString);
            CLS_CuadresGlobales_AUD_BAL CuadresGlobalesBAL = new CLS_CuadresGlobales_AUD_BAL(ConnectionString);
            foreach (ProjectSettings Project in CLS_ServiceSettings.ProjectsMonitored.Values)
            {
                // The try is per project, so a failing project is only logged and the rest are
                // still closed.
                try
                {
                    // Any existing closing, closed or reopened, stops here, so daily runs after
                    // DiaVerificacion close each month only once.
                    if (GlobalClosingsBAL.GetEntityObjectByYearMonthAndProjectID(Month.Year, Month.Month, Project.ProjectId) != null)
                        continue;

                    CLS_CuadresGlobales_AUD_Info CuadreGlobal = CuadresGlobalesBAL.GetEntityObjectbyAnioMesProjectId(Month.Year, Month.Month, Project.ProjectId);
                    if (CuadreGlobal == null || !CuadreGlobal.Cerrado)
                        continue;

                    // ProjectName is left null when the project is not found.
                    Project ProjectInfo = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ServiceSettings.SourcePermissions).GetProjectById(Project.ProjectId, "");
                    GlobalClosingsBAL.Save(new CLS_GlobalClosings_Info
                    {
                        ProjectID = Project.ProjectId,
                        ProjectName = ProjectInfo?.Name,
                        ClosedYear = Month.Year,
                        ClosedMonth = Month.Month,
                        ClosingDate = Now,
                        TotalCFDI = CuadreGlobal.TotalCFDI,
                        TotalMetadata = CuadreGlobal.TotalMetadatos,
                        IsClosed = true
                    });
                }
                catch (Exception ex)
                {
                    Funciones.Log($"VerificarCierresMensuales [{Project.ProjectId}]: {ex.Message}", "CierresMensuales");
                }
            }
        }
    }
}
