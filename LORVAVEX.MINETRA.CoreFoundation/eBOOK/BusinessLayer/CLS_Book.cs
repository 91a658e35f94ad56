using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer
{
    /// <summary>
    /// The books of the project's eBook database.
    /// </summary>
    public class CLS_Book
    {
        public string ConnectionString { get; set; }

        public CLS_Book()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The active book of that name with its tables; null when there is none.
        /// </summary>
        public CLS_BookInfo GetBook(string BookName)
        {
            return new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
        }
    }
}
