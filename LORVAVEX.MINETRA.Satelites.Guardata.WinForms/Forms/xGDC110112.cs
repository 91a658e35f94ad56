using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of CFDI from another database (option GBJ of Guardata.exe).
    /// </summary>
    public class xGDC110112 : eBookGeneralRibbonForm
    {
        public xGDC110112()
        {
            Name = "xGDC110112";
            Text = "Importación de base de datos a base de datos";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC110112_Load;
        }

        /// <summary>
        /// Runs without asking the user.
        /// </summary>
        public bool IsAutomatic { get; set; }

        private void xGDC110112_Load(object sender, EventArgs e)
        {
            SetProgramMessage(IsAutomatic ? "Automático" : "");
        }
    }
}
