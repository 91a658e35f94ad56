using System;

namespace SATProcessCore.EntityObjects.Customers
{
    /// <summary>
    /// Un valor con su nombre y el tipo con el que se lee.
    /// </summary>
    public interface IPropiedadInfo
    {
        string Nombre { get; set; }
        object Valor { get; set; }
        Type Tipo { get; set; }
    }
}
