using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the relations a CFDI declares (node CfdiRelacionados: its TipoRelacion), whose
    /// related UUIDs the book UUIDRelacionadoCFDI keeps (IdTipoRelacion). Nothing in the code writes
    /// it yet: its fields are the node's, tied to the CFDI by IdgMaestra and UUID.
    /// </summary>
    public class CLS_TipoRelacionCFDI_BAL
    {
        public const string BookName = "TipoRelacionCFDI";

        /// <summary>
        /// On that database (the project's when empty).
        /// </summary>
        private readonly string ConnectionString;

        public CLS_TipoRelacionCFDI_BAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Tipos de relacion de los CFDI", "IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "TipoRelacion");
        }
    }
}
