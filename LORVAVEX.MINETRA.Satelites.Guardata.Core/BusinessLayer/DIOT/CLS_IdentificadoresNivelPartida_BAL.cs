using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the identifiers declared for each line of a pedimento. Nothing in the code reads
    /// or writes it yet: its fields are the plainest its name implies, keyed by the pedimento
    /// number.
    /// </summary>
    public class CLS_IdentificadoresNivelPartida_BAL
    {
        public const string BookName = "PedimentoIdentificadoresNivelPartida";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Identificadores de las partidas",
                "NumeroPedimento", "Partida:NUMERO", "Clave", "Complemento1", "Complemento2",
                "Complemento3");
        }
    }
}
