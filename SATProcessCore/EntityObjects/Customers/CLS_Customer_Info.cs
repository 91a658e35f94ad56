/*
 * Describes a customer of a project by its Rfc and Nombre, plus configured and calculated averages
 * for the Emitido and Recibido sides, with a field-name string for each stored value. The averages
 * are nullable, so a missing value stays null rather than becoming zero.
 */
namespace SATProcessCore.EntityObjects.Customers
{
    public class CLS_Customer_Info : ICustomerWithAverage
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string ProjectId = "ProjectId";
            public const string Rfc = "Rfc";
            public const string Nombre = "Nombre";
            public const string PromedioConfiguradoEmitido = "PromedioConfiguradoEmitido";
            public const string PromedioConfiguradoRecibido = "PromedioConfiguradoRecibido";
            public const string PromedioCalculadoEmitido = "PromedioCalculadoEmitido";
            public const string PromedioCalculadoRecibido = "PromedioCalculadoRecibido";
            public const string TipoPromedio = "TipoPromedio";
        }

        public int Id { get; set; }
        public int ProjectId { get; set; }
        public string Rfc { get; set; }
        public string Nombre { get; set; }
        public double? PromedioConfiguradoEmitido { get; set; }
        public double? PromedioConfiguradoRecibido { get; set; }
        public double? PromedioCalculadoEmitido { get; set; }
        public double? PromedioCalculadoRecibido { get; set; }
        /// <summary>
        /// Starts as null here, whereas Average sets the same property to 1.
        /// </summary>
        public int? TipoPromedio { get; set; }
    }
}
