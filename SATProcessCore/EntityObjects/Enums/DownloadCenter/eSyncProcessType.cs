namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Proceso de sincronización que registra una bitácora.
    /// </summary>
    public enum eSyncProcessType
    {
        Download = 0,
        Import = 1
    }
}
