using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.WinForms.eBook.Forms
{
    /// <summary>
    /// Shows a subset: the rows of its query (with the parameters given) in a grid, under its
    /// description. AllowEditLayout lets the user move and size its columns.
    /// </summary>
    public class xEBC560013 : eBookGeneralRibbonForm
    {
        private readonly CLS_SubsetInfo Subset;
        private readonly Hashtable Parameters;

        internal GridControl SubsetGridControl;
        internal GridView SubsetGridView;

        /// <summary>
        /// Same as passing no parameters: Parameters stays null.
        /// </summary>
        public xEBC560013(CLS_SubsetInfo Subset) : this(Subset, null)
        {
        }

        public xEBC560013(CLS_SubsetInfo Subset, Hashtable Parameters)
        {
            this.Subset = Subset;
            this.Parameters = Parameters;
            Name = "xEBC560013";
            // Subset must not be null. A blank description falls back to the subset's name for the
            // title.
            Text = string.IsNullOrWhiteSpace(Subset.Description) ? Subset.Name : Subset.Description;
            FormNameBarStaticItem.Caption = Name;
            SubsetGridControl = new GridControl { Name = "SubsetGridControl", Dock = DockStyle.Fill };
            SubsetGridView = new GridView(SubsetGridControl) { Name = "SubsetGridView" };
            SubsetGridControl.MainView = SubsetGridView;
            ClientPanel.Controls.Add(SubsetGridControl);
            Load += xEBC560013_Load;
        }

        public bool AllowEditLayout { get; set; }

        private void xEBC560013_Load(object sender, EventArgs e)
        {
            // AllowEditLayout is read here at Load, so set it before showing the form.
            SubsetGridView.OptionsCustomization.AllowColumnMoving = AllowEditLayout;
            SubsetGridView.OptionsCustomization.AllowColumnResizing = AllowEditLayout;
            try
            {
                SubsetGridControl.DataSource = new CLS_SubSet().GetData(Subset, Parameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xEBC560013: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
