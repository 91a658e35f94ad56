using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import of the BrinoTix TXT layout, for the branch SucursalParam (option GJW of Guardata.exe).
    /// </summary>
    public class xGDC110015 : eBookGeneralRibbonForm
    {
        public xGDC110015()
        {
            Name = "xGDC110015";
            Text = "Importación de layout TXT BrinoTix";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC110015_Load;
        }

        /// <summary>
        /// The branch it works for; empty for all.
        /// </summary>
        public string SucursalParam { get; set; } = "";

        private void xGDC110015_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.IsNullOrEmpty(SucursalParam) ? "" : string.Format("Sucursal: {0}", SucursalParam));
        }
    }
}
