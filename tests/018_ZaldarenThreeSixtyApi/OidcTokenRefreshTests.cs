using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Stubs.ThreeSixty;
using Zaldaren.ThreeSixty.Api.Internal;
using Zaldaren.ThreeSixty.Core.Internal;

namespace Zaldaren.Tests.ThreeSixtyApi
{
    /// <summary>
    /// The signed-in HTTP pipeline (the refresh-token handler the OIDC client factory puts in front
    /// of every request): a refused access token is refreshed once and the call repeated; a
    /// refused refresh token is reported as expired, which signs the user out.
    /// </summary>
    public class OidcTokenRefreshTests
    {
        private static async Task<JObject> ExchangeCodeAsync(ThreeSixtyStandIn service)
        {
            using var http = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code"] = service.SignInUser("author@example.com"),
                ["client_id"] = "desktop"
            });
            var response = await http.PostAsync(new Uri(service.BaseAddress, "connect/token"), form);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        private static HttpClient CreateSignedInClient(Oidc oidc)
        {
            var oidcConfig = new OidcConfig(Observable.Never<INetworkEnvironment>());
            var factory = new RefreshTokenHandlerFactory(oidc, oidcConfig, new OidcTokenClientFactory(oidcConfig, new NoProxy()));
            return new HttpClient(factory.Create(new HttpClientHandler { UseProxy = false }));
        }

        [Fact]
        public async Task ExpiredAccessTokenIsRefreshedAndTheCallRepeated()
        {
            using var service = ThreeSixtyStandIn.Start();
            service.AccessTokenLifetime = TimeSpan.Zero;
            var tokens = await ExchangeCodeAsync(service);
            service.AccessTokenLifetime = TimeSpan.FromHours(1);
            var oidc = new Oidc();
            oidc.UpdateConfiguration((string)tokens["access_token"], (string)tokens["id_token"], (string)tokens["refresh_token"], new Uri(service.BaseAddress, "connect/token").ToString());
            var refreshed = 0;
            using var subscription = oidc.WhenTokensRefreshed.Subscribe(_ => refreshed++);
            using var http = CreateSignedInClient(oidc);

            var response = await http.GetAsync(new Uri(service.BaseAddress, "review/items"));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(1, refreshed);
            Assert.NotEqual((string)tokens["access_token"], oidc.AccessToken);
            Assert.NotEqual((string)tokens["refresh_token"], oidc.RefreshToken);
        }

        [Fact]
        public async Task RefusedRefreshTokenIsReportedAsExpiredAndTheRefusalReturned()
        {
            using var service = ThreeSixtyStandIn.Start();
            var oidc = new Oidc();
            oidc.UpdateConfiguration("not-issued", null, "not-issued-either", new Uri(service.BaseAddress, "connect/token").ToString());
            var errors = new List<bool>();
            using var subscription = oidc.WhenRefreshError.Subscribe(errors.Add);
            using var http = CreateSignedInClient(oidc);

            var response = await http.GetAsync(new Uri(service.BaseAddress, "review/items"));

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal(new[] { true }, errors);
            Assert.Equal("not-issued", oidc.AccessToken);
        }

        private sealed class NoProxy : IProxyProvider
        {
            public bool IsEnabled => false;

            public IWebProxy GetProxy() => null;
        }
    }
}
