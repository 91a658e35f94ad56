/*
 * Wraps the data-access object that reads the canceled-verification log and forwards its query to
 * it unchanged.
 */
using System.Data;

using static LORVAVEX.PROCNASA.GLOBAL;

using SATProcessCore.DataLayer.SATProcess;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    public class CLS_SATCanceledLog_BAL
    {
        public const string BookName = "dbBITACORA";

        CLS_SATCanceledLog_DAL reporteCanceladosSAT_DAL;

        public string ConnectionString
        {
            // Passes straight through to the data-access object, so a value set here is what the
            // next GetCanceledLog call uses.
            get { return reporteCanceladosSAT_DAL.ConnectionString; }
            set { reporteCanceladosSAT_DAL.ConnectionString = value; }
        }
        public CLS_SATCanceledLog_BAL(string connectionString = "")
        {
            // A null, empty or whitespace argument falls back to the configured default.
            string connString = (string.IsNullOrWhiteSpace(connectionString)) ? CONFIG.EstuderConnectionString : connectionString;
            reporteCanceladosSAT_DAL = new CLS_SATCanceledLog_DAL(connString);
        }

        public DataTable GetCanceledLog()
        {
            return reporteCanceladosSAT_DAL.GetCanceledLog();
        }

    }
}
