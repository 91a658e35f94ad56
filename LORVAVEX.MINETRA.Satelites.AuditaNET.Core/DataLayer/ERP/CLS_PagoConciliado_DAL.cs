using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// The reconciliation of the ERP payments (book PagosERP) with the payment CFDI downloaded from
    /// the SAT (gMaestraSAT and its payments books): one document of the book PagosConciliados per
    /// paid invoice of a payment.
    /// </summary>
    public class CLS_PagoConciliado_DAL
    {
        public const string BookName = "PagosConciliados";

        /// <summary>
        /// The columns of the book, in its order.
        /// </summary>
        public static readonly string[] Columns =
        {
            "NoDocumentoPago", "OrigenComprobante", "RFCEmisor", "Clave", "RFC", "RazonSocial", "FechaPago", "FormaPago", "Moneda", "TipoCambio",
            "MontoPago", "SeriePago", "FolioPago", "UUIDPago", "SerieFactura", "FolioFactura", "UUIDFactura", "Parcialidad", "ImportePagado",
            "UUIDPagoSAT", "FechaPagoSAT", "RFCEmisorSAT", "RFCReceptorSAT", "NombreEmisorSAT", "MonedaSAT", "MontoPagoSAT", "ImportePagadoSAT",
            "EstatusPagoSAT", "ExisteSAT", "ExisteEmpresa", "DatosCorrectos", "Mensajes", "Errores", "TipoError", "PagoConciliadoManual"
        };

        private static string ConnectionString
        {
            // Read on each call, so the project open at that moment is used.
            get { return CONFIG.SystemConnectionString; }
        }

        private static string Table(string Book)
        {
            string name = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(name))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            // A ] in the name is doubled so the bracketed name stays one identifier.
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// The live ERP lines of the origin (C or P), between the dates (yyyy-MM-dd, empty for no
        /// bound), of the counterpart RFC and of the line (NUM_DOC) when given.
        /// </summary>
        public DataTable GetLineasERP(string FechaInicial, string FechaFinal, string Origen, string RFC, int IdPago)
        {
            // A null Origen matches only lines with an empty origin.
            string sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND OrigenComprobante = @Origen", Table(CLS_PagosERP_DAL.BookName));
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@Origen", Origen ?? string.Empty) };
            if (!string.IsNullOrEmpty(FechaInicial))
            {
                // FechaPago is compared as text on its first 10 characters. yyyy-MM-dd values
                // order like dates only because that form is fixed-width, year first.
                sql += " AND LEFT(FechaPago, 10) >= @FechaInicial";
                parameters.Add(new SqlParameter("@FechaInicial", FechaInicial));
            }
            if (!string.IsNullOrEmpty(FechaFinal))
            {
                sql += " AND LEFT(FechaPago, 10) <= @FechaFinal";
                parameters.Add(new SqlParameter("@FechaFinal", FechaFinal));
            }
            if (!string.IsNullOrEmpty(RFC))
            {
                // The counterpart RFC is matched on RFCProveedor.
                sql += " AND RFCProveedor = @RFC";
                parameters.Add(new SqlParameter("@RFC", RFC));
            }
            // Zero or less applies no line filter.
            if (IdPago > 0)
            {
                sql += " AND NUM_DOC = @IdPago";
                parameters.Add(new SqlParameter("@IdPago", IdPago));
            }
            return SqlHelper.ExecuteDatatableWithParameters(sql + " ORDER BY NoDocumentoPago, NUM_DOC", ConnectionString, parameters.ToArray());
        }

        /// <summary>
        /// The payments of the SAT's payment CFDI that pay any of the invoices given (UUID), one row
        /// per paid invoice.
        /// </summary>
        public DataTable GetPagosSAT(IEnumerable<string> UUIDsFactura)
        {
            CLS_ComplementosPagosSATDAL PagosDAL = new CLS_ComplementosPagosSATDAL();
            // Each related document points at its payment, and each payment points at its CFDI in
            // gMaestraSAT, through OperacionIdSAT = parent NUM_DOC. Only live rows of the three
            // books count. {{0}} comes out of this Format as {0}, which each chunk later fills
            // with its parameter list.
            string sql = string.Format(
                "SELECT m.UUIDSAT AS UUIDPagoSAT, p.FechaPagoSAT, m.RFCEmisorSAT, m.RFCReceptorSAT, " +
                "m.RazonSocialEmisorSAT AS NombreEmisorSAT, p.MonedaPSAT AS MonedaSAT, p.MontoSAT AS MontoPagoSAT, d.IdDocumentoSAT AS UUIDFactura, " +
                "d.ImpPagadoSAT AS ImportePagadoSAT, d.NumParcialidadSAT AS Parcialidad, m.CanceladoSAT AS Cancelado " +
                "FROM {0} d INNER JOIN {1} p ON p.NUM_DOC = d.OperacionIdSAT AND p.NUM_DOC > 0 INNER JOIN {2} m ON m.NUM_DOC = p.OperacionIdSAT AND m.NUM_DOC > 0 " +
                "WHERE d.NUM_DOC > 0 AND UPPER(d.IdDocumentoSAT) IN ({{0}})",
                Table(PagosDAL.BookName3), Table(PagosDAL.BookName2), Table("gMaestraSAT"));
            // Blank UUIDs are dropped; the rest are trimmed, upper-cased and deduplicated, then
            // sent 1000 to a command. For example, 2500 UUIDs take three commands (1000, 1000,
            // 500). Parameter names restart at @u0 in each command.
            DataTable result = null;
            // SQL Server takes up to 2100 parameters a command.
            foreach (var chunk in UUIDsFactura.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim().ToUpper()).Distinct()
                .Select((x, i) => new { x, i }).GroupBy(x => x.i / 1000, x => x.x))
            {
                SqlParameter[] parameters = chunk.Select((x, i) => new SqlParameter("@u" + i, x)).ToArray();
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(string.Format(sql, string.Join(", ", parameters.Select(x => x.ParameterName))), ConnectionString, parameters);
                // The tables carry no primary key, so Merge appends the rows of each chunk.
                if (result == null)
                    result = dt;
                else
                    result.Merge(dt);
            }
            // With no UUIDs, the result is an empty table without columns.
            return result ?? new DataTable();
        }

        /// <summary>
        /// Replaces the reconciliation of the invoices of the payments given, but for those
        /// reconciled by hand (PagoConciliadoManual), which are kept.
        /// </summary>
        public void Guardar(DataTable Conciliacion)
        {
            string table = Table(BookName);
            // Each row is handled alone with its own commands; no transaction spans them.
            foreach (DataRow row in Conciliacion.Rows)
            {
                // A NULL and an empty UUIDFactura are the same key on both sides, through ISNULL.
                SqlParameter[] key = { new SqlParameter("@NoDocumentoPago", row["NoDocumentoPago"]), new SqlParameter("@UUIDFactura", row["UUIDFactura"]) };
                DataTable manual = SqlHelper.ExecuteDatatableWithParameters(string.Format(
                    "SELECT NUM_DOC FROM {0} WHERE NUM_DOC > 0 AND NoDocumentoPago = @NoDocumentoPago AND ISNULL(UUIDFactura, '') = ISNULL(@UUIDFactura, '') AND PagoConciliadoManual = 1", table),
                    ConnectionString, key);
                // A hand reconciliation wins: the incoming row is dropped and the stored one kept.
                if (manual.Rows.Count > 0)
                    continue;
                // The key parameters are made anew because a SqlParameter already added to one
                // command cannot be added to another. The delete removes every document of the
                // key, live or not.
                SqlHelper.ExecuteDatatableWithParameters(string.Format(
                    "DELETE FROM {0} WHERE NoDocumentoPago = @NoDocumentoPago AND ISNULL(UUIDFactura, '') = ISNULL(@UUIDFactura, '')", table),
                    ConnectionString, key.Select(x => new SqlParameter(x.ParameterName, x.Value)).ToArray());
                // Values are inserted as text in the order of Columns. A name missing from the row
                // throws, and DBNull becomes empty text.
                Functions.InsertinBook(BookName, Columns.Select(c => new CLS_FieldValues(c, Convert.ToString(row[c]))).ToList(), null, ConnectionString);
            }
        }

        /// <summary>
        /// The reconciliation of the origin given, between the payment dates given.
        /// </summary>
        public DataTable GetConciliacion(string FechaInicial, string FechaFinal, string Origen)
        {
            // Columns come back in the order of Columns.
            string sql = string.Format("SELECT [{0}] FROM {1} WHERE NUM_DOC > 0 AND OrigenComprobante = @Origen", string.Join("], [", Columns), Table(BookName));
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@Origen", Origen ?? string.Empty) };
            if (!string.IsNullOrEmpty(FechaInicial))
            {
                sql += " AND LEFT(FechaPago, 10) >= @FechaInicial";
                parameters.Add(new SqlParameter("@FechaInicial", FechaInicial));
            }
            if (!string.IsNullOrEmpty(FechaFinal))
            {
                sql += " AND LEFT(FechaPago, 10) <= @FechaFinal";
                parameters.Add(new SqlParameter("@FechaFinal", FechaFinal));
            }
            return SqlHelper.ExecuteDatatableWithParameters(sql + " ORDER BY NoDocumentoPago, UUIDFactura", ConnectionString, parameters.ToArray());
        }

        /// <summary>
        /// The ERP lines of the origin whose payment CFDI the SAT does not have (not reconciled as
        /// existing), between the dates given.
        /// </summary>
        public DataTable GetPagosNoEmitidos(string FechaInicial, string FechaFinal, string Origen)
        {
            // A line counts as emitted only when its reconciliation has ExisteSAT 'EXISTE', so
            // lines never reconciled are listed too.
            string sql = string.Format("SELECT e.* FROM {0} e WHERE e.NUM_DOC > 0 AND e.OrigenComprobante = @Origen AND NOT EXISTS " +
                "(SELECT 1 FROM {1} c WHERE c.NUM_DOC > 0 AND c.NoDocumentoPago = e.NoDocumentoPago AND ISNULL(c.UUIDFactura, '') = ISNULL(e.UUIDFactura, '') AND c.ExisteSAT = 'EXISTE')",
                Table(CLS_PagosERP_DAL.BookName), Table(BookName));
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@Origen", Origen ?? string.Empty) };
            if (!string.IsNullOrEmpty(FechaInicial))
            {
                sql += " AND LEFT(e.FechaPago, 10) >= @FechaInicial";
                parameters.Add(new SqlParameter("@FechaInicial", FechaInicial));
            }
            if (!string.IsNullOrEmpty(FechaFinal))
            {
                sql += " AND LEFT(e.FechaPago, 10) <= @FechaFinal";
                parameters.Add(new SqlParameter("@FechaFinal", FechaFinal));
            }
            return SqlHelper.ExecuteDatatableWithParameters(sql + " ORDER BY e.NoDocumentoPago, e.NUM_DOC", ConnectionString, parameters.ToArray());
        }

        /// <summary>
        /// The ERP lines of the origin that pay an invoice (UUIDFactura) the SAT does not have.
        /// </summary>
        public DataTable GetFacturasNoEmitidas(string Origen)
        {
            // UUIDs compare without regard to case. Lines with no UUIDFactura are left out, and no
            // date bound applies.
            string sql = string.Format("SELECT e.* FROM {0} e WHERE e.NUM_DOC > 0 AND e.OrigenComprobante = @Origen AND ISNULL(e.UUIDFactura, '') <> '' AND NOT EXISTS " +
                "(SELECT 1 FROM {1} m WHERE m.NUM_DOC > 0 AND UPPER(m.UUIDSAT) = UPPER(e.UUIDFactura)) ORDER BY e.NoDocumentoPago, e.NUM_DOC",
                Table(CLS_PagosERP_DAL.BookName), Table("gMaestraSAT"));
            return SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString, new SqlParameter("@Origen", Origen ?? string.Empty));
        }

        /// <summary>
        /// Marks the invoices of the payment (and payment CFDI) given as reconciled by hand or not,
        /// with their messages; returns them (UUIDFactura, Mensajes, Errores).
        /// </summary>
        public DataTable SetConciliacionManual(string NoDocumentoPago, string UUIDPagoSAT, bool Manual, string DatosCorrectos, string Mensajes, string Errores)
        {
            string table = Table(BookName);
            SqlParameter[] key = { new SqlParameter("@NoDocumentoPago", NoDocumentoPago ?? string.Empty), new SqlParameter("@UUIDPagoSAT", UUIDPagoSAT ?? string.Empty) };
            // Every invoice under that ERP payment and payment CFDI is updated, not a single one.
            SqlHelper.ExecuteDatatableWithParameters(string.Format(
                "UPDATE {0} SET PagoConciliadoManual = @Manual, DatosCorrectos = @DatosCorrectos, Mensajes = @Mensajes, Errores = @Errores " +
                "WHERE NUM_DOC > 0 AND NoDocumentoPago = @NoDocumentoPago AND UUIDPagoSAT = @UUIDPagoSAT", table), ConnectionString,
                key.Concat(new[] { new SqlParameter("@Manual", Manual ? 1 : 0), new SqlParameter("@DatosCorrectos", DatosCorrectos), new SqlParameter("@Mensajes", Mensajes ?? string.Empty), new SqlParameter("@Errores", Errores ?? string.Empty) }).ToArray());
            // The key parameters are made anew, as in Guardar, because a parameter cannot belong
            // to two commands.
            return SqlHelper.ExecuteDatatableWithParameters(string.Format(
                "SELECT UUIDFactura, Mensajes, Errores FROM {0} WHERE NUM_DOC > 0 AND NoDocumentoPago = @NoDocumentoPago AND UUIDPagoSAT = @UUIDPagoSAT", table),
                ConnectionString, key.Select(x => new SqlParameter(x.ParameterName, x.Value)).ToArray());
        }
    }
}
