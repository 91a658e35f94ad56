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
        /// The template of that key (dbconf_bloq.CVE_DOC): its book, and as fields the columns of
        /// the book's tables ('E' header, 'D' detail) with their type (NUMERO, FECHA, SINO or
        /// TEXTO) and length. Id stays 0 and there are no fields when no book has it.
        /// </summary>
        public CLS_Template(int TemplateId)
        {
            eBOOK.DataLayer.CLS_Conf_Bloq confBloq = new eBOOK.DataLayer.CLS_Conf_Bloq();
            eBook.EntityObjects.CLS_BookInfo book = confBloq.GetBookByTemplate(TemplateId);
            if (book == null)
            {
                return;
            }
            Id = TemplateId;
            Description = book.Name;
            foreach (var table in new[] { new { Name = book.HeaderTableName, Section = 'E' }, new { Name = book.DetailTableName, Section = 'D' } })
            {
                if (string.IsNullOrWhiteSpace(table.Name))
                {
                    continue;
                }
                foreach (System.Data.DataRow column in confBloq.GetFieldColumns(table.Name).Rows)
                {
                    string dataType = System.Convert.ToString(column["DATA_TYPE"]).ToLowerInvariant();
                    Fields.Add(new CLS_Template_Fields
                    {
                        SectionType = table.Section,
                        FieldName = System.Convert.ToString(column["COLUMN_NAME"]),
                        Description = System.Convert.ToString(column["COLUMN_NAME"]),
                        FieldType = dataType == "bit" ? "SINO" : dataType.Contains("date") ? "FECHA" : dataType == "numeric" || dataType == "decimal" || dataType.Contains("int") || dataType == "float" || dataType == "money" ? "NUMERO" : "TEXTO",
                        Length = column["CHARACTER_MAXIMUM_LENGTH"] == System.DBNull.Value ? 18 : System.Convert.ToInt32(column["CHARACTER_MAXIMUM_LENGTH"])
                    });
                }
            }
        }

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
