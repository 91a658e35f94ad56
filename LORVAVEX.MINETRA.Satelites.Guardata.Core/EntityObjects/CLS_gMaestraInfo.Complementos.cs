namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The fuel account statement (EstadoDeCuentaCombustible) and the foreign currency operation
    /// (Divisas) of the CFDI, when the CFDI screens read them (GetEntityObjectsbyMesAño2).
    /// </summary>
    public partial class CLS_gMaestraInfo
    {
        public string UUID_ECCombustible { get; set; }
        public string TipoOperacion_ECCombustible { get; set; }
        public string NumeroDeCuenta_ECCombustible { get; set; }
        public double? SubTotal_ECCombustible { get; set; }
        public double? Total_ECCombustible { get; set; }
        public string TipoOperacion_Divisas { get; set; }
    }
}
