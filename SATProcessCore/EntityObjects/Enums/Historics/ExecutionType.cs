namespace SATProcessCore.EntityObjects.Enums.Historics
{
    /// <summary>
    /// Cada cuándo se ejecuta el repaso histórico.
    /// </summary>
    public enum ExecutionType
    {
        Daily,
        Weekly,
        Monthly
    }
}
