using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// One Pago element of a payments complement (Pagos 1.0) as read from the XML: the values stay
    /// text, with its related documents and taxes, and the issuer RFC of the CFDI.
    /// </summary>
    public class CLS_Pago
    {
        /// <summary>
        /// The record this one belongs to, once saved (the CFDI, the payment, the taxes...).
        /// </summary>
        public int OperacionId { get; set; }

        /// <summary>
        /// Physical columns of the payments book (ComplementosPagosPago); the data layer reads
        /// them through an instance.
        /// </summary>
        public class FieldNames
        {
            public string CertPago { get; } = "CertPago";
            public string CadPago { get; } = "CadPago";
            public string SelloPago { get; } = "SelloPago";
            public string OperacionId { get; set; } = "OperacionId";
            public string FechaPago { get; set; } = "FechaPago";
            public string FormaDePagoP { get; set; } = "FormaDePagoP";
            public string MonedaP { get; set; } = "MonedaP";
            public string Monto { get; set; } = "Monto";
            public string NumOperacion { get; set; } = "NumOperacion";
        }

        public string RFC { get; set; }
        public string FechaPago { get; set; }
        public string FormaDePagoP { get; set; }
        public string MonedaP { get; set; }
        public string Monto { get; set; }
        public string NumOperacion { get; set; }
        public string RfcEmisorCtaOrd { get; set; }
        public string NomBancoOrdExt { get; set; }
        public string CtaOrdenante { get; set; }
        public string RfcEmisorCtaBen { get; set; }
        public string CtaBeneficiario { get; set; }
        public string TipoCadPago { get; set; }
        public string CertPago { get; set; }
        public string CadPago { get; set; }
        public string SelloPago { get; set; }

        // Empty until read: the import walks them without checking (a payment without taxes).
        public List<CLS_DoctoRelacionado> Documentos { get; set; } = new List<CLS_DoctoRelacionado>();
        public List<CLS_Impuestos> Impuestos { get; set; } = new List<CLS_Impuestos>();
    }
}
