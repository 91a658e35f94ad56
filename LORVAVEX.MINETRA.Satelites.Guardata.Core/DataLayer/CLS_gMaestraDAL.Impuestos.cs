using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The taxes of the CFDI of a month, one row per CFDI (ID, its document of the master book) and
    /// tax (IMP, the column the CFDI screens add for it) with its amount (IMPORTE); the fuel account
    /// statements and foreign currency operations of the CFDI of a month; and the monthly summary
    /// of the advanced search. AuditaNET's CFDI are in gMaestraSAT with their taxes in
    /// Aud_ImpuestosTraslados/Aud_ImpuestosRetenciones and the local ones in the books ending in
    /// SAT; Guardata's in gMaestra, gTraslados, gRetenciones and the local books.
    /// </summary>
    public partial class CLS_gMaestraDAL
    {
        // A tax by its SAT code (CFDI 3.3 and later) or by the name earlier versions wrote.
        private const string TaxName = "CASE {0} WHEN '001' THEN 'ISR' WHEN '002' THEN 'IVA' WHEN '003' THEN 'IEPS' ELSE UPPER(LTRIM(RTRIM({0}))) END";

        /// <summary>
        /// The columns of the master book: AuditaNET's (gMaestraSAT) end in SAT.
        /// </summary>
        private static CLS_gMaestraInfo.FieldNames MonthFields(bool SAT)
        {
            CLS_gMaestraInfo.FieldNames Fields = new CLS_gMaestraInfo.FieldNames();
            if (SAT)
            {
                Fields.Mes = "MesSAT";
                Fields.Año = "AnioSAT";
                Fields.Origen = "OrigenSAT";
                Fields.uuid = "UUIDSAT";
            }
            return Fields;
        }

        /// <summary>
        /// The header table of a book of the project; an exception names the book when it is not
        /// installed.
        /// </summary>
        private string Table(string Book)
        {
            string Name = new CLS_MAESTRA { ConnectionString = m_ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Name))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return Name;
        }

        /// <summary>
        /// The CFDI of the month and origins given in the master book (alias M).
        /// </summary>
        private string MonthFilter(bool SAT, string Origen)
        {
            CLS_gMaestraInfo.FieldNames Fields = MonthFields(SAT);
            return string.Format("M.NUM_DOC > 0 AND M.{0} = @Mes AND M.{1} = @Anio AND M.{2} IN ({3})", Fields.Mes, Fields.Año, Fields.Origen,
                QuoteOrigenList(string.IsNullOrEmpty(Origen) ? "'Clientes','Proveedores','Recibos de Nómina'" : Origen));
        }

        private DataTable Run(string Sql, string Mes, int Anio)
        {
            return SqlHelper.ExecuteDatatableWithParameters(Sql, m_ConnectionString, new SqlParameter("@Mes", Mes ?? ""), new SqlParameter("@Anio", Anio));
        }

        /// <summary>
        /// The federal taxes of the CFDI of the month: with Sumados one row per tax and kind
        /// ("IVA TRAS", "ISR RET"), otherwise per tax, factor and rate ("IVA Tasa 16.00%", "ISR RET").
        /// </summary>
        public DataTable GetFacturasAndImpuestos(string Mes, int Anio, string Origen, bool SAT, bool Sumados)
        {
            string Maestra = Table(SAT ? "gMaestraSAT" : m_BookName);
            string Traslados = Table(SAT ? "Aud_ImpuestosTraslados" : "gTraslados");
            string Retenciones = Table(SAT ? "Aud_ImpuestosRetenciones" : "gRetenciones");
            string Link = SAT ? "IdComprobante" : "IdgMaestra";
            string Rate = SAT ? "T.tasa" : "T.TasaOCuota";
            string NotLocal = SAT ? "" : " AND ISNULL(T.Local, 0) = 0";
            string Traslado = Sumados
                ? string.Format(TaxName, "T.impuesto") + " + ' TRAS'"
                : string.Format(TaxName, "T.impuesto") + " + ' ' + ISNULL(T.tipoFactor, '') + ' ' + CONVERT(VARCHAR(20), CAST(ISNULL(" + Rate + ", 0) * 100 AS DECIMAL(10, 2))) + '%'";
            string Sql =
                "SELECT ID, IMP, SUM(IMPORTE) AS IMPORTE FROM (" +
                "SELECT M.NUM_DOC AS ID, " + Traslado + " AS IMP, ISNULL(T.importe, 0) AS IMPORTE FROM " + Maestra + " M INNER JOIN " + Traslados + " T ON T." + Link + " = M.NUM_DOC AND T.NUM_DOC > 0" + NotLocal +
                " WHERE " + MonthFilter(SAT, Origen) +
                " UNION ALL SELECT M.NUM_DOC, " + string.Format(TaxName, "T.impuesto") + " + ' RET', ISNULL(T.importe, 0) FROM " + Maestra + " M INNER JOIN " + Retenciones + " T ON T." + Link + " = M.NUM_DOC AND T.NUM_DOC > 0" + NotLocal +
                " WHERE " + MonthFilter(SAT, Origen) +
                ") Impuestos GROUP BY ID, IMP ORDER BY ID, IMP";
            return Run(Sql, Mes, Anio);
        }

        /// <summary>
        /// The local taxes of the CFDI of the month, by the name the user gave them (the name in the
        /// CFDI when none): transferred as they are named, withheld with " RET".
        /// </summary>
        public DataTable GetFacturasAndImpuestosLocales(string Mes, int Anio, string Origen, bool SAT)
        {
            string Maestra = Table(SAT ? "gMaestraSAT" : m_BookName);
            string Traslados = Table(SAT ? "ImpuestosTrasladosLocalesSAT" : "ImpuestosTrasladosLocales");
            string Retenciones = Table(SAT ? "ImpuestosRetencionesLocalesSAT" : "ImpuestosRetencionesLocales");
            string Sql =
                "SELECT ID, IMP, SUM(IMPORTE) AS IMPORTE FROM (" +
                "SELECT M.NUM_DOC AS ID, UPPER(LTRIM(RTRIM(ISNULL(NULLIF(T.TextAlias, ''), T.ImpLocTrasladado)))) AS IMP, ISNULL(T.Importe, 0) AS IMPORTE FROM " + Maestra + " M INNER JOIN " + Traslados + " T ON T.IdgMaestra = M.NUM_DOC AND T.NUM_DOC > 0" +
                " WHERE " + MonthFilter(SAT, Origen) +
                " UNION ALL SELECT M.NUM_DOC, UPPER(LTRIM(RTRIM(ISNULL(NULLIF(T.TextAlias, ''), T.ImpLocRetenido)))) + ' RET', ISNULL(T.Importe, 0) FROM " + Maestra + " M INNER JOIN " + Retenciones + " T ON T.IdgMaestra = M.NUM_DOC AND T.NUM_DOC > 0" +
                " WHERE " + MonthFilter(SAT, Origen) +
                ") Impuestos GROUP BY ID, IMP ORDER BY ID, IMP";
            return Run(Sql, Mes, Anio);
        }

        /// <summary>
        /// The fuel account statement (EstadoDeCuentaCombustible) and the foreign currency
        /// operation (Divisas) of each CFDI of the month that has them, by the CFDI's document (ID).
        /// </summary>
        public DataTable GetComplementosCombustibleDivisas(string Mes, int Anio, string Origen, bool SAT)
        {
            CLS_gMaestraInfo.FieldNames Fields = MonthFields(SAT);
            string Maestra = Table(SAT ? "gMaestraSAT" : m_BookName);
            string Combustible = new CLS_MAESTRA { ConnectionString = m_ConnectionString }.GetHeaderTableName("EstadoDeCuentaCombustible");
            string Divisas = new CLS_MAESTRA { ConnectionString = m_ConnectionString }.GetHeaderTableName("Divisas");
            string Sql = "SELECT M.NUM_DOC AS ID, " +
                (string.IsNullOrWhiteSpace(Combustible) ? "NULL AS UUID_ECCombustible, NULL AS TipoOperacion_ECCombustible, NULL AS NumeroDeCuenta_ECCombustible, NULL AS SubTotal_ECCombustible, NULL AS Total_ECCombustible, "
                    : "EC.UUID AS UUID_ECCombustible, EC.TipoOperacion AS TipoOperacion_ECCombustible, EC.NumeroDeCuenta AS NumeroDeCuenta_ECCombustible, EC.SubTotal AS SubTotal_ECCombustible, EC.Total AS Total_ECCombustible, ") +
                (string.IsNullOrWhiteSpace(Divisas) ? "NULL AS TipoOperacion_Divisas " : "DV.TipodeOperacion AS TipoOperacion_Divisas ") +
                "FROM " + Maestra + " M " +
                (string.IsNullOrWhiteSpace(Combustible) ? "" : "LEFT JOIN " + Combustible + " EC ON EC.UUID = M." + Fields.uuid + " AND EC.NUM_DOC > 0 ") +
                (string.IsNullOrWhiteSpace(Divisas) ? "" : "LEFT JOIN " + Divisas + " DV ON DV.UUIDSAT = M." + Fields.uuid + " AND DV.NUM_DOC > 0 ") +
                "WHERE " + MonthFilter(SAT, Origen);
            return Run(Sql, Mes, Anio);
        }

        /// <summary>
        /// The monthly summary of the advanced search: the report of the satellite as CLS_Reports_BAL
        /// registers it (usp_RPT_ResumenBusquedaAvanzadaMejoradaSAT for AuditaNET's CFDI,
        /// usp_RPT_ResumenBusquedaAvanzadaMejorada for Guardata's) with the search's filters.
        /// </summary>
        public DataTable GetResumenMensualBusquedaAvanzada(Hashtable Parametros, bool SAT)
        {
            return SqlHelper.GetTableFromStoredProcedure(SAT ? "usp_RPT_ResumenBusquedaAvanzadaMejoradaSAT" : "usp_RPT_ResumenBusquedaAvanzadaMejorada",
                Parametros ?? new Hashtable(), PROCNASA.GLOBAL.CONFIG.SystemConnectionString, 999);
        }
    }
}
