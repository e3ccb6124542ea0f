using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Stubs.ThreeSixty;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Xunit;

namespace Zaldaren.Tests.DesktopService
{
    /// <summary>
    /// The developer build on the "local" channel started from its Main, with the 360 stand-in on
    /// this machine named by its API URI override file.
    /// </summary>
    public sealed class StandInServiceFixture : IDisposable
    {
        public StandInServiceFixture()
        {
            StandIn = ThreeSixtyStandIn.Start();
            Service = DesktopServiceProcess.LocalChannel(StandIn.BaseAddress);
        }

        public ThreeSixtyStandIn StandIn { get; }

        public DesktopServiceProcess Service { get; }

        public void Dispose()
        {
            Service.Dispose();
            StandIn.Dispose();
        }
    }

    /// <summary>The jobs of the started service that reach the 360 services, behind the subscription check (the stand-in reports none).</summary>
    [Collection(DesktopServiceCollection.Name)]
    public sealed class StandInServiceTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture fixture;

        public StandInServiceTests(StandInServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task OverJsonRpcASignedInUserWithoutSubscriptionFindsAStockPhotoByName()
        {
            fixture.StandIn.Store("sunset-beach.jpg", new byte[] { 1, 2, 3, 4 }, "stock-media/photo");
            using (var jsonRpc = await fixture.Service.ConnectJsonRpcAsync())
            {
                var signIn = DesktopServiceProcess.Proxy<IRpcSignInHelper>(jsonRpc);
                var stockMedia = DesktopServiceProcess.Proxy<IStockMediaSearcher>(jsonRpc);
                jsonRpc.StartListening();

                var session = await signIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                var response = await stockMedia.JsonSearchAsync("sunset", StockMediaType.Photo, 1, CancellationToken.None);

                Assert.Equal(SignInResult.SignedOutInvalidSubscription, session.SignInResult);
                Assert.EndsWith("/sunset-beach.jpg", Assert.Single(response.Results).Id);
            }
        }

        /// <remarks>
        /// Cloud projects belong to a signed-in account, and a sign-in without a subscription
        /// leaves the session signed out: the service's cloud project sync (037) creates nothing,
        /// and no project reaches the stand-in's store.
        /// </remarks>
        [Fact]
        public async Task OverJsonRpcASignInWithoutSubscriptionCreatesNoCloudProject()
        {
            using (var jsonRpc = await fixture.Service.ConnectJsonRpcAsync())
            {
                var signIn = DesktopServiceProcess.Proxy<IRpcSignInHelper>(jsonRpc);
                var cloudProjects = DesktopServiceProcess.Proxy<ICloudProjectSync>(jsonRpc);
                jsonRpc.StartListening();

                await signIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                var created = await cloudProjects.CreateProjectAsync("Course", CancellationToken.None);

                Assert.Equal(CloudProjectSaveStatus.NotSignedIn, created.Status);
                Assert.DoesNotContain(fixture.StandIn.Requests, request => request.Contains("/projects"));
            }
        }
    }
}
