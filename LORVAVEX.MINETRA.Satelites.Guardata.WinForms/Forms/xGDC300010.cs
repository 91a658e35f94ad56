using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The report of the CFDI of a satellite (option GBE of Guardata.exe).
    /// </summary>
    public class xGDC300010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// The explicit values make Guardata, 0, the default of CurrentSatellite.
        /// </summary>
        public enum SatelliteType
        {
            Guardata = 0,
            AuditaNET = 1
        }

        public xGDC300010()
        {
            Name = "xGDC300010";
            Text = "Reporte Comprobantes";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC300010_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xGDC300010_Load(object sender, EventArgs e)
        {
            // CurrentSatellite must be set before the form loads; if it is unset, Guardata is
            // shown.
            SetProgramMessage(CurrentSatellite.ToString());
        }
    }
}
