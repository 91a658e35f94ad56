using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// The subsets that show Paper's books: the logs of the changes and the exclusions made to the
    /// CFDI, the suppliers and their contacts. Each is created the first time it is asked for.
    /// </summary>
    public class CLS_Bitacora_UpdateAndExclude_PaperBAL
    {
        private readonly CLS_Paper_DAL PaperDAL = new CLS_Paper_DAL();
        private readonly CLS_SubSet SubSetBAL = new CLS_SubSet();

        public CLS_SubsetInfo GetSubsetBitacoraModificaciones()
        {
            return GetOrCreate("PAPER_BITACORA_MODIFICACIONES", "Bitácora de modificaciones de Paper",
                "SELECT NUM_DOC AS Id, UUID, Campo, ValorAnterior, ValorNuevo, Usuario, Fecha FROM {0} WHERE NUM_DOC > 0 ORDER BY Fecha DESC", CLS_Paper_DAL.BookBitacoraModificaciones);
        }

        public CLS_SubsetInfo GetSubsetBitacoraExclusiones()
        {
            return GetOrCreate("PAPER_BITACORA_EXCLUSIONES", "Bitácora de exclusiones de Paper",
                "SELECT NUM_DOC AS Id, UUID, RFCEmisor, Motivo, Usuario, Fecha FROM {0} WHERE NUM_DOC > 0 ORDER BY Fecha DESC", CLS_Paper_DAL.BookBitacoraExclusiones);
        }

        public CLS_SubsetInfo GetSubsetProveedoresPaper()
        {
            return GetOrCreate("PAPER_PROVEEDORES", "Proveedores de Paper",
                "SELECT NUM_DOC AS Id, RFC, RazonSocial, Correo, Activo FROM {0} WHERE NUM_DOC > 0 ORDER BY RazonSocial", CLS_Paper_DAL.BookProveedores);
        }

        public CLS_SubsetInfo GetSubsetContactosPaper()
        {
            return GetOrCreate("PAPER_CONTACTOS", "Contactos de los proveedores de Paper",
                "SELECT NUM_DOC AS Id, RFCProveedor, Nombre, Correo, Telefono FROM {0} WHERE NUM_DOC > 0 ORDER BY RFCProveedor, Nombre", CLS_Paper_DAL.BookContactos);
        }

        /// <summary>
        /// The query goes through string.Format with the physical table of the book as {0}, so any
        /// literal brace in a query must be doubled.
        /// </summary>
        private CLS_SubsetInfo GetOrCreate(string Name, string Description, string Query, string Book)
        {
            return SubSetBAL.GetOrCreateSubset(Name, Description, string.Format(Query, PaperDAL.Table(Book)));
        }
    }
}
