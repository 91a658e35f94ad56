/*
 * Records and reads the history of payments reconciled by hand, kept in one book of the project
 * open at call time. Insert adds one change through the shared book insert. GetHistorial queries
 * the book's header table, which Table looks up by name on every call. Both read the system
 * connection from CONFIG when they run, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// The history of the payments reconciled by hand (book ConciliacionManualREP): who forced or
    /// removed the reconciliation of a payment, when, why, and the messages it had before.
    /// </summary>
    public class CLS_ConciliacionManualREP_DAL
    {
        public const string BookName = "ConciliacionManualREP";

        private static string Table()
        {
            // The header table is looked up on each call, so it follows whichever project is open
            // at that moment.
            string name = new CLS_MAESTRA { ConnectionString = CONFIG.SystemConnectionString }.GetHeaderTableName(BookName);
            // A blank name means the project lacks the book, so it fails before any query runs.
            if (string.IsNullOrWhiteSpace(name))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            // Closing brackets are doubled so the name stays one identifier: Con]REP becomes
            // [Con]]REP].
            return "[" + name.Replace("]", "]]") + "]";
        }

        public void Insert(CLS_ConciliacionManualREP_Info Info)
        {
            // Info.UUID goes into column UUIDPagoSAT, the column GetHistorial filters on.
            Functions.InsertinBook(BookName, new List<CLS_FieldValues>
            {
                new CLS_FieldValues("NoDocumentoPago", Info.NoDocumentoPago),
                new CLS_FieldValues("UUIDPagoSAT", Info.UUID),
                new CLS_FieldValues("Accion", Info.Accion),
                new CLS_FieldValues("Descripcion", Info.Descripcion),
                new CLS_FieldValues("MensajeAnterior", Info.MensajeAnterior),
                new CLS_FieldValues("ErrorAnterior", Info.ErrorAnterior)
            }, null, CONFIG.SystemConnectionString);
        }

        /// <summary>
        /// The changes of the payment, the latest first (FHA_ALTA and USUARIO are the book's own).
        /// </summary>
        public DataTable GetHistorial(string NoDocumentoPago, string UUIDPagoSAT)
        {
            // Null keys become empty strings, so a null search matches only rows stored with empty
            // values. Ordering by NUM_DOC descending puts the latest change first.
            return SqlHelper.ExecuteDatatableWithParameters(string.Format(
                "SELECT NoDocumentoPago, UUIDPagoSAT, Accion, Descripcion, MensajeAnterior, ErrorAnterior, USUARIO AS Usuario, FHA_ALTA AS Fecha " +
                "FROM {0} WHERE NUM_DOC > 0 AND NoDocumentoPago = @NoDocumentoPago AND UUIDPagoSAT = @UUIDPagoSAT ORDER BY NUM_DOC DESC", Table()),
                CONFIG.SystemConnectionString, new SqlParameter("@NoDocumentoPago", NoDocumentoPago ?? string.Empty), new SqlParameter("@UUIDPagoSAT", UUIDPagoSAT ?? string.Empty));
        }
    }
}
