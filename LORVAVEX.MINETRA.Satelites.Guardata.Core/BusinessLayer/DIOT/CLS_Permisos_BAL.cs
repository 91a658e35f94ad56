using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the permits declared for each line of a pedimento. Nothing in the code reads or
    /// writes it yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_Permisos_BAL
    {
        public const string BookName = "PedimentoPermisos";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Permisos de las partidas",
                "NumeroPedimento", "Partida:NUMERO", "Clave", "NumeroPermiso", "FirmaDescargo",
                "ValorDolares:NUMERO", "Cantidad:NUMERO");
        }
    }
}
