using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    /// <summary>
    /// Paper: the suppliers' payments review over AuditaNET's books. Its own books (suppliers,
    /// their contacts and the logs of the changes and exclusions made to the CFDI), and the
    /// corrections of the documents the payments complement relates (ComplementosPagosDoctoRelacionadoSAT):
    /// a document paid twice by the same payment with the same instalment is read in once.
    /// </summary>
    public class CLS_Paper_DAL
    {
        public const string BookProveedores = "PaperProveedores";
        public const string BookContactos = "PaperContactos";
        public const string BookBitacoraModificaciones = "PaperBitacoraModificaciones";
        public const string BookBitacoraExclusiones = "PaperBitacoraExclusiones";

        public string ConnectionString { get; set; }

        public CLS_Paper_DAL()
        {
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The header table of a book, bracketed; an error when the project lacks the book.
        /// </summary>
        public string Table(string Book)
        {
            string Name = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Name))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return "[" + Name + "]";
        }

        /// <summary>
        /// Removes the repeated related documents of every payment: the rows of one payment with
        /// the same document (IdDocumentoSAT) and instalment (NumParcialidadSAT), keeping the first read
        /// in. Returns the rows removed.
        /// </summary>
        public int FnCorregirDuplicidadDocRel()
        {
            return RemoveDuplicates("1 = 1", new SqlParameter[0]);
        }

        /// <summary>
        /// The same correction, for the payments (CFDI of gMaestraSAT) of that year and month (the
        /// book keeps the month's name).
        /// </summary>
        public int CorregirDocumentosRelacionados(int Anio, int Mes)
        {
            CLS_gMaestraSATFieldNames F = new CLS_gMaestraSATFieldNames();
            string Where = string.Format("p.OperacionIdSAT IN (SELECT m.NUM_DOC FROM {0} m WHERE m.NUM_DOC > 0 AND m.[{1}] = @Anio AND m.[{2}] = @Mes)",
                Table(new CLS_gMaestraSAT_DAL { ConnectionString = ConnectionString }.BookName), F.Año, F.Mes);
            return RemoveDuplicates(Where, new[] { new SqlParameter("@Anio", Anio), new SqlParameter("@Mes", System.Globalization.CultureInfo.GetCultureInfo("es-MX").DateTimeFormat.GetMonthName(Mes)) });
        }

        private int RemoveDuplicates(string PaymentsWhere, SqlParameter[] Parameters)
        {
            CLS_ComplementosPagosSATDAL Books = new CLS_ComplementosPagosSATDAL();
            string Sql = string.Format("WITH d AS (SELECT r.NUM_DOC, ROW_NUMBER() OVER (PARTITION BY r.OperacionIdSAT, UPPER(LTRIM(RTRIM(r.IdDocumentoSAT))), ISNULL(r.NumParcialidadSAT, 0) ORDER BY r.NUM_DOC) AS n " +
                "FROM {0} r INNER JOIN {1} p ON p.NUM_DOC = r.OperacionIdSAT WHERE r.NUM_DOC > 0 AND {2}) " +
                "DELETE FROM {0} WHERE NUM_DOC IN (SELECT NUM_DOC FROM d WHERE n > 1); SELECT @@ROWCOUNT;",
                Table(Books.BookName3), Table(Books.BookName2), PaymentsWhere);
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameters);
            return Result.Rows.Count > 0 ? Convert.ToInt32(Result.Rows[0][0]) : 0;
        }
    }
}
