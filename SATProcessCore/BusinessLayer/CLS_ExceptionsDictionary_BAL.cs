using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.BusinessLayer.Interfaces;
using SATProcessCore.DataLayer;
using SATProcessCore.EntityObjects;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The dictionary of the download center's errors (book ExceptionsDictionary of the central
    /// database): each error code with the name and description shown for it.
    /// </summary>
    public class CLS_ExceptionsDictionary_BAL : IExceptionsDictionary
    {
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_ExceptionsDictionary_DAL ExceptionsDictionaryDAL;

        public CLS_ExceptionsDictionary_BAL(string connectionString = "")
        {
            ExceptionsDictionaryDAL = new CLS_ExceptionsDictionary_DAL(connectionString);
        }

        public CLS_ExceptionsDictionary_Info GetEntityObjectByCode(string code)
        {
            return ExceptionsDictionaryDAL.GetEntityObjectByCode(code);
        }

        /// <summary>
        /// Adds the entry or writes it over the stored one; returns its Id.
        /// </summary>
        public int Save(CLS_ExceptionsDictionary_Info info)
        {
            if (info.Id > 0)
            {
                ExceptionsDictionaryDAL.Update(info);
                return info.Id;
            }
            return info.Id = ExceptionsDictionaryDAL.Insert(info);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_ExceptionsDictionary_DAL.BookName, TemplateVersion,
                CLS_ExceptionsDictionary_Info.FieldName.Code + "|Código",
                CLS_ExceptionsDictionary_Info.FieldName.Name + "|Nombre",
                CLS_ExceptionsDictionary_Info.FieldName.Description + "|Descripción");
        }
    }
}
