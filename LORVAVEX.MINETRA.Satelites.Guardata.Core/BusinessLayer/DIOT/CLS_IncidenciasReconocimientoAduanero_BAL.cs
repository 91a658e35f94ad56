using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the incidents of the customs inspection of each pedimento. Nothing in the code
    /// reads or writes it yet: its fields are the plainest its name implies, keyed by the pedimento
    /// number.
    /// </summary>
    public class CLS_IncidenciasReconocimientoAduanero_BAL
    {
        public const string BookName = "PedimentoIncidenciasReconocimientoAduanero";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Incidencias del reconocimiento aduanero",
                "NumeroPedimento", "Fecha:FECHA", "Incidencia:TEXTO:4000");
        }
    }
}
