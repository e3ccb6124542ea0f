using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Api.Internal;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ThreeSixtyApi
{
    /// <summary>
    /// The downloads' throttle (Downloader's): the cooldown that a service's failures put on its
    /// next requests, on a clock that the test moves.
    /// </summary>
    public class DownloadRequestPolicyTests
    {
        private static readonly Uri Item = new Uri("https://cdn.example.com/media/item.png");

        [Fact]
        public async Task AForbiddenResponseLeavesTheServiceFailureCountAsItWas()
        {
            var now = TimeSpan.Zero;
            using var policy = new DownloadRequestPolicy(new Configuration(), () => now, (wait, token) => { now += wait; return Task.CompletedTask; }, () => 1.0);

            foreach (var status in new[] { HttpStatusCode.ServiceUnavailable, HttpStatusCode.ServiceUnavailable, HttpStatusCode.Forbidden, HttpStatusCode.ServiceUnavailable })
            {
                now += TimeSpan.FromMinutes(10);
                await Assert.ThrowsAsync<HttpClientException>(() => policy.ExecuteAsync(Item, token => throw new HttpClientException(status), false, CancellationToken.None));
            }

            // The third counted server error: 30 s doubled twice.
            var deferred = await Assert.ThrowsAsync<DownloadDeferredException>(() => policy.ExecuteAsync(Item, token => throw new InvalidOperationException(), false, CancellationToken.None, new DownloadRetryState()));
            Assert.Equal(TimeSpan.FromSeconds(120), deferred.RetryAfter);
        }

        private sealed class Configuration : IRequestConfiguration
        {
            public event EventHandler Updated { add { } remove { } }

            public bool UseStageEnvironment => false;

            public Uri BaseAddress => new Uri("https://api.example.com/");

            public string SubscriptionValidationKey => string.Empty;

            public IWebProxy GetProxy() => null;

            public void ChangeSubscriptionRegion(SubscriptionRegion newRegion)
            {
            }
        }
    }
}
