using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks
{
    /// <summary>
    /// Reads the months of the project's catalog (book MESES): their number and name.
    /// </summary>
    public class CLS_MesesDAL
    {
        public const string BookName = "MESES";

        public string ConnectionString { get; set; }

        public CLS_MesesDAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// The live documents of the book (NUM_DOC, NumeroMes, NombreMes) in the order of the months.
        /// </summary>
        public DataTable GetSimpleHelpTable()
        {
            string TableName = new CLS_MAESTRA { ConnectionString = this.ConnectionString }.GetHeaderTableName(BookName);
            if (String.IsNullOrWhiteSpace(TableName)) throw new Exception("No existe el libro " + BookName + ".");
            return SqlHelper.ExecuteDatatable("SELECT NUM_DOC, NumeroMes, NombreMes FROM [" + TableName + "] WHERE NUM_DOC > 0 ORDER BY NumeroMes", this.ConnectionString);
        }
    }
}
