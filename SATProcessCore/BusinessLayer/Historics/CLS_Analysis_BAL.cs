using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.EntityObjects.Historics;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Los análisis históricos de un proyecto (book Analysis), cada uno con sus meses.
    /// </summary>
    public class CLS_Analysis_BAL
    {
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_Analysis_DAL AnalysisDAL;
        private readonly CLS_AnalysisDetail_BAL AnalysisDetailBAL;

        public CLS_Analysis_BAL(string connectionString)
        {
            AnalysisDAL = new CLS_Analysis_DAL(connectionString);
            AnalysisDetailBAL = new CLS_AnalysisDetail_BAL(AnalysisDAL.ConnectionString);
        }

        /// <summary>
        /// El análisis con sus meses y sus incidencias; IsNullObject cuando no existe.
        /// </summary>
        public CLS_Analysis_Info GetEntityObject(int ID)
        {
            return WithDetails(AnalysisDAL.GetEntityObject(ID), true);
        }

        /// <summary>
        /// El análisis del proyecto para la ejecución del repaso histórico, con sus meses;
        /// WithoutIncidents deja los meses sin sus incidencias. IsNullObject cuando no existe.
        /// </summary>
        public CLS_Analysis_Info GetAnalysisByExecutionID(int ExecutionID, bool WithoutIncidents)
        {
            return WithDetails(AnalysisDAL.GetEntityObjectByExecutionID(ExecutionID), !WithoutIncidents);
        }

        private CLS_Analysis_Info WithDetails(CLS_Analysis_Info analysis, bool withIncidents)
        {
            if (analysis == null)
                return new CLS_Analysis_Info { IsNullObject = true };

            analysis.Details = AnalysisDetailBAL.GetDetailsByAnalysisID(analysis.ID, withIncidents);
            return analysis;
        }

        /// <summary>
        /// ID 0 inserta el análisis; cualquier otro lo actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_Analysis_Info Analysis)
        {
            if (Analysis == null)
                throw new Exception("El objeto Analysis es nulo");

            return AnalysisDAL.Save(Analysis);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_Analysis_DAL.BookName, TemplateVersion,
                CLS_Analysis_Info.FieldNames.ProjectID + "|Proyecto|NUMERO",
                CLS_Analysis_Info.FieldNames.ProjectName + "|Nombre del proyecto",
                CLS_Analysis_Info.FieldNames.AnalysisMode + "|Modo|NUMERO",
                CLS_Analysis_Info.FieldNames.ExecutedAnalysis + "|Análisis ejecutado|NUMERO",
                CLS_Analysis_Info.FieldNames.Result + "|Resultado|TEXTO|4000",
                CLS_Analysis_Info.FieldNames.Solved + "|Resuelto|SINO",
                CLS_Analysis_Info.FieldNames.ExecutionID + "|Ejecución|NUMERO");
        }
    }
}
