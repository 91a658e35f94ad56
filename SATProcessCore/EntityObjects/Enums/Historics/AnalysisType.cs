namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// Modo en que se lanzó un análisis histórico (automático) y el análisis que se ejecutó
    /// (estándar).
    /// </summary>
    public enum AnalysisType
    {
        Automatic,
        Standard
    }
}
