using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer
{
    /// <summary>
    /// A book of the project's eBook database: GetBook reads one by name and hands it back with
    /// its key and tables.
    /// </summary>
    public class CLS_Book : CLS_BookInfo
    {
        public string ConnectionString { get; set; }

        public CLS_Book()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The active book of that name with its tables; null when there is none.
        /// </summary>
        public CLS_Book GetBook(string BookName)
        {
            CLS_BookInfo info = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            if (info == null)
            {
                return null;
            }
            CLS_Book book = new CLS_Book { ConnectionString = ConnectionString, Id = info.Id, Name = info.Name, HeaderTableName = info.HeaderTableName, DetailTableName = info.DetailTableName, TemplateId = info.TemplateId };
            if (!String.IsNullOrEmpty(book.HeaderTableName))
            {
                book.ActualFolio = Convert.ToInt32(PROCNASA.DataAccess.SqlHelper.ExecuteScalar(String.Format("SELECT ISNULL(MAX(NUM_DOC), 0) + 1 FROM [{0}]", book.HeaderTableName), ConnectionString));
            }
            return book;
        }

        /// <summary>
        /// Key (dbconf_bloq.cve_bloq) of the active book of that name; 0 when there is none.
        /// </summary>
        /// <summary>
        /// True when the database has an active book of that name.
        /// </summary>
        public bool ChkifBookExists(string BookName)
        {
            return GetBookId(BookName) > 0;
        }

        public int GetBookId(string BookName)
        {
            CLS_BookInfo info = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            return info == null ? 0 : info.Id;
        }
    }
}
