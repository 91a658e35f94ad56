using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The classifications the CFDI are grouped under.
    /// </summary>
    public class CLS_AgrupacionesBAL
    {
        private readonly CLS_AgrupacionesDAL AgrupacionesDAL = new CLS_AgrupacionesDAL();

        public string ConnectionString
        {
            get { return AgrupacionesDAL.ConnectionString; }
            set { AgrupacionesDAL.ConnectionString = value; }
        }

        public virtual List<CLS_AgrupacionesInfo> GetEntityObjects()
        {
            return AgrupacionesDAL.GetEntityObjects();
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public virtual CLS_AgrupacionesInfo GetEntityObjects(int Id)
        {
            return AgrupacionesDAL.GetEntityObject(Id);
        }
    }
}
