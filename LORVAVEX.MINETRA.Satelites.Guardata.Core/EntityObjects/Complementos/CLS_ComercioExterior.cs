using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// The foreign trade complement (cce11:ComercioExterior) of a CFDI, with its goods;
    /// OperacionId is the CFDI of the master book.
    /// </summary>
    public class CLS_ComercioExterior
    {
        public int OperacionId { get; set; }
        public string Version { get; set; }
        public string TipoOperacion { get; set; }
        public string ClaveDePedimento { get; set; }
        public string Incoterm { get; set; }
        public decimal TipoCambioUSD { get; set; }
        public decimal TotalUSD { get; set; }
        public List<CLS_Mercancia> Mercancias { get; set; } = new List<CLS_Mercancia>();
    }
}
