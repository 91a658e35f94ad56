using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The book of the customs guarantee accounts of each pedimento. Nothing in the code reads or
    /// writes it yet: its fields are the plainest its name implies, keyed by the pedimento number.
    /// </summary>
    public class CLS_CuentasAduanerasGarantia_BAL
    {
        public const string BookName = "CuentasAduanerasGarantia";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Cuentas aduaneras de garantia",
                "NumeroPedimento", "Institucion", "NumeroContrato", "FolioConstancia",
                "FechaConstancia:FECHA", "Total:NUMERO");
        }
    }
}
