using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;

namespace LORVAVEX.MINETRA.WinForms.Estuder.Forms
{
    /// <summary>
    /// Selection of the project (option CANBP of AuditaNET.exe): lists the Projects handed to it;
    /// Aceptar closes it with OK and the focused project in SelectedProject.
    /// </summary>
    public class xESP110011 : eBookGeneralRibbonForm
    {
        private readonly GridControl ProjectsGridControl = new GridControl { Name = "ProjectsGridControl", Dock = DockStyle.Fill };
        private readonly GridView ProjectsGridView;
        private readonly SimpleButton AceptSimpleButton = new SimpleButton { Name = "AceptSimpleButton", Text = "Aceptar", Dock = DockStyle.Right };
        private readonly SimpleButton CancelSimpleButton = new SimpleButton { Name = "CancelSimpleButton", Text = "Cancelar", Dock = DockStyle.Right };

        public xESP110011()
        {
            Name = "xESP110011";
            Text = "Selección de Proyecto";
            FormNameBarStaticItem.Caption = Name;
            ProjectsGridView = new GridView(ProjectsGridControl) { Name = "ProjectsGridView" };
            ProjectsGridView.OptionsBehavior.Editable = false;
            ProjectsGridControl.MainView = ProjectsGridView;
            // The buttons panel is added after the grid, so it docks first and takes the bottom
            // strip, and the Fill grid gets what remains.
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(AceptSimpleButton);
            // Cancelar is added last, so it docks first at the right edge and Aceptar sits to its
            // left.
            buttons.Controls.Add(CancelSimpleButton);
            ClientPanel.Controls.Add(ProjectsGridControl);
            ClientPanel.Controls.Add(buttons);
            AceptSimpleButton.Click += AceptSimpleButton_Click;
            // Cancel leaves SelectedProject as it was.
            CancelSimpleButton.Click += (sender, e) => { DialogResult = DialogResult.Cancel; Close(); };
            Load += xESP110011_Load;
        }

        public List<CLS_ProjectInfo> Projects { get; set; }

        public CLS_ProjectInfo SelectedProject { get; set; }

        private void xESP110011_Load(object sender, EventArgs e)
        {
            // Projects is bound only at Load, so set it before showing the form. A null list shows
            // an empty grid and a count of 0.
            ProjectsGridControl.DataSource = Projects;
            SetProgramMessage(string.Format("Proyectos: {0}", Projects == null ? 0 : Projects.Count));
        }

        private void AceptSimpleButton_Click(object sender, EventArgs e)
        {
            // The as cast leaves SelectedProject null when no project row is focused, as with an
            // empty list, yet the dialog still returns OK, so callers check it.
            SelectedProject = ProjectsGridView.GetRow(ProjectsGridView.FocusedRowHandle) as CLS_ProjectInfo;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
