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
            Fallo = 1,
            Entry = 2,
            Search = 3,
            Consulta = 4,
            Visualizacion = 5,
            Export = 6,
            Imprime = 7,
            EXECUTION = 8,
            MONITORING = 9,
            USUARIO_INFORMATION = 10,
            APlicacionUsuario = 11,
            ENTRÓ_A = Entry,
            BUSCÓ = Search,
            Exportacion = Export
        }

        public DateTime Fecha { get; set; }
        public eType Tipo { get; set; }
        public string Descripcion { get; set; }
        public string Usuario { get; set; }
        public string Modulo { get; set; }
        public string Forma { get; set; }
        /// <summary>
        /// The element of the screen the entry was made from, its name and the report it shows.
        /// </summary>
        public CLS_OptionTypeInfo.eMinetraElement Elemento { get; set; }
        public string NombreElemento { get; set; }
        public string Reporte { get; set; }
    }
}
