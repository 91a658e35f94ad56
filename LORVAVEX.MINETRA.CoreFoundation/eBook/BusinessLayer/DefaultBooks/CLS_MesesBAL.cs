using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    /// <summary>
    /// The months of the catalog of a project's eBook database (the current project's unless
    /// ConnectionString is set).
    /// </summary>
    public class CLS_MesesBAL
    {
        public string ConnectionString { get; set; }

        public CLS_MesesBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public DataTable GetSimpleHelpTable()
        {
            return new CLS_MesesDAL(ConnectionString).GetSimpleHelpTable();
        }
    }
}
