// Stands in for WebView2 (Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs): the
// stand-in loads no page, so IsSuccess is false.
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public CoreWebView2NavigationCompletedEventArgs(bool IsSuccess)
        {
            this.IsSuccess = IsSuccess;
        }

        public bool IsSuccess { get; private set; }
    }
}
