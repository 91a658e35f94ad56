namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>
    /// A menu node of the Estuder database (table DBNIVMEN00).
    /// </summary>
    public class CLS_MenuInfo
    {
        /// <summary>ID</summary>
        public int Id { get; set; }
        /// <summary>IDPADRE00: the parent node, 0 for a program's top node.</summary>
        public int ParentId { get; set; }
        /// <summary>CLAVES00</summary>
        public string Code { get; set; }
        /// <summary>OPCION00: the caption.</summary>
        public string OptionName { get; set; }
        /// <summary>DESCRI00</summary>
        public string Description { get; set; }
        /// <summary>PROGRAMCODE00: the program (module) that owns the node.</summary>
        public string ProgramCode { get; set; }
        /// <summary>UNIQUENAME00</summary>
        public string UniqueName { get; set; }
    }
}
