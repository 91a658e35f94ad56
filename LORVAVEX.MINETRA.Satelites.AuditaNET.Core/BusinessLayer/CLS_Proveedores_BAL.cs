using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The company's suppliers as AuditaNET reads them from the CFDI it received, and the products
    /// it buys from them (eProductSupplier), shown as subsets.
    /// </summary>
    public class CLS_Proveedores_BAL
    {
        /// <summary>
        /// The subset of the products bought from the suppliers, created the first time.
        /// </summary>
        public CLS_SubsetInfo getOrCreateProductSupplierSubset()
        {
            return new CLS_SubSet().GetOrCreateSubset("AUDITANET_PRODUCTOS_PROVEEDORES", "Productos de los proveedores",
                new CLS_CatalogosSAT_DAL().GetSelectStatement(CLS_CatalogosSAT_DAL.BookProductosProveedores));
        }
    }
}
