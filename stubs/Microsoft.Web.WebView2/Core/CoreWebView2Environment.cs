// Stands in for WebView2 (Microsoft.Web.WebView2.Core.CoreWebView2Environment): the browser runtime a
// WebView2 control starts in; the stand-in needs none.
namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
    }
}
