/*
 * Pairs a Nombre with an untyped Valor and a Tipo; nothing here checks that they agree.
 */
using System;

namespace SATProcessCore.EntityObjects.Customers
{
    public class PropiedadInfo : IPropiedadInfo
    {
        public string Nombre { get; set; }
        public object Valor { get; set; }
        public Type Tipo { get; set; }
    }
}
