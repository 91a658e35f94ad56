using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// A virtual import; IdConf is its configuration (option GIWT of Guardata.exe).
    /// </summary>
    public class xGDC340010 : eBookGeneralRibbonForm
    {
        public xGDC340010()
        {
            Name = "xGDC340010";
            Text = "Importación virtual";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC340010_Load;
        }

        /// <summary>
        /// Key of the configuration it runs.
        /// </summary>
        public int IdConf { get; set; }

        private void xGDC340010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.Format("Configuración: {0}", IdConf));
        }
    }
}
