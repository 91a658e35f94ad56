using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of the TXT layout of cancelled UUID, for the branch SucursalParam (option GAV of Guardata.exe).
    /// </summary>
    public class xGDC110016 : eBookGeneralRibbonForm
    {
        public xGDC110016()
        {
            Name = "xGDC110016";
            Text = "Importación de layout TXT de cancelaciones";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC110016_Load;
        }

        /// <summary>
        /// The branch it works for; empty for all.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void xGDC110016_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.IsNullOrEmpty(SucursalParam) ? "" : string.Format("Sucursal: {0}", SucursalParam));
        }
    }
}
