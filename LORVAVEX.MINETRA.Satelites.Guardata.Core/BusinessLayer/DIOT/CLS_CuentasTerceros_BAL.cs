using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The third parties (suppliers) the DIOT reports: their RFC or foreign tax id and the kinds of
    /// third party and of operation the declaration asks for. Nothing in the code reads or writes
    /// it yet: its fields are the plainest its name implies.
    /// </summary>
    public class CLS_CuentasTerceros_BAL
    {
        public const string BookName = "DIOTCuentasTerceros";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Terceros de la DIOT",
                "RFC", "TipoTercero", "TipoOperacion", "IdFiscal", "NombreExtranjero", "PaisResidencia",
                "Nacionalidad");
        }
    }
}
