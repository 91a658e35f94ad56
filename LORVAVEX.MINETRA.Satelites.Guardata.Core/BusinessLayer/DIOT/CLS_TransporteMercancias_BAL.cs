using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the means of transport of the goods of each pedimento. Nothing in the code reads
    /// or writes it yet: its fields are the plainest its name implies, keyed by the pedimento
    /// number.
    /// </summary>
    public class CLS_TransporteMercancias_BAL
    {
        public const string BookName = "PedimentoTransporteMercancias";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Transporte de las mercancias de los pedimentos",
                "NumeroPedimento", "Identificacion", "Pais", "Transportista", "RFCTransportista");
        }
    }
}
