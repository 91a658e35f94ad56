using System;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The documents of Guardata's master book. SINF opens it (SINF_GUARDATA) with its session and
    /// its connection, or on a group's company (SINF_GRUPOS); the grid keeps the user's column
    /// layout for the selected source.
    /// </summary>
    public partial class EspiritImportForm
    {
        public string OrigenSeleccionado = "Clientes".Trim();

        public int SessionId { get; set; }
        public string stringConexionSINF { get; set; }

        public EspiritImportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The layout name of the grid for a source, e.g. "EspiritImportForm_Clientes".
        /// </summary>
        private string GetNameLayout(string Origen)
        {
            return CLS_xtraGridControl.GetLayoutName(Name, Origen);
        }

        private void EspiritImportForm_Load(object sender, EventArgs e)
        {
            if (!bEnableEvents)
                return;

            bEnableEvents = false;
            try
            {
                FormNameBarStaticItem.Caption = Name;
                SetProgramMessage("Cargando información");
                new CLS_xtraGridControl().RestoreDevexpressLayout(GetNameLayout(OrigenSeleccionado), ImportGrid1View);
                ImportGrid1Control.DataSource = new CLS_gMaestraBAL().GetEntityObjects();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                SetProgramMessage("");
                bEnableEvents = true;
            }
        }
    }
}
