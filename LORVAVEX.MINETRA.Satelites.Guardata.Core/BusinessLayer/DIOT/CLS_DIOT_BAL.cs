using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.DIOT
{
    /// <summary>
    /// The DIOT (statement of operations with third parties): the reports of a month's invoices and
    /// payments to suppliers, the lines of the customs declarations, and the procedure that adds
    /// them up per supplier. A month's operations are the invoices paid in one go (PUE) issued in it
    /// and the payments made in it; their amounts come from the master book and the payments
    /// complement, their kinds of third party and operation from DIOTCuentasTerceros.
    /// </summary>
    public class CLS_DIOT_BAL
    {
        public const string ReportFacturas = "FacturasDIOT_Guardata";
        public const string ReportPagos = "PagosDIOT_Guardata";
        public const string ReportPedimentosPartidas = "PedimentosPartidas_Guardata";
        public const string DIOTProcedure = "dbo.Guardata_DIOT";

        public string ConnectionString { get; set; }

        public CLS_DIOT_BAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The report of the suppliers' invoices paid in one go (PUE) of a month, per supplier.
        /// </summary>
        public int GetFacturasDIOT()
        {
            return Report(ReportFacturas, "Facturas de proveedores para la DIOT", FacturasSelect("@ANIO", "@MES") + " ORDER BY RFC",
                CLS_gMaestraBAL.Question("@ANIO", "Año", "NUMERO"), CLS_gMaestraBAL.Question("@MES", "Mes", "NUMERO"));
        }

        /// <summary>
        /// The report of the payments made to suppliers in a month (for invoices paid in parts),
        /// per supplier.
        /// </summary>
        public int GetPayments()
        {
            return Report(ReportPagos, "Pagos a proveedores para la DIOT", PagosSelect("@ANIO", "@MES") + " ORDER BY RFC",
                CLS_gMaestraBAL.Question("@ANIO", "Año", "NUMERO"), CLS_gMaestraBAL.Question("@MES", "Mes", "NUMERO"));
        }

        /// <summary>
        /// The report of the lines of the customs declarations paid in a period.
        /// </summary>
        public int GetOrCreateReportPedimentosPartidas()
        {
            return Report(ReportPedimentosPartidas, "Partidas de los pedimentos",
                string.Format("SELECT G.NumeroPedimento, G.Aduana, G.Patente, G.ClavePedimento, G.FechaPago, G.RFC, G.TipoCambio, P.Partida, P.Fraccion, P.Descripcion, " +
                    "P.CantidadUMC, P.UMC, P.ValorAduana, P.ValorComercial, P.ValorDolares, P.PaisOrigen FROM [{0}] G INNER JOIN [{1}] P ON P.NumeroPedimento = G.NumeroPedimento AND P.NUM_DOC > 0 " +
                    "WHERE G.NUM_DOC > 0 AND CONVERT(DATE, G.FechaPago) BETWEEN @FECHA_I AND @FECHA_F ORDER BY G.FechaPago, G.NumeroPedimento, P.Partida",
                    Table(CLS_DatosGenerales_BAL.BookName), Table(CLS_Partidas_BAL.BookName)),
                CLS_gMaestraBAL.Question("@FECHA_I", "Fecha Inicio", "FECHA"), CLS_gMaestraBAL.Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        /// <summary>
        /// Creates (or replaces) the procedure of the DIOT of a month: per supplier, its kinds of
        /// third party and operation and the value and VAT of its invoices paid in one go and of
        /// the payments made to it.
        /// </summary>
        public void VerifyDefaultStoredProcedures()
        {
            string body = string.Format("WITH O AS ({0} UNION ALL {1}) SELECT O.RFC, MAX(O.RazonSocial) AS RazonSocial, ISNULL(MAX(T.TipoTercero), '04') AS TipoTercero, " +
                "ISNULL(MAX(T.TipoOperacion), '85') AS TipoOperacion, SUM(O.Valor) AS ValorActos, SUM(O.Iva) AS IvaPagado FROM O LEFT JOIN [{2}] T ON T.RFC = O.RFC AND T.NUM_DOC > 0 " +
                "GROUP BY O.RFC ORDER BY O.RFC", FacturasSelect("@Anio", "@Mes"), PagosSelect("@Anio", "@Mes"), Table(CLS_CuentasTerceros_BAL.BookName));
            SqlHelper.ExecuteNonQuery(string.Format("IF OBJECT_ID(N'{0}', N'P') IS NOT NULL DROP PROCEDURE {0};", DIOTProcedure), ConnectionString);
            SqlHelper.ExecuteNonQuery(string.Format("CREATE PROCEDURE {0} @Anio INT, @Mes INT AS BEGIN {1} END", DIOTProcedure, body), ConnectionString);
        }

        /// <summary>
        /// Per supplier, the subtotal and VAT of its live invoices (I) paid in one go (PUE) issued
        /// in the month.
        /// </summary>
        private string FacturasSelect(string Anio, string Mes)
        {
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraInfo.FieldNames();
            return string.Format("SELECT M.{1} AS RFC, MAX(M.{2}) AS RazonSocial, SUM(M.{3} - ISNULL(M.{4}, 0)) AS Valor, SUM(M.{5}) AS Iva FROM [{0}] M " +
                "WHERE M.NUM_DOC > 0 AND ISNULL(M.{6}, 0) = 0 AND M.{7} = 'Proveedores' AND M.{8} = 'I' AND M.{9} = 'PUE' AND YEAR(M.{10}) = {11} AND MONTH(M.{10}) = {12} GROUP BY M.{1}",
                Table(CLS_gMaestraDAL.m_BookName), F.RFCEmisor, F.RazonSocialEmisor, F.Subtotal, F.Descuento, F.Iva, F.Cancelado, F.Origen, F.TipoComprobante, F.MetodoDePago, F.FechaFacturacion, Anio, Mes);
        }

        /// <summary>
        /// Per supplier, what its payments of the month paid, and the VAT in it in the proportion the
        /// invoice paid bears it.
        /// </summary>
        private string PagosSelect(string Anio, string Mes)
        {
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraInfo.FieldNames();
            CLS_Pago.FieldNames P = new CLS_Pago.FieldNames();
            return string.Format("SELECT M.{3} AS RFC, MAX(M.{4}) AS RazonSocial, SUM(CONVERT(DECIMAL(18, 4), D.ImpPagado) * CASE WHEN F.{5} > 0 THEN F.{6} / F.{5} ELSE 1 END) AS Valor, " +
                "SUM(CONVERT(DECIMAL(18, 4), D.ImpPagado) * CASE WHEN F.{5} > 0 THEN F.{7} / F.{5} ELSE 0 END) AS Iva " +
                "FROM [{0}] M INNER JOIN [{1}] P ON P.{8} = M.NUM_DOC AND P.NUM_DOC > 0 INNER JOIN [{2}] D ON D.OperacionId = P.NUM_DOC AND D.NUM_DOC > 0 " +
                "INNER JOIN [{0}] F ON F.{9} = D.IdDocumento AND F.NUM_DOC > 0 " +
                "WHERE M.NUM_DOC > 0 AND ISNULL(M.{10}, 0) = 0 AND M.{11} = 'Proveedores' AND YEAR(P.{12}) = {13} AND MONTH(P.{12}) = {14} GROUP BY M.{3}",
                Table(CLS_gMaestraDAL.m_BookName), Table(CLS_ComplementosPagosDAL.m_BookName2), Table(CLS_ComplementosPagosDAL.m_BookName3), F.RFCEmisor, F.RazonSocialEmisor,
                F.Total, F.Subtotal, F.Iva, P.OperacionId, F.uuid, F.Cancelado, F.Origen, P.FechaPago, Anio, Mes);
        }

        private int Report(string Name, string Description, string SQLStatement, params CLS_ReportQuestionInfo[] Questions)
        {
            return new CLS_ReportsDAL { ConnectionString = ConnectionString }.GetOrCreateReport(Name, SQLStatement, new List<CLS_ReportQuestionInfo>(Questions), Description);
        }

        private string Table(string BookName)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return table;
        }
    }
}
