namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// A help (dbtab_est): the list of values a report filter offers, read from a book's header table, showing
    /// two of its fields with their headers and optionally narrowed by a template filter.
    /// </summary>
    public class CLS_TabEstInfo
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Header1 { get; set; }
        public string Field1 { get; set; }
        public string Header2 { get; set; }
        public string Field2 { get; set; }
        public string TableName { get; set; }
        public int FilterId { get; set; }
    }
}
