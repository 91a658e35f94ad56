using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the totals of each pedimento. Nothing in the code reads or writes it yet: its
    /// fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_Resumen_BAL
    {
        public const string BookName = "PedimentoResumen";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Resumen de los pedimentos",
                "NumeroPedimento", "Efectivo:NUMERO", "OtrasFormasPago:NUMERO", "Total:NUMERO");
        }
    }
}
