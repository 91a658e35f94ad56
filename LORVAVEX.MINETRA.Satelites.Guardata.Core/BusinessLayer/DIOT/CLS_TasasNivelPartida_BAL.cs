using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the rates of the contributions of each line of a pedimento. Nothing in the code
    /// reads or writes it yet: its fields are the plainest its name implies, keyed by the pedimento
    /// number.
    /// </summary>
    public class CLS_TasasNivelPartida_BAL
    {
        public const string BookName = "PedimentoTasasNivelPartida";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Tasas de las partidas",
                "NumeroPedimento", "Partida:NUMERO", "Contribucion", "ClaveTipoTasa", "Tasa:NUMERO");
        }
    }
}
