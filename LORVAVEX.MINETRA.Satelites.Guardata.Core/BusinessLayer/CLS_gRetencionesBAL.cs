using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The taxes withheld by the CFDI.
    /// </summary>
    public class CLS_gRetencionesBAL
    {
        private readonly CLS_gRetencionesDAL RetencionesDAL = new CLS_gRetencionesDAL();

        public string ConnectionString
        {
            get { return RetencionesDAL.ConnectionString; }
            set { RetencionesDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the tax; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_gRetencionesInfo RetencionesInfo)
        {
            RetencionesInfo.Id = RetencionesDAL.Insert(RetencionesInfo);
            return RetencionesInfo.Id;
        }
    }
}
