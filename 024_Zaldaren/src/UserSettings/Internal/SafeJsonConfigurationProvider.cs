using System;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.Primitives;
using Serilog;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.UserSettings.Internal
{
    internal sealed class SafeJsonConfigurationProvider : JsonConfigurationProvider
    {
        private readonly ILogger logger;
        /// <summary>
        /// Starts at the default value, so the first load of an existing file always proceeds.
        /// </summary>
        private DateTimeOffset lastLoadedFileWriteTime;
        private readonly IDisposable changeTokenRegistration;

        public SafeJsonConfigurationProvider(SafeJsonConfigurationSource source, ILogger logger)
            : base(source)
        {
            this.logger = logger;
            // Reloads on change through Load below, so malformed content written while the program
            // runs takes the rename-and-reset path too.
            changeTokenRegistration = ChangeToken.OnChange(
                () => source.FileProvider.Watch(source.Path),
                () =>
                {
                    Thread.Sleep(source.ReloadDelay);
                    Load();
                });
        }

        /// <summary>
        /// Loads the JSON configuration from the file at <see cref="JsonConfigurationSource.Path"/>.
        /// If the file cannot be loaded due to a parse error, the file is renamed and the provider falls back to empty-load behavior.
        /// </summary>
        public override void Load()
        {
            var fileInfo = GetFileInfo();
            bool exists = fileInfo.Exists;
            var lastModified = fileInfo.LastModified;

            // Skips re-parsing when the file has not changed since the last successful load. A
            // missing file is never skipped, so the base load can reset data for the optional
            // file.
            if (exists && lastModified == lastLoadedFileWriteTime)
            {
                return;
            }

            try
            {
                base.Load();

                // Recorded only after a successful parse, so a file that failed is attempted again
                // on the next load.
                lastLoadedFileWriteTime = lastModified;
            }
            catch (FormatException ex)
            {
                // Malformed content takes the rename-and-reset path.
                HandleParseFailure(ex);
            }
            catch (InvalidDataException ex)
            {
                HandleParseFailure(ex);
            }
            catch (IOException ex)
            {
                // An unreadable file, for example a locked one, is left in place rather than
                // renamed. Defaults apply until a later load succeeds.
                logger.Warning(ex, "Failed to open user-settings file, using defaults");
                Data.Clear();
            }
        }

        protected override void Dispose(bool disposing)
        {
            changeTokenRegistration.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles a parse failure by renaming the invalid file and clearing the data.
        /// </summary>
        private void HandleParseFailure(Exception ex)
        {
            logger.Warning(ex, "Failed to parse user-settings file, renaming and resetting to defaults");
            // Fire-and-forget, and skipped when no reporter is set, so loading never waits on the
            // report.
            Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();

            // Resolve the file path for potential renaming.
            try
            {
                string fullPath = GetFullPath();
                if (fullPath != null && File.Exists(fullPath))
                {
                    string directory = Path.GetDirectoryName(fullPath);
                    string timestamp = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
                    // The name is fixed, whatever the configured file name. Two failures within
                    // the same UTC second target the same name, and the move then throws into the
                    // catch below.
                    string invalidPath = Path.Combine(directory, "user-settings.invalid." + timestamp + ".json");
                    File.Move(fullPath, invalidPath);
                }
            }
            catch (Exception ex2)
            {
                logger.Warning(ex2, "Failed to rename invalid user-settings file");
                Instances.ErrorReporter?.SendSilentlyAsync(ex2).Forget();
            }

            // Cleared whether or not the rename worked, so values from an earlier load are not
            // kept.
            Data.Clear();
        }

        /// <summary>
        /// Gets the physical path of the user-settings file from the source's file provider.
        /// </summary>
        /// <returns>The full physical path, or null if it cannot be determined.</returns>
        private string GetFullPath()
        {
            var fileInfo = GetFileInfo();
            // Null when there is no file provider or no physical path. In that case no rename is
            // attempted.
            return fileInfo?.PhysicalPath;
        }

        private Microsoft.Extensions.FileProviders.IFileInfo GetFileInfo()
        {
            var source = (SafeJsonConfigurationSource)Source;
            return source.FileProvider?.GetFileInfo(source.Path);
        }
    }
}
