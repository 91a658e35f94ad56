using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the discharges of goods (earlier pedimentos) of each pedimento. Nothing in the
    /// code reads or writes it yet: its fields are the plainest its name implies, keyed by the
    /// pedimento number.
    /// </summary>
    public class CLS_DescargoMercancias_BAL
    {
        public const string BookName = "PedimentoDescargoMercancias";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Descargos de mercancias",
                "NumeroPedimento", "PedimentoOriginal", "Aduana", "Patente", "ClavePedimento",
                "FechaOperacion:FECHA");
        }
    }
}
