using System.IO;

namespace ConsoftStorage.Entities
{
    /// <summary>
    /// A file of a book document's field, with its content.
    /// </summary>
    public class Document
    {
        public int ProjectId { get; set; }
        public int BookId { get; set; }
        public string FieldName { get; set; }
        public int DocumentId { get; set; }
        public string BookSection { get; set; }
        public string FileName { get; set; }
        public Stream FileData { get; set; }
        public string UserName { get; set; }
        public string LogTableName { get; set; }
        /// <summary>
        /// Stored under FileName as given; otherwise the document id goes before it.
        /// </summary>
        public bool KeepFileName { get; set; }
        /// <summary>
        /// An existing file of the same name is overwritten instead of refused.
        /// </summary>
        public bool ReplaceFile { get; set; }
    }
}
