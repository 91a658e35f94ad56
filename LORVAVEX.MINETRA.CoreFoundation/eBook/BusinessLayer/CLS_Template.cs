using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// The template of a book: its version, its description and its fields.
    /// </summary>
    public class CLS_Template
    {
        public string Version { get; set; }
        public string Description { get; set; }
        public CLS_Template_Field_Collection Fields { get; set; } = new CLS_Template_Field_Collection();
        /// <summary>
        /// The template's key: the key of its book.
        /// </summary>
        public int Id { get; set; }

        public CLS_Template() { }

        /// <summary>
        /// The template of the active book of that name; Id stays 0 when there is no such book.
        /// </summary>
        public CLS_Template(string BookName)
        {
            eBook.EntityObjects.CLS_BookInfo book = new CLS_Book().GetBook(BookName);
            if (book != null)
            {
                Id = book.Id;
                Description = book.Name;
            }
        }
    }
}
