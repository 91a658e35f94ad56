namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A specific description (cce11:DescripcionesEspecificas) of a good; OperacionId is its good.
    /// </summary>
    public class CLS_DescripcionEspecifica
    {
        public int OperacionId { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string SubModelo { get; set; }
        public string NumeroSerie { get; set; }
    }
}
