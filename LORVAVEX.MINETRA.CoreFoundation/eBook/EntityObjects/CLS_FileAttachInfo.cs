using System;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// A file attached to a document of a program (dbfile_attach): ProgramSec names the program
    /// (for example AuditaNETPDF) and IdSec the document it belongs to.
    /// </summary>
    public class CLS_FileAttachInfo
    {
        public int Id { get; set; }
        public string ProgramSec { get; set; }
        public int IdSec { get; set; }
        public DateTime AttachDate { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public int FileSize { get; set; }
        public byte[] FileData { get; set; }
    }
}
