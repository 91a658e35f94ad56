// Stands in for WebView2 (Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs).
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        public CoreWebView2InitializationCompletedEventArgs(Exception InitializationException)
        {
            this.InitializationException = InitializationException;
        }

        public Exception InitializationException { get; private set; }

        public bool IsSuccess
        {
            get { return InitializationException == null; }
        }
    }
}
