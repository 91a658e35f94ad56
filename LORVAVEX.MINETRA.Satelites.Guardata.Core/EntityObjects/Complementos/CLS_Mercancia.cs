/*
 * Holds one good of the foreign trade complement, with its customs quantity, unit and values as
 * decimals, and the specific descriptions tied to it.
 */
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A good (cce11:Mercancia) of the foreign trade complement; OperacionId is its complement.
    /// </summary>
    public class CLS_Mercancia
    {
        public int OperacionId { get; set; }
        public string NoIdentificacion { get; set; }
        public string FraccionArancelaria { get; set; }
        public decimal CantidadAduana { get; set; }
        public string UnidadAduana { get; set; }
        public decimal ValorUnitarioAduana { get; set; }
        public decimal ValorDolares { get; set; }
        /// <summary>
        /// Starts as an empty list, so descriptions can be added or walked before any are read.
        /// </summary>
        public List<CLS_DescripcionEspecifica> DescripcionesEspecificas { get; set; } = new List<CLS_DescripcionEspecifica>();
    }
}
