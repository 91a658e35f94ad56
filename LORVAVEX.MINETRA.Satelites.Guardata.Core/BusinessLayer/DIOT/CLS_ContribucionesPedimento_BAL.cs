using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the contributions paid by each pedimento. Nothing in the code reads or writes it
    /// yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_ContribucionesPedimento_BAL
    {
        public const string BookName = "ContribucionesPedimento";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Contribuciones de los pedimentos",
                "NumeroPedimento", "Contribucion", "FormaPago", "Importe:NUMERO");
        }
    }
}
