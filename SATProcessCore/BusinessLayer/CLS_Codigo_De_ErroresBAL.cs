using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.EntityObjects;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The catalog of the codes the SAT services and the request process answer with (book
    /// Codigo_De_Errores): code, message, what to do about it and its kind.
    /// </summary>
    public class CLS_Codigo_De_ErroresBAL
    {
        public const string BookName = "Codigo_De_Errores";
        private const string TemplateVersion = "1.0.0";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                CLS_Codigo_De_ErroresInfo.FieldNames.Codigo + "|Código|NUMERO",
                CLS_Codigo_De_ErroresInfo.FieldNames.Mensaje + "|Mensaje",
                CLS_Codigo_De_ErroresInfo.FieldNames.Recomendacion + "|Recomendación",
                CLS_Codigo_De_ErroresInfo.FieldNames.Tipo + "|Tipo");
        }
    }
}
