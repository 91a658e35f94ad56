namespace AZCopyStorage.Entities
{
    /// <summary>
    /// A blob container of a storage account (its connection string) and a folder in it.
    /// </summary>
    public class BlobConfig
    {
        public string Connection { get; set; }
        public string ContainerName { get; set; }
        public string RouteFolder { get; set; }
    }
}
