/*
 * Records one control entry for a request: the request ids, the action, and two
 * SolicitudSAT.Status values, EstatusA and EstatusN. It also holds a date, a result, attempt and
 * queue counters stored as doubles, a code, a message, and insert and update timestamps.
 */
using SATProcessCore.EntityObjects.Enums;

using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    #region CLS_controlsolicitudInfo
    public class CLS_controlsolicitudInfo
    {

        public int Id { get; set; }

        public string Idsolicitud { get; set; }

        public string IdSolicitudUsuario { get; set; }

        public Acciones Accion { get; set; }

        public SolicitudSAT.Status EstatusA { get; set; }

        public SolicitudSAT.Status EstatusN { get; set; }

        public DateTime Fecha { get; set; }

        public string Resultado { get; set; }

        public double Intentos { get; set; }

        public double EnCola { get; set; }

        public string Codigo { get; set; }

        public string Mensaje { get; set; }

        public DateTime InsertDate { get; set; }

        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// True only when Id is positive, so a new object with Id 0, or one with a negative Id,
        /// counts as not yet stored.
        /// </summary>
        public bool ExistOnDb
        {
            get { return this.Id > 0; }
        }
        #region "Nombre de propiedades"
        /// <summary>
        /// Column names are mostly lower case, but Id maps to NUM_DOC and Fecha, InsertDate and
        /// UpdateDate keep their capitals, so each must be matched as written.
        /// </summary>
        public class FieldNames
        {

            public const String Id = "NUM_DOC";

            public const String IdSolicitud = "idsolicitud";

            public const String IdSolicitudUsuario = "idSolicitudUsuario";

            public const String Accion = "accion";

            public const String EstatusA = "estatusA";

            public const String EstatusN = "estatusN";

            public const String Fecha = "Fecha";

            public const String Resultado = "resultado";

            public const String Intentos = "intentos";

            public const String EnCola = "encola";

            public const String Codigo = "codigo";

            public const String Mensaje = "mensaje";

            public const String InsertDate = "InsertDate";

            public const String UpdateDate = "UpdateDate";
        }
        #endregion

    }
    #endregion
}
