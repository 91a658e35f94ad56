using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The taxes transferred by the CFDI.
    /// </summary>
    public class CLS_gTrasladosBAL
    {
        private readonly CLS_gTrasladosDAL TrasladosDAL = new CLS_gTrasladosDAL();

        public string ConnectionString
        {
            get { return TrasladosDAL.ConnectionString; }
            set { TrasladosDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the tax; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_gTrasladosInfo TrasladosInfo)
        {
            TrasladosInfo.Id = TrasladosDAL.Insert(TrasladosInfo);
            return TrasladosInfo.Id;
        }
    }
}
