namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A document paid by a Pago (DoctoRelacionado), values as text.
    /// </summary>
    public class CLS_DoctoRelacionado
    {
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
