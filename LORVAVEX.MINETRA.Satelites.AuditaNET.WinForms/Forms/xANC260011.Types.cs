/*
 * Adds a nested two-value enum to this partial form class.
 */
using LORVAVEX.MINETRA.WinForms;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC260011:eBookGeneralRibbonForm
    {
        /// <summary>
        /// With default int backing, Guardata is 0 and AuditaNET is 1.
        /// </summary>
        public enum SatelliteType { Guardata, AuditaNET };
    }
}
