// Stand-in for CefSharp (CefSharp.Wpf), the Chromium browser control, which no package source
// here serves. It holds only what IXTADOR.Carousel calls. It renders nothing and opens no
// connection: Load(url) only takes the address and reports the load as finished, and scripts
// are not run.
using CefSharp.Handler;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Nothing to do without a browser process
        /// </summary>
        public static void EnableHighDPISupport()
        {
        }

        /// <summary>
        /// The settings are ignored here; CefSharp uses them to start the browser process.
        /// </summary>
        public static void Initialize(CefSettings settings)
        {
            IsInitialized = true;
        }
    }

    public class CefSettings
    {
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public interface IWebBrowser
    {
    }

    public interface IBrowser
    {
    }

    public interface ISslInfo
    {
    }

    public enum CefErrorCode
    {
    }

    public interface IRequestCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(bool allow);
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading)
        {
            this.IsLoading = isLoading;
        }

        public bool IsLoading { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
    }

    public static class WebBrowserExtensions
    {
        /// <summary>
        /// Completes at once: there is no page to run the script in
        /// </summary>
        public static Task EvaluateScriptAsync(this IWebBrowser browser, string script)
        {
            return Task.CompletedTask;
        }
    }
}

namespace CefSharp.Handler
{
    public class RequestHandler
    {
        protected virtual bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            return false;
        }
    }
}

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser),
            new PropertyMetadata(null, (d, e) => ((ChromiumWebBrowser)d).AddressChanged?.Invoke(d, e)));

        private static readonly DependencyProperty IsBrowserInitializedProperty = DependencyProperty.Register(
            "IsBrowserInitialized", typeof(bool), typeof(ChromiumWebBrowser),
            new PropertyMetadata(false, (d, e) => ((ChromiumWebBrowser)d).IsBrowserInitializedChanged?.Invoke(d, e)));

        public ChromiumWebBrowser()
        {
            // The browser counts as ready once the control stands in a window
            this.Loaded += (s, e) => this.SetValue(IsBrowserInitializedProperty, true);
        }

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public event DependencyPropertyChangedEventHandler AddressChanged;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

#pragma warning disable CS0067 // nothing is fetched, so no load fails
        public event EventHandler<LoadErrorEventArgs> LoadError;
#pragma warning restore CS0067

        /// <summary>
        /// Read-only in this stub; in CefSharp, setting Address starts a load.
        /// </summary>
        public string Address
        {
            get { return (string)this.GetValue(AddressProperty); }
        }

        public RequestHandler RequestHandler { get; set; }

        /// <summary>
        /// Takes the address, then reports the load as finished, after this call has returned
        /// </summary>
        public void Load(string url)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.SetValue(AddressProperty, url);
                this.LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
            }));
        }
    }
}
