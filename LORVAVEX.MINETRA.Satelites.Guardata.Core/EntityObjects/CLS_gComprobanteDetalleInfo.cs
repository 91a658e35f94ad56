using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// One line (concepto) of an invoice record. The Tras_* and Ret_* fields hold the last
    /// transfer and withholding of the line; Impuesto holds all of them.
    /// </summary>
    public partial class CLS_gComprobanteDetalleInfo
    {
        public int ID { get; set; }
        public int IdComprobante { get; set; }
        public string NoIdentificacion { get; set; }
        public double Cantidad { get; set; }
        public string Unidad { get; set; }
        public string Descripcion { get; set; }
        public double valorUnitario { get; set; }
        public double Importe { get; set; }
        public string ClaveProdServ { get; set; }
        public string ClaveUnidad { get; set; }
        public decimal DescuentoC { get; set; }

        public decimal Tras_Base { get; set; }
        public string Tras_Impuesto { get; set; }
        public string Tras_TipoFactor { get; set; }
        public decimal Tras_TasaoCuota { get; set; }
        public decimal Tras_Importe { get; set; }
        public decimal Tras_Iva { get; set; }
        public decimal Tras_IEPS { get; set; }

        public decimal Ret_Base { get; set; }
        public string Ret_Impuesto { get; set; }
        public string Ret_TipoFactor { get; set; }
        public decimal Ret_TasaoCuota { get; set; }
        public decimal Ret_Importe { get; set; }

        public List<CLS_ImpuestoProducto_Info> Impuesto { get; set; }
    }
}
