/*
 * Holds, in a nested class of string constants, the portal addresses for the main page,
 * certificate login, issued and received invoice queries and the session login and logout steps,
 * plus one relative logout path.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public class CLS_SATThreadControl
    {
        public class SATLinks
        {
            public const string MainPage = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
            public const string FIELPage = "https://cfdiau.sat.gob.mx/nidp/app/login?id=SATx509Custom";

            /// <summary>
            /// The issued and received query pages share the main page's host.
            /// </summary>
            public const string InvoicePage = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx/";
            public const string ReceivedPage = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx/";
            public const string LogoutPartPage = "https://cfdiau.sat.gob.mx/nidp/lofc.jsp";
            public const string LoginPartPage = "https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon";


            /// <summary>
            /// This is the only relative path here, so it must be combined with a base address
            /// before use.
            /// </summary>
            public const string LogoutLink = "/logout.aspx?salir=y";
          
        }
    }
}
