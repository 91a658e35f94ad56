namespace AZCopyStorage.ConfigBlob.Entities
{
    /// <summary>
    /// The storage configured for a book field (a StorageFileConfigurations row): its kind, the
    /// storage account's connection string, the folder (container) for the field's files and the
    /// table that logs them.
    /// </summary>
    public class DocumentConnection
    {
        public int BookId { get; set; }
        public string FieldName { get; set; }
        public ConnectionType Type { get; set; }
        public string ConnectionString { get; set; }
        public string Container { get; set; }
        public string LogTableName { get; set; }
    }
}
