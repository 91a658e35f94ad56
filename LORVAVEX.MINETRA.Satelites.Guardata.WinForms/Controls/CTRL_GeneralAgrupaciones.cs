using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Controls
{
    /// <summary>
    /// The groupings of the CFDI (CLS_AgrupacionesBAL) in a list; the screen reads the ones the
    /// user selects.
    /// </summary>
    public class CTRL_GeneralAgrupaciones : XtraUserControl
    {
        internal GridControl AgrupacionesGridControl;
        internal GridView AgrupacionesGridView;

        public CTRL_GeneralAgrupaciones()
        {
            AgrupacionesGridView = new GridView { Name = "AgrupacionesGridView" };
            // Multi-selection, so the user can choose several groupings at once.
            AgrupacionesGridView.OptionsSelection.MultiSelect = true;
            AgrupacionesGridView.Columns.AddRange(new[]
            {
                new GridColumn { Name = "IdGridColumn", FieldName = "Id", Caption = "Id", Visible = false },
                new GridColumn { Name = "NombreGridColumn", FieldName = "Nombre", Caption = "Agrupación", Visible = true, VisibleIndex = 0 }
            });
            // The grid only uses a view that is its MainView and is also registered in
            // ViewCollection.
            AgrupacionesGridControl = new GridControl { Name = "AgrupacionesGridControl", Dock = DockStyle.Fill, MainView = AgrupacionesGridView };
            AgrupacionesGridControl.ViewCollection.Add(AgrupacionesGridView);
            Controls.Add(AgrupacionesGridControl);
        }

        /// <summary>
        /// Lists the groupings of the project.
        /// </summary>
        public void LoadAgrupaciones()
        {
            // Replaces the rows. Any selection made before this is lost, so set AgrupacionIdList
            // afterwards.
            AgrupacionesGridControl.DataSource = new CLS_AgrupacionesBAL().GetEntityObjects();
        }

        /// <summary>
        /// The ids of the selected groupings (none when nothing is selected); setting it selects
        /// those.
        /// </summary>
        public List<int> AgrupacionIdList
        {
            get
            {
                // OfType drops handles that return no CLS_AgrupacionesInfo, such as group rows,
                // which give null.
                return AgrupacionesGridView.GetSelectedRows().Select(Handle => AgrupacionesGridView.GetRow(Handle)).OfType<CLS_AgrupacionesInfo>().Select(x => x.Id).ToList();
            }
            set
            {
                AgrupacionesGridView.ClearSelection();
                // A null value only clears the selection. Only ids found among the loaded rows are
                // selected; unknown ids are ignored.
                for (int handle = 0; value != null && handle < AgrupacionesGridView.RowCount; handle++)
                {
                    CLS_AgrupacionesInfo agrupacion = AgrupacionesGridView.GetRow(handle) as CLS_AgrupacionesInfo;
                    if (agrupacion != null && value.Contains(agrupacion.Id))
                        AgrupacionesGridView.SelectRow(handle);
                }
            }
        }
    }
}
