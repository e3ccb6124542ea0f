using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Xunit;
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Core.Internal;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ThreeSixtyCore
{
    /// <summary>
    /// Sign-in by code exchange as the service does it, behind the subscription check (the stand-in
    /// has no subscription for anybody); then the product manifest synchronized with the signed-in
    /// tokens, and one product's package downloaded into the local app-data store.
    /// </summary>
    [Collection(ServiceContainerCollection.Name)]
    public sealed class ProductSyncTests
    {
        private readonly ServiceContainerFixture fixture;

        public ProductSyncTests(ServiceContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task SignInWithoutSubscriptionIsRefusedButTheProductManifestSyncsAndOneAssetDownloads()
        {
            var session = await fixture.Container.Resolve<Zaldaren.ThreeSixty.Model.ISignIn>()
                .ExchangeCodeAsync(fixture.Service.SignInUser("author@example.com"), null, "http://127.0.0.1/callback");
            Assert.Equal(SignInResult.SignedOutInvalidSubscription, session.SignInResult);
            Assert.Equal("author@example.com", session.EmailAddress);

            var package = new byte[] { 0x50, 0x4B, 5, 6, 7 };
            fixture.Service.PublishProduct("storyline", "3.90.1", fixture.Service.Store("setup.exe", package));
            await fixture.Container.ResolveKeyed<ISynchronizer>(SynchronizerKeys.Products).SynchronizeAsync();

            var manifest = await fixture.Container.Resolve<ITypePersistence<IPackageManifest<IProductMeta>>>().LoadAsync();
            var meta = Assert.Single(manifest.Metas);
            Assert.Equal("3.90.1", meta.Version.ToString());
            Assert.Equal(meta.Id, Assert.Single(fixture.Container.Resolve<IProductLibrary>().Metas).Id);
            // Product packages are kept in local app data, where the background downloads look.
            var localAppData = fixture.Container.ResolveKeyed<IPackageAssetFactory<IProductMeta>>(AssetFactoryKeys.LocalAppData);
            Assert.Null(localAppData.LoadPackage(meta));
            var download = fixture.Container.Resolve<IPackageDownloader<IProductMeta>>().Create(meta);
            Assert.Equal(DownloadResultStatus.Succeeded, (await download.ExecuteTask).Status);
            var stored = localAppData.LoadPackage(meta);
            using var file = new MemoryStream();
            using (var stream = fixture.Container.ResolveKeyed<IPersistence>(LocationKeys.LocalAppData).OpenStream(stored))
            {
                stream.CopyTo(file);
            }

            Assert.Equal(package, file.ToArray());
        }

        [Fact]
        public async Task ACompletionHandlerThatThrowsDoesNotBlockTheNextSynchronization()
        {
            var synchronizer = fixture.Container.ResolveKeyed<ISynchronizer>(SynchronizerKeys.Products);
            System.EventHandler<System.EventArgs> failing = (_, _) => throw new System.InvalidOperationException("handler failed");
            synchronizer.SynchronizationCompleted += failing;
            try
            {
                await Assert.ThrowsAsync<System.InvalidOperationException>(() => synchronizer.SynchronizeAsync());
            }
            finally
            {
                synchronizer.SynchronizationCompleted -= failing;
            }

            var next = synchronizer.SynchronizeAsync();
            Assert.Same(next, await Task.WhenAny(next, Task.Delay(System.TimeSpan.FromSeconds(30))));
        }
    }
}
