using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.WinForms.eBook.Forms
{
    /// <summary>
    /// Shows a document of a book: the header row of folio DocumentNumber of book BookId.
    /// </summary>
    public class xEBC110014 : eBookGeneralRibbonForm
    {
        internal GridControl DocumentGridControl;
        internal GridView DocumentGridView;

        public xEBC110014()
        {
            Name = "xEBC110014";
            Text = "Documento";
            FormNameBarStaticItem.Caption = Name;
            DocumentGridControl = new GridControl { Name = "DocumentGridControl", Dock = DockStyle.Fill };
            DocumentGridView = new GridView(DocumentGridControl) { Name = "DocumentGridView" };
            DocumentGridControl.MainView = DocumentGridView;
            ClientPanel.Controls.Add(DocumentGridControl);
            Load += xEBC110014_Load;
        }

        /// <summary>
        /// Key of the book (dbconf_bloq.cve_bloq).
        /// </summary>
        public int BookId { get; set; }

        /// <summary>
        /// Folio (NUM_DOC) of the document.
        /// </summary>
        public int DocumentNumber { get; set; }

        /// <summary>
        /// True (the default) shows only the document DocumentNumber; false, every document of the
        /// book.
        /// </summary>
        public bool OnlyOneDocument { get; set; } = true;

        private void xEBC110014_Load(object sender, EventArgs e)
        {
            Text = string.Format("Documento {0}", DocumentNumber);
            try
            {
                DocumentGridControl.DataSource = new CLS_BookDataset(BookId, OnlyOneDocument ? string.Format("NUM_DOC = {0}", DocumentNumber) : "", "", false).HeaderTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xEBC110014: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
