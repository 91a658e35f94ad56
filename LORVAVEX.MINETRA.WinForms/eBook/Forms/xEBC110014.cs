using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.WinForms.eBook.Forms
{
    /// <summary>
    /// A document of a book: the header row of folio DocumentNumber of book BookId, new (the book's
    /// next folio) when the book holds none; Guardar writes what the user typed into the book.
    /// </summary>
    public class xEBC110014 : eBookGeneralRibbonForm
    {
        internal GridControl DocumentGridControl;
        internal GridView DocumentGridView;
        internal BarButtonItem SaveBarButtonItem;
        private CLS_BookDataset Document;

        public xEBC110014()
        {
            Name = "xEBC110014";
            Text = "Documento";
            FormNameBarStaticItem.Caption = Name;
            DocumentGridControl = new GridControl { Name = "DocumentGridControl", Dock = DockStyle.Fill };
            DocumentGridView = new GridView(DocumentGridControl) { Name = "DocumentGridView" };
            DocumentGridControl.MainView = DocumentGridView;
            ClientPanel.Controls.Add(DocumentGridControl);
            SaveBarButtonItem = new BarButtonItem { Name = "SaveBarButtonItem", Caption = "Guardar" };
            SaveBarButtonItem.ItemClick += SaveBarButtonItem_ItemClick;
            AddRibbonButtons("Documento", "Documento", SaveBarButtonItem);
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
                Document = new CLS_BookDataset(BookId, OnlyOneDocument ? string.Format("NUM_DOC = {0}", DocumentNumber) : "", "", false);
                if (OnlyOneDocument && Document.HeaderTable.Rows.Count == 0)
                {
                    Document.HeaderTable.Rows.Add(NewDocument(Document.HeaderTable));
                }
                DocumentGridControl.DataSource = Document.HeaderTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xEBC110014: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The document that follows the last one (DocumentNumber, as the callers hand it), with the
        /// book's key, the date and the user.
        /// </summary>
        private DataRow NewDocument(DataTable Header)
        {
            DataRow row = Header.NewRow();
            row["CVE_BLOQ"] = BookId;
            row["NUM_DOC"] = Math.Max(DocumentNumber, 0) + 1;
            row["FHA_ALTA"] = DateTime.Now;
            row["USUARIO"] = PROCNASA.GLOBAL.gUsuario == null ? (object)DBNull.Value : PROCNASA.GLOBAL.gUsuario.Login;
            return row;
        }

        private void SaveBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DocumentGridView.PostEditor();
                BindingContext[Document.HeaderTable].EndCurrentEdit();
                Document.Update();
                SetProgramMessage("Documento guardado.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xEBC110014: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
