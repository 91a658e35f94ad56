namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// Paso en que va el análisis histórico de un mes.
    /// </summary>
    public enum eHistoricStep
    {
        Pending,
        Processed,
        Done,
        Stopped
    }
}
