namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A document paid by a Pago (DoctoRelacionado), values as text.
    /// </summary>
    public class CLS_DoctoRelacionado
    {
        /// <summary>
        /// The record this one belongs to, once saved (the CFDI, the payment, the taxes...).
        /// </summary>
        public int OperacionId { get; set; }

        /// <summary>
        /// Columns of the book of paid documents (ComplementosPagosDoctoRelacionado); OperacionId is
        /// the payment that pays the document.
        /// </summary>
        public class FieldNames
        {
            public string OperacionId { get; set; } = "OperacionId";
            public string IdDocumento { get; set; } = "IdDocumento";
            public string Serie { get; set; } = "Serie";
            public string Folio { get; set; } = "Folio";
            public string MonedaDR { get; set; } = "MonedaDR";
            public string MetodoDePagoDR { get; set; } = "MetodoDePagoDR";
            public string NumParcialidad { get; set; } = "NumParcialidad";
            public string ImpSaldoAnt { get; set; } = "ImpSaldoAnt";
            public string ImpPagado { get; set; } = "ImpPagado";
            public string ImpSaldoInsoluto { get; set; } = "ImpSaldoInsoluto";
        }

        public string IdDocumento { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public string MonedaDR { get; set; }
        public string TipoCambioDR { get; set; }
        public string MetodoDePagoDR { get; set; }
        public string NumParcialidad { get; set; }
        public string ImpSaldoAnt { get; set; }
        public string ImpPagado { get; set; }
        public string ImpSaldoInsoluto { get; set; }
    }
}
