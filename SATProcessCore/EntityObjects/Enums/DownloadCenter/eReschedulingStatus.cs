namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Resultado de reagendar una solicitud de usuario de un documento programado.
    /// </summary>
    public enum eReschedulingStatus
    {
        None = 0,
        Done = 1,
        ImpossibleToReschedule = 2,
        InvalidInformation = 3,
        Error = 4
    }
}
