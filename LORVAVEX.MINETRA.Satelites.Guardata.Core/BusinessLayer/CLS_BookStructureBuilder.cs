using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Builds the structure of a Guardata book for the module's installer (CLS_Guardata), laid out
    /// as the local taxes books lay theirs (CLS_ImpuestosLocalesBAL): its header fields ('E') given
    /// as "Name", "Name:TYPE" or "Name:TYPE:Length", TYPE one of TEXTO (the default, 100 long),
    /// NUMERO (18), FECHA or SINO.
    /// </summary>
    internal static class CLS_BookStructureBuilder
    {
        internal static CLS_BookStructure Build(string AssemblyName, string BookName, string Description, params string[] Fields)
        {
            return CLS_ImpuestosLocalesBAL.GetBookStructure(AssemblyName, BookName, Description, GetFields(Fields));
        }

        /// <summary>
        /// Same, for a book whose header table has a name of its own, which other queries read.
        /// </summary>
        internal static CLS_BookStructure BuildWithTable(string AssemblyName, string BookName, string HeaderTableName, string Description, params string[] Fields)
        {
            CLS_BookStructure Book = Build(AssemblyName, BookName, Description, Fields);
            Book.BookInfo.HeaderTableName = HeaderTableName;
            return Book;
        }

        internal static CLS_Template_Field_Collection GetFields(params string[] Fields)
        {
            CLS_Template_Field_Collection Collection = new CLS_Template_Field_Collection();
            foreach (string Field in Fields)
            {
                string[] Parts = Field.Split(':');
                string Type = Parts.Length > 1 ? Parts[1] : "TEXTO";
                int Length = Parts.Length > 2 ? int.Parse(Parts[2]) : Type == "TEXTO" ? 100 : 18;
                Collection.Add(CLS_ImpuestosLocalesBAL.TemplateField(Collection.Count, Type, Parts[0], Parts[0], Length));
            }
            return Collection;
        }
    }
}
