using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the rectifications of each pedimento (the pedimento it corrects). Nothing in the
    /// code reads or writes it yet: its fields are the plainest its name implies, keyed by the
    /// pedimento number.
    /// </summary>
    public class CLS_Rectificaciones_BAL
    {
        public const string BookName = "PedimentoRectificaciones";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Rectificaciones de los pedimentos",
                "NumeroPedimento", "PedimentoAnterior", "ClavePedimentoAnterior",
                "FechaPagoAnterior:FECHA");
        }
    }
}
