using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The catalog of classifications of the CFDI (option GAE of Guardata.exe): the classifications
    /// (agrupaciones, book gAgrupaciones) the CFDI are grouped under.
    /// </summary>
    public class xGDC120010 : eBookGeneralRibbonForm
    {
        internal GridControl ClasificacionesGridControl;

        public xGDC120010()
        {
            Name = "xGDC120010";
            Text = "Catálogo de Clasificaciones";
            FormNameBarStaticItem.Caption = Name;
            ClasificacionesGridControl = new GridControl { Name = "ClasificacionesGridControl", Dock = DockStyle.Fill };
            ClasificacionesGridControl.MainView = new GridView(ClasificacionesGridControl);
            ClientPanel.Controls.Add(ClasificacionesGridControl);
            Load += xGDC120010_Load;
        }

        /// <summary>
        /// The classifications are read on Load, not in the constructor, so a failed read only
        /// shows a message.
        /// </summary>
        private void xGDC120010_Load(object sender, EventArgs e)
        {
            try
            {
                // The view defines no columns, so the grid builds them from the returned objects.
                ClasificacionesGridControl.DataSource = new CLS_AgrupacionesBAL().GetEntityObjects();
            }
            catch (Exception ex)
            {
                // On failure the grid keeps no data source and the form stays open.
                MessageBox.Show(string.Format("xGDC120010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
