using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The catalogs AuditaNET fills from the CFDI it imports (CLS_UtilImport): clients (eClient),
    /// suppliers (eSupplier), employees (eEmployee), the products sold (eProduct), bought
    /// (eProductSupplier) and the payroll concepts (eProductTrabajador); and the payroll receipts
    /// of gMaestraSAT.
    /// </summary>
    public class CLS_CatalogosSAT_DAL
    {
        public const string BookClientes = "eClient";
        public const string BookProveedores = "eSupplier";
        public const string BookTrabajadores = "eEmployee";
        public const string BookProductosClientes = "eProduct";
        public const string BookProductosProveedores = "eProductSupplier";
        public const string BookConceptosTrabajadores = "eProductTrabajador";

        public string ConnectionString { get; set; }

        public CLS_CatalogosSAT_DAL()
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
        /// The query of every document of a catalog.
        /// </summary>
        public string GetSelectStatement(string Book)
        {
            return string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC", Table(Book));
        }

        /// <summary>
        /// The query of the payroll receipts of gMaestraSAT, of the worker whose RFC is given (all
        /// when empty); the RFC keeps only the characters an RFC has.
        /// </summary>
        public string GetSelectStatementNominas(string RFC)
        {
            CLS_gMaestraSATFieldNames F = new CLS_gMaestraSATFieldNames();
            string Rfc = System.Text.RegularExpressions.Regex.Replace((RFC ?? string.Empty).ToUpperInvariant(), "[^A-Z0-9&Ñ]", string.Empty);
            return string.Format("SELECT NUM_DOC AS Id, [{1}] AS UUID, [{2}] AS RFC, [{3}] AS Nombre, [{4}] AS FechaPago, [{5}] AS ClaveNomina, [{6}] AS TipoNomina, [{7}] AS Total " +
                "FROM {0} WHERE NUM_DOC > 0 AND [{8}] = 'Recibos de Nómina'{9} ORDER BY [{4}]",
                Table(new CLS_gMaestraSAT_DAL { ConnectionString = ConnectionString }.BookName), F.uuid, F.RFCReceptor, F.RazonSocialReceptor, F.FechaPago, F.ClaveNomina, F.TipoNomina, F.Total, F.Origen,
                Rfc.Length == 0 ? string.Empty : string.Format(" AND [{0}] = '{1}'", F.RFCReceptor, Rfc));
        }
    }
}
