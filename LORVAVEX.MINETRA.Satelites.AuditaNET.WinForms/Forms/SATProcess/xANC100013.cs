using System;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// Entra al portal de CFDI del SAT sin que nadie intervenga (los procesos automáticos la
    /// muestran diminuta): llena el RFC y la contraseña y envía el acceso. Si el portal pide un
    /// captcha, o no termina de entrar en SignInTimeout segundos, se cierra con el motivo en
    /// ErrorMessage; quien la llama cuenta ese intento (AttemptLogin) como fallido.
    /// </summary>
    public class xANC100013 : xANC100012
    {
        public xANC100013()
        {
            Name = "xANC100013";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC100013_Load;
        }

        public int AttemptLogin { get; set; }

        /// <summary>
        /// Seconds the whole sign-in may take.
        /// </summary>
        public int SignInTimeout { get; set; } = 120;

        private void xANC100013_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.Format("Intento: {0}", AttemptLogin));
        }

        protected override void OnWatch(TimeSpan Elapsed)
        {
            if (Elapsed.TotalSeconds >= SignInTimeout)
            {
                Fail(string.Format("No se pudo iniciar sesión en el portal del SAT en {0} segundos (intento {1}).", SignInTimeout, AttemptLogin));
            }
        }

        /// <summary>
        /// Sends the access; a captcha cannot be answered without the user.
        /// </summary>
        protected override void OnCredentialsFilled(HtmlDocument Document)
        {
            HtmlElement Captcha = Document.GetElementById("userCaptcha");
            if (Captcha != null && !(Captcha.Style ?? string.Empty).Replace(" ", string.Empty).ToLower().Contains("display:none"))
            {
                Fail("El portal del SAT pide un captcha: el acceso debe hacerse desde la ventana del portal.");
                return;
            }
            HtmlElement Submit = Document.GetElementById("submit");
            if (Submit == null)
            {
                Fail("El portal del SAT no mostró el botón de acceso.");
                return;
            }
            Submit.InvokeMember("click");
        }
    }
}
