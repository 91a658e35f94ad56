namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// Issued or received invoice, as the reconciliations store it (0 issued, 1 received).
    /// </summary>
    public enum eInvoiceType
    {
        Emitidos = 0,
        Recibidos = 1,
        Issued = Emitidos,
        Received = Recibidos
    }
}
