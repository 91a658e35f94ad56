using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// A change of the investigation status the company gives a listed RFC, with its comments.
    /// </summary>
    public class CLS_HistorialEstatusInvestigacionArticulo69Info
    {
        public int Id { get; set; }
        public string RFC { get; set; }
        public string Tipo { get; set; }
        public string Origen { get; set; }
        public string Estatus { get; set; }
        public string Comentarios { get; set; }
        public DateTime FechaModificacionEstatus { get; set; }
    }
}
