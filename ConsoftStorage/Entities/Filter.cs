namespace ConsoftStorage.Entities
{
    /// <summary>
    /// Which stored file: the project, book, field, document and section it belongs to, its name
    /// and the log table that records it (the field's configured one when empty).
    /// </summary>
    public class Filter
    {
        public int ProjectId { get; set; }
        public int BookId { get; set; }
        public string FieldName { get; set; }
        public int DocumentId { get; set; }
        public string BookSection { get; set; }
        public string FileName { get; set; }
        public string LogTableName { get; set; }
        /// <summary>
        /// The file is looked for by the name it was given, not by the name storage made for it.
        /// </summary>
        public bool UseOriginalFileName { get; set; }
    }
}
