using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the order numbers the CFDI addenda carry (CLS_AddendaNumOrden_Info): the order
    /// number and the CFDI (UUID).
    /// </summary>
    public class CLS_AddendaNumOrden_BAL
    {
        public const string BookName = "AddendaNumOrden";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Numeros de orden de las addendas",
                "numOrden", "UUID:TEXTO:36");
        }
    }
}
