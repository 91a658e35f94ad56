using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// The payments read from ERP layouts, kept as documents of the book PagosERP of the project
    /// open when each call runs.
    /// </summary>
    public class CLS_PagosERP_DAL
    {
        /// <summary>
        /// The book is looked up by this name on every call, so each call works on the book of the
        /// project open at that moment.
        /// </summary>
        public const string BookName = "PagosERP";

        /// <summary>
        /// Layout columns stored as they are, in the order of the book.
        /// </summary>
        public static readonly string[] Columns =
        {
            "Version", "RFCEmisor", "OrigenComprobante", "TipoComprobante", "NoDocumentoPago", "SeriePago", "FolioPago", "UUIDPago",
            "ClaveProveedor", "RFCProveedor", "RazonSocialProveedor", "FechaPago", "FormaPago", "Moneda", "TipoCambio", "MontoPago",
            "FechaRegistro", "SerieFactura", "FolioFactura", "UUIDFactura", "FechaFacturacion", "MonedaDR", "TipoCambioDR", "Parcialidad",
            "ImporteFactura", "ImportePagado", "SaldoFactura", "Departamento", "ReferenciaERP", "NombreArchivoOrigen", "HasError",
            "Observaciones", "MetodoPago", "Comentarios", "ObjetoImpDR"
        };

        /// <summary>
        /// Throws when the book is missing or has no header table, so no statement is built with an
        /// empty table name.
        /// </summary>
        private static CLS_BookInfo GetBook(string ConnectionString)
        {
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            if (book == null || string.IsNullOrEmpty(book.HeaderTableName))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return book;
        }

        /// <summary>
        /// Brackets the table name and doubles any closing bracket inside it: a]b becomes [a]]b].
        /// </summary>
        private static string Quote(string TableName)
        {
            return "[" + TableName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Adds the payment as the next document of the book.
        /// </summary>
        public void Insert(CLS_PagosERPInfo Info)
        {
            string ConnectionString = CONFIG.SystemConnectionString;
            CLS_BookInfo book = GetBook(ConnectionString);
            // Must hold exactly the entries of Columns in the same order, because @pi is written
            // to Columns[i].
            object[] values =
            {
                Info.Version, Info.RFCEmisor, Info.OrigenComprobante, Info.TipoComprobante, Info.NoDocumentoPago, Info.SeriePago, Info.FolioPago, Info.UUIDPago,
                Info.ClaveProveedor, Info.RFCProveedor, Info.RazonSocialProveedor, Info.FechaPago, Info.FormaPago, Info.Moneda, Info.TipoCambio, Info.MontoPago,
                Info.FechaRegistro, Info.SerieFactura, Info.FolioFactura, Info.UUIDFactura, Info.FechaFacturacion, Info.MonedaDR, Info.TipoCambioDR, Info.Parcialidad,
                Info.ImporteFactura, Info.ImportePagado, Info.SaldoFactura, Info.Departamento, Info.ReferenciaERP, Info.NombreArchivoOrigen, Info.HasError,
                Info.Observaciones, Info.MetodoPago, Info.Comentarios, Info.ObjetoImpDR
            };
            // USUARIO is stored empty when no user is logged in.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@CVE_BLOQ", book.Id), new SqlParameter("@USUARIO", gUsuario == null ? string.Empty : gUsuario.Iniciales) };
            for (int i = 0; i < Columns.Length; i++)
                parameters.Add(new SqlParameter("@p" + i, values[i] ?? (object)DBNull.Value));
            // The new NUM_DOC is one above the largest absolute NUM_DOC, so negative documents
            // still count: with 3 and -5 in the table the next is 6, and an empty table gives 1.
            SqlHelper.ExecuteDatatableWithParameters(string.Format(
                "DECLARE @NUM_DOC INT; SELECT @NUM_DOC = ISNULL(MAX(ABS(NUM_DOC)), 0) + 1 FROM {0} WITH (UPDLOCK, HOLDLOCK); " +
                "INSERT INTO {0} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, [{1}]) " +
                "VALUES (@CVE_BLOQ, @NUM_DOC, GETDATE(), @USUARIO, {2});",
                Quote(book.HeaderTableName), string.Join("], [", Columns), string.Join(", ", ParameterNames())), ConnectionString, parameters.ToArray());
        }

        private static IEnumerable<string> ParameterNames()
        {
            for (int i = 0; i < Columns.Length; i++)
                yield return "@p" + i;
        }

        /// <summary>
        /// Deletes every line of the payment document given (all its related invoices).
        /// </summary>
        public void DeleteByNoDocumentoPago(string NoDocumentoPago)
        {
            string ConnectionString = CONFIG.SystemConnectionString;
            CLS_BookInfo book = GetBook(ConnectionString);
            // Removes every row with that NoDocumentoPago, whatever its NUM_DOC sign; a null
            // argument matches no row under the default ANSI_NULLS setting.
            SqlHelper.ExecuteDatatableWithParameters(string.Format("DELETE FROM {0} WHERE NoDocumentoPago = @NoDocumentoPago", Quote(book.HeaderTableName)),
                ConnectionString, new SqlParameter("@NoDocumentoPago", (object)NoDocumentoPago ?? DBNull.Value));
        }

        /// <summary>
        /// The live payments of the origin given (C or P) that have no UUID yet, that is, whose
        /// payment receipt was never issued, with their layout columns; dates (yyyy-MM-dd) bound
        /// FechaPago when given.
        /// </summary>
        public DataTable GetPagosNoTimbrados(string FechaInicial, string FechaFinal, string Origen)
        {
            string ConnectionString = CONFIG.SystemConnectionString;
            CLS_BookInfo book = GetBook(ConnectionString);
            // NUM_DOC > 0 keeps live documents only; ISNULL makes a NULL and an empty UUIDPago
            // count alike as not issued.
            string sql = string.Format("SELECT [{0}] FROM {1} WHERE NUM_DOC > 0 AND ISNULL(UUIDPago, '') = '' AND OrigenComprobante = @Origen", string.Join("], [", Columns), Quote(book.HeaderTableName));
            // A null origin is sent as empty text, so it matches only rows whose OrigenComprobante
            // is empty.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@Origen", Origen ?? string.Empty) };
            if (!string.IsNullOrEmpty(FechaInicial))
            {
                // FechaPago is compared as text on its first ten characters, so it must begin with
                // yyyy-MM-dd; both bounds are inclusive and a time part after the day is ignored.
                sql += " AND LEFT(FechaPago, 10) >= @FechaInicial";
                parameters.Add(new SqlParameter("@FechaInicial", FechaInicial));
            }
            if (!string.IsNullOrEmpty(FechaFinal))
            {
                sql += " AND LEFT(FechaPago, 10) <= @FechaFinal";
                parameters.Add(new SqlParameter("@FechaFinal", FechaFinal));
            }
            // Keeps the lines of one payment document together, in the order they were added.
            return SqlHelper.ExecuteDatatableWithParameters(sql + " ORDER BY NoDocumentoPago, NUM_DOC", ConnectionString, parameters.ToArray());
        }
    }
}
