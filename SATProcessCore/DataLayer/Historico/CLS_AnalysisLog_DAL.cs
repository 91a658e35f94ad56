using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using System;
using System.Collections.Generic;

namespace SATProcessCore.DataLayer.Historico
{
    /// <summary>
    /// Book AnalysisLog (base del proyecto): los pasos de cada análisis histórico.
    /// </summary>
    public class CLS_AnalysisLog_DAL
    {
        public const string BookName = "AnalysisLog";

        public string ConnectionString { get; set; }

        public CLS_AnalysisLog_DAL(string connectionString = "")
        {
            // A null, empty or blank connection string falls back to the system connection.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Adds one row per call and returns what InsertinBook returns. Step here is free text, not
        /// the eHistoricStep number that AnalysisDetail stores. LogDate is kept to the second.
        /// </summary>
        public int Insert(int AnalysisID, DateTime LogDate, string Step, string Message)
        {
            try
            {
                var fields = new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("AnalysisID", AnalysisID.ToString(), ModEnums.FieldType.Number),
                    new CLS_FieldValues("LogDate", LogDate.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date),
                    new CLS_FieldValues("Step", Step, ModEnums.FieldType.Text),
                    new CLS_FieldValues("Message", Message, ModEnums.FieldType.Text)
                };
                return Functions.InsertinBook(BookName, fields, null, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("Insert: " + ex.Message, ex);
            }
        }
    }
}
