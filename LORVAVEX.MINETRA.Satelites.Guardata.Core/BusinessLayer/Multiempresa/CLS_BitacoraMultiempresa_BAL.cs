using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.Multiempresa;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Multiempresa;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Multiempresa
{
    /// <summary>
    /// The logs of the imports from external tables.
    /// </summary>
    public class CLS_BitacoraMultiempresa_BAL
    {
        private readonly CLS_BitacoraMultiempresa_DAL BitacoraDAL = new CLS_BitacoraMultiempresa_DAL();

        public string ConnectionString
        {
            get { return BitacoraDAL.ConnectionString; }
            set { BitacoraDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the log with its lines; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_BitacoraMultiempresa_Info BitacoraInfo)
        {
            return BitacoraDAL.Insert(BitacoraInfo);
        }

        /// <summary>
        /// The subset that shows the logs; created the first time.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateSubsetGenericBitacoraMultiempresa()
        {
            return new CLS_SubSet { ConnectionString = ConnectionString }.GetOrCreateSubset("Guardata_BitacoraMultiempresa", "Bitácora de importación", BitacoraDAL.GetSelectStatement());
        }
    }
}
