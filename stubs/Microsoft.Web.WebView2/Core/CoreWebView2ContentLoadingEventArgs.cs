// Stands in for WebView2 (Microsoft.Web.WebView2.Core.CoreWebView2ContentLoadingEventArgs).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2ContentLoadingEventArgs : EventArgs
    {
        public CoreWebView2ContentLoadingEventArgs(bool IsErrorPage)
        {
            this.IsErrorPage = IsErrorPage;
        }

        public bool IsErrorPage { get; private set; }
    }
}
