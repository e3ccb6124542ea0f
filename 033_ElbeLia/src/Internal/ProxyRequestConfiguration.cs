/*
 * Supplies proxy credentials to the embedded Chromium browser. When an authentication request
 * comes from a proxy and the proxy provider is enabled, it answers with the username and password
 * of the provider's current proxy. All other requests go to the base handler.
 */
using System.Net.Http;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using CefSharp;

namespace ElbeLia.Internal
{
    internal sealed class ProxyRequestConfiguration : ChromiumRendererTelemetryHandler
    {
        private readonly IProxyProvider proxyProvider;

        public ProxyRequestConfiguration(IProxyProvider proxyProvider, string browserContext)
            : base(browserContext, null)
        {
            this.proxyProvider = proxyProvider;
        }

        protected override bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            if (!isProxy || !this.proxyProvider.IsEnabled)
            {
                return base.GetAuthCredentials(browserControl, browser, originUrl, isProxy, host, port, realm, scheme, callback);
            }

            var proxy = this.proxyProvider.GetProxy();
            // Asks for the credential with a null URI and an empty authentication type, then
            // passes its username and password straight to the callback.
            var credential = proxy.Credentials.GetCredential(null, string.Empty);
            callback.Continue(credential.UserName, credential.Password);
            // Returning true tells CEF that the request is handled and that the callback has been
            // continued.
            return true;
        }
    }
}
