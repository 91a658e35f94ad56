/*
 * Nested enums on this form give named integer codes for the article kind, an auto-start choice
 * and an origin filter.
 */
using DevExpress.Data;
using System.Windows.Forms;
using System.Data.Common;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANP201111 : DevExpress.XtraEditors.XtraForm
    {
        #region [Eums... ]
        public enum ArticleType
        {
            Articulo69 = 0,
            Articulo69B = 1
        }

        public enum AutoStart
        {
            /// <summary>
            /// Yes is 1 and No is 0, so casting to int gives a flag value.
            /// </summary>
            Yes = 1,
            No = 0
        }

        public enum OriginType
        {
            All = 0,
            Suppliers = 1,
            Clients = 2
        }
        #endregion
    }
}
