using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ContentLibrary.Core.Internal.Subscription;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Core.Internal;
using IWorkspace = Zaldaren.ThreeSixty.Core.Internal.IWorkspace;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.ContentLibrary
{
    /// <summary>
    /// The template catalog as the service keeps it: a synchronized template manifest stored
    /// (encrypted) in the content folder is what the template manifest data provider lists; a
    /// stored manifest that does not hold together leaves the catalog empty instead of failing.
    /// </summary>
    public sealed class TemplateCatalogTests : IDisposable
    {
        private const string Localizations = @"""localizations"": {
            ""en-US"": [{ ""name"": ""modern"", ""value"": ""Modern"" }],
            ""fr-FR"": [{ ""name"": ""modern"", ""value"": ""Moderne"" }],
            ""de-DE"": [{ ""name"": ""modern"", ""value"": ""Modern"" }],
            ""es-ES"": [{ ""name"": ""modern"", ""value"": ""Moderno"" }] }";

        private const string Manifest = @"{
            ""filters"": [{ ""name"": ""style"", ""selections"": [{ ""name"": ""modern"" }] }],
            ""slide_filters"": [{ ""name"": ""slide_type"", ""selections"": [{ ""name"": ""title"" }] }],
            ""templates"": [{
                ""id"": ""tpl-1"", ""name"": ""Harbor"", ""published_at"": ""2024-05-01T00:00:00Z"",
                ""package"": { ""md5_checksum"": ""0f343b0931126a20f133d67c2b018a3b"", ""url"": ""https://content.example/tpl-1.zip"", ""file_size"": 1024 },
                ""filters"": [{ ""name"": ""style"", ""value"": ""modern"" }],
                ""auto_install"": false, ""available_for_trial"": true, ""url"": null,
                ""thumbnail"": { ""md5_checksum"": ""d41d8cd98f00b204e9800998ecf8427e"", ""url"": ""https://content.example/tpl-1.png"" },
                ""product"": ""Storyline"",
                ""slides"": [{
                    ""id"": ""slide-1"", ""name"": ""Title"",
                    ""thumbnail"": { ""md5_checksum"": ""d41d8cd98f00b204e9800998ecf8427e"", ""url"": ""https://content.example/slide-1.png"" },
                    ""filters"": [{ ""name"": ""slide_type"", ""value"": ""title"" }],
                    ""four_three_id"": ""s43"", ""sixteen_nine_id"": ""s169"" }] }],
            " + Localizations + "}";

        private readonly string contentFolder = Path.Combine(Path.GetTempPath(), "zaldaren-templates-" + Guid.NewGuid().ToString("N"));

        private TemplateManifestPersistence CreatePersistence()
        {
            var paths = new PersistencePathFactory();
            return new TemplateManifestPersistence(new FileSystemPersistence(new Workspace(contentFolder), paths), paths, new ContainerNamesWrapper(), new CryptorFactory(), new ErrorReporter());
        }

        [Fact]
        public async Task SynchronizedManifestIsListedWithItsFiltersAndSlides()
        {
            var persistence = CreatePersistence();
            var catalog = new TemplateManifestDataProvider(persistence);

            await persistence.SaveAsync(Manifest);

            Assert.True(catalog.IsManifestAvailable);
            var template = Assert.Single(catalog.Metas);
            Assert.Equal("Harbor", template.Name);
            var slide = Assert.Single(template.Slides);
            Assert.Same(template, slide.PackageReference);
            Assert.Equal("style", Assert.Single(catalog.TemplateFilters).Name);
            Assert.Equal("Moderne", catalog.Localization.GetLocalization(new System.Globalization.CultureInfo("fr-FR"), "modern"));

            var nextStart = new TemplateManifestDataProvider(CreatePersistence());
            nextStart.Initialize();
            Assert.Equal("tpl-1", Assert.Single(nextStart.Metas).Id);
        }

        [Fact]
        public async Task ManifestWithoutLocalizationsLeavesTheCatalogEmpty()
        {
            var persistence = CreatePersistence();
            var catalog = new TemplateManifestDataProvider(persistence);

            await persistence.SaveAsync(@"{ ""filters"": [], ""slide_filters"": [], ""templates"": [] }");

            Assert.False(catalog.IsManifestAvailable);
            Assert.Empty(catalog.Metas);
        }

        [Fact]
        public async Task TemplateDroppedFromTheManifestIsReportedUnpublishedByTheCompatibleLibrary()
        {
            var persistence = CreatePersistence();
            var library = new TemplateLibrary(new TemplateManifestDataProvider(persistence), null, null);
            await persistence.SaveAsync(Manifest);
            var compatible = new CompatibleTemplateLibrary(library, Product.Storyline);
            var unpublished = new List<string>();
            compatible.Unpublished += (_, args) => unpublished.Add(args.Value);

            await persistence.SaveAsync(@"{ ""filters"": [], ""slide_filters"": [], ""templates"": [], " + Localizations + "}");

            Assert.Equal("tpl-1", Assert.Single(unpublished));
        }

        [Fact]
        public async Task DownloadThatFailedBeforeItWasReportedCompletesAsFailed()
        {
            var persistence = CreatePersistence();
            var downloader = new Downloader();
            var library = new TemplateLibrary(new TemplateManifestDataProvider(persistence), downloader, null);
            await persistence.SaveAsync(Manifest);
            library.Initialize();
            var completed = new List<DownloadResultStatus>();
            library.TypedDownloadCompleted += (_, args) => completed.Add(args.Item2);

            var asset = new DownloadableAsset(new PersistencePathFactory().Create(new[] { "packages", "tpl-1" }), "0f343b0931126a20f133d67c2b018a3b", default, null);
            downloader.Raise(new FailedDownload(asset));

            Assert.Equal(DownloadResultStatus.Failed, Assert.Single(completed));
        }

        public void Dispose()
        {
            if (Directory.Exists(contentFolder))
            {
                Directory.Delete(contentFolder, true);
            }
        }

        private sealed class Downloader : IPackageDownloader<ITemplateMeta>
        {
            public event EventHandler<EventArgs<IAssetDownload>> AssetDownloadCreated;

            public void Raise(IAssetDownload download) => AssetDownloadCreated?.Invoke(this, new EventArgs<IAssetDownload>(download));

            public bool IsDownloading(ITemplateMeta packageMeta) => false;

            public IAssetDownload Create(ITemplateMeta packageMeta) => null;

            public IAssetDownload Create(ITemplateMeta packageMeta, AssetDownloadType assetDownloadType) => null;

            public IAssetDownload Get(ITemplateMeta packageMeta) => null;
        }

        private sealed class FailedDownload : IAssetDownload
        {
            public FailedDownload(IDownloadableAsset asset)
            {
                Asset = asset;
            }

            public event EventHandler<EventArgs<int>> Progressed;

            public event EventHandler<EventArgs<DownloadResult>> Completed;

            public IDownloadableAsset Asset { get; }

            public Task<DownloadResult> ExecuteTask { get; } = Task.FromException<DownloadResult>(new IOException("connection lost"));

            public AssetDownloadType DownloadType => default;

            public void Cancel()
            {
            }

            public bool Equals(IAssetDownload other) => ReferenceEquals(this, other);
        }

        private sealed class Workspace : IWorkspace
        {
            public Workspace(string rootPath)
            {
                RootPath = rootPath;
            }

            public string RootPath { get; }
        }

        private sealed class ErrorReporter : IErrorReporter
        {
            public event EventHandler<IErrorReport> ErrorInterceptedByTests;

            public Task SendReachedUnreachableAsync(string message, [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "") => Task.CompletedTask;

            public Task SendSilentlyAsync(Exception exception) => Task.CompletedTask;

            public Task SendThrottledSilentlyAsync(Exception exception, [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "") => Task.CompletedTask;

            public Task HandleForegroundExceptionAsync(Exception exception) => Task.CompletedTask;

            public void HandleForegroundException(Exception exception)
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
