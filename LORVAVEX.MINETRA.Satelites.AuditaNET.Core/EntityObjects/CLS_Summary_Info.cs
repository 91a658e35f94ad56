namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// A row of the summary grid of the CFDI screens: the CFDI of one status (Vigentes,
    /// Cancelados...), how many (null when that status was not consulted) and their amounts, in
    /// Mexican pesos (_mx, IVA) or as the CFDI state them (Subtotal, Descuento, Total); an amount
    /// is null where the status was not consulted.
    /// </summary>
    public class CLS_Summary_Info
    {
        public string Estatus { get; set; }
        public int? Contador { get; set; }
        public decimal? Subtotal_mx { get; set; }
        public decimal? IVA0 { get; set; }
        public decimal? IVA8 { get; set; }
        public decimal? IVA16 { get; set; }
        public decimal? Total_mx { get; set; }
        public double? Subtotal { get; set; }
        public double? Descuento { get; set; }
        public double? Total { get; set; }
    }
}
