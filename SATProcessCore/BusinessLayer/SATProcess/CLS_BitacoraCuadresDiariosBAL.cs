using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Log of the daily reconciliation downloads per project (book BitacoraCuadresDiarios).
    /// </summary>
    public class CLS_BitacoraCuadresDiariosBAL
    {
        private readonly CLS_BitacoraCuadresDiariosDAL BitacoraCuadresDiariosDAL;

        /// <summary>
        /// A blank connection string goes to the DAL unchanged; the DAL decides what it falls back
        /// to.
        /// </summary>
        public CLS_BitacoraCuadresDiariosBAL(string connectionString = "")
        {
            BitacoraCuadresDiariosDAL = new CLS_BitacoraCuadresDiariosDAL(connectionString);
        }

        public int Insert(CLS_BitacoraCuadresDiariosInfo BitacoraCuadresDiariosInfo)
        {
            return BitacoraCuadresDiariosDAL.Insert(BitacoraCuadresDiariosInfo);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Each field is "name|caption|type", described at version 1.0.0.0.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_BitacoraCuadresDiariosDAL.BookName, "1.0.0.0",
                "ProjectID|Projecto ID|NUMERO", "FechaDescarga|Fecha Descarga|FECHA", "MsgRespuesta|Mensaje Respuesta|TEXTO", "Estatus|Estado|NUMERO");
        }
    }
}
