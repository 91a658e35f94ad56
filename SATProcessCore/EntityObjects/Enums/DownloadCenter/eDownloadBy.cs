namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Método de descarga elegido en la plantilla de un documento programado.
    /// </summary>
    public enum eDownloadBy
    {
        NA = 0,
        WebService = 1,
        WebScraping = 2,
        Recommended = 3
    }
}
