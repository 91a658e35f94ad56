using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    /// <summary>
    /// Reconciles the ERP payments with the payment CFDI of the SAT: each paid invoice of a payment
    /// is looked for among the SAT's payments of that invoice, and its payment date, currency,
    /// amounts and counterpart are compared.
    /// </summary>
    public class CLS_PagoConciliado_BAL
    {
        private readonly CLS_PagoConciliado_DAL PagoConciliadoDAL = new CLS_PagoConciliado_DAL();

        public CLS_BackgroundCallBack CallBack { get; set; }

        /// <summary>
        /// Reconciles the ERP lines of the origin (C clientes, P proveedores) between the dates
        /// (yyyy-MM-dd, empty for no bound), of the counterpart RFC and of the line IdPago
        /// ("0" or empty: all); the payments the SAT lacks are kept too when
        /// GuardarNoEmitidos. Returns the invoices reconciled.
        /// </summary>
        public int ConciliarPagos(string FechaInicial, string FechaFinal, string Origen, string RFC, string IdPago, bool GuardarNoEmitidos)
        {
            CallBack?.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Verificando Pagos", MssgDet = "Obteniendo pagos del ERP" });
            int.TryParse(IdPago, out int idPago);
            DataTable lineas = PagoConciliadoDAL.GetLineasERP(FechaInicial, FechaFinal, Origen, RFC, idPago);
            if (lineas.Rows.Count == 0)
                return 0;

            CallBack?.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Verificando Pagos", MssgDet = "Obteniendo complementos de pago del SAT" });
            DataTable pagosSAT = PagoConciliadoDAL.GetPagosSAT(lineas.AsEnumerable().Select(r => Convert.ToString(r["UUIDFactura"])));
            string rfcEmpresa = new CLS_CompaniaBAL().GetCompaniaInfo()?.Rfc;

            DataTable conciliacion = Conciliar(lineas, pagosSAT, Origen, rfcEmpresa);
            if (!GuardarNoEmitidos)
            {
                foreach (DataRow row in conciliacion.Select("ExisteSAT = 'NO EXISTE'"))
                    conciliacion.Rows.Remove(row);
            }
            CallBack?.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Verificando Pagos", MssgDet = string.Format("Guardando {0} conciliaciones", conciliacion.Rows.Count) });
            PagoConciliadoDAL.Guardar(conciliacion);
            return conciliacion.Rows.Count;
        }

        /// <summary>
        /// The reconciliation of each ERP line (the columns of PagosERP) against the SAT's payments
        /// (GetPagosSAT): the payment of the same invoice whose UUID is the line's UUIDPago when it
        /// has one, else the one whose paid amount is nearest, a live one before a cancelled one.
        /// TipoError lists the fields that differ.
        /// </summary>
        public static DataTable Conciliar(DataTable LineasERP, DataTable PagosSAT, string Origen, string RFCEmpresa)
        {
            DataTable result = new DataTable(CLS_PagoConciliado_DAL.BookName);
            foreach (string column in CLS_PagoConciliado_DAL.Columns)
                result.Columns.Add(column, column == "PagoConciliadoManual" ? typeof(bool) : typeof(string));

            foreach (DataRow linea in LineasERP.Rows)
            {
                DataRow row = result.NewRow();
                foreach (var campo in new[] { "NoDocumentoPago", "OrigenComprobante", "RFCEmisor", "FechaPago", "FormaPago", "Moneda", "TipoCambio", "MontoPago",
                    "SeriePago", "FolioPago", "UUIDPago", "SerieFactura", "FolioFactura", "UUIDFactura", "Parcialidad", "ImportePagado" })
                    row[campo] = Text(linea, campo);
                row["Clave"] = Text(linea, "ClaveProveedor");
                row["RFC"] = Text(linea, "RFCProveedor");
                row["RazonSocial"] = Text(linea, "RazonSocialProveedor");
                row["PagoConciliadoManual"] = false;

                string uuidPago = Text(linea, "UUIDPago");
                double importePagado = Number(Text(linea, "ImportePagado"));
                DataRow pago = PagosSAT.AsEnumerable()
                    .Where(p => Same(Text(p, "UUIDFactura"), Text(linea, "UUIDFactura")) && (uuidPago.Length == 0 || Same(Text(p, "UUIDPagoSAT"), uuidPago)))
                    .OrderBy(p => Cancelado(p))
                    .ThenBy(p => Math.Abs(Number(Text(p, "ImportePagadoSAT")) - importePagado))
                    .FirstOrDefault();

                if (pago == null)
                {
                    row["ExisteSAT"] = "NO EXISTE";
                    row["ExisteEmpresa"] = "NO";
                    row["DatosCorrectos"] = "NO";
                    row["Mensajes"] = "No existe el complemento de pago en el SAT";
                    row["Errores"] = string.Empty;
                    row["TipoError"] = string.Empty;
                    result.Rows.Add(row);
                    continue;
                }

                foreach (var campo in new[] { "UUIDPagoSAT", "FechaPagoSAT", "RFCEmisorSAT", "RFCReceptorSAT", "NombreEmisorSAT", "MonedaSAT", "MontoPagoSAT", "ImportePagadoSAT" })
                    row[campo] = Text(pago, campo);
                row["ExisteSAT"] = "EXISTE";
                row["EstatusPagoSAT"] = Cancelado(pago) ? "CANCELADO" : "VIGENTE";
                // Supplier payments are issued to the company, customer payments by it.
                bool proveedor = Origen == "P";
                row["ExisteEmpresa"] = Same(proveedor ? Text(pago, "RFCReceptorSAT") : Text(pago, "RFCEmisorSAT"), RFCEmpresa) ? "SI" : "NO";

                List<string> diferencias = new List<string>();
                if (!Same(proveedor ? Text(pago, "RFCEmisorSAT") : Text(pago, "RFCReceptorSAT"), Text(linea, "RFCProveedor")))
                    diferencias.Add("RFC");
                if (!SameDate(Text(linea, "FechaPago"), Text(pago, "FechaPagoSAT")))
                    diferencias.Add("FechaPago");
                if (!Same(Text(linea, "Moneda"), Text(pago, "MonedaSAT")))
                    diferencias.Add("Moneda");
                if (Math.Abs(Number(Text(linea, "MontoPago")) - Number(Text(pago, "MontoPagoSAT"))) > 0.01)
                    diferencias.Add("MontoPago");
                if (Math.Abs(importePagado - Number(Text(pago, "ImportePagadoSAT"))) > 0.01)
                    diferencias.Add("ImportePagado");

                row["DatosCorrectos"] = diferencias.Count == 0 ? "SI" : "NO";
                row["TipoError"] = string.Join(",", diferencias);
                row["Errores"] = diferencias.Count == 0 ? string.Empty : "Diferencias en: " + string.Join(", ", diferencias);
                row["Mensajes"] = Cancelado(pago) ? "El complemento de pago está cancelado en el SAT"
                    : diferencias.Count == 0 ? "Conciliado" : "Conciliado con diferencias";
                result.Rows.Add(row);
            }
            return result;
        }

        private static string Text(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Row[Column].ToString().Trim() : string.Empty;
        }

        private static double Number(string Value)
        {
            return double.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double number) || double.TryParse(Value, out number) ? number : 0;
        }

        private static bool Same(string A, string B)
        {
            return string.Equals((A ?? string.Empty).Trim(), (B ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool SameDate(string A, string B)
        {
            return DateTime.TryParse(A, out DateTime a) && DateTime.TryParse(B, out DateTime b) ? a.Date == b.Date : Same(A, B);
        }

        private static bool Cancelado(DataRow Pago)
        {
            string value = Text(Pago, "Cancelado");
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The ERP payments of the origin whose payment CFDI the SAT does not have.
        /// </summary>
        public DataTable GetReportPagosERPNoEmitidos(string FechaInicial, string FechaFinal, string Origen)
        {
            return PagoConciliadoDAL.GetPagosNoEmitidos(FechaInicial, FechaFinal, Origen);
        }

        /// <summary>
        /// The ERP payments of the origin whose invoice the SAT does not have.
        /// </summary>
        public DataTable GetReportFacturasERPNoEmitidos(string Origen)
        {
            return PagoConciliadoDAL.GetFacturasNoEmitidas(Origen);
        }

        /// <summary>
        /// The reconciliation of the origin between the payment dates given.
        /// </summary>
        public DataTable GetReportPagosConciliados(string FechaInicial, string FechaFinal, string Origen)
        {
            return PagoConciliadoDAL.GetConciliacion(FechaInicial, FechaFinal, Origen);
        }
    }
}
