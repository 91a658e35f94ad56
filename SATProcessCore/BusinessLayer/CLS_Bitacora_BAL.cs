using System;
using SATProcessCore.DataLayer;
using SATProcessCore.EntityObjects;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The log of the scheduled tasks: a header per run and a detail per project, linked by
    /// ExecutionKey.
    /// </summary>
    public static class CLS_Bitacora_BAL
    {
        private static readonly CLS_Bitacora_DAL BitacoraDAL = new CLS_Bitacora_DAL();

        /// <summary>
        /// Saves the entry and its Detalles. An entry saved again (the header when its task ends)
        /// replaces its earlier row.
        /// </summary>
        public static void Save(CLS_Bitacora_Info BitacoraInfo)
        {
            if (string.IsNullOrEmpty(BitacoraInfo.IdInterno))
                BitacoraInfo.IdInterno = Guid.NewGuid().ToString();
            BitacoraDAL.Save(BitacoraInfo);

            if (BitacoraInfo.Detalles != null)
            {
                foreach (CLS_Bitacora_Info Detalle in BitacoraInfo.Detalles)
                    Save(Detalle);
            }
        }
    }
}
