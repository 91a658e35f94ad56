using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The catalog of the products sold (eProduct), which the CFDI issued fill
    /// (CLS_AdditionalComponentsBAL; AuditaNET's import with its catalogs adds the unit, Medida,
    /// and the unit value), with the account of each (menu option "Ctas contables productos").
    /// </summary>
    public class CLS_ProductBAL
    {
        public const string BookName = "eProduct";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Productos", "Clave", "Descripcion:TEXTO:1000", "Medida", "ValorUnitario:NUMERO", "CuentaContable");
        }

        /// <summary>
        /// The index the products are found by (NUM_DOC and Clave), on that database.
        /// </summary>
        public bool CreateIndexProductosNUM_DOCAndClave(string ConnectionString)
        {
            return new CLS_CatalogDAL(BookName) { ConnectionString = ConnectionString }.CreateIndex("IX_gProductos_NUM_DOC_Clave", "NUM_DOC", "Clave");
        }
    }
}
