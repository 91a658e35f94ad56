namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Tipo de registro de las bitácoras del centro de descargas.
    /// </summary>
    public enum eLogType
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }
}
