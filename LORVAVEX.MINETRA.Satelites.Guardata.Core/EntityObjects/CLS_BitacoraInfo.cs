using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// An entry of the import log: the file imported, its CFDI in the master book (IdgMaestra), the
    /// event, its result message, when it happened and who ran it.
    /// </summary>
    public class CLS_BitacoraInfo
    {
        public int Id { get; set; }
        public int IdgMaestra { get; set; }
        public string FileName { get; set; }
        public string FullFileName { get; set; }
        public string XML { get; set; }
        public string Origen { get; set; }
        public string Evento { get; set; }
        public string Message { get; set; }
        public DateTime FechaImportacion { get; set; }
        public DateTime FechaDeEvento { get; set; }
        public string Usuario { get; set; }
    }
}
