using System;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Maps one row of the download block table; property names equal column names except ID.
    /// </summary>
    public class CLS_BloqueoDescargas_Info
    {
        /// <summary>Diccionario de Datos del Objeto, donde los nombres de los campos fisicos de la tabla, es igual al nombre de la propiedad pública</summary>
        public class FieldNames
        {
            /// <summary>
            /// The ID property maps to column NUM_DOC, not to a column named ID.
            /// </summary>
            public const string ID = "NUM_DOC";
            public const string Dia = "Dia";
            public const string Bloqueado = "Bloqueado";
            public const string Mensaje = "Mensaje";
            public const string TotalDescargados = "TotalDescargados";
        }

        public int ID { get; set; }
        public DateTime Dia { get; set; }
        public bool Bloqueado { get; set; }
        public string Mensaje { get; set; }
        public int TotalDescargados { get; set; }
    }
}
