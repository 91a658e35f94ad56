using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of the TXT layout, for the branch SucursalParam (option GAV of Guardata.exe).
    /// </summary>
    public class xGDC110013 : eBookGeneralRibbonForm
    {
        public xGDC110013()
        {
            Name = "xGDC110013";
            Text = "Importación de layout TXT";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC110013_Load;
        }

        /// <summary>
        /// The branch it works for; empty for all.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void xGDC110013_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.IsNullOrEmpty(SucursalParam) ? "" : string.Format("Sucursal: {0}", SucursalParam));
        }
    }
}
