using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of the TXT layout (version 2), for the branch SucursalParam (option GAV2 of Guardata.exe).
    /// </summary>
    public class xGDC110113 : eBookGeneralRibbonForm
    {
        public xGDC110113()
        {
            Name = "xGDC110113";
            Text = "Importación de layout TXT versión 2";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC110113_Load;
        }

        /// <summary>
        /// The branch it works for; empty for all.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void xGDC110113_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.IsNullOrEmpty(SucursalParam) ? "" : string.Format("Sucursal: {0}", SucursalParam));
        }
    }
}
