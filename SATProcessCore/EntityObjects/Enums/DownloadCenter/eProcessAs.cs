namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Cómo se procesa un documento programado (valores del servicio central).
    /// </summary>
    public enum eProcessAs
    {
        NINGUNO = 0,
        ORDINARIA = 1,
        REPASO_ESPECIAL = 2,
        REPASO_SEMANAL = 3,
        REPASO_MENSUAL = 4,
        HISTORICO = 5,
        RELLENO_DIARIO = 6
    }
}
