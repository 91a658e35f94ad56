namespace SATProcessCore.EntityObjects.Enums.DownloadCenter
{
    /// <summary>
    /// Claves (DocumentKey) de los documentos programados que descargan comprobantes.
    /// </summary>
    public enum eDownloadDocumentKeywords
    {
        CD_CFDI,
        CD_METADATOS
    }
}
