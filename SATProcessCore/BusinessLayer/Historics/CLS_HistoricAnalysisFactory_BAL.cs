using System;
using SATProcessCore.EntityObjects.Enums.Historics;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Gives the historic analysis that runs for a project's historic processes.
    /// </summary>
    public class CLS_HistoricAnalysisFactory_BAL
    {
        private readonly CLS_HistoricProcesses_BAL HistoricProcesses;

        public CLS_HistoricAnalysisFactory_BAL(CLS_HistoricProcesses_BAL historicProcesses)
        {
            HistoricProcesses = historicProcesses;
        }

        /// <summary>
        /// Only Standard has an analysis; any other value throws ArgumentException naming the type.
        /// Every instance gets the same HistoricProcesses.
        /// </summary>
        public CLS_BaseAnalysis GetAnalysisInstance(AnalysisType analysisType)
        {
            switch (analysisType)
            {
                case AnalysisType.Standard:
                    return new CLS_StandardAnalysis(HistoricProcesses);
                default:
                    throw new ArgumentException("No hay análisis histórico de tipo " + analysisType);
            }
        }
    }
}
