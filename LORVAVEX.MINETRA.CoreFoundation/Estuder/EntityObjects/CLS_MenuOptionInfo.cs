namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>
    /// An option of a menu node of the Estuder database (table DBDBFILE01): what the option starts
    /// and with which parameters.
    /// </summary>
    public class CLS_MenuOptionInfo
    {
        /// <summary>ID</summary>
        public int Id { get; set; }
        /// <summary>IDPADRE01: the menu node (DBNIVMEN00.ID) the option hangs from.</summary>
        public int MenuId { get; set; }
        /// <summary>TIPO01</summary>
        public int ItemType { get; set; }
        /// <summary>ARCHIVO01: the program or library started.</summary>
        public string FileFullPath { get; set; }
        /// <summary>DESCCT01</summary>
        public string ShortDescription { get; set; }
        /// <summary>DESCLG01</summary>
        public string LongDescription { get; set; }
        /// <summary>PARAM01: the command line handed to the program, e.g. "&amp;USR &amp;PASS GAC".</summary>
        public string Parameters { get; set; }
        /// <summary>URLDOCUMENTATION</summary>
        public string UrlDocumentation { get; set; }
        /// <summary>PROGRAMCODE</summary>
        public string ProgramCode { get; set; }
        /// <summary>CLAVE01</summary>
        public string Clave { get; set; }
    }
}
