/*
 * Internal holder for four nullable configured and calculated averages plus an average type.
 */
namespace SATProcessCore.EntityObjects.Customers
{
    internal class Average : IAverage
    {
        public double? PromedioConfiguradoEmitido { get; set; }
        public double? PromedioConfiguradoRecibido { get; set; }
        public double? PromedioCalculadoEmitido { get; set; }
        public double? PromedioCalculadoRecibido { get; set; }
        /// <summary>
        /// Defaults to 1, unlike the same property on CLS_Customer_Info, which starts as null.
        /// </summary>
        public int? TipoPromedio { get; set; } = 1;

        public Average()
        {

        }
    }
}
