using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// La bitácora del concentrado del artículo que se indica.
    /// </summary>
    public class xANP200116 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Separate type from xANP200112.ArticleType; values do not convert between them
        /// implicitly.
        /// </summary>
        public enum ArticleType
        {
            Articulo69, Articulo69B
        }

        public xANP200116()
        {
            Name = "xANP200116";
            Text = "Bitácora Artículo 69 Concentrado";
            FormNameBarStaticItem.Caption = Name;
            Load += xANP200116_Load;
        }

        public ArticleType CurrentArticle { get; set; }

        /// <summary>
        /// CurrentArticle must be set before Load; unset, it reports Articulo69.
        /// </summary>
        private void xANP200116_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentArticle: {0}", CurrentArticle));
        }
    }
}
