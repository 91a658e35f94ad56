using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    /// <summary>
    /// The company of a project's eBook database (the current project's unless ConnectionString is
    /// set).
    /// </summary>
    public class CLS_CompaniaBAL
    {
        public string ConnectionString { get; set; }

        public CLS_CompaniaBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Null when the project has no company recorded.
        /// </summary>
        public CLS_CompaniaInfo GetCompaniaInfo()
        {
            return new CLS_CompaniaDAL(ConnectionString).GetEntityObject();
        }
    }
}
