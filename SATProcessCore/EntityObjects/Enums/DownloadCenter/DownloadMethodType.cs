namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Método con el que se descargó un documento de las bitácoras (visores, opinión de
    /// cumplimiento, situación fiscal).
    /// </summary>
    public enum DownloadMethodType
    {
        WebService = 0,
        WebScraping = 1
    }
}
