using System;

namespace ReaderCFDI.Entity
{
    /// <summary>
    /// The data of a CFDI the import keeps: its stamp, issuer, receiver, type and amounts, and
    /// the XML it came from.
    /// </summary>
    public class CfdiDto
    {
        public string Uuid { get; set; }
        public string Version { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public string RfcEmisor { get; set; }
        public string NombreEmisor { get; set; }
        public string RfcReceptor { get; set; }
        public string NombreReceptor { get; set; }
        /// <summary>
        /// I ingreso, E egreso, T traslado, N nómina, P pago.
        /// </summary>
        public string TipoDeComprobante { get; set; }
        public string Moneda { get; set; }
        public decimal TipoCambio { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        public string Xml { get; set; }
    }
}
