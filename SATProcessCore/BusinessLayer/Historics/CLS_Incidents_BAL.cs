using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.EntityObjects.Historics;
using System.Collections.Generic;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// The incidents the historic reviews find (book Incidents): each invoice missing or differing,
    /// with its data, whether it was incorporated and its XML.
    /// </summary>
    public class CLS_Incidents_BAL
    {
        /// <summary>
        /// The name is taken from the DAL so the template and the data layer point at the same
        /// book.
        /// </summary>
        public const string BookName = CLS_Incidents_DAL.BookName;
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_Incidents_DAL IncidentsDAL;

        /// <summary>
        /// The setter changes the DAL's connection string, which UpdateColumns then uses.
        /// </summary>
        public string ConnectionString
        {
            get { return IncidentsDAL.ConnectionString; }
            set { IncidentsDAL.ConnectionString = value; }
        }

        public CLS_Incidents_BAL(string connectionString)
        {
            IncidentsDAL = new CLS_Incidents_DAL(connectionString);
        }

        public List<CLS_Incidents_Info> GetIncidentsByAnalysisDetailID(int AnalysisDetailID)
        {
            return IncidentsDAL.GetEntityObjectsByAnalysisDetailID(AnalysisDetailID);
        }

        /// <summary>
        /// ID 0 inserta la incidencia; cualquier otro la actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_Incidents_Info Incident)
        {
            return IncidentsDAL.Save(Incident);
        }

        /// <summary>
        /// Gives the columns that hold an invoice's XML and its import message no length limit, so
        /// a long XML fits.
        /// </summary>
        public void UpdateColumns()
        {
            // A blank table name means the book has no header table here, so there is nothing to
            // alter.
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
            {
                return;
            }
            // Only these two columns are widened. Others keep their declared lengths.
            foreach (string column in new[] { CLS_Incidents_Info.FieldNames.Xml, CLS_Incidents_Info.FieldNames.ImportationMessage })
            {
                // CHARACTER_MAXIMUM_LENGTH is -1 for MAX columns, so a column that is already MAX,
                // or absent, is skipped and repeat runs change nothing. ALTER TABLE takes no
                // parameters for names, so they go quoted into EXEC: brackets around them and "]"
                // doubled, as in a]b becoming [a]]b].
                SqlHelper.ExecuteDatatableWithParameters(
                    "IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Table AND COLUMN_NAME = @Column AND CHARACTER_MAXIMUM_LENGTH <> -1) " +
                    "EXEC('ALTER TABLE ' + @QuotedTable + ' ALTER COLUMN ' + @QuotedColumn + ' NVARCHAR(MAX) NULL');",
                    ConnectionString,
                    new System.Data.SqlClient.SqlParameter("@Table", table),
                    new System.Data.SqlClient.SqlParameter("@Column", column),
                    new System.Data.SqlClient.SqlParameter("@QuotedTable", "[" + table.Replace("]", "]]") + "]"),
                    new System.Data.SqlClient.SqlParameter("@QuotedColumn", "[" + column.Replace("]", "]]") + "]"));
            }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Xml is declared with length 4001 and the message with 4000. UpdateColumns then
            // widens both to NVARCHAR(MAX).
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                CLS_Incidents_Info.FieldNames.AnalysisDetailID + "|Detalle del análisis|NUMERO",
                CLS_Incidents_Info.FieldNames.IdentificationDate + "|Fecha de identificación|FECHA",
                CLS_Incidents_Info.FieldNames.UUID + "|UUID",
                CLS_Incidents_Info.FieldNames.RFCSender + "|RFC emisor",
                CLS_Incidents_Info.FieldNames.RFCReceiver + "|RFC receptor",
                CLS_Incidents_Info.FieldNames.BillingDate + "|Fecha de emisión|FECHA",
                CLS_Incidents_Info.FieldNames.CertificationDate + "|Fecha de certificación|FECHA",
                CLS_Incidents_Info.FieldNames.CancellationDate + "|Fecha de cancelación|FECHA",
                CLS_Incidents_Info.FieldNames.Total + "|Total|NUMERO",
                CLS_Incidents_Info.FieldNames.InvoiceStatus + "|Estatus|NUMERO",
                CLS_Incidents_Info.FieldNames.InvoiceType + "|Tipo|NUMERO",
                CLS_Incidents_Info.FieldNames.InvoiceOrigin + "|Origen",
                CLS_Incidents_Info.FieldNames.Incorporated + "|Incorporado|SINO",
                CLS_Incidents_Info.FieldNames.Xml + "|XML|TEXTO|4001",
                CLS_Incidents_Info.FieldNames.ImportationMessage + "|Mensaje de importación|TEXTO|4000");
        }
    }
}
