using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Shows the CFDI it is given (option SINF_VISOR of Guardata.exe).
    /// </summary>
    public class xGDR100010 : eBookGeneralRibbonForm
    {
        internal GridControl ComprobantesGridControl;

        /// <summary>
        /// The grid binds the caller's list itself and loads nothing else; what the caller passes
        /// is what is shown.
        /// </summary>
        public xGDR100010(List<CLS_gMaestraInfo> Comprobantes)
        {
            Name = "xGDR100010";
            Text = "Visor de comprobantes";
            FormNameBarStaticItem.Caption = Name;
            ComprobantesGridControl = new GridControl { Name = "ComprobantesGridControl", Dock = DockStyle.Fill };
            ComprobantesGridControl.MainView = new GridView(ComprobantesGridControl);
            ComprobantesGridControl.DataSource = Comprobantes;
            ClientPanel.Controls.Add(ComprobantesGridControl);
        }
    }
}
