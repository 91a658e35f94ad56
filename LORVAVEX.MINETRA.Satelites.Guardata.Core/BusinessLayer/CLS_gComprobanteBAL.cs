using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The invoices (header and lines) of the CFDI of the master book.
    /// </summary>
    public class CLS_gComprobanteBAL
    {
        private readonly CLS_gComprobanteDAL ComprobanteDAL = new CLS_gComprobanteDAL();

        public string ConnectionString
        {
            get { return ComprobanteDAL.ConnectionString; }
            set { ComprobanteDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the invoice with its lines; returns the header's NUM_DOC.
        /// </summary>
        public int Save(CLS_gComprobanteInfo gComprobanteInfo)
        {
            return ComprobanteDAL.Insert(gComprobanteInfo);
        }

        /// <summary>
        /// The invoice of the CFDI IdgMaestra; null when there is none.
        /// </summary>
        public virtual CLS_gComprobanteInfo GetEntityObject(int IdgMaestra)
        {
            return ComprobanteDAL.GetEntityObject(IdgMaestra);
        }
    }
}
