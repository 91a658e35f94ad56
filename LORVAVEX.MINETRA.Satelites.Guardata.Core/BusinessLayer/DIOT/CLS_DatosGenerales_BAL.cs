using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the general data of each customs declaration (pedimento) the DIOT takes its
    /// imports from. Nothing in the code reads or writes it yet: its fields are the plainest its
    /// name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_DatosGenerales_BAL
    {
        public const string BookName = "PedimentoDatosGenerales";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Datos generales de los pedimentos",
                "NumeroPedimento", "Aduana", "Patente", "TipoOperacion", "ClavePedimento",
                "FechaPago:FECHA", "RFC", "CURP", "RazonSocial", "TipoCambio:NUMERO", "PesoBruto:NUMERO",
                "ValorDolares:NUMERO", "ValorAduana:NUMERO", "ValorComercial:NUMERO");
        }
    }
}
