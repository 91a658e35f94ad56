using System;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>
    /// One entry of the system log (dbBITACORA of the Estuder database).
    /// </summary>
    public class CLS_BitacoraInfo
    {
        public enum eType
        {
            General = 0,
            Fallo = 1
        }

        public DateTime Fecha { get; set; }
        public eType Tipo { get; set; }
        public string Descripcion { get; set; }
        public string Usuario { get; set; }
        public string Modulo { get; set; }
        public string Forma { get; set; }
    }
}
