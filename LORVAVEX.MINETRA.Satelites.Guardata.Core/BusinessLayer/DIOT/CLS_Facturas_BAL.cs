using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the invoices each pedimento covers. Nothing in the code reads or writes it yet:
    /// its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_Facturas_BAL
    {
        public const string BookName = "PedimentoFacturas";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Facturas de los pedimentos",
                "NumeroPedimento", "Factura", "Fecha:FECHA", "Incoterm", "Moneda",
                "ValorMonedaExtranjera:NUMERO", "ValorDolares:NUMERO", "Proveedor", "IdFiscal");
        }
    }
}
