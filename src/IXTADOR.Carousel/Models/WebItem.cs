/*
 * Carousel entry that shows a URL in a ChromiumWebBrowser supplied from outside. The browser is
 * attached either in the constructor or, after XML deserialization, through SetBrowser; Load then
 * navigates it to Url. SetBrowser also installs a request handler that decides certificate errors
 * by host.
 */
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace IXTADOR.Carousel.Models
{
    [Serializable]
    public class WebItem : CarouselItem
    {
        
        public string Url { get; set; }

        /// <summary>
        /// Null until SetBrowser runs; Load and subclasses use it directly.
        /// </summary>
        protected ChromiumWebBrowser _browser;

        public ChromiumWebBrowser Browser { get { return _browser; } }

        public WebItem()
        {

        }

        /// <summary>
        /// When we deserialize, we can't happen to set the browser until after we have an instance.  Instead, we make sure it is happened
        /// via dependency injection
        /// </summary>
        /// <param name="browser"></param>
        public void SetBrowser(ChromiumWebBrowser browser)
        {
            this._browser = browser;

            // Each call replaces the browser's request handler and adds one more LoadError
            // subscription.
            this._browser.RequestHandler = new ExampleRequestHandler();

            this._browser.LoadError += _browser_LoadError;
        }

        public WebItem(ChromiumWebBrowser browser, string url)
        {
            SetBrowser(browser);

            Url = url;
        }

        private void _browser_LoadError(object sender, LoadErrorEventArgs e)
        {
           
        }

        public virtual void Load()
        {
            this._browser.Load(this.Url);
        }

        public override void AfterCefInitialized()
        {
            
        }

        public class ExampleRequestHandler : RequestHandler
        {

            /// <summary>
            /// Returning true tells CEF that the decision will come through the callback, which is
            /// invoked on a worker thread. The error is accepted only when the host is an IPv4
            /// literal starting with the prefix checked below; otherwise the request is cancelled.
            /// The callback is skipped if it is already disposed, and it is disposed after use.
            /// </summary>
            protected override bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
            {
                Task.Run(() =>
                {
                    if (!callback.IsDisposed)
                    {
                        using (callback)
                        {
                            var requestUri = new Uri(requestUrl);
                            if (requestUri.HostNameType == UriHostNameType.IPv4 && requestUri.Host.StartsWith("192.168."))
                                callback.Continue(true);
                            else
                                callback.Continue(false);
                        }
                    }
                });

                return true;
            }
        }
    }
}
