using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the fuel statement complement (ecc) of the CFDI: its header, whose concepts the
    /// book ConceptoEdoCtaCombustible keeps (IdOperacion). Its fields follow the complement's
    /// attributes.
    /// </summary>
    public class CLS_EstadoDeCuentaCombustibleBAL
    {
        public const string BookName = "EstadoDeCuentaCombustible";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Estado de cuenta de combustible",
                "IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "Version", "TipoOperacion", "NumeroDeCuenta",
                "SubTotal:NUMERO", "Total:NUMERO");
        }
    }
}
