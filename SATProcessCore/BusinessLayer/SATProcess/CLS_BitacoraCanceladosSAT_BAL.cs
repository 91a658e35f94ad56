using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using SATProcessCore.DataLayer.SATProcess;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Log of the invoices SAT reports cancelled that the project does not hold as cancelled (book
    /// BitacoraCanceladosSAT).
    /// </summary>
    public class CLS_BitacoraCanceladosSAT_BAL
    {
        public const string BookName = CLS_BitacoraCanceladosSAT_DAL.BookName;

        private readonly CLS_BitacoraCanceladosSAT_DAL BitacoraCanceladosSATDAL;

        public string ConnectionString
        {
            get { return BitacoraCanceladosSATDAL.ConnectionString; }
            set { BitacoraCanceladosSATDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The connection string, empty by default, goes to the DAL unchanged.
        /// </summary>
        public CLS_BitacoraCanceladosSAT_BAL(string connectionString = "")
        {
            BitacoraCanceladosSATDAL = new CLS_BitacoraCanceladosSAT_DAL(connectionString);
        }

        public void CreateStoredProcedure_SP_INSERTINTO_BITACORACANCELADOS()
        {
            // The procedure is created on this instance's current connection string, passed
            // explicitly.
            BitacoraCanceladosSATDAL.CreateStoredProcedure_SP_INSERTINTO_BITACORACANCELADOS(ConnectionString);
        }

        /// <summary>
        /// The subset of the cancelled invoices no user has seen yet (DEFAULT_BITACORA_CANCELADOS_SAT);
        /// created the first time it is asked for.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateDefaultSubsetBitacora()
        {
            // A row counts as unseen when Visto is null or 0, and only rows with NUM_DOC above 0
            // are listed. The table name comes from the DAL's header table, so that table must
            // exist before the subset is queried.
            return new CLS_SubSet { ConnectionString = this.ConnectionString }.GetOrCreateSubset("DEFAULT_BITACORA_CANCELADOS_SAT", "Comprobantes cancelados en el SAT",
                "SELECT NUM_DOC, UUID, Serie, Folio, TipoComprobante, RFCEmisor, RazonSocialEmisor, RFCReceptor, RazonSocialReceptor, FechaEmision, FechaTimbrado, FechaCancelacion, Total, SchedulingDocumentId FROM "
                + BitacoraCanceladosSATDAL.HeaderTableName + " WHERE NUM_DOC > 0 AND ISNULL(Visto, 0) = 0");
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Visto is SINO so the subset filter can read it as 0 or 1. FechaVisto and VistoPor
            // record when a row was seen and by whom.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, "1.0.0.0",
                "RFCEmisor|RFC Emisor|TEXTO", "RazonSocialEmisor|Razón Social Emisor|TEXTO", "RFCReceptor|RFC Receptor|TEXTO",
                "RazonSocialReceptor|Razón Social Receptor|TEXTO", "TipoComprobante|Tipo Comprobante|TEXTO", "Serie|Serie|TEXTO",
                "Folio|Folio|TEXTO", "UUID|UUID|TEXTO", "Total|Total|NUMERO", "FechaEmision|Fecha Emisión|FECHA",
                "FechaTimbrado|Fecha Timbrado|FECHA", "FechaCancelacion|Fecha Cancelación|FECHA", "Visto|Visto|SINO",
                "FechaVisto|Fecha Visto|FECHA", "VistoPor|Visto Por|TEXTO", "SchedulingDocumentId|Documento programado|NUMERO");
        }
    }
}
