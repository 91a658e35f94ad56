using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A CFDI in the master book (gMaestra): issuer, receiver, amounts, dates and its SAT status.
    /// FieldNames gives the column of each value in the book's header table.
    /// </summary>
    public partial class CLS_gMaestraInfo
    {
        /// <summary>
        /// Where a CFDI read from the FenreVik ERP comes from.
        /// </summary>
        public enum TipoComprobanteFenreVik
        {
            /// <summary>
            /// The members take 0, 1 and 2 in this order, so reordering them changes the number
            /// that any cast gives.
            /// </summary>
            PROVEEDOR,
            ACREEDOR,
            CLIENTE
        }

        /// <summary>
        /// Column names of the master book; a satellite with its own layout sets other names.
        /// </summary>
        public partial class FieldNames
        {
            /// <summary>
            /// The document's number in the book.
            /// </summary>
            public string ID { get; set; } = "NUM_DOC";
            public string AgrupacionId { get; set; } = "AgrupacionId";
            /// <summary>
            /// Several column names differ from their property: Año maps to Anio, TipoDeCambio to
            /// TipoCambio, uuid to UUID, XML to Xml and VersionCFDI to Version.
            /// </summary>
            public string Año { get; set; } = "Anio";
            public string Mes { get; set; } = "Mes";
            public string Cancelado { get; set; } = "Cancelado";
            public string CanceladoContabilizado { get; set; } = "CanceladoContabilizado";
            public string ClaveNomina { get; set; } = "ClaveNomina";
            public string TipoNomina { get; set; } = "TipoNomina";
            public string PeriodicidadPago { get; set; } = "PeriodicidadPago";
            /// <summary>
            /// The date that GetRangofechas filters and sorts on.
            /// </summary>
            public string FechaFacturacion { get; set; } = "FechaFacturacion";
            public string FechaGeneracionPoliza { get; set; } = "FechaGeneracionPoliza";
            public string FechaPago { get; set; } = "FechaPago";
            public string FechaTimbrado { get; set; } = "FechaTimbrado";
            public string Folio { get; set; } = "Folio";
            public string Serie { get; set; } = "Serie";
            public string IdPDF { get; set; } = "IdPDF";
            public string Informacion { get; set; } = "Informacion";
            public string IsValid { get; set; } = "IsValid";
            public string Iva { get; set; } = "Iva";
            public string Moneda { get; set; } = "Moneda";
            public string TipoDeCambio { get; set; } = "TipoCambio";
            public string Origen { get; set; } = "Origen";
            public string PolizaGenerada { get; set; } = "PolizaGenerada";
            public string RazonSocialEmisor { get; set; } = "RazonSocialEmisor";
            public string RazonSocialReceptor { get; set; } = "RazonSocialReceptor";
            public string RFCEmisor { get; set; } = "RFCEmisor";
            public string RFCReceptor { get; set; } = "RFCReceptor";
            public string Subtotal { get; set; } = "Subtotal";
            public string Descuento { get; set; } = "Descuento";
            public string Total { get; set; } = "Total";
            public string TipoComprobante { get; set; } = "TipoComprobante";
            public string uuid { get; set; } = "UUID";
            public string XML { get; set; } = "Xml";
            public string AcuseCancelado { get; set; } = "AcuseCancelado";
            public string ISHPorcentaje { get; set; } = "ISHPorcentaje";
            public string ISHImporte { get; set; } = "ISHImporte";
            public string VersionCFDI { get; set; } = "Version";
            public string FormaDePago { get; set; } = "FormaDePago";
            public string MetodoDePago { get; set; } = "MetodoDePago";
            public string MontoPago { get; set; } = "MontoPago";
            public string EstatusSAT { get; set; } = "EstatusSAT";
            public string FechaIniSAT { get; set; } = "FechaIniSAT";
            public string FechaUltSAT { get; set; } = "FechaUltSAT";
            public string Sucursal { get; set; } = "Sucursal";
            public string LugarExpedicion { get; set; } = "LugarExpedicion";
            public string FechaCancelacion { get; set; } = "FechaCancelacion";
            public string FechaCambioEstatus { get; set; } = "FechaCambioEstatus";
            public string DeduccionImporteSAT { get; set; } = "DeduccionImporteSAT";
            public string Observaciones1 { get; set; } = "Observaciones1";
            public string Observaciones2 { get; set; } = "Observaciones2";
            public string Observaciones3 { get; set; } = "Observaciones3";
            public string Observaciones4 { get; set; } = "Observaciones4";
            public string Observaciones5 { get; set; } = "Observaciones5";
        }

        /// <summary>
        /// Must be the document's NUM_DOC, since Update writes to the document with this number.
        /// </summary>
        public int ID { get; set; }
        public int AgrupacionId { get; set; }
        public int Año { get; set; }
        public string Mes { get; set; }
        /// <summary>
        /// Update writes the booleans as 1 or 0.
        /// </summary>
        public bool Cancelado { get; set; }
        public bool CanceladoContabilizado { get; set; }
        public string ClaveNomina { get; set; }
        public string TipoNomina { get; set; }
        public string PeriodicidadPago { get; set; }
        /// <summary>
        /// Update skips FechaFacturacion and FechaPago when their year is 1900 or earlier, so
        /// DateTime's default (year 1) leaves the stored date untouched.
        /// </summary>
        public DateTime FechaFacturacion { get; set; }
        public DateTime FechaGeneracionPoliza { get; set; }
        public DateTime FechaPago { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public string Folio { get; set; }
        public string Serie { get; set; }
        public int IdPDF { get; set; }
        public string Informacion { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// Update passes Iva, Subtotal, Descuento, Total and TipoDeCambio as text from ToString(),
        /// in the current culture.
        /// </summary>
        public double Iva { get; set; }
        public string Moneda { get; set; }
        public double TipoDeCambio { get; set; }
        public string Origen { get; set; }
        public bool PolizaGenerada { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string RazonSocialReceptor { get; set; }
        public string RFCEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public double Subtotal { get; set; }
        public double Descuento { get; set; }
        public double Total { get; set; }
        public string TipoComprobante { get; set; }
        public string uuid { get; set; }
        public string XML { get; set; }
        public string AcuseCancelado { get; set; }
        public double ISHPorcentaje { get; set; }
        public double ISHImporte { get; set; }
        public string VersionCFDI { get; set; }
        public string FormaDePago { get; set; }
        public string MetodoDePago { get; set; }
        public decimal MontoPago { get; set; }
        public string EstatusSAT { get; set; }
        public string FechaIniSAT { get; set; }
        public string FechaUltSAT { get; set; }
        /// <summary>
        /// Update writes a null value as empty text.
        /// </summary>
        public string LugarExpedicion { get; set; }
        /// <summary>
        /// True once the screen converted the amounts to Mexican pesos, so they are not converted
        /// again.
        /// </summary>
        public bool SeConvirtioMXN { get; set; }
    }
}
