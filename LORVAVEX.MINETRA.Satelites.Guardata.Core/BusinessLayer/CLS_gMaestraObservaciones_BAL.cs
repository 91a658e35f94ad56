using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The book of the remarks kept on the CFDI of the master book (IdgMaestra), one per remark, as
    /// the five columns Observaciones1 to Observaciones5 of the master book name them.
    /// </summary>
    public class CLS_gMaestraObservaciones_BAL
    {
        public const string BookName = "gMaestraObservaciones";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Observaciones de los comprobantes",
                "IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "Numero:NUMERO", "Observacion:TEXTO:4000",
                "Fecha:FECHA", "Usuario");
        }
    }
}
