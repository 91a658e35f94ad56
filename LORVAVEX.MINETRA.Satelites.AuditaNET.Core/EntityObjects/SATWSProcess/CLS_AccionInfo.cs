/*
 * Describes one action record with an id, numeric type, name and description. FieldNames gives
 * each property's column name, with Id mapped to NUM_DOC.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    #region CLS_AccionInfo
    public class CLS_AccionInfo
    {

        public int Id { get; set; }

        /// <summary>
        /// Action type, stored as a double.
        /// </summary>
        public double TAccion { get; set; }

        public string Accion { get; set; }

        public string Descripcion { get; set; }

        #region "Nombre de propiedades"
        public class FieldNames
        {

            public const String Id = "NUM_DOC";

            public const String TAccion = "TAccion";

            public const String Accion = "Accion";

            public const String Descripcion = "Descripcion";

        }
        #endregion

    }
    #endregion
}
