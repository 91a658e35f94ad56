using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the rates of the contributions of each pedimento. Nothing in the code reads or
    /// writes it yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_TasasPedimento_BAL
    {
        public const string BookName = "TasasPedimento";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Tasas de los pedimentos",
                "NumeroPedimento", "Contribucion", "ClaveTipoTasa", "Tasa:NUMERO");
        }
    }
}
