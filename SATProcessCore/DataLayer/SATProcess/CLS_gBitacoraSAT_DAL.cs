/*
 * Trims the gBitacoraSAT log book. The constructor resolves the connection string and the book's
 * header table name, and both delete methods return without acting when that name is blank.
 * DeleteOldLogs deletes only during the first three days of a month, removing rows whose FHA_ALTA
 * is on or before a computed cutoff. DeleteSuccessfulLogs removes rows whose MessageSAT is exactly
 * 'OK', and both methods limit deletes to rows with NUM_DOC above zero.
 */
using System;

using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;


using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.DataLayer.SATProcess
{
    public class CLS_gBitacoraSAT_DAL
    {
        private CLS_MAESTRA MasterDAL;
        public string ConnectionString { set; get; }

        public const string BookName = "gBitacoraSAT";

        private const int TimeOut = 999;
        private String HeaderTableName = String.Empty;

        public CLS_gBitacoraSAT_DAL(String connectionString = "")
        {
            this.ConnectionString = String.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            this.MasterDAL = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
            this.HeaderTableName = this.MasterDAL.GetHeaderTableName(CLS_gBitacoraSAT_DAL.BookName);
        }

        public void DeleteOldLogs()
        {
            try
            {
                if (String.IsNullOrWhiteSpace(this.HeaderTableName))
                {
                    return;
                }

                DateTime runOn = Global.Funciones.GetDateTimeNow();

                // From day 4 on the method does nothing, so it must be called during days 1 to 3
                // to have any effect.
                if (runOn.Day > 3)
                {
                    return;
                }

                // Days 1 to 3 all give the same cutoff. For a run on day 2 of month M, one month
                // back is day 2 of M-1. Minus 2 days is the last day of M-2 at midnight, and minus
                // one second is 23:59:59 on the second-last day of M-2.
                DateTime ToDate = runOn.AddMonths(-1).Date.AddDays(-(runOn.Day)).AddSeconds(-1);

                SqlHelper.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE FHA_ALTA <= '{1:yyyy-MM-dd HH:mm:ss}' AND NUM_DOC > 0", this.HeaderTableName, ToDate), this.ConnectionString, TimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteOldLogs: " + ex.Message);
            }
        }
        public void DeleteSuccessfulLogs()
        {
            try
            {
                if (String.IsNullOrWhiteSpace(this.HeaderTableName))
                {
                    return;
                }

                SqlHelper.ExecuteNonQuery("DELETE FROM " + this.HeaderTableName + " WHERE MessageSAT = 'OK' AND NUM_DOC > 0", this.ConnectionString, TimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("DeleteSuccessfulLogs: " + ex.Message);
            }
        }
    }
}
