/*
 * Nested enums giving types to the form's CurrentArticle, AutoVerify and Origin properties, which
 * its Load handler writes into the program message.
 */
using LORVAVEX.MINETRA.WinForms;
using DxE = DevExpress.XtraEditors;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANP200211 : eBookGeneralRibbonForm
    {
        public enum AutoStart
        {
            Yes = 1,
            /// <summary>
            /// No is 0, so an AutoVerify property that is never set defaults to No.
            /// </summary>
            No = 0,
        }

        public enum ArticleType : int
        {
            Articulo69 = 0,
            Articulo69B = 1
        }
         
        public enum OriginType
        {
            /// <summary>
            /// All is 0, so an Origin that is never set means All.
            /// </summary>
            All = 0,
            Suppliers = 1,
            Clients = 2
        }
    }
}
