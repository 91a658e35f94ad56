namespace ConsoftStorage.Entities
{
    /// <summary>
    /// The book field whose files a StorageManager serves, and who works with them.
    /// </summary>
    public class FilterConnection
    {
        public int BookId { get; set; }
        public string FieldName { get; set; }
        public string UserName { get; set; }
    }
}
