using System.ComponentModel;

namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Estatus de un documento programado del centro de descargas y de cada una de sus empresas.
    /// Se guarda como número: los primeros valores son los que publica el servicio central.
    /// </summary>
    public enum eStatus
    {
        [Description("Por iniciar")]
        TOSTART = 0,
        [Description("En proceso")]
        INPROGRESS = 1,
        [Description("Finalizado")]
        FINISHED = 2,
        [Description("Error en la descarga")]
        DOWNLOAD_ERROR = 3,
        [Description("Reintentando descarga")]
        RETRY = 4,
        [Description("Descarga reagendada")]
        RESCHEDULE = 5,
        [Description("Desconocido")]
        UNKNOWN = 6,
        // The documents in process: the monitor writes INPROGRESS, the checks of the active
        // documents read ATTEMPTING.
        [Description("Intentando")]
        ATTEMPTING = INPROGRESS,
        [Description("Finalizado con errores")]
        FINISHED_WITHERRORS = 8,
        [Description("Finalizado parcialmente")]
        PARTIAL_FINISHED = 9,
        [Description("Reagendado")]
        RESCHEDULED = 10
    }
}
