using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// AuditaNET's book of the payroll receipts (gRecibosSAT): a row per perception, deduction or
    /// other payment of each receipt, with the employer and employee data; ComprobanteIdSAT is the
    /// invoice of gComprobanteSATENC.
    /// </summary>
    public class CLS_ReciboSAT_DAL
    {
        public const string m_BookName = "gRecibosSAT";

        public string BookName
        {
            get { return m_BookName; }
        }

        public string ConnectionString { get; set; }

        public CLS_ReciboSAT_DAL()
        {
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Writes the new receipt rows (numbered from 1) under the book's next folios.
        /// </summary>
        public void Save(CLS_BookDataset Recibos)
        {
            int Folio = new CLS_gMaestraSAT_DAL { ConnectionString = ConnectionString }.GetFolio(BookName, Recibos.HeaderTable.Rows.Count);
            foreach (DataRow Row in Recibos.HeaderTable.Rows)
                Row["NUM_DOC"] = Folio + Convert.ToInt32(Row["NUM_DOC"]);
            Recibos.Update();
        }

        /// <summary>
        /// ComprobanteIdSAT of the receipt rows of the payroll key: the invoice of
        /// gComprobanteSATENC with that UUID.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(string ClaveNomina, string UUID)
        {
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string Recibos = Maestra.GetHeaderTableName(BookName);
            string Comprobantes = Maestra.GetHeaderTableName(CLS_gComprobanteSAT_DAL.m_BookName);
            if (string.IsNullOrWhiteSpace(Recibos) || string.IsNullOrWhiteSpace(Comprobantes))
                throw new Exception(string.Format("No existen los libros {0} y {1}.", BookName, CLS_gComprobanteSAT_DAL.m_BookName));
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET ComprobanteIdSAT = (SELECT TOP 1 c.NUM_DOC FROM [{1}] c WHERE c.NUM_DOC > 0 AND c.UUIDSAT = @UUID ORDER BY c.NUM_DOC DESC) " +
                "WHERE NUM_DOC > 0 AND ClaveNominaSAT = @ClaveNomina", Recibos, Comprobantes), ConnectionString,
                new SqlParameter("@UUID", UUID ?? string.Empty), new SqlParameter("@ClaveNomina", ClaveNomina ?? string.Empty));
        }

        /// <summary>
        /// Whether the employee of each payroll key is unionised (SindicalizadoSAT), for the
        /// receipts of the CFDI stamped between the two dates (both days included).
        /// </summary>
        public DataTable GetSindicalizado(DateTime FechaInicial, DateTime FechaFinal)
        {
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string Recibos = Maestra.GetHeaderTableName(BookName);
            string Comprobantes = Maestra.GetHeaderTableName("gMaestraSAT");
            if (string.IsNullOrWhiteSpace(Recibos) || string.IsNullOrWhiteSpace(Comprobantes))
                throw new Exception(string.Format("No existen los libros {0} y gMaestraSAT.", BookName));
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT DISTINCT r.ClaveNominaSAT AS CLAVENOMINASAT, r.SindicalizadoSAT AS SINDICALIZADOSAT FROM [{0}] r " +
                "INNER JOIN [{1}] m ON m.ClaveNominaSAT = r.ClaveNominaSAT AND m.NUM_DOC > 0 " +
                "WHERE r.NUM_DOC > 0 AND CAST(m.FechaTimbradoSAT AS DATE) BETWEEN @FechaInicial AND @FechaFinal", Recibos, Comprobantes), ConnectionString,
                new SqlParameter("@FechaInicial", FechaInicial.Date), new SqlParameter("@FechaFinal", FechaFinal.Date));
        }
    }
}
