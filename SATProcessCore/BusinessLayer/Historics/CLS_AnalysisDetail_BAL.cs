using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.EntityObjects.Historics;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Los meses de un análisis histórico (book AnalysisDetail) con sus incidencias.
    /// </summary>
    public class CLS_AnalysisDetail_BAL
    {
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_AnalysisDetail_DAL AnalysisDetailDAL;
        private readonly CLS_Incidents_BAL IncidentsBAL;

        public CLS_AnalysisDetail_BAL(string connectionString)
        {
            AnalysisDetailDAL = new CLS_AnalysisDetail_DAL(connectionString);
            // The incidents BAL takes the connection string from the DAL after it is built, so
            // both use the string the DAL holds.
            IncidentsBAL = new CLS_Incidents_BAL(AnalysisDetailDAL.ConnectionString);
        }

        public List<CLS_AnalysisDetail_Info> GetDetailsByAnalysisID(int AnalysisID, bool WithIncidents)
        {
            // With WithIncidents, one more query runs per month.
            List<CLS_AnalysisDetail_Info> details = AnalysisDetailDAL.GetEntityObjectsByAnalysisID(AnalysisID);
            // Without WithIncidents, Incidents stays as the DAL left it.
            if (WithIncidents)
                details.ForEach(x => x.Incidents = IncidentsBAL.GetIncidentsByAnalysisDetailID(x.ID));
            return details;
        }

        /// <summary>
        /// ID 0 inserta el mes; cualquier otro lo actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_AnalysisDetail_Info AnalysisDetail)
        {
            if (AnalysisDetail == null)
                throw new Exception("El objeto AnalysisDetail es nulo");

            return AnalysisDetailDAL.Save(AnalysisDetail);
        }

        /// <summary>
        /// Guarda el mes y cada una de sus incidencias, ligadas a él.
        /// </summary>
        public int SaveDetailWithIncidents(CLS_AnalysisDetail_Info AnalysisDetail)
        {
            // The ID must be set before the loop so each incident links to the saved month. A new
            // month has ID 0 until Save returns.
            AnalysisDetail.ID = Save(AnalysisDetail);
            // Incidents must not be null here. Each save is separate, so if one incident fails,
            // the month and the earlier incidents stay saved.
            foreach (CLS_Incidents_Info incident in AnalysisDetail.Incidents)
            {
                incident.AnalysisDetailID = AnalysisDetail.ID;
                // The ID is written back so that saving the same month again updates its incidents
                // instead of inserting them again.
                incident.ID = IncidentsBAL.Save(incident);
            }
            return AnalysisDetail.ID;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_AnalysisDetail_DAL.BookName, TemplateVersion,
                CLS_AnalysisDetail_Info.FieldNames.AnalysisID + "|Análisis|NUMERO",
                CLS_AnalysisDetail_Info.FieldNames.Year + "|Año|NUMERO",
                CLS_AnalysisDetail_Info.FieldNames.MonthNumber + "|Mes|NUMERO",
                CLS_AnalysisDetail_Info.FieldNames.Invoices + "|Comprobantes|NUMERO",
                CLS_AnalysisDetail_Info.FieldNames.Step + "|Paso|NUMERO",
                CLS_AnalysisDetail_Info.FieldNames.Solved + "|Resuelto|SINO",
                CLS_AnalysisDetail_Info.FieldNames.Result + "|Resultado|TEXTO|4000",
                CLS_AnalysisDetail_Info.FieldNames.WhoSolved + "|Resolvió",
                CLS_AnalysisDetail_Info.FieldNames.StartDate + "|Fecha de inicio|FECHA",
                CLS_AnalysisDetail_Info.FieldNames.EndDate + "|Fecha de fin|FECHA");
        }
    }
}
