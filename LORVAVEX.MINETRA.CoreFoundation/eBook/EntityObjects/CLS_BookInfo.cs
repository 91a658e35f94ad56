using System;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// An eBook: its key (dbconf_bloq.cve_bloq), its name (dbconf_bloq.des_bloq) and the table
    /// that holds its documents' headers (dbMaestra.tab_enc) and details (dbMaestra.tab_det).
    /// </summary>
    public class CLS_BookInfo
    {
        public Int32 Id { get; set; }
        public string Name { get; set; }
        public string HeaderTableName { get; set; }
        public string DetailTableName { get; set; }
        /// <summary>
        /// The key of the book's template (dbconf_bloq.CVE_DOC).
        /// </summary>
        public int TemplateId { get; set; }
        /// <summary>
        /// The folio (NUM_DOC) the book's next document takes.
        /// </summary>
        public int ActualFolio { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A book that a module installs and owns (not one the user creates).
        /// </summary>
        public bool IsForModule { get; set; }
        public eStatus Status { get; set; }

        /// <summary>
        /// The state a book is installed in: Clean (empty, free to use), Busy (in use by its
        /// module) or External (its documents come from outside the eBook screens).
        /// </summary>
        public enum eStatus
        {
            Clean,
            Busy,
            External
        }
    }
}
