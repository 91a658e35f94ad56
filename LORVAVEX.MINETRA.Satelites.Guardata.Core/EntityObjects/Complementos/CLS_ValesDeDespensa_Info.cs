using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// The food-voucher complement (valesdedespensa:ValesDeDespensa) of a CFDI, with its lines.
    /// </summary>
    public class CLS_ValesDeDespensa_Info
    {
        /// <summary>
        /// Double, so values such as 0.1 are not held exactly; decimal arithmetic on this needs
        /// care.
        /// </summary>
        public double version { get; set; }
        public string tipoOperacion { get; set; }
        public string registroPatronal { get; set; }
        public string numeroDeCuenta { get; set; }
        public double total { get; set; }
        public string UUID { get; set; }
        /// <summary>
        /// Starts empty, so a voucher with no lines gives an empty list rather than null.
        /// </summary>
        public List<CLS_ValesDeDespensaDET_Info> Detalle { get; set; } = new List<CLS_ValesDeDespensaDET_Info>();
    }
}
