using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los pagos del periodo que se le entrega; xERP140011 la abre con el de su reporte.
    /// </summary>
    public class xANC660010 : eBookGeneralRibbonForm
    {
        public xANC660010()
        {
            Name = "xANC660010";
            Text = "Pagos";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC660010_Load;
        }

        public DateTime FechaInicio { get; set; }

        public DateTime FechaFin { get; set; }

        private void xANC660010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.Format("{0:dd/MM/yyyy} - {1:dd/MM/yyyy}", FechaInicio, FechaFin));
        }
    }
}
