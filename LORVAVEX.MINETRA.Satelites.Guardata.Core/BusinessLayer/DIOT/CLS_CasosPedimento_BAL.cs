using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the cases (identifiers) declared at the pedimento level. Nothing in the code
    /// reads or writes it yet: its fields are the plainest its name implies, keyed by the pedimento
    /// number.
    /// </summary>
    public class CLS_CasosPedimento_BAL
    {
        public const string BookName = "CasosPedimento";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Casos de los pedimentos",
                "NumeroPedimento", "Clave", "Complemento1", "Complemento2", "Complemento3");
        }
    }
}
