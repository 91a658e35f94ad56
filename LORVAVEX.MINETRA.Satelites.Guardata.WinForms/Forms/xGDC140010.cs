using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The project's general configuration for Guardata (option GAI of Guardata.exe): the document
    /// of the book gConfiguracionGeneral (none while the project has none).
    /// </summary>
    public class xGDC140010 : eBookGeneralRibbonForm
    {
        internal GridControl ConfiguracionGridControl;

        public xGDC140010()
        {
            Name = "xGDC140010";
            Text = "Configuración General";
            FormNameBarStaticItem.Caption = Name;
            ConfiguracionGridControl = new GridControl { Name = "ConfiguracionGridControl", Dock = DockStyle.Fill };
            ConfiguracionGridControl.MainView = new GridView(ConfiguracionGridControl);
            ClientPanel.Controls.Add(ConfiguracionGridControl);
            Load += xGDC140010_Load;
        }

        private void xGDC140010_Load(object sender, EventArgs e)
        {
            try
            {
                // GetGeneralConfig gives a single object or null.
                CLS_GeneralConfigInfo config = new CLS_GeneralConfigBAL().GetGeneralConfig();
                // The grid needs a list, so the one configuration is wrapped in a list of one;
                // null gives an empty list and an empty grid instead of an error.
                ConfiguracionGridControl.DataSource = config == null ? new List<CLS_GeneralConfigInfo>() : new List<CLS_GeneralConfigInfo> { config };
            }
            catch (Exception ex)
            {
                // On failure the grid keeps no data source and the form stays open.
                MessageBox.Show(string.Format("xGDC140010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
