using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.MissingInvoices;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.MissingInvoices
{
    /// <summary>
    /// Compares SAT's metadata (gMetadatosSAT) with the invoice master (gMaestraSAT) and lists the
    /// invoices of a company and range that the master lacks.
    /// </summary>
    public class CLS_MissingInvoices_DAL
    {
        public const string MetadataBookName = "gMetadatosSAT";
        public const string InvoicesBookName = "gMaestraSAT";

        public string ConnectionString { get; set; }

        public CLS_MissingInvoices_DAL(string ConnectionString = "")
        {
            // An empty or whitespace argument falls back to CONFIG.SystemConnectionString.
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? CONFIG.SystemConnectionString : ConnectionString;
        }

        public List<CLS_MissingInvoice_Info> GetMissingIssuedInvoices(DateTime startDate, DateTime endDate, string companyRFC)
        {
            try
            {
                // The column names are concatenated into the SQL, so only these fixed literals are
                // passed.
                return GetMissingInvoices(startDate, endDate, companyRFC, "RFCEmisor", "RFCEmisorSAT");
            }
            catch (Exception ex)
            {
                throw new Exception("GetMissingIssuedInvoices: " + ex.Message, ex);
            }
        }

        public List<CLS_MissingInvoice_Info> GetMissingReceivedInvoices(DateTime startDate, DateTime endDate, string companyRFC)
        {
            try
            {
                return GetMissingInvoices(startDate, endDate, companyRFC, "RFCReceptor", "RFCReceptorSAT");
            }
            catch (Exception ex)
            {
                throw new Exception("GetMissingReceivedInvoices: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Metadata of the range whose RFC column holds the company and whose UUID no live invoice
        /// of the master carries.
        /// </summary>
        private List<CLS_MissingInvoice_Info> GetMissingInvoices(DateTime startDate, DateTime endDate, string companyRFC, string metadataRfcColumn, string invoiceRfcColumn)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
            string metadataTable = maestra.GetHeaderTableName(MetadataBookName);
            string invoicesTable = maestra.GetHeaderTableName(InvoicesBookName);
            if (string.IsNullOrWhiteSpace(metadataTable) || string.IsNullOrWhiteSpace(invoicesTable))
            {
                throw new Exception(string.Format("No fue posible encontrar las tablas de los books [{0}] y [{1}]", MetadataBookName, InvoicesBookName));
            }

            StringBuilder sql = new StringBuilder();
            // There is no ORDER BY, so the list order is not defined.
            sql.AppendLine("SELECT M.UUID, M.Estatus FROM [" + metadataTable + "] M");
            sql.AppendLine("WHERE M.NUM_DOC > 0 AND M.FechaEmision BETWEEN @StartDate AND @EndDate AND M." + metadataRfcColumn + " = @RFC");
            // A master invoice hides the metadata only when its UUID matches and the company is in
            // the same role. The same UUID under a different RFC still leaves the metadata listed.
            sql.AppendLine("AND NOT EXISTS (SELECT 1 FROM [" + invoicesTable + "] G WHERE G.NUM_DOC > 0 AND G.UUIDSAT = M.UUID AND G." + invoiceRfcColumn + " = @RFC)");

            DataTable table = SqlHelper.ExecuteDatatableWithParameters(sql.ToString(), this.ConnectionString,
                new SqlParameter("@StartDate", startDate),
                new SqlParameter("@EndDate", endDate),
                new SqlParameter("@RFC", companyRFC ?? string.Empty));

            List<CLS_MissingInvoice_Info> invoices = new List<CLS_MissingInvoice_Info>();
            foreach (DataRow row in table.Rows)
            {
                invoices.Add(new CLS_MissingInvoice_Info
                {
                    UUID = row["UUID"].ToString().Trim(),
                    Status = row["Estatus"] != DBNull.Value && row["Estatus"].ToString().Trim() == "1"
                });
            }
            return invoices;
        }
    }
}
