namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// La verificación personalizada de los artículos 69 y 69-B (opciones ANCJ2 y DownloadLN);
    /// xANP200211.Types.cs holds its nested enums.
    /// </summary>
    public partial class xANP200211
    {
        public xANP200211()
        {
            Name = "xANP200211";
            Text = "Articulo 69 Personalizado";
            FormNameBarStaticItem.Caption = Name;
            Load += xANP200211_Load;
        }

        public ArticleType CurrentArticle { get; set; }
        public AutoStart AutoVerify { get; set; }
        public OriginType Origin { get; set; }

        /// <summary>
        /// Set by the DownloadLN option, which opens the form to update the lists by itself.
        /// </summary>
        public bool ActualizarListasNegrasAutomatico { get; set; }

        private void xANP200211_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentArticle: {0}; AutoVerify: {1}; Origin: {2}; ActualizarListasNegrasAutomatico: {3}",
                CurrentArticle, AutoVerify, Origin, ActualizarListasNegrasAutomatico));
        }
    }
}
