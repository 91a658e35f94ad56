using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The payroll receipts of a satellite (Guardata or AuditaNET).
    /// </summary>
    public class xGDC260010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// The explicit values make Guardata, 0, the default of Satellite.
        /// </summary>
        public enum SatelliteId
        {
            Guardata = 0,
            AuditaNET = 1
        }

        public xGDC260010()
        {
            Name = "xGDC260010";
            Text = "Recibos de nómina";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC260010_Load;
        }

        public SatelliteId Satellite { get; set; }

        private void xGDC260010_Load(object sender, EventArgs e)
        {
            // Shows the enum's name; unless the caller set Satellite before the form loads, that
            // is Guardata.
            SetProgramMessage(Satellite.ToString());
        }
    }
}
