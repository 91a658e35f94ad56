using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The book of the UUIDs each relation of a CFDI names (TipoRelacionCFDI, IdTipoRelacion).
    /// Nothing in the code writes it yet: its fields are the node's.
    /// </summary>
    public class CLS_UUIDRelacionadoCFDI_BAL
    {
        public const string BookName = "UUIDRelacionadoCFDI";

        /// <summary>
        /// On that database (the project's when empty).
        /// </summary>
        private readonly string ConnectionString;

        public CLS_UUIDRelacionadoCFDI_BAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "UUID relacionados de los CFDI", "IdTipoRelacion:NUMERO:10", "UUID:TEXTO:36", "UUIDRelacionado:TEXTO:36");
        }
    }
}
