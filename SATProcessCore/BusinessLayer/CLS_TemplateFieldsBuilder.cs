using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// Builds the book structure (header table, template and its fields) of the service's own
    /// books, the way CLS_CuadresGlobalesLigeros_AUD_BAL lays its fields out: one column, 25
    /// points apart, tab index in steps of 5, numeric fields lettered A, B, C...
    /// </summary>
    public static class CLS_TemplateFieldsBuilder
    {
        /// <summary>
        /// Fields as "Name|Caption|TYPE|LENGTH" with TYPE TEXTO, NUMERO, FECHA or SINO (TEXTO when
        /// left out) and LENGTH the text's length (100 when left out; over 4000 is unlimited).
        /// </summary>
        public static CLS_BookStructure GetBookStructure(string AssemblyName, string BookName, string Version, params string[] Fields)
        {
            CLS_BookInfo BookInfo = new CLS_BookInfo
            {
                Name = BookName,
                Description = BookName,
                HeaderTableName = BookName,
                DetailTableName = BookName + "DET",
                IsForModule = true
            };
            CLS_Template Template = new CLS_Template(BookName)
            {
                Description = BookName,
                Version = Version,
                Fields = GetFields(Fields)
            };
            return new CLS_BookStructure(AssemblyName, BookInfo, BookName, Template);
        }

        public static CLS_Template_Field_Collection GetFields(params string[] Fields)
        {
            CLS_Template_Field_Collection Collection = new CLS_Template_Field_Collection();
            char Letter = 'A';
            for (int i = 0; i < Fields.Length; i++)
            {
                string[] Parts = Fields[i].Split('|');
                string Type = Parts.Length > 2 ? Parts[2] : "TEXTO";
                CLS_Template_Fields Field = new CLS_Template_Fields
                {
                    FieldName = Parts[0],
                    Description = Parts.Length > 1 ? Parts[1] : Parts[0],
                    FieldType = Type,
                    Coord_X = 0,
                    Coord_Y = i * 25,
                    TabIndex = (i + 1) * 5,
                    Width = 112,
                    Length = Parts.Length > 3 ? int.Parse(Parts[3]) : Type == "TEXTO" ? 100 : 50,
                    SectionType = 'E',
                    ActualizaChecka = true
                };
                if (Type == "NUMERO") Field.Letter = (Letter++).ToString();
                Collection.Add(Field);
            }
            return Collection;
        }
    }
}
