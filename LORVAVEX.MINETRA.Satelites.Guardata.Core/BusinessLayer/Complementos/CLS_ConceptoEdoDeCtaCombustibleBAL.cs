using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The concepts of the fuel statements (book ConceptoEdoCtaCombustible, IdOperacion the
    /// statement), with the fields CLS_ConceptoEdoDeCtaCombustibleDAL reads and writes.
    /// </summary>
    public class CLS_ConceptoEdoDeCtaCombustibleBAL
    {
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ConceptoEdoDeCtaCombustibleDAL.BookName, "Conceptos del estado de cuenta de combustible",
                "UUID:TEXTO:36", "IdOperacion:NUMERO:10", "Identificador", "Fecha:FECHA", "RFC", "ClaveEstacion", "TAR", "Cantidad:NUMERO",
                "TipoCombustible", "NoIdentificacion", "Unidad", "NombreCombustible:TEXTO:300", "FolioOperacion", "ValorUnitario:NUMERO", "Importe:NUMERO");
        }
    }
}
