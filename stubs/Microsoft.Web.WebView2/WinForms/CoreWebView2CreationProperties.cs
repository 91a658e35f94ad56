// Stands in for WebView2 (Microsoft.Web.WebView2.WinForms.CoreWebView2CreationProperties): where the
// browser keeps its data; the stand-in keeps none.
namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }
}
