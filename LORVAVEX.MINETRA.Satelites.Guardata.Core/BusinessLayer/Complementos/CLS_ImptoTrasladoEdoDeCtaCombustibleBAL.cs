using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the taxes transferred by each concept of a fuel statement
    /// (ConceptoEdoCtaCombustible, IdConcepto). Its fields follow the complement's Traslado
    /// attributes.
    /// </summary>
    public class CLS_ImptoTrasladoEdoDeCtaCombustibleBAL
    {
        public const string BookName = "ImptoTrasladoEdoCtaCombustible";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Impuestos trasladados del estado de cuenta de combustible",
                "IdConcepto:NUMERO:10", "UUID:TEXTO:36", "Impuesto", "TasaOCuota:NUMERO",
                "Importe:NUMERO");
        }
    }
}
