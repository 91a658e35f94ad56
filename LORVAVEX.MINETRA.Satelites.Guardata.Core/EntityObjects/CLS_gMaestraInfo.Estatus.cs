using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    public partial class CLS_gMaestraInfo
    {
        /// <summary>
        /// When the CFDI's status (valid or cancelled) last changed.
        /// </summary>
        public DateTime FechaCambioEstatus { get; set; }
    }
}
