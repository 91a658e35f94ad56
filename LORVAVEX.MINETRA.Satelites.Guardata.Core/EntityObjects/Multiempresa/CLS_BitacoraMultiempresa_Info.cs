using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Multiempresa
{
    /// <summary>
    /// The log of an import from an external table (book gBitacoraMultiempresa): when it ran, for
    /// which company, how many CFDI it found, imported and failed, and a line per file
    /// (gBitacoraMultiempresaDET).
    /// </summary>
    public class CLS_BitacoraMultiempresa_Info
    {
        public class detailsInfo
        {
            public string Archivo { get; set; }
            public DateTime FechaCreacion { get; set; }
            public string Status { get; set; }
            public string RealizadoPor { get; set; }
            public string RFCEmpresa { get; set; }
            public string Mensaje { get; set; }
            public string UUID { get; set; }
        }

        public int Id { get; set; }
        public DateTime FechaEjecucion { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public DateTime FechaTerminacion { get; set; }
        public string RFC { get; set; }
        public int NumBuscados { get; set; }
        public int NumImportados { get; set; }
        public int NumError { get; set; }
        public List<detailsInfo> details { get; set; } = new List<detailsInfo>();
    }
}
