using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.EntityObjects.Permissions;
using InvoiceType = SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Lo que el repaso histórico hace con un proyecto: su periodo, sus libros de análisis, las
    /// solicitudes históricas al SAT de cada mes y los comprobantes que faltan en la base.
    /// </summary>
    public class CLS_HistoricProcesses_BAL
    {
        public CLS_HistoricProject_Info HistoricProject { get; }
        public Project CurrentProject { get; }
        public int ProjectID => HistoricProject.ID;
        public CLS_Analysis_BAL AnalysisBAL { get; }
        public CLS_AnalysisDetail_BAL AnalysisDetailBAL { get; }
        public CLS_MetadatosHistoricos_BAL MetadatosHistoricosBAL { get; }

        public CLS_HistoricProcesses_BAL(CLS_HistoricProject_Info historicProject)
        {
            HistoricProject = historicProject ?? throw new ArgumentNullException(nameof(historicProject), "No se encontro la informacion del proyecto historico");
            CurrentProject = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(historicProject.ID, "");
            if (CurrentProject == null)
                throw new Exception($"No se encontro el proyecto {historicProject.ID}");

            AnalysisBAL = new CLS_Analysis_BAL(CurrentProject.EbookConnectionString);
            AnalysisDetailBAL = new CLS_AnalysisDetail_BAL(CurrentProject.EbookConnectionString);
            MetadatosHistoricosBAL = new CLS_MetadatosHistoricos_BAL(CurrentProject.EbookConnectionString);
        }

        /// <summary>
        /// El primer día de cada mes que revisa el proyecto: desde StartYear/StartMonth hasta
        /// EndYear/EndMonth, o hasta el mes anterior al actual con UntilActualDate. Nunca pasa del
        /// mes anterior al actual, que el SAT aún no cierra.
        /// </summary>
        public static List<DateTime> GetMonths(CLS_HistoricProject_Info project, DateTime now)
        {
            var months = new List<DateTime>();
            DateTime lastClosed = new DateTime(now.Year, now.Month, 1).AddMonths(-1);
            DateTime end = project.UntilActualDate ? lastClosed : new DateTime(project.EndYear, project.EndMonth, 1);
            if (end > lastClosed)
                end = lastClosed;

            for (DateTime month = new DateTime(project.StartYear, project.StartMonth, 1); month <= end; month = month.AddMonths(1))
                months.Add(month);
            return months;
        }

        public string GetCompanyRfc()
        {
            string rfc = new CLS_CompaniaBAL { ConnectionString = CurrentProject.EbookConnectionString }.GetCompaniaInfo()?.Rfc;
            if (string.IsNullOrWhiteSpace(rfc))
                throw new Exception("No se ha configurado los datos de la empresa");
            return rfc.Trim();
        }

        /// <summary>
        /// Las solicitudes históricas (base central) del mes del detalle.
        /// </summary>
        public List<CLS_SolicitudUsuario_Info> GetUserRequests(CLS_AnalysisDetail_Info detail)
        {
            return new CLS_SolicitudUsuario_BAL("").GetHistoricalUserRequests(detail.AnalysisID, ProjectID, detail.Year, detail.MonthNumber);
        }

        /// <summary>
        /// Pide al SAT (solicitud histórica del servicio) los metadatos y los CFDI del mes del
        /// detalle, o del rango de sus incidencias de ese tipo cuando ya las tiene.
        /// </summary>
        public void RequestInvoices(CLS_AnalysisDetail_Info detail, InvoiceType invoiceType)
        {
            new CLS_VerificacionCFDIBAL(CurrentProject.EbookConnectionString) { ProjectID = ProjectID }.GenerateHistoricUserRequest(detail, invoiceType);
        }

        /// <summary>
        /// Las incidencias del mes: los comprobantes de los metadatos históricos que no están en
        /// gMaestraSAT.
        /// </summary>
        public List<CLS_Incidents_Info> GetIncidents(CLS_AnalysisDetail_Info detail, string companyRfc, DateTime now)
        {
            DateTime start = new DateTime(detail.Year, detail.MonthNumber, 1);
            var incidents = new List<CLS_Incidents_Info>();
            foreach (DataRow row in MetadatosHistoricosBAL.GetMissingInvoices(start, start.AddMonths(1).AddSeconds(-1), companyRfc).Rows)
                incidents.Add(ToIncident(row, detail.ID, companyRfc, now));
            return incidents;
        }

        /// <summary>
        /// Una incidencia de un renglón de metadatos: emitida cuando la empresa es el emisor,
        /// cancelada cuando el estatus del SAT es 0.
        /// </summary>
        public static CLS_Incidents_Info ToIncident(DataRow row, int analysisDetailID, string companyRfc, DateTime now)
        {
            string rfcSender = Convert.ToString(row["RFCEmisor"]).Trim();
            return new CLS_Incidents_Info
            {
                AnalysisDetailID = analysisDetailID,
                IdentificationDate = now,
                UUID = Convert.ToString(row["UUID"]),
                RFCSender = rfcSender,
                RFCReceiver = Convert.ToString(row["RfcReceptor"]).Trim(),
                BillingDate = row["FechaEmision"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["FechaEmision"]),
                CertificationDate = row["FechaCertificacionSat"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["FechaCertificacionSat"]),
                CancellationDate = row["FechaCancelacion"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["FechaCancelacion"]),
                Total = row["Monto"] == DBNull.Value ? 0 : Convert.ToDouble(row["Monto"]),
                InvoiceStatus = Convert.ToString(row["Estatus"]).Trim() == ((int)eVoucherStatus.Cancelado).ToString() ? InvoiceStatus.Canceled : InvoiceStatus.Leido,
                InvoiceType = rfcSender.Equals(companyRfc, StringComparison.OrdinalIgnoreCase) ? InvoiceType.Issued : InvoiceType.Received,
                InvoiceOrigin = Convert.ToString(row["Origen"])
            };
        }
    }
}
