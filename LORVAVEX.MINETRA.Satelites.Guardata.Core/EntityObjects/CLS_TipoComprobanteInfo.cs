namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The kind of receipt of an operation; TipoCfd is its key in the book names (eFact_Doc...).
    /// </summary>
    public class CLS_TipoComprobanteInfo
    {
        public string TipoCfd { get; set; }
    }
}
