/*
 * Stores and reads CFDI documents in the header table of the book named by BookName. Every method
 * looks up the table name again through GetHeaderTable, which throws when the book is missing, so
 * nothing runs against an unknown table. Deleting a document negates its NUM_DOC instead of
 * removing the row, which is why reads of live documents filter on NUM_DOC > 0. Insert hands a
 * typed field list to Functions.InsertinBook. The index members build CREATE INDEX statements that
 * do nothing when the index already exists, and the Create methods run them. The two monthly
 * summaries call stored procedures on CONFIG.SystemConnectionString rather than on the book's
 * ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The documents of the master book (BookName, columns of FieldName): add, read, delete, mark,
    /// the monthly summaries and the indexes its reports use.
    /// </summary>
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// Header table of the book; an exception when the book is not installed.
        /// </summary>
        protected string GetHeaderTable()
        {
            // The looked-up name is also stored in the HeaderTableName field, so every call
            // queries the lookup again and overwrites that field. An empty or whitespace name
            // counts as a missing book.
            HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(HeaderTableName))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return HeaderTableName;
        }

        /// <summary>
        /// Widens to NVARCHAR(MAX) the text columns whose content does not fit the length the book's
        /// template gives them (XML, information, cancellation acknowledgement).
        /// </summary>
        public virtual void AltergMaestra()
        {
            // When the book is missing, GetHeaderTable throws here, before any SQL is built.
            string Table = GetHeaderTable();
            StringBuilder Sql = new StringBuilder();
            foreach (string Column in new[] { FieldName.XML, FieldName.Informacion, FieldName.AcuseCancelado })
            {
                // COL_LENGTH is NULL for a column the table lacks, so the ALTER runs only for
                // columns that exist. For example, a table without AcuseCancelado gets only XML
                // and Informacion widened. All three statements go to the server as one batch.
                Sql.AppendFormat("IF COL_LENGTH(N'{0}', N'{1}') IS NOT NULL ALTER TABLE [{0}] ALTER COLUMN [{1}] NVARCHAR(MAX) NULL;", Table, Column).AppendLine();
            }
            SqlHelper.ExecuteNonQuery(Sql.ToString(), ConnectionString, 900);
        }

        /// <summary>
        /// Adds the CFDI to the book (inside the caller's transaction when one is given); returns its
        /// NUM_DOC.
        /// </summary>
        public int Insert(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldName, CLS_SqlCommandWithTransaction Transaction = null)
        {
            // Every value travels as a string with a type tag. Numbers and dates go through
            // ToString() without a culture, so their text follows the current culture.
            List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
            FieldValues.Add(new CLS_FieldValues(FieldName.uuid, gMaestraInfo.uuid, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Origen, gMaestraInfo.Origen, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.TipoComprobante, gMaestraInfo.TipoComprobante, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.VersionCFDI, gMaestraInfo.VersionCFDI, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Serie, gMaestraInfo.Serie, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Folio, gMaestraInfo.Folio, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gMaestraInfo.FechaTimbrado.ToString(), ModEnums.FieldType.Date));
            FieldValues.Add(new CLS_FieldValues(FieldName.FechaFacturacion, gMaestraInfo.FechaFacturacion.ToString(), ModEnums.FieldType.Date));
            FieldValues.Add(new CLS_FieldValues(FieldName.Año, gMaestraInfo.Año.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.Mes, gMaestraInfo.Mes, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RFCEmisor, gMaestraInfo.RFCEmisor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RFCReceptor, gMaestraInfo.RFCReceptor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Moneda, gMaestraInfo.Moneda, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.TipoDeCambio, gMaestraInfo.TipoDeCambio.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.Subtotal, gMaestraInfo.Subtotal.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.Descuento, gMaestraInfo.Descuento.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.Iva, gMaestraInfo.Iva.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.Total, gMaestraInfo.Total.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.ISHPorcentaje, gMaestraInfo.ISHPorcentaje.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.ISHImporte, gMaestraInfo.ISHImporte.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.FormaDePago, gMaestraInfo.FormaDePago, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.MetodoDePago, gMaestraInfo.MetodoDePago, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.MontoPago, gMaestraInfo.MontoPago.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.LugarExpedicion, gMaestraInfo.LugarExpedicion, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.XML, gMaestraInfo.XML, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.Informacion, gMaestraInfo.Informacion, ModEnums.FieldType.String));
            // Booleans are written as the numbers 1 and 0.
            FieldValues.Add(new CLS_FieldValues(FieldName.IsValid, gMaestraInfo.IsValid ? "1" : "0", ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.Cancelado, gMaestraInfo.Cancelado ? "1" : "0", ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.AgrupacionId, gMaestraInfo.AgrupacionId.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.IdPDF, gMaestraInfo.IdPDF.ToString(), ModEnums.FieldType.Number));
            FieldValues.Add(new CLS_FieldValues(FieldName.ClaveNomina, gMaestraInfo.ClaveNomina, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.TipoNomina, gMaestraInfo.TipoNomina, ModEnums.FieldType.String));
            FieldValues.Add(new CLS_FieldValues(FieldName.PeriodicidadPago, gMaestraInfo.PeriodicidadPago, ModEnums.FieldType.String));
            // A default DateTime has year 1, so an unset FechaPago fails this test and its column
            // is left out of the insert entirely, rather than being written as that early date.
            if (gMaestraInfo.FechaPago.Year > 1900)
                FieldValues.Add(new CLS_FieldValues(FieldName.FechaPago, gMaestraInfo.FechaPago.ToString(), ModEnums.FieldType.Date));

            // With no transaction given, null is passed and InsertinBook works on its own.
            // Otherwise the wrapped SqlTransaction is passed. Its return value is returned
            // unchanged.
            return Functions.InsertinBook(BookName, FieldValues, null, ConnectionString, Transaction == null ? null : Transaction.Transaction);
        }

        /// <summary>
        /// Deletes the document: its NUM_DOC is negated, as the book keeps deleted documents. Returns
        /// the rows changed.
        /// </summary>
        public virtual int Delete(int Id)
        {
            // The UPDATE and SELECT @@ROWCOUNT run in one batch, so the count is the UPDATE's. For
            // example, Id 15 becomes -15, and a second Delete(15) matches nothing and returns 0.
            // Delete(-15) matches the row and turns it back into 15.
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET NUM_DOC = -NUM_DOC, FHA_CAMBIO = GETDATE() WHERE NUM_DOC = @Id; SELECT @@ROWCOUNT AS Filas;", GetHeaderTable()),
                ConnectionString, new SqlParameter("@Id", Id));
            // The SELECT always yields exactly one row, so Rows[0] exists whenever the batch
            // succeeds.
            return Convert.ToInt32(Result.Rows[0]["Filas"]);
        }

        /// <summary>
        /// Clears the policy mark (and its date) of the documents given by NUM_DOC, so that their
        /// policy can be generated again. False when no Id is given.
        /// </summary>
        public virtual bool DesmarcarPoliza(List<string> Ids)
        {
            // Returns before GetHeaderTable is called, so an empty list runs no SQL even for a
            // missing book.
            if (Ids == null || Ids.Count == 0)
                return false;
            // Each Id is parsed with Convert.ToInt32, so a non-numeric entry throws before any SQL
            // runs. For example, ["7","9"] becomes @Id0 = 7 and @Id1 = 9, which gives IN (@Id0,
            // @Id1).
            SqlParameter[] Parameters = Ids.Select((Id, i) => new SqlParameter("@Id" + i, Convert.ToInt32(Id))).ToArray();
            // The row count is not read, so the method returns true even when no NUM_DOC matched.
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET [{1}] = 0, [{2}] = NULL, FHA_CAMBIO = GETDATE() WHERE NUM_DOC IN ({3});",
                GetHeaderTable(), FieldName.PolizaGenerada, FieldName.FechaGeneracionPoliza, string.Join(", ", Parameters.Select(p => p.ParameterName))), ConnectionString, Parameters);
            return true;
        }

        /// <summary>
        /// True when a live document of the book has this UUID.
        /// </summary>
        public virtual bool ExistComprobante(string UUID)
        {
            // A null UUID becomes an empty string, and surrounding spaces are trimmed before the
            // comparison. Negated NUM_DOC rows are excluded, so a deleted document's UUID does not
            // count.
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT COUNT(*) AS Total FROM [{0}] WHERE NUM_DOC > 0 AND [{1}] = @UUID", GetHeaderTable(), FieldName.uuid),
                ConnectionString, new SqlParameter("@UUID", (UUID ?? string.Empty).Trim()));
            return Convert.ToInt32(Result.Rows[0]["Total"]) > 0;
        }

        /// <summary>
        /// Every live document of the book.
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjects()
        {
            return GetEntityObjects("NUM_DOC > 0");
        }

        /// <summary>
        /// The document with that NUM_DOC; null when there is none.
        /// </summary>
        public virtual CLS_gMaestraInfo GetEntityObjects(int Id)
        {
            // This filter does not test NUM_DOC > 0, so passing a negated id returns the deleted
            // document. When no row matches, FirstOrDefault gives null.
            return GetEntityObjects("NUM_DOC = @Id", new SqlParameter("@Id", Id)).FirstOrDefault();
        }

        /// <summary>
        /// Live, not cancelled documents whose accounting policy has not been generated.
        /// </summary>
        public virtual List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            // ISNULL makes a NULL policy mark or cancel flag count as 0, so rows where those
            // columns were never set are included.
            return GetEntityObjects(string.Format("NUM_DOC > 0 AND ISNULL([{0}], 0) = 0 AND ISNULL([{1}], 0) = 0", FieldName.PolizaGenerada, FieldName.Cancelado));
        }

        /// <summary>
        /// Where is raw SQL text inserted into the query. Any @-names it uses must be supplied in
        /// Parameters. Results come back in NUM_DOC order.
        /// </summary>
        private List<CLS_gMaestraInfo> GetEntityObjects(string Where, params SqlParameter[] Parameters)
        {
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT * FROM [{0}] WHERE {1} ORDER BY NUM_DOC", GetHeaderTable(), Where), ConnectionString, Parameters);
            // FieldName is read once and reused by the row-mapping overload for every row.
            CLS_gMaestraInfo.FieldNames Fields = FieldName;
            return Table.Rows.Cast<DataRow>().Select(Row => GetEntityObjects(Row, Fields)).ToList();
        }

        /// <summary>
        /// Live documents billed from FechaInicial to FechaFinal (whole days), of that type and where
        /// that RFC issues or receives (each filter only when given).
        /// </summary>
        public virtual DataTable GetEntityObjectsByFechas(DateTime FechaInicial, DateTime FechaFinal, string TipoComprobante, string Rfc)
        {
            // Both bounds are reduced to dates and the column is cast to DATE, and BETWEEN
            // includes both ends. A document billed late on FechaFinal's day is therefore
            // included.
            CLS_gMaestraInfo.FieldNames F = FieldName;
            // An empty @TipoComprobante or @Rfc disables that filter, and null arguments are
            // turned into empty strings below. The RFC matches either the issuer or the receiver
            // column.
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND CAST([{1}] AS DATE) BETWEEN @FechaInicial AND @FechaFinal " +
                "AND (@TipoComprobante = '' OR [{2}] = @TipoComprobante) AND (@Rfc = '' OR [{3}] = @Rfc OR [{4}] = @Rfc) ORDER BY [{1}]",
                GetHeaderTable(), F.FechaFacturacion, F.TipoComprobante, F.RFCEmisor, F.RFCReceptor), ConnectionString,
                new SqlParameter("@FechaInicial", FechaInicial.Date), new SqlParameter("@FechaFinal", FechaFinal.Date),
                new SqlParameter("@TipoComprobante", TipoComprobante ?? string.Empty), new SqlParameter("@Rfc", Rfc ?? string.Empty));
        }

        /// <summary>
        /// Monthly summary of the book by origin (report usp_RPT_Guardata_ResumenMensual).
        /// </summary>
        public DataTable GetResumenMensual(int Anio, int Mes, string Origen)
        {
            // The Hashtable maps stored-procedure parameter names to their values.
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            if (string.IsNullOrEmpty(Origen))
            {
                // The default is one text value holding three quoted, comma-separated origins. It
                // is passed as a single @Origen parameter, not as three.
                Origen = "'Clientes','Proveedores','Recibos de Nómina'";
            }
            ht.Add("@Anio", Anio);
            ht.Add("@Mes", Mes);
            ht.Add("@Origen", Origen);
            // gUsuario comes from the static import of GLOBAL, so the user's initials are sent
            // with every summary request.
            ht.Add("@Iniciales", gUsuario.Iniciales);
            // This call goes to the system database connection, not to the book's
            // ConnectionString, and passes 999 as its last argument.
            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_Guardata_ResumenMensual", ht, CONFIG.SystemConnectionString, 999);
        }

        /// <summary>
        /// Monthly summary of the cancelled documents (report usp_RPT_NombreReporte).
        /// </summary>
        public DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            // Unlike GetResumenMensual, Origen has no default here and is passed exactly as given.
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add("@Anio", Anio);
            ht.Add("@Mes", Mes);
            ht.Add("@Origen", Origen);
            ht.Add("@Iniciales", gUsuario.Iniciales);
            // The procedure name is USP_RPT_ followed by NombreReporte. No final numeric argument
            // is passed here, unlike the call in GetResumenMensual.
            return SqlHelper.GetTableFromStoredProcedure("USP_RPT_" + NombreReporte, ht, CONFIG.SystemConnectionString);
        }

        #region Indices

        public virtual bool CreateAnioMesOrigenIndex()
        {
            // Always returns true, and any SQL error reaches the caller as an exception. Running
            // it again after the index exists does nothing, because the built statement checks for
            // the index first.
            SqlHelper.ExecuteNonQuery(BuidQueryAnioMesOrigenIndex(), ConnectionString, 900);
            return true;
        }

        /// <summary>
        /// Index of the monthly summaries: year, month and origin.
        /// </summary>
        public virtual string BuidQueryAnioMesOrigenIndex()
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            // The key order is year, then month, then origin. The included amount and type columns
            // let the monthly summary read the index without touching the table.
            return BuildIndexQuery("AnioMesOrigen", new[] { F.Año, F.Mes, F.Origen }, new[] { F.TipoComprobante, F.Cancelado, F.Subtotal, F.Iva, F.Total, F.TipoDeCambio });
        }

        public virtual bool CreateResumenAnualIndex()
        {
            SqlHelper.ExecuteNonQuery(BuildQueryResumenAnualIndex(), ConnectionString, 900);
            return true;
        }

        /// <summary>
        /// Index of the yearly summaries: year and origin with the amounts.
        /// </summary>
        public virtual string BuildQueryResumenAnualIndex()
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            // Only year and origin are keys, so the month is an included column and is read per
            // row rather than used to seek.
            return BuildIndexQuery("ResumenAnual", new[] { F.Año, F.Origen }, new[] { F.Mes, F.TipoComprobante, F.Cancelado, F.Subtotal, F.Iva, F.Total, F.TipoDeCambio });
        }

        public virtual bool CreateComprobantesImportadosIndex()
        {
            SqlHelper.ExecuteNonQuery(BuildQueryComprobantesImportadosIndex(), ConnectionString, 900);
            return true;
        }

        /// <summary>
        /// Index of the imported CFDI by billing date.
        /// </summary>
        public virtual string BuildQueryComprobantesImportadosIndex()
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            // The billing date is the only key, and the included columns carry the listing's
            // fields.
            return BuildIndexQuery("ComprobantesImportados", new[] { F.FechaFacturacion }, new[] { F.uuid, F.Origen, F.TipoComprobante, F.RFCEmisor, F.RFCReceptor, F.Total, F.Cancelado });
        }

        public virtual bool CreateComprobantesConPagoIndex()
        {
            SqlHelper.ExecuteNonQuery(BuildQueryComprobantesConPagoIndex(), ConnectionString, 900);
            return true;
        }

        /// <summary>
        /// Index of the CFDI looked up by UUID from their payments.
        /// </summary>
        public virtual string BuildQueryComprobantesConPagoIndex()
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            // The UUID is the key, so a lookup by UUID finds the row and reads these
            // payment-related columns from the index.
            return BuildIndexQuery("ComprobantesConPago", new[] { F.uuid }, new[] { F.MetodoDePago, F.FormaDePago, F.Moneda, F.Total, F.FechaFacturacion, F.Cancelado });
        }

        /// <summary>
        /// CREATE INDEX IX_table_Name on the header table, only when it does not exist yet.
        /// </summary>
        private string BuildIndexQuery(string Name, string[] Keys, string[] Included)
        {
            string Table = GetHeaderTable();
            // For a header table named T and the name AnioMesOrigen, the index is
            // IX_T_AnioMesOrigen, so each table gets its own index names.
            string Index = string.Format("IX_{0}_{1}", Table, Name);
            // The existence check matches by name only, so an index that already has this name is
            // left as it is, even if its columns differ. Every key and included column is wrapped
            // in brackets.
            return string.Format("IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'{0}' AND object_id = OBJECT_ID(N'[{1}]')) CREATE NONCLUSTERED INDEX [{0}] ON [{1}] ({2}) INCLUDE ({3});",
                Index, Table, string.Join(", ", Keys.Select(k => "[" + k + "]")), string.Join(", ", Included.Select(k => "[" + k + "]")));
        }

        #endregion
    }
}
