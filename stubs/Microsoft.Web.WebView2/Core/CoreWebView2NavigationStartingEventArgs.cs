// Stands in for WebView2 (Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs): the
// address about to be shown; a handler may Cancel.
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        public CoreWebView2NavigationStartingEventArgs(string Uri)
        {
            this.Uri = Uri;
        }

        public string Uri { get; private set; }
        public bool Cancel { get; set; }
    }
}
