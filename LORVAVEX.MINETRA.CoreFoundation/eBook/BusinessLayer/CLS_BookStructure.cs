using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// What a module hands the book installer for one of its books: the assembly that owns it,
    /// the book (name, description, status), a description of its use and its template.
    /// </summary>
    public class CLS_BookStructure
    {
        public string AssemblyName { get; set; }
        public CLS_BookInfo BookInfo { get; set; }
        public string Description { get; set; }
        public CLS_Template Template { get; set; }

        public CLS_BookStructure(string AssemblyName, CLS_BookInfo BookInfo, string Description, CLS_Template Template)
        {
            this.AssemblyName = AssemblyName;
            this.BookInfo = BookInfo;
            this.Description = Description;
            this.Template = Template;
        }
    }
}
