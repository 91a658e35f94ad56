namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// Which invoices a day of the daily reconciliation lacks; the values of the first two are
    /// those of the user request's invoice type.
    /// </summary>
    public enum eMissingInvoiceType
    {
        Emitidos = 0,
        Recibidos = 1,
        Ambos = 2
    }
}
