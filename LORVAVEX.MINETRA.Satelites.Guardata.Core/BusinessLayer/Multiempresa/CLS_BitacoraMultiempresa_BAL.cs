using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.Multiempresa;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Multiempresa;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Multiempresa
{
    /// <summary>
    /// The logs of the imports from external tables.
    /// </summary>
    public class CLS_BitacoraMultiempresa_BAL
    {
        private readonly CLS_BitacoraMultiempresa_DAL BitacoraDAL = new CLS_BitacoraMultiempresa_DAL();

        /// <summary>
        /// Passes through to the DAL. The subset, the reports and the table lookups below are all
        /// built with it, so it must be set before calling them.
        /// </summary>
        public string ConnectionString
        {
            get { return BitacoraDAL.ConnectionString; }
            set { BitacoraDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Adds the log with its lines; returns its NUM_DOC.
        /// </summary>
        public int Save(CLS_BitacoraMultiempresa_Info BitacoraInfo)
        {
            return BitacoraDAL.Insert(BitacoraInfo);
        }

        /// <summary>
        /// The subset that shows the logs; created the first time.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateSubsetGenericBitacoraMultiempresa()
        {
            // Built on the DAL's own select statement, so the subset lists the same columns the
            // DAL reads.
            return new CLS_SubSet { ConnectionString = ConnectionString }.GetOrCreateSubset("Guardata_BitacoraMultiempresa", "Bitácora de importación", BitacoraDAL.GetSelectStatement());
        }

        /// <summary>
        /// The multi-company import log's book (gBitacoraMultiempresa): one document per run.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_BitacoraMultiempresa_DAL.m_BookName, "Bitacora de importacion multiempresa",
                "RFC", "FechaEjecucion:FECHA", "FechaInicio:FECHA", "FechaFin:FECHA", "FechaTerminacion:FECHA", "NumBuscados:NUMERO", "NumImportados:NUMERO", "NumError:NUMERO");
        }

        /// <summary>
        /// Its details' book (gBitacoraMultiempresaDET, IdBitacora the run): one document per file.
        /// </summary>
        public CLS_BookStructure GetDetailBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_BitacoraMultiempresa_DAL.m_DetailBookName, "Detalle de la bitacora de importacion multiempresa",
                "IdBitacora:NUMERO:10", "Archivo:TEXTO:1000", "FechaCreacion:FECHA", "Status", "RealizadoPor", "RFCEmpresa", "Mensaje:TEXTO:4000", "UUID:TEXTO:36");
        }

        /// <summary>
        /// The report of the runs of a period.
        /// </summary>
        public int GetOrCreateReporteBitacoraEnc()
        {
            // CONVERT(DATE, ...) drops the time, so a run at 18:30 on the @FECHA_F day is still
            // inside BETWEEN. The header book isn't verified here, so Table throws when it is
            // missing.
            return new CLS_ReportsDAL { ConnectionString = ConnectionString }.GetOrCreateReport("BitacoraMultiempresaEnc_Guardata",
                string.Format("SELECT NUM_DOC AS Id, RFC, FechaEjecucion, FechaInicio, FechaFin, FechaTerminacion, NumBuscados, NumImportados, NumError FROM [{0}] " +
                    "WHERE NUM_DOC > 0 AND CONVERT(DATE, FechaEjecucion) BETWEEN @FECHA_I AND @FECHA_F ORDER BY FechaEjecucion DESC", Table(CLS_BitacoraMultiempresa_DAL.m_BookName)),
                new List<CLS_ReportQuestionInfo> { CLS_gMaestraBAL.Question("@FECHA_I", "Fecha Inicio", "FECHA"), CLS_gMaestraBAL.Question("@FECHA_F", "Fecha Fin", "FECHA") },
                "Bitácora de importación multiempresa");
        }

        /// <summary>
        /// The report of the files of one run (its details' book is created when missing).
        /// </summary>
        public int GetOrCreateReporteBitacoraDet()
        {
            // Creates the details' book first, so that the Table lookup below finds it instead of
            // throwing.
            CLS_AssemblyStructure.VerifyBook(GetDetailBookStructure(""), ConnectionString);
            return new CLS_ReportsDAL { ConnectionString = ConnectionString }.GetOrCreateReport("BitacoraMultiempresaDet_Guardata",
                string.Format("SELECT Archivo, UUID, RFCEmpresa, Status, Mensaje, RealizadoPor, FechaCreacion FROM [{0}] WHERE NUM_DOC > 0 AND IdBitacora = @IDBITACORA ORDER BY NUM_DOC",
                    Table(CLS_BitacoraMultiempresa_DAL.m_DetailBookName)),
                new List<CLS_ReportQuestionInfo> { CLS_gMaestraBAL.Question("@IDBITACORA", "Bitácora", "NUMERO") }, "Detalle de la bitácora de importación multiempresa");
        }

        /// <summary>
        /// Throws when the book has no header table, rather than building SQL on an empty name.
        /// </summary>
        private string Table(string BookName)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new System.Exception(string.Format("No existe el libro {0}.", BookName));
            return table;
        }
    }
}
