// Stands in for WebView2 (Microsoft.Web.WebView2.Core.CoreWebView2): the browser behind a WebView2
// control. There is no browser engine here: navigating shows the address, NavigateToString shows the
// HTML as text, and the navigation completes without success; a script cannot be run.
using System;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly Microsoft.Web.WebView2.WinForms.WebView2 Owner;

        internal CoreWebView2(Microsoft.Web.WebView2.WinForms.WebView2 Owner)
        {
            this.Owner = Owner;
        }

        /// <summary>
        /// The address shown last.
        /// </summary>
        public string Source { get; private set; } = "about:blank";

        public void Navigate(string Uri)
        {
            Source = Uri;
            Owner.ShowNavigation(new Uri(Uri), "Dirección: " + Uri);
        }

        public void NavigateToString(string HtmlContent)
        {
            Source = "about:blank";
            Owner.ShowNavigation(new Uri("about:blank"), HtmlContent);
        }

        /// <summary>
        /// Fails: the stand-in has no script engine to run the script in.
        /// </summary>
        public Task<string> ExecuteScriptAsync(string JavaScript)
        {
            TaskCompletionSource<string> result = new TaskCompletionSource<string>();
            result.SetException(new NotSupportedException("El sustituto de WebView2 no ejecuta scripts: falta el navegador Edge."));
            return result.Task;
        }
    }
}
