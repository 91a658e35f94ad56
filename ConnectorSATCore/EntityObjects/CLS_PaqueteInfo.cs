using ConnectorSATCore.EntityObjects.Interfaces;

namespace ConnectorSATCore.EntityObjects
{
    /// <summary>
    /// A package id as the verification lists it.
    /// </summary>
    public class CLS_PaqueteInfo : IPaquete
    {
        public string IdPaquete { get; set; }
    }
}
