using System;
using System.Configuration;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// Entra al portal de CFDI del SAT con el RFC de la empresa y su contraseña (la de la
    /// configuración general): abre el portal, llena la página de acceso y se cierra cuando el
    /// portal muestra su página de consulta, con esa sesión en WebBrowserSAT. Si el portal no
    /// carga en LoadTimeout segundos (o no hay navegador que lo cargue), se cierra con el motivo
    /// en ErrorMessage y WebBrowserSAT en null.
    /// </summary>
    public class xANC100012 : eBookGeneralRibbonForm
    {
        private const string IdSearchPanel = "ctl00_MainContent_UpnlBusqueda";

        protected readonly WebBrowser SATWebBrowser = new WebBrowser { Name = "SATWebBrowser", Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
        private readonly Timer WatchTimer = new Timer { Interval = 500 };
        private DateTime StartedOn;
        private bool PageLoaded;
        protected CLS_CompaniaInfo CompanyInfo;
        protected CLS_GeneralConfig_Info GeneralConfig;

        public xANC100012()
        {
            Name = "xANC100012";
            Text = "Portal del SAT";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(SATWebBrowser);
            int Seconds;
            LoadTimeout = int.TryParse(ConfigurationManager.AppSettings["PortalCFDITimeout"], out Seconds) && Seconds > 0 ? Seconds : 30;
            SATWebBrowser.DocumentCompleted += SATWebBrowser_DocumentCompleted;
            WatchTimer.Tick += WatchTimer_Tick;
            Shown += xANC100012_Shown;
            FormClosing += xANC100012_FormClosing;
        }

        /// <summary>
        /// Why the sign-in failed; empty when it did not.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The browser signed in to the portal; null while there is none.
        /// </summary>
        public WebBrowser WebBrowserSAT { get; set; }

        /// <summary>
        /// Seconds to wait for the portal's first page (setting PortalCFDITimeout, 30 by default).
        /// </summary>
        public int LoadTimeout { get; set; }

        private void xANC100012_Shown(object sender, EventArgs e)
        {
            ErrorMessage = string.Empty;
            WebBrowserSAT = null;
            StartedOn = DateTime.Now;
            WatchTimer.Start();
            SetProgramMessage("Conectando con el portal del SAT...");
            try
            {
                SATWebBrowser.Navigate(CLS_SATProcess.PortalAddress);
            }
            catch (Exception ex)
            {
                Fail(string.Format("No se pudo abrir el portal del SAT: {0}", ex.Message));
            }
        }

        private void WatchTimer_Tick(object sender, EventArgs e)
        {
            if (!PageLoaded && (DateTime.Now - StartedOn).TotalSeconds >= LoadTimeout)
            {
                Fail(string.Format("No se pudo cargar el portal del SAT ({0}): no respondió en {1} segundos.", CLS_SATProcess.PortalAddress, LoadTimeout));
                return;
            }
            OnWatch(DateTime.Now - StartedOn);
        }

        /// <summary>
        /// Runs every half second while the form waits for the sign-in.
        /// </summary>
        protected virtual void OnWatch(TimeSpan Elapsed)
        {
        }

        private void SATWebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                HtmlDocument Document = SATWebBrowser.Document;
                if (Document == null || SATWebBrowser.Url == null)
                {
                    return;
                }
                // The browser shows its own error page (res:) when the portal does not answer.
                if (SATWebBrowser.Url.Scheme == "res")
                {
                    Fail(string.Format("No se pudo cargar el portal del SAT ({0}).", CLS_SATProcess.PortalAddress));
                    return;
                }
                PageLoaded = true;
                if (new Uri(CLS_SATProcess.PortalAddress) == SATWebBrowser.Url && Document.GetElementById(IdSearchPanel) != null)
                {
                    WebBrowserSAT = SATWebBrowser;
                    ErrorMessage = string.Empty;
                    WatchTimer.Stop();
                    Close();
                    return;
                }
                HtmlElement Rfc = Document.GetElementById("rfc");
                HtmlElement Password = Document.GetElementById("password");
                if (Rfc != null && Password != null && LoadCredentials())
                {
                    Rfc.SetAttribute("value", CompanyInfo.Rfc);
                    Password.SetAttribute("value", GeneralConfig.ContrasenaSAT);
                    OnCredentialsFilled(Document);
                }
            }
            catch (Exception ex)
            {
                Fail(ex.Message);
            }
        }

        /// <summary>
        /// The access page has the RFC and the password: the user completes it (the captcha) and
        /// enters.
        /// </summary>
        protected virtual void OnCredentialsFilled(HtmlDocument Document)
        {
            SetProgramMessage("Complete el acceso al portal del SAT y presione Enviar.");
        }

        /// <summary>
        /// Reads the RFC of the company and the SAT password; false (and the form closes) when
        /// they are not configured.
        /// </summary>
        private bool LoadCredentials()
        {
            if (CompanyInfo == null)
            {
                CompanyInfo = new CLS_CompaniaBAL().GetCompaniaInfo();
                GeneralConfig = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
            }
            if (CompanyInfo == null || GeneralConfig == null || string.IsNullOrEmpty(GeneralConfig.ContrasenaSAT))
            {
                Fail("Falta configurar los datos de la empresa o la contraseña del SAT.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the form with the reason the sign-in failed.
        /// </summary>
        protected void Fail(string Message)
        {
            ErrorMessage = Message;
            WebBrowserSAT = null;
            WatchTimer.Stop();
            Close();
        }

        private void xANC100012_FormClosing(object sender, FormClosingEventArgs e)
        {
            WatchTimer.Stop();
            if (WebBrowserSAT == null && string.IsNullOrEmpty(ErrorMessage))
            {
                ErrorMessage = "No se inició sesión en el portal del SAT.";
            }
        }
    }
}
