using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the differences of contributions a rectification left. Nothing in the code reads
    /// or writes it yet: its fields are the plainest its name implies, keyed by the pedimento
    /// number.
    /// </summary>
    public class CLS_DiferenciasContribucionesPedimento_BAL
    {
        public const string BookName = "DiferenciasContribucionesPedimento";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Diferencias de contribuciones",
                "NumeroPedimento", "Contribucion", "FormaPago", "Importe:NUMERO");
        }
    }
}
