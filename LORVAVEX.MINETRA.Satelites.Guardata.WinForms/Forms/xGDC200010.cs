using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The audit of a grouping of CFDI (AgrupacionId, GroupName) for a year and month.
    /// </summary>
    public class xGDC200010 : eBookGeneralRibbonForm
    {
        public xGDC200010()
        {
            Name = "xGDC200010";
            Text = "Auditoría";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC200010_Load;
        }

        public int AgrupacionId { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// Shows the buttons that configure the audit.
        /// </summary>
        public bool ShowConfigurationButtons { get; set; } = true;
        public int Anio { get; set; }
        public int Mes { get; set; }

        private void xGDC200010_Load(object sender, EventArgs e)
        {
            Text = string.Format("Auditoría: {0}", GroupName);
            SetProgramMessage(string.Format("{0}/{1:00}", Anio, Mes));
        }
    }
}
