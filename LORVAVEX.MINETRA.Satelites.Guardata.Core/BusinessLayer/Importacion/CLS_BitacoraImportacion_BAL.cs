using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion
{
    /// <summary>
    /// The log of the import runs (gBitacoraImportacion): one document per run, with the folder it
    /// read and how many files it took and failed. Nothing in the code writes it yet: its fields are
    /// the plainest its name implies.
    /// </summary>
    public class CLS_BitacoraImportacion_BAL
    {
        public const string BookName = "gBitacoraImportacion";
        public const string ReportName = "BitacoraImportacion_Guardata";

        public string ConnectionString { get; set; }

        public CLS_BitacoraImportacion_BAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Bitacora de las importaciones",
                "FechaInicio:FECHA", "FechaFin:FECHA", "Usuario", "Origen", "Carpeta:TEXTO:1000", "Archivos:NUMERO", "Importados:NUMERO", "Errores:NUMERO", "Mensaje:TEXTO:4000");
        }

        /// <summary>
        /// The report of the runs of a period.
        /// </summary>
        public int GetOrCreateReporteBitacora()
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return new CLS_ReportsDAL { ConnectionString = ConnectionString }.GetOrCreateReport(ReportName,
                string.Format("SELECT FechaInicio, FechaFin, Usuario, Origen, Carpeta, Archivos, Importados, Errores, Mensaje FROM [{0}] " +
                    "WHERE NUM_DOC > 0 AND CONVERT(DATE, FechaInicio) BETWEEN @FECHA_I AND @FECHA_F ORDER BY FechaInicio DESC", table),
                new List<CLS_ReportQuestionInfo> { CLS_gMaestraBAL.Question("@FECHA_I", "Fecha Inicio", "FECHA"), CLS_gMaestraBAL.Question("@FECHA_F", "Fecha Fin", "FECHA") },
                "Bitácora de importación");
        }
    }
}
