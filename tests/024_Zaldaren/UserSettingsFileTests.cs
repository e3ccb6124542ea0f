using System;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using Xunit;
using Zaldaren.UserSettings.Internal;

namespace Zaldaren.Tests.Foundation
{
    public sealed class UserSettingsFileTests
    {
        [Fact]
        public void AFileEditedIntoMalformedContentWhileRunningIsSetAsideOnReload()
        {
            var folder = Path.Combine(Path.GetTempPath(), "user-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "user-settings.json");
            File.WriteAllText(path, "{\"General\":{\"Culture\":\"de-DE\"}}");
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddMinutes(-1));
            var files = new WatchedFolder(folder);
            var source = new SafeJsonConfigurationSource(path, Serilog.Core.Logger.None) { FileProvider = files, ReloadDelay = 0 };
            var configuration = new ConfigurationBuilder().Add(source).Build();
            try
            {
                Assert.Equal("de-DE", configuration["General:Culture"]);

                File.WriteAllText(path, "{\"General\":{\"Culture\":");
                files.Change.Cancel();

                Assert.Null(configuration["General:Culture"]);
                Assert.False(File.Exists(path));
                Assert.Single(Directory.GetFiles(folder, "user-settings.invalid.*.json"));
            }
            finally
            {
                ((IDisposable)configuration).Dispose();
                files.Dispose();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The settings folder, with a change signalled by the test instead of a file watcher.
        /// </summary>
        private sealed class WatchedFolder : IFileProvider, IDisposable
        {
            private readonly PhysicalFileProvider files;

            public WatchedFolder(string folder) => files = new PhysicalFileProvider(folder);

            public CancellationTokenSource Change { get; private set; } = new CancellationTokenSource();

            public IFileInfo GetFileInfo(string subpath) => files.GetFileInfo(subpath);

            public IDirectoryContents GetDirectoryContents(string subpath) => files.GetDirectoryContents(subpath);

            public IChangeToken Watch(string filter)
            {
                Change = new CancellationTokenSource();
                return new CancellationChangeToken(Change.Token);
            }

            public void Dispose() => files.Dispose();
        }
    }
}
