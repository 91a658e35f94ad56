namespace SATDownloaderCore.Entities.Enums
{
    /// <summary>
    /// What a download script brings from SAT's portal: the XML, the metadata, the cancellation
    /// status of the invoices, or all of it.
    /// </summary>
    public enum DownloadType
    {
        Xml,
        Metadata,
        Canceled,
        Complete
    }
}
