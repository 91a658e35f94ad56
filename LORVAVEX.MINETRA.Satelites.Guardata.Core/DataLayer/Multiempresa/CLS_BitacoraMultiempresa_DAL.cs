using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Multiempresa;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.Multiempresa
{
    /// <summary>
    /// The logs of the imports from external tables: gBitacoraMultiempresa and its lines
    /// gBitacoraMultiempresaDET (IdBitacora the log).
    /// </summary>
    public class CLS_BitacoraMultiempresa_DAL : CLS_BookDataObject
    {
        public const string m_BookName = "gBitacoraMultiempresa";
        public const string m_DetailBookName = "gBitacoraMultiempresaDET";

        public override string BookName
        {
            get { return m_BookName; }
        }

        public int Insert(CLS_BitacoraMultiempresa_Info Info)
        {
            // The log header is written first; its NUM_DOC becomes each line's IdBitacora.
            int id = Insert(new List<CLS_FieldValues>
            {
                Date("FechaEjecucion", Info.FechaEjecucion), Date("FechaInicio", Info.FechaInicio), Date("FechaFin", Info.FechaFin),
                Date("FechaTerminacion", Info.FechaTerminacion), Text("RFC", Info.RFC), Number("NumBuscados", Info.NumBuscados),
                Number("NumImportados", Info.NumImportados), Number("NumError", Info.NumError)
            });
            // A null details list writes the header alone. The lines go through
            // Functions.InsertinBook on this object's ConnectionString.
            foreach (CLS_BitacoraMultiempresa_Info.detailsInfo detail in Info.details ?? new List<CLS_BitacoraMultiempresa_Info.detailsInfo>())
            {
                Functions.InsertinBook(m_DetailBookName, new List<CLS_FieldValues>
                {
                    Number("IdBitacora", id), Text("Archivo", detail.Archivo), Date("FechaCreacion", detail.FechaCreacion), Text("Status", detail.Status),
                    Text("RealizadoPor", detail.RealizadoPor), Text("RFCEmpresa", detail.RFCEmpresa), Text("Mensaje", detail.Mensaje), Text("UUID", detail.UUID)
                }, null, ConnectionString);
            }
            // Info.Id is set only after every line is written, so a throw from a line leaves it
            // unchanged.
            Info.Id = id;
            return id;
        }

        /// <summary>
        /// Query of the logs with their lines, newest first.
        /// </summary>
        public string GetSelectStatement()
        {
            // The LEFT JOIN keeps logs that have no lines, as one row each with null line columns.
            // A log with n lines gives n rows. Rows with NUM_DOC of 0 or less are left out on both
            // sides.
            string detail = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(m_DetailBookName);
            return string.Format("SELECT B.NUM_DOC, B.FechaEjecucion, B.RFC, B.NumBuscados, B.NumImportados, B.NumError, D.Archivo, D.UUID, D.Status, D.Mensaje, D.RealizadoPor FROM [{0}] B LEFT JOIN [{1}] D ON D.IdBitacora = B.NUM_DOC AND D.NUM_DOC > 0 WHERE B.NUM_DOC > 0 ORDER BY B.NUM_DOC DESC",
                GetHeaderTable(), detail);
        }
    }
}
