using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The company's clients as AuditaNET reads them from the CFDI it issued (eClient), and the
    /// products it sells them (eProduct), shown as subsets.
    /// </summary>
    public class CLS_Clientes_BAL
    {
        private readonly CLS_CatalogosSAT_DAL CatalogosDAL = new CLS_CatalogosSAT_DAL();

        /// <summary>
        /// The subset of the clients, created the first time.
        /// </summary>
        public CLS_SubsetInfo createDefaultSubset()
        {
            return new CLS_SubSet().GetOrCreateSubset("AUDITANET_CLIENTES", "Clientes", CatalogosDAL.GetSelectStatement(CLS_CatalogosSAT_DAL.BookClientes));
        }

        /// <summary>
        /// The subset of the products sold to the clients, created the first time.
        /// </summary>
        public CLS_SubsetInfo getOrCreateProductClientSubset()
        {
            return new CLS_SubSet().GetOrCreateSubset("AUDITANET_PRODUCTOS_CLIENTES", "Productos de los clientes", CatalogosDAL.GetSelectStatement(CLS_CatalogosSAT_DAL.BookProductosClientes));
        }
    }
}
