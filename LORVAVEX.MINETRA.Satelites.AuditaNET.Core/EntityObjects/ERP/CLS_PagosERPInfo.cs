namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    /// <summary>
    /// One line of an ERP payments layout (book PagosERP): the payment, who it is from or to, and
    /// the invoice it pays. OrigenComprobante is C (clientes) or P (proveedores).
    /// </summary>
    public class CLS_PagosERPInfo
    {
        public string Version { get; set; }
        public string RFCEmisor { get; set; }
        public string OrigenComprobante { get; set; }
        public string TipoComprobante { get; set; }
        public string NoDocumentoPago { get; set; }
        public string SeriePago { get; set; }
        public string FolioPago { get; set; }
        public string UUIDPago { get; set; }
        public string ClaveProveedor { get; set; }
        public string RFCProveedor { get; set; }
        public string RazonSocialProveedor { get; set; }
        /// <summary>
        /// Dates are kept as strings, and nothing in this class parses or checks their format.
        /// </summary>
        public string FechaPago { get; set; }
        public string FormaPago { get; set; }
        public string Moneda { get; set; }
        /// <summary>
        /// Amounts and exchange rates are double, so totals over many lines carry binary rounding.
        /// Compare them with a tolerance, not ==.
        /// </summary>
        public double TipoCambio { get; set; }
        public double MontoPago { get; set; }
        public string FechaRegistro { get; set; }
        public string SerieFactura { get; set; }
        public string FolioFactura { get; set; }
        public string UUIDFactura { get; set; }
        public string FechaFacturacion { get; set; }
        public string MonedaDR { get; set; }
        public double TipoCambioDR { get; set; }
        /// <summary>
        /// Parcialidad is text, so sorting by it puts "10" before "2".
        /// </summary>
        public string Parcialidad { get; set; }
        public double ImporteFactura { get; set; }
        public double ImportePagado { get; set; }
        public double SaldoFactura { get; set; }
        public string Departamento { get; set; }
        public string ReferenciaERP { get; set; }
        public string NombreArchivoOrigen { get; set; }
        /// <summary>
        /// HasError is a plain flag. Nothing in this class ties it to Observaciones.
        /// </summary>
        public bool HasError { get; set; }
        public string Observaciones { get; set; }
        public string MetodoPago { get; set; }
        public string Comentarios { get; set; }
        public string ObjetoImpDR { get; set; }
    }
}
