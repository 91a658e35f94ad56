namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// Estado de un comprobante encontrado como incidencia en un análisis histórico: vigente
    /// (leído del SAT) o cancelado.
    /// </summary>
    public enum InvoiceStatus
    {
        Leido,
        Canceled
    }
}
