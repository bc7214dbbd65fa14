/*
 * Calls the protected OnCertificateError of WebItem.ExampleRequestHandler through reflection and
 * records what it passes to the callback.
 */
using CefSharp;
using IXTADOR.Carousel.Models;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace IXTADOR.Carousel.Tests
{
    public class WebItemTests
    {
        private class RecordingCallback : IRequestCallback
        {
            /// <summary>
            /// Continue completes this task, so the test can await the verdict; a second Continue
            /// would throw.
            /// </summary>
            public TaskCompletionSource<bool> Allowed = new TaskCompletionSource<bool>();

            public bool IsDisposed { get; private set; }

            public void Continue(bool allow)
            {
                this.Allowed.SetResult(allow);
            }

            public void Dispose()
            {
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Only the dotted-quad host is allowed; an outside host, that kind of address inside a
        /// query string, and a host name merely starting with 192.168 are refused.
        /// </summary>
        [Theory]
        [InlineData("https://192.168.168.10/TD/web/dashboard.php", true)]
        [InlineData("https://pro.benzinga.com/dashboard/", false)]
        [InlineData("https://pro.benzinga.com/login?next=https://192.168.1.1/", false)]
        [InlineData("https://192.168.example.com/", false)]
        public async Task CertificateErrorIsAcceptedOnlyOnLocalNetwork(string requestUrl, bool allowed)
        {
            var handler = new WebItem.ExampleRequestHandler();
            var callback = new RecordingCallback();
            var onCertificateError = typeof(WebItem.ExampleRequestHandler).GetMethod("OnCertificateError", BindingFlags.Instance | BindingFlags.NonPublic);

            // The browser, frame and certificate arguments are null, so the handler is expected to
            // decide from requestUrl alone.
            var handled = (bool)onCertificateError.Invoke(handler, new object[] { null, null, default(CefErrorCode), requestUrl, null, callback });

            Assert.True(handled);
            Assert.Equal(allowed, await callback.Allowed.Task);
        }
    }
}
