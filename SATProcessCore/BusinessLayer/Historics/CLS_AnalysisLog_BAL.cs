using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// The log of the historic reviews (book AnalysisLog): each step of an analysis, when it ran and what it reported.
    /// </summary>
    public class CLS_AnalysisLog_BAL
    {
        public const string BookName = CLS_AnalysisLog_DAL.BookName;
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_AnalysisLog_DAL AnalysisLogDAL;

        public string ConnectionString
        {
            get { return AnalysisLogDAL.ConnectionString; }
            set { AnalysisLogDAL.ConnectionString = value; }
        }

        public CLS_AnalysisLog_BAL(string connectionString)
        {
            AnalysisLogDAL = new CLS_AnalysisLog_DAL(connectionString);
        }

        /// <summary>
        /// Writes the step in the book and in the service log; a failure to write the book only
        /// reaches the service log, so it never stops the analysis.
        /// </summary>
        public void Save(int AnalysisID, string Step, string Message)
        {
            Funciones.Log($"[{AnalysisID}] {Step}: {Message}", "HistoricAnalysis");
            try
            {
                AnalysisLogDAL.Insert(AnalysisID, Funciones.GetDateTimeNow(), Step, Message);
            }
            catch (Exception ex)
            {
                Funciones.Log("CLS_AnalysisLog_BAL.Save: " + ex.Message, "HistoricAnalysis");
            }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                "AnalysisID|Análisis|NUMERO",
                "LogDate|Fecha|FECHA",
                "Step|Paso",
                "Message|Mensaje|TEXTO|4000");
        }
    }
}
