/*
 * Fetches the OpenID Connect discovery document through a DiscoveryDocumentClient that is rebuilt
 * whenever the OIDC or request configuration raises Updated. One semaphore guards the client, so a
 * rebuild, a fetch and disposal never overlap. The disposed flag is checked inside that lock, so
 * no fetch reaches a released client. The authority comes from the API URI override when one
 * exists, otherwise from the OIDC config.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Api;
using IdentityModel.Client;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class IdentityModelDiscoveryClient : IIdentityModelDiscoveryClient, IDisposable
    {
        private readonly IOidcConfig oidcConfig;
        private readonly IProxyProvider proxyProvider;
        private readonly IRequestConfiguration requestConfiguration;
        /// <summary>
        /// A capacity of one makes this a mutex usable from both the synchronous handlers and async
        /// GetAsync. Wait in ConfigUpdated blocks the event-raising thread until a fetch already
        /// under way ends.
        /// </summary>
        private readonly SemaphoreSlim discoveryClientSync = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        /// <summary>
        /// Zero while live and one after Dispose; it is written with Interlocked and read with
        /// Volatile so the check holds across threads.
        /// </summary>
        private int disposed;

        private DiscoveryDocumentClient discoveryClient;
        private readonly IApiUriSettingsService apiUriSettingsService;

        public IdentityModelDiscoveryClient(IOidcConfig oidcConfig, IProxyProvider proxyProvider, IRequestConfiguration requestConfiguration, IApiUriSettingsService apiUriSettingsService)
        {
            this.oidcConfig = oidcConfig;
            this.apiUriSettingsService = apiUriSettingsService;
            this.proxyProvider = proxyProvider;
            this.requestConfiguration = requestConfiguration;
            this.discoveryClient = this.CreateClient();

            oidcConfig.Updated += this.ConfigUpdated;
            requestConfiguration.Updated += this.ConfigUpdated;
        }

        private void ConfigUpdated(object sender, EventArgs e)
        {
            this.discoveryClientSync.Wait();

            try
            {
                // An update racing with Dispose must not create a new client after the old one has
                // been released.
                if (Volatile.Read(ref this.disposed) != 0)
                {
                    return;
                }

                this.discoveryClient?.Dispose();
                this.discoveryClient = this.CreateClient();
            }
            finally
            {
                this.discoveryClientSync.Release();
            }
        }

        private DiscoveryDocumentClient CreateClient()
        {
            var proxy = this.proxyProvider.GetProxy();

            // The "oidc" entry of the API URI override file names another sign-in server.
            var authority = this.apiUriSettingsService.TryGetServiceOverride("oidc", out var authorityOverride)
                ? authorityOverride.ToString().TrimEnd('/')
                : this.oidcConfig.Authority;
            // Each client gets its own handler with the proxy current at build time, so a proxy
            // change takes effect only after a config update triggers a rebuild.
            var discoveryClient = new DiscoveryDocumentClient(authority, innerHttpMessageHandler: new HttpClientHandler
            {
                Proxy = proxy
            });

            // The extra base addresses let the discovery policy accept endpoints hosted outside
            // the authority.
            discoveryClient.Policy = new DiscoveryPolicy
            {
                AdditionalEndpointBaseAddresses = this.oidcConfig.AdditionalEndpointAddresses
            };

            return discoveryClient;
        }

        public void Dispose()
        {
            // Exchange makes Dispose idempotent: only the first call unsubscribes and releases the
            // client.
            if (Interlocked.Exchange(ref this.disposed, 1) != 0)
            {
                return;
            }

            this.oidcConfig.Updated -= this.ConfigUpdated;
            this.requestConfiguration.Updated -= this.ConfigUpdated;

            // Waiting here lets a fetch already in progress finish before its client is disposed.
            this.discoveryClientSync.Wait();

            try
            {
                this.discoveryClient?.Dispose();
                this.discoveryClient = null;
            }
            finally
            {
                this.discoveryClientSync.Release();
            }
        }

        public async Task<IDiscoveryResponse> GetAsync()
        {
            await this.discoveryClientSync.WaitAsync().ConfigureAwait(false);

            try
            {
                if (Volatile.Read(ref this.disposed) != 0)
                {
                    throw new ObjectDisposedException(nameof(IdentityModelDiscoveryClient));
                }

                // The lock is held across the network call, so discovery fetches run strictly one
                // at a time.
                var discoveryResponse = await this.discoveryClient.GetAsync().ConfigureAwait(false);
                return new DiscoveryResponseWrapper(discoveryResponse);
            }
            finally
            {
                this.discoveryClientSync.Release();
            }
        }
    }
}
