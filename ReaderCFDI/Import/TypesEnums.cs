namespace ReaderCFDI.Import
{
    /// <summary>
    /// Kinds of the reader's imports.
    /// </summary>
    public static class TypesEnums
    {
        /// <summary>
        /// XML: loose XML files (as web scraping leaves them); ImportarXML: the XML of a SAT
        /// mass-download package, extracted in the request's folder.
        /// </summary>
        public enum TypeImport
        {
            XML = 0,
            ImportarXML = 1
        }
    }
}
