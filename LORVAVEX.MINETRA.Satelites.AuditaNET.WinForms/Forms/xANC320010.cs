using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Reportes de un grupo: opened from the imported CFDI screen (xANC110012, "Reportes") with the
    /// grouping selected there, the month and year and the program; it shows which group and period.
    /// </summary>
    public class xANC320010 : eBookGeneralRibbonForm
    {
        public xANC320010()
        {
            Name = "xANC320010";
            Text = "Reportes del Grupo";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC320010_Load;
        }

        public int AgrupacionId { get; set; }
        public string GroupName { get; set; }
        public bool ShowConfigurationButtons { get; set; }
        public int Anio { get; set; }
        public int Mes { get; set; }
        public string _ProgramName { get; set; }

        private void xANC320010_Load(object sender, EventArgs e)
        {
            Text = string.Format("{0}: {1} ({2:00}/{3})", Text, GroupName, Mes, Anio);
            SetProgramMessage(string.Format("{0} - Grupo {1}", _ProgramName, AgrupacionId));
        }
    }
}
