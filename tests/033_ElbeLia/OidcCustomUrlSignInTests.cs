using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Internal.SignIn;
using Xunit;
using Zaldaren.Configuration;

namespace Zaldaren.Tests.AuthoringStart
{
    public sealed class OidcCustomUrlSignInTests
    {
        // The browser's callback reaches the first instance as a second instance's arguments.
        [Fact]
        public async Task TheCallbackHandedOverByASecondInstanceEndsTheWaitOfTheNextSignIn()
        {
            using var config = new OidcConfig(Observable.Never<INetworkEnvironment>());
            var data = new OidcData();
            var listener = new StorylineOidcCustomUrlSchemeListener(config, data, Serilog.Core.Logger.None);

            using (var cancellation = new CancellationTokenSource())
            {
                var (_, abandoned) = listener.StartListening(cancellation.Token);
                cancellation.Cancel();
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => abandoned);
            }

            var (redirectUri, callback) = listener.StartListening(CancellationToken.None);
            Assert.Equal(config.CustomSchemeRedirectUri, redirectUri);
            await data.CallbackDataAsync(new[] { "zaldaren://callback/?code=abc&state=xyz" });

            Assert.Contains("code=abc", await callback);
        }
    }
}
