namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// SAT status of an invoice, as the metadata carries it (0 cancelled, 1 current).
    /// </summary>
    public enum eVoucherStatus
    {
        Cancelado = 0,
        Vigente = 1
    }
}
