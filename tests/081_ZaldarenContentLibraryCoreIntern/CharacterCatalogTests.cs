using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Text;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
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
    /// The character catalog as the service keeps it: a synchronized character manifest stored
    /// (encrypted) in the content folder is what the character library lists, without speech
    /// bubbles and the classic characters; a listed illustrated character is rendered from the
    /// SVG head and body in its package.
    /// </summary>
    public sealed class CharacterCatalogTests : IDisposable
    {
        private const string Manifest = @"{
            ""filters"": [{ ""name"": ""gender"", ""selections"": [{ ""name"": ""female"" }] }],
            ""pose_filters"": [{ ""name"": ""crop"", ""selections"": [{ ""name"": ""full"" }] }],
            ""characters"": [" + Character + @"""illustrated-female-00003"", ""character_type"": ""Illustrated"", ""thumbnails"": {} },
                             " + Character + @"""bubble-1"", ""character_type"": ""SpeechBubble"", ""thumbnails"": {} },
                             " + Character + @"""classic-1"", ""character_type"": ""Illustrated"", ""thumbnails"": { ""Classic"": { ""md5_checksum"": ""d41d8cd98f00b204e9800998ecf8427e"", ""url"": ""https://content.example/c.png"" } } }],
            ""localizations"": {
                ""en-US"": [{ ""name"": ""female"", ""value"": ""Female"" }], ""fr-FR"": [{ ""name"": ""female"", ""value"": ""Femme"" }],
                ""de-DE"": [{ ""name"": ""female"", ""value"": ""Weiblich"" }], ""es-ES"": [{ ""name"": ""female"", ""value"": ""Mujer"" }] } }";

        private const string Character = @"{ ""name"": ""Ana"", ""published_at"": ""2024-05-01T00:00:00Z"",
                ""package"": { ""md5_checksum"": ""0f343b0931126a20f133d67c2b018a3b"", ""url"": ""https://content.example/c.zip"", ""file_size"": 1024 },
                ""filters"": [{ ""name"": ""gender"", ""value"": ""female"" }], ""auto_install"": false, ""available_for_trial"": true, ""url"": null, ""id"": ";

        private readonly string contentFolder = Path.Combine(Path.GetTempPath(), "zaldaren-characters-" + Guid.NewGuid().ToString("N"));

        private CharacterManifestPersistence CreatePersistence()
        {
            var paths = new PersistencePathFactory();
            return new CharacterManifestPersistence(new FileSystemPersistence(new Workspace(contentFolder), paths), paths, new ContainerNamesWrapper(), new CryptorFactory(), new ErrorReporter());
        }

        [Fact]
        public async Task SynchronizedManifestIsListedWithoutSpeechBubblesOrClassicCharacters()
        {
            var persistence = CreatePersistence();
            var provider = new CharacterManifestDataProvider(persistence);
            var library = new CharacterLibrary(provider, null, null, null, null, null);

            await persistence.SaveAsync(Manifest);

            Assert.Equal("illustrated-female-00003", Assert.Single(library.Metas).Id);
            Assert.Equal("gender", Assert.Single(library.Filters).Name);
            Assert.Equal("crop", Assert.Single(library.PoseFilters).Name);
        }

        [Fact]
        public async Task IllustratedCharacterIsRenderedFromTheHeadAndBodyInItsPackage()
        {
            var paths = new PersistencePathFactory();
            var files = new FileSystemPersistence(new Workspace(contentFolder), paths);
            var package = new AssetFactory().Create(paths.Create(new[] { "packages", "ana" }), "0f343b0931126a20f133d67c2b018a3b");
            WritePackage(files, package);
            var persistence = CreatePersistence();
            var library = new CharacterLibrary(new CharacterManifestDataProvider(persistence), null, null, null, null, null);
            await persistence.SaveAsync(Manifest);
            var creator = new CharacterCreator(new PackageData(files, package), new CryptorFactory(), new PhotographicCharacterCryptorFactory(new CryptorFactory()));

            using var png = Zaldaren.Characters.Rendering.Factory.CreateIllustratedCharacterRenderer(library, creator)
                .RenderBitmap("illustrated-female-00003", IllustratedCharacterExpression.Neutral, default, IllustratedCharacterPerspective.Front, CropType.Full, 100);
            using var bitmap = new Bitmap(png);

            Assert.Equal(100, bitmap.Height);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), bitmap.GetPixel(25, 10));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), bitmap.GetPixel(25, 60));
        }

        /// <summary>
        /// A package as the content library ships it: a password-protected zip holding the
        /// encrypted part list and the encrypted SVG of each part, each part drawn on the same
        /// (invisible) character canvas.
        /// </summary>
        private static void WritePackage(FileSystemPersistence files, IAsset package)
        {
            var password = (string)typeof(IllustratedCharacter).GetField("IllustratedPassword", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var cryptor = new CryptorFactory().Create(password);
            var parts = new IllustratedCharacterParts
            {
                new IllustratedCharacterHead { Id = "h", Path = "head.svg", Type = IllustratedCharacterPartType.Head, Expression = IllustratedCharacterExpression.Neutral, Perspective = IllustratedCharacterPerspective.Front },
                new IllustratedCharacterBody { Id = "b", Path = "body.svg", Type = IllustratedCharacterPartType.Body, Perspective = IllustratedCharacterPerspective.Front }
            };
            var metadata = new MemoryStream();
            new XmlSerializer(typeof(IllustratedCharacterParts)).Serialize(metadata, parts);
            var entries = new Dictionary<string, byte[]>
            {
                ["metadata.xml"] = metadata.ToArray(),
                ["head.svg"] = Svg("<rect x='0' y='0' width='100' height='50' fill='#ff0000'/>"),
                ["body.svg"] = Svg("<rect x='0' y='50' width='100' height='150' fill='#0000ff'/>")
            };

            using var zip = new ZipOutputStream(files.CreateStream(package)) { Password = password };
            foreach (var entry in entries)
            {
                zip.PutNextEntry(new ZipEntry(entry.Key));
                var data = cryptor.Encrypt(entry.Value);
                zip.Write(data, 0, data.Length);
            }
        }

        private static byte[] Svg(string shape) => Encoding.UTF8.GetBytes(
            "<svg xmlns='http://www.w3.org/2000/svg'><rect x='0' y='0' width='100' height='200' fill='none'/>" + shape + "</svg>");

        /// <summary>
        /// Opens the one stored package (the service finds it through its character asset store).
        /// </summary>
        private sealed class PackageData : ICharacterDataFactory
        {
            private readonly FileSystemPersistence files;
            private readonly IAsset package;

            public PackageData(FileSystemPersistence files, IAsset package)
            {
                this.files = files;
                this.package = package;
            }

            public ICharacterData Create(ICharacterMeta characterMeta) => new Zaldaren.ContentLibrary.Core.Internal.Subscription.CharacterData(package, files);
        }

        public void Dispose()
        {
            if (Directory.Exists(contentFolder))
            {
                Directory.Delete(contentFolder, true);
            }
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
