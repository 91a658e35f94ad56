// Stands in for WebView2 (Microsoft.Web.WebView2.WinForms.WebView2): a browser control. The Edge
// runtime it needs is not on these machines, so this plain stand-in shows, as read-only text, the
// address it is sent to (or the HTML it is given), raising NavigationStarting, ContentLoading and
// NavigationCompleted (not successful: no page is loaded) as a navigation would.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, System.ComponentModel.ISupportInitialize
    {
        private readonly TextBox Page = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = true };

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2ContentLoadingEventArgs> ContentLoading;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public WebView2()
        {
            Controls.Add(Page);
        }

        /// <summary>
        /// Null until EnsureCoreWebView2Async.
        /// </summary>
        public CoreWebView2 CoreWebView2 { get; private set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public bool AllowExternalDrop { get; set; }
        public double ZoomFactor { get; set; } = 1;

        public Color DefaultBackgroundColor
        {
            get { return Page.BackColor; }
            set { Page.BackColor = value; }
        }

        /// <summary>
        /// The address shown; setting it navigates there.
        /// </summary>
        public Uri Source
        {
            get { return CoreWebView2 == null ? null : new Uri(CoreWebView2.Source); }
            set
            {
                EnsureCore();
                CoreWebView2.Navigate(value.AbsoluteUri);
            }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment Environment)
        {
            EnsureCore();
            return Task.FromResult(0);
        }

        private void EnsureCore()
        {
            if (CoreWebView2 != null)
            {
                return;
            }
            CoreWebView2 = new CoreWebView2(this);
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(null));
        }

        /// <summary>
        /// Shows a navigation's text, raising the navigation's events around it.
        /// </summary>
        internal void ShowNavigation(Uri Address, string Text)
        {
            CoreWebView2NavigationStartingEventArgs starting = new CoreWebView2NavigationStartingEventArgs(Address.AbsoluteUri);
            NavigationStarting?.Invoke(this, starting);
            if (starting.Cancel)
            {
                return;
            }
            ContentLoading?.Invoke(this, new CoreWebView2ContentLoadingEventArgs(false));
            Page.Text = Text;
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(false));
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }
    }
}
