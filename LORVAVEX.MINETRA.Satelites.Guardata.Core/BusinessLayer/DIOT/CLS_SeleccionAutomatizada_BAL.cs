using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the result of the automated selection (red/green light) of each pedimento.
    /// Nothing in the code reads or writes it yet: its fields are the plainest its name implies,
    /// keyed by the pedimento number.
    /// </summary>
    public class CLS_SeleccionAutomatizada_BAL
    {
        public const string BookName = "PedimentoSeleccionAutomatizada";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Seleccion automatizada",
                "NumeroPedimento", "Fecha:FECHA", "Resultado");
        }
    }
}
