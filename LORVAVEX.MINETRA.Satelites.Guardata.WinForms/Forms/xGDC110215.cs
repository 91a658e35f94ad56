using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of the BrinoTix TXT layout with its extra validation, for the branch SucursalParam (option GAV of Guardata.exe).
    /// </summary>
    public class xGDC110215 : eBookGeneralRibbonForm
    {
        public xGDC110215()
        {
            Name = "xGDC110215";
            Text = "Importación de layout TXT BrinoTix Vigía";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC110215_Load;
        }

        /// <summary>
        /// The branch it works for; empty for all.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void xGDC110215_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.IsNullOrEmpty(SucursalParam) ? "" : string.Format("Sucursal: {0}", SucursalParam));
        }
    }
}
