namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    public partial class CLS_gComprobanteDetalleInfo
    {
        /// <summary>
        /// Columns of the invoice lines' book (gComprobanteDET), as CLS_gComprobanteDAL writes them.
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// CLS_gComprobanteDAL writes these names as literals, so renaming a column here means
            /// changing it there too.
            /// </summary>
            public string IdComprobante { get; set; } = "IdComprobante";
            public string NoIdentificacion { get; set; } = "NoIdentificacion";
            public string Cantidad { get; set; } = "Cantidad";
            public string Unidad { get; set; } = "Unidad";
            public string Descripcion { get; set; } = "Descripcion";
            public string ValorUnitario { get; set; } = "ValorUnitario";
            public string Importe { get; set; } = "Importe";
            public string ClaveProdServ { get; set; } = "ClaveProdServ";
            public string ClaveUnidad { get; set; } = "ClaveUnidad";
            /// <summary>
            /// Filled from the line's DescuentoC.
            /// </summary>
            public string Descuento { get; set; } = "Descuento";
        }
    }
}
