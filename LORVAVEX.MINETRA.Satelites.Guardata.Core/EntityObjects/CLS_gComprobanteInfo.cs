using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The invoice record (header and lines) of a CFDI kept in Guardata, tied to its master row
    /// through IdgMaestra.
    /// </summary>
    public partial class CLS_gComprobanteInfo
    {
        /// <summary>
        /// Columns of the invoice book's header: the CFDI in the master book (IdgMaestra), its UUID and
        /// the CFDI it relates to.
        /// </summary>
        public class FieldNames
        {
            public string IdgMaestra { get; set; } = "IdgMaestra";
            public string UUID { get; set; } = "UUID";
            public string CfdiRelacionadoTipoRelacion { get; set; } = "CfdiRelacionadoTipoRelacion";
            public string CfdiRelacionadoUUID { get; set; } = "CfdiRelacionadoUUID";
        }

        public int ID { get; set; }
        public int IdgMaestra { get; set; }
        public string UUID { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public string FormaDePago { get; set; }
        public string CondicionesDePago { get; set; }
        public string Confirmacion { get; set; }
        public string NoCertificadoSAT { get; set; }
        public string SelloCFD { get; set; }
        public string SelloSAT { get; set; }

        public string EmisorRFC { get; set; }
        public string EmisorRazonSocial { get; set; }
        public string ReceptorRFC { get; set; }
        public string ReceptorRazonSocial { get; set; }
        public string ReceptorResidenciafiscal { get; set; }
        public string ReceptorNumregidtrib { get; set; }
        public string ReceptorUsoCFDI { get; set; }

        public string CfdiRelacionadoTipoRelacion { get; set; }
        /// <summary>
        /// The related UUIDs joined with commas.
        /// </summary>
        public string CfdiRelacionadoUUID { get; set; }

        public double Subtotal { get; set; }
        public double Descuento { get; set; }
        public double Iva { get; set; }
        public double Total { get; set; }

        public List<CLS_gComprobanteDetalleInfo> Detalle { get; set; }
    }
}
