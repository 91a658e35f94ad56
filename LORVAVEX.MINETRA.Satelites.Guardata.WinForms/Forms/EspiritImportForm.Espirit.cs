using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using DevExpress.XtraGrid.Views.Grid;


namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class EspiritImportForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {

        private bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            return new CLS_ExportarEspirit_BAL().VerificaConexionEspirit(StringConexionEspirit);
        }

        private bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            return new CLS_ExportarEspirit_BAL().CompruebaBaseVaciaEspirit(StringConexionEspirit);
        }

        private void TrabajadoresEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Saves the view's layout under the name GetNameLayout gives for OrigenSeleccionado, so
        /// each origin keeps its own layout.
        /// </summary>
        private void ImportGrid1View_Layout(object sender, EventArgs e)
        {
            try
            {
                new CLS_xtraGridControl().SaveDevexpressLayout(GetNameLayout(OrigenSeleccionado), ImportGrid1View);
            }
            catch (Exception ex)
            {
                // A failed save only shows its message, so the grid stays usable and the layout
                // change stands.
                MessageBox.Show(ex.Message);
            }
        }

    }
}
