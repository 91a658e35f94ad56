/*
 * Holds one route entry that pairs a valEstatus status and an action with a priority, a result and
 * retry counters. FieldNames gives the column names.
 */
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{

    #region CLS_rutasolicitudesInfo
    public class CLS_rutasolicitudesInfo
    {
        private CLS_EstatusInfo.valEstatus m_valEstatus;
        private Acciones m_accion;
        #region "Nombre de propiedades"
        /// <summary>
        /// estatusN and intentos have column names but no property here, and TipoIntento and
        /// TotalIntentos map to underscored names.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";

            public const string estatus = "estatus";

            public const string estatusN = "estatusN";

            public const string accion = "accion";

            public const string prioridad = "prioridad";

            public const string resultado = "resultado";

            public const string intentos = "intentos";

            public const string TipoIntento = "Tipo_Intento";

            public const string TotalIntentos = "Total_Intentos";
        }
        #endregion


        /// <summary>
        /// Plain wrapper over m_valEstatus. An unset value is the enum's first member, Nueva.
        /// </summary>
        public CLS_EstatusInfo.valEstatus Estatus
        {
            get { return this.m_valEstatus; }
            set { this.m_valEstatus = value; }
        }

        public Acciones Accion
        {
            get { return this.m_accion; }
            set { this.m_accion = value; }
        }

        public int Id { get; set; }

        public double Prioridad { get; set; }

        public string Resultado { get; set; }

        public int TipoIntento { get; set; }

        public int TotalIntentos { get; set; }
    }
    #endregion
}
