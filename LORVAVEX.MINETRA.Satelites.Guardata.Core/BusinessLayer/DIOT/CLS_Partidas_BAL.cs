using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the lines (partidas) of each pedimento. Nothing in the code reads or writes it
    /// yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_Partidas_BAL
    {
        public const string BookName = "PedimentoPartidas";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Partidas de los pedimentos",
                "NumeroPedimento", "Partida:NUMERO", "Fraccion", "Subdivision", "Descripcion:TEXTO:500",
                "PrecioUnitario:NUMERO", "ValorAduana:NUMERO", "ValorComercial:NUMERO",
                "ValorDolares:NUMERO", "CantidadUMC:NUMERO", "UMC", "CantidadUMT:NUMERO", "UMT",
                "PaisOrigen", "PaisVendedor");
        }
    }
}
