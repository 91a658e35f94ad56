using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls
{
    /// <summary>
    /// The pages of a paged result: first, previous, "Página N de M", next and last. A page the
    /// user moves to is raised with PageChanged; SetPageNumber and SetTotalPages only show.
    /// </summary>
    public class CTRL_Paginacion : XtraUserControl
    {
        public event EventHandler<int> PageChanged;

        /// <summary>
        /// Docking lays out the last added control first, so the label, added first, fills what the
        /// buttons leave, and Primera and Ultima, added after their neighbours, take the outer
        /// edges: |&lt; &lt; Página N de M &gt; &gt;|.
        /// </summary>
        private readonly SimpleButton PrimeraSimpleButton = new SimpleButton { Name = "PrimeraSimpleButton", Text = "|<", Dock = DockStyle.Left, Width = 30 };
        private readonly SimpleButton AnteriorSimpleButton = new SimpleButton { Name = "AnteriorSimpleButton", Text = "<", Dock = DockStyle.Left, Width = 30 };
        private readonly LabelControl PaginaLabelControl = new LabelControl { Name = "PaginaLabelControl", Dock = DockStyle.Fill, AutoSize = false };
        private readonly SimpleButton SiguienteSimpleButton = new SimpleButton { Name = "SiguienteSimpleButton", Text = ">", Dock = DockStyle.Right, Width = 30 };
        private readonly SimpleButton UltimaSimpleButton = new SimpleButton { Name = "UltimaSimpleButton", Text = ">|", Dock = DockStyle.Right, Width = 30 };
        private int PageNumber = 1;
        private int TotalPages = 1;

        public CTRL_Paginacion()
        {
            PaginaLabelControl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Controls.Add(PaginaLabelControl);
            Controls.Add(AnteriorSimpleButton);
            Controls.Add(PrimeraSimpleButton);
            Controls.Add(SiguienteSimpleButton);
            Controls.Add(UltimaSimpleButton);
            PrimeraSimpleButton.Click += (sender, e) => MoveTo(1);
            AnteriorSimpleButton.Click += (sender, e) => MoveTo(PageNumber - 1);
            SiguienteSimpleButton.Click += (sender, e) => MoveTo(PageNumber + 1);
            UltimaSimpleButton.Click += (sender, e) => MoveTo(TotalPages);
            ShowPage();
        }

        public int GetPageNumber()
        {
            return PageNumber;
        }

        public void SetPageNumber(int Page)
        {
            // TotalPages is at least 1, so the page always lands in 1..TotalPages: 0 shows 1, and
            // 9 with 5 pages shows 5. No PageChanged is raised.
            PageNumber = Math.Max(1, Math.Min(Page, TotalPages));
            ShowPage();
        }

        /// <summary>
        /// The number of pages (at least one); the current page stays within them.
        /// </summary>
        public void SetTotalPages(int Pages)
        {
            TotalPages = Math.Max(1, Pages);
            // Going from 10 to 3 pages while on page 7 shows page 3, with no PageChanged.
            SetPageNumber(PageNumber);
        }

        private void MoveTo(int Page)
        {
            int page = Math.Max(1, Math.Min(Page, TotalPages));
            // A click that clamps to the current page, such as "<" on page 1, raises nothing.
            if (page == PageNumber)
                return;
            PageNumber = page;
            ShowPage();
            PageChanged?.Invoke(this, PageNumber);
        }

        private void ShowPage()
        {
            PaginaLabelControl.Text = string.Format("Página {0} de {1}", PageNumber, TotalPages);
            // With a single page all four buttons are disabled.
            PrimeraSimpleButton.Enabled = AnteriorSimpleButton.Enabled = PageNumber > 1;
            SiguienteSimpleButton.Enabled = UltimaSimpleButton.Enabled = PageNumber < TotalPages;
        }
    }
}
