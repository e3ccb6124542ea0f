using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.FileProviders;
using Serilog;

namespace Zaldaren.UserSettings.Internal
{
    internal sealed class SafeJsonConfigurationSource : JsonConfigurationSource
    {
        private readonly ILogger logger;

        public SafeJsonConfigurationSource(string path, ILogger logger)
        {
            // Split so the provider can be rooted at the folder, which PhysicalFileProvider
            // requires to be an absolute path.
            string directory = System.IO.Path.GetDirectoryName(path);

            Path = System.IO.Path.GetFileName(path);
            // Checked only once. A folder created later is not picked up, because this source
            // keeps the NullFileProvider.
            FileProvider = Directory.Exists(directory)
                ? new PhysicalFileProvider(directory)
                : (IFileProvider)new NullFileProvider();
            // A missing file loads as empty instead of throwing. The provider watches the file
            // itself and re-runs its own Load after edits, so the base reload, which would throw
            // a parse error on the watcher thread, stays off.
            Optional = true;
            ReloadOnChange = false;

            // Record the settings location once here so every emission site that uses this logger
            // is tagged with the file that was loaded.
            this.logger = logger.ForContext("SettingsFilePath", path);
        }

        /// <summary>
        /// Build a <see cref="SafeJsonConfigurationProvider"/>
        /// </summary>
        /// <param name="builder">
        /// The <see cref="IConfigurationBuilder"/>.
        /// </param>
        /// <returns>
        /// A <see cref="SafeJsonConfigurationProvider"/>
        /// </returns>
        public override IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            EnsureDefaults(builder);
            return new SafeJsonConfigurationProvider(this, logger);
        }
    }
}
