namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Zaldaren.Doubles.Diagnostics;
    using Zaldaren.Doubles.IO;
    using Zaldaren.Doubles.Win32;
    using Microsoft.Win32;

    /// <summary>
    /// Provides a way to retrieve the installed version of PowerPoint.
    /// </summary>
    internal sealed class PowerPointVersionProvider : IPowerPointVersionProvider
    {
        /// <summary>
        /// App Paths entry whose default value holds the full executable path; it is read under
        /// both the current-user and local-machine hives.
        /// </summary>
        private const string PowerPointRegistryKeyPath = @"Software\Microsoft\Windows\CurrentVersion\App Paths\powerpnt.exe";
        private readonly IRegistry registry;
        private readonly IFileSystem fileSystem;
        private readonly IFileVersionInfoFactory fileVersionInfoFactory;

        /// <summary>
        ///  Initializes a new instance of the <see cref="PowerPointVersionProvider"/> class.
        /// </summary>
        /// <param name="registry">The registry provider.</param>
        /// <param name="fileSystem">The file system provider.</param>
        /// <param name="fileVersionInfoFactory">The file version info factory.</param>
        public PowerPointVersionProvider(IRegistry registry, IFileSystem fileSystem, IFileVersionInfoFactory fileVersionInfoFactory)
        {
            this.registry = registry;
            this.fileSystem = fileSystem;
            this.fileVersionInfoFactory = fileVersionInfoFactory;
        }

        /// <summary>
        /// Gets the installed PowerPoint version.
        /// </summary>
        /// <returns>The installed version.</returns>
        public string GetInstalledVersion()
        {
            var powerPointPath = this.GetPowerPointExecutablePath();
            // A stale registry path pointing at a deleted file yields an empty string instead of
            // an exception.
            if (this.fileSystem.FileExists(powerPointPath))
            {
                var versionInfo = this.fileVersionInfoFactory.Create(powerPointPath);
                // May be null if the file carries no version resource.
                return versionInfo.FileVersion;
            }

            return string.Empty;
        }

        private string GetPowerPointExecutablePath()
        {
            var powerPointPath = string.Empty;

            // Current user is listed first, so a per-user registration takes precedence over a
            // machine-wide one.
            var registryLookups = new IRegistryKey[]
            {
                this.registry.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default),
                this.registry.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default),
            };

            foreach (var baseKey in registryLookups)
            {
                try
                {
                    // The unnamed default value is read; if the key or value is missing, the
                    // null-conditional chain leaves the path null and the next hive is tried.
                    powerPointPath = baseKey.OpenSubKey(PowerPointRegistryKeyPath)?.GetValue(string.Empty, null)?.ToString();
                }
                catch
                {
                    // Ignore any errors during the registry lookup - there are known unforeseeable reasons that this could fail.
                }

                // A null or empty value from one hive moves on to the next instead of returning.
                if (!string.IsNullOrEmpty(powerPointPath))
                {
                    return powerPointPath;
                }
            }

            // Reached when neither hive yields a path; callers receive an empty string, never
            // null.
            return string.Empty;
        }
    }
}
