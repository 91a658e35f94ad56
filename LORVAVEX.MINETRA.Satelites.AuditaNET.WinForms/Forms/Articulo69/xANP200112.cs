using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// El concentrado del artículo que se indica.
    /// </summary>
    public class xANP200112 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Nested here, so it is a separate type from xANP200116.ArticleType despite sharing member
        /// names.
        /// </summary>
        public enum ArticleType
        {
            Articulo69, Articulo69B
        }

        public xANP200112()
        {
            Name = "xANP200112";
            Text = "Artículo 69 Concentrado";
            FormNameBarStaticItem.Caption = Name;
            Load += xANP200112_Load;
        }

        public ArticleType CurrentArticle { get; set; }

        public bool DetalladoFacturacion { get; set; }

        /// <summary>
        /// Set CurrentArticle and DetalladoFacturacion before Load. If left unset, they show as
        /// Articulo69 and False.
        /// </summary>
        private void xANP200112_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentArticle: {0}; DetalladoFacturacion: {1}", CurrentArticle, DetalladoFacturacion));
        }
    }
}
