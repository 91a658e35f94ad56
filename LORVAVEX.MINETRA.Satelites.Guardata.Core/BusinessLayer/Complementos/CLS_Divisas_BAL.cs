using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the foreign currency complement (divisas:Divisas) of each CFDI: the kind of
    /// operation and the complement's version, linked to the CFDI by IdgMaestra and UUID. A
    /// satellite with its own book derives from it (AuditaNET's CLS_Divisas_BAL, over gMaestraSAT).
    /// </summary>
    public class CLS_Divisas_BAL
    {
        public const string TemplateVersion = "1.0.0.0";
        public const string BookName = "Divisas";

        public virtual string NameBook()
        {
            return BookName;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_ImpuestosLocalesBAL.GetBookStructure(AssemblyName, NameBook(), "Almacena las divisas de las Facturas", GetTemplateFields());
        }

        public CLS_Template_Field_Collection GetTemplateFields()
        {
            return CLS_BookStructureBuilder.GetFields("IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "TipodeOperacion:TEXTO:10", "Version:TEXTO:10");
        }
    }
}
