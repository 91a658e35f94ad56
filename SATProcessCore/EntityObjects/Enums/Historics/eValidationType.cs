namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// What a day of the daily reconciliation was checked against: SAT's metadata or SAT's daily
    /// counts.
    /// </summary>
    public enum eValidationType
    {
        Metadatos = 0,
        SATCFDIDiario = 1
    }
}
