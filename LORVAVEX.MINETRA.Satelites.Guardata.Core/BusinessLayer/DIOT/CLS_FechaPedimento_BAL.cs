using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the dates of each pedimento (entry, payment...). Nothing in the code reads or
    /// writes it yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_FechaPedimento_BAL
    {
        public const string BookName = "FechaPedimento";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Fechas de los pedimentos",
                "NumeroPedimento", "Tipo", "Fecha:FECHA");
        }
    }
}
