using System;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.FenreVik
{
    /// <summary>
    /// The import from the FenreVik ERP connections; m_MultiEmpresa tells whether it imports for several companies (option GJB, GIWV of Guardata.exe).
    /// </summary>
    public class xGDC390010 : eBookGeneralRibbonForm
    {
        public xGDC390010()
        {
            Name = "xGDC390010";
            Text = "Importación FenreVik";
            FormNameBarStaticItem.Caption = Name;
            Load += xGDC390010_Load;
        }

        /// <summary>
        /// 1 when it imports for several companies.
        /// </summary>
        public int m_MultiEmpresa;

        private void xGDC390010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(m_MultiEmpresa == 1 ? "Multiempresa" : "");
        }
    }
}
