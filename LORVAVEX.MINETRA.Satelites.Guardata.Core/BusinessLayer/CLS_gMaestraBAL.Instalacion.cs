using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using Functions = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// What the module's installer (CLS_Guardata) asks of the master book: its other books, the
    /// columns it widens or adds, the SQL function and the reports over it. A report is created
    /// once, as a procedure report (usp_RPT_Name) over the books' tables as they are named when it
    /// is created; its values come in as the procedure's parameters. The reports that take a
    /// satellite (0 Guardata, 1 AuditaNET) are named after it and read the master book of this
    /// object (gMaestraDAL).
    /// </summary>
    public partial class CLS_gMaestraBAL
    {
        public const string OperacionesBookName = "gOperaciones";
        public const string AudSucursalBookName = "gMaestraA";
        /// <summary>
        /// The SQL function that turns a month's Spanish name (the master book's Mes) into its
        /// number, as CLS_Guardata.obtenMes does; the yearly reports order by it.
        /// </summary>
        public const string MesNumeroFunction = "dbo.Guardata_MesNumero";

        /// <summary>
        /// The operations book: the CFDI each operation of a monthly book (eFact_Doc...) was
        /// billed with (CLS_OperacionDAO).
        /// </summary>
        public virtual CLS_BookStructure GetBookStructureOperaciones(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, OperacionesBookName, "Operaciones facturadas",
                "FechaFactura:FECHA", "TipoComprobante", "ComprobanteID:NUMERO:10", "ComprobanteBookID:NUMERO:10");
        }

        /// <summary>
        /// The book that keeps the version of the books of each branch (sucursal).
        /// </summary>
        public virtual CLS_BookStructure GetBookStructureAud_suc(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, AudSucursalBookName, "Version de los libros de la sucursal", "Sucursal", "VersionAud");
        }

        /// <summary>
        /// The version the branch's books are at; empty when the book has none yet or is not
        /// installed.
        /// </summary>
        public virtual string getVersionAud_Sucursal()
        {
            // The table name is resolved on each call. An empty name means the book is not
            // installed, and the method answers with an empty version rather than an error.
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(AudSucursalBookName);
            if (string.IsNullOrWhiteSpace(table))
                return string.Empty;
            // The version lives in the first document (the lowest positive NUM_DOC). A NULL
            // VersionAud also reads as empty, and the value is trimmed.
            DataTable version = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 VersionAud FROM [{0}] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", table), ConnectionString);
            return version.Rows.Count == 0 || version.Rows[0][0] is DBNull ? string.Empty : Convert.ToString(version.Rows[0][0]).Trim();
        }

        /// <summary>
        /// Writes the branch's version (adding its document the first time); returns the rows
        /// written.
        /// </summary>
        public virtual int UpdateVersionAud_Suc(string VersionAud)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(AudSucursalBookName);
            // Unlike getVersionAud_Sucursal, this method treats a book that is not installed as an
            // error.
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", AudSucursalBookName));
            DataTable row = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", table), ConnectionString);
            List<CoreFoundation.Common.DataLayer.CLS_FieldValues> values = new List<CoreFoundation.Common.DataLayer.CLS_FieldValues>
            {
                new CoreFoundation.Common.DataLayer.CLS_FieldValues("VersionAud", VersionAud ?? string.Empty, ModEnums.FieldType.String)
            };
            // When there is no document yet, the first write inserts one, and InsertinBook's
            // result above zero is reported as one row written. Later writes update the lowest
            // positive NUM_DOC, which is the same row the getter reads.
            if (row.Rows.Count == 0)
                return Functions.InsertinBook(AudSucursalBookName, values, null, ConnectionString) > 0 ? 1 : 0;
            return Functions.UpdateinBook(AudSucursalBookName, values, null, Convert.ToInt64(row.Rows[0][0]), ConnectionString);
        }

        /// <summary>
        /// Adds the columns of FieldName that the book's template leaves out (the remarks, the
        /// branch, the cancellation dates and SAT's deduction), when the table lacks them.
        /// </summary>
        public virtual void AlterFieldsMaestra()
        {
            string table = MasterTable();
            // Template names are matched ignoring case, so a template field "uuid" covers a column
            // named "UUID".
            HashSet<string> template = new HashSet<string>(GetTemplateFieldCollection().Select(x => x.FieldName), StringComparer.OrdinalIgnoreCase);
            StringBuilder sql = new StringBuilder();
            // Every property of FieldNames is read from gMaestraDAL.FieldName and must hold a
            // string column name, because the cast fails on any other type.
            foreach (PropertyInfo name in typeof(CLS_gMaestraInfo.FieldNames).GetProperties())
            {
                string column = (string)name.GetValue(gMaestraDAL.FieldName);
                if (template.Contains(column) || column == "NUM_DOC")
                    continue;
                // The type follows the name. A column starting with Fecha is DATETIME,
                // DeduccionImporteSAT is NUMERIC(18,4), and anything else is NVARCHAR(500). All
                // are nullable, so existing rows need no value.
                string type = column.StartsWith("Fecha") ? "DATETIME" : column == gMaestraDAL.FieldName.DeduccionImporteSAT ? "NUMERIC(18,4)" : "NVARCHAR(500)";
                // COL_LENGTH is NULL only for a missing column, so each ADD runs once and the
                // method can be rerun on a table already altered.
                sql.AppendFormat("IF COL_LENGTH(N'{0}', N'{1}') IS NULL ALTER TABLE [{0}] ADD [{1}] {2} NULL;", table, column, type).AppendLine();
            }
            // Nothing is executed when the template already has every field.
            if (sql.Length > 0)
                SqlHelper.ExecuteNonQuery(sql.ToString(), ConnectionString, 900);
        }

        /// <summary>
        /// Creates (or replaces) the SQL functions the reports over the book use.
        /// </summary>
        public virtual void VerifyDefaultFunctions()
        {
            // CREATE FUNCTION must be the first statement of its batch in SQL Server, so the drop
            // goes in its own call first.
            SqlHelper.ExecuteNonQuery(string.Format("IF OBJECT_ID(N'{0}', N'FN') IS NOT NULL DROP FUNCTION {0};", MesNumeroFunction), ConnectionString);
            // Names are trimmed and upper-cased before matching, so ' marzo ' gives 3. Any other
            // text, NULL included, gives 0.
            SqlHelper.ExecuteNonQuery("CREATE FUNCTION " + MesNumeroFunction + " (@Mes NVARCHAR(20)) RETURNS INT AS BEGIN " +
                "RETURN CASE UPPER(LTRIM(RTRIM(@Mes))) WHEN 'ENERO' THEN 1 WHEN 'FEBRERO' THEN 2 WHEN 'MARZO' THEN 3 WHEN 'ABRIL' THEN 4 WHEN 'MAYO' THEN 5 " +
                "WHEN 'JUNIO' THEN 6 WHEN 'JULIO' THEN 7 WHEN 'AGOSTO' THEN 8 WHEN 'SEPTIEMBRE' THEN 9 WHEN 'OCTUBRE' THEN 10 WHEN 'NOVIEMBRE' THEN 11 " +
                "WHEN 'DICIEMBRE' THEN 12 ELSE 0 END END", ConnectionString);
        }

        #region Reportes

        public virtual int GetOrCreateResumenMensual()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            // ISNULL(Cancelado, 0) = 0 counts an unset flag as not cancelled. An empty or NULL
            // @ORIGEN takes every origin. @MES is compared with the month's name as stored.
            return Report("ResumenMensual_Guardata", "Resumen mensual de comprobantes",
                string.Format("SELECT M.{1} AS Origen, M.{2} AS TipoComprobante, COUNT(*) AS Comprobantes, SUM(M.{3}) AS Subtotal, SUM(M.{4}) AS Descuento, SUM(M.{5}) AS Iva, SUM(M.{6}) AS Total " +
                    "FROM [{0}] M WHERE M.NUM_DOC > 0 AND ISNULL(M.{7}, 0) = 0 AND M.{8} = @ANIO AND M.{9} = @MES AND (ISNULL(@ORIGEN, '') = '' OR M.{1} = @ORIGEN) GROUP BY M.{1}, M.{2} ORDER BY M.{1}, M.{2}",
                    MasterTable(), F.Origen, F.TipoComprobante, F.Subtotal, F.Descuento, F.Iva, F.Total, F.Cancelado, F.Año, F.Mes),
                Question("@ANIO", "Año", "NUMERO"), Question("@MES", "Mes", "TEXTO"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        public virtual int GetOrCreateResumenAnual()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            // Months are grouped by name but ordered by their number, so Enero comes before Abril.
            // A name the function does not know sorts first, with 0.
            return Report("ResumenAnual_Guardata", "Resumen anual de comprobantes",
                string.Format("SELECT M.{1} AS Mes, COUNT(*) AS Comprobantes, SUM(M.{2}) AS Subtotal, SUM(M.{3}) AS Iva, SUM(M.{4}) AS Total " +
                    "FROM [{0}] M WHERE M.NUM_DOC > 0 AND ISNULL(M.{5}, 0) = 0 AND M.{6} = @ANIO AND (ISNULL(@ORIGEN, '') = '' OR M.{7} = @ORIGEN) GROUP BY M.{1} ORDER BY {8}(M.{1})",
                    MasterTable(), F.Mes, F.Subtotal, F.Iva, F.Total, F.Cancelado, F.Año, F.Origen, MesNumeroFunction),
                Question("@ANIO", "Año", "NUMERO"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        public virtual int GetOrCreateResumenMensualCancelados()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            // Only a flag of exactly 1 counts as cancelled here. A NULL flag is left out of this
            // report and counted as current in the others.
            return Report("ResumenMensualCancelados_Guardata", "Comprobantes cancelados del mes",
                string.Format("SELECT M.{1} AS UUID, M.{2} AS Serie, M.{3} AS Folio, M.{4} AS RFCEmisor, M.{5} AS RFCReceptor, M.{6} AS Total, M.{7} AS Origen " +
                    "FROM [{0}] M WHERE M.NUM_DOC > 0 AND ISNULL(M.{8}, 0) = 1 AND M.{9} = @ANIO AND M.{10} = @MES AND (ISNULL(@ORIGEN, '') = '' OR M.{7} = @ORIGEN) ORDER BY M.{2}, M.{3}",
                    MasterTable(), F.uuid, F.Serie, F.Folio, F.RFCEmisor, F.RFCReceptor, F.Total, F.Origen, F.Cancelado, F.Año, F.Mes),
                Question("@ANIO", "Año", "NUMERO"), Question("@MES", "Mes", "TEXTO"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        /// <summary>
        /// The payments of the payment CFDI (tipo P) of a period.
        /// </summary>
        public virtual int GetOrCreateGetGenericPayments(int Satellite)
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            CLS_Pago.FieldNames P = new CLS_Pago.FieldNames();
            // CONVERT(DATE, ...) drops the time, so a payment at 18:30 on @FECHA_F still falls
            // inside. BETWEEN includes both ends.
            return Report(SatelliteName("Pagos", Satellite), "Pagos recibidos y emitidos",
                string.Format("SELECT M.{2} AS UUID, M.{3} AS Origen, M.{4} AS RFCEmisor, M.{5} AS RFCReceptor, P.{6} AS FechaPago, P.{7} AS FormaDePago, P.{8} AS Moneda, P.{9} AS Monto, P.{10} AS NumOperacion " +
                    "FROM [{0}] M INNER JOIN [{1}] P ON P.{11} = M.NUM_DOC AND P.NUM_DOC > 0 WHERE M.NUM_DOC > 0 AND ISNULL(M.{12}, 0) = 0 AND CONVERT(DATE, P.{6}) BETWEEN @FECHA_I AND @FECHA_F ORDER BY P.{6}",
                    MasterTable(), Table(CLS_ComplementosPagosDAL.m_BookName2), F.uuid, F.Origen, F.RFCEmisor, F.RFCReceptor, P.FechaPago, P.FormaDePagoP, P.MonedaP, P.Monto, P.NumOperacion, P.OperacionId, F.Cancelado),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        /// <summary>
        /// The documents each payment of a period pays, with the balance left.
        /// </summary>
        public virtual int CreateReportComprobantes_de_Pago()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            CLS_Pago.FieldNames P = new CLS_Pago.FieldNames();
            return Report("Comprobantes_de_Pago_Guardata", "Comprobantes de pago y documentos pagados",
                string.Format("SELECT M.{3} AS UUIDPago, M.{4} AS Origen, P.{5} AS FechaPago, P.{6} AS Monto, D.IdDocumento, D.Serie, D.Folio, D.NumParcialidad, D.ImpSaldoAnt, D.ImpPagado, D.ImpSaldoInsoluto " +
                    "FROM [{0}] M INNER JOIN [{1}] P ON P.{7} = M.NUM_DOC AND P.NUM_DOC > 0 INNER JOIN [{2}] D ON D.OperacionId = P.NUM_DOC AND D.NUM_DOC > 0 " +
                    "WHERE M.NUM_DOC > 0 AND CONVERT(DATE, P.{5}) BETWEEN @FECHA_I AND @FECHA_F ORDER BY P.{5}, M.{3}",
                    MasterTable(), Table(CLS_ComplementosPagosDAL.m_BookName2), Table(CLS_ComplementosPagosDAL.m_BookName3), F.uuid, F.Origen, P.FechaPago, P.Monto, P.OperacionId),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        /// <summary>
        /// The payroll receipts of a year whose payroll key appears more than once.
        /// </summary>
        public virtual int GetOrCreateGetGenericRecibosDuplicados(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante, CLS_ReciboInfo.FieldNames Recibo)
        {
            // These names put the satellite first instead of following SatelliteName, and any
            // Satellite other than 0 gets the AuditaNET name. A payroll key counts as repeated
            // across every year, cancelled receipts included, but only receipts of @ANIO are
            // listed.
            return Report(Satellite == 0 ? "Guardata_RecibosDuplicados" : "AuditaNET_RecibosDuplicados", "Recibos de nómina duplicados",
                string.Format("SELECT R.{2} AS ClaveNomina, R.{3} AS UUID, R.{4} AS RFCReceptor, R.{5} AS NombreReceptor, R.{6} AS FechaPago, M.{7} AS Total, M.{8} AS Cancelado " +
                    "FROM [{1}] R INNER JOIN [{0}] M ON M.{9} = R.{3} AND M.NUM_DOC > 0 WHERE R.NUM_DOC > 0 AND M.{10} = @ANIO " +
                    "AND R.{2} IN (SELECT R2.{2} FROM [{1}] R2 WHERE R2.NUM_DOC > 0 GROUP BY R2.{2} HAVING COUNT(*) > 1) ORDER BY R.{2}, R.{6}",
                    MasterTable(), Table(CLS_ReciboDAL.m_BookName), Recibo.ClaveNomina, Recibo.UUID, Recibo.RFCReceptor, Recibo.NombreReceptor, Recibo.FechaPago, Datos.Total, Datos.Cancelado, Datos.uuid, Datos.Año),
                Question("@ANIO", "Año", "NUMERO"));
        }

        /// <summary>
        /// The payroll receipts of a month, one row each, to be taken to Excel.
        /// </summary>
        public virtual int GetOrCreateGetGenericGetNominaExcel(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante, CLS_ReciboInfo.FieldNames Recibo)
        {
            return Report(Satellite == 0 ? "Guardata_NomiExcel" : "AuditaNET_NomiExcel", "Recibos de nómina",
                string.Format("SELECT R.{2} AS UUID, R.{3} AS RFCEmisor, R.{4} AS RFCReceptor, R.{5} AS NombreReceptor, R.{6} AS NumEmpleado, R.{7} AS FechaPago, R.{8} AS FechaInicialPago, R.{9} AS FechaFinalPago, " +
                    "R.{10} AS TotalPercepciones, R.{11} AS TotalDeducciones, R.{12} AS TotalOtrosPagos, M.{13} AS Total " +
                    "FROM [{1}] R INNER JOIN [{0}] M ON M.{14} = R.{2} AND M.NUM_DOC > 0 WHERE R.NUM_DOC > 0 AND ISNULL(M.{15}, 0) = 0 AND M.{16} = @ANIO AND M.{17} = @MES ORDER BY R.{5}, R.{7}",
                    MasterTable(), Table(CLS_ReciboDAL.m_BookName), Recibo.UUID, Recibo.RFCEmisor, Recibo.RFCReceptor, Recibo.NombreReceptor, Recibo.NumEmpleado, Recibo.FechaPago, Recibo.FechaInicialPago,
                    Recibo.FechaFinalPago, Recibo.TotalPercepciones, Recibo.TotalDeducciones, Recibo.TotalOtrosPagos, Datos.Total, Datos.uuid, Datos.Cancelado, Datos.Año, Datos.Mes),
                Question("@ANIO", "Año", "NUMERO"), Question("@MES", "Mes", "TEXTO"));
        }

        /// <summary>
        /// The payments received from suppliers or clients (Origen) in a period, with the
        /// documents they pay.
        /// </summary>
        public virtual int GetOrCreateGenericPagosProveedoresClientes(int Satellite, string Origen, CLS_gMaestraInfo.FieldNames Datos, CLS_Pago.FieldNames Pago, CLS_DoctoRelacionado.FieldNames DoctoRelacionado)
        {
            // Origen enters the SQL as a literal with its quotes doubled (a'b becomes 'a''b'). It
            // also enters the report's name, so each origin gets its own report. The LEFT JOIN
            // keeps a payment with no related documents as one row with empty document columns.
            return Report(SatelliteName("Pagos" + Origen, Satellite), "Pagos de " + Origen,
                string.Format("SELECT M.{3} AS UUIDPago, M.{4} AS RFCEmisor, M.{5} AS RazonSocialEmisor, M.{6} AS RFCReceptor, P.{7} AS FechaPago, P.{8} AS FormaDePago, P.{9} AS Moneda, P.{10} AS Monto, " +
                    "D.{11} AS IdDocumento, D.{12} AS NumParcialidad, D.{13} AS ImpPagado, D.{14} AS ImpSaldoInsoluto " +
                    "FROM [{0}] M INNER JOIN [{1}] P ON P.{15} = M.NUM_DOC AND P.NUM_DOC > 0 LEFT JOIN [{2}] D ON D.{16} = P.NUM_DOC AND D.NUM_DOC > 0 " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{17}, 0) = 0 AND M.{18} = '{19}' AND CONVERT(DATE, P.{7}) BETWEEN @FECHA_I AND @FECHA_F ORDER BY P.{7}, M.{3}",
                    MasterTable(), Table(CLS_ComplementosPagosDAL.m_BookName2), Table(CLS_ComplementosPagosDAL.m_BookName3), Datos.uuid, Datos.RFCEmisor, Datos.RazonSocialEmisor, Datos.RFCReceptor,
                    Pago.FechaPago, Pago.FormaDePagoP, Pago.MonedaP, Pago.Monto, DoctoRelacionado.IdDocumento, DoctoRelacionado.NumParcialidad, DoctoRelacionado.ImpPagado, DoctoRelacionado.ImpSaldoInsoluto,
                    Pago.OperacionId, DoctoRelacionado.OperacionId, Datos.Cancelado, Datos.Origen, Origen.Replace("'", "''")),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        /// <summary>
        /// The invoices of suppliers or clients (Origen) of a period paid in parts (PPD), with what
        /// their payments paid and the balance left.
        /// </summary>
        public virtual int GetOrCreateGenericFacturasPagosProveedoresClientes(int Satellite, string Origen, CLS_gMaestraInfo.FieldNames Datos, CLS_Pago.FieldNames Pago, CLS_DoctoRelacionado.FieldNames DoctoRelacionado)
        {
            // Payments are matched to the invoice by its UUID (IdDocumento). For example, a Total
            // of 1000 paid in parts of 300 and 200 gives Pagado 500 and Saldo 500. With no
            // payment, Pagado is 0 and Saldo is the whole Total.
            return Report(SatelliteName("FacturasPagos" + Origen, Satellite), "Facturas y sus pagos de " + Origen,
                string.Format("SELECT M.{2} AS UUID, M.{3} AS Serie, M.{4} AS Folio, M.{5} AS RFCEmisor, M.{6} AS RFCReceptor, M.{7} AS FechaFacturacion, M.{8} AS Total, " +
                    "ISNULL(SUM(D.{9}), 0) AS Pagado, M.{8} - ISNULL(SUM(D.{9}), 0) AS Saldo " +
                    "FROM [{0}] M LEFT JOIN [{1}] D ON D.{10} = M.{2} AND D.NUM_DOC > 0 " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{11}, 0) = 0 AND M.{12} = '{13}' AND M.{14} = 'PPD' AND CONVERT(DATE, M.{7}) BETWEEN @FECHA_I AND @FECHA_F " +
                    "GROUP BY M.{2}, M.{3}, M.{4}, M.{5}, M.{6}, M.{7}, M.{8} ORDER BY M.{7}",
                    MasterTable(), Table(CLS_ComplementosPagosDAL.m_BookName3), Datos.uuid, Datos.Serie, Datos.Folio, Datos.RFCEmisor, Datos.RFCReceptor, Datos.FechaFacturacion, Datos.Total,
                    DoctoRelacionado.ImpPagado, DoctoRelacionado.IdDocumento, Datos.Cancelado, Datos.Origen, Origen.Replace("'", "''"), Datos.MetodoDePago),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        public virtual int GetOrCreateResumenAnualPagosG()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            CLS_Pago.FieldNames P = new CLS_Pago.FieldNames();
            // Year and month come from the payment date, not from the master's Año and Mes, so a
            // payment falls in the month it was made.
            return Report("ResumenAnualPagos_Guardata", "Resumen anual de pagos",
                string.Format("SELECT MONTH(P.{2}) AS Mes, COUNT(*) AS Pagos, SUM(CONVERT(DECIMAL(18, 4), P.{3})) AS Monto " +
                    "FROM [{0}] M INNER JOIN [{1}] P ON P.{4} = M.NUM_DOC AND P.NUM_DOC > 0 WHERE M.NUM_DOC > 0 AND ISNULL(M.{5}, 0) = 0 AND YEAR(P.{2}) = @ANIO " +
                    "AND (ISNULL(@ORIGEN, '') = '' OR M.{6} = @ORIGEN) GROUP BY MONTH(P.{2}) ORDER BY MONTH(P.{2})",
                    MasterTable(), Table(CLS_ComplementosPagosDAL.m_BookName2), P.FechaPago, P.Monto, P.OperacionId, F.Cancelado, F.Origen),
                Question("@ANIO", "Año", "NUMERO"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        /// <summary>
        /// The CFDI whose ids (NUM_DOC) come joined with commas, with their invoice header: the data
        /// of the printed format.
        /// </summary>
        public virtual int GerCreateGenericComprobantes(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            // dbo.String_Split must exist in the database. An @IDS of '12, 15,,20' selects 12, 15
            // and 20, with blank pieces filtered out. A piece that is not a number makes the query
            // fail. The LEFT JOIN keeps a CFDI that has no invoice header.
            return Report(SatelliteName("GetComprobantes", Satellite), "Comprobantes",
                string.Format("SELECT M.*, C.Serie AS SerieFactura, C.Folio AS FolioFactura, C.EmisorRazonSocial, C.ReceptorRazonSocial, C.ReceptorUsoCFDI, C.{2} AS TipoRelacion, C.{3} AS UUIDsRelacionados " +
                    "FROM [{0}] M LEFT JOIN [{1}] C ON C.{4} = M.NUM_DOC AND C.NUM_DOC > 0 WHERE M.NUM_DOC > 0 AND M.NUM_DOC IN (SELECT CONVERT(INT, value) FROM dbo.String_Split(@IDS, ',') WHERE LTRIM(value) <> '') ORDER BY M.NUM_DOC",
                    MasterTable(), Table(CLS_gComprobanteDAL.m_BookName), Comprobante.CfdiRelacionadoTipoRelacion, Comprobante.CfdiRelacionadoUUID, Comprobante.IdgMaestra),
                Question("@IDS", "Comprobantes", "TEXTO"));
        }

        public virtual int GetOrCreateGetReporteFacturasDetallado(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante, CLS_gComprobanteDetalleInfo.FieldNames Detalle)
        {
            // @ORIGEN is compared directly here, with no empty-means-all rule.
            return Report(SatelliteName("ReporteFacturasDetallado", Satellite), "Facturas con sus conceptos",
                string.Format("SELECT M.{3} AS UUID, M.{4} AS Serie, M.{5} AS Folio, M.{6} AS FechaFacturacion, M.{7} AS RFCEmisor, M.{8} AS RFCReceptor, " +
                    "D.{9} AS NoIdentificacion, D.{10} AS Descripcion, D.{11} AS Cantidad, D.{12} AS ValorUnitario, D.{13} AS Importe " +
                    "FROM [{0}] M INNER JOIN [{1}] C ON C.{14} = M.NUM_DOC AND C.NUM_DOC > 0 INNER JOIN [{2}] D ON D.{15} = C.NUM_DOC AND D.NUM_DOC > 0 " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{16}, 0) = 0 AND M.{17} = @ORIGEN AND CONVERT(DATE, M.{6}) BETWEEN @FECHA_I AND @FECHA_F ORDER BY M.{6}, M.{3}",
                    MasterTable(), Table(CLS_gComprobanteDAL.m_BookName), DetailTable(), Datos.uuid, Datos.Serie, Datos.Folio, Datos.FechaFacturacion, Datos.RFCEmisor,
                    Datos.RFCReceptor, Detalle.NoIdentificacion, Detalle.Descripcion, Detalle.Cantidad, Detalle.ValorUnitario, Detalle.Importe, Comprobante.IdgMaestra, Detalle.IdComprobante, Datos.Cancelado, Datos.Origen),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        public virtual int GetOrCreateGetReporteFacturasResumen(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            return Report(SatelliteName("ReporteFacturasResumen", Satellite), "Facturas",
                string.Format("SELECT M.{1} AS UUID, M.{2} AS Serie, M.{3} AS Folio, M.{4} AS FechaFacturacion, M.{5} AS RFCEmisor, M.{6} AS RazonSocialEmisor, M.{7} AS RFCReceptor, M.{8} AS RazonSocialReceptor, " +
                    "M.{9} AS Subtotal, M.{10} AS Iva, M.{11} AS Total, M.{12} AS Moneda " +
                    "FROM [{0}] M WHERE M.NUM_DOC > 0 AND ISNULL(M.{13}, 0) = 0 AND M.{14} = @ORIGEN AND CONVERT(DATE, M.{4}) BETWEEN @FECHA_I AND @FECHA_F ORDER BY M.{4}, M.{1}",
                    MasterTable(), Datos.uuid, Datos.Serie, Datos.Folio, Datos.FechaFacturacion, Datos.RFCEmisor, Datos.RazonSocialEmisor, Datos.RFCReceptor, Datos.RazonSocialReceptor,
                    Datos.Subtotal, Datos.Iva, Datos.Total, Datos.Moneda, Datos.Cancelado, Datos.Origen),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        /// <summary>
        /// The _100 reports list every party or product by total. The 80-20 ones add the Pareto
        /// columns from ParetoOf.
        /// </summary>
        public virtual int GetOrCreateGetReporteGetVentasCliente_100(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            return Report(SatelliteName("GetVentasCliente", Satellite), "Ventas por cliente", ByParty(Datos, "Clientes", Datos.RFCReceptor, Datos.RazonSocialReceptor, false),
                Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateGetReporteGetComprasProveedor_100(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            return Report(SatelliteName("GetComprasProveedor", Satellite), "Compras por proveedor", ByParty(Datos, "Proveedores", Datos.RFCEmisor, Datos.RazonSocialEmisor, false),
                Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateReportVentasCliente8020Generic(int Satellite, CLS_gMaestraInfo.FieldNames Datos)
        {
            return Report(SatelliteName("GetVentasCliente80-20", Satellite), "Ventas por cliente 80-20", ByParty(Datos, "Clientes", Datos.RFCReceptor, Datos.RazonSocialReceptor, true),
                Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateReportComprasProveedores8020Generic(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            return Report(SatelliteName("GetComprasProveedor80-20", Satellite), "Compras por proveedor 80-20", ByParty(Datos, "Proveedores", Datos.RFCEmisor, Datos.RazonSocialEmisor, true),
                Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateGetReporteGetComprasProducto_100(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante, CLS_gComprobanteDetalleInfo.FieldNames Detalle)
        {
            return Report(SatelliteName("GetComprasProducto", Satellite), "Compras por producto", ByProduct(Datos, Detalle, "Proveedores", false), Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateGetReporteGetVentasProducto_100(int Satellite, CLS_gMaestraInfo.FieldNames Datos)
        {
            return Report(SatelliteName("GetVentasProducto", Satellite), "Ventas por producto", ByProduct(Datos, new CLS_gComprobanteDetalleInfo.FieldNames(), "Clientes", false), Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateReportComprasProductos8020Generic(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante, CLS_gComprobanteDetalleInfo.FieldNames Detalle)
        {
            return Report(SatelliteName("GetComprasProducto80-20", Satellite), "Compras por producto 80-20", ByProduct(Datos, Detalle, "Proveedores", true), Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateReportVentasProducto8020Generic(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteDetalleInfo.FieldNames Detalle)
        {
            return Report(SatelliteName("GetVentasProducto80-20", Satellite), "Ventas por producto 80-20", ByProduct(Datos, Detalle, "Clientes", true), Question("@ANIO", "Año", "NUMERO"));
        }

        /// <summary>
        /// The invoices of a year that share issuer, series and folio with another.
        /// </summary>
        public virtual int GetOrCreateGetReporteGetFacturasDuplicadas(int Satellite, CLS_gMaestraInfo.FieldNames Datos)
        {
            // NULL series or folios group together in the subquery, but NULL = NULL is not true in
            // a join, so both sides go through ISNULL. This also treats a NULL series and an empty
            // one as the same.
            return Report(SatelliteName("GetFacturasDuplicadas", Satellite), "Facturas duplicadas",
                string.Format("SELECT M.{1} AS RFCEmisor, M.{2} AS Serie, M.{3} AS Folio, M.{4} AS UUID, M.{5} AS FechaFacturacion, M.{6} AS Total FROM [{0}] M " +
                    "INNER JOIN (SELECT {1}, {2}, {3} FROM [{0}] WHERE NUM_DOC > 0 AND ISNULL({7}, 0) = 0 AND {8} = @ANIO GROUP BY {1}, {2}, {3} HAVING COUNT(*) > 1) X " +
                    "ON X.{1} = M.{1} AND ISNULL(X.{2}, '') = ISNULL(M.{2}, '') AND ISNULL(X.{3}, '') = ISNULL(M.{3}, '') " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{7}, 0) = 0 AND M.{8} = @ANIO ORDER BY M.{1}, M.{2}, M.{3}",
                    MasterTable(), Datos.RFCEmisor, Datos.Serie, Datos.Folio, Datos.uuid, Datos.FechaFacturacion, Datos.Total, Datos.Cancelado, Datos.Año),
                Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateGetReporteVentasAnualGeneric(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            return Report(SatelliteName("GetVentasAnual", Satellite), "Ventas anuales por mes", ByMonth(Datos, "Clientes"), Question("@ANIO", "Año", "NUMERO"));
        }

        public virtual int GetOrCreateGetReporteComprasAnualGeneric(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante)
        {
            return Report(SatelliteName("GetComprasAnual", Satellite), "Compras anuales por mes", ByMonth(Datos, "Proveedores"), Question("@ANIO", "Año", "NUMERO"));
        }

        /// <summary>
        /// Income (clients) against expenses (suppliers) of each month of a year.
        /// </summary>
        public virtual int GetOrCreateReportIngresosVsEgresosGeneric(int Satellite)
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            // Ingresos sums the Subtotal of clients' CFDI and Egresos that of suppliers'. For
            // example, 1000 from clients and 400 from suppliers give a Diferencia of 600. Both
            // type spellings, 'I' and 'ingreso', are taken.
            return Report(SatelliteName("IngresoVsEgresoAnual", Satellite), "Ingresos contra egresos",
                string.Format("SELECT M.{1} AS Mes, SUM(CASE WHEN M.{2} = 'Clientes' THEN M.{3} ELSE 0 END) AS Ingresos, SUM(CASE WHEN M.{2} = 'Proveedores' THEN M.{3} ELSE 0 END) AS Egresos, " +
                    "SUM(CASE WHEN M.{2} = 'Clientes' THEN M.{3} ELSE -M.{3} END) AS Diferencia FROM [{0}] M " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{4}, 0) = 0 AND M.{5} = @ANIO AND M.{2} IN ('Clientes', 'Proveedores') AND M.{6} IN ('I', 'ingreso') GROUP BY M.{1} ORDER BY {7}(M.{1})",
                    MasterTable(), F.Mes, F.Origen, F.Subtotal, F.Cancelado, F.Año, F.TipoComprobante, MesNumeroFunction),
                Question("@ANIO", "Año", "NUMERO"));
        }

        /// <summary>
        /// What each product sold or bought (Origen) in each month of a year.
        /// </summary>
        public virtual int GetOrCreateReportProductsAnual2Generic(int Satellite, CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteInfo.FieldNames Comprobante, CLS_gComprobanteDetalleInfo.FieldNames Detalle)
        {
            // This builds one column per month by number: Marzo sums the Importe of lines whose
            // Mes maps to 3. Each column ends in ", " so the list sits right before the Total
            // column. A month name the function does not know counts only in Total.
            StringBuilder months = new StringBuilder();
            string[] names = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
            for (int i = 0; i < names.Length; i++)
                months.AppendFormat("SUM(CASE WHEN {0}(M.{1}) = {2} THEN D.{3} ELSE 0 END) AS {4}, ", MesNumeroFunction, Datos.Mes, i + 1, Detalle.Importe, names[i]);
            return Report(SatelliteName("GetProductosAnual2", Satellite), "Productos por mes",
                string.Format("SELECT D.{3} AS NoIdentificacion, MAX(D.{4}) AS Descripcion, {5}SUM(D.{6}) AS Total " +
                    "FROM [{0}] M INNER JOIN [{1}] C ON C.{7} = M.NUM_DOC AND C.NUM_DOC > 0 INNER JOIN [{2}] D ON D.{8} = C.NUM_DOC AND D.NUM_DOC > 0 " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{9}, 0) = 0 AND M.{10} = @ANIO AND M.{11} = @ORIGEN GROUP BY D.{3} ORDER BY SUM(D.{6}) DESC",
                    MasterTable(), Table(CLS_gComprobanteDAL.m_BookName), DetailTable(), Detalle.NoIdentificacion, Detalle.Descripcion, months, Detalle.Importe,
                    Comprobante.IdgMaestra, Detalle.IdComprobante, Datos.Cancelado, Datos.Año, Datos.Origen),
                Question("@ANIO", "Año", "NUMERO"), Question("@ORIGEN", "Origen", "TEXTO"));
        }

        /// <summary>
        /// The cube of the yearly totals of each client and supplier (ResumenAnualClientSupplier):
        /// its report and the OLAP cube over it.
        /// </summary>
        public virtual int GetCreateClientSupplierCube(int Satellite, CLS_gMaestraInfo.FieldNames Datos)
        {
            string name = SatelliteName("ResumenAnualClientSupplier", Satellite);
            // RFC and RazonSocial are the receiver's for clients and the issuer's for suppliers.
            // The CASE is repeated in GROUP BY because SQL Server cannot group by a column alias.
            int reportId = Report(name, "Resumen anual de clientes y proveedores",
                string.Format("SELECT M.{1} AS Origen, CASE WHEN M.{1} = 'Clientes' THEN M.{2} ELSE M.{3} END AS RFC, CASE WHEN M.{1} = 'Clientes' THEN M.{4} ELSE M.{5} END AS RazonSocial, " +
                    "M.{6} AS Anio, M.{7} AS Mes, COUNT(*) AS Comprobantes, SUM(M.{8}) AS Subtotal, SUM(M.{9}) AS Total FROM [{0}] M " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{10}, 0) = 0 AND M.{1} IN ('Clientes', 'Proveedores') AND M.{6} = @ANIO " +
                    "GROUP BY M.{1}, CASE WHEN M.{1} = 'Clientes' THEN M.{2} ELSE M.{3} END, CASE WHEN M.{1} = 'Clientes' THEN M.{4} ELSE M.{5} END, M.{6}, M.{7}",
                    MasterTable(), Datos.Origen, Datos.RFCReceptor, Datos.RFCEmisor, Datos.RazonSocialReceptor, Datos.RazonSocialEmisor, Datos.Año, Datos.Mes, Datos.Subtotal, Datos.Total, Datos.Cancelado),
                Question("@ANIO", "Año", "NUMERO"));
            CLS_OLAPCube cubeBAL = new CLS_OLAPCube { ConnectionString = ConnectionString };
            // The report goes through Report on every call, but the cube is saved only once per
            // name. An existing cube's id is returned as it is.
            List<CLS_OLAPCubeInfo> cubes = cubeBAL.FindBy(new CLS_OLAPCubeInfo { Name = name });
            if (cubes != null && cubes.Count > 0)
                return cubes[0].Id;
            return cubeBAL.Save(new CLS_OLAPCubeInfo { Name = name, Description = "Resumen anual de clientes y proveedores", ReportSourceId = reportId, AllowExportExcel = true, AllowPrintPreview = true });
        }

        /// <summary>
        /// The report behind the dashboard eDash_EmpresaVsSATAnual: for each month of a year and
        /// each origin asked (joined with commas), the CFDI in the company's books against those
        /// SAT's viewers hold.
        /// </summary>
        public virtual int GetOrCreateReportDashBoardEmpresasVsSATAnual()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            // An @ORIGENES such as 'Clientes, Proveedores' is split and each piece trimmed. The
            // company side is grouped by month number, so the viewers' Mes must hold numbers to
            // match. The LEFT JOIN gives 0 to months with no SAT rows, and CFDI SAT marks as
            // cancelled are left out.
            return Report("DashBoardEmpresasVsSATAnual_Guardata", "Empresa contra SAT anual",
                string.Format("SELECT E.Origen, E.Mes, E.Comprobantes AS ComprobantesEmpresa, E.Total AS TotalEmpresa, ISNULL(S.Comprobantes, 0) AS ComprobantesSAT, ISNULL(S.Total, 0) AS TotalSAT " +
                    "FROM (SELECT M.{2} AS Origen, {3}(M.{4}) AS Mes, COUNT(*) AS Comprobantes, SUM(M.{5}) AS Total FROM [{0}] M " +
                    "WHERE M.NUM_DOC > 0 AND ISNULL(M.{6}, 0) = 0 AND M.{7} = @ANIO AND M.{2} IN (SELECT LTRIM(RTRIM(value)) FROM dbo.String_Split(@ORIGENES, ',')) GROUP BY M.{2}, {3}(M.{4})) E " +
                    "LEFT JOIN (SELECT V.Origen, V.Mes, COUNT(*) AS Comprobantes, SUM(V.Total) AS Total FROM [{1}] V WHERE V.NUM_DOC > 0 AND V.Anio = @ANIO AND V.Estatus <> 'Cancelado' GROUP BY V.Origen, V.Mes) S " +
                    "ON S.Origen = E.Origen AND S.Mes = E.Mes ORDER BY E.Origen, E.Mes",
                    MasterTable(), Table(CLS_VisoresSATDataBAL.BookName), F.Origen, MesNumeroFunction, F.Mes, F.Total, F.Cancelado, F.Año),
                Question("@ANIO", "Año", "NUMERO"), Question("@ORIGENES", "Origenes", "TEXTO"), Question("@USUARIO", "Usuario", "TEXTO"));
        }

        /// <summary>
        /// How many CFDI of each origin and type the books took in a period, and their totals.
        /// </summary>
        public virtual int GetOrCreateResumenOperacion()
        {
            CLS_gMaestraInfo.FieldNames F = gMaestraDAL.FieldName;
            // Current and cancelled CFDI are counted apart, but Total sums only current ones. A
            // flag other than 0, 1 or NULL falls in neither count.
            return Report("ResumenOperacion_Guardata", "Resumen de la operación",
                string.Format("SELECT M.{1} AS Origen, M.{2} AS TipoComprobante, SUM(CASE WHEN ISNULL(M.{3}, 0) = 0 THEN 1 ELSE 0 END) AS Vigentes, SUM(CASE WHEN ISNULL(M.{3}, 0) = 1 THEN 1 ELSE 0 END) AS Cancelados, " +
                    "SUM(CASE WHEN ISNULL(M.{3}, 0) = 0 THEN M.{4} ELSE 0 END) AS Total FROM [{0}] M WHERE M.NUM_DOC > 0 AND CONVERT(DATE, M.{5}) BETWEEN @FECHA_I AND @FECHA_F " +
                    "GROUP BY M.{1}, M.{2} ORDER BY M.{1}, M.{2}", MasterTable(), F.Origen, F.TipoComprobante, F.Cancelado, F.Total, F.FechaFacturacion),
                Question("@FECHA_I", "Fecha Inicio", "FECHA"), Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        /// <summary>
        /// The CFDI of an origin of a year grouped by their other party; with Pareto, each party's
        /// share, the running share and its class (A up to 80 %, B after).
        /// </summary>
        private string ByParty(CLS_gMaestraInfo.FieldNames Datos, string Origen, string RFC, string RazonSocial, bool Pareto)
        {
            // Total here sums each CFDI's Subtotal, not its Total.
            string totals = string.Format("SELECT M.{1} AS RFC, MAX(M.{2}) AS RazonSocial, COUNT(*) AS Comprobantes, SUM(M.{3}) AS Total FROM [{0}] M " +
                "WHERE M.NUM_DOC > 0 AND ISNULL(M.{4}, 0) = 0 AND M.{5} = @ANIO AND M.{6} = '{7}' GROUP BY M.{1}",
                MasterTable(), RFC, RazonSocial, Datos.Subtotal, Datos.Cancelado, Datos.Año, Datos.Origen, Origen);
            return Pareto ? ParetoOf(totals) : totals + " ORDER BY Total DESC";
        }

        /// <summary>
        /// The lines of the invoices of an origin of a year grouped by product, as ByParty.
        /// </summary>
        private string ByProduct(CLS_gMaestraInfo.FieldNames Datos, CLS_gComprobanteDetalleInfo.FieldNames Detalle, string Origen, bool Pareto)
        {
            string totals = string.Format("SELECT D.{3} AS NoIdentificacion, MAX(D.{4}) AS Descripcion, SUM(D.{5}) AS Cantidad, SUM(D.{6}) AS Total " +
                "FROM [{0}] M INNER JOIN [{1}] C ON C.IdgMaestra = M.NUM_DOC AND C.NUM_DOC > 0 INNER JOIN [{2}] D ON D.{7} = C.NUM_DOC AND D.NUM_DOC > 0 " +
                "WHERE M.NUM_DOC > 0 AND ISNULL(M.{8}, 0) = 0 AND M.{9} = @ANIO AND M.{10} = '{11}' GROUP BY D.{3}",
                MasterTable(), Table(CLS_gComprobanteDAL.m_BookName), DetailTable(), Detalle.NoIdentificacion, Detalle.Descripcion, Detalle.Cantidad, Detalle.Importe,
                Detalle.IdComprobante, Datos.Cancelado, Datos.Año, Datos.Origen, Origen);
            return Pareto ? ParetoOf(totals) : totals + " ORDER BY Total DESC";
        }

        /// <summary>
        /// Worked example: totals 50, 30 and 20 give Porcentaje 50, 30, 20 and Acumulado 50, 80,
        /// 100. The share before each row is then 0, 50 and 80, so the classes are A, A, B. Ties
        /// share one Acumulado, since each counts every row with a total as high. A zero grand
        /// total makes the shares NULL and the class B.
        /// </summary>
        private static string ParetoOf(string Totals)
        {
            // Running totals by correlated sums: SQL Server 2008 has no ordered window aggregates.
            return "WITH T AS (" + Totals + "), P AS (SELECT T.*, 100.0 * T.Total / NULLIF((SELECT SUM(A.Total) FROM T A), 0) AS Porcentaje, " +
                "100.0 * (SELECT SUM(A.Total) FROM T A WHERE A.Total >= T.Total) / NULLIF((SELECT SUM(A.Total) FROM T A), 0) AS Acumulado FROM T) " +
                "SELECT P.*, CASE WHEN P.Acumulado - P.Porcentaje < 80 THEN 'A' ELSE 'B' END AS Clase FROM P ORDER BY P.Total DESC";
        }

        private string ByMonth(CLS_gMaestraInfo.FieldNames Datos, string Origen)
        {
            return string.Format("SELECT M.{1} AS Mes, COUNT(*) AS Comprobantes, SUM(M.{2}) AS Subtotal, SUM(M.{3}) AS Iva, SUM(M.{4}) AS Total FROM [{0}] M " +
                "WHERE M.NUM_DOC > 0 AND ISNULL(M.{5}, 0) = 0 AND M.{6} = @ANIO AND M.{7} = '{8}' GROUP BY M.{1} ORDER BY {9}(M.{1})",
                MasterTable(), Datos.Mes, Datos.Subtotal, Datos.Iva, Datos.Total, Datos.Cancelado, Datos.Año, Datos.Origen, Origen, MesNumeroFunction);
        }

        /// <summary>
        /// The report of a printed format (Name): the CFDI whose ids (NUM_DOC) come joined with
        /// commas, with the rows of the book that hang from each (LinkColumn the CFDI's NUM_DOC, or
        /// its UUID when LinkColumn is UUID).
        /// </summary>
        public virtual int GetOrCreateFormatPrint(string Name, string Description, string BookName, string LinkColumn)
        {
            // With LinkColumn UUID the book's rows match the CFDI's UUID; otherwise they match its
            // NUM_DOC. Either way LinkColumn names the book's column. The INNER JOIN leaves out a
            // CFDI with no rows in the book.
            string link = LinkColumn == "UUID" ? "M." + gMaestraDAL.FieldName.uuid : "M.NUM_DOC";
            return Report(Name, Description,
                string.Format("SELECT M.*, B.* FROM [{0}] M INNER JOIN [{1}] B ON B.[{2}] = {3} AND B.NUM_DOC > 0 " +
                    "WHERE M.NUM_DOC > 0 AND M.NUM_DOC IN (SELECT CONVERT(INT, value) FROM dbo.String_Split(@IDS, ',') WHERE LTRIM(value) <> '') ORDER BY M.NUM_DOC, B.NUM_DOC",
                    MasterTable(), Table(BookName), LinkColumn, link),
                Question("@IDS", "Comprobantes", "TEXTO"));
        }

        #endregion

        /// <summary>
        /// A report's name for the satellite: Name_Guardata (0), as Guardata.exe opens them, or Name
        /// (1), as AuditaNET.exe opens its own (GetVentasAnual, ResumenAnualClientSupplier).
        /// </summary>
        internal static string SatelliteName(string Name, int Satellite)
        {
            // Any Satellite other than 1 gets the suffix: ("Pagos", 0) gives Pagos_Guardata, while
            // ("Pagos", 1) gives Pagos.
            return Satellite == 1 ? Name : Name + "_Guardata";
        }

        internal static CLS_ReportQuestionInfo Question(string FilterName, string FilterPrompt, string FieldType)
        {
            // Every question is obligatory, compared with "=" and starts empty.
            return new CLS_ReportQuestionInfo { FilterName = FilterName, FilterPrompt = FilterPrompt, FieldType = FieldType, CompareOperator = "=", Obligatorio = true, DefaultValue = "" };
        }

        private int Report(string Name, string Description, string SQLStatement, params CLS_ReportQuestionInfo[] Questions)
        {
            return new CLS_ReportsDAL { ConnectionString = ConnectionString }.GetOrCreateReport(Name, SQLStatement, Questions.ToList(), Description);
        }

        private string MasterTable()
        {
            return Table(gMaestraDAL.BookName);
        }

        /// <summary>
        /// The table of the invoice lines' book, which the module's install verifies (VerifyFields)
        /// only after its reports: the book is made here first when it is missing.
        /// </summary>
        private string DetailTable()
        {
            new CLS_gComprobanteBAL { ConnectionString = ConnectionString }.VerifyDetailFields();
            return Table(CLS_gComprobanteDAL.m_DetailBookName);
        }

        /// <summary>
        /// The header table of the book; an exception when the book is not installed.
        /// </summary>
        private string Table(string BookName)
        {
            // The name is resolved on each call, so a book installed after this object was made is
            // still found.
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return table;
        }
    }
}
