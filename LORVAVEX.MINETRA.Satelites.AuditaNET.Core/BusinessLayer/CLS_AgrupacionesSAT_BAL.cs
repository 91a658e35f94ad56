using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The classifications the CFDI of AuditaNET's master book are grouped under.
    /// </summary>
    public class CLS_AgrupacionesSAT_BAL : CLS_AgrupacionesBAL
    {
        public override List<CLS_AgrupacionesInfo> GetEntityObjects()
        {
            return new CLS_AgrupacionesSAT_DAL { ConnectionString = ConnectionString }.GetEntityObjects();
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public override CLS_AgrupacionesInfo GetEntityObjects(int Id)
        {
            return new CLS_AgrupacionesSAT_DAL { ConnectionString = ConnectionString }.GetEntityObject(Id);
        }
    }
}
