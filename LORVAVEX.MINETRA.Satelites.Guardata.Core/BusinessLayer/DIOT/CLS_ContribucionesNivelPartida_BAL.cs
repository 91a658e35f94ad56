using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the contributions of each line of a pedimento. Nothing in the code reads or
    /// writes it yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_ContribucionesNivelPartida_BAL
    {
        public const string BookName = "PedimentoContribucionesNivelPartida";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Contribuciones de las partidas",
                "NumeroPedimento", "Partida:NUMERO", "Contribucion", "FormaPago", "Importe:NUMERO");
        }
    }
}
