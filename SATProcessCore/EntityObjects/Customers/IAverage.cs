namespace SATProcessCore.EntityObjects.Customers
{
    /// <summary>
    /// Promedios de volumen de facturación de un cliente, configurados y calculados, y cuál de
    /// los dos se usa (AVERAGE_TYPE).
    /// </summary>
    public interface IAverage
    {
        double? PromedioConfiguradoEmitido { get; set; }
        double? PromedioConfiguradoRecibido { get; set; }
        double? PromedioCalculadoEmitido { get; set; }
        double? PromedioCalculadoRecibido { get; set; }
        int? TipoPromedio { get; set; }
    }
}
