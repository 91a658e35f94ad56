namespace AZCopyStorage.ConfigBlob.Entities
{
    /// <summary>
    /// The book field whose files a storage configuration is asked for, and who asks.
    /// </summary>
    public class FilterConnection
    {
        public int BookId { get; set; }
        public string FieldName { get; set; }
        public string UserName { get; set; }
    }
}
