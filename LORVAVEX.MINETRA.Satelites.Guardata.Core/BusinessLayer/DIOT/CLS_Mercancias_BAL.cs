using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the goods of each line of a pedimento (vehicle number, mileage). Nothing in the
    /// code reads or writes it yet: its fields are the plainest its name implies, keyed by the
    /// pedimento number.
    /// </summary>
    public class CLS_Mercancias_BAL
    {
        public const string BookName = "PedimentoMercancias";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Mercancias de las partidas",
                "NumeroPedimento", "Partida:NUMERO", "NumeroSerie", "Kilometraje:NUMERO");
        }
    }
}
