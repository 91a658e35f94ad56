namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// How the personalised article 69 / 69-B check is started (performArticulo69Persolizado sets
    /// these before showing the form); the form's other pieces read them.
    /// </summary>
    public partial class xANP200111
    {
        public enum ArticleType
        {
            Articulo69 = 0,
            Articulo69B = 1
        }

        public enum AutoStart
        {
            No = 0,
            Yes = 1
        }

        public enum OriginType
        {
            All = 0,
            Suppliers = 1,
            Clients = 2
        }

        public enum VerRelacionType
        {
            No = 0,
            Yes = 1
        }

        /// <summary>
        /// Which results are mailed: No (the default) mails nothing.
        /// </summary>
        public enum TypeMail
        {
            No = 0,
            JustNew = 1,
            OnlyNewAndWithoutIncident = 2,
            All = 3
        }

        public ArticleType CurrentArticle { get; set; }
        public AutoStart AutoVerify { get; set; }
        public OriginType Origin { get; set; }
        public VerRelacionType VerRelacion { get; set; }
        public TypeMail JustNew { get; set; }
    }
}
