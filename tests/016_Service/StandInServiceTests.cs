using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Model;
using Zaldaren.Stubs.ThreeSixty;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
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

    /// <summary>
    /// The jobs of the started service that reach the 360 services, behind the subscription check
    /// (the stand-in reports none), called through 007's client in a scope of the product container.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class StandInServiceTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture fixture;
        private readonly ProductContainerFixture products;

        public StandInServiceTests(StandInServiceFixture fixture, ProductContainerFixture products)
        {
            this.fixture = fixture;
            this.products = products;
        }

        [Fact]
        public async Task OverJsonRpcASignedInUserWithoutSubscriptionFindsAStockPhotoByName()
        {
            fixture.StandIn.Store("sunset-beach.jpg", new byte[] { 1, 2, 3, 4 }, "stock-media/photo");
            using (var client = await fixture.Service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<IFactory>();
                Assert.Equal(ConnectionResult.Success, factory.Connect());

                var session = await factory.SignIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                var response = await factory.StockMediaSearcher.JsonSearchAsync("sunset", StockMediaType.Photo, 1, CancellationToken.None);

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
            using (var client = await fixture.Service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<IFactory>();
                Assert.Equal(ConnectionResult.Success, factory.Connect());

                await factory.SignIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
                var created = await client.Resolve<ICloudProjectSync>().CreateProjectAsync("Course", CancellationToken.None);

                Assert.Equal(CloudProjectSaveStatus.NotSignedIn, created.Status);
                Assert.DoesNotContain(fixture.StandIn.Requests, request => request.Contains("/projects"));
            }
        }

        /// <remarks>
        /// The service offers the add-ins for background download (016's product factory) and
        /// downloads updates of installed, out-of-date products only: the add-ins have no upgrade
        /// code in this version, so no installed copy is found and nothing is downloaded.
        /// </remarks>
        [Fact]
        public async Task OverJsonRpcAnAddInReleaseFoundByACheckForUpdatesIsListedAndBackgroundDownloadsFetchNothing()
        {
            var package = fixture.StandIn.Store("add-in.exe", new byte[] { 0x4D, 0x5A, 1, 2 });
            fixture.StandIn.PublishProduct("desktop-add-in", "1.2.0", package, family: "desktop_add_in");
            using (var client = await fixture.Service.BeginClientScopeAsync(products.Container))
            {
                var factory = client.Resolve<IFactory>();
                var deploymentManager = client.Resolve<IDeploymentManager>();
                Assert.Equal(ConnectionResult.Success, factory.Connect());
                await factory.SignIn.ExchangeCodeAsync(fixture.StandIn.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");

                await deploymentManager.CheckForUpdatesAsync();
                var release = Assert.Single(factory.ProductFactory.Library.Metas);
                var logLength = fixture.Service.LogText.Length;
                await deploymentManager.DownloadUpdatesInBackgroundAsync();
                await WhenAsync(() => fixture.Service.LogText.Substring(logLength).Contains("Background downloads checked 1 product metas"));

                Assert.Equal(ProductFamily.DesktopAddIn, release.ProductFamily);
                Assert.DoesNotContain("in the background", fixture.Service.LogText.Substring(logLength));
                Assert.DoesNotContain(fixture.StandIn.Requests, request => request.Contains(package));
                Assert.DoesNotContain("[ERR]", fixture.Service.LogText.Substring(logLength));
            }
        }

        private static async Task WhenAsync(Func<bool> condition)
        {
            for (var deadline = DateTime.UtcNow.AddSeconds(30); !condition(); await Task.Delay(250))
            {
                Assert.True(DateTime.UtcNow < deadline);
            }
        }
    }
}
