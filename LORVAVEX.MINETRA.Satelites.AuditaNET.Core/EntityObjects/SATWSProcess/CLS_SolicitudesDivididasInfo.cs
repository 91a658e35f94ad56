using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    /// <summary>
    /// Un tramo de una solicitud SAT que se divide: su rango de fechas y si ese rango ya existe en
    /// la base del proyecto o en el servidor central (solo un rango que no existe es válido).
    /// </summary>
    public class CLS_SolicitudesDivididasInfo
    {
        public string IdSolicitud { get; set; }
        public string IdSolicitudUsuario { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public bool ExisteEnBD { get; set; }
        public bool ExisteEnServer { get; set; }
        public bool FechaValida { get; set; }
    }
}
