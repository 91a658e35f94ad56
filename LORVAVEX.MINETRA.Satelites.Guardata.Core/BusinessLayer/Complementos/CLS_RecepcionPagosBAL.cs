using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos
{
    /// <summary>
    /// The payments received from clients or made to suppliers (payments complement), of Guardata
    /// (Satellite 0) or AuditaNET (1).
    /// </summary>
    public class CLS_RecepcionPagosBAL
    {
        private readonly CLS_RecepcionPagosDAL RecepcionPagosDAL = new CLS_RecepcionPagosDAL();

        /// <summary>
        /// The subset of the payments of the CFDI of that origin (Proveedores, Clientes), created
        /// the first time.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateSubsetGenericPagosProveedoresClientes(int Satellite, string Origen)
        {
            return new CLS_SubSet().GetOrCreateSubset(string.Format("{0}_Pagos{1}", Satellite == 1 ? "AuditaNET" : "Guardata", Origen),
                string.Format("Pagos de {0}", Origen), RecepcionPagosDAL.GetSelectStatement(Satellite, Origen));
        }

        /// <summary>
        /// The payments of AuditaNET's CFDI registered on that day, of that series (all when empty).
        /// </summary>
        public DataTable GetPagosLinealSAT(System.DateTime FechaAlta, string Serie)
        {
            return RecepcionPagosDAL.GetPagosLinealSAT(FechaAlta, Serie);
        }

        /// <summary>
        /// The payments of Guardata's CFDI of that issuer registered that day, flat.
        /// </summary>
        public DataTable GetPagosLineal(System.DateTime FechaAlta, string RFCEmisor)
        {
            return RecepcionPagosDAL.GetPagosLineal(FechaAlta, RFCEmisor);
        }

        /// <summary>
        /// The subset of the payments of every CFDI (the operations), created the first time.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateSubsetOperacion(int Satellite, string Name)
        {
            return new CLS_SubSet().GetOrCreateSubset(string.Format("{0}_{1}", Satellite == 1 ? "AuditaNET" : "Guardata", Name), Name, RecepcionPagosDAL.GetSelectStatementOperacion(Satellite));
        }

        /// <summary>
        /// The buttons of a payments subset: each runs Guardata.exe with an option over the UUID
        /// of the row chosen (&amp;UUID), as its options VERPAGO, VERXMLPAGOS, EXPORTARXMLPAGOS,
        /// EXPORTARPDFPAGOS and VERFACTURA (which also takes the satellite) read them.
        /// </summary>
        public void AddBotonesVisualesToSubsetPagosProveedoresClientes(int SubsetId, int Satellite)
        {
            CLS_SubSet subSet = new CLS_SubSet();
            subSet.GetOrCreateProcess(SubsetId, "Ver pago", "EXE", "Guardata.exe", "&USR &PASS VERPAGO &UUID");
            subSet.GetOrCreateProcess(SubsetId, "Ver XML", "EXE", "Guardata.exe", "&USR &PASS VERXMLPAGOS &UUID");
            subSet.GetOrCreateProcess(SubsetId, "Exportar XML", "EXE", "Guardata.exe", "&USR &PASS EXPORTARXMLPAGOS &UUID");
            subSet.GetOrCreateProcess(SubsetId, "Exportar PDF", "EXE", "Guardata.exe", "&USR &PASS EXPORTARPDFPAGOS &UUID");
            subSet.GetOrCreateProcess(SubsetId, "Ver factura", "EXE", "Guardata.exe", string.Format("&USR &PASS VERFACTURA &UUID {0}", Satellite));
        }
    }
}
