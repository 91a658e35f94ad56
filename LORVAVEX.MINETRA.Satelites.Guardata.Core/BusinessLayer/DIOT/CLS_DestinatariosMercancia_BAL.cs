using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the recipients of the goods of each pedimento. Nothing in the code reads or
    /// writes it yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_DestinatariosMercancia_BAL
    {
        public const string BookName = "PedimentoDestinatariosMercancia";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Destinatarios de las mercancias",
                "NumeroPedimento", "IdFiscal", "Nombre", "Domicilio:TEXTO:500");
        }
    }
}
