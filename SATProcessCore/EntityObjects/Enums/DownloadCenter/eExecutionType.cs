namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Tipo de ejecución de un documento programado: única o recurrente (valores del servicio
    /// central), de una sola vez o manual.
    /// </summary>
    public enum eExecutionType
    {
        UNICA = 0,
        RECURRENTE = 1,
        ONESHOT = 2,
        Manual = 3,
        None = 4
    }
}
