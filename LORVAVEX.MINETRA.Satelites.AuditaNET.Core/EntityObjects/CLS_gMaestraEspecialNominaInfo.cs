using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// A CFDI of the SAT master book (gMaestraSAT) as the payroll and transfer lists show it:
    /// Cancelado holds the label 'Vigente' or 'Cancelado' instead of the flag, and the row carries
    /// the cancellation, addenda and observation columns of the book.
    /// </summary>
    public class CLS_gMaestraEspecialNominaInfo
    {
        public int ID { get; set; }
        public int AgrupacionId { get; set; }
        public int Año { get; set; }
        public string Mes { get; set; }
        public string Cancelado { get; set; }
        public bool CanceladoContabilizado { get; set; }
        public string ClaveNomina { get; set; }
        public string TipoNomina { get; set; }
        public DateTime FechaFacturacion { get; set; }
        public DateTime FechaGeneracionPoliza { get; set; }
        public DateTime FechaPago { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public string Folio { get; set; }
        public string Serie { get; set; }
        public int IdPDF { get; set; }
        public string Informacion { get; set; }
        public bool IsValid { get; set; }
        public string Moneda { get; set; }
        public double TipoDeCambio { get; set; }
        public string Origen { get; set; }
        public bool PolizaGenerada { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string RazonSocialReceptor { get; set; }
        public string RFCEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public double Subtotal { get; set; }
        public double Iva { get; set; }
        public double Descuento { get; set; }
        public double Total { get; set; }
        public string TipoComprobante { get; set; }
        public string uuid { get; set; }
        public string XML { get; set; }
        public double ISHPorcentaje { get; set; }
        public double ISHImporte { get; set; }
        public string VersionCFDI { get; set; }
        public string FormaDePago { get; set; }
        public string MetodoDePago { get; set; }
        public decimal MontoPago { get; set; }
        public string EstatusSAT { get; set; }
        public string FechaIniSAT { get; set; }
        public string FechaUltSAT { get; set; }
        public bool Addenda { get; set; }
        public DateTime FechaCancelacion { get; set; }
        public DateTime FechaCambioEstatus { get; set; }
        public string LugarExpedicion { get; set; }
        public double DeduccionImporteSAT { get; set; }
        public string Observaciones1 { get; set; }
        public string Observaciones2 { get; set; }
        public string Observaciones3 { get; set; }
        public string Observaciones4 { get; set; }
        public string Observaciones5 { get; set; }
        /// <summary>
        /// True once the screen converted the amounts to Mexican pesos, so they are not converted
        /// again.
        /// </summary>
        public bool SeConvirtioMXN { get; set; }
    }
}
