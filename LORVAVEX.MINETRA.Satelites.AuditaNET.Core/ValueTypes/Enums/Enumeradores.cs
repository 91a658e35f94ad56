namespace LORVAVEX.MINETRA.Satelites.AuditaNET.ValueTypes.Enums
{
    /// <summary>
    /// Names AuditaNET gives its things in the project's books.
    /// </summary>
    public static class Enumeradores
    {
        /// <summary>
        /// The reports that print AuditaNET's CFDI, by their name in the report book: the invoices
        /// and the payroll receipts.
        /// </summary>
        public enum Reportes
        {
            GetComprobantesSAT,
            GetRecibosSAT
        }
    }
}
