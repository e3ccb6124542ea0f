/*
 * Returns an OIDC discovery response, preferring a copy cached in sign-in persistence and fetching
 * from the web when that copy is missing, older than its lifetime, unreadable, or bypassed. A
 * fetched response that is not an error is saved as a JSON pair of its raw document and the local
 * time of saving. Reading the pair back rebuilds the response through DiscoveryResponseWrapper,
 * using the configured authority or the "oidc" override from the API URI settings. GetAsync is the
 * only entry point, and both private helpers read and write the same persistence key.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class DiscoveryClient : IDiscoveryClient
    {
        /// <summary>
        /// Key for the cached pair, shared by Exists, LoadAsync, SaveAsync and Delete.
        /// </summary>
        private const string DiscoveryKey = "65DBF54A";

        /// <summary>
        /// A copy saved six days ago is returned as is; a copy saved eight days ago triggers a web
        /// fetch.
        /// </summary>
        private static readonly TimeSpan DiscoveryDataLifetime = TimeSpan.FromDays(7);

        private readonly ISignInPersistence signInPersistence;
        private readonly IIdentityModelDiscoveryClient discoveryClient;
        private readonly IOidcConfig oidcConfig;
        private readonly IApiUriSettingsService apiUriSettingsService;

        public DiscoveryClient(
            ISignInPersistence signInPersistence,
            IIdentityModelDiscoveryClient discoveryClient,
            IOidcConfig oidcConfig,
            IApiUriSettingsService apiUriSettingsService)
        {
            this.signInPersistence = signInPersistence;
            this.discoveryClient = discoveryClient;
            this.oidcConfig = oidcConfig;
            this.apiUriSettingsService = apiUriSettingsService;
        }

        public async Task<IDiscoveryResponse> GetAsync(bool forceUpdate = false)
        {
            // With forceUpdate the cache is not read, but a successful fetch still overwrites it.
            if (!forceUpdate && signInPersistence.Exists(DiscoveryKey))
            {
                try
                {
                    var (discoveryResponse, timestamp) = await GetDiscoveryResponseFromDiskAsync().ConfigureAwait(false);
                    if (DateTime.Now - timestamp <= DiscoveryDataLifetime)
                    {
                        return discoveryResponse;
                    }

                    var discoveryResponseFromWeb = await GetDiscoveryResponseFromWeb().ConfigureAwait(false);
                    // If the refresh fails, the stale copy is served instead of the error, so a
                    // previously good document is not lost.
                    return discoveryResponseFromWeb.IsError ? discoveryResponse : discoveryResponseFromWeb;
                }
                catch (Exception exception) when (exception is JsonException || exception is IOException)
                {
                    Loggers.ThreeSixtySignIn.LogWarning($"Exception while reading discovery response {exception.Message}. Going to try loading from the web.");
                    // Deleting the unreadable entry keeps the same bad data from being read again,
                    // and control then falls through to the web fetch. Only JSON and IO exceptions
                    // are caught here; any other exception propagates to the caller.
                    signInPersistence.Delete(DiscoveryKey);
                }
            }

            return await GetDiscoveryResponseFromWeb().ConfigureAwait(false);
        }

        private async Task<IDiscoveryResponse> GetDiscoveryResponseFromWeb()
        {
            var discoveryResponse = await discoveryClient.GetAsync().ConfigureAwait(false);
            // Error responses are returned without saving, so the cache keeps the last good
            // document.
            if (discoveryResponse.IsError)
            {
                return discoveryResponse;
            }

            // Newtonsoft writes the value tuple as Item1 and Item2 fields, which is the shape that
            // GetDiscoveryResponseFromDiskAsync reads back.
            await signInPersistence
                .SaveAsync(DiscoveryKey, JsonConvert.SerializeObject((discoveryResponse.Raw, DateTime.Now)))
                .ConfigureAwait(false);

            return discoveryResponse;
        }

        private async Task<(IDiscoveryResponse discoveryResponse, DateTime timestamp)> GetDiscoveryResponseFromDiskAsync()
        {
            // Text that does not match the saved tuple shape throws a JsonException, which
            // GetAsync catches.
            var (rawJson, timestamp) =
                JsonConvert.DeserializeObject<(string rawJson, DateTime timestamp)>(
                    await signInPersistence.LoadAsync(DiscoveryKey).ConfigureAwait(false));

            // Rebuilding from raw JSON reapplies the configured authority and extra endpoint
            // addresses as the discovery policy.
            // The sign-in server named in the API URI settings ("oidc"), if any, is the authority.
            var authority = apiUriSettingsService.TryGetServiceOverride("oidc", out var authorityOverride)
                ? authorityOverride.ToString().TrimEnd('/')
                : null;
            return (new DiscoveryResponseWrapper(rawJson, oidcConfig, authority), timestamp);
        }
    }
}
