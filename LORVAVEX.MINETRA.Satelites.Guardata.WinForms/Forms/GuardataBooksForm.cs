using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The books of the Guardata module: the satellite's master book and the books beside it
    /// (the documents' header and detail, the log), each once.
    /// </summary>
    public partial class GuardataBooksForm
    {
        private readonly List<CLS_gMaestraDAL.GuardataBooks> Books = new List<CLS_gMaestraDAL.GuardataBooks>();
        private GridControl BooksGridControl;
        private GridView BooksGridView;

        public GuardataBooksForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            BooksGridControl = new GridControl();
            BooksGridView = new GridView();
            ((ISupportInitialize)BooksGridControl).BeginInit();
            ((ISupportInitialize)BooksGridView).BeginInit();
            SuspendLayout();
            ClientPanel.Controls.Add(BooksGridControl);
            BooksGridControl.Dock = DockStyle.Fill;
            BooksGridControl.MainView = BooksGridView;
            BooksGridControl.Name = "BooksGridControl";
            BooksGridView.Columns.AddRange(new GridColumn[] { new GridColumn { Caption = "Libro", FieldName = "BookName", Name = "BookNameGridColumn", Visible = true, VisibleIndex = 0 } });
            BooksGridView.GridControl = BooksGridControl;
            BooksGridView.Name = "BooksGridView";
            BooksGridView.OptionsBehavior.Editable = false;
            Name = "GuardataBooksForm";
            Text = "Libros de Guardata";
            Load += new EventHandler(GuardataBooksForm_Load);
            ((ISupportInitialize)BooksGridControl).EndInit();
            ((ISupportInitialize)BooksGridView).EndInit();
            ResumeLayout(false);
        }

        private void GuardataBooksForm_Load(object sender, EventArgs e)
        {
            // Each book is tested by its own predicate against the books already listed.
            BookNamePredicates predicates = new BookNamePredicates();
            BookNameClosure closure = new BookNameClosure(null) { MaestraDal = new CLS_gMaestraDAL() };
            // The master book goes first, so a later book whose predicate matches it is not added
            // again.
            AddBook(closure.MaestraDal.BookName, closure.IsMaestraBookMatch);
            AddBook("gComprobanteENC", predicates.IsComprobanteEncBook);
            AddBook("gComprobanteDET", predicates.IsComprobanteDetBook);
            AddBook("gBitacora", predicates.IsBitacoraBook);
            FormNameBarStaticItem.Caption = Name;
            // The source is bound only after the list is filled, because a List<T> raises no
            // change events for the grid.
            BooksGridControl.DataSource = Books;
        }

        /// <summary>
        /// Adds the book unless the list already holds one the predicate matches.
        /// </summary>
        private void AddBook(string BookName, Predicate<CLS_gMaestraDAL.GuardataBooks> IsBook)
        {
            // On the empty list Exists is false, so the first book is always added.
            if (!Books.Exists(IsBook))
            {
                Books.Add(new CLS_gMaestraDAL.GuardataBooks { BookName = BookName });
            }
        }
    }
}
