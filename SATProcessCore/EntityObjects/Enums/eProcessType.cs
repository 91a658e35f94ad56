namespace SATProcessCore.EntityObjects.Enums
{
    /// <summary>
    /// Job a scheduled task of the service runs.
    /// </summary>
    public enum eProcessType
    {
        Repaso_diario,
        Cuadre_diario,
        Verificacion_Cancelados,
        Cuadres_Globales,
        Cierres_Mensuales,
        Parametros_descarga_WS,
        Analisis_Historico
    }
}
